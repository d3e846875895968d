/*
 * Routes festival sub-messages to a handler that decodes the payload from the socket's receive
 * cache into a long-lived packet object. Most handlers then pass a ReceiveState to
 * ReceiveTest.LockMsgMethod. Every packet object is created once in the constructor and
 * overwritten by each Read, so readers see the latest message. Some handlers merge results into
 * earlier state: a granted festival reward adds its NPC id to the reward list, and a successful
 * activity claim marks that reward in the stored activity list. The spring push flag persists
 * across messages and is changed by three handlers.
 */
using UnityEngine;

public class FestivalMessage
{
    public	FestivalGetRewardList		m_rewardStateList;
    public	FestivalRewardResult		m_rewardResult;
    public   BeginSmashEgg              m_beginSmash;
    public   SmashOneEgg                m_smashOneEgg;
    public   TotalCostInfo              m_totalCostInfo;
    public   TotalCostReward            m_totalCostReward;
    public   IsGetFestivalReward        m_isGetReward;

    //分享
    public InviteNumHolder              m_inviteNumHolder;
    public UseInviteCode                m_useInviteCode;
    public CanGetInviteReward           m_canGetInviteReward;
    public InviteList                   m_inviteList;
    public GetInviteReward              m_getInviteReward;

    //春节推送
    public byte                         m_bSpringRewardPush;
    public byte                         m_bSpringGetReward;

    //活动
    public ActiveAllInfo                m_activeAllInfo;
    public ActiveGetReward              m_activeGetReward;
    /// <summary>
    /// Starts at 1 and is overwritten by the byte that arrives with a CHRISTMAS_PUSH message.
    /// </summary>
    public byte                         m_bActivePushType;

    /// <summary>
    /// Captured once from MainScript.m_GameSocket in the constructor, so that socket must exist
    /// before this object is built. Every handler reads from its m_RecvCache.
    /// </summary>
    public GameSocket					m_GameSocket;

    //排行榜
    public RankingList                  m_RankingList;
    public RankingListReward            m_RankingListReward;
    public RankingListRewardCount       m_RankingListRewardCount;

	public FestivalMessage()
	{
		m_rewardStateList		= new FestivalGetRewardList();
		m_rewardResult			= new FestivalRewardResult();
        m_beginSmash            = new BeginSmashEgg();
        m_smashOneEgg           = new SmashOneEgg();
        m_totalCostInfo         = new TotalCostInfo();
        m_totalCostReward       = new TotalCostReward();
        m_isGetReward           = new IsGetFestivalReward();

        m_inviteNumHolder       = new InviteNumHolder();
        m_useInviteCode         = new UseInviteCode();
        m_canGetInviteReward    = new CanGetInviteReward();
        m_inviteList            = new InviteList();
        m_getInviteReward       = new GetInviteReward();

        // 2 is the value that SpringActiveEnd_Event restores and the one on which
        // SpringRewardPush_Event raises no notice.
        m_bSpringRewardPush     = 2;
        m_bSpringGetReward      = 0;

        m_bActivePushType       = 1;
        m_activeAllInfo         = new ActiveAllInfo();
        m_activeGetReward       = new ActiveGetReward();

        m_RankingList           = new RankingList();
        m_RankingListReward     = new RankingListReward();
        m_RankingListRewardCount    = new RankingListRewardCount();

		m_GameSocket			= MainScript.m_GameSocket;
	}

	/// <summary>
	/// Sub-ids not listed here fall to default and are ignored, so nothing is read from the cache
	/// for them. The five invite ids map to Share_Event codes 1 to 5; for example, OPENINVITEPANEL
	/// becomes 3, which reads the invite reward list.
	/// </summary>
	public void OnMessage( int nSub )
	{
		switch( nSub )
		{
		case (int)GAMEMESSAGE.FESTIVAL_MSG.REWARDSTATE:
			RewardState_Event();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.GET_REWARD:
			GetReward_Event();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.START_SMASH_EGG:
			startSmashEggEvent();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.SMASH_ONE_EGG:
			smashOneEggEvent();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.SMASH_EGG_END:
			smashEggEndEvent();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.CHRISTMAS_INFO:
			ChristmasTotalCostInfo_Event();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.CHRISTMAS_REWARD:
			ChristmasTotalCostReward_Event();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.CHRISTMAS_PUSH:
			ChristmasTotalCostPush_Event();
			break;
		case (int)GAMEMESSAGE.FESTIVAL_MSG.ISGET_CHRISTMAS_REWARD:
			Is_Get_Reward_Event();
			break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.SPRING_PUSH:
            SpringRewardPush_Event();
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.SPRING_GETREWARD:
            SpringGetReward_Event();
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.SPRING_END:
            SpringActiveEnd_Event();
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.ACTIVE_ALLINFO:
            ActiveAllInfo_Event();
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.ACTIVE_GETITEM:
            ActiveGetReward_Event();
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.INVITECODE:
            Debug.Log("receive the GAMEMESSAGE.FESTIVAL_MSG.INVITECODE");
            Share_Event(1);
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.USEINVITECODE:
            Share_Event(2);
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.OPENINVITEPANEL:
            Share_Event(3);
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.GETINVITEITEM:
            Share_Event(4);
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.EXINVITEITEM:
            Share_Event(5);
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.RANKINGLIST:
            RankingList_Event();
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.RANKINGREWORD:
            RankingListReword_Event();
            break;
        case (int)GAMEMESSAGE.FESTIVAL_MSG.RANKINGREWORDCOUNT:
            RankingListRewordCount_Event();
            break;
		default:
			break;
		}
	}

    /// <summary>
    /// Each code reads one invite packet and raises its own ReceiveState. Any code outside 1 to 5
    /// only logs an error and reads nothing.
    /// </summary>
    private void Share_Event(int type)
    {
        switch (type)
        {
            case 1:       //邀请码
                m_inviteNumHolder.Read(m_GameSocket.m_RecvCache);
                ReceiveTest.LockMsgMethod(ReceiveState.OpenInvitePanel);
                break;
            case 2:       //使用邀请码
                m_useInviteCode.Read(m_GameSocket.m_RecvCache);
                ReceiveTest.LockMsgMethod(ReceiveState.UseInviteCode);
                break;
            case 3:       //界面初始化
                m_inviteList.Read(m_GameSocket.m_RecvCache);
                ReceiveTest.LockMsgMethod(ReceiveState.OpenInviteRewardPanel);
                break;
            case 4:       //领取奖励
                m_getInviteReward.Read(m_GameSocket.m_RecvCache);
                ReceiveTest.LockMsgMethod(ReceiveState.GetInviteReward);
                break;
            case 5:
                m_canGetInviteReward.Read(m_GameSocket.m_RecvCache);
                ReceiveTest.LockMsgMethod(ReceiveState.CanGetInviteReward);
                break;
            default:
                Debug.LogError("unexcepted param Share_Event(" + type + ")");
                break;
        }
    }

	/// <summary>
	/// Updates the reward-state list without a notification, so screens see the change the next
	/// time they read m_rewardStateList.
	/// </summary>
	private void RewardState_Event()
	{
		m_rewardStateList.Read( m_GameSocket.m_RecvCache );
	}

	/// <summary>
	/// Reads the claim result. On sResult 1, the NPC id joins m_rewardStateList, so isGetReward
	/// turns true for it without a fresh reward-state message. The notification is raised whatever
	/// the result.
	/// </summary>
	private void GetReward_Event()
	{
		m_rewardResult.Read( m_GameSocket.m_RecvCache );
		if( m_rewardResult.sResult == 1 )
		{
			m_rewardStateList.addNpcId( m_rewardResult.NpcId );
		}
		ReceiveTest.LockMsgMethod( ReceiveState.FestivalGetReward );
	}

    private void startSmashEggEvent()
    {
        m_beginSmash.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.startSmashEgg);
    }
    private void smashOneEggEvent()
    {
        m_smashOneEgg.Read(m_GameSocket.m_RecvCache);
        Debug.LogWarning("FANHUI  OOOOOOOO");
        ReceiveTest.LockMsgMethod(ReceiveState.smashOneEgg);
    }

    /// <summary>
    /// Reads nothing from the cache for this message before notifying.
    /// </summary>
    private void smashEggEndEvent()
    {
        Debug.LogWarning("FANHUI  OOOOOOOO=============");
        ReceiveTest.LockMsgMethod(ReceiveState.smashEggEnd);
    }

    private void ChristmasTotalCostInfo_Event()
    {
        m_totalCostInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.TotalCostInfo);
    }
    private void ChristmasTotalCostReward_Event()
    {
        m_totalCostReward.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.TotalCostReward);
    }

    /// <summary>
    /// Reads one byte straight from the cache instead of through a packet class.
    /// </summary>
    private void ChristmasTotalCostPush_Event()
    {
        m_bActivePushType = m_GameSocket.m_RecvCache.ReadByte();
        Debug.Log("m_bActivePushType:" + m_bActivePushType);
        ReceiveTest.LockMsgMethod(ReceiveState.TotalCostPush);
    }

    private void Is_Get_Reward_Event()
    {
        m_isGetReward.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.Is_Get_Reward);
    }

    /// <summary>
    /// Stores the byte even when no notice follows. A notice is raised only when the value differs
    /// from 2 and the role's nSceneID is 2.
    /// </summary>
    private void SpringRewardPush_Event()
    {
        m_bSpringRewardPush = m_GameSocket.m_RecvCache.ReadByte();

        if(m_bSpringRewardPush!= 2)
        {
            if(m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID == 2)
            {
                ReceiveTest.LockMsgMethod(ReceiveState.SpringRewardPush);
            }
        }
    }

    /// <summary>
    /// A result of 1 sets the push flag to 0, replacing the value the last spring push stored. The
    /// notification is raised for any result.
    /// </summary>
    private void SpringGetReward_Event()
    {
        m_bSpringGetReward = m_GameSocket.m_RecvCache.ReadByte();
        if (m_bSpringGetReward == 1)
        {
            m_bSpringRewardPush = 0;
        }
        ReceiveTest.LockMsgMethod(ReceiveState.SpringGetReward);
    }

    /// <summary>
    /// Reads nothing and puts the push flag back to 2, its value from the constructor.
    /// </summary>
    private void SpringActiveEnd_Event()
    {
        m_bSpringRewardPush = 2;
        ReceiveTest.LockMsgMethod(ReceiveState.SpringActiveEnd);
    }
    private void ActiveAllInfo_Event()
    {
        m_activeAllInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.ActiveAllInfo);
    }
    /// <summary>
    /// When bResult is 0, finds the activity whose sID matches and sets the reward at list position
    /// sIndex - 1 to state 2. For example, sIndex 3 marks rewards[2], which matches ActiveInfo's
    /// sIndex-sorted list when indexes run from 1 without gaps. For any other result, nothing is
    /// merged and no notice is raised.
    /// </summary>
    private void ActiveGetReward_Event()
    {
        m_activeGetReward.Read(m_GameSocket.m_RecvCache);
        if(m_activeGetReward.bResult == 0)
        {
            for(int i = 0;i < m_activeAllInfo.infoList.Count;++i)
            {
                ActiveInfo info = m_activeAllInfo.infoList[i];
                if(info.sID == m_activeGetReward.sActiveID)
                {
                    info.rewards[m_activeGetReward.sIndex-1].bState = 2;    //领取
                    break;
                }
            }
            ReceiveTest.LockMsgMethod(ReceiveState.ActiveGetReward);
        }
    }

    /// <summary>
    /// Read reallocates every ranking array, so data from an earlier message is fully replaced
    /// before the notice.
    /// </summary>
    private void RankingList_Event()
    {
        m_RankingList.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.RankingList);
    }

    private void RankingListReword_Event()
    {
        m_RankingListReward.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.RankingListReward);
    }

    /// <summary>
    /// Replaces the seven-byte array, after which RewardCount reflects this message.
    /// </summary>
    private void RankingListRewordCount_Event()
    {
        m_RankingListRewardCount.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.RankingListRewardCount);
    }

}
