/*
 * Holds the payload parsers for the guild boss and guild development messages. Each Read pulls its
 * fields from the Cache strictly in declaration order, so that order must match the byte layout
 * the server sends. GuildBossMessageNode reads a count byte and then that many name/damage pairs
 * before the boss totals. GuildDevelopNode reads a count and that many entries, then sorts them by
 * rank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildBossOpenNode
{
    public byte bResult;

    public void Read( Cache cache )
    {
        bResult = cache.ReadByte();
    }
}

public class GuildBossPrepareNode
{
    public byte bResult;
    public short sTime;

    public void Read( Cache cache )
    {
        bResult = cache.ReadByte();
        sTime = cache.ReadShort();
    }
    public void Clear()
    {
        bResult = 0;
        sTime = 0;
    }
}

public class GuildBossMessageNode
{
    public byte bLen;
    public DpsList[] dpsList;
    public int nNowBlood;
    public int nAllBlood;
    public short nLastTime;

    public struct DpsList
    {
        public string name;
        public int nDamage;
    }

    public void Read( Cache cache )
    {
        bLen = cache.ReadByte();
        // A fresh array is allocated on each read, sized by a count byte of 0 to 255; a count of 0
        // gives an empty array, and the boss totals still follow.
        dpsList = new DpsList[bLen];
        for ( int i = 0; i < bLen ; i++ )
        {
            dpsList[i] = new DpsList();
            dpsList[i].name = cache.ReadString();
            dpsList[i].nDamage = cache.ReadInt();
        }
        nNowBlood = cache.ReadInt();
        nAllBlood = cache.ReadInt();
        nLastTime = cache.ReadShort();
    }
}
public class GuildBossMyNode
{
    public int nDamage;

    public void Read(Cache cache)
    {
        nDamage = cache.ReadInt();
    }
}
public class GuildBossAccountNode
{
    public int nSilver;
    public int nLastHit;

    public void Read(Cache cache)
    {
        nSilver = cache.ReadInt();
        nLastHit = cache.ReadInt();
    }
}

/// <summary>
/// 门派发展度
/// </summary>
public class GuildDevelopNode
{
    public byte m_bDevelopNum;
    public List<DevelopInfo> m_developInfoList;
    public class DevelopInfo : IComparer<DevelopInfo>
    {
        public byte m_bRank;
        public int m_nID;
        public string m_strName;
        public int m_nDevelop;

        public DevelopInfo()
        {
            // 0xff is the largest byte value, so an entry that was never read sorts after every
            // read entry.
            m_bRank = 0xff;
            m_nID = 0;
            m_strName = string.Empty;
            m_nDevelop = 0;
        }

        public void Read(Cache cache)
        {
            m_bRank = cache.ReadByte();
            m_nID = cache.ReadInt();
            m_strName = cache.ReadString();
            m_nDevelop = cache.ReadInt();

            Debug.Log("rank:" + m_bRank + " id:" + m_nID + " name:" + m_strName + " develop:" + m_nDevelop);
        }

        public int Compare( DevelopInfo info1 , DevelopInfo info2 )
        {
            // Ascending by rank byte: ranks 3, 1, 2 end up ordered 1, 2, 3.
            return info1.m_bRank.CompareTo( info2.m_bRank );
        }
    }

    public GuildDevelopNode()
    {
        m_bDevelopNum = 0;
        m_developInfoList = new List<DevelopInfo>();
    }

    public void Read(Cache cache)
    {
        m_bDevelopNum = cache.ReadByte();
        Debug.Log("develop num:" + m_bDevelopNum);

        // The list is cleared before refilling, so repeated messages replace the entries instead
        // of piling them up.
        m_developInfoList.Clear();
        // The byte counter cannot overflow: with a count of 255, i stops at 255 when the condition
        // fails.
        for ( byte i = 0 ; i < m_bDevelopNum ; i++ )
        {
            DevelopInfo info = new DevelopInfo();
            info.Read(cache);
            m_developInfoList.Add(info);
        }

        if(m_developInfoList.Count > 1)
        {
            // A new DevelopInfo serves only as the comparer. Sorting is skipped for 0 or 1
            // entries, where order cannot change.
            m_developInfoList.Sort( new DevelopInfo() );
        }
    }
}
