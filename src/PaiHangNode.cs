/*
 * Parses one ranking reply: a header with the board type, the player's own rank and value, and an
 * entry count, followed by that many RankNode records. The type sends the records into one of
 * three lists, and only that list is cleared first, so the other two keep what earlier replies put
 * there. RankNode reads a single record and can act as a comparer that orders records by rank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//等级排行协议
public class PaiHangNode
{
    public short nType; 								//1等级 2武力 3财富
    public int nMyRank;
    public uint nMyValue;
    /// <summary>
    /// The count is used as-is as the loop bound in ReadList; zero or a negative value gives an
    /// empty list.
    /// </summary>
    public short sResLen;							//排行列表长度(最大为10)
    public List<RankNode> levelList;                     //等级
    public List<RankNode> swordList;                     //武力
    public List<RankNode> richList;                      //财富

    public PaiHangNode()
    {
        levelList = new List<RankNode>();
        swordList = new List<RankNode>();
        richList = new List<RankNode>();
    }
    public void ReadList(Cache cache)
    {
        nType = cache.ReadShort();
        nMyRank = cache.ReadInt();
        nMyValue = cache.ReadUInt();
        sResLen = cache.ReadShort();
        // A type other than 1, 2 or 3 updates only the four header fields, reads no records and
        // leaves all three lists unchanged.
        if (nType == 1)
        {
            levelList.Clear();
            for (int i = 0; i < sResLen; i++)
            {
                RankNode rankNode = new RankNode();
                rankNode.Read(cache);
                levelList.Add(rankNode);
            }

        }
        else if (nType == 2)
        {
            swordList.Clear();
            for (int i = 0; i < sResLen; i++)
            {
                RankNode rankNode = new RankNode();
                rankNode.Read(cache);
                swordList.Add(rankNode);
            }
        }
        else if (nType == 3)
        {
            richList.Clear();
            for (int i = 0; i < sResLen; i++)
            {
                RankNode rankNode = new RankNode();
                rankNode.Read(cache);
                richList.Add(rankNode);
            }
        }
    }

    /// <summary>
    /// Empties the three lists but leaves nType, nMyRank, nMyValue and sResLen as they were.
    /// </summary>
    public void Clear()
    {
        levelList.Clear();
        swordList.Clear();
        richList.Clear();
    }
}
/// <summary>
/// Because the class implements IComparer on itself, any instance can be passed to List.Sort to
/// order nodes by nRank ascending, so a node with rank 3 comes before one with rank 5.
/// </summary>
public class RankNode :  System.Collections.Generic.IComparer<RankNode>
{
    public short nRank; //排行序列
	public int nId;		//玩家ID
    public string nName;	//名称
    public short nProfession; 	//职业
    public short nLevel;	//等级 
    public uint nRankValue;  //次数
    public RankNode()
    {
    }
    /// <summary>
    /// The read order must match the wire layout of short, int, string, short, short, uint, because
    /// a change shifts every later field.
    /// </summary>
    public void Read(Cache cache)
    {
        nRank = cache.ReadShort();
        nId = cache.ReadInt();
        nName = cache.ReadString();
        nProfession = cache.ReadShort();
        nLevel = cache.ReadShort();
        nRankValue = cache.ReadUInt();
    }

    public int Compare(RankNode x, RankNode y)
    {
        // Neither argument may be null, because both are dereferenced directly.
        return x.nRank.CompareTo(y.nRank);
    }
}
