/*
 * Dispatches numbered hunting-mode server messages: OnMessage maps a sub-command number to a
 * handler, which parses the message body from the socket's receive cache into one long-lived node
 * object and then signals listeners through ReceiveTest.LockMsgMethod with the matching
 * ReceiveState. Each node's Read pulls fields from the Cache in a fixed order, so that order must
 * match the order the server writes them. Nodes are created once and overwritten on every message,
 * so UI code reads the latest values straight from their public fields. m_GameSocket must be
 * assigned before the first OnMessage, because every handler reads its m_RecvCache. Some handlers
 * also copy values into other nodes: Start into the time node, death tips into the revive node.
 */
using UnityEngine;
using System.Collections.Generic;

public class HuntingMessage
{
    //控制
    public HuntingReady     m_readyNode;                //开启提示
    public HuntingEnter     m_enterNode;                //进入副本
    public HuntingStart     m_startNode;                //开始
    public HuntingChallenge m_challengeNode;            //攻击
    public HuntingPickBox   m_pickBoxNode;              //开宝箱
    public HuntingAddHealth m_addHealthNode;            //增加生命值
    //刷新
    public HuntingRefreshPeople m_refreshPeople;		//刷新剩余人数
	public HuntingRefreshTime   m_refreshTime;          //刷新剩余时间
    public HuntingCollect       m_collectNode;          //采集剩余时间
    public HuntingReborn        m_rebornNode;           //复活
    public HuntingRefreshReward m_refreshReward;        //刷新积分
    public HuntingRefreshPlayer m_refreshPlayer;        //刷新敌人列表
    //结束
    public HuntingEnd           m_endNode;              //结束 
    public HuntingDeadTips      m_deadTips;             //提示复活

    /// <summary>
    /// Not set by the constructor; the owner must assign it before any message is dispatched, or
    /// every handler throws on m_RecvCache.
    /// </summary>
    public GameSocket m_GameSocket;
    /// <summary>
    /// All nodes are allocated up front so no field is ever null, and UI code can read them before
    /// any message arrives, when every value is zero.
    /// </summary>
    public HuntingMessage()
	{
        m_readyNode = new HuntingReady();
        m_enterNode = new HuntingEnter();
        m_startNode = new HuntingStart();
        m_challengeNode = new HuntingChallenge();
        m_pickBoxNode = new HuntingPickBox();
        m_addHealthNode = new HuntingAddHealth();
        m_refreshPeople = new HuntingRefreshPeople();
        m_refreshTime = new HuntingRefreshTime();
        m_collectNode = new HuntingCollect();
        m_rebornNode = new HuntingReborn();
        m_refreshReward = new HuntingRefreshReward();
        m_refreshPlayer = new HuntingRefreshPlayer();
        m_endNode = new HuntingEnd();
        m_deadTips = new HuntingDeadTips();
    }
	/// <summary>
	/// Sub-commands 7 and 11, like any unlisted number, fall to the default branch, which only logs
	/// a warning and reads nothing from the cache.
	/// </summary>
	public void OnMessage(int nSub)
	{
		switch(nSub)  
		{
            case 1: Ready_Event(); break;                   //预备开始，提示
            case 2: Enter_Event(); break;                   //进入副本
            case 3: Start_Event(); break;                   //开始伏魔
            case 4: Challenge_Event(); break;               //挑战玩家
            case 5: PickBox_Event(); break;                 //拾取宝箱
            case 6: AddHealth_Event(); break;               //生命值回复
            case 8: RefreshPeople_Event(); break;           //刷新副本内玩家
            case 9: RefreshTime_Event(); break;             //刷新剩余时间
            case 10: Collect_Event(); break;                //开始采集奇药
            case 12: Reborn_Event(); break;                 //伏魔副本复活
            case 13: RefreshReward_Event(); break;          //刷新奖励
            case 14: RefreshPlayer_Event(); break;          //刷新攻击玩家列表
            case 15: End_Event(); break;                    //结束
            case 16: DeadTips_Event(); break;               //死亡提示
            default: Debug.LogWarning("error case:" + nSub); break;
		}
	}
	
	private void Ready_Event()
	{
        Debug.Log("Hunting Ready_Event");
        // Each handler parses before it signals, so a listener that reacts to the ReceiveState
        // already sees the new values.
        m_readyNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingReady);
    }
    private void Enter_Event()
    {
        Debug.Log("Hunting Enter_Event");
        m_enterNode.Read(m_GameSocket.m_RecvCache);
        // Only a result of 1 raises HuntingEnter; any other result is still parsed and stored in
        // m_enterNode, but nothing is signalled.
        if (m_enterNode.sResult == 1)
        {
            ReceiveTest.LockMsgMethod(ReceiveState.HuntingEnter);
        }
    }
    private void Start_Event()
    {
        Debug.Log("Hunting Start_Event" );
        m_startNode.Read(m_GameSocket.m_RecvCache);
        //同时刷新时间
        m_refreshTime.sLeftTime = m_startNode.sLeftTime;
        m_refreshTime.sBoxLeftTime = m_startNode.sBoxLeftTime;
        m_readyNode.sCountDownTime = 0;
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingRefreshTime);
    }
    private void Challenge_Event()
    {
        Debug.Log("Hunting Challenge_Event" );
        m_challengeNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingChallenge);
    }
    private void PickBox_Event()
    {
        Debug.Log("Hunting PickBox_Event" );
        m_pickBoxNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingPickBox);
    }
    private void AddHealth_Event()
    {
        Debug.Log("Hunting AddHealth_Event" );
        m_addHealthNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingAddHealth);
    }
    private void RefreshPeople_Event()
    {
        Debug.Log("Hunting RefreshPeople_Event" );
        m_refreshPeople.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingRefreshPeople);
    }
    private void RefreshTime_Event()
    {
        Debug.Log("Hunting RefreshTime_Event" );
        m_refreshTime.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingRefreshTime);
    }
    private void Collect_Event()
    {
        Debug.Log("Hunting Collect_Event" );
        m_collectNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingCollect);
    }
    private void Reborn_Event()
    {
        Debug.Log("Hunting Reborn_Event" );
        // Unlike the other handlers, this one raises no ReceiveState, so the new count is only
        // seen by code that reads m_rebornNode later.
        m_rebornNode.Read(m_GameSocket.m_RecvCache);
    }
    private void RefreshReward_Event()
    {
        Debug.Log("Hunting RefreshReward_Event" );
        m_refreshReward.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingRefreshReward);
    }
    private void RefreshPlayer_Event()
    {
        Debug.Log("Hunting RefreshPlayer_Event");
        m_refreshPlayer.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingRefreshPlayer);
    }
    private void End_Event()
    {
        Debug.Log("Hunting End_Event" );
        m_endNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingEnd);
    }
    private void DeadTips_Event()
    {
        Debug.Log("Hunting DeadTips_Event" );
        m_deadTips.Read(m_GameSocket.m_RecvCache);
        // The death tip's count overwrites the revive node's count. A later read of m_rebornNode
        // therefore shows the count sent with the death tip, even before a sub-command 12 arrives.
        m_rebornNode.sLeftToy = m_deadTips.sToyNum;
        ReceiveTest.LockMsgMethod(ReceiveState.HuntingDeadTips);
    }

    /// <summary>
    /// Resets only the score/box counters and the people counters. Every other node keeps its last
    /// parsed values.
    /// </summary>
    public void Clear()
    {
        m_refreshReward.Clear();
        m_refreshPeople.Clear();
    }
}
/// <summary>
/// 开启提示
/// </summary>
public class HuntingReady
{
    public short sCountDownTime;
    public HuntingReady()
    {
        sCountDownTime = 0;
    }
    /// <summary>
    /// The body is one short: the countdown before the mode opens.
    /// </summary>
    public void Read(Cache cache)
    {
        sCountDownTime = cache.ReadShort();
        Debug.Log("hunting leftTime:" + sCountDownTime);
    }
}
/// <summary>
/// 进入副本
/// </summary>
public class HuntingEnter
{
    public short sResult;
    public HuntingEnter()
    {
        sResult = 0;
    }
    /// <summary>
    /// The body is one short; Enter_Event acts on it only when it equals 1.
    /// </summary>
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        Debug.Log("hunting enter:" + sResult);
    }
}
/// <summary>
/// 开始
/// </summary>
public class HuntingStart
{
    public short sLeftTime;
    public short sBoxLeftTime;
    public HuntingStart()
    {
        sLeftTime = 0;
        sBoxLeftTime = 0;
    }
    /// <summary>
    /// Reads two shorts, left time then box left time, in the same layout HuntingRefreshTime.Read
    /// expects.
    /// </summary>
    public void Read(Cache cache)
    {
        sLeftTime = cache.ReadShort();
        sBoxLeftTime = cache.ReadShort();
        Debug.Log("hunting start:leftTime:" + sLeftTime + " boxLeftTime:" + sBoxLeftTime);
    }
}
/// <summary>
/// 攻击
/// </summary>
public class HuntingChallenge
{
    public short sResult;
    public HuntingChallenge()
    {
        sResult = 0;
    }
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        Debug.Log("hunting challenge result:" + sResult);
    }
}
/// <summary>
/// 拾取宝箱
/// </summary>
public class HuntingPickBox
{
    public short sResult;
    public short sLeftTime;
    public HuntingPickBox()
    {
        sResult = 0;
        sLeftTime = 0;
    }
    /// <summary>
    /// Reads the result short, then the remaining-time short.
    /// </summary>
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        sLeftTime = cache.ReadShort();
        Debug.Log("HuntingPickBox result:" + sResult +" leftTime:" + sLeftTime);
    }
}
/// <summary>
/// 增加生命值
/// </summary>
public class HuntingAddHealth
{
    public short sResult;
    public HuntingAddHealth()
    {
        sResult = 0;
    }
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        Debug.Log("HuntingAddHealth result:" + sResult);
    }
}
/// <summary>
/// 刷新剩余人数
/// </summary>
public class HuntingRefreshPeople
{
    /// <summary>
    /// Read as an int, while sLiveNum is read as a short. Clear puts both back to zero.
    /// </summary>
    public int nBWNum;
    public short sLiveNum;
    public HuntingRefreshPeople()
    {
        nBWNum = 0;
        sLiveNum = 0;
    }
    /// <summary>
    /// The int comes before the short on the wire; swapping these reads would misparse both values.
    /// </summary>
    public void Read(Cache cache)
    {
        nBWNum = cache.ReadInt();
        sLiveNum = cache.ReadShort();
        Debug.Log("HuntingRefreshPeople bw:" + nBWNum +" liveNum:" + sLiveNum);
    }

    public void Clear()
    {
        nBWNum = 0;
        sLiveNum = 0;
    }
}
/// <summary>
/// 刷新剩余时间
/// </summary>
public class HuntingRefreshTime
{
    public short sLeftTime;
    public short sBoxLeftTime;
    public HuntingRefreshTime()
    {
        sLeftTime = 0;
        sBoxLeftTime = 0;
    }
    /// <summary>
    /// The same layout as the start message. Start_Event also fills these fields directly, without
    /// calling this method.
    /// </summary>
    public void Read(Cache cache)
    {
        sLeftTime = cache.ReadShort();
        sBoxLeftTime = cache.ReadShort();
        Debug.Log("HuntingRefreshTime" + sLeftTime + " boxLeftTime:" + sBoxLeftTime);
    }
}
/// <summary>
/// 采集奇药
/// </summary>
public class HuntingCollect
{
    public short sLeftTime;
    public HuntingCollect()
    {
        sLeftTime = 0;
    }
    public void Read(Cache cache)
    {
        sLeftTime = cache.ReadShort();
        Debug.Log("HuntingCollect" + sLeftTime);
    }
}
/// <summary>
/// 复活
/// </summary>
public class HuntingReborn
{
    public short sLeftToy;
    public HuntingReborn()
    {
        sLeftToy = 0;
    }
    /// <summary>
    /// Reads one short. DeadTips_Event can also write sLeftToy, so the field holds whichever
    /// message arrived last.
    /// </summary>
    public void Read(Cache cache)
    {
        sLeftToy = cache.ReadShort();
        Debug.Log("HuntingReborn" + sLeftToy);
    }
}
/// <summary>
/// 刷新奖励
/// </summary>
public class HuntingRefreshReward
{
    public int nScore;
    public int nBoxNum;
    public HuntingRefreshReward()
    {
        nScore = 0;
        nBoxNum = 0;
    }
    /// <summary>
    /// Reads two ints, score then box count. Clear zeroes both between sessions.
    /// </summary>
    public void Read(Cache cache)
    {
        nScore = cache.ReadInt();
        nBoxNum = cache.ReadInt();
        Debug.Log("HuntingRefreshReward" + nScore + " boxNum:" + nBoxNum);
    }

    public void Clear()
    {
        nScore = 0;
        nBoxNum = 0;
    }
}
/// <summary>
/// 刷新攻击玩家列表
/// </summary>
public class HuntingRefreshPlayer
{
    /// <summary>
    /// One entry in the attackable-player list. The constructor defaults job and level to 1, not 0,
    /// but Read overwrites every field.
    /// </summary>
    public class ChallengePlayer
    {
        public int nID;
        public short sJob;
        public string strName;
        public short sLevel;
        public int nPosX;
        public int nPosY;
        public byte bState;
        public ChallengePlayer()
        {
            nID = 0;
            sJob = 1;
            strName = string.Empty;
            sLevel = 1;
            nPosX = 0;
            nPosY = 0;
            bState = 0;
        }
        /// <summary>
        /// Field order on the wire: id int, job short, name string, level short, x int, y int,
        /// state byte.
        /// </summary>
        public void Read(Cache cache)
        {
            nID = cache.ReadInt();
            sJob = cache.ReadShort();
            strName = cache.ReadString();
            sLevel = cache.ReadShort();
            nPosX = cache.ReadInt();
            nPosY = cache.ReadInt();
            bState = cache.ReadByte();
        }
    }
    public class BoxInfo
    {
        public int nID;
        public int nPosX;
        public int nPosY;
        public byte bState;
        public BoxInfo()
        {
            nID = 0;
            nPosX = 0;
            nPosY = 0;
            bState = 0;
        }
        /// <summary>
        /// Field order on the wire: id int, x int, y int, state byte.
        /// </summary>
        public void Read(Cache cache)
        {
            nID = cache.ReadInt();
            nPosX = cache.ReadInt();
            nPosY = cache.ReadInt();
            bState = cache.ReadByte();
        }
    }
    public short sPlayerNum;
    public System.Collections.Generic.List<ChallengePlayer> playerList; 
    public short sBoxNum;
    public System.Collections.Generic.List<BoxInfo> boxList;
    public HuntingRefreshPlayer()
    {
        sPlayerNum = 0;
        playerList = new List<ChallengePlayer>();
        sBoxNum = 0;
        boxList = new List<BoxInfo>();
    }
    /// <summary>
    /// The body is a count-prefixed player list followed by a count-prefixed box list. Each list is
    /// cleared before filling, so it holds only this message's entries. A new object is made per
    /// entry, so references taken from an earlier list are not changed. A zero or negative count
    /// skips its loop and leaves that list empty. For example, counts 2 and 0 give two players and
    /// no boxes.
    /// </summary>
    public void Read(Cache cache)
    {
        sPlayerNum = cache.ReadShort();
        playerList.Clear();
        for(short i = 0;i < sPlayerNum;i++)
        {
            ChallengePlayer obj = new ChallengePlayer();
            obj.Read(cache);
            playerList.Add(obj);
        }
        sBoxNum = cache.ReadShort();
        boxList.Clear();
        for(short i = 0; i < sBoxNum;i++)
        {
            BoxInfo obj = new BoxInfo();
            obj.Read(cache);
            boxList.Add(obj);
        }
        Debug.Log("HuntingRefreshPlayer Num:" + sPlayerNum + " boxNum:" + sBoxNum);
    }
}
/// <summary>
/// 结束
/// </summary>
public class HuntingEnd
{
    public short sResult;
    public int nRewardAll;
    public int nPeopleNum;
    public int nScore;
    public int nBoxNum;
    public HuntingEnd()
    {
        sResult = 0;
        nRewardAll = 0;
        nPeopleNum = 0;
        nScore = 0;
        nBoxNum = 0;
    }
    /// <summary>
    /// Reads the result short, then four ints in order: total reward, people, score, box count.
    /// </summary>
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        nRewardAll = cache.ReadInt();
        nPeopleNum = cache.ReadInt();
        nScore = cache.ReadInt();
        nBoxNum = cache.ReadInt();
        Debug.Log("hunting end result:" + sResult +" reward:" + nRewardAll + " people:" + nPeopleNum +" score:" + nScore + " box:" + nBoxNum);
    }
}
/// <summary>
/// 死亡消息
/// </summary>
public class HuntingDeadTips
{
    public short sToyNum;
    public HuntingDeadTips()
    {
        sToyNum = 0;
    }
    /// <summary>
    /// Reads one short with no log line. DeadTips_Event then copies it into the revive node.
    /// </summary>
    public void Read(Cache cache)
    {
        sToyNum = cache.ReadShort();
    }
}
