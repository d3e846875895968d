/*
 * Drives the hunting-ground UI: it opens and positions the main, tips, reward and collect windows,
 * turns server packets into label updates, and sends hunting requests through the shared
 * GameSocket send cache. Server data arrives through ReceiveData, which dispatches by ReceiveState
 * to Update methods. Each of these reads its node of m_GameSocket.m_huntingMessage and writes it
 * into child labels found by path. Button events named _Event either send a request, guarded by a
 * 3-second cooldown where a flag exists, or move sub-panels on or off screen. Update runs
 * per-frame timers for cooldowns, auto refresh, auto reborn and box collection, plus a one-second
 * tick for the countdown labels, and does so only while in the hunting scene and not exited.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHuntingHandle : MonoBehaviour
{
    GameObject m_huntingTipsWnd = null;							/// 狩猎提示面板
    GameObject m_huntingWindow = null;							/// 狩猎战场主面板
    GameObject m_huntingRewardWnd = null;						/// 狩猎战场奖励面板
    GameObject m_collectWnd = null;								/// 采集面板

    /// <summary>
    /// Cached from MainScript in Start; until then IsHuntingMap returns false and Update does
    /// nothing.
    /// </summary>
    GameSocket m_GameSocket;									/// 游戏网络管理

    /// <summary>
    /// Shared by manual refresh and challenge: each blocks repeats for just over 3 seconds, counted
    /// in Update.
    /// </summary>
    const float COOL_DOWN_TIME = 3f;							/// 冷却时间
    /// <summary>
    /// Number of list rows LoadPlayerInfo creates, and the cap on boxes plus players that
    /// UpdatePlayerInfo shows.
    /// </summary>
    const int MAX_PLAYER_NUM = 15;								/// 最大玩家数量

    const int AUTO_REFRESH_TIME = 10;							/// 多少秒自动刷新玩家的
    const int AUTO_REBORN_TIME = 5;								/// 多少秒后自动复活
    /// <summary>
    /// Divisor for the collect bar: a server-reported remaining time of 4 seconds starts the bar at
    /// 6/10 = 0.6 full.
    /// </summary>
    const int MAX_COLLECT_TIME = 10;							/// 一只宝箱采集需要的时间

    bool m_bAutoRefresh = false;								/// 是否正在自动刷新玩家列表
    bool m_bAutoReborn = false;									/// 是否正在自动复活中
    bool m_bCanRefresh = true;									/// 是否可以手动刷新玩家
    bool m_bCanChallenge = true;								/// 是否可以挑战
    bool m_bShowPlayer = true;									/// 是否展开玩家列表
    bool m_bCanCollect = false;									/// 是否可以采集宝箱
    
    float m_refreshTime = 0f;									/// 玩家手动刷新计时器
    float m_challengeTime = 0f;									/// 挑战玩家计时器
    float m_autoRefresh = 0f;									/// 自动刷新玩家的计时器
    float m_autoReborn = 0f;									/// 自动复活计时器
    float m_collectTime = 0f;									/// 宝箱采集已用时间
    /// <summary>
    /// Starts true, so Update stays idle until UpdateReady, UpdateHuntingEnter, UpdateRefreshTime
    /// or ShowHuntingPanel clears it; HuntingExitTrue_Event sets it back.
    /// </summary>
    bool m_bExited = true;										/// 标识是否退出狩猎场

    const int BW_SHOP_ID = 1060371;								/// 黑白令商店ID

    const string EXIT_TIPS_PANEL = "ExitTipsPanel";				/// 退出提示面板
    const string DEAD_TIPS_PANEL = "DeadTipsPanel";				/// 死亡提示面板
    const string REWARD_TIPS_PANEL = "HuntingReward";			/// 奖励面板
    const string ADD_HEALTH_PANEL = "AddHealthTipsPanel";		/// 加血提示

    /// <summary>
    /// -1 means outside a hunt and is restored on exit; ShowHuntingPanel turns -1 into 0, meaning
    /// no countdown; UpdateReady loads the server's seconds.
    /// </summary>
    int m_readyTime = -1;										/// 准备倒计时
    /// <summary>
    /// Accumulates frame time so the countdown labels change once per second.
    /// </summary>
    float m_updateReady = 0f;									/// 计时器

    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;
    }

    void Update()
    {
        // Both conditions must hold for any timer to advance; outside the hunting scene every
        // counter freezes at its current value.
        if(!IsHuntingMap() || m_bExited)
            return;

        if(!m_bCanRefresh)
        {
            // Frame time accumulates here; the flag is cleared by HuntingRefresh_Event.
            m_refreshTime += Time.deltaTime;
            if(m_refreshTime > COOL_DOWN_TIME)
            {
                m_bCanRefresh = true;
                m_refreshTime = 0f;
            }
        }

        if(!m_bCanChallenge)
        {
            m_challengeTime += Time.deltaTime;
            if(m_challengeTime > COOL_DOWN_TIME)
            {
                m_bCanChallenge = true;
                m_challengeTime = 0f;
            }
        }

        // Auto refresh pauses while a battle runs, and its timer restarts from zero after each
        // request, so requests go out about every 10 seconds of non-battle time.
        if(m_bAutoRefresh && !BattleHandle.m_bBattleState)
        {
            m_autoRefresh += Time.deltaTime;
            if(m_autoRefresh > AUTO_REFRESH_TIME)
            {
                SendHuntingRefreshPlayer();
                m_bAutoRefresh = true;
                m_autoRefresh = 0f;
            }
        }

        if(m_bAutoReborn)
        {
            m_autoReborn += Time.deltaTime;
            // Whole seconds left, truncated: after 1.3 s, (int)(5 - 1.3) = 3 is shown, and just
            // past 5 s, (int)(-0.01) gives 0.
            int time = (int)(AUTO_REBORN_TIME - m_autoReborn);
            UpdateAutoRebornTime(time);
            if(m_autoReborn > AUTO_REBORN_TIME)
            {
                // When time runs out, the reborn request is sent and the death panel is moved off
                // screen, the same as pressing the reborn button.
                SendHuntingReborn();
                ShowTipsPanel(DEAD_TIPS_PANEL, false);
                m_bAutoReborn = false;
                m_autoReborn = 0f;
            }
        }

        if(m_bCanCollect)
        {
            // Progress is elapsed time over MAX_COLLECT_TIME; the bar child is looked up each
            // frame and must exist once the window does.
            m_collectTime += Time.deltaTime;
            if(m_collectWnd != null)
            {
                Transform child = m_collectWnd.transform.FindChild("CollectItemPanel_Bar");
                child.GetComponent<UIFilledSprite>().fillAmount = m_collectTime / MAX_COLLECT_TIME;
            }
            // Completion is handled locally: the window is destroyed and the flags are reset, with
            // no packet sent from here.
            if(m_collectTime > MAX_COLLECT_TIME)
            {
                m_bCanCollect = false;
                m_collectTime = 0f;
                if(m_collectWnd != null)
                {
                    LoadResources.DestoryObject(m_collectWnd);
                    m_collectWnd = null;
                }
            }
        }

        // Rebuilds the main panel whenever it is missing during a hunt and MoveOutIcon returns
        // true, and marks battles as coming from hunting.
        if(!m_bExited 
			&& MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon() 
			&& m_huntingWindow == null)
        {
            ShowHuntingPanel();
			MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = 
				BattleComeFormType.HUNTING;
        }

        m_updateReady += Time.deltaTime;
        if(m_updateReady >= 1f)
        {
            // Subtracting rather than zeroing keeps the fractional overshoot, e.g. 1.02 becomes
            // 0.02, so the ticks do not drift over time.
            m_updateReady--;
            UpdateCountDownTime();
            UpdateRefreshTime();
        }
        // Any battle cancels collecting on each frame it lasts and destroys the collect window, so
        // a box has to be picked again afterwards.
        if(BattleHandle.m_bBattleState)
        {
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().
				DisableMoveEffect();
            m_bCanCollect = false;
            m_collectTime = 0f;
            LoadResources.DestoryObject(m_collectWnd);
        }
    }

    /// <summary>
    /// 自动复活倒计时
    /// </summary>
    public void UpdateAutoRebornTime(int time)
    {
        // Returns silently before the window exists, while Update still counts the reborn timer.
        if(m_huntingWindow == null)
            return;
        Transform child = m_huntingWindow.transform.FindChild("DeadTipsPanel/LabelRebornInfo");
        if(child != null)
        {
            child.GetComponent<UILabel>().text = time + "秒后自动复活";
        }
    }

    /// <summary>
    /// 是否是幽冥洞穴场景
    /// </summary>
    public bool IsHuntingMap()
    {
        // Compares the role's current scene ID as last reported; returns false while no socket is
        // cached.
        if(m_GameSocket != null && 
			m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID == 23)
            return true;
        return false;
    }

    /// <summary>
    /// 显示狩猎战场奖励面板
    /// </summary>
    public void ShowHuntingReward()
    {
        // Only one reward window exists at a time; HuntingGetReward_Event destroys it and clears
        // the field so the next hunt end can open a new one.
        if(m_huntingRewardWnd == null)
        {
            HuntingEnd endNode = m_GameSocket.m_huntingMessage.m_endNode;
            // A result of 0 means a loss and loads prefab HuntingReward1; any other value loads
            // HuntingReward2.
            bool bWin = (endNode.sResult == 0) ? false : true;
            int actType = bWin  ? 2 : 1;

            m_huntingRewardWnd = LoadResources.GetResourceObject("Windows/HuntingPanel/HuntingReward" + actType, 
				MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)"));
            m_huntingRewardWnd.transform.localPosition = new Vector3(0f, 0f, -5f); 

            Transform panel1 = m_huntingRewardWnd.transform.FindChild("Panel1/Label21");
            Transform panel2_1 = m_huntingRewardWnd.transform.FindChild("Panel2/Label4");
            Transform panel2_2 = m_huntingRewardWnd.transform.FindChild("Panel2/Label41");
            Transform panel2_3 = m_huntingRewardWnd.transform.FindChild("Panel2/Label5");

            if(bWin)
            {
                // Only the win prefab's Label11 is filled, with the people count.
                Transform panel1_0 = m_huntingRewardWnd.transform.FindChild("Panel1/Label11");
                panel1_0.GetComponent<UILabel>().text = endNode.nPeopleNum.ToString();
            }

            panel1.GetComponent<UILabel>().text = endNode.nRewardAll.ToString();
            string str = GameColor.ColorStrYellow(endNode.nScore.ToString()) + "积分 = ";
            panel2_1.GetComponent<UILabel>().text = str;
            // Shows the score times 20 beside the score text, e.g. a score of 15 gives "15积分 = "
            // and "300".
            panel2_2.GetComponent<UILabel>().text = (endNode.nScore * 20).ToString();
            panel2_3.GetComponent<UILabel>().text = "x" + endNode.nBoxNum;
        }
    }

    /// <summary>
    /// 显示狩猎战场主面板
    /// </summary>
    public void ShowHuntingPanel()
    {
        // The window is created once, but the setup below runs on every call: it resets the flags
        // and refills every label from the cached hunting message.
        if(m_huntingWindow == null)
        {
            m_huntingWindow = LoadResources.GetResourceObject(
				"Windows/HuntingPanel/HuntingPanel", 
				MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)"));
            m_huntingWindow.transform.localPosition = Vector3.zero;
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
        }

        if(m_huntingWindow == null)
        {
            Debug.LogError("hunting panel error");
            return;
        }

        // Entering resets the cooldowns, starts auto refresh, stops auto reborn and clears
        // m_bExited so that Update starts running.
        m_bCanRefresh = true;
        m_bCanChallenge = true;
        m_bAutoRefresh = true;
        m_bAutoReborn = false;
        m_bExited = false;
		// -1 (outside a hunt) becomes 0 so the tick does not count down; a value set earlier by a
		// ready packet is kept.
		if(m_readyTime == -1)
		{
			m_readyTime = 0;
		}

        // Each call instantiates a fresh set of MAX_PLAYER_NUM rows under the info panel, and
        // UpdatePlayerInfo then fills them by name.
        LoadPlayerInfo(m_huntingWindow.transform.FindChild(
			"LeftPanel/ChallengePanel/InfoPanel").gameObject);
        UpdatePlayerInfo();
        UpdateRefreshPeople();
        UpdateRefreshTime();
        UpdateRefreshReward();
        // SetPerfectPos also flips m_bShowPlayer, so opening the panel counts as one toggle of the
        // list.
        SetPerfectPos();
        // Both dialogs are parked off screen so the panel opens without them.
        ShowTipsPanel(EXIT_TIPS_PANEL, false);
        ShowTipsPanel(DEAD_TIPS_PANEL, false);
    }

	/// <summary>
	/// 准备倒计时
	/// </summary>
	public void UpdateReady()
	{
		// Copies the server's countdown seconds; UpdateCountDownTime then decrements the value
		// once per second tick.
		m_readyTime = m_GameSocket.m_huntingMessage.m_readyNode.sCountDownTime;
		m_bExited = false;
		Debug.LogWarning("准备阶段" + m_readyTime);
	}

	void UpdateCountDownTime()
	{
		// Zero and the -1 sentinel both stop the countdown.
		if(m_readyTime <= 0)
			return;
		m_readyTime--;
		// When the last second reaches 0, the label is left as it was.
		if(m_readyTime <= 0)
		{
			m_readyTime = 0;
			return;
		}
		if(m_huntingWindow != null)
		{
			// UpdateRefreshTime writes the same label right after this in the tick, and its text
			// replaces this one whenever its own time is above zero.
			Transform child = m_huntingWindow.transform.FindChild("LeftPanel/ChallengePanel/LabelTime");
			if(child != null)
			{
				string timeStr = "[ffffff]剩余准备时间：[-]" + GetFormatTime(m_readyTime);
				child.GetComponent<UILabel>().text = timeStr;
			}
		}
	}

	/// <summary>
	/// Formats seconds as mm:ss with zero padding, e.g. 125 gives minute 2 and second 5, so
	/// "02:05"; minutes above 99 print with more digits.
	/// </summary>
	string GetFormatTime(int time)
	{
		string strTime = string.Empty;
		int minute = time / 60;
		int second = time % 60;
		strTime += (minute < 10) ? ("0" + minute) : minute.ToString();
		strTime += ":" + ((second < 10) ? ("0" + second) : second.ToString());
		return strTime;
	}
	
	/// <summary>
	/// 开始狩猎
	/// </summary>
    public void UpdateHuntingEnter()
    {
        m_bExited = false;
    }

    /// <summary>
    /// 挑战玩家
    /// </summary>
    public void UpdateChallengePlayer()
    {
        // Only a zero result produces feedback; any other value is ignored here.
        short sResult = m_GameSocket.m_huntingMessage.m_challengeNode.sResult;
        if(sResult == 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
				ShowFloatingTipWindow("该玩家暂时不能接受挑战", new Vector3(0f,0f,-0.1f));
            return;
        }
    }

    /// <summary>
    /// 更新采集宝箱的结果
    /// </summary>
    public void UpdatePickBox()
    {
        // 0 is a failure that only logs, 1 starts the collect bar from the server's remaining
        // time, and 2 reports entering a battle; other values do nothing.
        short sResult = m_GameSocket.m_huntingMessage.m_pickBoxNode.sResult;
        if(sResult == 0)
        {
            Debug.Log("操作失败");
            return;
        }
        else if(sResult == 1)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
				ShowFloatingTipWindow("努力采集中。。。", new Vector3(0f,0f,-0.1f));
            float fLeftTime = m_GameSocket.m_huntingMessage.m_pickBoxNode.sLeftTime;
            ShowCollectInfo(fLeftTime);
        }
        else if(sResult == 2)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
				ShowFloatingTipWindow("进入战斗", new Vector3(0f,0f,-0.1f));
        }
    }

    /// <summary>
    /// 更新加血
    /// </summary>
    public void UpdateAddHealth()
    {
        // On failure the cached score picks the message: below 200 it is reported as too few
        // points, otherwise as full health.
        short sResult = m_GameSocket.m_huntingMessage.m_addHealthNode.sResult;
        if(sResult == 0)
        {
            if(m_GameSocket.m_huntingMessage.m_refreshReward.
				nScore < 200)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
					ShowFloatingTipWindow("大侠，您的积分不足", 
					new Vector3(0f,0f,-0.1f));
                return;
            }else
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
					ShowFloatingTipWindow("大侠，您的血量已满", 
					new Vector3(0f,0f,-0.1f));
                return;
            }
        }

        if(m_huntingWindow == null)
            return;

        // On success the shown score is the cached score minus 200, e.g. 350 becomes 150; the
        // cached value itself is not changed here.
        int nScore = m_GameSocket.m_huntingMessage.m_refreshReward.nScore;
        Transform child = m_huntingWindow.transform.
			FindChild("RightPanel/RewardPanel/LableScoreNum");
        if(child != null)
        {
            child.GetComponent<UILabel>().text = 
				(nScore - 200).ToString();
        }

        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
			ShowFloatingTipWindow("加血成功", new Vector3(0f,0f,-0.1f));
    }

    /// <summary>
    /// 更新狩猎场的实时信息
    /// </summary>
    public void UpdateRefreshPeople()
    {
        // Values are read before the window check, so a missing window only skips the label
        // writes.
        int BWNum = m_GameSocket.m_huntingMessage.m_refreshPeople.nBWNum;
        int liveNum = m_GameSocket.m_huntingMessage.m_refreshPeople. sLiveNum;

        if(m_huntingWindow == null)
            return;

        Transform child = m_huntingWindow.transform.
			FindChild("RightPanel/RewardPanel/LabelRewardNum");
        if(child != null)
        {
            child.GetComponent<UILabel>().text = BWNum.ToString();
        }
        child = m_huntingWindow.transform.
			FindChild("RightPanel/RewardPanel/LabelLiveNum");
        if(child != null)
        {
            child.GetComponent<UILabel>().text = liveNum.ToString();

        }
    }

    /// <summary>
    /// 更新界面倒计时
    /// </summary>
    public void UpdateRefreshTime()
    {
        // Any call marks the player as inside the hunt, even before the window exists.
        m_bExited = false;

        if(m_huntingWindow == null)
            return;

        // Each call, whether from the one-second tick or from a time packet, subtracts one second
        // from both cached timers and clamps them at zero, e.g. 61 becomes 60 and shows "01:00".
        m_GameSocket.m_huntingMessage.m_refreshTime.sLeftTime--;
        m_GameSocket.m_huntingMessage.m_refreshTime.sBoxLeftTime--;
        if(m_GameSocket.m_huntingMessage.m_refreshTime.sLeftTime <= 0)
        {
            m_GameSocket.m_huntingMessage.m_refreshTime.sLeftTime = 0;
        }
        if(m_GameSocket.m_huntingMessage.m_refreshTime.sBoxLeftTime <= 0)
        {
            m_GameSocket.m_huntingMessage.m_refreshTime.sBoxLeftTime = 0;
        }

        int leftTime = m_GameSocket.m_huntingMessage.m_refreshTime.sLeftTime;
        int boxTime = m_GameSocket.m_huntingMessage.m_refreshTime.sBoxLeftTime;

        // Once the hunt time reaches zero, neither label is updated again, so both keep their last
        // text.
        if(leftTime <= 0)
            return;

        Transform child = m_huntingWindow.transform.FindChild("LeftPanel/ChallengePanel/LabelTime");
        string strTime = string.Empty;

        if(child != null)
        {
            strTime = "[ffffff]剩余时间：[-]" + GetFormatTime(leftTime);
            child.GetComponent<UILabel>().text = strTime;
        }else
        {
            Debug.LogWarning("not find transLeftTime");
        }

        child = m_huntingWindow.transform.FindChild("LeftPanel/ChallengePanel/LabelBoxTime");
        if(child != null)
        {
            strTime = "[ffffff]距离宝箱刷新：[-]" + GetFormatTime(boxTime);
            child.GetComponent<UILabel>().text = strTime;
        }else
        {
            Debug.LogWarning("not find transBoxTime");
        }
    }

    /// <summary>
    /// 更新采集
    /// </summary>
    public void UpdateCollect()
    {
		// Same setup as ShowCollectInfo, driven by a collect packet instead of a pick-box reply.
		int leftTime = m_GameSocket.m_huntingMessage.m_collectNode.sLeftTime;
        if(m_collectWnd == null)
        {
            m_collectWnd = LoadResources.GetResourceObject(
				"Windows/QuestPanel/CollectItemPanel", 
				MainScript.GetAnchor.transform);
            m_collectWnd.transform.localPosition = new Vector3(0f, 0f, 20f);
        }
        // The window is created first, so the bar lookup in Update finds it once this flag makes
        // Update advance the bar.
        m_bCanCollect = true;
        // The collect packet's sLeftTime is remaining time, converted to elapsed time the same
        // way as in ShowCollectInfo.
        m_collectTime = MAX_COLLECT_TIME - leftTime;
    }

    /// <summary>
    /// 更新复活次数
    /// </summary>
    public void UpdateReborn()
    {
        // leftToy is read before the window check; without a window nothing starts, not even auto
        // reborn.
        int leftToy = m_GameSocket.m_huntingMessage.m_rebornNode.sLeftToy;

        if(m_huntingWindow == null)
            return;

        // Restarts the 5-second auto reborn countdown from zero each time a death notice arrives.
        m_bAutoReborn = true;
        m_autoReborn = 0f;

        Transform child = m_huntingWindow.transform. FindChild("DeadTipsPanel/ToyNum");
        string str = string.Empty;
        int nVipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
        if(child != null)
        {
            // Defaults to 2 when the VIP table has no entry for the level, e.g. 1 left gives
            // "1/2".
            int maxToyNum = 2;
            if(MainScript.GetDataBase.vip.ContainsKey(nVipLevel))
            {
                maxToyNum = MainScript.GetDataBase.vip[nVipLevel].m_nToyNum;
            }

            str = leftToy + "/" + maxToyNum;
            child.GetComponent<UILabel>().text = str;
        }

        // The VIP tips label is shown for every level except 10.
        bool isMaxVip = (nVipLevel == 10) ? false : true;
        child = m_huntingWindow.transform.FindChild("DeadTipsPanel/LabelVIPTips");
        if(child != null)
        {
            child.gameObject.SetActive(isMaxVip);
        }
        ShowTipsPanel(DEAD_TIPS_PANEL, true);
    }

    /// <summary>
    /// 更新奖励
    /// </summary>
    public void UpdateRefreshReward()
    {
        int nScore = m_GameSocket.m_huntingMessage.m_refreshReward.nScore;
        int nBoxNum = m_GameSocket.m_huntingMessage.m_refreshReward.nBoxNum;
        
        if(m_huntingWindow == null)
            return;

        Transform child = m_huntingWindow.transform.FindChild("RightPanel/RewardPanel/LabelScoreNum");
        if(child != null)
        {
            child.GetComponent<UILabel>().text = nScore.ToString();
        }
        child = m_huntingWindow.transform.FindChild("RightPanel/RewardPanel/LabelBoxNum");
        if(child != null)
        {
            child.GetComponent<UILabel>().text = nBoxNum.ToString();
        }
    }

    // 加载玩家信息
    void LoadPlayerInfo(GameObject parent)
    {
        if(parent == null)
        {
            Debug.Log("LoadPlayerInfo parent is null");
            return;
        }

        object objPack = Resources.Load("Windows/HuntingPanel/HuntingPlayer");
        GameObject resObj = objPack as GameObject;
        if(resObj == null)
        {
            Debug.Log("resObj is null");
            return;
        }

        // Rows are named PlayerInfo0 to PlayerInfo14 and carry their index in UIGameButtonMessage;
        // y = 100 - i*80 places row 0 at 100 and row 14 at -1020.
        for(int i = 0; i < MAX_PLAYER_NUM; ++i)
        {
            GameObject obj = null;
            object objClone = Instantiate(resObj);
            obj = objClone as GameObject;
            if(obj == null)
                continue;

            // Only the row and its direct children get the UI layer; deeper descendants keep the
            // prefab's layer.
            obj.layer = LayerMask.NameToLayer("UI");
            for(int j = 0; j < obj.transform.childCount; ++j)
            {
                obj.transform.GetChild(j).gameObject.layer = 
					LayerMask.NameToLayer("UI");
            }
            obj.name = "PlayerInfo" + i;
            obj.GetComponent<UIGameButtonMessage>().index = i;
            obj.transform.parent = parent.transform;
            obj.transform.localPosition = new Vector3(0f, 100 - i * 80, 0f);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Resets the scroll position after adding rows.
        parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// 更新补位玩家
    /// </summary>
    public void UpdatePlayerInfo()
    {
        if(m_huntingWindow == null)
            return;

        Transform child = m_huntingWindow.transform.FindChild("LeftPanel/ChallengePanel/InfoPanel");

        if(child == null)
            return;
        List<HuntingRefreshPlayer.ChallengePlayer> playerList = 
			m_GameSocket.m_huntingMessage.m_refreshPlayer.playerList;
        List<HuntingRefreshPlayer.BoxInfo> infoList = 
			m_GameSocket.m_huntingMessage.m_refreshPlayer.boxList;
        // Rows are filled boxes first, then players: row i is box i for i below the box count, and
        // player i minus the box count after that.
        int index = infoList.Count;

        Debug.LogWarning("boxNum:" + index + " player:" + playerList.Count);
        for(int i = 0; i < index; ++i)
        {
            Transform infoChild = child.FindChild("PlayerInfo" + i);
            if(infoChild == null)
                continue;
            infoChild.gameObject.SetActive(true);

            infoChild.FindChild("LabelLevel").GetComponent<UILabel>().text = string.Empty;
            infoChild.FindChild("LabelName").GetComponent<UILabel>().text = 
				"[ffe600]黄金宝箱[-]";
            infoChild.FindChild("SpHead").GetComponent<UISprite>().spriteName = 
				"icon_50029";
            infoChild.FindChild("SpHead").localScale = new Vector3( 48, 48, 1 );
            infoChild.FindChild("SpBattle").gameObject.
				SetActive((infoList[i].bState == 0) ? false : true);

			// Each listed box is also registered with GameRoleInfoHandle at its position; rows
			// without a matching child skip this because of the continue above.
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().
				AddBox(infoList[i].nID, infoList[i].nPosX, 
				infoList[i].nPosY, "黄金宝箱"); 
        }

        // Total rows are capped at MAX_PLAYER_NUM, e.g. 2 boxes and 16 players give 18, cut to 15,
        // so players 13 to 15 are not listed.
        index += playerList.Count;
        index = (index > MAX_PLAYER_NUM) ? MAX_PLAYER_NUM : index;
        for(int i = infoList.Count; i < index; ++i)
        {
            Transform infoChild = child.FindChild("PlayerInfo" + i);
            if(infoChild == null)
                continue;
            infoChild.gameObject.SetActive(true);

            HuntingRefreshPlayer.ChallengePlayer info = playerList[i - infoList.Count];
            infoChild.FindChild("LabelLevel").GetComponent<UILabel>().text = "Lv." + info.sLevel;
            infoChild.FindChild("LabelName").GetComponent<UILabel>().text = info.strName;
            infoChild.FindChild("SpHead").GetComponent<UISprite>().spriteName = 
				"head" + info.sJob + "001";
            infoChild.FindChild("SpHead").localScale = new Vector3( 45, 55, 1 );
            infoChild.FindChild("SpBattle").gameObject.
				SetActive((info.bState == 0) ? false : true);
        }

        // The remaining rows are hidden, so stale entries from a previous refresh disappear.
        for(int i = index; i < MAX_PLAYER_NUM; ++i)
        {
            Transform infoChild = child.FindChild("PlayerInfo" + i);
            if(infoChild == null)
                continue;
            infoChild.gameObject.SetActive(false);
        }

        child.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// 采集宝箱
    /// </summary>
    public void CollectBox(int boxID)
    {
        // Sends a pick request only for a box whose ID matches and whose bState is 0; the first
        // match ends the search.
        List<HuntingRefreshPlayer.BoxInfo> boxList = 
			m_GameSocket.m_huntingMessage.m_refreshPlayer.boxList;
		if(boxList == null)
			return;

        for(int i = 0; i < boxList.Count; ++i)
        {
            if(boxList[i].nID == boxID && 
				boxList[i].bState == 0)
            {
                SendHuntingPickBox(boxID);
                break;
            }
        }
    }

    /// <summary>
    /// 显示采集条目
    /// </summary>
    void ShowCollectInfo(float fLeftTime)
    {
        // Converts remaining seconds to elapsed time for the bar, e.g. 4 left gives m_collectTime
        // 6 and a bar 0.6 full.
        if(m_collectWnd == null)
        {
            m_collectWnd = LoadResources.GetResourceObject(
				"Windows/QuestPanel/CollectItemPanel", 
				MainScript.GetAnchor.transform);
            m_collectWnd.transform.localPosition = new Vector3(0f, 0f, 20f);
        }
        m_bCanCollect = true;
        m_collectTime = MAX_COLLECT_TIME - fLeftTime;
    }

    /// <summary>
    /// 退出狩猎战场
    /// </summary>
    public void HuntingExit_Event(int index)
    {
        ShowTipsPanel(EXIT_TIPS_PANEL, true);
    }

    /// <summary>
    /// 显示对话框
    /// </summary>
    void ShowTipsPanel(string panelName, bool bShow)
    {
        // A missing window or panel makes this a no-op.
        if(m_huntingWindow == null || 
			m_huntingWindow.transform.FindChild(panelName) == null)
            return;

        Transform child = m_huntingWindow.transform.FindChild(panelName);
        // Panels are shown and hidden by position rather than SetActive: z -10 at the centre puts
        // the panel in front, and x -10000 moves it off screen.
        if(bShow)
        {
            child.localPosition = new Vector3(0f, 0f, -10f);
        }
        else
        {
            child.localPosition = new Vector3(-10000f, 0f, 0f);
        }
    }

    /// <summary>
    /// 挑战玩家
    /// </summary>
    public void HuntingChallengePlayer_Event(int index)
    {
        // Calls within the cooldown are dropped after a log.
        if(!m_bCanChallenge)
        {
            Debug.Log("Wait...");
            return;
        }

        if(m_huntingWindow == null)
            return;

        Debug.Log("HuntingChallengePlayer_Event index:" + index);
        Transform child = m_huntingWindow.transform.
			FindChild("LeftPanel/ChallengePanel/InfoPanel");
        // A nonzero box ID means the row is a box and a pick request is sent; otherwise the row is
        // treated as a player and challenged.
        int infoID = GetInfoBoxID(index);
        Debug.Log("infoID:" + infoID);
        if(infoID == 0)
        {
            infoID = GetInfoPlayerID(index);
            Debug.Log("infoID:" + infoID);
			MainScript.GetAnchor.GetComponent<BattleHandle>().
				m_BattleComeFormType = BattleComeFormType.HUNTING;
            SendHuntingChallenge(infoID);
        }else
        {
            SendHuntingPickBox(infoID);
        } 

        // Highlights SpBg2 only on the tapped row among the active rows.
        for(int i = 0; i < MAX_PLAYER_NUM; ++i)
        {
            Transform heroChild = child.FindChild("PlayerInfo" + i);
            if(heroChild.gameObject.activeSelf)
                heroChild.FindChild("SpBg2").gameObject.SetActive((i == index) ? true : false);
        }

        // The cooldown starts whether a challenge or a pick was sent.
        m_bCanChallenge = false;
    }

    /// <summary>
    /// 通过补位界面索引号获取对应宝箱ID
    /// </summary>
    int GetInfoBoxID(int index)
    {
        // Returns 0 when the index falls outside the box part of the list.
        int nInfoID = 0;
        List<HuntingRefreshPlayer.BoxInfo> boxList = 
			m_GameSocket.m_huntingMessage.m_refreshPlayer.boxList;
        if(index >= 0 && index < boxList.Count)
            nInfoID = boxList[index].nID;
        return nInfoID;
    }

    /// <summary>
    /// 通过补位界面索引号获取对应玩家ID
    /// </summary>
    int GetInfoPlayerID(int index)
    {
        int nPlayerID = 0;
        List<HuntingRefreshPlayer.BoxInfo> boxList = 
			m_GameSocket.m_huntingMessage.m_refreshPlayer.boxList;
        List<HuntingRefreshPlayer.ChallengePlayer> playerList = 
			m_GameSocket.m_huntingMessage.m_refreshPlayer.playerList;
        // Player rows start right after the box rows; indexes outside that range give 0.
        if(index >= boxList.Count && 
			index < boxList.Count + playerList.Count)
        {
            nPlayerID = playerList[index - boxList.Count].nID;
        }
        return nPlayerID;
    }

    /// <summary>
    /// 隐藏/显示补位列表
    /// </summary>
    public void HuntingPlayerShow_Event(int index)
    {
        Debug.Log("HuntingPlayerShow_Event:" + index);
        SetPerfectPos();
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void HuntingGetReward_Event(int index)
    {
        Debug.Log("HuntingGetReward_Event");
        if(m_huntingRewardWnd != null)
        {
            LoadResources.DestoryObject(m_huntingRewardWnd);
            m_huntingRewardWnd = null;
        }
    }

    /// <summary>
    /// 重新设置界面的位置
    /// </summary>
    void SetPerfectPos()
    {
        // Places LeftPanel at the top-left corner and RightPanel at the top-right, using half of
        // the interface's width and height.
        float uiWidth = UIGameMainInterfaceHandle.m_uiWidth;
        float uiHeight = UIGameMainInterfaceHandle.m_uiHeight;

        m_huntingWindow.transform.FindChild("LeftPanel").transform.localPosition = 
			new Vector3(-uiWidth / 2f, uiHeight / 2, 0f);
        m_huntingWindow.transform.FindChild("RightPanel").transform.localPosition = 
			new Vector3(uiWidth / 2f, uiHeight / 2, 0f);

        Transform child = m_huntingWindow.transform.FindChild("LeftPanel/ChallengePanel");
        if(child != null)
        {
            Vector3 pos = child.localPosition;
            // The current flag picks the side and is then flipped: a first call puts
            // ChallengePanel at x 187 and the next puts it at -187.
            float xOffset = (m_bShowPlayer) ? 187 : -187;
            child.localPosition = new Vector3(xOffset, -426f, pos.z);
            m_bShowPlayer = !m_bShowPlayer;

            Transform btnHealth = m_huntingWindow.transform.FindChild("RightPanel/AddHealth");
            if(btnHealth != null)
            {
                btnHealth.localPosition = new Vector3(-60f, -274f, pos.z);
            }

            Transform btnClose = m_huntingWindow.transform.FindChild("RightPanel/CloseBtn");
            if(btnClose != null)
            {
                btnClose.localPosition = new Vector3(-60f, -80f, pos.z);
            }
        }
        Transform rewardPanel = m_huntingWindow.transform.FindChild("RightPanel/RewardPanel");
        if(rewardPanel != null)
        {
            rewardPanel.localPosition = new Vector3(-508f, -36f, rewardPanel.localPosition.z);
        }
    }

    /// <summary>
    /// 刷新玩家
    /// </summary>
    public void HuntingRefresh_Event(int index)
    {
        // Manual refresh uses the same COOL_DOWN_TIME as challenge but has its own flag and timer.
        if(!m_bCanRefresh)
        {
            Debug.Log("Wait...");
            return;
        }
        Debug.Log("HuntingRefresh_Event");
        SendHuntingRefreshPlayer();
        m_bCanRefresh = false;
    }

    /// <summary>
    /// 通知界面进入加血阶段
    /// </summary>
    public void HuntingAddHealth_Event(int index)
    {
        Debug.Log("HuntingAddHealth_Event");
        ShowTipsPanel(ADD_HEALTH_PANEL, true);
    }
    /// <summary>
    /// Confirm sends the add-health request and then hides the prompt; cancel only hides it.
    /// </summary>
    void HuntingComfirmAddHealth_Event()
    {
        SendHuntingAddHealth();
        ShowTipsPanel(ADD_HEALTH_PANEL, false);
    }
    void HuntingCancalAddHealth_Event()
    {
        ShowTipsPanel(ADD_HEALTH_PANEL, false);
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void HuntingReborn_Event(int index)
    {
        SendHuntingReborn();
        ShowTipsPanel(DEAD_TIPS_PANEL, false);
    }

    /// <summary>
    /// 确认退出狩猎战场
    /// </summary>
    public void HuntingExitTrue_Event(int index)
    {
        // Destroys the main window and asks Unity to unload assets that are no longer referenced.
        if(m_huntingWindow != null)
        {
            Destroy(m_huntingWindow);
            m_huntingWindow = null;
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }

		MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = 
			BattleComeFormType.NONE;
		m_readyTime = -1;
        // Clears the cached hunting data, turns off every timer flag and sets m_bExited, which
        // stops Update.
        m_GameSocket.m_huntingMessage.Clear();
        m_bCanRefresh = true;
        m_bCanChallenge = true;
        m_bAutoRefresh = false;
        m_bAutoReborn = false;
        m_bExited = true;
        m_bCanCollect = false;
        m_collectTime = 0f;
        if(m_collectWnd != null)
        {
            LoadResources.DestoryObject(m_collectWnd);
            m_collectWnd = null;
        }
        // Index 0 comes from the confirm button and tells the server; ReceiveData passes 1 when
        // the server ended the hunt, so no exit packet is sent then.
        if(index == 0)
            SendHuntingExit();
    }

    /// <summary>
    /// 取消退出狩猎战场
    /// </summary>
    public void HuntingExitFalse_Event(int index)
    {
        ShowTipsPanel(EXIT_TIPS_PANEL, false);
    }

    /// <summary>
    /// 获得黑白令
    /// </summary>
    public void HuntingBWShop_Event(int index)
    {
        // Acts only when the NPC table contains the shop ID: it hides the tips, starts pathfinding
        // to that NPC, closes the tips window and shows a prompt.
        if(MainScript.GetDataBase.npc.ContainsKey(BW_SHOP_ID))
        {
            HuntingTipsClose_Event(0);
            MainScript.GetAnchor.GetComponent<UITask>().FindNpc(BW_SHOP_ID);
            HuntingItemClose_Event(0);
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
				ShowFloatingTipWindow("寻路到黑白令商人", 
					new Vector3(0f,0f,-0.1f));
        }
    }

    /// <summary>
    /// 显示狩猎提示
    /// </summary>
    public void ShowHuntingTips()
    {
        // Created once and registered as the current open UI; HuntingItemClose_Event destroys it.
        if(m_huntingTipsWnd == null)
        {
            m_huntingTipsWnd = LoadResources.GetResourceObject(
				"Windows/HuntingPanel/HuntingTips", 
				MainScript.GetAnchor.transform);
            m_huntingTipsWnd.transform.localPosition = Vector3.zero;
            MainScript.SetCurOpenUI(m_huntingTipsWnd);
        }
    }

    /// <summary>
    /// 关闭狩猎提示
    /// </summary>
    public void HuntingItemClose_Event(int index)
    {
        if(m_huntingTipsWnd != null)
        {
            Destroy(m_huntingTipsWnd);
            m_huntingTipsWnd = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    /// <summary>
    /// 选中了某个条目
    /// </summary>
    public void HuntingItem_Event(int index)
    {
        // Only indexes 0 to 2 are valid, matching the children ItemTips1 to ItemTips3.
        if(index < 0 || index > 2 || m_huntingTipsWnd == null)
            return;

        for(int i = 0; i < 3; ++i)
        {
            Transform child = m_huntingTipsWnd.transform.FindChild("ItemTips" + (i + 1));
            if(child == null)
                continue;
            // The selected tip moves to the centre and the rest are parked at x -3000.
            if(i == index)
            {
                child.localPosition = new Vector3(0f, 0f, -5f);
            }else
            {
                child.localPosition = new Vector3(-3000f, 0f, -5f);
            }
        }
    }

    /// <summary>
    /// 关闭狩猎提示
    /// </summary>
    public void HuntingTipsClose_Event(int index)
    {
        if(m_huntingTipsWnd == null)
            return;

        // Parks all three tips off screen but keeps the tips window.
        for(int i = 0; i < 3; ++i)
        {
            Transform child = m_huntingTipsWnd.transform.FindChild("ItemTips" + (i + 1));
            if(child == null)
                continue;
            child.localPosition = new Vector3(-3000f, 0f, -5f);
        }
    }

    /// <summary>
    /// 进入狩猎场
    /// </summary>
    public void HuntingEnter_Event(int index)
    {
        Debug.Log("join the hunting");
        // Sends the enter request and then closes the tips window; the hunt panel itself opens
        // later from Update.
        SendHuntingEnter();
        HuntingItemClose_Event(index);
    }

    /// <summary>
    /// 发送进入狩猎场
    /// </summary>
    public void SendHuntingEnter()
    {
        // Writes a header with a length from GetByteLenght, the hunting pack type and the
        // sub-type, then EndWrite closes the packet before Send. The argument is 0 for packets
        // with no body, as here, and 1 where one int follows.
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(0), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.ENTER);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 挑战玩家
    /// </summary>
    void SendHuntingChallenge(int targetPlayerID)
    {
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(1), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.CHALLENGE);
        // Target player ID as one int, matching GetByteLenght(1).
        m_GameSocket.m_SendCache.WriteInt(targetPlayerID);                      
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 采集宝箱
    /// </summary>
    void SendHuntingPickBox(int boxID)
    {
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(1), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.PICK_BOX);
        // Box ID as the single int body.
        m_GameSocket.m_SendCache.WriteInt(boxID);                      
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 发送加血
    /// </summary>
    void SendHuntingAddHealth()
    {
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(0), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.ADD_HEALTH);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 退出狩猎场
    /// </summary>
    void SendHuntingExit()
    {
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(0), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.EXIT);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    public void SendHuntingBattleEnd()
    {
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(0), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.BATTLE_END);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 复活
    /// </summary>
    void SendHuntingReborn()
    {
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(0), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.REBORN);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 刷新玩家
    /// </summary>
    void SendHuntingRefreshPlayer()
    {
        m_GameSocket.m_SendCache.BeginWrite(
			m_GameSocket.GetByteLenght(0), 
			(int)PackType.PACK_HUNTING, 
			(int)HuntingPackType.REFRESH_PLAYER);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 接收服务器消息
    /// </summary>
    public void ReceiveData(ReceiveState state)
    {
        // Dispatches each hunting packet state to its handler; states not listed are ignored.
        switch(state)
        {
		case ReceiveState.HuntingReady:
			UpdateReady();
			break;
        case ReceiveState.HuntingEnter:
            UpdateHuntingEnter();
            break;
        case ReceiveState.HuntingRefreshPeople:
            UpdateRefreshPeople();
            break;
        case ReceiveState.HuntingRefreshTime:
            UpdateRefreshTime();
            break;
        case ReceiveState.HuntingCollect:
            UpdateCollect();
            break;
        case ReceiveState.HuntingRefreshReward:
            UpdateRefreshReward();
            break;
        case ReceiveState.HuntingRefreshPlayer:
            UpdatePlayerInfo();
            break;
        case ReceiveState.HuntingEnd:
            // Hunt end first tears down the hunt panel and state without sending an exit packet,
            // then opens the reward window from the end node.
            HuntingExitTrue_Event(1);
            ShowHuntingReward();
            break;
        case ReceiveState.HuntingDeadTips:
            UpdateReborn();
            break;
        case ReceiveState.HuntingChallenge:
            UpdateChallengePlayer();
            break;
        case ReceiveState.HuntingPickBox:
            UpdatePickBox();
            break;
        case ReceiveState.HuntingAddHealth:
            UpdateAddHealth();
            break;
        }
    }
}
