/*
 * Reads guild-war server replies from a Cache into plain node objects. Each node has a Read method
 * that takes its fields in a fixed order, so that order must match the byte layout of the reply.
 * GuildChallengeNode does the most work: it reads the bracket entries, sorts them by previous
 * rank, pads the list to eight slots, puts them in bracket order and then clears lower winner
 * values. GuildResInfoNode refreshes scores and flag state, reusing its Flag and Founder objects
 * when their counts are unchanged. The other nodes hold a result byte or small counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// get guild challenge bracket info
/// </summary>
public class GuildChallengeNode
{
    /// <summary>
    /// Holds the count read from the reply until Read finishes, after which it is always MAX.
    /// </summary>
    public byte m_bChallengeNum;
    /// <summary>
    /// After Read this holds MAX entries in bracket order: slots 0 to 3 are the left half and slots
    /// 4 to 7 the right half.
    /// </summary>
    public List<ChallegeInfo> m_challengeInfoList;
    /// <summary>
    /// Bracket size; Read pads and permutes exactly this many entries, and MaxWinner splits them
    /// into two halves of four.
    /// </summary>
    private int MAX = 8;

    public GuildChallengeNode()
    {
        m_bChallengeNum = 0;
        m_challengeInfoList = new List<ChallegeInfo>();
    }


	/// <summary>
	/// Must be called before the list is used, since the padding, reordering and winner reset all
	/// happen here in sequence.
	/// </summary>
	public void Read(Cache cache)
    {
        m_bChallengeNum = cache.ReadByte();

        UnityEngine.Debug.Log("challenge num:" + m_bChallengeNum);

        // Clearing first keeps a second Read from stacking entries on top of the previous reply.
        m_challengeInfoList.Clear();

        for (byte i = 0; i < m_bChallengeNum; i++)
        {
            ChallegeInfo china = new ChallegeInfo();
            china.Read(cache);
            m_challengeInfoList.Add(china);
        }

        // A fresh ChallegeInfo serves only as the comparer, ordering entries by ascending
        // m_bPrevRank.
        m_challengeInfoList.Sort(new ChallegeInfo());


        // Fills the empty slots with placeholders whose rank continues the count, so five read
        // entries gain ranks 6, 7 and 8.
        for (int i = m_bChallengeNum; i < MAX; i++)
        {
            ChallegeInfo ci = new ChallegeInfo();
            ci.m_bPrevRank = (byte)(i + 1);
            UnityEngine.Debug.Log("info.prevRank:" + ci.m_bPrevRank);
            m_challengeInfoList.Add(ci);
        }

        m_bChallengeNum = (byte)MAX;



        // Snapshots copies of the sorted list so that the reassignments below read the original
        // order and not slots already overwritten.
        ChallegeInfo[] array = new ChallegeInfo[MAX];
        for (int i = 0; i < MAX; i++)
        {
            array[i] = m_challengeInfoList[i].Cave();
        }

        // Slot 0 keeps its entry; with ranks 1 to 8 in order, the slots become 1, 8, 4, 5, 2, 7,
        // 3, 6, so ranks 1 and 8 are adjacent, then 4 and 5, and so on.
        m_challengeInfoList[1] = array[7];
        m_challengeInfoList[2] = array[3];
        m_challengeInfoList[3] = array[4];
        m_challengeInfoList[4] = array[1];
        m_challengeInfoList[5] = array[6];
        m_challengeInfoList[6] = array[2];
        m_challengeInfoList[7] = array[5];


        // Runs after the reordering because it relies on the left and right halves being at
        // indices 0 to 3 and 4 to 7.
        ResetWinner();
	}


    /// <summary>
    /// Returns the highest m_bWinner in the left half (slots 0 to 3) or the right half (slots 4 to
    /// 7), or 0 when every value there is 0.
    /// </summary>
    private int MaxWinner(bool bLeft)
    {
        int max = 0;
        int n = bLeft ? 0 : 4;

        for (int i = n; i < n + 4; i++)
        {
           if (m_challengeInfoList[i].m_bWinner > max)
           {
               max = m_challengeInfoList[i].m_bWinner;
           }
        }

        return max;
    }



    /// <summary>
    /// Clears winner values so that only the highest value in each half survives. For example, left
    /// winners 2, 1, 0, 1 become 2, 0, 0, 0.
    /// </summary>
    private void ResetWinner()
    {
        int leftWinner = MaxWinner(true);
        int rightWinner = MaxWinner(false);

        bool bFinal = false;

        // A value of 3 in either half switches to the whole-list reset, which keeps only entries
        // equal to 3 and clears all others in both halves.
        if (leftWinner == 3 || rightWinner == 3)
        {
            bFinal = true;
        }

        if (bFinal)
        {
            for (int i = 0; i < MAX; i++)
            {
                if (m_challengeInfoList[i].m_bWinner != 3)
                {
                    m_challengeInfoList[i].m_bWinner = 0;
                }
            }
        }
        else
        {
            // Each half is trimmed separately and only once its highest value reaches 2; with a
            // highest value of 1, that half keeps all its values.
            if (leftWinner >= 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (m_challengeInfoList[i].m_bWinner < leftWinner)
                    {
                        m_challengeInfoList[i].m_bWinner = 0;
                    }
                }
            }

            if (rightWinner >= 2)
            {
                for (int i = 4; i < MAX; i++)
                {
                    if (m_challengeInfoList[i].m_bWinner < rightWinner)
                    {
                        m_challengeInfoList[i].m_bWinner = 0;
                    }
                }
            }
        }
    }



    /// <summary>
    /// The same type serves as both the record and the comparer used to sort it.
    /// </summary>
    public class ChallegeInfo : IComparer<ChallegeInfo>
    {
        public byte m_bPrevRank;
        public Int32 m_nID;
        public string m_strName;
        public Int32 m_nDevelop;
        public byte m_bWinner;

        public ChallegeInfo()
        {
            m_bPrevRank = 0;
            m_nID = 0;
            m_strName = string.Empty;
            m_nDevelop = 0;
            m_bWinner = 0;
        }

        /// <summary>
        /// Returns a new instance with every field copied, so changes to the result leave this
        /// entry untouched.
        /// </summary>
        public ChallegeInfo Cave()
        {
            return new ChallegeInfo() { 
            m_bPrevRank = m_bPrevRank,
            m_nID = m_nID,
            m_strName = m_strName,
            m_nDevelop = m_nDevelop,
            m_bWinner = m_bWinner
            };
        }

        /// <summary>
        /// Reads rank byte, ID, name, develop value and winner byte, in that order.
        /// </summary>
        public void Read(Cache cache)
        {
            m_bPrevRank = cache.ReadByte();
            m_nID = cache.ReadInt();
            m_strName = cache.ReadString();
            m_nDevelop = cache.ReadInt();
            m_bWinner = cache.ReadByte();

            UnityEngine.Debug.Log("prevRank:" + m_bPrevRank + " id:" + m_nID + " name:" + m_strName + " develop:" + m_nDevelop + " win:" + m_bWinner);
        }

        /// <summary>
        /// Compares only m_bPrevRank, so entries with equal ranks count as equal.
        /// </summary>
        public int Compare(ChallegeInfo info1, ChallegeInfo info2)
        {
            return info1.m_bPrevRank.CompareTo(info2.m_bPrevRank);
        }

    }
}

/// <summary>
/// guild member list for guild war
/// </summary>
public class GuildShowMemberNode
{
    public Int16 m_sPlayerNum;
    public List<FighterInfo> m_fighterList;

    public GuildShowMemberNode()
    {
        m_sPlayerNum = 0;
        m_fighterList = new List<FighterInfo>();
    }


    /// <summary>
    /// Reads a short count followed by that many FighterInfo records, replacing the previous list
    /// contents.
    /// </summary>
    public void Read(Cache cache)
    {
        m_sPlayerNum = cache.ReadShort();

        UnityEngine.Debug.Log("player num:" + m_sPlayerNum);

        m_fighterList.Clear();

        for (Int16 i = 0; i < m_sPlayerNum; i++)
        {
            FighterInfo fi = new FighterInfo();
            fi.Read(cache);
            m_fighterList.Add(fi);
        }

    }

    /// <summary>
    /// Sets the flag on every entry whose ID matches, stored as 1 or 0; if no ID matches, nothing
    /// changes.
    /// </summary>
    public void SetMemberFight(Int32 playerID, bool bFight)
    {
        for (int i = 0; i < m_fighterList.Count; i++)
        {
            if (m_fighterList[i].m_nID == playerID)
            {
                m_fighterList[i].m_bIsFight = (byte)(bFight ? 1 : 0);
            }
        }
    }

    /// <summary>
    /// Counts only entries whose m_bIsFight is exactly 1.
    /// </summary>
    public int FighterNum()
    {
        int n = 0;
        for (int i = 0; i < m_fighterList.Count; i++)
        {
            if (m_fighterList[i].m_bIsFight == 1)
            {
                n++;
            }
        }

        return n;
    }
    public class FighterInfo
    {
        public Int32 m_nID;
        public string m_strName;			//名字
        public string m_strSchoolJob;		//学派
		public byte m_bLevel;				// 等级
		public Int16 m_sPlayerJob;			// 职业
		public	Int32	m_nPower;		// 战力值
        public byte m_bIsFight;
        public byte m_bOnline;

        /// <summary>
        /// Level and job start at 1 and all other numbers at 0 until Read overwrites them.
        /// </summary>
        public FighterInfo()
        {
            m_nID = 0;
            m_strName = string.Empty;
            m_strSchoolJob = string.Empty;
            m_bLevel = 1;
            m_sPlayerJob = 1;
            m_nPower = 0;
            m_bIsFight = 0;
            m_bOnline = 0;
        }

        /// <summary>
        /// Reads eight fields in order: ID, name, school job, level, job, power, fight flag and
        /// online flag.
        /// </summary>
        public void Read(Cache cache)
        {
            m_nID = cache.ReadInt();
            m_strName = cache.ReadString();
            m_strSchoolJob = cache.ReadString();
            m_bLevel = cache.ReadByte();
            m_sPlayerJob = cache.ReadShort();
            m_nPower = cache.ReadInt();
            m_bIsFight = cache.ReadByte();
            m_bOnline = cache.ReadByte();

            UnityEngine.Debug.Log("id:" + m_nID + " name:" + m_strName + " m_strSchoolJob:" + m_strSchoolJob + " m_bOnline:" + m_bOnline);
        }
    }
}

/// <summary>
/// result of setting whether a player joins guild war
/// </summary>
public class GuildSetMemberNode
{
    public byte m_bResult;
    public int m_nPlayerID;

    public GuildSetMemberNode()
    {
        // The result stays 255 until Read replaces it with the byte from the reply.
        m_bResult = 255;
        m_nPlayerID = 0;
    }

    public void Read(Cache cache)
    {
        m_bResult = cache.ReadByte();
        m_nPlayerID = cache.ReadInt();
    }
}

/// <summary>
/// get count down time
/// </summary>
public class GuildCountDownNode
{
    public byte m_bResult;
    public short m_sLeftTime;

    public GuildCountDownNode()
    {
        m_bResult = 0;
        m_sLeftTime = 0;
    }

    public void Read(Cache cache)
    {
        m_bResult = cache.ReadByte();
        m_sLeftTime = cache.ReadShort();
    }
    /// <summary>
    /// Restores the same values that the constructor sets.
    /// </summary>
    public void Clear()
    {
        m_bResult = 0;
        m_sLeftTime = 0;
    }
}

/// <summary>
/// 入驻旗阵
/// </summary>
public class GuildEnterFlagNode
{
    public byte m_bResult;

    public GuildEnterFlagNode()
    {
        // As with the other result nodes, 255 remains until Read runs.
        m_bResult = 255;
    }

    public void Read(Cache cache)
    {
        m_bResult = cache.ReadByte();

        Debug.Log("入驻旗阵:" + m_bResult);
    }
}


/// <summary>
/// 离开旗阵
/// </summary>
public class GuildLeaveFlagNode
{
    public byte m_bResult;

    public GuildLeaveFlagNode()
    {
        m_bResult = 255;
    }

    public void Read(Cache cache)
    {
        m_bResult = cache.ReadByte();

        Debug.Log("离开旗阵:" + m_bResult);
    }
}


/// <summary>
/// 攻击旗阵
/// </summary>
public class GuildAttackFlagNode
{
    public byte m_bResult;

    public GuildAttackFlagNode()
    {
        m_bResult = 255;
    }

    public void Read(Cache cache)
    {
        m_bResult = cache.ReadByte();

    }
}


/// <summary>
/// 采集兵器谱叶
/// </summary>
public class GuildCollectWeaponNode
{
    public byte m_bResult;

    public GuildCollectWeaponNode()
    {
        m_bResult = 255;
    }

    public void Read(Cache cache)
    {
        m_bResult = cache.ReadByte();
    }
}



/// <summary>
/// 每1秒刷新家族积分家旗阵信息
/// </summary>
public class GuildResInfoNode
{
    //时间
    public short m_sLeftTime;

    //家族1
    public string m_strGuildName1;

    //家族1积分
    public int m_nScore1;

    //家族1资源
    public int m_nResPoint1;

    //家族2
    public string m_strGuildName2;

    //家族2积分
    public int m_nScore2;

    //家族2资源
    public int m_nResPoint2;

    //旗帜数量
    public byte m_bFlagNum;
    public List<Flag> m_flagList;

    public byte m_bFounderNum;
    public List<Founder> m_founderList;

    public GuildResInfoNode()
    {
        m_sLeftTime = 0;
        m_strGuildName1 = string.Empty;
        m_nScore1 = 0;
        m_nResPoint1 = 0;
        m_strGuildName2 = string.Empty;
        m_nScore2 = 0;
        m_nResPoint2 = 0;
        m_bFlagNum = 0;
        m_bFounderNum = 0;
        m_flagList = new List<Flag>();
        m_founderList = new List<Founder>();
    }

    /// <summary>
    /// Reads the time left, then name, score and resource for each of the two guilds, then the flag
    /// block and the founder block.
    /// </summary>
    public void Read(Cache cache)
    {
        m_sLeftTime = cache.ReadShort();

        UnityEngine.Debug.Log("lefttime:" + m_sLeftTime);

        m_strGuildName1 = cache.ReadString();
        m_nScore1 = cache.ReadInt();
        m_nResPoint1 = cache.ReadInt();

        m_strGuildName2 = cache.ReadString();
        m_nScore2 = cache.ReadInt();
        m_nResPoint2 = cache.ReadInt();

        m_bFlagNum = cache.ReadByte();
        // An unchanged count keeps the existing Flag objects so they can be updated in place.
        if (m_flagList.Count != m_bFlagNum)
        {
            m_flagList.Clear();
        }
        for (byte i = 0; i < m_bFlagNum; i++)
        {
            // Reuses the existing Flag objects only when the list length already equals the new
            // count. If the lengths differ, the list is emptied first and new entries are appended,
            // so it ends at the new count. The bytes consumed are the same on
            // either path.
            if (m_flagList.Count != m_bFlagNum)
            {
                Flag flag = new Flag();
                flag.Read(cache);
                m_flagList.Add(flag);
            }
            else
            {
                m_flagList[i].Read(cache);
            }
        }

        // The founder list follows the same reuse-or-rebuild rule as the flag list above.
        m_bFounderNum = cache.ReadByte();
        if (m_founderList.Count != m_bFounderNum)
        {
            m_founderList.Clear();
        }
        for (byte i = 0; i < m_bFounderNum; i++)
        {
            if (m_founderList.Count != m_bFounderNum)
            {
                Founder founder = new Founder();
                founder.Read(cache);
                m_founderList.Add(founder);
            }
            else
            {
                m_founderList[i].Read(cache);
            }
        }
    }

    /// <summary>
    /// Reads an ID byte, a short health value and an int school ID.
    /// </summary>
    public class Flag
    {
        public byte m_bID;
        public short m_sHealth;
        public int m_nSchoolID;
        public Flag()
        {
            m_bID = 0;
            m_sHealth = 0;
            m_nSchoolID = 0;
        }

        public void Read(Cache cache)
        {
            m_bID = cache.ReadByte();
            m_sHealth = cache.ReadShort();
            m_nSchoolID = cache.ReadInt();
        }
    }


    /// <summary>
    /// Reads three ints in order: ID, current health and total health.
    /// </summary>
    public class Founder
    {
        public int m_nID;
        public int m_nCurHealth;
        public int m_nAllHealth;

        public Founder()
        {
            m_nID = 0;
            m_nCurHealth = 0;
            m_nAllHealth = 0;
        }

        public void Read(Cache cache)
        {
            m_nID = cache.ReadInt();
            m_nCurHealth = cache.ReadInt();
            m_nAllHealth = cache.ReadInt();
        }
    }
}


public class GuildPersonalInfoNode
{
    //积分
    public int m_nScore;

    //名次
    public int m_sRank;

    public GuildPersonalInfoNode()
    {
        m_nScore = 0;
        m_sRank = 0;
    }

    public void Read(Cache cache)
    {
        m_nScore = cache.ReadInt();
        // The rank arrives as a short and is widened into an int field.
        m_sRank = cache.ReadShort();

        UnityEngine.Debug.Log("score:" + m_nScore + " rank:" + m_sRank);
    }
}

/// <summary>
/// 学派乱斗终结
/// </summary>
public class GuildSchoolFightEndNode
{
    public byte m_bResult;

    public GuildSchoolFightEndNode()
    {
        m_bResult = 255;
    }

    public void Read(Cache cache)
    {
        m_bResult = cache.ReadByte();
    }
}

public class GuildFlagDownNode
{
    public byte m_bFlagID;

    public GuildFlagDownNode()
    {
        m_bFlagID = 0;
    }

    public void Read(Cache cache)
    {
        // Reads a single byte holding the flag ID.
        m_bFlagID = cache.ReadByte();
    }
}
