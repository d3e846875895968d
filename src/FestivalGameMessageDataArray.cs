/*
 * Decodes festival, event-activity, invite and ranking replies from a Cache, reading fixed fields
 * in a set order and keeping the values in public fields for other code to read. Each read
 * continues where the previous one stopped, so the field order in every Read must match the
 * sender's layout. Lists carry a one-byte count prefix, so none holds more than 255 entries. Read
 * clears or reallocates its lists, so a repeated message replaces the old data instead of
 * appending to it. ActiveAllInfo nests ActiveInfo, which nests ActiveReward and ActiveItem, and
 * both outer levels sort their lists after reading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//==========================================================
public class FestivalGetRewardList
{
    /// <summary>
    /// Holds the count that the last Read took from the cache. addNpcId does not update it, so
    /// after a local add it can be smaller than rewardList.Count.
    /// </summary>
    public byte sLen;
    /// <summary>
    /// Holds the ids that have a recorded reward. Read replaces the whole list and addNpcId appends
    /// to it, so isGetReward answers from both sources.
    /// </summary>
    public List<int> rewardList;

    /// <summary>
    /// Becomes true on the first Read and nothing here clears it, so it only shows that a
    /// reward-state message has arrived at some point.
    /// </summary>
    public bool isFestival;

	public FestivalGetRewardList()
	{
		sLen = 0;
        rewardList = new List<int>();
	}

    public void Read(Cache cache)
    {
        isFestival = true;

        // The layout is one count byte followed by that many ints. A count of 0 leaves the list
        // empty.
        sLen = cache.ReadByte();
        rewardList.Clear();
        for (int i = 0; i < sLen; ++i)
        {
            rewardList.Add(cache.ReadInt());
        }
    }

    /// <summary>
    /// Does a linear membership test. For example, with rewardList {1001, 1005}, isGetReward(1005)
    /// is true and isGetReward(7) is false.
    /// </summary>
    public bool isGetReward(int npcId)
    {
        bool _ret = false;
        if(rewardList != null && rewardList.Contains(npcId))
        {
            _ret = true;
        }
        return _ret;
    }

    /// <summary>
    /// Adds an id only if it is not already present, so calling it twice with the same id leaves a
    /// single entry.
    /// </summary>
    public void addNpcId(int npcId)
    {
        if(rewardList != null && !rewardList.Contains(npcId))
        {
            rewardList.Add(npcId);
        }
    }
}
//==========================================================
public class FestivalRewardResult
{
	public byte sResult;//0失败 1是成功
	public int NpcId;
	public FestivalRewardResult()
	{
		sResult = 0;
	}

    /// <summary>
    /// Reads the result byte before the int id. FestivalMessage records NpcId in the reward list
    /// only when sResult is 1.
    /// </summary>
    public void Read(Cache cache)
	{
		sResult = cache.ReadByte();
		NpcId = cache.ReadInt();
	}
}

public class BeginSmashEgg
{
    public byte sResult;//0失败 1是成功
    public BeginSmashEgg()
    {
        sResult = 0;
    }

    public void Read(Cache cache)
    {
        sResult = cache.ReadByte();
    }
}

public class SmashOneEgg
{
    public byte index;
    public int itemId;
    public byte itemNum;
    public SmashOneEgg()
    {
        index = 0;
        // Stays -1 until a Read replaces it, so -1 means no smash result has been decoded into
        // this object yet.
        itemId = -1;
        itemNum = 0;
    }


    public void Read(Cache cache)
    {
        // Reads a byte index, then an int item id, then a byte count.
        index = cache.ReadByte();
        itemId = cache.ReadInt();
        itemNum = cache.ReadByte();
    }
}

public class TotalCostInfo
{
    public int nTotalCost;
    public byte bRewardNum;
    public List<short> sID;
    public TotalCostInfo()
    {
        nTotalCost = 0;
        bRewardNum = 0;
        sID = new List<short>();
    }
    /// <summary>
    /// Reads an int total and a count byte, then that many shorts into sID, replacing any ids from
    /// an earlier message.
    /// </summary>
    public void Read(Cache cache)
    {
        nTotalCost = cache.ReadInt();
        bRewardNum = cache.ReadByte();

        Debug.Log("total cost:" + nTotalCost + " rewardNum:" + bRewardNum);

        sID.Clear();
        for (byte i = 0; i < bRewardNum;++i)
        {
            short val = cache.ReadShort();
            sID.Add(val);
            Debug.Log("reward id:" + val);
        }
    }
}
public class TotalCostReward
{
    public byte bResult;
    public TotalCostReward()
    {
        bResult = 0;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        Debug.Log("领取圣诞消费奖励:" + bResult);
    }
}
public class IsGetFestivalReward
{
    public byte bResult;
    public IsGetFestivalReward()
    {
        bResult = 0;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        Debug.Log("领取圣诞消费奖励结果:" + bResult);
    }
}

public class ActiveItem
{
    public int nID;
    public short sNum;
    public ActiveItem()
    {
        nID = 0;
        sNum = 0;
    }
    /// <summary>
    /// Reads an int id and then a short count. ActiveReward.Read calls this once per item, in
    /// order.
    /// </summary>
    public void Read(Cache cache)
    {
        nID = cache.ReadInt();
        sNum = cache.ReadShort();
    }
}
//=============================================
public class ActiveReward :IComparer<ActiveReward>
{
    /// <summary>
    /// Gives the reward's position inside its activity. Compare orders rewards by it, and
    /// FestivalMessage turns it into a list slot as sIndex - 1.
    /// </summary>
    public short sIndex;
    //奖励类型
    public int nMoney;
    //0可领取  1不可领取  2已领取
    public byte bState;
    public int nGold;
    public int nSilver;
    public int nXiuwei;
    public int nLilian;
    public short sBW;
    public short sJH;
    public byte bLen;
    public List<ActiveItem> items;

    public ActiveReward()
    {
        sIndex = 0;
        nMoney = 0;
        // Stays 1 until Read replaces it. FestivalMessage sets it to 2 after a successful claim.
        bState = 1;
        nGold = 0;
        nSilver = 0;
        nXiuwei = 0;
        nLilian = 0;
        sBW = 0;
        sJH = 0;
        bLen = 0;
        items = new List<ActiveItem>();
    }
    /// <summary>
    /// Reads in this order: a short, an int, a byte, four ints, two shorts, then a count byte and
    /// that many ActiveItem records. The item list is cleared first, so each Read rebuilds it.
    /// </summary>
    public void Read(Cache cache)
    {
        sIndex = cache.ReadShort();
        nMoney = cache.ReadInt();
        bState = cache.ReadByte();
        nGold = cache.ReadInt();
        nSilver = cache.ReadInt();
        nXiuwei = cache.ReadInt();
        nLilian = cache.ReadInt();
        sBW = cache.ReadShort();
        sJH = cache.ReadShort();
        bLen = cache.ReadByte();
        items.Clear();
        for (byte i = 0; i < bLen; ++i)
        {
            ActiveItem item = new ActiveItem();
            item.Read(cache);
            items.Add(item);
        }
    }
    /// <summary>
    /// Orders rewards by sIndex ascending; for example, indexes 3, 1, 2 sort to 1, 2, 3. The
    /// comparer instance's own fields are not used, so a freshly built ActiveReward works as the
    /// comparer.
    /// </summary>
    public int Compare(ActiveReward reward1, ActiveReward reward2)
    {
        return reward1.sIndex.CompareTo(reward2.sIndex);
    }
}
//==============================================
public class ActiveInfo : IComparer<ActiveInfo>
{
    public short sID;
    public int nStartTime;
    public int nEndTime;
    //0未开启  1暂时关闭  2已开启   3活动已结束 4关闭
    public byte bState;
    //充值签到为当前充值排行 
    public int nChargeNum;
    public string strName;
    public string strInfo;
    public string strRule;
    public byte bRewardLen;
    public List<ActiveReward> rewards;

    public byte bType;
    public short sStyle;

    public ActiveInfo()
    {
		sID = 0;
		nStartTime = 0;
		nEndTime = 0;
		bState = 1;
		nChargeNum = 0;
		strName = string.Empty;
		strInfo = string.Empty;
		strRule = string.Empty;
		bRewardLen = 0;
		rewards = new List<ActiveReward>();
		// Starts at 255, the largest byte, so under Compare an unread entry would sort after every
		// value a Read could supply.
		bType = 255;
		sStyle = 0;
    }

    /// <summary>
    /// Reads three strings and the reward list before bType and sStyle. Those two fields therefore
    /// come only after every reward and item has been consumed.
    /// </summary>
    public void Read(Cache cache)
    {
        sID = cache.ReadShort();
        nStartTime = cache.ReadInt();
        nEndTime = cache.ReadInt();
        bState = cache.ReadByte();
        nChargeNum = cache.ReadInt();
        strName = cache.ReadString();
        strInfo = cache.ReadString();
        strRule = cache.ReadString();
        bRewardLen = cache.ReadByte();
        rewards.Clear();
        for (byte i = 0; i < bRewardLen; ++i)
        {
            ActiveReward reward = new ActiveReward();
            reward.Read(cache);
            rewards.Add(reward);
        }
        bType = cache.ReadByte();
        sStyle = cache.ReadShort();
        Debug.Log("是否显示进度条:" + bType + " 样式:" + sStyle);

        // Sorting puts rewards in ascending sIndex order, using a fresh ActiveReward only as the
        // comparer. Lists of zero or one entry are left as they are.
        if (rewards.Count > 1)
        {
            rewards.Sort(new ActiveReward());
        }
    }

    /// <summary>
    /// Orders activities by bType ascending. List.Sort is not stable, so activities with equal
    /// bType may not keep the order they arrived in.
    /// </summary>
    public int Compare(ActiveInfo info1, ActiveInfo info2)
    {
        return info1.bType.CompareTo(info2.bType);
    }

}
//=========================================================
public class ActiveAllInfo
{
    public byte bNum;
    public List<ActiveInfo> infoList;

    public ActiveAllInfo()
    {
        bNum = 0;
        infoList = new List<ActiveInfo>();
    }
    /// <summary>
    /// Reads a count byte and then that many ActiveInfo records, each of which reads its own
    /// rewards and items. The activities are then sorted by bType.
    /// </summary>
    public void Read(Cache cache)
    {
        bNum = cache.ReadByte();
        Debug.Log("充值活动信息个数:" + bNum);
        infoList.Clear();
        for (byte i = 0; i < bNum; ++i)
        {
            ActiveInfo info = new ActiveInfo();
            info.Read(cache);
            infoList.Add(info);
        }

        if (infoList.Count > 1)
        {
            infoList.Sort(new ActiveInfo());
        }
    }
}
//========================================================
public class ActiveGetReward
{
    public byte bResult;
    public short sActiveID;
    public short sIndex;
    public ActiveGetReward()
    {
        // Starts at 2. FestivalMessage treats only 0 as a successful claim, so an unread object
        // never counts as one.
        bResult = 2;
        sActiveID = 0;
        sIndex = 0;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        sActiveID = cache.ReadShort();
        sIndex = cache.ReadShort();
        Debug.Log("活动领取奖励结果:"+bResult+" id:"+sActiveID+" index:"+sIndex);
    }
}

////////////////////////////////////////分享/////////////////////
public class InviteNumHolder//获取己方邀请码
{
    public string inviteNum;
    /// <summary>
    /// Gets the same placeholder text as inviteNum, and Read changes only inviteNum. Comparing the
    /// two therefore shows whether a code has been received.
    /// </summary>
    public string initString;

    public InviteNumHolder()
    {
        inviteNum = initString = "未获取邀请码，请刷新！";
    }
    public void Read(Cache cache)
    {
        inviteNum = cache.ReadString();
        Debug.Log("邀请码： " + inviteNum);
    }
}

public class UseInviteCode//使用邀请码被邀请界面
{
    public byte bResult;
    public UseInviteCode()
    {
        bResult = 3;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        Debug.Log("使用邀请码被邀请,结果： " + bResult);
    }
}

//邀请界面红点显示判定
public class CanGetInviteReward
{
    public byte bResult;
    public CanGetInviteReward()
    {
        bResult = 0;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        Debug.Log("一呼百应中是否有奖励可以领取： " + bResult.ToString());
    }
}

public class InviteList//奖励界面初始化
{
    public byte itemLen;
    public short[] lvl;
    public byte[] count;
    public byte[] maxCount;
    public byte[] bResult;
    public InviteList()
    {
        itemLen = 0;
    }
    /// <summary>
    /// Reads itemLen, then for each entry a short level and three bytes, filling four arrays of
    /// length itemLen. The arrays are null until the first Read.
    /// </summary>
    public void Read(Cache cache)
    {
        itemLen = cache.ReadByte();
        lvl = new short[itemLen];
        count = new byte[itemLen];
        maxCount = new byte[itemLen];
        bResult = new byte[itemLen];
        for (byte i = 0; i < itemLen; ++i)
        {
            lvl[i] = cache.ReadShort();
            count[i] = cache.ReadByte();
            maxCount[i] = cache.ReadByte();
            bResult[i] = cache.ReadByte();
            Debug.Log("itemLen = " + itemLen + ";lvl = " + lvl[i] + ";count = " + count[i] + ";maxCount = " + maxCount[i] + ";bResult = " + bResult[i]);
        }
    }
}

public class GetInviteReward//领取邀请奖励
{
    public byte bResult;
    public GetInviteReward()
    {
        bResult = 0;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        Debug.Log("一呼百应 奖励领取结果： " + bResult.ToString());
    }
}

//////////////////////////////////////排行榜///////////////////////////

public class RankingList//储存排行榜信息
{
    public byte currentDayID;//当前周几
    public byte bActivity;//活动id个数
    public int[] activityID;//活动id
    public byte[] bFirst;//首领取
    public byte[] bNormal;//常规领取
    public byte isActivity;//正在进行的活动有几个
    public CurrentData[] currentData;

    public RankingList()
    {

    }
    /// <summary>
    /// Reads two count-prefixed sections. The first holds, per activity, an id with two flag bytes.
    /// The second holds, per running activity, an id, the player's own int, and a ranking of
    /// name/int pairs. Every array is reallocated to the received counts on each Read.
    /// </summary>
    public void Read(Cache cache)
    {
        currentDayID = cache.ReadByte();

        bActivity = cache.ReadByte();
        activityID = new int[bActivity];
        bFirst = new byte[bActivity];
        bNormal = new byte[bActivity];
        for (byte i = 0; i < bActivity; ++i)
        {
            activityID[i] = cache.ReadInt();
            bFirst[i] = cache.ReadByte();
            bNormal[i] = cache.ReadByte();
        }

        isActivity = cache.ReadByte();
        currentData = new CurrentData[isActivity];
        for (byte j = 0; j < isActivity; ++j)
        {
            currentData[j] = new CurrentData();
            currentData[j].currentActivityID = cache.ReadInt();
            currentData[j].mData = cache.ReadInt();
            currentData[j].rankingListLength = cache.ReadByte();

            currentData[j].nameArray = new string[currentData[j].rankingListLength];
            currentData[j].dataArray = new int[currentData[j].rankingListLength];

            for (byte i = 0; i < currentData[j].rankingListLength; ++i)
            {
                currentData[j].nameArray[i] = cache.ReadString();
                currentData[j].dataArray[i] = cache.ReadInt();
            }
        }
    }

    public int GetCurrentDay()
    {
        return currentDayID;
    }

    /// <summary>
    /// Returns the position of the given activity id in activityID, which also indexes bFirst and
    /// bNormal, or -1 if absent. For example, activityID {5, 8} gives 1 for 8 and -1 for 9. Before
    /// any Read, bActivity is 0, so it returns -1.
    /// </summary>
    public int CurrentRewardInt(int index)
    {
        for (byte i = 0; i < bActivity; ++i)
        {
            if (activityID[i] == index)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the position in currentData of the entry with the given activity id, or -1. Before
    /// any Read, isActivity is 0, so the loop does not run.
    /// </summary>
    public int CurrentInt(int index)
    {
        for (byte i = 0; i < isActivity; ++i)
        {
            if (currentData[i].currentActivityID == index)
            {
                return i;
            }
        }
        return -1;
    }
}

public class CurrentData
{
    public int currentActivityID;
    public int mData;//玩家的数据
    /// <summary>
    /// Holds the number of ranking entries, which sets the size of nameArray and dataArray.
    /// </summary>
    public byte rankingListLength;//字符串长度
    public string[] nameArray;//名字
    public int[] dataArray;//数据
    public CurrentData()
    {

    }

    //改变名字字符长度
    public void ChangeNameStrLength()
    {
        // Pads each name with ideographic spaces up to the length of the longest name. For
        // example, names "ab" and "abcd" give a maximum of 4, so "ab" gains two spaces. A second
        // call adds nothing, because all lengths are then equal. nameArray must already be filled
        // by RankingList.Read.
        int maxIndex = 0;
        for (int i = 0; i < rankingListLength; ++i)
        {
            int temp = nameArray[i].Length;
            if (temp > maxIndex)
            {
                maxIndex = temp;
            }
        }

        for (int i = 0; i < rankingListLength; ++i)
        {
            int returnMax = maxIndex - nameArray[i].Length;
            Debug.Log(i+"xxxxxxxxxx" + returnMax);
            for (int j = 0; j < returnMax; ++j)
            {
                nameArray[i] += "　";
            }
            
        }

    }
    
    
}

public class RankingListReward//领取奖励结果
{
    public int ID;
    public byte bResult;
    public RankingListReward()
    {
        ID = 1;
        bResult = 0;
    }
    public void Read(Cache cache)
    {
        ID = cache.ReadInt();
        bResult = cache.ReadByte();
        Debug.Log("排行奖励： " + bResult.ToString());
    }
}

public class RankingListRewardCount//数值临时存储
{
    public byte[] array;

    public RankingListRewardCount()
    {

    }

    public void Read(Cache cache)
    {
        // Always reads exactly seven bytes with no count prefix, and rebuilds the array on each
        // Read.
        array = new byte[7];
        for (int i = 0; i < 7; ++i)
        {
            array[i] = cache.ReadByte();
        }
    }

    /// <summary>
    /// Counts the entries equal to 1. For example, {1,0,1,2,1,0,0} gives 3. Read must run first,
    /// because the array is null until then.
    /// </summary>
    public int RewardCount()
    {
        int temp = 0;
        for (int i = 0; i < 7; ++i)
        {
            if (array[i] == 1)
            {
                temp++;
            }
        }
        return temp;
    }
}
