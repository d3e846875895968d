/*
 * Dispatches knife-game reply packets by sub-type, with each handler reading its node from
 * m_GameSocket's receive cache. For the open, start, reward and add-count replies, the handler
 * then posts the matching ReceiveState through ReceiveTest.LockMsgMethod so the waiting UI can
 * read the node. All nodes except the rank node are reused. The owner must assign m_GameSocket
 * before OnMessage is called.
 */
using UnityEngine;

/// <summary>
/// Knife message.
/// </summary>
#region KnifeMessage
public class KnifeMessage
{
	public GameSocket m_GameSocket;
    public KnifeManNode m_knifeManNode;//打开界面的节点
    public KnifeManStartNode m_knifeStartNode;//开始游戏时的节点
    public KnifeManStoreRewardNode m_knifeStoreReward;//结束游戏领取奖励的节点
    public KnifeManAddCountNode m_knifeAddCount;//增加次数
    public KnifeRankNode m_knifeRankNode;
    public KnifeMessage()
	{
        m_knifeManNode = new KnifeManNode();
        m_knifeStartNode = new KnifeManStartNode();
        m_knifeStoreReward = new KnifeManStoreRewardNode();
        m_knifeAddCount = new KnifeManAddCountNode();
        m_knifeRankNode = new KnifeRankNode();
	}
	
	public void OnMessage(int nSub)
	{
        
		// Unknown sub-types are ignored, and the receive cache is left unread.
		switch(nSub)
		{
            //打开界面
            case (int)em_KnifeMan_Type.em_KnifeMan_OpenWindow:
                OpenWindow_Event();
                break;
            //开始游戏
            case  (int)em_KnifeMan_Type.em_KnifeMan_StartGame:
                StartGame_Event();
                break;
            //结束游戏  领取奖励
            case (int)em_KnifeMan_Type.em_KnifeMan_GetReward:
                GetReward_Event();
                break;
            //增加使用次数
            case (int)em_KnifeMan_Type.em_KnifeMan_Add_Count:
                AddCount_Event();
                break;
            //保存数据（客户端主动请求）
            case (int)em_KnifeMan_Type.em_KnifeMan_SaveDate:
                SaveData_Event();
                break;

            case (int)em_KnifeMan_Type.em_KnifeMan_Rank:
                RankList_Event();
                break;
		}
	}
    #region 飞刀,打开界面。请求所有基本数据
    /// <summary>
    /// 飞刀,打开界面。请求所有基本数据
    /// </summary>
    void OpenWindow_Event()
    {
        Debug.Log("打开界面返回");
        // Read must consume exactly this packet's layout; any mismatch shifts every field that
        // follows in the cache.
        m_knifeManNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.KnifeOpenWindow);
    }
    #endregion

    #region 飞刀,根据类型开始飞刀游戏(初始化数据)数值回传
    /// <summary>
    /// 飞刀,根据类型开始飞刀游戏(初始化数据)数值回传
    /// </summary>
    void StartGame_Event()
    {
        m_knifeStartNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.KnifeStartGame);
    }
    #endregion
    #region 飞刀，得到奖励
    /// <summary>
    /// 飞刀,结束游戏 获得奖励
    /// </summary>
    void GetReward_Event()
    {
        m_knifeStoreReward.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.KnifeGetReward);
    }
    #endregion
    #region 飞刀，增加使用次数
    void AddCount_Event()
    {
        m_knifeAddCount.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.KnifeAddCount);
    }
    #endregion
    #region 飞刀，保存之前的数据
    void SaveData_Event()
    {
        // Nothing is read from this reply; only a log line is written.
        Debug.Log("保存数据返回");
    }
    #endregion
    #region 飞刀排行榜
    void RankList_Event()
    {
        Debug.Log("RankList_Event");
        // A new node is created each time because KnifeRankNode.Read only appends to its lists, so
        // reusing the old node would keep earlier entries. No ReceiveState is posted for this
        // reply.
        m_knifeRankNode = new KnifeRankNode();
        m_knifeRankNode.Read(m_GameSocket.m_RecvCache);
    }
    #endregion
}
#endregion
