/*
 * Parses the school ranking reply, which holds two boards back to back: a battle board and then an
 * overall board. Each board starts with the player's own rank and an entry count. Both lists are
 * cleared and refilled on each read and then sorted by rank, ascending. SchoolRankInfo is shared
 * by the two boards, and each board fills only its own subset of fields, leaving the rest at their
 * defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public class SchoolRank
{
    //门派战排行
    public int m_schoolBattleRank;
    public int m_schoolAllRank;
    /// <summary>
    /// The same field holds both counts, so after Read it holds only the overall board's count.
    /// </summary>
    public int m_numLenght;     //排行榜的长度
    public List<SchoolRankInfo> SchoolBattleList;
    public List<SchoolRankInfo> SchoolAllList;

    public class SchoolRankInfo
    {
        public int rank;
        public int schoolId;
        public string schoolName;
        public short schoolLv;
        public short schoolNum;
        public int schoolBattle;
        public string master;
        public int schoolAll;
    }

    public SchoolRank()
    {
        m_numLenght = 0;
        SchoolBattleList = new List<SchoolRankInfo>();
        SchoolAllList = new List<SchoolRankInfo>();
    }

    public void Read(Cache cache)
    {
        m_schoolBattleRank = cache.ReadInt();
        m_numLenght = cache.ReadInt();
        SchoolBattleList.Clear();
        SchoolAllList.Clear();
        SchoolRankInfo tempInfo = null;

        for (short i = 0; i < m_numLenght; i++)
        {
            tempInfo = new SchoolRankInfo();
            // Battle entries are read as rank, id, name, level, member count and battle value;
            // master and schoolAll stay null and zero.
            tempInfo.rank = cache.ReadInt();
            tempInfo.schoolId = cache.ReadInt();
            tempInfo.schoolName = cache.ReadString();
            tempInfo.schoolLv = cache.ReadShort();
            tempInfo.schoolNum = cache.ReadShort();
            tempInfo.schoolBattle = cache.ReadInt();
            SchoolBattleList.Add(tempInfo);
        }

        // The second header is read right after the last battle entry and replaces the count of
        // the first board.
        m_schoolAllRank = cache.ReadInt();
        m_numLenght = cache.ReadInt();

        for (short i = 0; i < m_numLenght; i++)
        {
            tempInfo = new SchoolRankInfo();
            // Overall entries are read as rank, id, name, master and overall value; schoolLv,
            // schoolNum and schoolBattle stay zero.
            tempInfo.rank = cache.ReadInt();
            tempInfo.schoolId = cache.ReadInt();
            tempInfo.schoolName = cache.ReadString();
            tempInfo.master = cache.ReadString();
            tempInfo.schoolAll = cache.ReadInt();
            SchoolAllList.Add(tempInfo);
        }
        // Sorting runs only after both boards are parsed, so ranks that arrive as 3, 1, 2 end up
        // as 1, 2, 3; List.Sort is not stable, so entries with equal ranks may change order.
        SchoolBattleList.Sort(delegate(SchoolRankInfo x, SchoolRankInfo y)
        {
            return x.rank.CompareTo(y.rank);
        });
        SchoolAllList.Sort(delegate(SchoolRankInfo x, SchoolRankInfo y)
        {
            return x.rank.CompareTo(y.rank);
        });
    }
}
