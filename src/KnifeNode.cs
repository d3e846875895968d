/*
 * Defines the knife-game packet nodes. Each Read pulls values from the receive cache strictly in
 * declaration order, so that order must match the sender's layout; one misplaced read shifts every
 * later field. Set copies another node field by field and Clear zeroes it, which lets a caller
 * keep its own copy of a reply.
 */
using UnityEngine;
using System.Collections.Generic;

#region KnifeManNode 
public class KnifeManNode
{
    public short sType;//飞刀类型
    public short sUseCount;//已使用次数
    public short sAddCount;//已增加次数
    public short sTimeLength;//飞刀总次数
    public short sKnivesCount;//飞刀数
    public int nSilverReward;//银两奖励
    public int nExpReward;//经验奖励
    public short sSiamSpoonCount;//玄铁令奖励
    public short sWantedCount;//通缉令奖励
    public short sGameState;//玩法状态
    public short sBossNum; //BOSS数量
    public KnifeManNode()
    {
    }
    /// <summary>
    /// Copies all eleven fields from the source node, which is dereferenced and so must not be
    /// null.
    /// </summary>
    public void Set(KnifeManNode node)
    {
        this.sType = node.sType;
        this.sUseCount = node.sUseCount;
        this.sAddCount = node.sAddCount;
        this.sTimeLength = node.sTimeLength;
        this.sKnivesCount = node.sKnivesCount;
        this.nSilverReward = node.nSilverReward;
        this.nExpReward = node.nExpReward;
        this.sSiamSpoonCount = node.sSiamSpoonCount;
        this.sWantedCount = node.sWantedCount;
        this.sGameState = node.sGameState;
        this.sBossNum = node.sBossNum;
    }
	public void Clear()
    {
        this.sType = 0;//飞刀类型
        this.sUseCount = 0;//已使用次数
        this.sAddCount = 0;//已增加次数
        this.sTimeLength = 0;//飞刀总次数
        this.sKnivesCount = 0;//飞刀数
        this.nSilverReward = 0;//银两奖励
        this.nExpReward = 0;//经验奖励
        this.sSiamSpoonCount = 0;//玄铁令奖励
        this.sWantedCount = 0;//通缉令奖励
        this.sGameState = 0;//玩法状态
        this.sBossNum = 0; //BOSS数量
    }
    /// <summary>
    /// The two reward totals are ints and the other fields are shorts. They are read as five
    /// shorts, then silver and experience, then the last four shorts.
    /// </summary>
    public void Read(Cache cache)
    {
        this.sType=cache.ReadShort();
        this.sUseCount=cache.ReadShort();
        this.sAddCount=cache.ReadShort();
        this.sTimeLength=cache.ReadShort();
        this.sKnivesCount=cache.ReadShort();
        this.nSilverReward=cache.ReadInt();
        this.nExpReward=cache.ReadInt();
        this.sSiamSpoonCount=cache.ReadShort();
        this.sWantedCount=cache.ReadShort();
        this.sGameState=cache.ReadShort();
        this.sBossNum = cache.ReadShort();
    }
}

#endregion

#region KnifeManStartNode
/// <summary>
/// Start-game reply made of four shorts, with Set and Clear following the same pattern as
/// KnifeManNode.
/// </summary>
public class KnifeManStartNode
{
    public short sType;//飞刀类型
    public short sUseCount;//已使用次数
    public short sTimeLength;//飞刀总次数
    public short sKnivesCount;//飞刀数
    public KnifeManStartNode()
    {
    }

    public void Set(KnifeManStartNode node)
    {
        this.sType = node.sType;
        this.sUseCount = node.sUseCount;
        this.sTimeLength = node.sTimeLength;
        this.sKnivesCount = node.sKnivesCount;
    }
    public void Clear()
    {
        this.sType = 0;//飞刀类型
        this.sUseCount = 0;//已使用次数
        this.sTimeLength = 0;//飞刀总次数
        this.sKnivesCount = 0;//飞刀数
    }
    public void Read(Cache cache)
    {
        this.sType = cache.ReadShort();
        this.sUseCount = cache.ReadShort();
        this.sTimeLength = cache.ReadShort();
        this.sKnivesCount = cache.ReadShort();
        Debug.Log("type:" + sType + " sUseCount:" + sUseCount + " time:" + sTimeLength + " knife:" + sKnivesCount);
    }
}
#endregion
#region KnifeManAddCountNode
public class KnifeManAddCountNode
{
    public short sType;//飞刀类型
    public short sUseCount;//已使用次数
    public short sAddCount;//已增加次数
    public KnifeManAddCountNode()
    {
        // sType is -1 until the first Read.
        this.sType = -1;
        this.sUseCount = 0;
        this.sAddCount = 0;
    }
    public void Read(Cache cache)
    {
        sType = cache.ReadShort();
        sUseCount = cache.ReadShort();
        sAddCount = cache.ReadShort();
        Debug.Log("增加次数type:" + sType + " 次数:" + sUseCount);
    }
}
#endregion
#region KnifeManStoreRewardNode
public class KnifeManStoreRewardNode
{
    public short sType;//飞刀类型
    public short sUseCount;//已使用次数
    public KnifeManStoreRewardNode()
    {
        // sType is -1 until the first Read.
        this.sType = -1;
        this.sUseCount = 0;
    }
    public void Read(Cache cache)
    {
        sType = cache.ReadShort();
        sUseCount = cache.ReadShort();
    }
}
#endregion
#region KnifeRankNode
/// <summary>
/// Rank reply: a state byte, then two sections, each made of a type byte, a short count and that
/// many KnifeRankInfo records.
/// </summary>
public class KnifeRankNode
{
    /// <summary>
    /// 1 成功   0 失败
    /// </summary>
    public byte state;
    /// <summary>
    /// 类型1 银两
    /// </summary>
    public byte type1;
    /// <summary>
    /// sList1的长度
    /// </summary>
    public short sLen1;
    public List<KnifeRankInfo> m_List1;
    /// <summary>
    /// 类型2 经验
    /// </summary>
    public byte type2;
    /// <summary>
    /// sList2的长度
    /// </summary>
    public short sLen2;
    public List<KnifeRankInfo> m_List2;
    public KnifeRankNode()
    {
        m_List1 = new List<KnifeRankInfo>();
        m_List2 = new List<KnifeRankInfo>();
    }
    /// <summary>
    /// Entries are appended to m_List1 and m_List2 without clearing them, so reading twice into one
    /// node doubles the lists. A count of zero or below reads no entries.
    /// </summary>
    public void Read(Cache cache)
    {
        state = cache.ReadByte();
        Debug.Log("this.state  : " + state);
        type1 = cache.ReadByte();
        Debug.Log("this.type1  : " + type1);
        sLen1 = cache.ReadShort();
        Debug.Log("this.sSilverLen  : " + sLen1);
        // For example, an sLen1 of 2 reads two records, and the type2 byte follows directly after
        // the second one.
        for (int i = 0; i < sLen1; i++)
        {
            KnifeRankInfo info = new KnifeRankInfo();
            info.Read(cache);
            m_List1.Add(info);
        }
        type2 = cache.ReadByte();
        Debug.Log("this.type2  : " + type2);
        sLen2 = cache.ReadShort();
        Debug.Log("this.sExpLen  : " + sLen2);
        for(int j = 0;j<sLen2; j++)
        {
            KnifeRankInfo info = new KnifeRankInfo();
            info.Read(cache);
            m_List2.Add(info);
        }
    }

}
#endregion
#region KnifeRankInfo
public class KnifeRankInfo
{
    /// <summary>
    /// 角色名字
    /// </summary>
    public string name;
    /// <summary>
    /// 等级
    /// </summary>
    public short sLevel;
    /// <summary>
    /// 1圣战士、2飞行者、3魔道师
    /// </summary>
    public byte carrer;
    /// <summary>
    /// 排名值
    /// </summary>
    public int nNum;
    public KnifeRankInfo()
    { }
    /// <summary>
    /// Reads one rank entry as a string, a short, a byte and an int, in that order.
    /// </summary>
    public void Read(Cache cache)
    {
        name = cache.ReadString();
        Debug.Log("this.name : " + name);
        sLevel = cache.ReadShort();
        Debug.Log("this.sLevel : " + sLevel);
        carrer = cache.ReadByte();
        Debug.Log("this.carrer : " + carrer);
        nNum = cache.ReadInt();
        Debug.Log("this.nNum : " + nNum);
    }
}
#endregion
