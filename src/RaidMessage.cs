/*
 * Decodes raid and team messages from the server. OnMessage routes team subcommands and
 * OnSceneMessage routes in-raid subcommands, each to its own handler. Most handlers fill a node
 * from m_GameSocket.m_RecvCache with that node's Read method and pass it to
 * ReceiveTest.LockDataMethod. Every node class records its main and sub command through the
 * CmdNode base constructor and reads its fields in the exact order the message body holds them, so
 * any change to a Read must match the sender. The friend-invite, raid-list and score nodes live in
 * fields and are reused across messages; the others are created per message.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaidMessage
{
    /// <summary>
    /// The constructor does not set this, so the owner must assign it before any handler runs,
    /// since every Read pulls from its receive cache.
    /// </summary>
    public GameSocket m_GameSocket;
    //pvp
    public TeamListNode m_TeamListNode;
    public FriendInviteListNode m_FriendInviteListNode;

    public RaidListNode m_RaidListNode;
    public RaidScoreNode m_RaidScoreNode;

    /// <summary>
    /// Creates the field nodes up front so the reused ones exist before their first message
    /// arrives; m_TeamListNode is replaced on each team list anyway.
    /// </summary>
    public RaidMessage()
    {
        m_TeamListNode = new TeamListNode();
        m_FriendInviteListNode = new FriendInviteListNode();
        m_RaidListNode = new RaidListNode();
        m_RaidScoreNode = new RaidScoreNode();
    }

    /// <summary>
    /// Routes a team subcommand to its handler. Subcommands not listed here fall through without
    /// the body being read.
    /// </summary>
    public void OnMessage(int nSub)
    {
        Debug.Log("RaidMessage 副本 :" + nSub);

        switch (nSub)
        {
            case (int)RAIDSUBCMD.CREATE_TEAM:
                CreateTeam_Event();
                break;
            case (int)RAIDSUBCMD.FAST_ENTER:
                FastEnter_Event();
                break;
            case (int)RAIDSUBCMD.INVITE:
                Invite_Event();
                break;
            case (int)RAIDSUBCMD.GET_INVITE:
                GetInvite_Event();
                break;
            case (int)RAIDSUBCMD.JOINT_EAM:
                JoinTeam_Event();
                break;
            case (int)RAIDSUBCMD.KICK:
                Kick_Event();
                break;
            case (int)RAIDSUBCMD.OUT_TEAM:
                OutTeam_Event();
                break;
            case (int)RAIDSUBCMD.TEAMLIST:
                TeamList_Event();
                break;
            case (int)RAIDSUBCMD.RECRUIT:
                Recruit_Event();
                break;
            case (int)RAIDSUBCMD.LOCK:
                Lock_Event();
                break;
            case (int)RAIDSUBCMD.UNLOCK:
                Unlock_Event();
                break;
            case (int)RAIDSUBCMD.LOCKLIST:
                LockList_Event();
                break;
            case (int)RAIDSUBCMD.EXIT_TEAM:
                ExitTeam_Event();
                break;
            case (int)RAIDSUBCMD.DISMISS_TEAM:
                DismissTeam_Event();
                break;
            case (int)RAIDSUBCMD.FRIEND_INVITELIST:
                FriendInviteList_Event();
                break;
            case (int)RAIDSUBCMD.RECRUIT_ENTER:
                RecruitEnter_Event();
                break;
            case (int)RAIDSUBCMD.CHANGE_PREPARE_STATE:
                ChangePrepareState_Event();
                break;
        }
    }

    /// <summary>
    /// Typical handler: a fresh node is read from the receive cache and forwarded, so the receiver
    /// keeps its own instance that later messages do not touch.
    /// </summary>
    public void CreateTeam_Event()
    {
        Debug.Log("CreateTeam_Event");
        CreateTeamNode node = new CreateTeamNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void FastEnter_Event()
    {
        Debug.Log("FastEnter_Event");
        FastEnterNode node = new FastEnterNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void Invite_Event()
    {
        Debug.Log("Invite_Event");
        InviteNode node = new InviteNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void GetInvite_Event()
    {
        Debug.Log("GetInvite_Event");
        GetInviteNode node = new GetInviteNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void JoinTeam_Event()
    {
        Debug.Log("JoinTeam_Event");
        JoinTeamNode node = new JoinTeamNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void Kick_Event()
    {
        Debug.Log("Kick_Event");
        KickNode node = new KickNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    /// <summary>
    /// This message has no body, so only a bare CmdNode carrying the raid module and OUT_TEAM
    /// subcommand is forwarded.
    /// </summary>
    public void OutTeam_Event()
    {
        Debug.Log("OutTeam_Event");
        ReceiveTest.LockDataMethod(new CmdNode((short)MODULECMD.CMD_RAID, (short)RAIDSUBCMD.OUT_TEAM));
    }

    /// <summary>
    /// A new node is built for each list because ReadTeam appends to teammateList without clearing
    /// it; reusing one node would stack teammates from earlier lists.
    /// </summary>
    public void TeamList_Event()
    {
        Debug.Log("TeamList_Event");
        m_TeamListNode = new TeamListNode();
        m_TeamListNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(m_TeamListNode);
        // The raid id from the list becomes the raid UI's scene id, set after the node has been
        // forwarded.
        UIGameRaidHandle.m_sceneId = m_TeamListNode.nRaidId;
    }

    /// <summary>
    /// Reads the recruit notice into a local node that, unlike in the other handlers, is never
    /// forwarded.
    /// </summary>
    public void Recruit_Event()
    {
        Debug.Log("Recruit_Event");
        RecruitNode node = new RecruitNode();
        node.Read(m_GameSocket.m_RecvCache);
    }

    public void Lock_Event()
    {
        Debug.Log("Lock_Event");
        LockNode node = new LockNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void Unlock_Event()
    {
        Debug.Log("Unlock_Event");
        UnLockNode node = new UnLockNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void LockList_Event()
    {
        Debug.Log("LockList_Event");
        LockListNode node = new LockListNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void ExitTeam_Event()
    {
        Debug.Log("ExitTeam_Event");
        ExitTeamNode node = new ExitTeamNode();
        node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(node);
    }

    /// <summary>
    /// As in OutTeam_Event, no body is read; a bare CmdNode with the DISMISS_TEAM subcommand is
    /// forwarded.
    /// </summary>
    public void DismissTeam_Event()
    {
        Debug.Log("DismissTeam_Event");
        ReceiveTest.LockDataMethod(new CmdNode((short)MODULECMD.CMD_RAID, (short)RAIDSUBCMD.DISMISS_TEAM));
    }

    /// <summary>
    /// Reuses the field node. Read gives it a new array each time, but the same object is forwarded
    /// every time, so a receiver holding it sees the newest list.
    /// </summary>
    public void FriendInviteList_Event()
    {
        Debug.Log("FriendInviteList_Event");
        m_FriendInviteListNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_FriendInviteListNode);
    }

    public void RecruitEnter_Event()
    {
        Debug.Log("RecruitEnter_Event");
        RecruitEnterNode node = new RecruitEnterNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void ChangePrepareState_Event()
    {
        Debug.Log("ChangePrepareState_Event");
        PrepareNode node = new PrepareNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    /// <summary>
    /// Routes in-raid subcommands; as in OnMessage, unlisted values are ignored.
    /// </summary>
    public void OnSceneMessage(int nSub)
    {
        Debug.Log("RaidSceneMessage 副本 :" + nSub);
        switch (nSub)
        {
            case (int)RAIDSCENESUBCMD.RAIDLIST:
                RaidList_Event();
                break;
            case (int)RAIDSCENESUBCMD.RAID_OPEN:
                RaidOpen_Event();
                break;
            case (int)RAIDSCENESUBCMD.SCORE_INFO:
                RaidScore_Event();
                break;
            case (int)RAIDSCENESUBCMD.CLICK_CARD:
                ClickCard_Event();
                break;
            case (int)RAIDSCENESUBCMD.PASS_REWARD:
                PassReward_Event();
                break;
            case (int)RAIDSCENESUBCMD.RESURGENCE:
                Resurgence_Event();
                break;
            case (int)RAIDSCENESUBCMD.BOSS_INFO:
                BossInfo_Event();
                break;
        }
    }

    /// <summary>
    /// The same field node is forwarded each time. Its Read clears raidList first, so raids do not
    /// accumulate across messages.
    /// </summary>
    public void RaidList_Event()
    {
        Debug.Log("RaidList_Event");
        m_RaidListNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(m_RaidListNode);
    }

    public void RaidOpen_Event()
    {
        Debug.Log("RaidOpen_Event");
        RaidOpenNode node = new RaidOpenNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    /// <summary>
    /// Also reused; Read allocates a new account array for every message.
    /// </summary>
    public void RaidScore_Event()
    {
        Debug.Log("RaidScore_Event");
        m_RaidScoreNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(m_RaidScoreNode);
    }

    public void ClickCard_Event()
    {
        Debug.Log("ClickCard_Event");
        ClickCardNode node = new ClickCardNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void PassReward_Event()
    {
        Debug.Log("PassReward_Event");
        PassRewardNode node = new PassRewardNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void Resurgence_Event()
    {
        Debug.Log("Resurgence_Event");
        ResurgenceNode node = new ResurgenceNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }

    public void BossInfo_Event()
    {
        Debug.Log("BossInfo_Event");
        RaidBossInfoNode node = new RaidBossInfoNode();
        node.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(node);
    }
}

#region  = ===组队相关===

//组队的返回通讯
public class CreateTeamNode:CmdNode
{
    public byte bResult;
    public CreateTeamNode():base((int)MODULECMD.CMD_RAID,(int)RAIDSUBCMD.CREATE_TEAM)
    {
        // ERRORCODE.DEFAULT stays in bResult until Read overwrites it with the server's byte. The
        // other single-result nodes follow the same pattern.
        bResult = (byte)ERRORCODE.DEFAULT;

    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}

//快速组队的返回通讯
public class FastEnterNode : CmdNode
{
    public byte bResult;
    public FastEnterNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.FAST_ENTER)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}

//邀请通讯
public class InviteNode : CmdNode
{
    public byte bResult;
    public InviteNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.INVITE)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
    }

    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}

//受邀通讯
public class GetInviteNode : CmdNode
{
    public int nTeamId;
    public string sName;
    public int nRaidId;
    public GetInviteNode() : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.GET_INVITE)
    {
        nTeamId = 0;
        sName = string.Empty;
        nRaidId = 0;
    }

    /// <summary>
    /// Wire order is team id, name, then raid id. Reading them in any other order would shift every
    /// later field.
    /// </summary>
    public void Read(Cache cache)
    {
        nTeamId = cache.ReadInt();
        sName = cache.ReadString();
        nRaidId = cache.ReadInt();
    }
}
//加入队伍的通讯
public class JoinTeamNode : CmdNode
{
    public byte bResult;
    public int nRaidId;
    public JoinTeamNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.JOINT_EAM)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
        nRaidId = 0;
    }

    /// <summary>
    /// The result byte comes before the raid id.
    /// </summary>
    public void Read(Cache cache)
    {
        bResult =  cache.ReadByte();
        nRaidId = cache.ReadInt();
    }
}
//踢出队伍的返回通讯
public class KickNode : CmdNode
{
    public byte bResult;
    public KickNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.KICK)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}
//离开队伍的请求 
public class OutTeamNode
{
}
//队伍列表的返回通讯
public class TeamListNode : CmdNode
{
    /// <summary>
    /// Each lock slot is one byte read in slot order, so lockList[i] holds slot i.
    /// </summary>
    public struct LockList
    {
        public byte bIndex;//false-》true
    }
    public int nTeamId;//队伍ID
    public int nLeaderId;//队长ID
    public int nRaidId;//副本ID

    /// <summary>
    /// A byte count caps the team at 255 entries; ReadTeam loops exactly this many times.
    /// </summary>
    public byte teamLen;                            //队员个数
    public List<TeammateNode> teammateList;          //队友列表

    public byte bLockLen;//总共的封锁个数
    public LockList[] lockList;//每个index的封锁情况

    public TeamListNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.TEAMLIST)
    {
        nTeamId = 0;
        nLeaderId = 0;
        nRaidId = 0;
        teamLen = 0;
        bLockLen = 0;
        teammateList = new List<TeammateNode>();
    }
    /// <summary>
    /// Body layout is three ints (team, leader, raid id), then the teammate block, then a lock
    /// count byte followed by that many lock bytes. For example, with 2 teammates and 3 locks, Read
    /// consumes three ints, a count of 2 and two teammate entries, then a count of 3 and three lock
    /// bytes.
    /// </summary>
    public void Read(Cache cache)
    {
        nTeamId = cache.ReadInt();
        nLeaderId = cache.ReadInt();
        nRaidId = cache.ReadInt();
        ReadTeam(cache);
        bLockLen = cache.ReadByte();
        // lockList is replaced on every read, so a count of zero leaves an empty array rather than
        // the previous contents.
        lockList = new LockList[bLockLen];
        for (int i = 0; i < bLockLen; i++)
        {
            LockList temp = new LockList();
            temp.bIndex = cache.ReadByte();
            lockList[i] = temp;
        }
    }
    /// <summary>
    /// Reads the count byte and then that many TeammateNode entries, appending them to
    /// teammateList. Anyone reading into a reused node must call Clear first.
    /// </summary>
    public void ReadTeam(Cache cache)
    {
        teamLen = cache.ReadByte();
        Debug.Log("队员的个数 ： " + teamLen);
        // A byte is never negative, so this only catches zero. The loop would do nothing in that
        // case anyway; the early return just logs it.
        if (teamLen <= 0)
        {
            Debug.Log("没有队友");
            return;
        }
        for (int i = 0; i < teamLen; i++)
        {
            TeammateNode node = new TeammateNode();
            node.Read(cache);
            teammateList.Add(node);
        }
    }
    /// <summary>
    /// Empties only the teammate list; ids, counts and lockList keep their last values.
    /// </summary>
    public void Clear()
    { 
        teammateList.Clear();
    }
}
//队友信息
public class TeammateNode
{
    public byte bIndex;//队员Index
    public int nId;//队员ID
    public short level;//队员等级
    public short profession;//队员职业
    public string sName;
    public byte bPrepare;//队员是否准备，0未准备，1已准备
    public int nClothId;
    public int nWeapon;

    public TeammateNode()
    {
    }

    /// <summary>
    /// 读通讯
    /// </summary>
    /// <param name="cache"></param>
    public void Read(Cache cache)
    {
        // Entries must be consumed in this order: index byte, id int, level and profession shorts,
        // name string, prepare byte, then cloth and weapon ints.
        bIndex = cache.ReadByte();
        nId = cache.ReadInt();
        level = cache.ReadShort();
        profession = cache.ReadShort();
        sName = cache.ReadString();
        bPrepare = cache.ReadByte();
        nClothId = cache.ReadInt();
        nWeapon = cache.ReadInt();
    }
}
//队伍招募通知通讯
public class RecruitNode : CmdNode
{
    public int teamId;
    public string leaderName;
    public int raidId;
    public RecruitNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.RECRUIT)
    {
        teamId = 0;
        leaderName = string.Empty;
        raidId = 0;
    }

    public void Read(Cache cache)
    {
        teamId = cache.ReadInt();
        leaderName = cache.ReadString();
        raidId = cache.ReadInt();
    }
}
//获取好友列表的回复
public class FriendInviteListNode : CmdNode
{
    /// <summary>
    /// Because this is a struct, Read writes fields straight onto array elements. The same writes
    /// through a List indexer would only change a copy.
    /// </summary>
    public struct FriendList
    {
        public int nId;//组队信息：发送组队信息的玩家或队长
        public string name;//同名...
    }
    public short friendLen;                        //好友的个数
    public FriendList[] friendInviteList;          //好友列表

    public FriendInviteListNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.FRIEND_INVITELIST)
    {
        friendLen = 0;
    }
    /// <summary>
    /// A short count comes first, then each friend's id int and name string. The array is
    /// reallocated to exactly that count.
    /// </summary>
    public void Read(Cache cache)
    {
        friendLen = cache.ReadShort();
        Debug.Log("好友列表的长度  ： " + friendLen);
        friendInviteList = new FriendList[friendLen];
        for (int i = 0; i < friendLen; i++)
        {
            friendInviteList[i] = new FriendList();
            friendInviteList[i].nId = cache.ReadInt();
            friendInviteList[i].name = cache.ReadString();
        }
    }
}

//锁定的返回通讯
public class LockNode : CmdNode
{
    public byte bResult;
    public LockNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.LOCK)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}
//解锁的返回通讯
public class UnLockNode : CmdNode
{
    public byte bResult;
    public UnLockNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.UNLOCK)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}
//封锁通知
public class LockListNode : CmdNode
{
    public byte bState;
    public byte bIndex;
    public LockListNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.LOCKLIST)
    {
        bState = (byte)ERRORCODE.DEFAULT;
        bIndex = (byte)ERRORCODE.DEFAULT;
    }
    /// <summary>
    /// State byte first, then the slot index byte.
    /// </summary>
    public void Read(Cache cache)
    {
        bState = cache.ReadByte();
        bIndex = cache.ReadByte();
    }
}

//退出队伍的返回通讯
public class ExitTeamNode : CmdNode
{
    public byte bResult;
    public ExitTeamNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.EXIT_TEAM)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}
//解散队伍的请求  0
public class DismissTeamNode
{
}
//组队报名返回
public class RecruitEnterNode : CmdNode
{
    public byte bResult;
    public int teamId;
    public RecruitEnterNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.RECRUIT_ENTER)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
        teamId = 0;
    }
    /// <summary>
    /// Result byte, then the team id int.
    /// </summary>
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        teamId = cache.ReadInt();
    }
}
//改变准备状态通知
public class PrepareNode : CmdNode
{
    public byte state;
    public byte index;
    public PrepareNode()
        : base((int)MODULECMD.CMD_RAID, (int)RAIDSUBCMD.CHANGE_PREPARE_STATE)
    {
        state = (byte)ERRORCODE.DEFAULT;
        index = (byte)ERRORCODE.DEFAULT;
    }
    /// <summary>
    /// State byte first, then the index byte.
    /// </summary>
    public void Read(Cache cache)
    {
        state = cache.ReadByte();
        index = cache.ReadByte();
    }
}
#endregion

#region  == ===副本相关===
//进入副本的请求
public class EnterRaidNode
{

}

//离开副本的请求
public class LeaveRaidNode
{

}

//副本列表的返回通讯
public class RaidListNode : CmdNode
{
    public byte bRaidLen;//已经开启的副本数
    public List<RiadMessageNode> raidList;

    public byte bNormalCount;
    public byte bHardCount;

    /// <summary>
    /// Raid scene nodes pass MAIN_T.RAID_S_MESSAGE as their main command, whereas the team nodes
    /// above use MODULECMD.CMD_RAID.
    /// </summary>
    public RaidListNode()
        : base((int)MAIN_T.RAID_S_MESSAGE, (int)RAIDSCENESUBCMD.RAIDLIST)
    {
        bRaidLen = 0;
        bNormalCount = 0;
        bHardCount = 0;
        raidList = new List<RiadMessageNode>();
    }
    /// <summary>
    /// Layout is a count byte, that many raid entries, then the normal and hard count bytes. A
    /// count of 2, for instance, reads two id ints before the two trailing bytes.
    /// </summary>
    public void Read(Cache cache)
    {
        // RaidMessage reuses this node, so the previous list is dropped before reading.
        raidList.Clear();
        bRaidLen = cache.ReadByte();
        Debug.Log("已经开启的副本数为  ： " + bRaidLen);
        for (int i = 0; i < bRaidLen; i++)
        {
            RiadMessageNode node = new RiadMessageNode();
            node.Read(cache);
            raidList.Add(node);
        }
        bNormalCount = cache.ReadByte();
        bHardCount = cache.ReadByte();
    }
}
/// <summary>
/// One entry of the raid list, holding a single id int.
/// </summary>
public class RiadMessageNode
{
    public int nRiadId;
    public RiadMessageNode()
    {
    }

    public void Read(Cache cache)
    {
        nRiadId = cache.ReadInt();
    }
}

//副本开启的返回通讯
public class RaidOpenNode : CmdNode
{
    public int nRiadId;
    public RaidOpenNode()
        : base((int)MAIN_T.RAID_S_MESSAGE, (int)RAIDSCENESUBCMD.RAID_OPEN)
    {
        nRiadId = 0;
    }
    /// <summary>
    /// The body is just the opened raid's id.
    /// </summary>
    public void Read(Cache cache)
    {
        nRiadId = cache.ReadInt();
    }
}
//复活请求的回复
public class ResurgenceNode : CmdNode
{
    public byte bResult;
    public ResurgenceNode()
        : base((int)MAIN_T.RAID_S_MESSAGE, (int)RAIDSCENESUBCMD.RESURGENCE)
    {
        bResult = (byte)ERRORCODE.DEFAULT;//0失败 1成功
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}
//结算界面
public class RaidScoreNode : CmdNode
{
    public struct AccountList
    {
        public int nId;//playerid
        public short sCarrer;//职业
        public string name;//角色名字
    }
    public byte bGrade;
    public int nRiadId;
    public byte bCount;
    public AccountList[] m_AccountList;
    public RaidScoreNode()
        : base((int)MAIN_T.RAID_S_MESSAGE, (int)RAIDSCENESUBCMD.SCORE_INFO)
    {
        bGrade = 0;
        nRiadId = 0;
        bCount = 0;
    }

    /// <summary>
    /// Layout is a grade byte, a raid id int and a count byte, then for each entry an id int, a
    /// career short and a name string.
    /// </summary>
    public void Read(Cache cache)
    {
        bGrade = cache.ReadByte();
        nRiadId = cache.ReadInt();
        bCount = cache.ReadByte();
        m_AccountList = new AccountList[bCount];
        for (int i = 0; i < bCount; i++)
        {
            // Fields are written in place on array elements. This works because the array holds
            // structs, which new initialises to default values.
            m_AccountList[i].nId = cache.ReadInt();
            m_AccountList[i].sCarrer = cache.ReadShort();
            m_AccountList[i].name = cache.ReadString();
        }
    }
}
//翻牌的返回通讯
public class ClickCardNode : CmdNode
{
    public byte bResult;
    public ClickCardNode()
        : base((int)MAIN_T.RAID_S_MESSAGE, (int)RAIDSCENESUBCMD.CLICK_CARD)
    {
        bResult = (byte)ERRORCODE.DEFAULT;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}
//胜利后抽到的奖励通知
public class PassRewardNode : CmdNode
{

    public byte bIndex;//index
    public string name;
    public int nId;
    public byte bCount;
    public PassRewardNode()
        : base((int)MAIN_T.RAID_S_MESSAGE, (int)RAIDSCENESUBCMD.PASS_REWARD)
    {

        bIndex = 0;
        name = string.Empty;
        nId = 0;
        bCount = 0;
    }

    /// <summary>
    /// Reward notice layout: index byte, name string, id int, then count byte.
    /// </summary>
    public void Read(Cache cache)
    {
        bIndex = cache.ReadByte();
        name = cache.ReadString();
        nId = cache.ReadInt();
        bCount = cache.ReadByte();
    }
}
//boss血量通知
public class RaidBossInfoNode:CmdNode
{
    public int nAllBlood;
    public int nNowBlood;
    public int nLastTime;

    public RaidBossInfoNode() : base((int)MAIN_T.RAID_S_MESSAGE,(int)RAIDSCENESUBCMD.BOSS_INFO)
    {
        nAllBlood = 0;
        nNowBlood = 0;
        nLastTime = 0;
    }

    /// <summary>
    /// Three ints in this order: total blood, current blood, then nLastTime.
    /// </summary>
    public void Read(Cache cache)
    {
        nAllBlood = cache.ReadInt();
        nNowBlood = cache.ReadInt();
        nLastTime = cache.ReadInt();
    }
}
#endregion
