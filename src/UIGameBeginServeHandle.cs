/*
 * Drives the opening-server reward window and a separate spending-activity window. It sends
 * request packets through the shared GameSocket, and its ReceiveData and ReceiveFestivalData entry
 * points react to replies by redrawing panels from the socket's cached message objects and the
 * DataBase templates. OpenBeginWindow builds two dictionaries keyed by button ID (1, 5, 6 and 7 to
 * 13) that tie each left button to its right panel; Begin_LeftBtn_Event then swaps the visible
 * panel, and UpdateRightInfo picks the matching refresh method. ActiveState turns each button's
 * message index into a reward state: 1 makes the button pulse and is counted on the main-screen
 * badge, and 2 hides a fixed-activity button. The main-screen entry button is configured only
 * after both the opening summary and the ranking list have arrived, tracked by two flags that a
 * polling coroutine waits on.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Assets.Script.Lib.Log;
using UnityEngine;

public class UIGameBeginServeHandle : MonoBehaviour
{
    /// <summary>
    /// Shared logger for this class; Debug-level lines trace the start button, reward requests and
    /// item clicks.
    /// </summary>
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameBeginServeHandle));

    private const string BTN_SPRITE_SEL = "btnl_01";//左侧按钮选中背景
    private const string BTN_SPRITE_UNSEL = "btnl_02";//左侧按钮未选中背景
    private const string BTN_SPRITE_CHARGE = "btn_recharge";//充值按钮背景
    private const string BTN_SPRITE_REC_ON = "new_btn_rec1";//橙色领取按钮背景
    private const string BTN_SPRITE_REC_OFF = "new_btn_rec2";//灰色领取按钮背景
    private const string BTN_SPRITE_LIST_ON = "list_pt";//长条背景-可领
    private const string BTN_SPRITE_LIST_OFF = "list_bg";//长条背景-其他
    private const string NUM_PREFIX = "noround_0";
    private const string PANEL_STYLE = "PanelStyle";
    /// <summary>
    /// Reward item strings no longer than this many characters are treated as empty by
    /// GetRewardItemInfo and left out of the slot list.
    /// </summary>
    private const int NULL_ITEM_LEN = 6;            //空道具串长度
    /// <summary>
    /// Sizes the left-button and right-panel arrays and bounds the loops in FirstOKBtn and
    /// CanGetRewardCount; OpenBeginWindow writes one slot per ITEM_NAME entry, so ITEM_NAME,
    /// BTN_INDEX and MESSAGE_INDEX must not be longer than this.
    /// </summary>
    private const int MAX_BTN_NUM = 10;             //最大按钮个数（左侧按钮个数，同时也是右侧面板个数）
    private const int MAX_LOGIN_NUM = 7;            //累计登录最大项数
    private const int MAX_ITEM_NUM = 6;             //最大道具个数
    /// <summary>
    /// Login day i (1 to 7) reads the DataBase.begin template with ID i + 10, so day 1 is template
    /// 11 and day 7 is template 17.
    /// </summary>
    private const int LOGIN_START_ID = 11;          //累计登录开始ID
    private const int ACTIVE_START_ID = 18;          //活动开始ID
    private const int ACTIVE_NUM = 8;               //消费活动数量
    /// <summary>
    /// Number of CHARGE_ARR entries that UpdateChargeGoldLabel and SetChargeMovePos walk.
    /// </summary>
    private const int CHARGE_NUM = 10;              //屠龙之路数量
    /// <summary>
    /// Caps GetNumArr at five digits; its result array has exactly this many slots.
    /// </summary>
    private const int MAX_GOLD_NUM = 5;             //最大消耗元宝位数
    public GameSocket m_GameSocket = null;          //Socket连接对象
    public DataBase m_DataBase = null;              //数据库对象
    GameObject m_beginWindow = null;                //创角果开服活动窗口
    GameObject m_activeWindow = null;               //消费活动窗口
    GameObject m_inviteRewardWindow = null;         //邀请奖励信息窗口
    Transform m_leftPanel = null;                   //左侧面板
    Transform m_rightPanel = null;                  //右侧面板
    /// <summary>
    /// Filled by OpenBeginWindow in ITEM_NAME order, so slot i holds the button for BTN_INDEX[i];
    /// slots 3 to 9 are the seven ranking days.
    /// </summary>
    Transform[] m_leftPanelBtns = new Transform[MAX_BTN_NUM];           //左侧按钮数组
    /// <summary>
    /// Right panels in the same order as m_leftPanelBtns; InitRankingList reads slots 3 to 9 as
    /// ranking days 1 to 7.
    /// </summary>
    Transform[] m_rightPanelPanels = new Transform[MAX_BTN_NUM];        //右侧面板数组
    Transform m_preLeftInfo = null;                 //上一个左侧选中者
    /// <summary>
    /// The right panel now shown. Begin_LeftBtn_Event compares against it to skip redundant
    /// refreshes and parks it off-screen when another panel is chosen.
    /// </summary>
    Transform m_preRightInfo = null;                //上一个右侧对应者
    /// <summary>
    /// Reset to false by Update once the window object has been destroyed.
    /// </summary>
    public bool m_isBeginOpen = false;              //创角果开服活动窗口打开标志
    public bool m_isActiveOpen = false;             //消费活动窗口打开标志

    public short m_costRewardID = 0;            //消费领取奖励的ID
    public short m_chargeRewardID;              //充值按钮对应的ID
    public short m_activeID;                    //活动ID(此处是开服式样ID)
    /// <summary>
    /// Set by UpdateRankingReword to the ranking day (button ID minus 6) whose panel was last
    /// refreshed.
    /// </summary>
    public int m_rankingActivityID;             //排行榜活动ID

    /// <summary>
    /// Name stems for the left buttons and right panels: slot i's button is found as BTN_INDEX[i] +
    /// ITEM_NAME[i] + "Btn" and its panel as ITEM_NAME[i] + "Panel", so slot 1 gives "5LevelupBtn"
    /// and "LevelupPanel".
    /// </summary>
    private string[] ITEM_NAME = { "TotalLogin", "Levelup", "Skill" ,"RankingOne","RankingTwo","RankingThree","RankingFour","RankingFive","RankingSix","RankingSeven"};
    private string[] ACTIVE_NAME = { "", "累计充值", "单笔充值", "累计消费" };
    /// <summary>
    /// Button ID that OpenBeginWindow selects first; set from FirstOKBtn on each opening.
    /// </summary>
    private int m_startIndex = 1;
    /// <summary>
    /// Button IDs in ITEM_NAME order. These are the dictionary keys used throughout and the values
    /// Begin_LeftBtn_Event and UpdateRightInfo receive.
    /// </summary>
    private int[] BTN_INDEX = { 1, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
    /// <summary>
    /// Parallel to BTN_INDEX: the index ActiveState reads for the same slot. Button 1 (total login)
    /// maps to entry 4 of beginInfoList, button 5 to entry 1, button 6 to entry 2, and ranking
    /// buttons 7 to 13 keep their own number, which ActiveState routes to RankingRewardGetResult.
    /// </summary>
    private int[] MESSAGE_INDEX = { 4, 1, 2, 7, 8, 9, 10, 11, 12, 13 };
    /// <summary>
    /// Button ID to left button and button ID to right panel; cleared and rebuilt on every
    /// OpenBeginWindow and read through GetInfoByIndex.
    /// </summary>
    private Dictionary<int, Transform> m_leftBtnDic = new Dictionary<int, Transform>();
    private Dictionary<int, Transform> m_rightPanelDic = new Dictionary<int, Transform>();

    /// <summary>
    /// DataBase.begin template IDs for the total-charge tiers in ascending order; the last entry
    /// supplies the fallback target once every tier has been passed.
    /// </summary>
    private int[] CHARGE_ARR = { 4, 5, 6, 7, 8, 9, 10, 27, 28, 29 };

    private bool onlyFindOneCount = false;
    private bool showBuyHeroRoadTip = true;
    private bool isFirstOpen = true;                    //分享界面是否第一次打开
    public bool isFirstOpenRankingList = false;    //排名榜是否第一次打开
    /// <summary>
    /// Ranking days (1 to 7) whose left buttons should be visible. UpdateRanking rebuilds it and
    /// GetRewardUpdateRanking removes a day after a successful claim; only its keys are read in
    /// this class.
    /// </summary>
    private Dictionary<int, string> needShowRankingBtn = new Dictionary<int, string>() { };
    /// <summary>
    /// Button names for ranking days 1 to 7, indexed by day minus 1; stored as the values of
    /// needShowRankingBtn.
    /// </summary>
    string[] allRankingBtn = { "7RankingOneDayBtn", "8RankingTwoDayBtn", "9RankingThreeDayBtn" ,"10RankingFourDayBtn","11RankingFiveDayBtn","12RankingSixDayBtn","13RankingSevenDayBtn"};
    /// <summary>
    /// Button ID (7 to 13) of the last ranking claim request, kept so GetRewardUpdateRanking can
    /// find the panel when the reply arrives.
    /// </summary>
    int getRewardIndex = 0;   //获取奖励的按钮Index

    /// <summary>
    /// Set in Start, so instance is null until this component has started.
    /// </summary>
    private static UIGameBeginServeHandle _instance = null;
    public static UIGameBeginServeHandle instance
    {
        get{ return _instance; }
    }

    private bool isFirstRankingList = false;

    /// <summary>
    /// Set once the opening-activity summary has arrived; together with isRankingListStart it
    /// releases StartReceiveMessage. Neither flag is cleared in this class, so after both have
    /// arrived later waits finish at once.
    /// </summary>
    private bool isBeginSeverStart = false;
    private bool isRankingListStart = false;
    /// <summary>
    /// Result of IsOverStartServer cached by StartReceiveMessage and read by ShowMainUI to show or
    /// hide the main-screen button.
    /// </summary>
    private bool isOverStartServer = false;

    /// <summary>
    /// Guard used by ReceiveMessage so it starts at most one StartReceiveMessage at a time;
    /// SetMainUIShow clears it when done.
    /// </summary>
    bool isReceiveMessage = false;
    public int waitTime;
    public bool isReceiveRewardCount = false;
    public bool isReceiveBeginCount = false;

    /// <summary>
    /// Caches the socket and database from MainScript and registers the singleton before sending
    /// the three startup requests, since SendButton_ShowOrNot writes through m_GameSocket.
    /// </summary>
    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;

        _instance = this;

        SendButton_ShowOrNot();
    }

    /// <summary>
    /// Keeps the open flags in step with the windows: a destroyed window compares equal to null in
    /// Unity, so the flag follows on the next frame even if the reference was not cleared.
    /// </summary>
    void Update()
    {
        if (m_beginWindow == null)
        {
            m_isBeginOpen = false;
        }

        if (m_activeWindow == null)
        {
            m_isActiveOpen = false;
        }
    }

    //新开服活动窗口--打开窗口
    public void OpenBeginWindow()
    {
        // Chosen before the window check so the start button reflects the latest states; with
        // every reward claimed it falls back to button 1.
        m_startIndex = FirstOKBtn();
        log.Debug("start index:" + m_startIndex);
        // Without a loaded window there is nothing to bind; SendGetBeginInfo loads it before
        // requesting the data whose arrival calls this method.
        if (m_beginWindow != null)
        {
            m_leftPanel = m_beginWindow.transform.FindChild("LeftPanel");
            m_rightPanel = m_beginWindow.transform.FindChild("RightPanel");
            // m_leftBtnDic still holds the previous opening's entries here, since it is cleared
            // and refilled below; on a first opening this lookup returns null.
            m_preLeftInfo = GetInfoByIndex(m_leftPanel, m_startIndex, true);
            // Clearing the current right panel forces the Begin_LeftBtn_Event call at the end to
            // refresh and show the start panel.
            m_preRightInfo = null;
            m_isBeginOpen = true;
            m_leftBtnDic.Clear();
            m_rightPanelDic.Clear();
            for (int i = 0; i < ITEM_NAME.Length; i++)
            {
                m_leftPanelBtns[i] = m_leftPanel.FindChild(BTN_INDEX[i] + ITEM_NAME[i] + "Btn");
                // Every button starts hidden; UpdateLeftChild below re-enables only those with
                // something to show.
                m_leftPanelBtns[i].gameObject.SetActive(false);

                // The ContainsKey checks keep a repeated ID from throwing; BTN_INDEX holds ten
                // distinct IDs, so each slot is added once.
                if (!m_leftBtnDic.ContainsKey(BTN_INDEX[i]))
                {
                    m_leftBtnDic.Add(BTN_INDEX[i], m_leftPanelBtns[i]);
                }

                m_rightPanelPanels[i] = m_rightPanel.FindChild(ITEM_NAME[i] + "Panel");

                if (!m_rightPanelDic.ContainsKey(BTN_INDEX[i]))
                {
                    m_rightPanelDic.Add(BTN_INDEX[i], m_rightPanelPanels[i]);
                }
            }

            // The dictionaries must be complete before these calls. InitRankingList ends in
            // UpdateRanking, which, while a ranking is running, recomputes the visible ranking
            // days and lays out the left column again.
            UpdateLeftChild();
            LoadTotalChargeItem();      //可以放置于MainScript脚本中
            InitRankingList();
            StartCoroutine(LoadHeroRoadItem());   //可以放置于MainScript脚本中
            // Because m_preRightInfo was cleared, Begin_LeftBtn_Event normally redraws this start
            // panel a second time before moving it into view.
            UpdateRightInfo(m_startIndex);
            Begin_LeftBtn_Event(m_startIndex);
        }
    }

    //开服活动--更新左侧按钮区域
    private void UpdateLeftInfo(int index)
    {
        // Highlights the left button whose ID is index and resets every other visible button, then
        // refreshes the pulse effect; hidden buttons are skipped, and an ID with no button leaves
        // every visible button unselected.
        Transform tLeftPanel = null;
        m_leftBtnDic.TryGetValue(index, out tLeftPanel);
        for (int i = 0; i < m_leftPanel.childCount; i++)
        {
            Transform child = m_leftPanel.GetChild(i);
            if (child != null && child.gameObject.activeSelf)
            {
                UISprite selBtn = child.FindChild("Btn").GetComponent<UISprite>();
                UILabel label = child.FindChild("Panel/Label").GetComponent<UILabel>();
                // All labels share one color; selection is shown only through the background
                // sprite.
                label.color = GameColor.BTN_YELLOW;
                if (child == tLeftPanel)
                {
                    selBtn.spriteName = BTN_SPRITE_SEL;
                }
                else
                {
                    selBtn.spriteName = BTN_SPRITE_UNSEL;
                }
            }
        }
        updateLeftEffect();
    }

    //开服活动--更新左侧按钮背景颜色及使能
    private void UpdateLeftChild()
    {
        // Does nothing before OpenBeginWindow has found the left panel.
        if (m_leftPanel == null)
        {
            return;
        }
        int validCount = 0;
        // The loop runs over the panel's child count but reads m_leftPanelBtns and BTN_INDEX by
        // the same i, so the left panel must not have more children than MAX_BTN_NUM.
        int childCount = m_leftPanel.childCount;
        int rankingStartIndex = 1;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = m_leftPanelBtns[i];
            int id = BTN_INDEX[i];
            // IDs 1, 5 and 6 are the fixed activities and follow their reward state; 7 to 13 are
            // ranking days and follow needShowRankingBtn.
            if (id < 7)
            {
                if (ActiveState(MESSAGE_INDEX[i]) != 2)     //有未奖励或已奖励则显示
                {
                    child.gameObject.SetActive(true);
                    // Visible buttons are stacked top-down in 125-unit steps from y = 218, so the
                    // first three shown land at 218, 93 and -32 whatever their IDs.
                    child.localPosition = new Vector3(-380, 218 - validCount * 125, -2);
                    validCount++;
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else
            {
                if (needShowRankingBtn.Count <= 0)
                {
                    child.gameObject.SetActive(false);
                    continue;
                }
                // A ranking button's ID minus 6 is its day: button 7 is day 1, button 13 is day 7.
                if (needShowRankingBtn.ContainsKey(id - 6))
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(-380, 218 - validCount * 125, -2);
                    validCount++;
                }
                else
                {
                    child.gameObject.SetActive(false);  
                }
            }
        }
        // Re-snaps the scroll view after buttons were shown, hidden and moved.
        m_leftPanel.GetComponent<UIDraggablePanel>().ResetPosition();
    }
    public void Begin_LeftBtn_Share_Event(int id)
    {
        // Only 1 (share) and 2 (invite) are accepted; anything else logs and returns.
        if (id != 1 && id != 2)
        {
            Debug.LogError("传参错误！");
            return;
        }

        // The share and reward content setup runs once per component, on the first call.
        if (isFirstOpen)
        {
            InitShareContent();
            InitRewardWndContent();
            isFirstOpen = false;
        }

        for (int i = 0; i < m_leftPanel.childCount; i++)
        {
            Transform child = m_leftPanel.GetChild(i);
            if (child != null && child.gameObject.activeSelf)
            {
                UISprite selBtn = child.FindChild("Btn").GetComponent<UISprite>();
                selBtn.spriteName = BTN_SPRITE_UNSEL;
            }
        }

        // After every visible button was set unselected, picks "ShareBtn/Btn" or "InviteBtn/Btn"
        // under the left panel to highlight.
        string path = (id == 1 ? "ShareBtn" : "InviteBtn") + "/Btn";
        Debug.LogError(path);
        UISprite selectBtn = m_leftPanel.FindChild(path).GetComponent<UISprite>();
        selectBtn.spriteName = BTN_SPRITE_SEL;

        if (id == 1)
        {
            InitShareContent();
            ShowRightContent(id);
        }
        else if (id == 2)
        {
            Debug.Log("send require inviteCode message!");
        }
    }
    private void SetItemIdForShow(Transform targetTr, int id)
    {
        // Turns a reward slot into a click target: its UIGameButtonMessage is pointed at ItemShow
        // with the given ID. Null transforms and transforms without that component are left alone.
        if (targetTr == null) {
            return;
        }
        UIGameButtonMessage buttonMessage = targetTr.GetComponent<UIGameButtonMessage>();
        if (!buttonMessage) {
            return;
        }
        buttonMessage.functionName = "ItemShow";
        buttonMessage.index = id;
    }
    private void InitShareContent()
    {

    }
    private void InitRewardWndContent()
    {

    }
    private void ShowRightContent(int id)
    {

    }
    private void Update_InvitePanel()
    {
       
    }
    //返回第一个已完成或未领取的按钮ID，全部已领取则返回1
    private int FirstOKBtn()
    {
        // ToBtnIndex(i) returns MESSAGE_INDEX[i], the state index for slot i, and the slot's
        // button ID is returned. If total login is fully claimed (state 2) but the level reward is
        // not, slot 1 wins and button 5 is returned.
        for (int i = 0; i < MAX_BTN_NUM; i++)
        {
            int index = ToBtnIndex(i);
            if (ActiveState(index) != 2)
            {
                return BTN_INDEX[i];
            }

        }
        return 1;
    }
    //开服活动--刷新左侧按钮领取状态
    private void updateLeftEffect()
    {
        int index = 0;
        bool bEffect = false;
        // Walks the same slots as UpdateLeftChild and reads each visible button's state through
        // MESSAGE_INDEX.
        for (int i = 0; i < m_leftPanel.childCount; i++)
        {
            Transform child = m_leftPanelBtns[i];
            if (child != null && child.gameObject.activeSelf)
            {
                Transform tPanel = child.FindChild("Panel");
                index = MESSAGE_INDEX[i];
                int bState = ActiveState(index);
                // Any state other than 1 stops the scale tween and restores the image and label to
                // their base sizes of 70 and 26, so a stopped tween never leaves the button
                // mid-pulse.
                if (bState != 1)
                {
                    tPanel.GetComponent<TweenScale>().enabled = false;//关闭脚本
                    tPanel.FindChild("Image").localScale = new Vector3(70, 70, 1);//缩放
                    tPanel.FindChild("Label").localScale = new Vector3(26, 26, 1);//缩放
                    continue;
                }
                else
                {
                    Debug.Log(child.name + i.ToString() + bState);
                    tPanel.GetComponent<TweenScale>().enabled = true;
                    bEffect = true;
                }
            }
        }
    }
    //开服活动--返回道具状态
    private int ActiveState(int index)
    {
        // Without summary data every index reports 2, so the fixed buttons are hidden and nothing
        // is counted.
        BeginAllInfo beginInfo = m_GameSocket.m_beginMsg.m_beginAllInfo;
        if(beginInfo ==null)
        {
            return 2;
        }

        // Index 5 always reports 0; no entry of MESSAGE_INDEX is 5.
        if (5 == index)
        {
            return 0;
        }
        // Indices 7 to 13 are ranking days and take their state from the ranking data, not from
        // beginInfoList.
        if (index > 6)
        {
            return RankingRewardGetResult(index);
        }
        // Lower indices read beginInfoList directly; MESSAGE_INDEX uses 1, 2 and 4, so the list
        // must hold at least five entries.
        return beginInfo.beginInfoList[index].sState;
    }
    //开服活动--计算按钮ID(活动ID转按钮ID)
    private int ToBtnIndex(int activeID)
    {
        // Out-of-range slots map to 0, which ActiveState reads as beginInfoList[0].
        if (activeID < 0 || activeID > 9)
        {
            return 0;
        }
        return MESSAGE_INDEX[activeID];
    }
    //开服活动--更新右侧区域
    private void UpdateRightInfo(int index)
    {
        // Draws nothing while the summary list is empty; IDs without a branch below only log.
        List<BeginInfo> beginInfoList = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList;
        if (beginInfoList.Count == 0)
        {
            log.Warn("没有开服活动信息！");
            return;
        }
        if (1 == index)
        {
            UpdateTotalLogin();
        }
        else if (5 == index)
        {
            UpdateLevelup();
        }
        else if (6 == index)
        {
            UpdateSkill();
        }
        else if(index >= 7)
        {
            UpdateRankingReword(index);
        }
        log.Warn("update index:" + index);
    }
    //开服活动--更新右侧招式收集界面
    public void UpdateSkill()
    {
        // The skill panel is button 6; its state is beginInfoList[2] and its rewards are template
        // 3 in DataBase.begin.
        Transform tSkillPanel = GetInfoByIndex(m_rightPanel, 6, false);
        Transform tBtn = tSkillPanel.FindChild("Btn");
        BeginInfo skillInfo = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[2];
        // Only state 1 leaves the claim button clickable; every other state greys it out and
        // disables its collider.
        if (skillInfo.sState == 1)
        {
            tBtn.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_ON;
            tBtn.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            tBtn.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_OFF;
            tBtn.GetComponent<BoxCollider>().enabled = false;
        }

        Transform tItemPanel = tSkillPanel.FindChild("ItemPanel");
        string[] strs = GetRewardItemInfo(MainScript.GetDataBase.begin[3]);
        SetRewardItemPanel(tItemPanel, strs, false);

        Transform tInfoPanel = tSkillPanel.FindChild("InfoPanel");
        Transform timeLabel = tInfoPanel.FindChild("Label2");
        int startTime = m_GameSocket.m_beginMsg.m_beginAllInfo.nStartTime;
        // The window closes six days after the server start time: 6 * 24 * 3600 = 518400 seconds
        // later.
        int endTime = startTime + 6 * 24 * 3600;
        SetActivityTimeLabel(timeLabel, startTime, endTime);
        updateLeftEffect();
    }
    //开服活动--更新英雄之路
    public void UpdateHeroRoad()
    {
    }
    //开服活动--刷新充值奖励
    private void LoadTotalChargeItem()
    {
    }
    //花园之路活动--广播道具
    private IEnumerator LoadHeroRoadItem()
    {
        // Ends immediately, so the StartCoroutine call in OpenBeginWindow has no further effect.
        yield break;
    }
    //开服活动--更新累计充值奖励进度条数量
    public void UpdateTotalCharge()
    {
    }
    //开服活动--刷新充值奖励位置
    private void SetChargeMovePos(Transform movePanel)
    {
        // Scrolls the charge list so the current tier is in view; tier IDs below 6 leave the list
        // where it is.
        if (movePanel == null) return;
        BeginInfo chargeInfo = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[3];
        if (chargeInfo.sID < 6) return;
        int index = 0;
        // Finds the tier's position in CHARGE_ARR; an ID not in the array keeps position 0.
        for (int i = 0; i < CHARGE_NUM; i++)
        {
            if (chargeInfo.sID == CHARGE_ARR[i])
            {
                index = i;
                break;
            }
        }
        // Worked case: sID 8 sits at position 4, giving 2; if that tier is not in state 2 it
        // becomes 3, a move of 3 * 134 = 402 units. A tier in state 2 stops one row earlier.
        index = index - 2;
        if (chargeInfo.sState != 2) index++;
        movePanel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, 134 * index, 0));
    }
    //开服活动--更新充值区域显示的数据
    public void UpdateChargeGoldLabel()
    {
        // Nothing to draw while the opening window is closed.
        if (m_beginWindow == null)
        {
            return;
        }

        // Starts from the top tier's target (template 29) so the bar has a goal once every tier
        // has been passed; the lookup requires template 29 to exist.
        int total = m_DataBase.begin[CHARGE_ARR[CHARGE_NUM - 1]].m_nTopup;

        int tChargeNum = m_GameSocket.m_beginMsg.m_beginAllInfo.nTotalCharge;

        // The first tier whose target exceeds the current charge becomes the goal: with targets
        // 100, 500 and 1000 and 300 charged, the bar is 300 / 500 = 0.6 and the label reads
        // 300/500. Templates missing from the database are skipped.
        for (int i = 0; i < CHARGE_NUM; i++)
        {
            int id = CHARGE_ARR[i];
            if (m_DataBase.begin.ContainsKey(id))
            {
                BaseBeginTemplate template = m_DataBase.begin[id];
                if (tChargeNum < template.m_nTopup)
                {
                    total = template.m_nTopup;
                    break;
                }
            }
        }
        Transform charge = m_beginWindow.transform.FindChild("RightPanel/TotalChargePanel");
        if (charge != null)
        {
            Transform GoldInfo = charge.FindChild("GoldInfo");
            if (GoldInfo != null)
            {
                GoldInfo.GetComponent<UISlider>().sliderValue = (float)tChargeNum / (float)total;
            }
            Transform labelGold = charge.FindChild("LabelGold");
            if (labelGold != null)
            {
                labelGold.GetComponent<UILabel>().text = tChargeNum + "/" + total;
            }
        }
    }
    //开服活动--返回数字数组
    private int[] GetNumArr(int num)
    {
        // Unused slots stay -1 so callers can tell missing digits from zeros.
        int[] numArr = { -1, -1, -1, -1, -1 };
        int tNum = num;
        int i = 0;
        // Splits the number into decimal digits, lowest first: 1234 gives {4, 3, 2, 1, -1}. The
        // do-while makes 0 give {0, -1, -1, -1, -1}, and 123456 stops after five digits as {6, 5,
        // 4, 3, 2}, dropping the highest one.
        do
        {
            numArr[i] = tNum % 10;
            tNum /= 10;
            ++i;
        }
        while (tNum != 0 && i != MAX_GOLD_NUM); //循环到高位为0或已达元宝个数(防止大数)
        return numArr;
    }
    //开服活动--更新累计登陆显示
    public void UpdateTotalLogin()
    {
        // beginInfoList[4] carries the login progress: sID is the template ID of the current day
        // and sState its claim state.
        BeginInfo loginInfo = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[4];
        Transform parent = GetInfoByIndex(m_rightPanel, 1, false);
        for (int i = 1; i <= MAX_LOGIN_NUM; i++)
        {
            // Day i maps to template i + 10; days with no template or no InfoPanel{i} child are
            // skipped.
            int beginIndex = i + LOGIN_START_ID - 1;
            if (!MainScript.GetDataBase.begin.ContainsKey(beginIndex))
            {
                continue;
            }
            Debug.Log("InfoPanel" + i);
            Transform InfoPanel = parent.FindChild("InfoPanel" + i);
            if (InfoPanel == null)
            {
                continue;
            }
            string[] strs = GetRewardItemInfo(MainScript.GetDataBase.begin[beginIndex]);
            SetRewardItemPanel(InfoPanel, strs, false);

            // Worked case: with sID 13 and sState 1, days 1 and 2 (templates 11 and 12) show as
            // claimed, day 3 is highlighted and clickable, and days 4 to 7 stay plain and inert.
            if (beginIndex < loginInfo.sID)     //已领取
            {
                parent.FindChild("SpClickReward" + i).gameObject.SetActive(false);
                parent.FindChild("SpRewarded" + i).gameObject.SetActive(true);
                Transform tBg = InfoPanel.FindChild("Bg");
                tBg.GetComponent<UISprite>().spriteName = BTN_SPRITE_LIST_OFF;
                tBg.GetComponent<BoxCollider>().enabled = false;
            }
            else if (beginIndex == loginInfo.sID)
            {
                if (loginInfo.sState == 1)
                {
                    parent.FindChild("SpClickReward" + i).gameObject.SetActive(true);
                    parent.FindChild("SpRewarded" + i).gameObject.SetActive(false);
                    Transform tBg = InfoPanel.FindChild("Bg");
                    tBg.GetComponent<UISprite>().spriteName = BTN_SPRITE_LIST_ON;
                    tBg.GetComponent<BoxCollider>().enabled = true;
                    tBg.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);
                }
                else
                {
                    parent.FindChild("SpClickReward" + i).gameObject.SetActive(false);
                    // A current day that is not claimable shows the claimed mark only in state 2;
                    // any other state shows neither mark.
                    bool isGeting = loginInfo.sState == 2 ? true : false;
                    parent.FindChild("SpRewarded" + i).gameObject.SetActive(isGeting);
                    Transform tBg = InfoPanel.FindChild("Bg");
                    tBg.GetComponent<UISprite>().spriteName = BTN_SPRITE_LIST_OFF;
                    tBg.GetComponent<BoxCollider>().enabled = false;
                }
            }
            else if (beginIndex > loginInfo.sID)      //未达成
            {
                parent.FindChild("SpClickReward" + i).gameObject.SetActive(false);
                parent.FindChild("SpRewarded" + i).gameObject.SetActive(false);
                Transform tBg = InfoPanel.FindChild("Bg");
                tBg.GetComponent<UISprite>().spriteName = BTN_SPRITE_LIST_OFF;
                tBg.GetComponent<BoxCollider>().enabled = false;
            }
        }
        updateLeftEffect();
    }
    //开服活动--更新兑换消费活动结果
    public void exchageActivitionResult()
    {
    }
    //开服活动--更新等级冲级显示
    public void UpdateLevelup()
    {
        // The level panel is button 5; its state comes from beginInfoList[1] and its rewards from
        // template 2, with the same claim-button rule and six-day window as UpdateSkill.
        Transform tLevelPanel = GetInfoByIndex(m_rightPanel, 5, false);
        Transform tBtn = tLevelPanel.FindChild("Btn");
        BeginInfo levelInfo = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[1];
        if (levelInfo.sState == 1)
        {
            tBtn.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_ON;
            tBtn.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            tBtn.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_OFF;
            tBtn.GetComponent<BoxCollider>().enabled = false;
        }

        Transform tInfoPanel = tLevelPanel.FindChild("InfoPanel");
        Transform timeLabel = tInfoPanel.FindChild("Label2");
        int startTime = m_GameSocket.m_beginMsg.m_beginAllInfo.nStartTime;
        int endTime = startTime + 6 * 24 * 3600;
        SetActivityTimeLabel(timeLabel, startTime, endTime);

        string[] strs = GetRewardItemInfo(MainScript.GetDataBase.begin[2]);
        Transform tItemPanel = tLevelPanel.FindChild("ItemPanel");
        SetRewardItemPanel(tItemPanel, strs, false);
        updateLeftEffect();
    }
    //开服活动--设置时间
    private void SetActivityTimeLabel(Transform transTime, int startTime, int endTime)
    {
        // A missing label only logs a warning.
        if (transTime == null)
        {
            log.Warn("活动时间label为空!");
            return;
        }
        UILabel labelTime = transTime.GetComponent<UILabel>();
        string strTime = string.Empty;
        // Both Unix timestamps go through ConversionState.FROM_UNIXTIME and are joined as
        // "start~end" in yyyy.MM.dd HH:mm form.
        DateTime tTime = ConversionState.FROM_UNIXTIME(startTime);
        strTime += tTime.ToString("yyyy.MM.dd HH:mm");
        strTime += "~";
        tTime = ConversionState.FROM_UNIXTIME(endTime);
        strTime += tTime.ToString("yyyy.MM.dd HH:mm");
        labelTime.text = strTime;
    }
    //开服活动--设置物品显示
    private void SetRewardItemPanel(Transform parent, string[] strItem, bool bShowEffect)
    {
        // Fills slots Item1 to Item6 from strItem[0] to strItem[5], so strItem must hold at least
        // six entries, which both GetRewardItemInfo overloads provide. Slots missing from the
        // prefab are skipped.
        for (int i = 1; i <= MAX_ITEM_NUM; i++)
        {
            Transform itemBox = parent.FindChild("Item" + i);
            if (itemBox == null)
            {
                continue;
            }
            // An empty string hides the slot, as does a parse that yields nothing or a first value
            // of 0.
            if (strItem[i - 1].Length == 0)
            {
                itemBox.gameObject.SetActive(false);
            }
            else
            {
                // Each string has the form [value，code]; after parsing, itemID[0] is an amount or
                // an ID and itemID[1] is either a negative currency code or a count.
                int[] itemID = ConversionState.StringToConIntGround(strItem[i - 1]);
                if (itemID.Length == 0 || (itemID.Length > 0 && itemID[0] == 0))
                {
                    itemBox.gameObject.SetActive(false);
                }
                else
                {
                    string iconName = string.Empty;

                    //金币
                    if (itemID[1] == -1)
                    {
                        // Code -1 shows the full amount, while -2 and -3 below show whole
                        // ten-thousands: 50000 becomes "5W" and 15000 becomes "1W" by integer
                        // division. All three set the click index to 0, which ItemShow ignores.
                        itemBox.GetComponentInChildren<UISprite>().spriteName = "icn_gold";
                        itemBox.GetComponentInChildren<UILabel>().text = itemID[0].ToString();
                        if (itemBox.GetComponent<UIGameButtonMessage>() != null)
                        {
                            itemBox.GetComponent<UIGameButtonMessage>().index = 0;
                        }
                    }
                    //铜钱
                    else if (itemID[1] == -2)
                    {
                        itemBox.GetComponentInChildren<UISprite>().spriteName = "icon_mon";
                        itemBox.GetComponentInChildren<UILabel>().text = itemID[0] / 10000 + "W";
                        if (itemBox.GetComponent<UIGameButtonMessage>() != null)
                        {
                            itemBox.GetComponent<UIGameButtonMessage>().index = 0;
                        }
                    }
                    //修为
                    else if (itemID[1] == -3)
                    {
                        itemBox.GetComponentInChildren<UISprite>().spriteName = "icon_exp";
                        itemBox.GetComponentInChildren<UILabel>().text = itemID[0] / 10000 + "W";
                        if (itemBox.GetComponent<UIGameButtonMessage>() != null)
                        {
                            itemBox.GetComponent<UIGameButtonMessage>().index = 0;
                        }
                    }
                    else if (itemID[1] == -8)    //英雄
                    {
                        // Partner rewards show one of two partner icons and store -2 or -1 as the
                        // click index, matching the two fixed partner tips in ItemShow.
                        string iconPartner = itemID[0] == 1070005 ? "icn_partner_01" : "icn_partner_02";
                        itemBox.GetComponentInChildren<UISprite>().spriteName = iconPartner;
                        itemBox.GetComponentInChildren<UILabel>().text = "";
                        if (itemBox.GetComponent<UIGameButtonMessage>() != null)
                        {
                            itemBox.GetComponent<UIGameButtonMessage>().index = itemID[0] == 1070005 ? -2 : -1;
                        }
                    }
                    else
                    {
                        // Ordinary items: itemID[0] is the item ID and itemID[1] the count. An ID
                        // missing from DataBase.item leaves the icon name empty and the click
                        // index unchanged; a count of 1 shows no number.
                        if (MainScript.GetDataBase.item.ContainsKey(itemID[0]))
                        {
                            iconName = MainScript.GetDataBase.item[itemID[0]].m_strIcon;
                            if (itemBox.GetComponent<UIGameButtonMessage>() != null)
                            {
                                itemBox.GetComponent<UIGameButtonMessage>().index = itemID[0];
                            }
                        }
                        itemBox.GetComponentInChildren<UISprite>().spriteName = iconName;
                        string strNum = itemID[1] == 1 ? "" : itemID[1].ToString();
                        itemBox.GetComponentInChildren<UILabel>().text = strNum;
                    }
                    // ShowEffect skips slots that already carry the effect, so repeated refreshes
                    // add at most one copy.
                    if (bShowEffect)
                    {
                        ShowEffect(itemBox);
                    }
                }
            }
        }
    }
    //根据奖励ID，获取带ID的道具串数组
    private string[] GetRewardItemInfo(BaseBeginTemplate tpBegin)
    {
        // Nine slots cover the most this can produce (three currencies, five items and one
        // partner), so the index never overruns. Entries are packed from the front, unused ones
        // stay empty, and SetRewardItemPanel shows only the first six.
        string[] strs = {  string.Empty, string.Empty, string.Empty,
                            string.Empty, string.Empty, string.Empty,
                            string.Empty, string.Empty, string.Empty };
        int i = 0;
        if (tpBegin.m_nGold != 0)       //元宝
        {
            // Built entries use the same [value，code] form as the stored item strings, with codes
            // -1, -2 and -3 for the three currency fields and -8 for a partner.
            strs[i++] = "[" + tpBegin.m_nGold + "，-1]";
        }
        if (tpBegin.m_nSilver != 0)     //铜钱
        {
            strs[i++] = "[" + tpBegin.m_nSilver + "，-2]";
        }
        if (tpBegin.m_nExp != 0)        //修为
        {
            strs[i++] = "[" + tpBegin.m_nExp + "，-3]";
        }
        if (tpBegin.m_strItem1.Length > NULL_ITEM_LEN)
        {
            strs[i++] = tpBegin.m_strItem1;
        }
        if (tpBegin.m_strItem2.Length > NULL_ITEM_LEN)
        {
            strs[i++] = tpBegin.m_strItem2;
        }
        if (tpBegin.m_strItem3.Length > NULL_ITEM_LEN)
        {
            strs[i++] = tpBegin.m_strItem3;
        }
        if (tpBegin.m_strItem4.Length > NULL_ITEM_LEN)
        {
            strs[i++] = tpBegin.m_strItem4;
        }
        if (tpBegin.m_strItem5.Length > NULL_ITEM_LEN)
        {
            strs[i++] = tpBegin.m_strItem5;
        }
        if (tpBegin.m_nPartnerID != 0)
        {
            strs[i++] = "[" + tpBegin.m_nPartnerID.ToString() + "，-8]";
        }
        return strs;
    }

    private string[] GetRewardItemInfo(ActiveReward reward)
    {
        // Six slots match MAX_ITEM_NUM. The six currency fields each take a slot when non-zero, in
        // fixed order with codes -1 to -6, and items fill what remains; null items and items past
        // the sixth slot are dropped.
        string[] strs = {  string.Empty, string.Empty, string.Empty,
                            string.Empty, string.Empty, string.Empty };
        int i = 0;
        if (reward.nGold != 0)       //元宝
        {
            strs[i++] = "[" + reward.nGold + "，-1]";
        }
        if (reward.nSilver != 0)     //铜钱
        {
            strs[i++] = "[" + reward.nSilver + "，-2]";
        }
        if (reward.nXiuwei != 0)        //修为
        {
            strs[i++] = "[" + reward.nXiuwei + "，-3]";
        }
        if (reward.nLilian != 0)    //历练
        {
            strs[i++] = "[" + reward.nLilian + "，-4]";
        }
        if (reward.sBW != 0)    //成就点
        {
            strs[i++] = "[" + reward.sBW + "，-5]";
        }
        if (reward.sJH != 0)    //军衔积分
        {
            strs[i++] = "[" + reward.sJH + "，-6]";
        }
        // With gold and silver set and five items, the result holds two currency entries and the
        // first four items.
        for (int a = 0; a < reward.items.Count; ++a)
        {
            ActiveItem item = reward.items[a];
            if (i < MAX_ITEM_NUM && item != null)
            {
                strs[i++] = "[" + item.nID + "，" + item.sNum + "]";
            }
        }
        return strs;
    }
    //开服活动--获取右侧指定区域
    private Transform GetInfoByIndex(Transform parent, int index, bool bLeft)
    {
        // parent is only null-checked; the lookup goes through the dictionaries built by
        // OpenBeginWindow, so a null parent, a negative index or an unknown ID all return null.
        Transform tInfo = null;
        if (parent == null || index < 0)
        {
            return tInfo;
        }
        if (bLeft)
        {
            m_leftBtnDic.TryGetValue(index, out tInfo);
        }
        else
        {
            m_rightPanelDic.TryGetValue(index, out tInfo);
        }
        return tInfo;
    }
    //开服活动--关闭按钮点击回调(index未使用)
    public void Begin_CloseWnd_Event(int index)
    {
        // Destroys the window, then re-sends the three startup requests and restarts
        // StartReceiveMessage so the main-screen button and badge are recomputed.
        if (m_beginWindow)
        {
            DestroyObject(m_beginWindow);
            m_beginWindow = null;
        }
        SendButton_ShowOrNot();

        StartCoroutine(StartReceiveMessage());

        // 动态回收资源
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
    }
    //开服活动--左侧按钮点击回调
    public void Begin_LeftBtn_Event(int index)
    {
        // Clicking the button already shown does nothing. Otherwise the left highlight and right
        // content are refreshed first, then the old panel is parked at x = 3000 and the new one
        // placed at the origin, both at the new panel's depth.
        Transform tRightPanel = GetInfoByIndex(m_rightPanel, index, false);
        if (m_preRightInfo != tRightPanel)
        {
            UpdateLeftInfo(index);
            UpdateRightInfo(index);
            m_preLeftInfo = GetInfoByIndex(m_leftPanel, index, true);
            if (m_preRightInfo != null)
            {
                //重置上一个面板位置
                m_preRightInfo.localPosition = new Vector3(3000, 0, tRightPanel.localPosition.z);
            }
            tRightPanel.localPosition = new Vector3(0, 0, tRightPanel.localPosition.z);
            m_preRightInfo = tRightPanel;
        }
    }
    //冲级奖励按钮点击回调
    public void Begin_RewardLevelup_Event(int index)
    {
        log.Debug("冲级奖励index:" + index);
        // The index argument is only logged. No fields are written between BeginWrite and
        // EndWrite; the second code (2 here, 3 for the skill reward, 5 for the login reward)
        // selects what is claimed.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 40, 2);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //收集奖励按钮点击回调
    public void Begin_RewardSkill_Event(int index)
    {
        log.Debug("招式收集index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 40, 3);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //登陆奖励按钮点击回调
    public void Begin_RewardLogin_Event(int index)
    {
        log.Debug("累计登录index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 40, 5);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //开服活动--发送请求开服活动总信息协议
    public void SendGetBeginInfo()
    {
        // Loads the window prefab under the UI anchor the first time and registers it as the
        // current UI; later calls only repeat the request. The window is bound only when
        // ReceiveData handles BeginAllInfo and calls OpenBeginWindow.
        if (m_beginWindow == null)
        {
            m_beginWindow = LoadResources.GetResourceObject("Windows/BeginPanel/BeginPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_beginWindow);
            //发送请求开服活动信息协议
            questBeginInfo();
        }
        else
        {
            log.Debug("发送获取开服活动信息state:");
            questBeginInfo();
        }
    }
    //开服活动--发送请求开服活动详细信息协议
    public void questBeginInfo()
    {
        // Also sent at start-up and on every close of the opening window through
        // SendButton_ShowOrNot.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 40, 0);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //开服活动--在parent下添加特效
    public void ShowEffect(Transform parent)
    {
        string effectName = "effect_40063";
        // Unity names instances "<prefab>(Clone)", so the Contains check finds an effect this
        // method added earlier and returns without adding another.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child == null)
            {
                continue;
            }
            if (child.name.Contains(effectName))
            {
                return;
            }
        }

        // Layer 8 is set on the effect's direct children only, not on its root or deeper
        // descendants.
        int layer = 8;
        GameObject effectObj = Resources.Load("Effects/" + effectName) as GameObject;
        if (effectObj != null)
        {
            GameObject effect = Instantiate(effectObj) as GameObject;
            for (int i = 0; i < effect.transform.childCount; i++)
            {
                effect.transform.GetChild(i).gameObject.layer = layer;
            }
            effect.transform.parent = parent;
            effect.transform.localPosition = new Vector3(0, 0, -2);
            effect.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    //开服活动--物品点击回调
    public void ItemShow(int id)
    {
        log.Debug("道具id为  ： " + id);
        // 0 marks currency slots and is ignored.
        if (id == 0)
        {
            return;
        }
        // -1 and -2 are the two partner rewards set by SetRewardItemPanel; their tips use fixed
        // text, with three stars for -1 and two for -2.
        if (id == -1)       //英雄
        {
            string heroName = "[fb95ff]东方教主";
            string spriteName = "icn_partner_02";
            string description = "[-]伙伴星级：\n[-]伙伴技能：[ffe600]伤害+晕眩\n[-]伙伴介绍：[ffe600]日月神教教主，武功盖世！";
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(heroName, spriteName, description);
            GameObject tipWindow = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            tipWindow.transform.FindChild("Stars/star1").gameObject.SetActive(true);
            tipWindow.transform.FindChild("Stars/star2").gameObject.SetActive(true);
            tipWindow.transform.FindChild("Stars/star3").gameObject.SetActive(true);
        }
        else if (id == -2) //英雄
        {
            string heroName = "[00dfff]周芷偌";
            string spriteName = "icn_partner_01";
            string description = "[-]伙伴星级：\n[-]伙伴技能：[ffe600]伤害+吸血\n[-]伙伴介绍：[ffe600]本性善良，冰雪聪明！";
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(heroName, spriteName, description);
            GameObject tipWindow = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            tipWindow.transform.FindChild("Stars/star1").gameObject.SetActive(true);
            tipWindow.transform.FindChild("Stars/star2").gameObject.SetActive(true);
            tipWindow.transform.FindChild("Stars/star3").gameObject.SetActive(false);
        }
        else     //道具
        {
            // Any other ID is read from DataBase.item, so it must exist there.
            string itemName = m_DataBase.item[id].m_strName;
            string spriteName = m_DataBase.item[id].m_strIcon;
            int tempSale = m_DataBase.item[id].m_nSalep;

            string valueStr = string.Empty;
            // A sale price of 0 is shown as not sellable instead of a price.
            if (tempSale == 0)
            {
                valueStr = "[ff3232]不可出售";
            }
            else
            {
                valueStr = "[-]出售价格：[ffe600]" + tempSale;
            }

            string description = "[-]使用等级：[ffe600]" + m_DataBase.item[id].m_nUseLv
                    + "\n[-]道具效果：[-]" + m_DataBase.item[id].m_strTips1
                    + "\n[-]道具获得：[-]" + m_DataBase.item[id].m_strTips2
                    + "\n" + valueStr;

            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(itemName, spriteName, description);
            GameObject tipWindow = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            tipWindow.transform.FindChild("Stars/star1").gameObject.SetActive(false);
            tipWindow.transform.FindChild("Stars/star2").gameObject.SetActive(false);
            tipWindow.transform.FindChild("Stars/star3").gameObject.SetActive(false);
        }
    }

    //消费活动--计算可领取的奖励索引
    private int CalcRewardIndex(ActiveInfo info)
    {
        //防空：若有可领的则返回其索引，否则返回0
        int rewardIndex = 0;
        // Returns the first reward in state 0 (claimable); a null info, no claimable reward and a
        // claimable first reward all give 0.
        if (info == null)
        {
            return rewardIndex;
        }
        for (int i = 0; i < info.rewards.Count; ++i)
        {
            ActiveReward reward = info.rewards[i];
            if (reward != null && reward.bState == 0)
            {
                rewardIndex = i;
                break;
            }
        }
        return rewardIndex;
    }
    //消费活动--关闭按钮点击回调
    public void Active_CloseWnd_Event(int index)
    {
        // Unlike the opening window's close handler, this one sends no requests and does not touch
        // the main-screen button.
        if (m_activeWindow)
        {
            DestroyObject(m_activeWindow);
            m_activeWindow = null;
        }

        // 动态回收资源
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
    }
    //消费活动--刷新消费领取奖励
    public void UpdateActiveReward(Transform parent, ActiveInfo info)
    {
        // parent is one activity's InfoPanel; the progress texts sit on its parent, and reward i
        // has a button at CostItem{i}/Reward.
        if (m_activeWindow == null || parent == null)
        {
            return;
        }
        UpdateTotalCostGoldLabel(parent.parent, info);
        for (int i = 0; i < info.rewards.Count; i++)
        {
            Transform itemBtn = parent.FindChild("CostItem" + i + "/Reward");
            if (itemBtn == null)
            {
                continue;
            }

            ActiveReward reward = info.rewards[i];

            // States 2, 0 and 1 map to claimed, claimable and not reached; only 0 leaves the
            // button clickable, and any other value leaves the button as it was.
            if (reward.bState == 2)//已领取
            {
                itemBtn.GetComponent<BoxCollider>().enabled = false;
                itemBtn.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_02";
                itemBtn.FindChild("Label").GetComponent<UILabel>().text = "已领取";
                itemBtn.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
            }
            else if (reward.bState == 0)//可领取
            {
                itemBtn.GetComponent<BoxCollider>().enabled = true;
                itemBtn.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_01";
                itemBtn.FindChild("Label").GetComponent<UILabel>().text = "领取奖励";
                itemBtn.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
            }
            else if (reward.bState == 1)//未达成
            {
                itemBtn.GetComponent<BoxCollider>().enabled = false;
                itemBtn.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_02";
                itemBtn.FindChild("Label").GetComponent<UILabel>().text = "未领取";
                itemBtn.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
            }
        }
    }
    //消费活动--刷新所有的消费活动内容
    private void UpdateAllReward()
    {
        if (m_activeWindow == null)
        {
            return;
        }
        log.Debug("+++++++++更新奖励道具领取");
        Transform parent = null;
        ActiveAllInfo allInfo = m_GameSocket.m_FestivalMessage.m_activeAllInfo;
        // Only styles 40 to 49 (style / 10 == 4) are redrawn; style 41, for example, is drawn
        // under RightPanel/PanelStyle41/InfoPanel, and activities without such a panel are
        // skipped.
        int count = allInfo.infoList.Count;
        for (int i = 0; i < count; ++i)
        {
            ActiveInfo info = allInfo.infoList[i];
            if (info.sStyle / 10 == 4)//充值活动
            {
                parent = m_activeWindow.transform.FindChild("RightPanel/" + PANEL_STYLE + info.sStyle + "/InfoPanel");
                log.Debug("parentPanel" + parent);

                if (parent != null)
                {
                    UpdateActiveReward(parent, info);
                }
            }
        }
    }
    //消费活动--刷新消费区域显示的数据
    public void UpdateTotalCostGoldLabel(Transform parent, ActiveInfo info)
    {
        if (m_activeWindow == null|| parent == null)
        {
            return;
        }

        // Falls back to the last reward's threshold, taken at bRewardLen - 1, then uses the first
        // threshold above the current amount: with thresholds 100, 300 and 600 and 150 reached,
        // the bar shows 150 / 300 = 0.5.
        int maxGold = info.rewards[info.bRewardLen - 1].nMoney;
        int tChargeNum = info.nChargeNum;
        for (int i = 0; i < info.rewards.Count; i++)
        {
            ActiveReward reward = info.rewards[i];
            if (tChargeNum < reward.nMoney)
            {
                maxGold = reward.nMoney;
                break;
            }
        }

        Transform goldInfo = parent.FindChild("GoldInfo");
        if (goldInfo != null)
        {
            // Type 0 shows the bar and count, type 1 hides them, and other types leave the bar
            // untouched.
            if (info.bType == 0)
            {
                goldInfo.gameObject.SetActive(true);
                goldInfo.GetComponent<UISlider>().sliderValue = (float)tChargeNum / (float)maxGold;
                UILabel goldLabel = goldInfo.FindChild("LabelGold").GetComponent<UILabel>();
                goldLabel.text = tChargeNum + "/" + maxGold;
            }
            else if (info.bType == 1)
            {
                goldInfo.gameObject.SetActive(false);
            }
        }
        Transform infoLabel = parent.FindChild("LabelInfo2");
        if (infoLabel != null)
        {
            infoLabel.GetComponent<UILabel>().text = info.strInfo;
        }
        Transform ruleLabel = parent.FindChild("LabelRule2");
        if (ruleLabel != null)
        {
            ruleLabel.GetComponent<UILabel>().text = info.strRule;
        }
    }
    //消费活动--刷新消费活动的物品显示
    public void Active_LeftBtn_Event(int index)
    {
        if (m_activeWindow == null)
        {
            return;
        }

        // index is an activity style. The matching activity's ID is kept in m_activeID for
        // SendGetActiveReward and stays unchanged when no activity has this style.
        ActiveAllInfo allInfo = m_GameSocket.m_FestivalMessage.m_activeAllInfo; 
        ActiveInfo activeInfo = allInfo.infoList.Find(item => 
        {
            return item.sStyle == index;
        });
        if (activeInfo != null)
        {
            m_activeID = activeInfo.sID;
        }

        Transform rightPanel = m_activeWindow.transform.FindChild("RightPanel");
        Transform leftPanel = m_activeWindow.transform.FindChild("LeftPanel");
        int count = rightPanel.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform child = rightPanel.GetChild(i);
            if (child != null)
            {
                // Panels are matched by name text: any right child whose name contains the style's
                // digits is moved into view at z -10, and the rest are parked 10000 units below.
                if (child.name.Contains(index.ToString()))
                {
                    child.localPosition = new Vector3(0, 0, -10);
                }
                else
                {
                    child.localPosition = new Vector3(0, -10000, -10);
                }
            }
        }

        count = leftPanel.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform child = leftPanel.GetChild(i);
            if (child != null)
            {
                // The left buttons follow the same name match: matching ones get the selected
                // sprite and the rest the unselected one.
                if (child.name.Contains(index.ToString()))
                {
                    child.FindChild("Btn").GetComponent<UISprite>().spriteName = BTN_SPRITE_SEL;
                }
                else
                {
                    child.FindChild("Btn").GetComponent<UISprite>().spriteName = BTN_SPRITE_UNSEL;
                }
            }
        }
    }
    //消费活动--发送请求所有消费活动信息协议
    public void SendGetAllActiveInfo()
    {
        log.Debug("发送获取所有消费活动信息");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 32, 15);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //消费活动--发送领取协议，参数为点击的奖励所在的索引值
    public void SendGetActiveReward(int index)
    {
        log.Debug("发送获取消费活动奖励:" + m_activeID + " index:" + index);
        // Writes two shorts, the activity ID chosen in Active_LeftBtn_Event and the reward's
        // index, so Active_LeftBtn_Event must have run for the right activity first.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2, 0), 32, 16);
        m_GameSocket.m_SendCache.WriteShort(m_activeID);
        m_GameSocket.m_SendCache.WriteShort((short)index);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //开服活动--初始化排名榜
    private void InitRankingList()
    {
        RankingList tRankingList = m_GameSocket.m_FestivalMessage.m_RankingList;
        // Ranking days 1 to 7 sit in panel slots 3 to 9. Each day's three reward slots are bound
        // to ItemShow: Item1 gets the first-place reward and Item2 and Item3 the first two general
        // rewards from DataBase.rankingReward for that day.
        for (int i = 0; i < 7; i++)
        {
            Transform itemPanel = m_rightPanelPanels[i + 3];
            for (int j = 1; j < 4; j++)
            {
                Transform itemTr = itemPanel.FindChild("RankingRewardPanel/Item" + j);
                Debug.Log("i:" + i);
                BaseLakeName tempRankingReward = new BaseLakeName();
                m_DataBase.rankingReward.TryGetValue(i + 1, out tempRankingReward);
                // Day 7 gets no first-place binding; its Item1 is skipped.
                if(i == 6 && j ==1)
                {
                    continue;
                }
                if(j ==1)
                {
                    SetItemIdForShow(itemTr,tempRankingReward.firstReward.itemId);
                }
                else
                {
                    SetItemIdForShow(itemTr, tempRankingReward.allReward[j-2].itemId);
                }
            }
        }
        // Ends by rebuilding the visible ranking days, which lays out the left column again while
        // a ranking is running.
        UpdateRanking();
    }
    //开服活动--发送请求排行榜活动奖励协议
    public void SendGetRankingReword(int index)
    {
        // Keeps the button ID for the reply and sends the day number (button ID minus 6): button 9
        // sends 3, and GetRewardUpdateRanking later finds ITEM_NAME[9 - 4], the RankingThree
        // panel.
        getRewardIndex = index;
        log.Debug("发送获取排行榜活动奖励:" + m_activeID + " index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 1), 32, 24);
        m_GameSocket.m_SendCache.WriteInt(index - 6);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //开服活动--请求一期活动的排行榜信息
    public void SendRankingList()
    {
        // Also sent at start-up and by UpdateMainUI when the reward count is positive;
        // ReceiveFestivalData's RankingList case sets isRankingListStart.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 0), 32, 23);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //开服活动--请求排行榜是否有领取奖励
    public void SendRankingListRewardCount()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 0), 32, 25);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //开服活动--更新排行榜信息
    private void UpdateRankingReword(int index)
    {
        // Only days now listed in needShowRankingBtn are drawn, and only while the opening window
        // exists.
        if (!needShowRankingBtn.ContainsKey(index - 6))
        {
            return;
        }

        if (m_beginWindow == null)
        {
            return;
        }
        RankingList tRankingList = m_GameSocket.m_FestivalMessage.m_RankingList;
        RankingListReward tRankingListReward = m_GameSocket.m_FestivalMessage.m_RankingListReward;
        m_rankingActivityID = index - 6;

        Transform tRankingPanel;
        m_rightPanelDic.TryGetValue(index, out tRankingPanel); 
        if (tRankingPanel == null)
        {
            Debug.Log("rankingPanel is null :" + index);
            return;
        }
        UILabel timeLabel = tRankingPanel.FindChild("TimeLabel").GetComponent<UILabel>();
        int startTime;
        //--获取一期活动开始时间
        startTime = m_GameSocket.m_beginMsg.m_beginAllInfo.nStartTime + (( index - 7) * 24*3600) ;  //开始时间+N天
        int endTime;
        //--获取一期活动结束时间
        endTime = startTime;
        // End equals start, so one date is shown: days up to the current one show it with a
        // midnight deadline, later days as an opening date.
        if (index - 6 <= tRankingList.GetCurrentDay())
        {
            DateTime endDay = ConversionState.FROM_UNIXTIME(endTime);
            timeLabel.text = endDay.ToString("yyyy.MM.dd") + " 24点截止";
        }
        else
        {
            DateTime dd = ConversionState.FROM_UNIXTIME(startTime);
            timeLabel.text = dd.ToString("yyyy.MM.dd") + " 开启";
        }

        // Fills LLLabel2 to LLLabel4. Future days get three fixed teaser lines; past or current
        // days whose ranking has at least three entries list rank, name and value; otherwise
        // placeholder lines are shown.
        for (byte i = 0; i < 3; i++)
        {
            UILabel info = tRankingPanel.FindChild("LeadListPanel/LLLabel" + (i + 2).ToString()).GetComponent<UILabel>();
            if (info == null)
            {
                return;
            }
                if (index - 6 > tRankingList.GetCurrentDay())
                {
                    switch (i)
                    {
                        case 0:
                            info.text = "[ffffff]活动暂未开启";
                            break;
                        case 1:
                            info.text = "[ffffff]第一谁来问鼎";
                            break;
                        case 2:
                            info.text = "[ffffff]豪华奖励等你来取";
                            break;
                    }
                }
                else if (tRankingList.CurrentRewardInt(index -6) != -1 && tRankingList.currentData[tRankingList.CurrentRewardInt(index - 6)].rankingListLength>=3)
                info.text = "[ffe600]" + (i + 1).ToString() + "、" + tRankingList.currentData[tRankingList.CurrentInt(index - 6)].nameArray[i] + " " + tRankingList.currentData[tRankingList.CurrentInt(index - 6)].dataArray[i].ToString();
                else
                {
                    switch (i)
                    {
                        case 0:
                            info.text = "[ffffff] ";
                            break;
                        case 1:
                            info.text = "[ffffff]整点刷新";
                            break;
                        case 2:
                            info.text = "[ffffff] ";
                            break;
                    }
                }
                
        }


        UILabel myScore = tRankingPanel.FindChild("LeadListPanel/LLLabel5").GetComponent<UILabel>();
        // The player's own value is shown whenever the day has a data entry, whether or not the
        // top three exist.
        if(tRankingList.CurrentInt(index-6) != -1)
        {
            myScore.text = "[ffe600]目前：" + tRankingList.currentData[tRankingList.CurrentInt(index - 6)].mData.ToString();
        }
        else
        {
            myScore.text = "[ffffff]目前：活动暂未开启";
        }


        //--活动状态为未开启，则返回
        if (tRankingList.isActivity <= 0)
        {
            Debug.Log("数组长度为0，没有数据信息");
            return;
        }

        //--按钮背景和字体颜色随奖励领取状态的改变而改变
        Transform btnParent = tRankingPanel.FindChild("LeadListPanel/Btn");
        UISprite btnSprite = tRankingPanel.FindChild("LeadListPanel/Btn/LLBtn").GetComponent<UISprite>();
        UILabel btnLabel = tRankingPanel.FindChild("LeadListPanel/Btn/LLBtnLabel").GetComponent<UILabel>();
        // For a day with data, the current day is still running and shows not met; a finished day
        // with either reward flag at 1 is claimable unless the last claim reply succeeded for this
        // activity ID. A finished day with both flags at 0 keeps the button's previous look.
        if (tRankingList.CurrentInt(index-6) != -1)
        {
            // Reward-tier labels turn green for whichever of the first-place and normal flags is
            // 1.
            if (tRankingList.bFirst[tRankingList.CurrentInt(index - 6)] == 1)
            {
                UILabel rankingRewardSprite2Font = tRankingPanel.FindChild("RankingRewardPanel/RRLabel2").GetComponent<UILabel>();
                rankingRewardSprite2Font.color = GameColor.GREEN;
            }
            if (tRankingList.bNormal[tRankingList.CurrentInt(index - 6)] == 1)
            {
                UILabel rankingRewardSprite3Font = tRankingPanel.FindChild("RankingRewardPanel/RRLabel5").GetComponent<UILabel>();
                rankingRewardSprite3Font.color = GameColor.GREEN;
            }
            if (index - 6 == tRankingList.GetCurrentDay())
            {
                btnParent.GetComponent<BoxCollider>().enabled = false;
                btnSprite.spriteName = "btns_02";
                btnLabel.text = "未满足";
                btnLabel.color = GameColor.BTN_GRAY;
            }
            else
            if (tRankingList.bFirst[tRankingList.CurrentInt(index - 6)] == 1 || tRankingList.bNormal[tRankingList.CurrentInt(index - 6)] == 1)//某项值为1，则说明排行榜上有奖励可以领取
            {
                if (tRankingListReward.bResult == 1 && tRankingListReward.ID == tRankingList.activityID[tRankingList.CurrentInt(index - 6)]) //已发送过领取协议并领取成功
                {
                    btnParent.GetComponent<BoxCollider>().enabled = false;
                    btnSprite.spriteName = "btns_02";
                    btnLabel.text = "已领取";
                    btnLabel.color = GameColor.BTN_GRAY;
                }
                else
                {
                    btnParent.GetComponent<BoxCollider>().enabled = true;
                    btnSprite.spriteName = "btns_01";
                    btnLabel.text = "领取奖励";
                    btnLabel.color = GameColor.BTN_YELLOW;
                }
            }
        }
        else 
        {
            // Days without data change the button only when they lie in the future.
            if(index-6>tRankingList.GetCurrentDay())
            {
                btnParent.GetComponent<BoxCollider>().enabled = false;
                btnSprite.spriteName = "btns_02";
                btnLabel.text = "未开启";
                btnLabel.color = GameColor.BTN_GRAY;
            }
        }
    }
    /// <summary>
    /// Rebuilds the set of ranking days to show from the server list, then lays out and re-pulses
    /// the left column. With no running ranking it returns without clearing, so the previous set
    /// stays.
    /// </summary>
    public void UpdateRanking()
    {
        RankingList tRankingList = m_GameSocket.m_FestivalMessage.m_RankingList;
        RankingListReward tRankingListReward = m_GameSocket.m_FestivalMessage.m_RankingListReward;
        if (tRankingList.isActivity <= 0)
        {
            return;
        }
        needShowRankingBtn.Clear();
        // isActivity is used as the number of valid entries in currentData; each entry's activity
        // ID (1 to 7) becomes a visible day.
        for(byte i = 0 ; i< tRankingList.isActivity;i++)
        {
            if (!needShowRankingBtn.ContainsKey(tRankingList.currentData[i].currentActivityID))
            {
                needShowRankingBtn.Add(tRankingList.currentData[i].currentActivityID, allRankingBtn[tRankingList.currentData[i].currentActivityID -1]);
            }
        }
        // Before day 7 the day after the last listed one is added too, with allRankingBtn[lastId]
        // as its name: with entries for days 1 to 3 and current day 3, the keys become 1 to 4 and
        // buttons 7 to 10 are shown.
        if(tRankingList.GetCurrentDay() < 7)
        if(!needShowRankingBtn.ContainsKey(tRankingList.currentData[tRankingList.isActivity - 1].currentActivityID+1))
        {
            needShowRankingBtn.Add(tRankingList.currentData[tRankingList.isActivity - 1].currentActivityID + 1, allRankingBtn[tRankingList.currentData[tRankingList.isActivity - 1].currentActivityID]);
        }
        UpdateLeftChild();

        updateLeftEffect();
    }
    //领取奖励
    public void GetRewardUpdateRanking()
    {
        RankingList tRankingList = m_GameSocket.m_FestivalMessage.m_RankingList;
        RankingListReward tRankingListReward = m_GameSocket.m_FestivalMessage.m_RankingListReward;
        //--活动状态为未开启，则返回
        if (tRankingList.isActivity <= 0)
        {
            return;
        }
        //--领取奖励成功
        updateLeftEffect();
        // Both conditions must hold: the claimed day is still listed and the server reported
        // success. The panel comes from the button ID saved by SendGetRankingReword, not from the
        // reply.
        if (needShowRankingBtn.ContainsKey(tRankingListReward.ID))
        if (tRankingListReward.bResult == 1)
        {
            Transform parent = m_rightPanel.FindChild(ITEM_NAME[getRewardIndex - 4] + "Panel");
            Transform btnParent = parent.FindChild("LeadListPanel/Btn");
            UISprite btnSprite = parent.FindChild("LeadListPanel/Btn/LLBtn").GetComponent<UISprite>();
            UILabel btnLabel = parent.FindChild("LeadListPanel/Btn/LLBtnLabel").GetComponent<UILabel>();
            btnParent.GetComponent<BoxCollider>().enabled = false;
            btnSprite.spriteName = "btns_02";
            btnLabel.text = "已领取";
            btnLabel.color = GameColor.BTN_GRAY;
            // Removing the day makes UpdateRankingReword skip it and hides its left button at the
            // next UpdateLeftChild.
            needShowRankingBtn.Remove(tRankingListReward.ID);
        }
    }

    //开服活动--所有排行榜领取状态
    public byte AllRankingRewardGetResult()
    {
        // Returns 1 if any of the first bActivity - 1 entries still has a first-place or normal
        // reward flag at 1, else 0; the last entry is not checked.
        RankingList tRankingList = m_GameSocket.m_FestivalMessage.m_RankingList;
        RankingListReward tRankingListReward = m_GameSocket.m_FestivalMessage.m_RankingListReward;
        //--遍历数组，找到对应的赛季，并且判断该赛季是否可以领取奖励
        for (byte y = 0; y < tRankingList.bActivity - 1; y++)
        {
            if (tRankingList.bFirst[y] == 1 || tRankingList.bNormal[y] == 1)//某项值为1，则说明排行榜上有奖励可以领取
            {
                return 1 ;
            }
        }
        return 0;
    }
    //开服活动--排行榜领取状态
    public byte RankingRewardGetResult(int index)
    {
        RankingList tRankingList = m_GameSocket.m_FestivalMessage.m_RankingList;
        RankingListReward tRankingListReward = m_GameSocket.m_FestivalMessage.m_RankingListReward;
        // Maps a ranking button to ActiveState's scale: 0 when the day has no reward entry or its
        // activity ID is today's (still running), 2 when the last claim reply succeeded for this
        // day, and 1 otherwise, which makes the button pulse and counts toward the badge.
        int tempCurrentReward = tRankingList.CurrentRewardInt(index-6);
        if(tempCurrentReward == -1)
        {
            return 0;
        }
        if(tRankingList.activityID[tempCurrentReward] == tRankingList.GetCurrentDay())
        {
            return 0;
        }
        else if (tRankingListReward.ID == index - 6 && tRankingListReward.bResult == 1)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    //开服活动--收到开服信息处理
    public void ReceiveData(ReceiveState state)
    {
        // Each handled case also starts StartReceiveMessage so the main-screen button and badge
        // follow the new data; BeginAllInfo also marks the summary as arrived and binds the
        // window.
        switch (state)
        {
            case ReceiveState.NewBegin:
                StartCoroutine(StartReceiveMessage());
                break;
            case ReceiveState.BeginAllInfo:
                isBeginSeverStart = true;
                OpenBeginWindow();
                StartCoroutine(StartReceiveMessage());
                break;
            case ReceiveState.BeginLevelup:
                UpdateLevelup();
                StartCoroutine(StartReceiveMessage());
                break;
            case ReceiveState.BeginSkill:
                UpdateSkill();
                StartCoroutine(StartReceiveMessage());
                break;
            case ReceiveState.BeginTotalLogin:
                UpdateTotalLogin();
                StartCoroutine(StartReceiveMessage());
                break;
        }
    }

    //开服活动--收到活动信息处理

    public void ReceiveFestivalData(ReceiveState state)
    {
        // RankingList only marks the list as arrived; RankingListReward updates the claimed panel
        // through the component of this type on the UI anchor; RankingListRewardCount marks the
        // count as arrived and may re-request the list.
        switch (state)
        {
            case ReceiveState.RankingList:
                log.Debug("开服前七天排名奖励领取");
                isRankingListStart = true;
                StartCoroutine(StartReceiveMessage());
                break;
            case ReceiveState.RankingListReward:
                MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().GetRewardUpdateRanking();
                StartCoroutine(StartReceiveMessage());
                break;
            case ReceiveState.RankingListRewardCount:
                isReceiveRewardCount = true;
                MainScript.GetAnchor.GetComponent<UIGameBeginServeHandle>().UpdateMainUI();
                break;
        }
    }

    //开服活动--排名榜新增的开启阶段
    private IEnumerator StartFindMainWindow()
    {
        // Polls every 0.1 seconds until the main screen's opening-activity button exists, then
        // starts the main interface's new-activity tips.
        Transform m_mainWindow = null;
        while(m_mainWindow == null)
        {
            m_mainWindow = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_12");
            yield return new WaitForSeconds(0.1f);
        }
        if (m_mainWindow != null)
        {
            StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowNewBeginTips());
        }
    }

    //开服活动--最终判断显示开服活动是否显示按钮
    public bool IsOverStartServer()
    {
        // The entry button stays visible while the ranking list reports bActivity above 1, or
        // while any of the three fixed activities (message indices 4, 1 and 2) is not in state 2.
        RankingList tRankingList = m_GameSocket.m_FestivalMessage.m_RankingList;
        if (tRankingList != null && tRankingList.bActivity - 1 > 0)
        {
            return true;
        }
        for (int i = 0; i < 3; i++)
        {
            if (ActiveState(MESSAGE_INDEX[i]) != 2)
            {
                return true;
            }
        }
        return false;
    }

    //开服活动--发送协议判断主面板开服活动按钮显示开关
    private void SendButton_ShowOrNot()
    {
        // The three requests whose replies set the flags StartReceiveMessage waits on and the
        // reward count.
        questBeginInfo();
        SendRankingList();
        SendRankingListRewardCount();
    }

    //通知服务器接受消息
    private void ReceiveMessage()
    {
        // Starts the wait only when none started through this method is pending; ReceiveData and
        // the close handler start StartReceiveMessage directly, without this guard.
        if (isReceiveMessage)
        {
            return;
        }
        isReceiveMessage = true;
        StartCoroutine(StartReceiveMessage());
    }

    private IEnumerator StartReceiveMessage()
    {
        // Waits in 0.1-second steps until both the summary and the ranking list have arrived, then
        // decides whether the entry button is shown and updates it. Coroutines started before both
        // arrive all finish once they do.
        while (!(isBeginSeverStart && isRankingListStart))
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (isBeginSeverStart && isRankingListStart)
        {
            isOverStartServer = IsOverStartServer();
            ShowMainUI();
        }
    }

    private void ShowMainUI()
    {
        // Uses the isOverStartServer value computed just before by StartReceiveMessage.
        if (isBeginSeverStart && isRankingListStart)
        {
            StartCoroutine(SetMainUIShow(isOverStartServer));
        }
    }

    //领取开服活动的计数
    public int CanGetRewardCount()
    {
        int tempCount = 0;
        // Counts every slot in state 1: with the level reward claimable and ranking day 2 finished
        // but unclaimed, the badge shows 2.
        for (int i = 0; i < MAX_BTN_NUM; i++)
        {
            if (ActiveState(MESSAGE_INDEX[i]) == 1)
            {
                tempCount++;
            }
        }
        return tempCount;
    }

    //开服活动--设定开服活动的按钮
    private IEnumerator SetMainUIShow(bool _show)
    {
        Transform beginServeButton = null;
        // Waits at least one 0.1-second step, then keeps polling until the main screen's button
        // exists, so the main panel may be built later.
        while (beginServeButton == null)
        {
            yield return new WaitForSeconds(0.1f);
            beginServeButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_12");
        }

        //--显示领取计数
        UILabel countLabel = beginServeButton.FindChild("RewardCountLabel").GetComponent<UILabel>();
        UISprite countSprite = beginServeButton.FindChild("RewardCountSprite").GetComponent<UISprite>();
        int count = CanGetRewardCount();
        // A zero count hides both badge parts and the main-screen tip; otherwise the count is
        // shown.
        if (count == 0)
        {
            countLabel.enabled = false;
            countSprite.enabled = false;
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowBeginServeTips(false);
        }
        else
        {
            countLabel.enabled = true;
            countSprite.enabled = true;
            countLabel.text = count.ToString();
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowBeginServeTips(true);
        }

        //--显示开服活动按钮
        if (_show)
        {
            beginServeButton.gameObject.SetActive(true);
        }
        else
        {
            beginServeButton.gameObject.SetActive(false);
        }

        // Releases ReceiveMessage's guard.
        isReceiveMessage = false;
    }

    //开服活动--当更新时候调用
    public void UpdateMainUI()
    {
        // A positive server reward count triggers a fresh ranking-list request, whose RankingList
        // case in ReceiveFestivalData restarts the badge update.
        int count = m_GameSocket.m_FestivalMessage.m_RankingListRewardCount.RewardCount();

        if (count > 0)
        {
            SendRankingList();
        }
    }


    private IEnumerator WaitUpdateMainUI()
    {
        // Same badge logic as SetMainUIShow, but the count comes straight from the server
        // reward-count message instead of CanGetRewardCount, and neither the button's visibility
        // nor ReceiveMessage's guard is touched.
        Transform beginServeButton = null;
        while (beginServeButton == null)
        {
            yield return new WaitForSeconds(0.1f);
            beginServeButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_12");
        }

        UILabel countLabel = beginServeButton.FindChild("RewardCountLabel").GetComponent<UILabel>();
        UISprite countSprite = beginServeButton.FindChild("RewardCountSprite").GetComponent<UISprite>();

        int count = m_GameSocket.m_FestivalMessage.m_RankingListRewardCount.RewardCount();

        if (count == 0)
        {
            countLabel.enabled = false;
            countSprite.enabled = false;
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowBeginServeTips(false);
        }
        else
        {
            countLabel.enabled = true;
            countSprite.enabled = true;
            countLabel.text = count.ToString();
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowBeginServeTips(true);
        }
    }
}
