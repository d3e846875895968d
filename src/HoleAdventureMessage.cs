/*
 * Decodes the hole-adventure family of server messages. OnMessage takes a sub-type number and
 * calls one handler, which fills one of the held node objects from the socket's receive cache and
 * then calls ReceiveTest.LockMsgMethod with the matching ReceiveState. Each node's Read pulls
 * fields in a fixed order that must match the incoming layout; the throw-result and map-origin
 * nodes also read a counted resource list and a counted item list. Nodes are created once and
 * overwritten by every message of their kind, so readers only ever see the latest values.
 * m_GameSocket must be set from outside before any message arrives.
 */
using UnityEngine;
public class HoleAdventureMessage
{
    /// <summary>
    /// 打开界面
    /// </summary>
    public HoleAdventureNode m_HoleAdventure;

    /// <summary>
    /// 骰子选择  掷骰子消耗
    /// </summary>
    public HoleAdventureThrowReqNode m_HoldAdventureThrow;

    /// <summary>
    /// 清除cd
    /// </summary>
    public HoleAdventureRemoveTimeReqNode m_HoldAdventureRemoveTime;

    /// <summary>
    /// 双倍奖励
    /// </summary>
    public HoleAdventureDoubleRewardReqNode m_HoldAdventureDoubleReward;

    /// <summary>
    /// 计时器结束
    /// </summary>
    public HoleAdventureTimeEndNode m_HoldAdventureTimeEnd;

    /// <summary>
    /// 地图初始化
    /// </summary>
    public HoleAdventureOriginNode m_HoleAdventureOrigin;

    /// <summary>
    /// 激光塔结算
    /// </summary>
    public PenetraliumThrowNode m_PenetraliumThrow;

    /// <summary>
    /// 领取奖励
    /// </summary>
    public GetRewardNode m_GetReward;
    /// <summary>
    /// Not assigned in this class, yet every handler reads m_GameSocket.m_RecvCache, so it has to
    /// be set before OnMessage is first called.
    /// </summary>
    public GameSocket m_GameSocket;

    public HoleAdventureMessage()
    {
        m_HoleAdventure = new HoleAdventureNode();
        m_HoldAdventureThrow = new HoleAdventureThrowReqNode();
        m_HoldAdventureRemoveTime = new HoleAdventureRemoveTimeReqNode();
        m_HoldAdventureTimeEnd = new HoleAdventureTimeEndNode();
        m_HoleAdventureOrigin = new HoleAdventureOriginNode();
        m_PenetraliumThrow = new PenetraliumThrowNode();
        m_GetReward = new GetRewardNode();
    }

    /// <summary>
    /// Sub-types 1 to 6 each map to one handler; any other value is only logged and nothing is read
    /// from the cache.
    /// </summary>
    public void OnMessage(int nSub)
    {
        Debug.Log("HoleAdventureMessage:" + nSub);

        switch (nSub)
        {
            case 1:
                HoleInit_Event();
        
                break;
            case 2:
                HoleThrow_Event();
                break;
            case 3:
                HoleRemoveTime_Event();
                break;
            case 4:
                HoleTimeEnd_Event();
                break;
            case 5:
                HoleOrigin_Event();
                break;
            case 6:
                HoleGetReward_Event();
                break;
        }
    }

    public void HoleInit_Event()
    {
        Debug.Log("HoleInit_Event");
        // Read runs before the lock call, so whatever ReceiveState.HoleInit triggers sees the
        // freshly filled node; every handler below keeps this same order.
        m_HoleAdventure.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HoleInit);
    }

    public void HoleThrow_Event()
    {
        Debug.Log("HoleThrow_Event");
        m_HoldAdventureThrow.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HoleThrow);
    }
    public void HoleRemoveTime_Event()
    {
        Debug.Log("HoleRemoveTime_Event");
        m_HoldAdventureRemoveTime.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HoleRemoveTime);
    }

    public void HoleTimeEnd_Event()
    {
        Debug.Log("HoleTimeEnd_Event");
        m_HoldAdventureTimeEnd.Read(m_GameSocket.m_RecvCache);
        Debug.Log("时间倒计时结束！！  更新时间和次数");
        ReceiveTest.LockMsgMethod(ReceiveState.TimeEnd);
    }

    public void HoleOrigin_Event()
    {
        Debug.Log("HoleOrigin_Event");
        m_HoleAdventureOrigin.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HoleOrigin);
    }

    public void HoleGetReward_Event()
    {
        Debug.Log("HoleGetReward_Event");
        m_GetReward.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HoleGetReward);
    }

}

public class HoleAdventureNode
{
    public short nType; //类型  -- (1.骰子赠送，2.骰子补充， -1卡牌骰子)
    public short nThrowCount;
    public short nWalkedCount;
    public int nAddCountTime;
    public short nRoleLocation;
    public short routeId;  // 地下城线路索引ID
    public short childId;  // 地图子路线索引ID （0：为起点 1：入口一 2：入口二
    public short childPos;  // 下一个入口前面路程的位置
    public HoleAdventureNode()
    { }
    /// <summary>
    /// Fields are read in declaration order; nAddCountTime is the one int among seven shorts, so
    /// moving any read shifts every later field.
    /// </summary>
    public void Read(Cache cache)
    {
        nType = cache.ReadShort();
        nThrowCount = cache.ReadShort();
        nWalkedCount = cache.ReadShort();
        nAddCountTime = cache.ReadInt();
        nRoleLocation = cache.ReadShort();
        routeId = cache.ReadShort();
        childId = cache.ReadShort();
        childPos = cache.ReadShort();
    }

}

/// <summary>
/// 骰子选择  掷骰子消耗
/// </summary>
public class HoleAdventureThrowReqNode
{
    /// <summary>
    /// One resource entry, filled by Read as a short type followed by an int amount.
    /// </summary>
    public struct ResourceLenList
    {
        public short sResourceType;
        public int nResourceNum;

    }
    /// <summary>
    /// One item entry, filled by Read as an int id followed by a short quantity, the reverse of the
    /// resource entry's order.
    /// </summary>
    public struct ItemLenList
    {
        public int nItemId;
        public short sItemNum;
    }

    public short nType;
    public short nOperateRes;  //  是否有操作权利
    public short nThrowNumber;
    public short nThrowCount;
    public short nWalkedCount;
    public int nAddCountTime;
    public short[] nRoleRoutes; //!< 角色所走的路线(一个路线Id占一个short 共六位）

    /// <summary>
    /// 角色当前所走到的路标符号
    /// </summary>
    public short nRoleLocation;

    /// <summary>
    /// 怪物的Id
    /// </summary>
    public int monsterId;

    /// <summary>
    /// 资源Type 和 资源数量
    /// </summary>
    public short sResourceLen;
    public ResourceLenList[] resourceList;

    /// <summary>
    /// 道具Type 和 道具数量
    /// </summary>
    public short sItemLen;
    public ItemLenList[] itemList;

    public HoleAdventureThrowReqNode()
    {
        // The route buffer is sized to six once here and refilled in place by every Read, so
        // exactly six route shorts are consumed per message.
        nRoleRoutes = new short[6];
    }
    public void Read(Cache cache)
    {
        nType = cache.ReadShort();
        nOperateRes = cache.ReadShort();
        nThrowNumber = cache.ReadShort();
        nThrowCount = cache.ReadShort();
        nWalkedCount = cache.ReadShort();
        nAddCountTime = cache.ReadInt();
        for (int i = 0; i < nRoleRoutes.Length; i++)
        {
            nRoleRoutes[i] = cache.ReadShort();
        }
        nRoleLocation = cache.ReadShort();
        Debug.Log("this.nRoleLocation + " + nRoleLocation);
        monsterId = cache.ReadInt();
        Debug.Log("this.monsterId + " + monsterId);
        // Count-prefixed list: with sResourceLen 2 the loop reads short type, int amount, short
        // type, int amount; a count of 0 gives an empty array and skips the loop, and a negative
        // count makes the array allocation throw.
        sResourceLen = cache.ReadShort();
        Debug.Log("资源列表的长度为  ： " + sResourceLen);

        resourceList = new ResourceLenList[sResourceLen];
        for (int i = 0; i < sResourceLen; i++)
        {
            // Assigning a fresh struct zeroes the element before its two fields are written.
            resourceList[i] = new ResourceLenList();
            resourceList[i].sResourceType = cache.ReadShort();
            resourceList[i].nResourceNum = cache.ReadInt();

        }
        Debug.Log("读取完资源");

        // The item list starts right after the last resource entry, so a wrong resource count
        // misaligns every item read.
        sItemLen = cache.ReadShort();
        Debug.Log("道具列表的长度为  ： " + sItemLen);
        itemList = new ItemLenList[sItemLen];
        for (int i = 0; i < sItemLen; i++)
        {
            itemList[i] = new ItemLenList();
            itemList[i].nItemId = cache.ReadInt();
            itemList[i].sItemNum = cache.ReadShort();
        }
        Debug.Log("读取完道具");
    }
}

/// <summary>
/// 清除cd
/// </summary>
public class HoleAdventureRemoveTimeReqNode
{
    public short nType;
    public short nThrowCount;
    public int nAddCountTime;

    public HoleAdventureRemoveTimeReqNode()
    { }
    /// <summary>
    /// Short type, short throw count, int time; the timer-end message below uses the same layout.
    /// </summary>
    public void Read(Cache cache)
    {
        nType = cache.ReadShort();
        nThrowCount = cache.ReadShort();
        nAddCountTime = cache.ReadInt();
    }
}

/// <summary>
/// 双倍奖励
/// </summary>
public class HoleAdventureDoubleRewardReqNode
{
    public int nType;       //!< 类型
    public int nSilverCount;    //!< 银币数量
    public int nGolden;     //!< 金币数量

    public HoleAdventureDoubleRewardReqNode()
    { }

    /// <summary>
    /// Sets all three values back to zero; Read overwrites all of them, so this only matters when
    /// the node is used without a new message.
    /// </summary>
    public void Clear()
    {
        nType = 0;
        nSilverCount = 0;
        nGolden = 0;
    }


    /// <summary>
    /// All three fields are read as ints, unlike the short type fields of the other nodes.
    /// </summary>
    public void Read(Cache cache)
    {
        nType = cache.ReadInt();
        nSilverCount = cache.ReadInt();
        nGolden = cache.ReadInt();
    }
}

/// <summary>
/// 计时器结束
/// </summary>
public class HoleAdventureTimeEndNode
{
    public short nType;
    public short nThrowCount;
    public int nAddCountTime;

    public HoleAdventureTimeEndNode()
    { }
    /// <summary>
    /// Same three-field layout as the clear-cd message, so both refresh the throw count and
    /// countdown value from identical positions.
    /// </summary>
    public void Read(Cache cache)
    {
        nType = cache.ReadShort();
        nThrowCount = cache.ReadShort();
        nAddCountTime = cache.ReadInt();
    }
}

/// <summary>
/// 地图初始化
/// </summary>
public class HoleAdventureOriginNode
{
    public struct ResourceLenList
    {
        public short sResourceType;
        public int nResourceNum;

    }
    public struct ItemLenList
    {
        public int nItemId;
        public short sItemNum;
    }


    public short sState;
    public short sCount;
    public short sRouteId;

    /// <summary>
    /// 怪物的Id
    /// </summary>
    public int monsterId;

    /// <summary>
    /// 资源Type 和 资源数量
    /// </summary>
    public short sResourceLen;
    public ResourceLenList[] resourceList;

    /// <summary>
    /// 道具Type 和 道具数量
    /// </summary>
    public short sItemLen;
    public ItemLenList[] itemList;



    public HoleAdventureOriginNode()
    { }
    /// <summary>
    /// Three shorts and the monster id int come first, then the same count-prefixed resource and
    /// item lists as the throw result, using this class's own struct types.
    /// </summary>
    public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sCount = cache.ReadShort();
        sRouteId = cache.ReadShort();
        monsterId = cache.ReadInt();
        Debug.Log("this.monsterId + " + monsterId);
        
        sResourceLen = cache.ReadShort();
        Debug.Log("资源列表的长度为  ： " + sResourceLen);
        // A new array is allocated on every Read, so any reference to the previous resourceList
        // keeps the old entries.
        resourceList = new ResourceLenList[sResourceLen];
        for (int i = 0; i < sResourceLen; i++)
        {
            resourceList[i]=new ResourceLenList();
            resourceList[i].sResourceType=cache.ReadShort();
            resourceList[i].nResourceNum = cache.ReadInt();

        }
        Debug.Log("读取完资源");
        
        sItemLen = cache.ReadShort();
        Debug.Log("道具列表的长度为  ： " + sItemLen);
        itemList = new ItemLenList[sItemLen];
        for (int i = 0; i < sItemLen; i++)
        {
            itemList[i] = new ItemLenList();
            itemList[i].nItemId = cache.ReadInt();
            itemList[i].sItemNum = cache.ReadShort();
        }
        Debug.Log("读取完道具");
    }
}

/// <summary>
/// 激光塔结算
/// </summary>
public class PenetraliumThrowNode
{
    public short sState;
    public short sThrowNumber;       //!< 掷骰子点数
    public int[] nRoleRoutes;    //!< 角色所走的路线
    public int nRoleLocation;    //!< 角色当前所走到的路标符号

    public PenetraliumThrowNode()
    { }
    /// <summary>
    /// Reads two shorts, state then throw points, and nothing else from the cache.
    /// </summary>
    public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sThrowNumber = cache.ReadShort();
    }
}

/// <summary>
/// 领取奖励
/// </summary>
public class GetRewardNode
{
    public short sState;
    
    public GetRewardNode()
    { }
    /// <summary>
    /// Reads a single short state.
    /// </summary>
    public void Read(Cache cache)
    {
        sState = cache.ReadShort();
    }
}
