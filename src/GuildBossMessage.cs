/*
 * Routes guild boss, guild development and guild battle messages from the server to a handler
 * chosen by sub-id. Each handler reads its payload from the socket's receive cache into one node
 * owned by this class. It then passes a matching ReceiveState to ReceiveTest.LockMsgMethod. The
 * nodes are created once in the constructor and reused, so every message overwrites the values the
 * previous one left. m_GameSocket is not set here and must be assigned before OnMessage runs,
 * because every reading handler dereferences it. Sub-ids not listed in the switch are only logged.
 */
using UnityEngine;

public class GuildBossMessage
{
    /// <summary>
    /// Must be assigned by the owner before any message arrives; the handlers read from its
    /// m_RecvCache and, for the countdown, write into its m_BlackAndWhiteMessage.
    /// </summary>
    public GameSocket m_GameSocket; // socket

    /// <summary>
    /// 消息事件
    /// </summary>
    public GuildBossOpenNode m_GuildBossOpenNode;
    public GuildBossPrepareNode m_GuildBossPrepareNode;
    public GuildBossMessageNode m_GuildBossMessageNode;
    public GuildBossMyNode m_GuildBossMyNode;
    public GuildBossAccountNode m_GuildBossAccountNode;
    public GuildDevelopNode m_developNode;
    public GuildChallengeNode m_challengeNode;
    public GuildShowMemberNode m_showMemberNode;
    public GuildSetMemberNode m_setMemberNode;
    public GuildCountDownNode m_countDownNode;
    public GuildEnterFlagNode m_enterFlagNode;
    public GuildLeaveFlagNode m_leaveFlagNode;
    public GuildAttackFlagNode m_attackFlagNode;
    public GuildCollectWeaponNode m_collectWeaponNode;
    public GuildResInfoNode m_resInfoNode;
    public GuildPersonalInfoNode m_personalInfoNode;
    public GuildSchoolFightEndNode m_schoolFightEndNode;
    public GuildFlagDownNode m_flagDownNode;

	/// <summary>
	/// Creates every node up front, so the handlers never find a null node and consumers can read a
	/// node before its first message arrives.
	/// </summary>
	public GuildBossMessage()
	{
        m_GuildBossOpenNode = new GuildBossOpenNode();
        m_GuildBossPrepareNode = new GuildBossPrepareNode();
        m_GuildBossMessageNode = new GuildBossMessageNode();
        m_GuildBossMyNode = new GuildBossMyNode();
        m_GuildBossAccountNode = new GuildBossAccountNode();
        m_developNode = new GuildDevelopNode();
        m_challengeNode = new GuildChallengeNode();
        m_showMemberNode = new GuildShowMemberNode();
        m_setMemberNode = new GuildSetMemberNode();
        m_countDownNode = new GuildCountDownNode();
        m_enterFlagNode = new GuildEnterFlagNode();
        m_leaveFlagNode = new GuildLeaveFlagNode();
        m_attackFlagNode = new GuildAttackFlagNode();
        m_collectWeaponNode = new GuildCollectWeaponNode();
        m_resInfoNode = new GuildResInfoNode();
        m_personalInfoNode = new GuildPersonalInfoNode();
        m_schoolFightEndNode = new GuildSchoolFightEndNode();
        m_flagDownNode = new GuildFlagDownNode();
	}
	//--------------------- event
	public void OnMessage(int nSub)
	{
        Debug.Log("GuildBossMessage 门派boss :" + nSub);
		// Each case maps one GuildBossConstant value to its handler. The cancel-collect case is
		// the only one that does not read the cache.
		switch (nSub)
		{
			case (int)GuildBossConstant.S_GUILD_BOSS_OPEN:
				GuildBossOpen_Event();
				break;
			case (int)GuildBossConstant.S_GUILD_BOSS_PREPARE:
				GuildBossPrepare_Event();
				break;
			case (int)GuildBossConstant.S_GUILD_BOSS_MESSAGE:
				GuildBossMessage_Event();
				break;
			case (int)GuildBossConstant.S_GUILD_BOSS_MY:
				GuildBossMy_Event();
				break;
			case (int)GuildBossConstant.S_GUILD_BOSS_ACCOUNT:
				GuildBossAccount_Event();
				break;
            case (int)GuildBossConstant.S_GUILD_DEVELOP_INFO:
		        GuildDevelopInfo_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_CHALLENGE_INFO:
		        GuildChallengeInfo_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_SHOW_MEMBER:
		        GuildShowMember_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_SET_MEMBER:
		        GuildSetMember_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_COUNT_DOWN:
		        GuildCountDown_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_ENTER_FLAG:
		        GuildEnterFlag_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_LEAVE_FLAG:
		        GuildLeaveFlag_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_ATTACK_FLAG:
		        GuildAttackFlag_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_COLLECT_WEAPON:
		        GuildCollectWeapon_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_RES_INFO:
		        GuildResInfo_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_PERSONAL_INFO:
		        GuildPersonalInfo_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_SCHOOL_FIGHT_END:
		        GuildSchoolFightEnd_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_FLAG_DOWN:
		        GuildFlagDown_Event();
		        break;
            case (int)GuildBossConstant.S_GUILD_CANCEL_COLLECT:
		        GuildCancelCollect_Event();
		        break;
		}
	}
	/// <summary>
	/// 门派boss开始事件
	/// </summary>
	public void GuildBossOpen_Event()
	{
		Debug.Log("GuildBossOpen_Event");
		// The node is filled before LockMsgMethod is called, so anything reached through that call
		// sees this message's values rather than the previous ones.
		m_GuildBossOpenNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.GuildBossOpen);
	}
	/// <summary>
	/// 门派boss准备事件
	/// </summary>
	public void GuildBossPrepare_Event()
	{
		Debug.Log("GuildBossPrepare_Event");
		m_GuildBossPrepareNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.GuildBossPrepare);
	}
	/// <summary>
	/// 门派boss消息回复
	/// </summary>
	public void GuildBossMessage_Event()
	{
		Debug.Log("GuildBossMessage_Event");
        m_GuildBossMessageNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.GuildBossMessage);
	}
	/// <summary>
	/// 门派boss伤害我的事件
	/// </summary>
	public void GuildBossMy_Event()
	{
		Debug.Log("GuildBossMy_Event");
        m_GuildBossMyNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.GuildBossMy);
	}
	/// <summary>
	/// 门派boss结算事件
	/// </summary>
	public void GuildBossAccount_Event()
	{
		Debug.Log("GuildBossAccount_Event");
        m_GuildBossAccountNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.GuildBossAccount);
	}
    /// <summary>
    /// 门派发展度信息回复
    /// </summary>
    public void GuildDevelopInfo_Event()
    {
        Debug.Log("GuildDevelopInfo_Event");
        m_developNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildDevelopInfo );
    }
    /// <summary>
    /// 门派战斗信息
    /// </summary>
    public void GuildChallengeInfo_Event()
    {
        // The log text and the ReceiveState used here are named GuildFightInfo, while the method,
        // node and sub-id say Challenge. Search by either name when tracing this message.
        Debug.Log("GuildFightInfo_Event");
        m_challengeNode.Read( m_GameSocket.m_RecvCache );

        ReceiveTest.LockMsgMethod( ReceiveState.GuildFightInfo );
    }
    /// <summary>
    /// 门派成员显示
    /// </summary>
    public void GuildShowMember_Event()
    {
        Debug.Log("GuildShowMember_Event");
        m_showMemberNode.Read( m_GameSocket.m_RecvCache );

        ReceiveTest.LockMsgMethod( ReceiveState.GuildShowMember );
    }
    /// <summary>
    /// 门派成员配置
    /// </summary>
    public void GuildSetMember_Event()
    {
        Debug.Log("GuildSetMember_Event");
        m_setMemberNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildSetMember );
    }
    /// <summary>
    /// 门派战报名投标倒计时通知
    /// </summary>
    public void GuildCountDown_Event()
    {
        Debug.Log("GuildCountDown_Event");
        // The node has to be read first, because the daily-activity flag below is derived from its
        // m_bResult.
        m_countDownNode.Read(m_GameSocket.m_RecvCache);

        // 门派争霸赛
        m_GameSocket.m_BlackAndWhiteMessage.m_DailyOn.state = (short)(m_countDownNode.m_bResult == 0 ? 1 : 0);
        // The type marks which daily activity the state above belongs to. It is written on every
        // countdown message, whatever the result.
        m_GameSocket.m_BlackAndWhiteMessage.m_DailyOn.type = (int)(ACTIVITY_DAILYON.Guild_Figh);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildCountDown );
    }
    /// <summary>
    /// 旗子进占
    /// </summary>
    public void GuildEnterFlag_Event()
    {
        Debug.Log("GuildEnterFlag_Event");
        m_enterFlagNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildEnterFlag );
    }
    /// <summary>
    /// 旗子脱离
    /// </summary>
    public void GuildLeaveFlag_Event()
    {
        Debug.Log("GuildLeaveFlag_Event");
        m_leaveFlagNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildLeaveFlag );
    }
    /// <summary>
    /// 攻击回复
    /// </summary>
    public void GuildAttackFlag_Event()
    {
        Debug.Log("GuildAttackFlag_Event");
        m_attackFlagNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildAttackFlag );
    }
    /// <summary>
    /// 采集武器回复
    /// </summary>
    public void GuildCollectWeapon_Event()
    {
        Debug.Log("GuildCollectWeapon_Event");
        m_collectWeaponNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildCollectWeapon );
    }
    /// <summary>
    /// 门派战况信息
    /// </summary>
    public void GuildResInfo_Event()
    {
        Debug.Log("GuildResInfo_Event");
        m_resInfoNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildResInfo );
    }
    /// <summary>
    /// 门派个人信息
    /// </summary>
    public void GuildPersonalInfo_Event()
    {
        Debug.Log("GuildPersonalInfo_Event");
        m_personalInfoNode.Read(m_GameSocket.m_RecvCache);
            
        ReceiveTest.LockMsgMethod( ReceiveState.GuildPersonalInfo );
    }
    /// <summary>
    /// 门派战结束信息
    /// </summary>
    public void GuildSchoolFightEnd_Event()
    {
        // The log text says FightEnd while the state passed on is GuildSchoolFightEnd.
        Debug.Log("GuildFightEnd_Event");
        m_schoolFightEndNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildSchoolFightEnd );
    }
    /// <summary>
    /// 旗子倒塌消息
    /// </summary>
    public void GuildFlagDown_Event()
    {
        Debug.Log("GuildFlagDown_Event");
        m_flagDownNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod( ReceiveState.GuildFlagDown );
    }
    /// <summary>
    /// 取消采集
    /// </summary>
    private void GuildCancelCollect_Event()
    {
        // Only logs; it reads no payload from the receive cache and passes no ReceiveState to
        // ReceiveTest.
        Debug.Log("取消采集");
    }
}
