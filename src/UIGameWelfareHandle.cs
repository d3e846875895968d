/*
 * Drives the welfare window: a left column of buttons and a right column of matching pages for
 * daily sharing, invite codes, the hero-road fund and activities defined by the server. Shared
 * state is buttonList, whose Button entries record whether each entry is visible and whether a
 * reward can be claimed. Server replies change those entries through SetButton. Then either
 * UpdateLeftChildEffect (window open, isOnfous true) or SetMainUIShow (window closed) redraws the
 * pulse effects and the reward badge on the main screen. SendGetWelfareInfo must run first to
 * build the window and cache its panels; Welfare_CloseWnd_Event tears it down.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using cn.sharesdk.unity3d;
using Assets.Script.Lib.Log;

public class UIGameWelfareHandle : MonoBehaviour
{
    #region Public
    /// <summary>
    /// Copied from MainScript in Start. Every Send method writes through its m_SendCache, and the
    /// update methods read server replies from its message holders.
    /// </summary>
    public GameSocket m_GameSocket;
    public DataBase m_DataBase;
    #endregion

    #region Private
    //resources contents
    private const string BTN_SPRITE_SEL = "btnl_01";
    private const string BTN_SPRITE_UNSEL = "btnl_02";
    /// <summary>
    /// Prefix for the names of cloned activity buttons and pages. The full name is PANEL_STYLE +
    /// sStyle + a 1-based position, and UpdateAllReward rebuilds the same string to find a page
    /// again.
    /// </summary>
    private const string PANEL_STYLE = "PanelStyle";
    /// <summary>
    /// A reward string from BaseBeginTemplate counts as a real item only when it is longer than
    /// this many characters.
    /// </summary>
    private const int NULL_ITEM_LEN = 6;
    private const int MAX_ITEM_NUM = 6;//最多6个道具
    //contents
    private GameObject m_welfareWindow;
	/// <summary>
	/// Invite reward popup, loaded as a child of m_welfareWindow. It is destroyed with that window,
	/// and Update_RewardWnd reloads it when it is null.
	/// </summary>
	private GameObject m_inviteRewardWindow;
	private Transform m_leftPanel;	
    private Transform m_rightPanel;
    private Transform m_preLeftInfo; //current selected left message
    private Transform m_preRightInfo;//current selected right message
    /// <summary>
    /// Server sID of the activity whose button was last selected in Welfare_LeftBtn_Event.
    /// SendGetActiveReward sends it, so an activity reward request goes out for whichever activity
    /// the player last opened.
    /// </summary>
    private short m_activeID = 0;	

    //state
    public bool isOnfous = false;
    /// <summary>
    /// The order of this list is the display order of the left column. Start adds the three fixed
    /// entries Share, Invite and HeroRoad. Activity entries are appended after them and are
    /// replaced on each activity refresh.
    /// </summary>
    private List<Button> buttonList = new List<Button>();
    private List<string> buttonName = new List<string>();
    /// <summary>
    /// One left-column entry. name matches the child object under both panels. show decides whether
    /// the button is laid out at all. canGot turns on its pulse tween and counts toward the badge
    /// on the main-screen welfare button.
    /// </summary>
    private class Button
    {
        public string name = "";
        public bool show = true;
        public bool canGot = false;
    }
    /// <summary>
    /// Makes the first Welfare_LeftBtn_Event fill the share items and build the invite reward popup
    /// once. Welfare_CloseWnd_Event does not reset it, so after a reopen the popup is rebuilt only
    /// by Update_RewardWnd's null check.
    /// </summary>
    private bool isFirstOpen = true;
    #endregion

    #region SDK分享使用参数
    /// <summary>
    /// Set to false in Start. While false, Send_ShareMes_C2S sends nothing and ReceiveFestivalData
    /// ignores every invite reply. Share and Invite are also created hidden.
    /// </summary>
    private bool showShareSDK = false;
    /// <summary>
    /// Cleared by ComfirmHeroRoadBuy_Event when the player ticks the "don't ask again" box.
    /// HeroRoadBuy_Event then skips the confirmation prompt for as long as this component lives.
    /// </summary>
    private bool showBuyHeroRoadTip = true;
    #endregion

    #region 全局单实例
    /// <summary>
    /// Assigned in Start, so instance is null until this component's Start has run.
    /// </summary>
    private static UIGameWelfareHandle _instance = null;
    public static UIGameWelfareHandle instance
    {
        get
        {
            return UIGameWelfareHandle._instance;
        }
    }
    #endregion

    #region 全局log
    public static Logger log = LoggerFactory.GetInstance().GetLogger( typeof(UIGameWelfareHandle) );
    #endregion

    // Use this for initialization
    void Start()
    {
        // Both references come from MainScript and must be set before Start, because
        // SendButton_ShowOrNot below sends on the socket at once.
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;

        _instance = this;

        // The Share and Invite entries copy this flag as their show value, so both start hidden.
        showShareSDK = false;

        //init the default buttonList and set button sever message function
        Button buttonShare = new Button();
        buttonShare.name = "Share";
        buttonShare.show = showShareSDK;
        buttonShare.canGot = false;
        buttonList.Add(buttonShare);

        Button buttonInvite = new Button();
        buttonInvite.name = "Invite";
        buttonInvite.show = showShareSDK;
        buttonInvite.canGot = false;
        buttonList.Add(buttonInvite);

        Button buttonHeroRoad = new Button();
        buttonHeroRoad.name = "HeroRoad";
        buttonHeroRoad.show = true;
        buttonHeroRoad.canGot = false;
        buttonList.Add(buttonHeroRoad);
        // Asks the server for activity and hero-road data at startup. The replies fill canGot and
        // show for these entries before the window is ever opened, so the main-screen badge can
        // appear early.
        SendButton_ShowOrNot();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Refreshes the pulse tween on every left button, then chains into SetMainUIShow so the
    /// main-screen badge matches. A button whose object is not yet under m_leftPanel is polled
    /// every 0.1 seconds until it appears, and the entries after it wait for it. The left panel
    /// must exist for the whole run.
    /// </summary>
    IEnumerator UpdateLeftChildEffect()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i].name == string.Empty)
            {
                continue;
            }
            Transform tempBt = m_leftPanel.FindChild(buttonList[i].name);
            while (tempBt == null)
            {
                yield return new WaitForSeconds(0.1f);
                tempBt = m_leftPanel.FindChild(buttonList[i].name);
            }
            TweenScale tempTw = tempBt.FindChild("Panel").GetComponent<TweenScale>();
            if (tempTw)
            {
                // A claimable entry pulses. Otherwise the tween is stopped and the scale is reset
                // to 1, because turning a TweenScale off leaves the panel at whatever scale it had
                // reached.
                if (buttonList[i].canGot)
                {
                    tempTw.enabled = true;
                }
                else
                {
                    tempTw.enabled = false;
                    tempBt.FindChild("Panel").localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }
        StartCoroutine(SetMainUIShow());
    }

    /// <summary>
    /// Updates the welfare button on the main screen. It waits for the main panel to be
    /// instantiated, hides the button when no entry has show set, and otherwise turns on the glow
    /// effect and a count badge when any entry can be claimed. For example, if HeroRoad and one
    /// activity have canGot set, the glow shows and the label reads "2". SetButtonTopPosition runs
    /// on both paths because a hidden button changes the layout of the top row.
    /// </summary>
    IEnumerator SetMainUIShow()
    {
        Transform welfareButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_5");
        while (welfareButton == null)
        {
            yield return new WaitForSeconds(0.1f);
            welfareButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_5");
        }
        bool show = false;
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i].show)
            {
                show = true;
                break;
            }
        }
        if (!show)
        {
            welfareButton.gameObject.SetActive(false);
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
            // The glow and badge are left as they were, since the whole button is hidden.
            yield break;
        }
        welfareButton.gameObject.SetActive(true);
        Transform effect = welfareButton.FindChild("effect_40042");
        bool showEffect = false;
        int count = 0;
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (buttonList[i].canGot)
            {
                showEffect = true;
                count++;
            }
        }
        effect.gameObject.SetActive(showEffect);
        if(count>0)
        {
            Transform tempTr = welfareButton.FindChild("RewardCountLabel");
            tempTr.gameObject.SetActive(true);
            welfareButton.FindChild("RewardCountSprite").gameObject.SetActive(true);
            UILabel tempUILabel = tempTr.GetComponent<UILabel>();
            tempUILabel.text = count.ToString();
        }
        else
        {
            welfareButton.FindChild("RewardCountLabel").gameObject.SetActive(false);
            welfareButton.FindChild("RewardCountSprite").gameObject.SetActive(false);
        }
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
    }

    /// <summary>
    /// Sends the two startup queries. Their replies arrive through ReceiveFestivalData and the
    /// hero-road handler, and they set the buttons' show and canGot flags.
    /// </summary>
    private void SendButton_ShowOrNot()
    {
        SendGetAllActiveInfo();
		MainScript.GetAnchor.GetComponent<HeroRoadHandle>().SendGetHeroRoadInfo();
    }

    /// <summary>
    /// Changes the first entry whose name matches exactly. A name that is not found only logs an
    /// error, so callers depend on the names fixed in Start and the clone names built in
    /// UpdateActiveInfo.
    /// </summary>
    private void SetButton(string _name, bool _show, bool _canGot)
    {
        bool find = false;
        foreach (Button button in buttonList)
        {
            if (button.name == _name)
            {
                button.show = _show;
                button.canGot = _canGot;
                find = true;
                break;
            }
        }
        if (!find)
        {
            Debug.LogError("!!!!!!!!not find the button named " + _name + " in the WelfarePanel!!!!!!!!");
        }
    }

    /// <summary>
    /// Selects the first entry in list order that is both visible and present in the left panel. It
    /// lays out the column, starts the effect refresh and opens that entry's page. If nothing
    /// qualifies, no page is selected, but the hero-road items still load. The caller must have set
    /// m_leftPanel and m_rightPanel first, as SendGetWelfareInfo does.
    /// </summary>
    public void OpenWelfareWindow()
    {
        if (m_welfareWindow == null)
        {
			log.Error("福利面板不存在！，at UIGameWelfareHandle.OpenWelfareWindow（）");
            return;
        }

        //set the first left button is select
        string firstButtonName = string.Empty;
        foreach (Button tempButton in buttonList)
        {
            if (tempButton.show && m_leftPanel.FindChild(tempButton.name) != null)
            {
                firstButtonName = tempButton.name;
                break;
            }
        }
        if (firstButtonName != string.Empty)
        {
            GameObject firstBt = m_leftPanel.FindChild(firstButtonName).gameObject;
            UpdateLeftChild();
            StartCoroutine(UpdateLeftChildEffect());
            Welfare_LeftBtn_Event(firstBt);		

        }

		StartCoroutine( LoadHeroRoadItem() );
    }

    /// <summary>
    /// Stacks the visible buttons from the top, 125 units apart. seat counts only shown buttons, so
    /// hidden ones leave no gap. For example, if Share and Invite are hidden, HeroRoad takes seat 0
    /// at y = 220 and the next visible activity takes seat 1 at y = 95. Entries with no object in
    /// the panel are skipped without using a seat.
    /// </summary>
    private void UpdateLeftChild()
    {
        int seat = 0;
        for (int i = 0; i < buttonList.Count; i++)
        {
            Transform tempTr = m_leftPanel.FindChild(buttonList[i].name);
            if (!tempTr)
            {
                continue;
            }
            if (buttonList[i].show)
            {
                tempTr.gameObject.SetActive(true);
                tempTr.localPosition = new Vector3(-381, 220 - seat * 125, -1.5f);
                seat++;
                TweenScale tempTw = tempTr.FindChild("Panel").GetComponent<TweenScale>();
                if (tempTw)
                {
                    if (buttonList[i].canGot)
                    {
                        tempTw.enabled = true;
                    }
                    else
                    {
                        tempTw.enabled = false;
                        tempTr.FindChild("Panel").localScale = new Vector3(1f, 1f, 1f);
                    }
                }
            }
            else
            {
                tempTr.gameObject.SetActive(false);
            }
        }
        // The draggable panel is reset after repositioning so that the scroll offset starts from
        // the new top entry.
        m_leftPanel.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Handles a left-button click. target.name must be the name shared by a left button and a
    /// right page, or the FindChild calls return null. Pages are switched by moving the old one to
    /// x = 3000, out of view, and the new one to x = 0, rather than by turning them on and off.
    /// Repeated clicks on the selected button skip the swap but still run the per-entry handling
    /// below.
    /// </summary>
    public void Welfare_LeftBtn_Event(GameObject target)
    {
        Transform rightBt = m_rightPanel.FindChild(target.name);
        Transform leftBt = m_leftPanel.FindChild(target.name);

        //change select
        if (m_preLeftInfo != leftBt)
        {
            UISprite sprite = leftBt.FindChild("Btn").GetComponent<UISprite>();
            sprite.spriteName = BTN_SPRITE_SEL;
            if (m_preLeftInfo)
            {
                m_preLeftInfo.FindChild("Btn").GetComponent<UISprite>().spriteName = BTN_SPRITE_UNSEL;
            }
            //record current obj
            m_preLeftInfo = leftBt;

            if (m_preRightInfo)
            {
                //change old page
                m_preRightInfo.localPosition = new Vector3(3000, 0, rightBt.localPosition.z);
            }
            //change new page
            rightBt.localPosition = new Vector3(0, 0, rightBt.localPosition.z);
            //record current page
            m_preRightInfo = rightBt;
        }


        // Runs once, so the share items and the invite reward popup exist before any share or
        // invite callback needs them.
        if (isFirstOpen)
        {
            InitShareContent();
            InitRewardWndContent();
            isFirstOpen = false;
        }
        if (target.name == "Share")//分享		
        {
            InitShareContent();
        }
        else if (target.name == "Invite") //一呼百应
        {
            // Asks the server for the player's invite code. This is a no-op while showShareSDK is
            // false.
            Send_ShareMes_C2S(2, 0, 0, "");
            Debug.Log("send require inviteCode message!");
        }
		else if(target.name == "HeroRoad")
		{
            Debug.Log("点击了“大侠之路”按钮!");
			
		}
		else if (target.name != "TemplateBtn")//除非测试用模板按钮，否则，只有在按钮为服务器下发活动的时候才执行这一步。
        {
            //活动按钮
            ActiveAllInfo info = m_GameSocket.m_FestivalMessage.m_activeAllInfo;

            ActiveInfo ainfo = info.infoList.Find((item) => { return item.sStyle
                == target.transform.GetComponent<UIGameButtonMessage>().index; });
            if (ainfo != null)
            {
                m_activeID = ainfo.sID;
            }
        }

    }

    /// <summary>
    /// 查看具体的道具信息
    /// </summary>
    /// <param name="targetTr">目标按钮</param>
    /// <param name="id">道具id</param>
    private void SetItemIdForShow(Transform targetTr, int id)
    {
        if (targetTr == null) 
        {
            return;
        }
        UIGameButtonMessage targetGBM = targetTr.GetComponent<UIGameButtonMessage>();
        if (!targetGBM) 
        {
            return;
        }
        targetGBM.functionName = "ItemShow";
        targetGBM.index = id;
    }

    /// <summary>
    /// 初始化一呼百应分享面板
    /// </summary>
    private void InitShareContent()
    {
        // Shows at most four rewards from the shareEveryDay entry keyed 1. Slots are named Item1
        // to Item4 (1-based) while rewards are 0-based. Each reward's itemId must be a key in
        // m_DataBase.item, because the icon lookup indexes it directly.
        for (int i = 0; i < Mathf.Min(m_DataBase.shareEveryDay[1].reward.Length, 4); i++)
        {
            Transform Icontr = m_rightPanel.FindChild("Share/ItemPanel/Item" + (i + 1) + "/Icon");
            Transform Numtr = m_rightPanel.FindChild("Share/ItemPanel/Item" + (i + 1) + "/Num");
            SetItemIdForShow(m_rightPanel.FindChild("Share/ItemPanel/Item" + (i + 1)), m_DataBase.shareEveryDay[1].reward[i].itemId);
            if (Icontr != null)
            {
                UISprite m_sprite = Icontr.GetComponent<UISprite>();
                if (m_sprite)
                {
                    m_sprite.spriteName = m_DataBase.item[m_DataBase.shareEveryDay[1].reward[i].itemId].m_strIcon;
                }

            }
            if (Numtr)
            {
                UILabel m_label = Numtr.GetComponent<UILabel>();
                if (m_label)
                {
                    m_label.text = m_DataBase.shareEveryDay[1].reward[i].itemCount.ToString();
                }
            }
        }
    }

    /// <summary>
    /// 初始化一呼百应奖励面板
    /// </summary>
    private void InitRewardWndContent()
    {
        //获取资源加载出需要的item种类
        m_inviteRewardWindow = LoadResources.GetResourceObject("Windows/BeginPanel/InviteRewardPanel", m_welfareWindow.transform, new Vector3(0, 0, -4.1f), Vector3.one);
        if (!m_inviteRewardWindow)
        {
            Debug.LogError("can not init the m_inviteRewardWindow"); return;
        }
        m_inviteRewardWindow.transform.parent = m_welfareWindow.transform;

        // Up to four reward tiers are shown. inviteReward is read with keys i + 1, so the table
        // must have keys 1 to Count without gaps. The children are 0-based (Reward0 to Reward3).
        // Each tier lists at most five items, in Reward_0 to Reward_4 and RewardLabel_0 to
        // RewardLabel_4.
        for (int i = 0; i < Mathf.Min(4, m_DataBase.inviteReward.Count); i++)
        {
            Transform rewardPannel = m_inviteRewardWindow.transform.FindChild("Rewards/Reward" + i);
            UILabel lvl = rewardPannel.FindChild("Lvl").GetComponent<UILabel>();
            lvl.text = "好友达" + m_DataBase.inviteReward[i + 1].level + "级";
            for (int j = 0; j < Mathf.Min(5, m_DataBase.inviteReward[i + 1].reward.Length); j++)
            {
                UISprite icon = rewardPannel.FindChild("Reward_" + j).GetComponent<UISprite>();
                UILabel count = rewardPannel.FindChild("RewardLabel_" + j).GetComponent<UILabel>();
                SetItemIdForShow(rewardPannel.FindChild("Reward_" + j), m_DataBase.inviteReward[i + 1].reward[j].itemId);
                icon.spriteName = m_DataBase.item[m_DataBase.inviteReward[i + 1].reward[j].itemId].m_strIcon;
                count.text = m_DataBase.inviteReward[i + 1].reward[j].itemCount.ToString();
            }
            // The 0-based tier index is stored on the claim button. Begin_GetReward_Event adds one
            // to it to read the table again.
            rewardPannel.FindChild("Button").GetComponent<UIGameButtonMessage>().index = i;
        }
        m_inviteRewardWindow.SetActive(false);//默认关闭该面板
    }

    /// <summary>
    /// 更新一呼百应界面
    /// </summary>
    private void Update_InvitePanel()
    {
        if (!isOnfous)
        {
            return;
        }
        // Writes the invite code held by the festival message into the Invite page.
        Transform numTr = m_rightPanel.FindChild("Invite/InviteNum");
        if (!numTr)
        {
            Debug.LogError("can not find the transform path:  RightPanel/Invite/InviteNum!"); return;
        }
        UILabel num = numTr.GetComponent<UILabel>();
        if (!num)
        {
            Debug.LogError("can not get the UILabel component!"); return;
        }
        num.text = m_GameSocket.m_FestivalMessage.m_inviteNumHolder.inviteNum;
    }

    /// <summary>
    /// 一呼百应的“分享”按钮回调
    /// </summary>
    public void Begin_ShareButton_Event()
    {
        // Starts a ShareSDK share with a fixed title and image. The result comes back in
        // ShareResultHandler, which claims the daily share reward on success. If ShareMain has not
        // been created, only an error is logged.
        if (ShareMain.instance != null)
        {
            Hashtable content = new Hashtable();
            content["content"] = "";
            content["image"] = "http://www.game.example/uploads/share.png";
            content["title"] = "《叫我大侠》，等你来战！你的大侠之路，由此开启！";
            content["description"] = "";
            content["url"] = "http://www.game.example";
            content["type"] = Convert.ToString(2);
            content["siteUrl"] = "http://www.game.example";
            content["site"] = "";
            content["musicUrl"] = "";
            ShareMain.instance.Share(new ShareResultEvent(ShareResultHandler), content);
        }
        else
        {
            Debug.LogError("ShareMain has not inited!");
        }
    }

    /// <summary>
    /// 一呼百应的“邀请”按钮回调
    /// </summary>
    public void Begin_InviteButton_Event()
    {
        // inviteNum still equal to initString means no invite code has arrived yet. The code is
        // requested instead, and the player has to press again once the reply has filled it in.
        if (m_GameSocket.m_FestivalMessage.m_inviteNumHolder.inviteNum == m_GameSocket.m_FestivalMessage.m_inviteNumHolder.initString)
        {
            Send_ShareMes_C2S(2, 0, 0, "");
            Debug.Log("send require inviteCode message!");
            return;
        }
        if (ShareMain.instance != null)
        {
            Hashtable content = new Hashtable();
            // The invite code is embedded in the shared text so that the recipient can type it
            // into their own Invite page.
            string share_content = "《叫我大侠》，等你来战！" + "我的邀请码[" + m_GameSocket.m_FestivalMessage.m_inviteNumHolder.inviteNum + "]" + "，和我一起成为大侠吧！";
            content["content"] = share_content;
            content["image"] = "http://www.game.example/uploads/share.png";
            content["title"] = "叫我大侠";
            content["description"] = "";
            content["url"] = "http://www.game.example";
            content["type"] = Convert.ToString(0);
            content["siteUrl"] = "http://www.game.example";
            content["site"] = "";
            content["musicUrl"] = "";
            ShareMain.instance.Share(new ShareResultEvent(InviteResultHandler), content);
            Debug.LogWarning("邀请内容： " + content["content"].ToString());
        }
        else
        {
            Debug.LogError("ShareMain has not inited!");
        }
    }

    /// <summary>
    /// 一呼百应的“接受邀请”按钮回调
    /// </summary>
    public void Begin_BeInvitedButton_Event()
    {
        Transform areaTr = m_rightPanel.FindChild("Invite/BeInvitedArea/InfoPanel/Label2");
        if (!areaTr) { return; }
        UILabel areaLabel = areaTr.GetComponent<UILabel>();
        if (!areaLabel) { return; }
        // The code is taken from the label the player typed into. It passes only if it has at
        // least 9 UTF-8 bytes and every character counts as numeric. For example, "12345678" is 8
        // bytes and is rejected. char.IsNumber also accepts numeric characters outside 0 to 9, and
        // those take more than one byte in UTF-8.
        string inviteCode = areaLabel.text;
        short inviteCodeLen = (short)System.Text.Encoding.UTF8.GetByteCount(inviteCode);
        bool allIsNum = true;
        for (int i = 0; i < inviteCode.Length; i++)
        {
            if (!char.IsNumber(inviteCode, i))
            {
                allIsNum = false;
                break;
            }
        }
        if (inviteCodeLen < 9 || (!allIsNum))
        {
            Debug.LogError("邀请码格式错误！");
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("邀请码格式错误！",new Vector3(0,0,-1f));
            return;
        }
        // Type 3 sends the code as a length-prefixed string. The server's reply is handled by
        // UseInviteCodeResultHandler.
        Send_ShareMes_C2S(3, 0, 0, inviteCode);
        Debug.Log("send beInvited message!");
    }

    /// <summary>
    /// 一呼百应的“领取奖励”按钮回调
    /// </summary>
    public void Begin_RewardButton_Event()
    {
        // Type 4 asks for the invite list. Its reply opens the reward popup through
        // Update_RewardWnd.
        Send_ShareMes_C2S(4, 0, 0, "");
        Debug.Log("send get invite list infor message!");
    }

    /// <summary>
    /// A result of 0 shows a failure tip. In every case the invite list is requested again, so the
    /// popup's claim buttons are redrawn from fresh server data.
    /// </summary>
    void Update_AfterGetReward()
    {
        byte result = m_GameSocket.m_FestivalMessage.m_getInviteReward.bResult;
        Debug.LogWarning("领取一呼百应奖励，result = " + result);
        if (result == 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("领取邀请奖励失败！",new Vector3(0,0,-1f));
        }
        Begin_RewardButton_Event();
    }

    void UseInviteCodeResultHandler()
    {
        byte result = m_GameSocket.m_FestivalMessage.m_useInviteCode.bResult;
        Debug.LogWarning("使用邀请码，result = " + result);
    }

    /// <summary>
    /// A result of 1 marks Invite as claimable. The button is forced visible, even though Start
    /// created it hidden.
    /// </summary>
    void UpdateInviteButton()
    {
        byte result = m_GameSocket.m_FestivalMessage.m_canGetInviteReward.bResult;
        Debug.LogWarning("一呼百应中是否有奖励可以领取，result = " + result);
        SetButton("Invite", true, result == 1 ? true : false);
        if (isOnfous)
        {
            StartCoroutine(UpdateLeftChildEffect());
        }
        else
        {
            StartCoroutine(SetMainUIShow());
        }
    }

    /// <summary>
    /// Redraws the invite reward popup from the server's invite list. Configured tier i (key i + 1)
    /// is matched to a server row by level. The row's "(count/maxCount)" is shown, and the claim
    /// button is enabled only when the server flag is 0 and count has reached maxCount. For
    /// example, count 3, max 3, flag 0 gives a "领取奖励" button. Count 3 with flag 1 gives "已领取". The
    /// loop covers the first min(4, itemLen) configured tiers.
    /// </summary>
    void Update_RewardWnd()
    {
        if (!isOnfous)
        {
            return;
        }
        if (m_inviteRewardWindow == null)
        {
            // The popup is destroyed with the welfare window, so it is rebuilt after a reopen.
            InitRewardWndContent();
        }
        bool needShowEffect = false;//控制是否显示有奖励可领
        for (int i = 0; i < Mathf.Min(4, m_GameSocket.m_FestivalMessage.m_inviteList.itemLen); i++)
        {
            Transform rewardTr = m_inviteRewardWindow.transform.FindChild("Rewards/Reward" + i);
            UILabel label_count = rewardTr.FindChild("Count").GetComponent<UILabel>();
            BoxCollider collider = rewardTr.FindChild("Button").GetComponent<BoxCollider>();
            UILabel label_button = rewardTr.FindChild("Button/Label").GetComponent<UILabel>();
            UISprite sprite = rewardTr.FindChild("Button/Sprite").GetComponent<UISprite>();

            int matchLvl = -1;//是否找到与奖励表匹配的服务器数据id
            for (int j = 0; j < m_GameSocket.m_FestivalMessage.m_inviteList.itemLen; j++)
            {
                if (m_GameSocket.m_FestivalMessage.m_inviteList.lvl[j] == m_DataBase.inviteReward[i + 1].level)
                {
                    matchLvl = j; break;
                }
            }
            if (matchLvl > -1)
            {
                label_count.text = "(" + m_GameSocket.m_FestivalMessage.m_inviteList.count[matchLvl] + "/" + m_GameSocket.m_FestivalMessage.m_inviteList.maxCount[matchLvl] + ")";
                if (m_GameSocket.m_FestivalMessage.m_inviteList.bResult[matchLvl] == 0 && m_GameSocket.m_FestivalMessage.m_inviteList.count[matchLvl] >= m_GameSocket.m_FestivalMessage.m_inviteList.maxCount[matchLvl])//满足领取条件
                {
                    collider.enabled = true;
                    label_button.text = "[E0BE61]领取奖励[-]";
                    sprite.spriteName = "btn_01";
                    needShowEffect = true;
                }
                else//不满足领取条件
                {
                    collider.enabled = false;
                    sprite.spriteName = "btns_02";
                    label_button.text = "[969696]未满足[-]";
                    if (m_GameSocket.m_FestivalMessage.m_inviteList.bResult[matchLvl] == 1)
                    {
                        label_button.text = "[969696]已领取[-]";
                    }

                }
            }
            else
            {
                Debug.LogError("not find the match level for inviteReward from sever! lvl = " + m_DataBase.inviteReward[i + 1].level);
            }
        }
        // Invite pulses only when at least one tier can be claimed. Then either the open column or
        // the main-screen badge is refreshed, and the popup is shown.
        SetButton("Invite", true, needShowEffect);
        if (isOnfous)
        {
            StartCoroutine(UpdateLeftChildEffect());
        }
        else
        {
            StartCoroutine(SetMainUIShow());
        }
        ShowRewardWnd();
    }

    void ShowRewardWnd()
    {
        Debug.LogError("进入显示一呼百应奖励界面");
        if (m_inviteRewardWindow != null)
        {
            m_inviteRewardWindow.SetActive(true);
        }
        else
        {
            Debug.LogError("一呼百应奖励面板不存在");
        }
    }
    /// <summary>
    /// 关闭奖励界面的回调
    /// </summary>
    public void Begin_CloseRewardWnd_Event()
    {
        m_inviteRewardWindow.SetActive(false);
    }

    /// <summary>
    /// 获取纯种族一呼百应的回调
    /// </summary>
    /// <param name="id"></param>
    public void Begin_GetReward_Event(int id)
    {
        if (!m_DataBase.inviteReward.ContainsKey(id + 1))
        {
            Debug.LogError("一呼百应奖励领取等级未在配置表中找到，id = " + (id + 1)); return;
        }
        short lvl = (short)m_DataBase.inviteReward[id + 1].level;
        Send_ShareMes_C2S(5, lvl, 0, "");
        Debug.Log("send get reward message lvl: " + lvl);
    }

    /// <summary>
    /// 分享内容的回调
    /// </summary>
    public void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        string message = string.Empty;
        if (state == ResponseState.Success)
        {
			//分享成功
            short mes = (short)1;
            Send_ShareMes_C2S(1, mes, 0, "");
            Debug.Log("send get shareEverdayReward: " + mes);
            Debug.Log("user shared successfully result :"+ MiniJSON.jsonEncode(shareInfo));
            message = "分享成功！";
        }
        else if (state == ResponseState.Fail)
        {
			//分享失败
            Debug.LogError("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
            message = "分享失败！" + (error["error_code"].ToString() == "-22003" ? " 未安装微信" : string.Empty);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.LogWarning("user canceled share!");
            message = "取消分享！";
        }
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(message,new Vector3(0,0,-1f));
    }

    /// <summary>
    /// 邀请内容的回调
    /// </summary>
    public void InviteResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        string message = string.Empty;
        if (state == ResponseState.Success)
        {
            Debug.Log("user invite successfully result :" + MiniJSON.jsonEncode(shareInfo));
            message = "邀请成功！";
        }
        else if (state == ResponseState.Fail)
        {
            Debug.LogError("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
            message = "邀请失败！" + (error["error_code"].ToString() == "-22003" ? " 未安装微信" : string.Empty);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.LogWarning("user canceled invite!");
            message = "邀请取消！";
        }
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(message,new Vector3(0,0,-1f));
    }

    /// <summary>
    /// Builds one share or invite packet in the welfare module. Type 1 writes the daily share
    /// reward with one short. Type 2 is the invite code request and type 4 the invite list request;
    /// both have no body. Type 3 writes the typed invite code. Type 5 writes the reward claim with
    /// the tier level as one short. BeginWrite, the writes and EndWrite must run in that order
    /// before Send. Nothing is sent while showShareSDK is false.
    /// </summary>
    public void Send_ShareMes_C2S(int type, short param1, byte param2, string param3)
    {
        if (!showShareSDK)
        {
            return;
        }
        switch (type)
        {
            case 1:
                {
                    m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)WelfareMoudle.ByteLenType.H, 0), (byte)GameSocket.MOUDLE.WELFARE, (byte)WelfareMoudle.welMod.ShareEveryday);
                    m_GameSocket.m_SendCache.WriteShort(param1);
                    m_GameSocket.m_SendCache.EndWrite();
                    m_GameSocket.Send();
                }
                break;
            case 2:
                {
                    m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)WelfareMoudle.ByteLenType.None), (byte)GameSocket.MOUDLE.WELFARE, (byte)WelfareMoudle.welMod.InviteInit);
                    m_GameSocket.m_SendCache.EndWrite();
                    m_GameSocket.Send();
                }
                break;
            case 3:
                {
                    short strByteLen = (short)System.Text.Encoding.UTF8.GetByteCount(param3);
                    // Here the length is computed by hand: 14 plus the UTF-8 byte count of the
                    // code, instead of using GetByteLenght. The same byte count is passed to
                    // WriteString, so the declared length and the bytes written agree.
                    m_GameSocket.m_SendCache.BeginWrite((14 + strByteLen), (byte)GameSocket.MOUDLE.WELFARE, (byte)WelfareMoudle.welMod.InviteSet);
                    m_GameSocket.m_SendCache.WriteString(param3, strByteLen);
                    m_GameSocket.m_SendCache.EndWrite();
                    m_GameSocket.Send();
                }
                break;
            case 4:
                {
                    m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)WelfareMoudle.ByteLenType.None), (byte)GameSocket.MOUDLE.WELFARE, (byte)WelfareMoudle.welMod.GetInviteList);
                    m_GameSocket.m_SendCache.EndWrite();
                    m_GameSocket.Send();
                }
                break;
            case 5:
                {
                    m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)WelfareMoudle.ByteLenType.H, 0), (byte)GameSocket.MOUDLE.WELFARE, (byte)WelfareMoudle.welMod.GetInviteReward);
                    m_GameSocket.m_SendCache.WriteShort(param1);
                    m_GameSocket.m_SendCache.EndWrite();
                    m_GameSocket.Send();
                }
                break;
            default:
                {
                    Debug.LogError("Send_ShareMes_C2S :unexcepted type = " + type);
                }
                break;
        }
    }

	
	/// <summary>
	/// 大侠之路可领取有奖励时调用
	/// </summary>
	public void HeroRoadHasReward()
	{		
		SetButton( "HeroRoad",true, true );
		if (isOnfous)	StartCoroutine(UpdateLeftChildEffect());
        else		
		{
			StartCoroutine(SetMainUIShow());	
		}
	}
	/// <summary>
	/// 福利界面已打开时，更新大侠之路
	/// </summary>
	public void UpdateHeroRoad()
	{
		log.Debug("HeroRoadInfo  更新大侠之路");
        if (!isOnfous)
        {
			if( m_GameSocket.m_heroRoadMsg.m_infoNode.State() == 2)
			{
				SetButton("HeroRoad",false,false);
				StartCoroutine(SetMainUIShow());
			}
            else
			{
				List<HeroRoadNode> list = m_GameSocket.m_heroRoadMsg.m_infoNode.infoList;
                bool result = false;
				for (int i = 0; i < list.Count; i++)
				{
					HeroRoadNode node = list[i];
					if (node.bState == 1)
					{
						result = true;
						break;
					}
				}
				SetButton("HeroRoad", true, result);
				StartCoroutine(SetMainUIShow());
			}
			return;
        }

		if (m_rightPanel == null) 
		{
			log.Debug ("HeroRoadInfo大侠之路界面未打开 return");
			return;
		}
		Transform HeroRoadPanel = m_rightPanel.FindChild("HeroRoad");
		byte bBuy = m_GameSocket.m_heroRoadMsg.m_infoNode.bBuy;
		// bBuy of 1 greys out the buy button and turns off its collider, so the fund cannot be
		// bought twice from this page.
		if(bBuy == 1)
		{
			Transform btn = HeroRoadPanel.FindChild("Btn");
			if(btn != null)
			{
				btn.GetComponent<BoxCollider>().enabled = false;
				btn.FindChild("Label").GetComponent<UILabel>().color=Color.gray;		
				btn.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btns_02";		
			}			
		}
		int tmpIndex = -1;
		List<HeroRoadNode> infoList = m_GameSocket.m_heroRoadMsg.m_infoNode.infoList;
		bool needShowEffect = false;//控制是否显示有奖励可领
		for(int i=0;i<infoList.Count;i++)
		{
			// Items are found by name HeroRoadItem + i, the names LoadHeroRoadItem gives them. A
			// missing item is skipped.
			Transform btn = HeroRoadPanel.FindChild("InfoPanel/HeroRoadItem"+i+"/Btn");
			if(btn == null) 
			{
				continue;
			}
			HeroRoadNode node = infoList[i];
			if(node.bState == 1)
			{
				if(tmpIndex == -1)
				{
					tmpIndex = i;
				}
				needShowEffect = true;
				btn.FindChild("Label").GetComponent<UILabel>().text = "领取奖励";
				btn.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
				btn.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btns_01";
				btn.GetComponent<BoxCollider>().enabled = true;
			}
			else if(node.bState == 0)
			{
				btn.FindChild("Label").GetComponent<UILabel>().text = "未领取";
				btn.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
				btn.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btns_02";
				btn.GetComponent<BoxCollider>().enabled = false;
			}
			else if (node.bState == 2)
			{
				btn.FindChild("Label").GetComponent<UILabel>().text = "已领取";
				btn.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
				btn.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btns_02";
				btn.GetComponent<BoxCollider>().enabled = false;
			}
		}		
		if(m_GameSocket.m_heroRoadMsg.m_infoNode.State() == 2)
		{
			SetButton("HeroRoad",false,false);
		}
		else
		{
			SetButton("HeroRoad",true,needShowEffect);
		}
		StartCoroutine(UpdateLeftChildEffect());
		HeroRoadPanel.FindChild("InfoPanel").GetComponent<UIDraggablePanel>().ResetPosition();
		// Items are 110 units apart, so scrolling by tmpIndex * 110 brings the first claimable
		// item to the top. For example, tmpIndex 3 scrolls 330. Index 0 is already at the top
		// after ResetPosition, so no move is needed.
		if (tmpIndex > 0) 
		{
			HeroRoadPanel.FindChild("InfoPanel").GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0,tmpIndex*110,0));
		}
		log.Debug ("HeroRoadInfo  更新大侠之路完成");
	}	
	

	/// <summary>
	/// 第一次打开找resource创建大侠之路
	/// </summary>
	/// <returns>The hero road item.</returns>
	IEnumerator LoadHeroRoadItem()
	{
		if (m_welfareWindow == null) 
		{		
			yield break;	
		}
		HeroRoadInfo infoNode = m_GameSocket.m_heroRoadMsg.m_infoNode;

		int num = infoNode.infoList.Count;
		int level = 0;
		int gold = 0;

		Transform transParent = m_welfareWindow.transform.FindChild ("RightPanel/HeroRoad/InfoPanel");
		// Children under InfoPanel mean the items were built on an earlier call and the window has
		// not been destroyed since. Rebuilding them would create duplicates.
		if (transParent.childCount != 0) 
		{			
			UpdateHeroRoad();  //福利界面已打开时，更新大侠之路
			yield break;	
		}
		GameObject resObj = Resources.Load("Windows/BeginPanel/HeroRoadItem") as GameObject;
		for(int i=0;i<num;i++)
        {   //实例化界面item
			GameObject obj = Instantiate(resObj) as GameObject;
			// Every item and its direct children are moved to the welfare layer. Children nested
			// deeper keep the prefab's layer.
			obj.layer = (int)SceneObject.WELFARE;
			for(int j=0;j<obj.transform.childCount;j++)
			{
				obj.transform.GetChild(j).gameObject.layer = (int)SceneObject.WELFARE;
			}
			obj.name = "HeroRoadItem" + i;
			//父窗口
			obj.transform.parent = transParent;
			// Items are placed top-down, 110 units apart. For example, with num = 8, item 0 is at
			// y = 40 and item 7 at y = -730.
			obj.transform.localPosition = new Vector3(113.2f,(num-i)*110-840.0f,-2.0f);
			obj.transform.localScale = new Vector3(1,1,1);

			//设置等级
			obj.transform.FindChild("Btn").GetComponent<UIGameButtonMessage>().index = infoNode.infoList[i].sLevel;
			level = (int)infoNode.infoList[i].sLevel;
			gold = infoNode.infoList[i].nGold;
			UILabel label = obj.transform.FindChild("InfoPanel/Label").GetComponent<UILabel>();
			label.text = level + "级成长基金";
			label = obj.transform.FindChild("ItemPanel/Label").GetComponent<UILabel>();
			label.text = gold.ToString();
			label = obj.transform.FindChild("LabelDetail").GetComponent<UILabel>();
			label.text = "达到[ffe600]" + level + "[-]即可领取[ffe600]" + gold + "元宝[-]";
		}
    }

	/// <summary>
	/// 设置物品列表的信息
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="strItem">找到的字符串数组.</param>
	/// <param name="bShowEffect">是否显示获得的奖励特效.</param>
	private void SetRewardItemPanel(Transform parent, string[] strItem, bool bShowEffect)
	{
		for (int i = 1; i <= MAX_ITEM_NUM; ++i)
		{
			Transform item = parent.FindChild("Item" + i);
			if (item == null)
			{
				continue;
			}
			// Slots must be at least MAX_ITEM_NUM long. An empty string hides the slot.
			if (strItem[i - 1].Length == 0)
			{
				item.gameObject.SetActive(false);
			}
			else
			{
				int[] iItem = ConversionState.StringToConIntGround(strItem[i - 1]);
				if (iItem.Length == 0 || iItem.Length > 0 && iItem[0] == 0)
				{
					item.gameObject.SetActive(false);
				}
				else
				{
					string spriteName = string.Empty;
					if (iItem[1] == -1) //元宝
					{
						item.GetComponentInChildren<UISprite>().spriteName = "icn_gold";
						item.GetComponentInChildren<UILabel>().text = iItem[0].ToString();
						if (item.GetComponent<UIGameButtonMessage>() != null)
						{
							item.GetComponent<UIGameButtonMessage>().index = 0;
						}
					}
					else if (iItem[1] == -2) //拥刀币
					{
                            item.GetComponentInChildren<UISprite>().spriteName = "icon_mon";
						    // Tags -2 and -3 show the amount in units of ten thousand with integer
						    // division. For example, 250000 shows "25W" and 5000 shows "0W".
						    item.GetComponentInChildren<UILabel>().text = iItem[0] / 10000 + "W" ;
						if (item.GetComponent<UIGameButtonMessage>() != null)
						{
							item.GetComponent<UIGameButtonMessage>().index = 0;
						}
					}
					else if (iItem[1] == -3) //经验
					{
						item.GetComponentInChildren<UISprite>().spriteName = "icon_exp";
						item.GetComponentInChildren<UILabel>().text =iItem[0]/10000+ "W";
						if (item.GetComponent<UIGameButtonMessage>() != null)
						{
							item.GetComponent<UIGameButtonMessage>().index = 0;
						}
					}
                    else if (iItem[1] == -8) //伙伴没有图片，客户端判断显示不同图片
                    {
						// Partner ids have no icon in the item table, so the sprite is picked by
						// comparing against one fixed id. The index set here (-2 or -1) selects
						// the matching hard-coded branch in ItemShow.
						string spriteName2 = iItem[0] == 1070005 ? "icn_partner_01" : "icn_partner_02";
                        item.GetComponentInChildren<UISprite>().spriteName = spriteName2;
						item.GetComponentInChildren<UILabel>().text =string.Empty;
						if (item.GetComponent<UIGameButtonMessage>() != null)
						{
							item.GetComponent<UIGameButtonMessage>().index = iItem[0] == 1070005 ? -2 : -1;
						}
                    }
					else //物品
					{
						// An id missing from the item table leaves the sprite name empty and the
						// button index unchanged. A count of 1 is not printed.
						if (MainScript.GetDataBase.item.ContainsKey(iItem[0]))
						{
							spriteName = MainScript.GetDataBase.item[iItem[0]].m_strIcon;
							if (item.GetComponent<UIGameButtonMessage>() != null)
							{
								item.GetComponent<UIGameButtonMessage>().index = iItem[0];
							}
						}
						item.GetComponentInChildren<UISprite>().spriteName = spriteName;
						string itemCount = (iItem[1] != 1) ? iItem[1].ToString() : string.Empty;
						item.GetComponentInChildren<UILabel>().text = itemCount;
					}
					if (bShowEffect)
					{
                        ShowEffect(item);                        
					}
				}
			}
		}
	}


	/// <summary>
	/// 根据tag node整理道具信息
	/// </summary>
	/// <returns>The reward item info.</returns>
	/// <param name="tpBegin">tag node</param>
	private string[] GetRewardItemInfo(BaseBeginTemplate tpBegin)
	{
		// Nine slots hold every possible entry, of which the first MAX_ITEM_NUM are shown. Filled
		// entries are packed from the front. Items count only when their string is longer than
		// NULL_ITEM_LEN.
		string[] itemList = new string[] { "", "", "", "", "", "", "", "", "" };
		int index = 0;
		// Each entry uses the same "[value，tag]" form, with a full-width comma, that
		// SetRewardItemPanel parses. At most 3 currencies, 5 items and 1 partner can be added,
		// which is 9 and fits the array exactly.
		if (tpBegin.m_nGold != 0)
		{
			itemList[index++] = "[" + tpBegin.m_nGold + "，-1]";
		}
		if (tpBegin.m_nSilver != 0)
		{
			itemList[index++] = "[" + tpBegin.m_nSilver + "，-2]";
		}
		if (tpBegin.m_nExp != 0)
		{
			itemList[index++] = "[" + tpBegin.m_nExp + "，-3]";
		}
		if (tpBegin.m_strItem1.Length > NULL_ITEM_LEN)
		{
			itemList[index++] = tpBegin.m_strItem1;
		}
		if (tpBegin.m_strItem2.Length > NULL_ITEM_LEN)
		{
			itemList[index++] = tpBegin.m_strItem2;
		}
		if (tpBegin.m_strItem3.Length > NULL_ITEM_LEN)
		{
			itemList[index++] = tpBegin.m_strItem3;
		}
		if (tpBegin.m_strItem4.Length > NULL_ITEM_LEN)
		{
			itemList[index++] = tpBegin.m_strItem4;
		}
		if (tpBegin.m_strItem5.Length > NULL_ITEM_LEN)
		{
			itemList[index++] = tpBegin.m_strItem5;
		}
        if (tpBegin.m_nPartnerID != 0)
		{
			itemList[index++] = "[" + tpBegin.m_nPartnerID.ToString() + "，-8]";
		}
		return itemList;
	}

	/// <summary>
	/// Packs an activity tier's rewards into six entries in the same "[value，tag]" form, currencies
	/// first with tags -1 to -6. Items are then added as "[id，count]" only while fewer than
	/// MAX_ITEM_NUM entries are used. If all six currency fields are set, no items appear. Null
	/// items are skipped.
	/// </summary>
	private string[] GetRewardItemInfo(ActiveReward reward)
	{
		string[] itemList = new string[] { "", "", "", "", "", "" };
		int index = 0;
		if (reward.nGold != 0)
		{
			itemList[index++] = "[" + reward.nGold + "，-1]";
		}
		if (reward.nSilver != 0)
		{
			itemList[index++] = "[" + reward.nSilver + "，-2]";
		}
		if (reward.nXiuwei != 0)
		{
			itemList[index++] = "[" + reward.nXiuwei + "，-3]";
		}
		if (reward.nLilian != 0)
		{
			itemList[index++] = "[" + reward.nLilian + "，-4]";
		}
		if (reward.sBW != 0)
		{
			itemList[index++] = "[" + reward.sBW + "，-5]";
		}
		if (reward.sJH != 0)
		{
			itemList[index++] = "[" + reward.sJH + "，-6]";
		}


		for (int i = 0; i < reward.items.Count;++i)
		{
			ActiveItem item = reward.items[i];
			if (index < MAX_ITEM_NUM && item != null)
			{
				itemList[index++] = "[" + item.nID + "，" + item.sNum + "]";
			}
		}
		return itemList;

	}

	/// <summary>
	/// 关闭福利界面回调
	/// </summary>
	/// <param name="index">Index.</param>
	public void Welfare_CloseWnd_Event(int index)
	{
		if (m_welfareWindow)
		{
			DestroyObject(m_welfareWindow);
			m_welfareWindow = null;
		}
		m_leftPanel = null;
		m_rightPanel = null;
		m_preRightInfo = null;
		m_preLeftInfo = null;
        m_inviteRewardWindow = null;
        isOnfous = false;
		Resources.UnloadUnusedAssets();
        System.GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1.0f);
	}

	/// <summary>
	/// Asks for confirmation unless the player has turned the prompt off. The method name is passed
	/// as a string, so it must match ComfirmHeroRoadBuy_Event.
	/// </summary>
	public void HeroRoadBuy_Event(int index)
	{
        if (showBuyHeroRoadTip)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("购买需要1000元宝，是否购买？", "ComfirmHeroRoadBuy_Event",true);
        }
        else
        {
            ComfirmHeroRoadBuy_Event();
        }
	}

    /// <summary>
    /// 提示窗口确认后隐藏
    /// </summary>
    void ComfirmHeroRoadBuy_Event()
    {
        if (UIGamePromptHandle.m_ChooseTipWindow_checked)//是否不再弹出提示
        {
            showBuyHeroRoadTip = false;
        }
        MainScript.GetAnchor.GetComponent<HeroRoadHandle>().SendHeroRoadBuy();
        // The static checkbox flag is cleared after it is read, so the next prompt, from any
        // caller, starts unticked.
        UIGamePromptHandle.m_ChooseTipWindow_checked = false;
    }

	/// <summary>
	/// index comes from the clicked button and is sent as a short in the hero-road reward request.
	/// </summary>
	public void HeroRoadGetReward_Event(int index)
	{
		log.Debug("reward index:" + index);
		MainScript.GetAnchor.GetComponent<HeroRoadHandle>().SendHeroRoadGetReward((short)index);
	}

	/// <summary>
	/// 发送请求福利信息
	/// </summary>
	public void SendGetWelfareInfo()
	{
		// 福利界面
		if (m_welfareWindow == null)
		{
			m_welfareWindow = LoadResources.GetResourceObject("Windows/BeginPanel/WelfarePanel", MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI(m_welfareWindow);
		}
		m_leftPanel = m_welfareWindow.transform.FindChild("LeftPanel");
		m_rightPanel = m_welfareWindow.transform.FindChild("RightPanel");
		m_preRightInfo = null;
		m_preLeftInfo = null;

        isOnfous = true;


		OpenWelfareWindow();
		
		log.Debug("发送请求福利信息state:");
		questWelfareInfo();
	}

	public void Welfare_Charge_Event(int index)
	{
		MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
	}
	
	/// <summary>
	/// Both replies arrive after the window is already shown. The activity reply rebuilds the
	/// activity buttons through ReceiveFestivalData and UpdateActiveInfo.
	/// </summary>
	private void questWelfareInfo()
	{
		MainScript.GetAnchor.GetComponent<HeroRoadHandle>().SendGetHeroRoadInfo();
		SendGetAllActiveInfo();
	}

    /// <summary>
    /// 给道具增加特效
    /// </summary>
    /// <param name="parent">父类</param>
    public void ShowEffect(Transform parent)
    {
        string str = "effect_40063";
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform p = parent.GetChild(i);
            if (p)
            {
                if (p.name.Contains(str))
                {
                    return;
                }
            }
        }


        int layer = (int)SceneObject.WELFARE;
        GameObject resObj = Resources.Load("Effects/" + str) as GameObject;
        if (resObj != null)
        {
            GameObject obj = Instantiate(resObj) as GameObject;
            for (int j = 0; j < obj.transform.childCount; j++)
            {
                obj.transform.GetChild(j).gameObject.layer = layer;
            }
            obj.transform.parent = parent;
            obj.transform.localPosition = new Vector3(0, 0, -2.0f);
            obj.transform.localScale = new Vector3(1, 1, 1);
        }


    }

    /// <summary>
    /// 点击道具，查看具体信息
    /// </summary>
    /// <param name="id">传入的道具id</param>
    public void ItemShow(int id)
    {
        log.Debug("道具id为  ： " + id);
        if (id == 0)
        {
            return;
        }
        if (id == -1)
        {
            //名字
            string name = "[fb95ff]东方教主"; //紫色
            //图标
            string icon = "icn_partner_02";
            //描述
            string info = "[-]伙伴星级：\n[-]伙伴技能：[ffe600]伤害+晕眩" + "\n[-]伙伴介绍：[ffe600]日月神教教主，武功盖世！";
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(name, icon, info);

            GameObject window = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            window.transform.FindChild("Stars/star1").gameObject.SetActive(true);//显示星级
            window.transform.FindChild("Stars/star2").gameObject.SetActive(true);
            window.transform.FindChild("Stars/star3").gameObject.SetActive(true);
        }
        else if (id == -2)
        {
            //名字
            string name = "[00dfff]周芷偌"; //蓝色
            //图标
            string icon = "icn_partner_01";
            //描述
            string info = "[-]伙伴星级：\n[-]伙伴技能：[ffe600]伤害+吸血" + "\n[-]伙伴介绍：[ffe600]本性善良，冰雪聪明！";
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(name, icon, info);

            GameObject window = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            window.transform.FindChild("Stars/star1").gameObject.SetActive(true);//显示星级
            window.transform.FindChild("Stars/star2").gameObject.SetActive(true);
            window.transform.FindChild("Stars/star3").gameObject.SetActive(false);
        }
        else  //物品
        {
            //名字
            string name = m_DataBase.item[id].m_strName;
            //图标
            string icon = m_DataBase.item[id].m_strIcon;
            //描述
            //出售价格
            int saleP = m_DataBase.item[id].m_nSalep;
            string saleStr = string.Empty;
            if (saleP == 0)
            {
                saleStr = "[ff3232]不可出售";
            }
            else
            {
                saleStr = "[-]出售价格：[ffe600]" + saleP;
            }
            string info = "[-]使用等级：[ffe600]" + m_DataBase.item[id].m_nUseLv +
                                   "\n[-]道具效果：[-]" + m_DataBase.item[id].m_strTips1 +
                                   "\n[-]道具获得：[-]" + m_DataBase.item[id].m_strTips2 + "\n" + saleStr;
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(name, icon, info);

            GameObject window = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            window.transform.FindChild("Stars/star1").gameObject.SetActive(false);
            window.transform.FindChild("Stars/star2").gameObject.SetActive(false);
            window.transform.FindChild("Stars/star3").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新活动界面
    /// </summary>
    public void UpdateActiveInfo()
    {
        if (null == m_welfareWindow)
        {
            log.Error("福利面板未初始化，at UIGameWelfareHandle.UpdateActiveInfo()");
            return;
        }
        List<Button> removeList = new List<Button>();
        foreach (Button item in buttonList)
        {
            if (item.name == "Invite" || item.name == "Share" || item.name == "HeroRoad")
            {
                continue;
            }
            removeList.Add(item);
        }
        foreach (Button item in removeList)
        {
            buttonList.Remove(item);
            Transform oldBtn = m_leftPanel.FindChild(item.name);
            if (oldBtn != null)
            {
                // The objects are detached before Destroy because Destroy takes effect only at the
                // end of the frame. The new clones get the same names, and FindChild would
                // otherwise still find the old objects.
                oldBtn.parent = null;
                Destroy(oldBtn.gameObject);
            }
            Transform oldPage = m_rightPanel.FindChild(item.name);
            if (oldPage != null)
            {
                oldPage.parent = null;
                Destroy(oldPage.gameObject);
            }
        }
        removeList.Clear();
        ActiveAllInfo info = m_GameSocket.m_FestivalMessage.m_activeAllInfo;
        int count = info.bNum;
        int index = 0;
        for (int i = 0; i < count; ++i)
        {
            // index goes up before the null check, so it always equals i + 1. UpdateAllReward
            // depends on that when it rebuilds names as PANEL_STYLE + sStyle + (i + 1).
            ++index;

            ActiveInfo ainfo = info.infoList[i];
            int style = ainfo.sStyle / WelfareMoudle.SPLIT_NUM;
            Transform orginPanel = m_rightPanel.FindChild("TemplatePanel" + style);//获取不同类型的Panel
            Transform btnPanel = m_leftPanel.FindChild("TemplateBtn");//按钮模板
            if (orginPanel == null || btnPanel == null)
            {
                log.Error("orginPanel is null:" + ainfo.sStyle);
                continue;
            }
            //按钮
            GameObject btnPanelClone = Instantiate(btnPanel.gameObject) as GameObject;
            if (btnPanelClone != null)
            {
                btnPanelClone.transform.FindChild("Panel/Label").GetComponent<UILabel>().text = ainfo.strName;
                btnPanelClone.transform.FindChild("Panel").GetComponent<TweenScale>().enabled = false;
                btnPanelClone.GetComponent<UIGameButtonMessage>().index = ainfo.sStyle;//记录活动样式
                btnPanelClone.GetComponent<UIGameButtonMessage>().functionName = "Welfare_LeftBtn_Event";
                btnPanelClone.GetComponent<UIGameButtonMessage>().isPassTransform = true;//点击自己就可以

                btnPanelClone.transform.parent = m_leftPanel;
                // For example, sStyle 301 at position 2 gives the name "PanelStyle3012". The page
                // clone below takes the same name, so Welfare_LeftBtn_Event finds both from one
                // click.
                btnPanelClone.name = PANEL_STYLE + ainfo.sStyle + index;
                btnPanelClone.transform.localScale = Vector3.one;
                // This position is provisional. UpdateLeftChild below lays out the whole column
                // again.
                btnPanelClone.transform.localPosition = new Vector3(-380, -35 - index * 125, -1.1f);
                Button tbutton = new Button();
                tbutton.name = btnPanelClone.name;
                tbutton.show = true;
                tbutton.canGot = false;
                buttonList.Add(tbutton);
                if (style == (int)WelfareMoudle.welStyle.Award)//大侠奖励
                {
                    // Result 0 means a tier can be claimed, 1 means tiers are still pending, and 2
                    // means every tier has been claimed, so the button is hidden.
                    int result = UpdateActiveReward(ainfo);
                    switch (result)
                    {
                        case 0:
                            tbutton.canGot = true;
                            break;
                        case 1:
                            break;
                        case 2:
                            tbutton.canGot = false;
                            tbutton.show = false;
                            break;
                    }
                }
                UpdateLeftChild();
            }
            log.Debug("i:" + index + " style:" + ainfo.sStyle);
            //右边面板
            GameObject panel = Instantiate(orginPanel.gameObject) as GameObject;
            panel.transform.parent = m_rightPanel;
            panel.transform.localScale = Vector3.one;
            // New pages start at x = 3000, out of view, the same hidden position
            // Welfare_LeftBtn_Event uses.
            panel.transform.localPosition = new Vector3(3000, 0, -1);
            panel.name = btnPanelClone.name;
            int type = ainfo.sStyle / WelfareMoudle.SPLIT_NUM;
            if (type == (int)WelfareMoudle.welStyle.Template)
            {
                string temp = ainfo.strInfo;
                panel.transform.FindChild("Label").GetComponent<UILabel>().text = ConversionState.GetTextWithNewLine(temp);
            }
            else if (type == (int)WelfareMoudle.welStyle.TextShow)
            {

                string temp = ainfo.strInfo;
                panel.transform.FindChild("Label").GetComponent<UILabel>().text = ConversionState.GetTextWithNewLine(temp);
                UITexture tex = panel.transform.FindChild("Texture").GetComponent<UITexture>();
                // The texture is loaded from Resources by the full sStyle. A missing file is
                // logged and the page keeps the prefab's texture.
                Texture2D texture = Resources.Load("UI/begin/" + ainfo.sStyle, typeof(Texture2D)) as Texture2D;
                if (texture == null)
                {
                    log.Error("cannot find texture:UI/begin/" + ainfo.sStyle);
                }
                else
                {
                    tex.mainTexture = texture;
                }
            }
            else if (type == (int)WelfareMoudle.welStyle.TextureShow)
            {
                UITexture tex = panel.transform.FindChild("Texture").GetComponent<UITexture>();
                Texture2D bg = Resources.Load("UI/begin/" + ainfo.sStyle, typeof(Texture2D)) as Texture2D;
                if (bg == null)
                {
                    log.Error("cannot find texture:UI/begin/" + ainfo.sStyle);
                }
                else
                {
                    tex.mainTexture = bg;
                }
            }
            else if (type == (int)WelfareMoudle.welStyle.Award)//大侠奖励
            {
                SetActiveReward(panel.transform.FindChild("InfoPanel"), ainfo);
            }
        }
    }

    /// <summary>
    /// Rebuilds only the activity entries in buttonList, without touching any UI, while the window
    /// is closed. It uses the same names as UpdateActiveInfo. The main-screen badge is refreshed
    /// only when an Award activity has a claimable tier.
    /// </summary>
    public void UpdateActiveInfo_notOnfoucs()
    {
        List<Button> removeList = new List<Button>();
        foreach (Button item in buttonList)
        {
            if (item.name == "Invite" || item.name == "Share" || item.name == "HeroRoad")
            {
                continue;
            }
            removeList.Add(item);
        }
        foreach (Button item in removeList)
        {
            buttonList.Remove(item);
        }
        removeList.Clear();
        ActiveAllInfo info = m_GameSocket.m_FestivalMessage.m_activeAllInfo;
        int count = info.bNum;
        int index = 0;
        for (int i = 0; i < count; ++i)
        {
            ++index;

            ActiveInfo ainfo = info.infoList[i];
            int style = ainfo.sStyle / WelfareMoudle.SPLIT_NUM;
            log.Debug("i:" + index + " style:" + ainfo.sStyle);
            //按钮
            string tempName = PANEL_STYLE + ainfo.sStyle + index;
            Button tbutton = new Button();
            tbutton.name = tempName;
            tbutton.show = true;
            tbutton.canGot = false;
            buttonList.Add(tbutton);
            if (style == (int)WelfareMoudle.welStyle.Award)//大侠奖励
            {
                int result = UpdateActiveReward(ainfo);
                switch (result)
                {
                    case 0:
                        tbutton.canGot = true;
                        StartCoroutine(SetMainUIShow());
                        break;
                    case 1:
                        break;
                    case 2:
                        tbutton.canGot = false;
                        tbutton.show = false;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 设置活动的回调
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="info"></param>
    void SetActiveReward(Transform panel, ActiveInfo info)
    {
        string[] titles = { "", "累计充值", "单笔充值", "累计消费" };
        GameObject resObj = Resources.Load("Windows/BeginPanel/CostItem") as GameObject;
        for (int i = 0, count = info.rewards.Count; i < count; ++i)
        {
            GameObject obj = Instantiate(resObj) as GameObject;
            obj.layer = (int)SceneObject.WELFARE;
            for (int j = 0; j < obj.transform.childCount; j++)
            {
                obj.transform.GetChild(j).gameObject.layer = (int)SceneObject.WELFARE;
            }
            obj.name = "CostItem" + i;
            obj.transform.parent = panel;
            obj.transform.localPosition = new Vector3(113.2f, -250 - 134 * i, 0.0f);
            obj.transform.localScale = new Vector3(1, 1, 1);
            Transform btn = obj.transform.FindChild("Reward");
            // With a single tier the claim button is hidden. Otherwise the button carries a
            // 1-based tier index that SendGetActiveReward sends along with m_activeID.
            if (count == 1)
            {
                btn.gameObject.SetActive(false);
            }
            else
            {
                btn.GetComponent<UIGameButtonMessage>().index = i + 1;
                btn.GetComponent<UIGameButtonMessage>().functionName = "SendGetActiveReward";
            }

            //奖励
            ActiveReward item = info.rewards[i];
            string[] strItem = GetRewardItemInfo(item);
            SetRewardItemPanel(obj.transform, strItem, false);

            //标题
            Transform tr = obj.transform.FindChild("LabelName");
            if (tr != null && tr.gameObject.activeSelf)
            {
                tr.GetComponent<UILabel>().text = titles[(int)info.sID] + info.rewards[i].nMoney + "元宝";
            }
        }
        panel.GetComponent<UIDraggablePanel>().ResetPosition();
        int seat = CalcRewardIndex(info);
        // For example, tier states [2, 2, 0, 1] give seat 2 and a scroll of 268, which brings the
        // third row to the top.
        panel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, seat * 134, 0));

        //时间
        Transform timeTr = panel.parent.FindChild("LabelTime");
        if (timeTr != null)
        {

            SetActivityTimeLabel(timeTr, info.nStartTime, info.nEndTime);
        }

        //标题
        Transform titleTr = panel.parent.FindChild("LabelName");
        if (titleTr != null)
        {
            if (info.bType == 0)
            {
                titleTr.gameObject.SetActive(true);
                titleTr.GetComponent<UILabel>().text = info.strName + "：";
            }
            else if (info.bType == 1)
            {
                titleTr.gameObject.SetActive(false);
            }
        }

        UpdateActiveReward(panel, info);
    }

    /// <summary>
    /// Writes the range as "yyyy.MM.dd HH:mm~yyyy.MM.dd HH:mm", with both ends converted by
    /// ConversionState.FROM_UNIXTIME.
    /// </summary>
    private void SetActivityTimeLabel(Transform transTime, int startTime, int endTime)
    {
        if (transTime == null)
        {
            log.Warn("活动时间label为空!");
            return;
        }
        UILabel label = transTime.GetComponent<UILabel>();
        string timedesc = string.Empty;
        DateTime time = ConversionState.FROM_UNIXTIME(startTime);
        timedesc += time.ToString("yyyy.MM.dd HH:mm");
        timedesc += "~";
        time = ConversionState.FROM_UNIXTIME(endTime);
        timedesc += time.ToString("yyyy.MM.dd HH:mm");
        label.text = timedesc ;
        
    }

    /// <summary>
    /// Returns the index of the first tier with bState 0 (claimable). It returns 0 when none is
    /// claimable or info is null, so the list stays at the top.
    /// </summary>
    private int CalcRewardIndex(ActiveInfo info)
    {
        int index = 0;
        if (info == null)
        {
            return index;
        }
        for (int i = 0; i < info.rewards.Count; ++i)
        {
            ActiveReward reward = info.rewards[i];
            if (reward != null && reward.bState == 0)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Works out an activity's state from its tier states alone. It returns 0 as soon as any tier
    /// is claimable, 2 when every tier has been claimed, and 1 otherwise. For example, [2, 1] gives
    /// 1 and [2, 2] gives 2. An activity with no tiers gives 2, because receive and Count are both
    /// 0.
    /// </summary>
    private int UpdateActiveReward(ActiveInfo info)
    {
        int result = 1;
        int receive = 0;
        for (int i = 0; i < info.rewards.Count; i++)
        {
            ActiveReward tp = info.rewards[i];
            if (tp.bState == 0)
            {
                result = 0;
                break;
            }
            if (tp.bState == 2)
            {
                receive++;
            }
        }

        if (result != 0 && receive == info.rewards.Count)
        {
            result = 2;
        }
        return result;
    }

    /// <summary>
    /// Restyles each CostItem claim button by tier state. bState 2 is claimed, 0 is claimable, 1 is
    /// not reached. It updates the page's progress labels first. parent.parent is the cloned page,
    /// whose name is also the button's name, so the left entry is hidden once every tier is claimed
    /// and pulses while any tier can be claimed.
    /// </summary>
    public void UpdateActiveReward(Transform parent, ActiveInfo info)
    {
        if (null == m_welfareWindow || null == parent)
        {
            return;
        }
        UpdateTotalCostGoldLabel(parent.parent, info);

        bool canGet = false;
        int receive = 0;
        for (int i = 0; i < info.rewards.Count; ++i)
        {
            Transform reward = parent.FindChild("CostItem" + i + "/Reward");
            if (reward == null)
            {
                continue;
            }
            ActiveReward tp = info.rewards[i];
            if (tp.bState == 2)//已领取
            {
                reward.GetComponent<BoxCollider>().enabled = false;
                reward.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_02";
                reward.FindChild("Label").GetComponent<UILabel>().text = "已领取";
                reward.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
                receive++;
            }
            else if (tp.bState == 0)//可领取
            {
                reward.GetComponent<BoxCollider>().enabled = true;
                reward.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_01";
                reward.FindChild("Label").GetComponent<UILabel>().text = "领取奖励";
                reward.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
                canGet = true;
            }
            else if (tp.bState == 1)//未达成
            {
                reward.GetComponent<BoxCollider>().enabled = false;
                reward.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_02";
                reward.FindChild("Label").GetComponent<UILabel>().text = "未领取";
                reward.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
            }
        }
        if (info.rewards.Count == receive)
        {
            SetButton(parent.parent.name, false, canGet);
        }
        else
        {
            SetButton(parent.parent.name, true, canGet);
        }
        if (isOnfous)
        {
            StartCoroutine(UpdateLeftChildEffect());
        }
        else
        {
            StartCoroutine(SetMainUIShow());
        }
    }

    /// <summary>
    /// Refreshes the claim buttons of every Award-style page after a claim reply. Pages are found
    /// by the names UpdateActiveInfo gave them. This only works while infoList keeps the order it
    /// had when the pages were built; a page that cannot be found is skipped.
    /// </summary>
    private void UpdateAllReward()
    {
        if (null == m_welfareWindow)
        {
            return;
        }
        log.Debug("+++++++++更新奖励道具领取");
        Transform orginPanel = null;
        ActiveAllInfo info = m_GameSocket.m_FestivalMessage.m_activeAllInfo;
        int count = info.infoList.Count;
        for (int i = 0; i < count; ++i)
        {
            ActiveInfo ainfo = info.infoList[i];
            if ((ainfo.sStyle / WelfareMoudle.SPLIT_NUM) == (int)WelfareMoudle.welStyle.Award)//大侠奖励
            {
                orginPanel = m_rightPanel.FindChild(PANEL_STYLE + ainfo.sStyle + (i + 1) + "/InfoPanel");
                log.Debug("parentPanel" + orginPanel);
                if (null != orginPanel)
                {
                    UpdateActiveReward(orginPanel, ainfo);
                }
            }
        }
    }

    /// <summary>
    /// 更新总共消费元宝数
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="info"></param>
    public void UpdateTotalCostGoldLabel(Transform parent, ActiveInfo info)
    {
        if (null == m_welfareWindow || null == parent)
        {
            return;
        }

        // The progress target defaults to the last tier, at bRewardLen - 1, and is lowered to the
        // first tier the player has not yet reached. For example, with tiers 100, 500 and 1000 and
        // a charge of 620, the target is 1000 and the slider is 0.62. With a charge of 1200 no
        // tier is above it, so the label reads "1200/1000" and the slider value is 1.2. bRewardLen
        // must be between 1 and rewards.Count.
        int nextMoney = info.rewards[info.bRewardLen - 1].nMoney;
        int curMoney = info.nChargeNum;
        for (int i = 0; i < info.rewards.Count; ++i)
        {
            ActiveReward reward = info.rewards[i];
            if (curMoney < reward.nMoney)
            {
                nextMoney = reward.nMoney;
                break;
            }
        }

        Transform totalTr = parent.FindChild("GoldInfo");
        if (totalTr != null)
        {
            // bType 0 shows the progress bar. bType 1 hides it, matching the title handling in
            // SetActiveReward.
            if (info.bType == 0)
            {
                totalTr.gameObject.SetActive(true);
                totalTr.GetComponent<UISlider>().sliderValue = (float)curMoney / (float)nextMoney;
                totalTr.FindChild("LabelGold").GetComponent<UILabel>().text = curMoney + "/" + nextMoney;
            }
            else if (info.bType == 1)
            {
                totalTr.gameObject.SetActive(false);
            }
        }

        Transform t2 = parent.FindChild("LabelInfo2");
        if (t2  != null)
        {

            t2.GetComponent<UILabel>().text = info.strInfo;
        }

        Transform t3 = parent.FindChild("LabelRule2");
        if (t3 != null)
        {
            t3.GetComponent<UILabel>().text = info.strRule;
        }

    }

    /// <summary>
    /// 发送查询累计消费
    /// </summary>
    public void SendTotalCostInfo()
    {
        log.Debug("发送 圣诞消费信息");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)ActiveModuleNS.ByType.none), (byte)GameSocket.MOUDLE.ACTIVE, (byte)ActiveModuleNS.ActiveMod.totalCostInfo);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 发送领取累计消费
    /// </summary>
    /// <param name="rewardID"></param>
    public void SendTotalCostReward(int rewardID)
    {
        short reward = (short)rewardID;
        log.Debug("发送 圣诞消费奖励领取:" + rewardID);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)ActiveModuleNS.ByType.s, 0), (byte)GameSocket.MOUDLE.ACTIVE, (byte)ActiveModuleNS.ActiveMod.totalCostGet);
        m_GameSocket.m_SendCache.WriteShort((short)rewardID);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void SendGetAllActiveInfo()
    {
        log.Debug("发送获取所有消费活动信息");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)ActiveModuleNS.ByType.none), (byte)GameSocket.MOUDLE.ACTIVE, (byte)ActiveModuleNS.ActiveMod.allinfo);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// Sends the activity id from the last selected activity button, then the 1-based tier index
    /// from the clicked CostItem button. Claiming on a page other than the selected one would send
    /// the wrong id, because m_activeID follows the left selection.
    /// </summary>
    public void SendGetActiveReward(int index)
    {
        log.Debug("发送获取消费活动奖励:" + m_activeID + " index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght((byte)ActiveModuleNS.ByType.ss, 0), (byte)GameSocket.MOUDLE.ACTIVE, (byte)ActiveModuleNS.ActiveMod.getReward);
        m_GameSocket.m_SendCache.WriteShort(m_activeID);
        m_GameSocket.m_SendCache.WriteShort((short)index);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// Routes festival and activity replies to their handlers. Most handlers are reached through
    /// the component on MainScript's anchor, not through this instance. The activity list reply
    /// rebuilds either the open window or only buttonList, depending on isOnfous. The five invite
    /// replies are dropped while showShareSDK is false.
    /// </summary>
    public void ReceiveFestivalData(ReceiveState state)
    {
        switch (state)
        {
            case ReceiveState.FestivalGetReward:	//联动领取道具
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().hideNpcLogo();
                break;
            case ReceiveState.TotalCostInfo:		//累计消费数据
                MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().UpdateActiveInfo();
                break;
            case ReceiveState.TotalCostReward:		//领取累计消费
                break;
            case ReceiveState.TotalCostPush:		// 累计消费
                break;
            case ReceiveState.Is_Get_Reward:
                // 打开既领面板
                MainScript.GetAnchor.GetComponent<CollectRewardHandle>().OpenCollectWindow((int)CollectRewardHandle.CollectRewardType.SIGN_PANEL);
                break;
            case ReceiveState.SpringRewardPush:		// 孙悟空推送
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().AddNpc(1068001);
                break;
            case ReceiveState.SpringGetReward:		// 孙悟空领取
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ShowNpcLogo(1068001);
                break;
            case ReceiveState.SpringActiveEnd:		// 春节活动结束
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().DeleteNpc(1068001);
                break;
            case ReceiveState.ActiveAllInfo:	// 活动数据
                if (isOnfous)
                {
                    MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().UpdateActiveInfo();
                }
                else
                {
                    MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().UpdateActiveInfo_notOnfoucs();
                }
                break;
            case ReceiveState.ActiveGetReward:	//领取道具结果
                log.Debug("todo update reward");
                // A claim reply only restyles the existing pages. It does not rebuild them.
                MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().UpdateAllReward();
                break;
            case ReceiveState.OpenInvitePanel://打开一呼百应面板
                if (!showShareSDK) break;
                log.Debug("打开一呼百应界面");
                MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().Update_InvitePanel();
                break;
            case ReceiveState.OpenInviteRewardPanel:
                //打开一呼百应奖励界面
                if (!showShareSDK) break;
                log.Debug("打开一呼百应奖励界面");
                MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().Update_RewardWnd();
                break;
            case ReceiveState.GetInviteReward:
                //获取一呼百应分享奖励
                if (!showShareSDK) break;
                log.Debug("获取一呼百应的奖励");
                MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().Update_AfterGetReward();
                break;
            case ReceiveState.UseInviteCode:
                //服务器返回使用邀请码的结果
                if (!showShareSDK) break;
                log.Debug("收到使用邀请码后返回的消息");
                MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().UseInviteCodeResultHandler();
                break;
            case ReceiveState.CanGetInviteReward:
                //服务器返回是否有邀请奖励可以领取
                if (!showShareSDK) break;
                log.Debug("收到一呼百应中是否有奖励可以领取信息");
                MainScript.GetAnchor.GetComponent<UIGameWelfareHandle>().UpdateInviteButton();
                break;
            default:
                break;
        }
    }


    public void GetNewFestivalMessage()
    {
        SendGetAllActiveInfo();
    }



    public void GetNewHeroRoadMessage()
    {
        MainScript.GetAnchor.GetComponent<HeroRoadHandle>().SendGetHeroRoadInfo();
    }
}
