/*
 * Connects the ladder (Tianti) screens to the server. ClickTiantiButton waits for the main panel,
 * creates a Tianti_UIManager and asks for the current step. ReceiveData then routes each parsed
 * reply in m_TiantiMessage to a Receive method, which opens or refreshes the matching panel and
 * often sends the next request. The flow runs from entering, to choosing a role, skills, a partner
 * and gems, to matching and results. A null m_UIManager means the UI is closed, and most receivers
 * return early in that case. Start must run before any Send or Receive call, because it fetches
 * m_TiantiMessage from the socket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Lib.Log;

public class Tianti_UITiantiHandle : MonoBehaviour {

    /// <summary>
    /// 日志类
    /// </summary>
    public Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoginSocket));

	/// <summary>
	/// Copied from MainScript in Start, and later used to read the player's role ID.
	/// </summary>
	public GameSocket m_GameSocket;

    private DataBase m_DataBase;

    public Tianti_UIManager m_UIManager;

    public TiantiMessage m_TiantiMessage;

    // 是否在天梯界面中
    public bool isTianti;

    //目标主面板
    private Transform mainPanel;

    //是否是下一步的按钮
    private bool isNextStepButton;

	//是否进入了战斗
	public bool isTiantiBattle;

    /// <summary>
    /// Counts confirmed skills. It is seeded from the server's skill list length, goes up by one
    /// for each successful confirm, and is reset to 0 when the UI is destroyed. Once it reaches 10,
    /// no further random skill rolls are requested or shown.
    /// </summary>
    private int confirmSkillCount;

    /// <summary>
    /// Each inlay reply dequeues one entry in first-in, first-out order and passes it to the gem
    /// panel. When the queue is empty, the reply does nothing.
    /// </summary>
    public Queue<Tianti_TypeInlayGem> inlayGemQueue = new Queue<Tianti_TypeInlayGem>();

    /// <summary>
    /// Set in Start, so it stays null until this component has started. If several instances start,
    /// the last one to start wins.
    /// </summary>
    private static Tianti_UITiantiHandle _instance = null;

    public static Tianti_UITiantiHandle instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Must run before any other method here. Every Send and Receive goes through m_TiantiMessage,
    /// which is only assigned at this point.
    /// </summary>
    void Start()
    {
        _instance = this;
		m_GameSocket = MainScript.m_GameSocket;
        m_DataBase   = MainScript.GetDataBase;
        m_TiantiMessage = m_GameSocket.m_TiantiMessage;
    }

	/**
	 * 点击天梯按钮
	 **/
	public void ClickTiantiButton()
	{
        // While idle play is running, the player is asked to stop it first, and the ladder is not
        // opened.
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifrun == true)
        {
            //如果在挂机
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("停止挂机才可进行[32b432]王者竞技\n[ffffff]是否停止挂机？", "OnlineMoveSelete", false);
            return;
        }
        if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag == true)
        {
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }
		// Set before the UI exists, so that receivers gated on isTianti accept replies from this
		// point on.
		isTianti = true;
        StartCoroutine(WaitMainPanelInit());
    }
    
    /// <summary>
    /// Polls every 0.1 seconds until "MainPanel(Clone)" exists, then parents the manager under it.
    /// The manager is built only when none exists yet, so clicking again while it is open neither
    /// rebuilds it nor resends the step request. The step reply then picks the first panel in
    /// ReceiveStep.
    /// </summary>
    IEnumerator WaitMainPanelInit()
    {
        mainPanel = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)");
        while (mainPanel==null)
        {
            yield return new WaitForSeconds(0.1f);
            mainPanel = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)");
        }
        if (m_UIManager == null)
        {
            m_UIManager = LoadResources.GetResourceObject("Windows/Tianti/Tianti_UIManager", mainPanel).GetComponent<Tianti_UIManager>();
            MainScript.SetCurOpenUI(m_UIManager.gameObject);
            // z is set to -5 to place the ladder window in front of the main panel content.
            m_UIManager.transform.localPosition = new Vector3(0, 0, -5);
            MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
            SendTiantiStep();
        }
    }

    /// <summary>
    /// 发送进入
    /// </summary>
	public void SendTiantiEnter()
	{
		m_TiantiMessage.m_Enter.Write();
	}
    
    /// <summary>
    /// 发送步骤
    /// </summary>
    public void SendTiantiStep()
    {
        m_TiantiMessage.m_Step.Write();
    }

    public void SendQuit()
    {
        m_TiantiMessage.m_Quit.Write();
    }

    /// <summary>
    /// 发送选择英雄
    /// </summary>
    public void SendSelectRole(short jobID, int modelID)
    {
        m_TiantiMessage.m_SelectRole.Write(jobID, modelID);
    }

    /// <summary>
    /// 发送选择色子
    /// </summary>
    public void SendSelectSkill()
    {
        m_TiantiMessage.m_SelectSkill.Write();
    }

    public void SendConfirmSkill(int skillID)
    {
        m_TiantiMessage.m_ConfirmSkill.Write(skillID);
    }
	
    /// <summary>
    /// Remembers whether this reorder came from the next-step button. ReceiveAdjustSkillOrder uses
    /// it to decide whether to move on to partner selection.
    /// </summary>
    public void SendAdjustSkillOrder(int[] skillIDs, bool isNextStep)
    {
        this.isNextStepButton = isNextStep;
        m_TiantiMessage.m_AdjustSkillOrder.Write(skillIDs);
    }

    public void SendSkillList()
    {
        m_TiantiMessage.m_SkillList.Write();
    }

    public void SendSelectPartner()
    {
        m_TiantiMessage.m_SelectPartner.Write();
    }

    public void SendConfirmPartner(int partnerID)
    {
        m_TiantiMessage.m_ConfirmPartner.Write(partnerID);
    }

    public void SendPartnerList()
    {
        m_TiantiMessage.m_PartnerList.Write();
    }

    public void SendInlayGem(int weaponID, byte position, int gemID)
    {
        m_TiantiMessage.m_InlayGem.Write(weaponID, position, gemID);
    }

    public void SendDischargeGem(int weaponID)
    {
        m_TiantiMessage.m_DischargeGem.Write(weaponID);
    }

    public void SendDefaultSettingGem()
    {
        m_TiantiMessage.m_DefaultSettingGem.Write();
    }
    public void SendGemList()
    {
        m_TiantiMessage.m_GemList.Write();
    }

    /// <summary>
    /// 指定玩家的匹配信息
    /// </summary>
    public void SendMatchingInfo(int playID)
    {
        if (m_UIManager.matchUI != null)
        {
            m_TiantiMessage.m_MatchingInfo.Write(playID);
        }
    }
    /// <summary>
    /// 自己的匹配信息
    /// </summary>
    public void SendMatchingInfo()
    {
        if (m_UIManager.matchUI != null)
        {
            m_TiantiMessage.m_MatchingInfo.Write(GetRoleID());
        }

    }
    
    /// <summary>
    /// 发送开始匹配或者取消匹配
    /// </summary>
    /// <param name="b"></param>
    public void SendMatching(byte b)
    {
        m_TiantiMessage.m_Matching.Write(b);
    }

    /// <summary>
    /// 发送战斗结果
    /// </summary>
	public void SendResult()
	{
        m_TiantiMessage.m_BattleResult.Write();
	}

    public void SendScoreReward()
    {
        m_TiantiMessage.m_ScoreReward.Write();
    }

    /// <summary>
    /// When getRewardState is 0, a floating tip is shown and no claim request is sent.
    /// </summary>
    public void SendGetScoreReward()
    {
        if (m_TiantiMessage.m_ScoreReward.getRewardState == 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("积分奖励已领取完！", new Vector3(0,0, -1));
            return;
        }
        m_TiantiMessage.m_GetScoreReward.Write();
    }


    /// <summary>
    /// The coroutine always runs and shows or hides the ladder button on the main screen according
    /// to IsStart. If the ladder window is open and the mode is not started, a quit is requested;
    /// the window is removed only when the quit reply succeeds.
    /// </summary>
    public void RefreshMainUI()
    {
        StartCoroutine(WaitMainUIIns());
        if (m_UIManager == null)
        {
            return;
        }
        if (!m_TiantiMessage.m_Start.IsStart)
        {
            CloseUI();
        }
	}
    
    /// <summary>
    /// Each pass searches first and waits afterwards. Even when the button is found on the first
    /// pass, the visibility change is applied only after one 0.1 second wait.
    /// </summary>
    IEnumerator WaitMainUIIns()
    {
        Transform tiantiButton = null;
        while (tiantiButton==null)
        {
            tiantiButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_13");
            yield return new WaitForSeconds(0.1f);
        }
        tiantiButton.gameObject.SetActive(m_TiantiMessage.m_Start.IsStart);
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
    }

	/// <summary>
	/// Acts only while the step is 0, because for later steps ReceiveStep has already opened the
	/// right panel. A successful enter then swaps the enter panel for role selection.
	/// </summary>
	public void ReceiveTiantiEnter()
	{
		if (m_UIManager == null)
		{
			return;
		}
		if (m_TiantiMessage.m_Step.step > 0)
		{
			return;
		}
		if (m_TiantiMessage.m_Enter.IsEnter)
		{
            m_UIManager.CloseEnterUI();
            m_UIManager.CreateSelectRole();
		}
	}

    /// <summary>
    /// 接收步骤
    /// </summary>
    public void ReceiveStep()
    {

        // For any step above 0, an enter request is sent as well. Its reply is then ignored by
        // ReceiveTiantiEnter, since the step is still above 0.
        if (m_TiantiMessage.m_Step.step > 0)
        {
            SendTiantiEnter();
        }

        // Steps 2 to 5 also request the data their panel needs. A step outside 0 to 5 opens
        // nothing.
        switch (m_TiantiMessage.m_Step.step)
        {
            case 0:
                m_UIManager.CreateEnterUI();
                break;
            case 1:
                m_UIManager.CreateSelectRole();
                break;
            case 2:
                m_UIManager.CreateSkillPanelUI();
                SendSkillList();
                break;

            case 3:
                m_UIManager.CreateSelectPartner();
                SendPartnerList();
                break;
            case 4:
                m_UIManager.CreateGemUI();
                SendGemList();
                break;
            case 5:
                m_UIManager.CreateMacthUI();
                // Asks for the player's own matching info, and for the score rewards shown on the
                // same panel.
                SendMatchingInfo(GetRoleID());
                SendScoreReward();
                break;
        }
    }

    public void ReceiveQuit()
    {
        log.Debug("m_TiantiMessage.m_Quit.IsSuccess:" + m_TiantiMessage.m_Quit.IsSuccess);
        // The UI is torn down only when the server reports the quit as successful; otherwise the
        // window stays open.
        if (m_TiantiMessage.m_Quit.IsSuccess)
        {
            DestoryUI();
        }
    }

    /// <summary>
    /// 收到天梯进入战斗的消息
    /// </summary>
    public void ReceiveBattle()
    {
        this.isTiantiBattle = true;
    }
    
    /// <summary>
    /// 接收英雄选择
    /// </summary>
    public void ReceiveSelectRole()
    {
        if (m_UIManager == null)
        {
            return;
        }
        // On success, moves straight on to the skill panel and requests the skill list to fill it.
        if (m_TiantiMessage.m_SelectRole.IsSuccess)
        {
            m_UIManager.CloseSelectRoleUI();
            m_UIManager.CreateSkillPanelUI();
            SendSkillList();
        }
    }

    /// <summary>
    /// 接收色子选择
    /// </summary>
    public void ReceiveSelectSkill()
    {
		if(!m_UIManager)
		{
			return;
		}
        log.Debug("confirmSkillCount:" + confirmSkillCount);
        if (m_UIManager.skillPanelUI == null)
        {
            return;
        }
        // After 10 confirmations, new random rolls are no longer shown.
        if (confirmSkillCount >= 10)
        {
            return;
        }
		m_UIManager.skillPanelUI.RefreshRandomSkill(m_TiantiMessage.m_SelectSkill.skillIDs);
    }

    /// <summary>
    /// Example: with confirmSkillCount at 9, a successful confirm still sends the next roll request
    /// and then raises the count to 10. When that roll's reply arrives, ReceiveSelectSkill sees 10
    /// and ignores it.
    /// </summary>
    public void ReceiveConfirmSkill()
    {
        if (m_TiantiMessage.m_ConfirmSkill.IsSuccess && confirmSkillCount < 10)
        {
            SendSelectSkill();
            m_UIManager.skillPanelUI.RefreshPropreSkill();
            m_UIManager.skillPanelUI.ClearRandomSkillArray();
            confirmSkillCount++;
        }
    }

    /// <summary>
    /// On failure, a tip is shown and the skill panel stays open. On success, the panel closes, and
    /// partner selection opens only when the reorder came from the next-step button.
    /// </summary>
    public void ReceiveAdjustSkillOrder()
    {
        if (!m_TiantiMessage.m_AdjustSkillOrder.IsSuccess)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("出招顺序修改失败！", new Vector3(0, 0, -1));
            return;
        }
        m_UIManager.CloseSelectSkillUI();
        if (this.isNextStepButton)
        {
            m_UIManager.CreateSelectPartner();
            SendPartnerList();
        }
    }

    public void ReceiveSkillList()
    {
        if (!m_UIManager)
        {
            return;
        }
        // Seeding from the server's list length means a player who resumes keeps the same cap of
        // 10 on confirmations.
        this.confirmSkillCount = m_TiantiMessage.m_SkillList.length;
        m_UIManager.skillPanelUI.RefreshPropreSkill(this.m_TiantiMessage.m_SkillList.skillIDs, m_TiantiMessage.m_SkillList.index);
    }

    public void ReceiveSelectPartner()
    {
		if(!m_UIManager)
		{
			return;
		}
        m_UIManager.selectPartnerUI.RecieveChoosePartnerList();
    }

    public void ReceiveConfirmPartner()
    {
		if(!m_UIManager)
		{
			return;
		}
        m_UIManager.selectPartnerUI.RecieveConfigResults();
    }

    public void ReceivePartnerList()
    {
		if(!m_UIManager)
		{
			return;
		}
        m_UIManager.selectPartnerUI.RecievePartnerList();
    }

    public void ReceiveInlayGem()
    {
		if(!m_UIManager)
		{
			return;
		}
        if (instance.inlayGemQueue.Count == 0)
        {
            return;
        }
        Tianti_TypeInlayGem msg = instance.inlayGemQueue.Dequeue();
        m_UIManager.gemUI.GetUseGemMsg(msg);
    }

    public void ReceiveDischargeGem()
    {
		if(!m_UIManager)
		{
			return;
		}
        m_UIManager.gemUI.GetRevertGemMsg();
    }

    public void ReceiveGemList()
    {
		if(!m_UIManager)
		{
			return;
		}
        m_UIManager.gemUI.GetWeaponListMsg();
    }

    public void ReceiveDefaultSettingGem()
    {
		if(!m_UIManager)
		{
			return;
		}
        m_UIManager.gemUI.GetUseRecommentGemMsg();
    }

    /// <summary>
    /// 接收匹配信息
    /// </summary>
    public void ReceiveMatchingInfo()
    {
		if(!m_UIManager)
		{
			return;
		}
        // The reply carries one player's data. It fills the self panel when the ID is the player's
        // own role ID, and the opponent panel otherwise.
        if (m_TiantiMessage.m_MatchingInfo.playerID == GetRoleID())
        {
            m_UIManager.matchUI.RefreshSelfInforPanel(m_TiantiMessage.m_MatchingInfo);
        }
        else
        {
            m_UIManager.matchUI.RefreshOpponentInforPanel(m_TiantiMessage.m_MatchingInfo);
        }
    }

    /// <summary>
    /// 匹配状态的刷新
    /// </summary>
    public void ReceiveMatching()
    {
        // Ignored unless the ladder was opened by ClickTiantiButton and the manager still exists.
        if (!isTianti || !m_UIManager)
        {
            return;
        }
        m_UIManager.matchUI.RefreshMatchButton(m_TiantiMessage.m_Matching.IsSuccess);
    }

    /// <summary>
    /// 战斗结算
    /// </summary>
    public void ReceiveBattleResult()
    {
        // If the result arrives while the ladder window is closed, the window is rebuilt by a
        // coroutine, which opens the result panel itself.
        if (m_UIManager == null)
        {
            StartCoroutine(WaitBattleResultUI());
            return;
        }
        // While a match search is running, the match button is refreshed with true before the
        // result panel opens.
        if (isTianti && m_UIManager.matchUI.isStartMatch)
        {
            m_UIManager.matchUI.RefreshMatchButton(true);  
        }
        m_UIManager.CreateResultUI();
        m_UIManager.resultUI.RefreshResultInfo(m_TiantiMessage.m_BattleResult);
    }
    
    /// <summary>
    /// 等待战斗结算的实例化
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitBattleResultUI()
    {
        mainPanel = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)");
        while (mainPanel==null)
        {
            yield return new WaitForSeconds(0.1f);
            mainPanel = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)");
        }
        
            m_UIManager = LoadResources.GetResourceObject("Windows/Tianti/Tianti_UIManager", mainPanel).GetComponent<Tianti_UIManager>();
            MainScript.SetCurOpenUI(m_UIManager.gameObject);
            m_UIManager.transform.localPosition = new Vector3(0, 0, -5);
            MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
            m_UIManager.CreateResultUI();
            m_UIManager.resultUI.RefreshResultInfo(m_TiantiMessage.m_BattleResult);
        
    }
    
    /// <summary>
    /// 收到结果面板的协议后刷新
    /// </summary>
    public void ReceiveOverResult()
    {
        log.Debug("收到弹出天梯战斗结果框消息！！！！");
        // Same fallback as ReceiveBattleResult: a closed window is rebuilt by WaitResultUI before
        // the total result is shown.
        if (m_UIManager == null)
        {
            StartCoroutine(WaitResultUI());
            return;
        }
        m_UIManager.CreateTotalesultUI();
        m_UIManager.totalResultUI.RefreshTotalResult(m_TiantiMessage.m_OverResult);
    }
    
    /// <summary>
    /// 重新实例化结算UI
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitResultUI()
    {
        mainPanel = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)");
        while (mainPanel==null)
        {
            yield return new WaitForSeconds(0.1f);
            mainPanel = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)");
        }
        m_UIManager = LoadResources.GetResourceObject("Windows/Tianti/Tianti_UIManager", mainPanel).GetComponent<Tianti_UIManager>();
        log.Debug("重新实例化出来结果框！！！！");
        MainScript.SetCurOpenUI(m_UIManager.gameObject);
        m_UIManager.transform.localPosition = new Vector3(0, 0, -5);
        MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
        m_UIManager.CreateTotalesultUI();
        m_UIManager.totalResultUI.RefreshTotalResult(m_TiantiMessage.m_OverResult);
    }

    /// <summary>
    /// 接收积分奖励
    /// </summary>
    public void ReceiveScoreReward()
    {
        if (!isTianti || !m_UIManager)
        {
            return;
        }
        m_UIManager.matchUI.RefreshRewardInforPanel(m_TiantiMessage.m_ScoreReward);
    }

    public void ReceiveGetScoreReward()
    {
        if (!isTianti || !m_UIManager)
        {
            return;
        }
        // After a successful claim, the reward info is requested again so that the reward panel
        // refreshes.
        if (m_TiantiMessage.m_GetScoreReward.IsSuccess)
        {
            SendScoreReward();
        }
    }

    /// <summary>
    /// Entry point for ladder replies. States not listed here are ignored.
    /// </summary>
    public void ReceiveData(ReceiveState state)
    {
        switch (state)
        {
            case ReceiveState.TiantiStart:
                RefreshMainUI();
                break;
            case ReceiveState.TiantiEnter:
                ReceiveTiantiEnter();
                break;
            case ReceiveState.TiantiStep:
                ReceiveStep();
                break;
            case ReceiveState.TiantiQuit:
                ReceiveQuit();
                break;
            case ReceiveState.TiantiBattle:
                ReceiveBattle();
                break;
            case ReceiveState.TiantiSelectRole:
                ReceiveSelectRole();
                break;
            case ReceiveState.TiantiSelectSkill:
                ReceiveSelectSkill();
                break;
            case ReceiveState.TiantiConfirmSkill:
                ReceiveConfirmSkill();
                break;
            case ReceiveState.TiantiAdjustSkillOrder:
                ReceiveAdjustSkillOrder();
                break;
            case ReceiveState.TiantiSkillList:
                ReceiveSkillList();
                break;
            case ReceiveState.TiantiSelectPartner:
                ReceiveSelectPartner();
                break;
            case ReceiveState.TiantiCofirmPartner:
                ReceiveConfirmPartner();
                break;
            case ReceiveState.TiantiPartnerList:
                ReceivePartnerList();
                break;
            case ReceiveState.TiantiInlayGem:
                ReceiveInlayGem();
                break;
            case ReceiveState.TiantiDisChargeGem:
                ReceiveDischargeGem();
                break;
            case ReceiveState.TiantiGemList:
                ReceiveGemList();
                break;
            case ReceiveState.TiantiDefaultSettingGem:
                ReceiveDefaultSettingGem();
                break;
            case ReceiveState.TiantiMatchingInfo:
                ReceiveMatchingInfo();
                break;
            case ReceiveState.TiantiMatching:
                ReceiveMatching();
                break;
            case ReceiveState.TiantiBattleResult:
                ReceiveBattleResult();
                break;
            case ReceiveState.TiantiOverResult:
                ReceiveOverResult();
                break;
            case ReceiveState.TiantiScoreReward:
                ReceiveScoreReward();
                break;
            case ReceiveState.TiantiGetScoreReward:
                ReceiveGetScoreReward();
                break;
        }
    }

    /// <summary>
    /// Only requests the quit. Destroying the UI is left to ReceiveQuit when the reply succeeds.
    /// </summary>
    public void CloseUI()
    {
        SendQuit();
    }
    
    /// <summary>
    /// Destroys the tracked manager, then searches the scene for another Tianti_UIManager and
    /// destroys it too, resetting the ladder flag and skill count in each case. The first lookup is
    /// only logged.
    /// </summary>
    public void DestoryUI()
    {
        log.Debug("DestoryUI的时候的UIManager是否为空m_UIManager != null : " + (m_UIManager != null));
        Tianti_UIManager leftoverManager = FindObjectOfType(typeof(Tianti_UIManager)) as Tianti_UIManager;
        log.Debug("场景中是否还有UIManager  xx != null : " + (leftoverManager != null));
        if (m_UIManager != null)
        {
            isTianti = false;
            confirmSkillCount = 0;
            LoadResources.DestoryObject(m_UIManager.gameObject);
            m_UIManager = null;
        }
        leftoverManager = FindObjectOfType(typeof(Tianti_UIManager)) as Tianti_UIManager;
        if (leftoverManager != null)
        {
            log.Debug("xx居然找到了！！！！！！！！！");
            isTianti = false;
            confirmSkillCount = 0;
            LoadResources.DestoryObject(leftoverManager.gameObject);
            m_UIManager = null;
        }
    }

    /// <summary>
    /// The player's own role ID, used to tell self from opponent in matching info.
    /// </summary>
    public int GetRoleID()
    {
        return m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
    }

    /// <summary>
    /// 获取技能数据
    /// </summary>
    /// <param name="skillID"></param>
    public BaseSkillTemplate GetSkillData(int skillID)
    {
        return m_DataBase.GetSkill(skillID);
    }

    /// <summary>
    /// 得到物品的图片
    /// </summary>
    /// <param name="rewardID"></param>
    /// <returns></returns>
    public string GetRewardIconName(int rewardID)
    {
        BaseItemTemplate item = null;
        m_DataBase.item.TryGetValue(rewardID, out item);
        return item.m_strIcon;
    }

    /// <summary>
    /// 获取节点
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public T FindObjectComponent<T>(string path, Transform parent) where T : MonoBehaviour
    {
        Transform childTransform = parent.FindChild(path);
        if (childTransform == null)
        {
            Debug.LogError("Don't find go!!");
            return null;
        }
        T _component = childTransform.GetComponent<T>();
        if (_component == null)
        {
            Debug.LogError("t is null");
        }
        return _component;
    }
}
