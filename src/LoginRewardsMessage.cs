/*
 * Dispatches login-reward packets. The init reply fills m_loginRewardsNode and the claim reply
 * fills m_loginAwardGetAwardNode; each is read from m_GameSocket's receive cache and followed by a
 * ReceiveState posted through ReceiveTest.LockMsgMethod. m_GameSocket must be assigned before
 * OnMessage runs, and other sub-types are ignored.
 */
using UnityEngine;

/// <summary>
/// Login rewards message.
/// </summary>
#region LoginRewardsMessage
public class LoginRewardsMessage
{
	public LoginRewardsNode m_loginRewardsNode;
	public LoginAwardGetAwardNode m_loginAwardGetAwardNode;
	public GameSocket m_GameSocket;
	
	public LoginRewardsMessage()
	{
		m_loginRewardsNode=new LoginRewardsNode();
		m_loginAwardGetAwardNode=new LoginAwardGetAwardNode();
	}
	public void OnMessage(int nSub)
	{
		Debug.Log("LoginRewardsMessage:"+nSub);
		switch (nSub) 
		{
		case (int)em_LoginReward_Type.em_LoginReward_Init:
			LoginRewardInit_Event();
			break;
		case (int)em_LoginReward_Type.em_LoginReward_Get:
			LoginRewardGet_Event();
			break;
		}
	}

    #region 登录签到初始化
    public void LoginRewardInit_Event()
	{
		Debug.Log("LoginRewardInit_Event");
		m_loginRewardsNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.LoginRewardInit);
	}
    #endregion

    #region 登录签到领取奖励
    public void LoginRewardGet_Event()
	{
		Debug.Log("LoginRewardGet_Event");
		m_loginAwardGetAwardNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.LoginRewardGet);
	}
    #endregion
}
#endregion
