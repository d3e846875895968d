/*
 * Drives the rebate (welfare) window and the main-screen button that opens it, from the begin-info
 * and fixed-charge replies sent by the game server. Start and the GetNew* methods send a
 * begin-info request; ReceiveData routes each reply to BeginAllInfoHandle or
 * UpdateFirstRebateCharge, which set the parallel buttons_Show and buttons_CanGot flags and then
 * refresh the main button through the SetMainUIShow coroutine. The window's own panels are filled
 * only while isOnfous is true. isOnfous is set by SendGetRebateInfo and cleared by
 * Rebate_CloseWnd_Event, so the window must be loaded before any panel update runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

/// <summary>
/// Kept in a static _instance that Start assigns, so other scripts can reach the live handler
/// through instance.
/// </summary>
public class UIGameRebateHandle : MonoBehaviour {
	/// <summary>
	/// Each name is used as a child name under both the left and the right panel, so the tab button
	/// and its content page must be named exactly like this; index 0 is the first-charge part and
	/// index 1 the fixed-charge rebate part in every flag array below.
	/// </summary>
	private string[] buttons = new string[] { "FirstCharge", "RebateFirstCharge" };

	public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameRebateHandle));
    private const string BTN_SPRITE_SEL = "btnl_01";
    private const string BTN_SPRITE_UNSEL = "btnl_02";
    private const string BTN_SPRITE_REC_ON = "new_btn_rec1";
    private const string BTN_SPRITE_REC_OFF = "new_btn_rec2";

    /// <summary>
    /// SetRewardItemPanel fills slots Item1 to Item6, so no more than this many rewards are shown.
    /// </summary>
    private const int MAX_ITEM_NUM = 6;
    /// <summary>
    /// An item string counts as a reward only when it is longer than this; shorter strings are
    /// dropped by GetRewardItemInfo.
    /// </summary>
    private const int NULL_ITEM_LEN = 6;

    public GameSocket m_GameSocket;
    public DataBase m_DataBase;
	/// <summary>
	/// Loaded lazily by SendGetRebateInfo and destroyed by Rebate_CloseWnd_Event; null means the
	/// window is closed.
	/// </summary>
	private GameObject m_rebateWindow = null;
	private Transform m_leftPanel = null;
    private Transform m_rightPanel = null;
    /// <summary>
    /// The left tab and right page that are currently selected; reset to null on open and close so
    /// the first selection always repaints.
    /// </summary>
    private Transform m_preLeftInfo = null;
    private Transform m_preRightInfo = null;
    private static UIGameRebateHandle _instance = null;
	public static UIGameRebateHandle instance
	{
		get
		{
			return _instance;
		}
	}
	// the button's state variable
	private bool[] buttons_Show;
	/// <summary>
	/// True only while the rebate window is open; the panel update methods return early without it,
	/// because m_leftPanel and m_rightPanel are null then.
	/// </summary>
	public bool isOnfous = false;
	/// <summary>
	/// Parallel to buttons: true when that part has a reward ready to claim, which turns on its tab
	/// animation and adds to the count on the main button.
	/// </summary>
	private bool[] buttons_CanGot;
	// Use this for initialization
	void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase = MainScript.GetDataBase;
		_instance = this;
		// The request is sent at once; the reply arrives later through ReceiveData and only
		// updates the main-screen button, because isOnfous is still false.
		SendButton_ShowOrNot();
	}
	
	// Update is called once per frame
	void Update()
	{

	}
	// send data to server for questing all information of the rebate window
	private void SendButton_ShowOrNot()
	{
		// Both arrays are sized from buttons, so adding a name to buttons extends every loop that
		// walks them.
		buttons_Show = new bool[buttons.Length];
		buttons_CanGot = new bool[buttons.Length];
		for (int i = 0; i < buttons_Show.Length; i++) {
			buttons_Show[i] = false;
			buttons_CanGot[i] = false;
		}
		questBeginInfo();
    }

    /// <summary>
    /// Asks the server for the full begin info; the answer comes back as ReceiveState.BeginAllInfo.
    /// Every refresh in this class goes through this one request.
    /// </summary>
    private void questBeginInfo() {
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0), 40, 0);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}

    private void BeginAllInfoHandle()
    {
		BeginInfo info1 = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[0];
		// 首充按钮不显示
		SetButton_ShowOrNot (0, false);
        // 返利部分的按钮默认是显示的
        SetButton_ShowOrNot(1, true);
		// 根据固额充值的返利返回信息来决定返利部分（固额充值）的按钮是否显示
        short firstCharge = m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargeState;
        // The ternary's value is unused; it only sets the flag. A fixed-charge state of HAVE hides
        // the rebate tab, and any other state keeps it shown.
        int isShow = (firstCharge == (int)FirstChargeRes.orchid_FIXED_GIF_HAVE)
                        ? SetButton_ShowOrNot(1, false)
                        : SetButton_ShowOrNot(1, true);
        // 根据固额充值的返利返回信息来启动或关闭按钮的动效
        if (firstCharge == (int)FirstChargeRes.orchid_FIXED_GIF_SHOW)
        {
            // 按钮有动效
            buttons_CanGot[1] = true;
        }
        else
        {
            // 禁用按钮的动效
            buttons_CanGot[1] = false;
        }
        // 根据所有的UI的可显示结果来显示主界面的按钮
        ShowMainUI();
		// Without the open window only the main-screen button is refreshed; the panels are filled
		// on the next reply after SendGetRebateInfo.
		if (!isOnfous)//用户没有开启福利界面,返回
			return;
		if (buttons_Show [0]) {// 首充信息
			UpdateFirstCharge();
		}
		if (buttons_Show [1]) {// 充值返利信息
			UpdateFirstRebateCharge(0);// 刷新所有信息
		}
        // 打开返利窗口

        OpenRebateWindow();
    }
	/// <summary>
	/// The main button is shown when at least one part is visible; for example buttons_Show {false,
	/// true} shows it, and {false, false} hides it.
	/// </summary>
	private void ShowMainUI(){
		bool ifShow = false;
		for (int i = 0;i < buttons.Length;i ++){
			if (buttons_Show[i]){
				ifShow = true;
				break;
			}
		}
		StartCoroutine(SetMainUIShow(ifShow));
	}
	/// <summary>
	/// The main panel may not exist yet when the first reply arrives, so this polls for the button
	/// every 0.1 seconds until it can be found.
	/// </summary>
	private IEnumerator SetMainUIShow(bool _show){
		// 等待主界面的创建完成, 比较重要
		Transform rebateButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_8");
		while(rebateButton == null){
			yield return new WaitForSeconds(0.1f);
			rebateButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_8");
		}
		if(_show==true)
 		{
			rebateButton.gameObject.SetActive(true);
			// 可领取时，frame标记领取数量全部显示，显示特效
			Transform effect = rebateButton.FindChild("effect_40042");
			bool showEffect = false;
			int count = 0;
			// 更改数量，同时判断是否采用特效的显示方式
			for (int i = 0; i < buttons_CanGot.Length;i ++){
				if (buttons_CanGot[i] == true){
					showEffect = true;
					count++;
				}
			}
			effect.gameObject.SetActive(showEffect);
			if (count > 0){
				Transform tempTr = rebateButton.FindChild("RewardCountLabel");
				tempTr.gameObject.SetActive(true);		
				rebateButton.FindChild("RewardCountSprite").gameObject.SetActive(true);
				UILabel tempUILabel = tempTr.GetComponent<UILabel>();
				tempUILabel.text = count.ToString();
			}else{
				rebateButton.FindChild("RewardCountLabel").gameObject.SetActive(false);	
				rebateButton.FindChild("RewardCountSprite").gameObject.SetActive(false);
			}
        }
        else
        {
            rebateButton.gameObject.SetActive(false);
        }
		// Called in both branches, so the top-bar layout is recomputed after the button appears or
		// disappears.
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
	}
	// set value to buttons_Show
	private int SetButton_ShowOrNot(int index, bool show)
	{
		buttons_Show[index] = show;
		return 0;
	}
	/// <summary>
	/// Stacks the visible tabs from the top without gaps and hides the rest. The n-th visible tab,
	/// counting from 0, gets y = 220 - n*125, so the first is at 220 and the second at 95.
	/// </summary>
	private void UpdateLeftChild(){
		int indexCount = 0;
		for (int i = 0;i < buttons.Length;i ++){
            Transform child = m_leftPanel.FindChild(buttons[i]);
            if (buttons_Show [i]) {
                child.gameObject.SetActive(true);
                child.localPosition = new Vector3(-381.0f,(float)220 - indexCount*125 , -1.5f);
				indexCount = indexCount + 1;
				TweenScale ts = child.FindChild("Panel").GetComponent<TweenScale>();
				if (!!ts){
					if(buttons_CanGot[i]){
						ts.enabled = true;
					}else{
						ts.enabled = false;
					}
				}
			}else
			{
				child.gameObject.SetActive(false);
			}
		}
        // Resets the scroll so the list starts at the top after tabs are added or removed.
        m_leftPanel.GetComponent<UIDraggablePanel>().ResetPosition();
	}
    // 更新左侧按钮的特效显示
    private void UpdateLeftChildEffect()
    {
        for (int i = 0; i < buttons_CanGot.Length; i++)
        {
            Transform child = m_leftPanel.FindChild(buttons[i]);
            TweenScale ts = child.FindChild("Panel").GetComponent<TweenScale>();
            if (!!ts)
            {
                if (buttons_CanGot[i])
                {
                    ts.enabled = true;
                }
                else
                {
                    ts.enabled = false;
                    // A disabled TweenScale leaves the panel at whatever scale it last reached, so
                    // the scale is put back to 1.
                    child.FindChild("Panel").localScale = new Vector3(1,1,1);
                }
            }
        }
        ShowMainUI();
    }

    /// <summary>
    /// Entry point for opening the window. The prefab is loaded only once, but both panel
    /// references are looked up again on every call. The panels are filled only when the requested
    /// begin info comes back through BeginAllInfoHandle.
    /// </summary>
    public void SendGetRebateInfo()
    {
        if (m_rebateWindow == null)
        {
            m_rebateWindow = LoadResources.GetResourceObject("Windows/BeginPanel/RebatePanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_rebateWindow);
        }
		m_leftPanel = m_rebateWindow.transform.FindChild("LeftPanel");
		m_rightPanel = m_rebateWindow.transform.FindChild("RightPanel");
		m_preRightInfo = null; 
		m_preLeftInfo = null;
		isOnfous = true;
		log.Debug("发送请求返利信息 state:");
		questBeginInfo ();
    }

    private void questRebateInfo()
    {
	}

    // 打开福利窗口
    private void OpenRebateWindow()
    {
		if (m_rebateWindow == null){
			log.Error("福利面板不存在！，at UIGameRebateHandle.OpenRebateWindow（）");
			return;
		}
        // 跳转到第一个显示的部分
        int index = -1;
		for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons_Show[i])
            {
                index = i;
                break;
            }
        }
        // 根据显示的结果来更新左侧的按钮显示
        UpdateLeftChild();
        
		// 判断left part button's state
        if (index == -1)
        {
            return;
        }
        GameObject newObj = m_leftPanel.FindChild(buttons[index]).gameObject;

        Rebate_LeftBtn_Event(newObj);
    }

    /// <summary>
    /// Selects the tab and the page whose names match target. The old tab gets the unselected
    /// sprite and the old page is moved to x = 3000, away from the visible area, while the new page
    /// goes to the origin and keeps its z. Nothing changes when the same tab is clicked again.
    /// </summary>
    public void Rebate_LeftBtn_Event(GameObject target)
    {
        Transform rightInfo = m_rightPanel.FindChild(target.name);
        Transform leftInfo = m_leftPanel.FindChild(target.name);
        if (m_preLeftInfo != leftInfo)
        {
			UISprite sprite = leftInfo.FindChild("Btn").GetComponent<UISprite> ();
			sprite.spriteName = BTN_SPRITE_SEL;
            if (m_preLeftInfo)
            {
				m_preLeftInfo.FindChild("Btn").GetComponent<UISprite> ().spriteName = BTN_SPRITE_UNSEL;// UISprite left
            }
            m_preLeftInfo = leftInfo;
			
            if (m_preRightInfo)
            {
                m_preRightInfo.localPosition = new Vector3(3000, 0, rightInfo.localPosition.z);
            }
            rightInfo.localPosition = new Vector3(0, 0, rightInfo.localPosition.z);
            m_preRightInfo = rightInfo;
        }
    }

    /// <summary>
    /// Makes the slot's button message call ItemShow with the given id; slots without a
    /// UIGameButtonMessage are left unchanged.
    /// </summary>
    private void SetItemIdForShow(Transform targetTr, int id)
    {
        if (targetTr == null)
        {
            return;
        }
        UIGameButtonMessage message = targetTr.GetComponent<UIGameButtonMessage>();
        if (!message)
        {
            return;
        }
        message.functionName = "ItemShow";
        message.index = id;
    }
	// 关闭福利窗口
	public void Rebate_CloseWnd_Event(int index){
		if (m_rebateWindow){
			GameObject.DestroyObject(m_rebateWindow);
            m_rebateWindow = null;
		}
		isOnfous = false;
		m_preLeftInfo = null;
		m_preRightInfo = null;
		m_leftPanel = null;
		m_rightPanel = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
	}
	// 充值元宝
	public void Rebate_Charge_Event(int index){
		MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
	}

	// 领取首充奖励
	public void Rebate_RewardFirstCharge_Event(int index){
        log.Debug("首充奖励index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 40, 1);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
	}
	// 获得额充值多倍元宝
	public void GetFixChargeReward(int index){
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0), 40, 10);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
		Debug.Log("发送获得额充值多倍奖励协议！");
	}

	#region 奖励信息显示
	/// <summary>
	/// Chooses the charge or reward button from the server state. Once the reward is taken (state
	/// 2), the first-charge tab and its claim flag are cleared and the tab effects are refreshed.
	/// The reward slots are filled from database template begin[1].
	/// </summary>
	private void UpdateFirstCharge(){
        if (!isOnfous)
            return;
		Transform firstChargeTr = m_rightPanel.FindChild("FirstCharge");
		Transform btnCharge = firstChargeTr.FindChild("BtnCharge");
		Transform btnReward = firstChargeTr.FindChild("BtnReward");
		BeginInfo beginInfo = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[0];
		switch (beginInfo.sState){//0不可领取，1可领取，2已领取
		case 0:
			btnCharge.gameObject.SetActive(true);
			btnReward.gameObject.SetActive(false);
			break;
		case 1:
			btnCharge.gameObject.SetActive(false);
			btnReward.gameObject.SetActive(true);
            btnReward.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_ON;
			btnReward.GetComponent<BoxCollider> ().enabled = true;
			break;
		case 2:
			btnCharge.gameObject.SetActive(false);
			btnReward.gameObject.SetActive(true);
			btnReward.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_OFF;
			btnReward.GetComponent<BoxCollider>().enabled = false;
            SetButton_ShowOrNot(0, false);
            buttons_CanGot[0] = false;
            UpdateLeftChildEffect();
            break;
		}
        
		string[] showItemString = GetRewardItemInfo(MainScript.GetDataBase.begin[1]);
		Transform tempTr = firstChargeTr.FindChild("ItemPanel");
		SetRewardItemPanel(tempTr, showItemString,true);
	}
    // 将数值转换为 字符串 :"四千二百六十八"
    private string NumberToString(int number)
    {
        if(number <=0)
        {
            return string.Empty;
        }
        return NumberToString1(number, 1);
    } 
    //次递归算法　depth  1-9, 0
    private string NumberToString1(int number, int depth)
    {
        string s = string.Empty;
        string m = string.Empty;
        if (number <= 0)
        {
            return string.Empty;
        }
        int e = number % 10;    // 用来确定本身的字符
        // e has already been subtracted, so this is exact integer division; for 4268 it gives 426.
        int d = (number - e) / 10 ;  // 用来进行递归

        switch (e)
        { 
            case 0:
                s = "零";
                break;
            case 1:
                s = "一";
                break;
            case 2:
                s = "二";
                break;
            case 3:
                s = "三";
                break;
            case 4:
                s = "四";
                break;            
            case 5: 
                s = "五";
                break;
            case 6:
                s = "六";
                break;
            case 7:
                s = "七";
                break;            
            case 8:
                s = "八";
                break;
            case 9:
                s = "九";
                break;
        }
        switch (depth)
        { 
            case 1:
                s += string.Empty;
                break;
            case 2:
                s += "十";
                break;
            case 3:
                s += "百";
                break;
            case 4:
                s += "千";
                break;
            case 5:
                s += "万";
                break;
            case 6:
                s += "十万";
                break;            
            case 7:
                s += "百万";
                break;
            case 8:
                s += "千万";
                break;
            case 9:
                s += "亿";
                break;
        }
        return NumberToString1(d, depth + 1) + s;
    }

    /// <summary>
    /// type 0 builds the rebate page from the begin info. type 1 updates only the buttons after a
    /// claim reply, and there BACK and HAVE both hide the tab and clear its claim flag.
    /// </summary>
    private void UpdateFirstRebateCharge(int type)
    {
        if (!isOnfous)
            return;
        
        Transform btnCharge = m_rightPanel.FindChild("RebateFirstCharge/BtnCharge");
        Transform btnGetReward = m_rightPanel.FindChild("RebateFirstCharge/BtnGetReward");
        Transform hasGotReward = m_rightPanel.FindChild("RebateFirstCharge/HasGotReward");
        if ( 0 == type)
        {
            Transform chargeItemsPanel = m_rightPanel.FindChild("RebateFirstCharge/InfoPanel/ItemPanel");
            Transform charge = chargeItemsPanel.FindChild("Item1/Num");
            Transform gold = chargeItemsPanel.FindChild("Item2/Num");
            Transform stock = chargeItemsPanel.FindChild("Item3/Num");
            Transform totalNum = m_rightPanel.FindChild("RebateFirstCharge/InfoPanel/TotalGet/Item1/Num");
            Transform infoLabel = m_rightPanel.FindChild("RebateFirstCharge/InfoPanel/Infor");
            Transform leftLabel = m_leftPanel.FindChild("RebateFirstCharge/Panel/Label");
            switch (m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargeState)
            {
                case (int)FirstChargeRes.orchid_FIXED_GIF_BACK:
                    btnCharge.gameObject.SetActive(true);
                    btnGetReward.gameObject.SetActive(false);
                    hasGotReward.gameObject.SetActive(false);
                    break;
                case (int)FirstChargeRes.orchid_FIXED_GIF_SHOW:
                    btnCharge.gameObject.SetActive(false);
                    btnGetReward.gameObject.SetActive(true);
                    hasGotReward.gameObject.SetActive(false);
                    break;
                case (int)FirstChargeRes.orchid_FIXED_GIF_HAVE:
                    btnCharge.gameObject.SetActive(false);
                    btnGetReward.gameObject.SetActive(false);
                    hasGotReward.gameObject.SetActive(true);
                    break;
                default:
                    Debug.LogError("unexcepted sFixedChargeState in UIGameRebateHandle.UpdateFirstRebateCharge(0) , sFixedChargeState = " + m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargeState);
                    break;
            }
            // Total gain equals the multiplier times the charge amount times 10. For example, a
            // multiplier of 3 and a charge of 6 gives 180; if the gold is 60, the remainder label
            // shows 120.
            int totalRe = m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargePower * m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargeNum * 10;
            string m = NumberToString(m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargePower);
            charge.GetComponent<UILabel>().text = m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargeNum.ToString() + "元";
            gold.GetComponent<UILabel>().text = m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargeGold.ToString();
            stock.GetComponent<UILabel>().text = (totalRe - m_GameSocket.m_beginMsg.m_beginAllInfo.sFixedChargeGold).ToString();
            totalNum.GetComponent<UILabel>().text = totalRe.ToString();
            infoLabel.GetComponent<UILabel>().text = "首次固额充值\n即可获得" + m + "倍元宝";
            leftLabel.GetComponent<UILabel>().text = "固额充值\n获利" + m + "倍";

            return;
        }
        else if (1 == type)
        {
            switch (m_GameSocket.m_beginMsg.m_fixChargeReward.result)
            {
                case (int)FirstChargeRes.orchid_FIXED_GIF_BACK:
                    btnCharge.gameObject.SetActive(false);
                    btnGetReward.gameObject.SetActive(false);
                    hasGotReward.gameObject.SetActive(true);
                    SetButton_ShowOrNot(1, false);
                    buttons_CanGot[1] = false;
                    UpdateLeftChildEffect();
                    break;
                case (int)FirstChargeRes.orchid_FIXED_GIF_SHOW:
                    btnCharge.gameObject.SetActive(true);
                    btnGetReward.gameObject.SetActive(false);
                    hasGotReward.gameObject.SetActive(false);
                    break;
                case (int)FirstChargeRes.orchid_FIXED_GIF_HAVE:
                    btnCharge.gameObject.SetActive(false);
                    btnGetReward.gameObject.SetActive(false);
                    hasGotReward.gameObject.SetActive(true);
                    SetButton_ShowOrNot(1, false);
                    buttons_CanGot[1] = false;
                    UpdateLeftChildEffect();
                    break;
                default:
                    Debug.LogError("unexcepted result in UIGameRebateHandle.UpdateFirstRebateCharge(1) , result = " + m_GameSocket.m_beginMsg.m_fixChargeReward.result);
                    break;
            }
        }
        else
        {
            Debug.Log("unexcepted param type = " + type);
        }
    }

	/// <summary>
	/// Packs the template's rewards in a fixed order: gold, silver, experience, items 1 to 5, then
	/// partner. Empty fields are skipped, so the used entries sit at the front and the unused tail
	/// stays empty. Numeric rewards are written as "[amount，code]" with code -1, -2, -3 or -8,
	/// which SetRewardItemPanel reads back.
	/// </summary>
	private string[] GetRewardItemInfo(BaseBeginTemplate tpBegin){

		// The array holds every possible entry: gold, silver, experience, five item strings and a
		// partner. Only the first MAX_ITEM_NUM entries are displayed.
		string[] showItemString = new string[] {string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};// 多于六个道具时不会扩展显示
		// At most nine entries can be added, one per field, so index never passes the array's nine
		// slots.
		int index = 0;
		// 金币
		if (tpBegin.m_nGold != 0){
			showItemString[index++] = "[" + tpBegin.m_nGold + "，-1]";
		}
		// 银币
		if (tpBegin.m_nSilver != 0){
			showItemString[index++] = "[" + tpBegin.m_nSilver + "，-2]";
		}
		// 经验
		if (tpBegin.m_nExp!=0)
		{
			showItemString[index++] = "[" + tpBegin.m_nExp + "，-3]";
		}
		// 道具
		if (tpBegin.m_strItem1.Length > NULL_ITEM_LEN){
			showItemString[index++] = tpBegin.m_strItem1;
		}
		if (tpBegin.m_strItem2.Length > NULL_ITEM_LEN){
			showItemString[index++] = tpBegin.m_strItem2;
		}
		if (tpBegin.m_strItem3.Length > NULL_ITEM_LEN){
			showItemString[index++] = tpBegin.m_strItem3;
		}
		if (tpBegin.m_strItem4.Length > NULL_ITEM_LEN){
			showItemString[index++] = tpBegin.m_strItem4;
		}
		if (tpBegin.m_strItem5.Length > NULL_ITEM_LEN){
			showItemString[index++] = tpBegin.m_strItem5;
		}

		// 佣兵
		if (tpBegin.m_nPartnerID != 0){
			showItemString[index++] = "[" + tpBegin.m_nPartnerID.ToString()  + "，-8]" ;
		}
		return showItemString;
	}

	// set value to login reward items
	private void SetRewardItemPanel(Transform parent, string[] strItem , bool bShowEffect){
		//ItemPanel [Item1,Item2...] [Icon(UISprite),Label(UILabel)]
		for (int i = 1; i <= MAX_ITEM_NUM; i++) {//切换到指定数量的格子
			Transform childTr = parent.FindChild ("Item" + i);
			if (childTr == null)//知道Item3这里为止
				continue;
            if (strItem[i - 1].Length == 0) {//不显示该块格子，长度也可以判断
				childTr.gameObject.SetActive (false);
				continue;
			}
			int[] conInt = ConversionState.StringToConIntGround(strItem[i-1]);
			if (conInt.Length == 0 || (conInt.Length > 0 && conInt[0] == 0)) {//不显示该块格子
				childTr.gameObject.SetActive (false);
				continue;
			}
            string strIcon = string.Empty;
			 if (conInt[1] == -1) {//金钱
				childTr.GetComponentInChildren<UISprite>().spriteName = "icn_gold";
				childTr.GetComponentInChildren<UILabel>().text = conInt[0].ToString ();
				if (childTr.GetComponent<UIGameButtonMessage> () != null) {
					childTr.GetComponent<UIGameButtonMessage> ().index = 0;
				}
            }
            else if (conInt[1] == -2) {//银币
				childTr.GetComponentInChildren<UISprite>().spriteName = "icon_mon";
				// Integer division with a "W" suffix, so 25000 shows as "2W" and anything under
				// 10000 shows as "0W".
				childTr.GetComponentInChildren<UILabel>().text = (conInt[0]/10000) + "W";
				if (childTr.GetComponent<UIGameButtonMessage> () != null) {
					childTr.GetComponent<UIGameButtonMessage> ().index = 0;
				}
			} else if (conInt[1] == -3) {//主角经验
				childTr.GetComponentInChildren<UISprite> ().spriteName = "icon_exp";
				childTr.GetComponentInChildren<UILabel> ().text = (conInt[0] / 10000) + "W";
				if (childTr.GetComponent<UIGameButtonMessage> () != null) {
					childTr.GetComponent<UIGameButtonMessage> ().index = 0;
				}
			} else if (conInt[1] == -8) {//女仆类型哦
                // One specific partner id gets the first icon and a button index of -2; every
                // other partner gets the second icon and -1.
                string strIcon2 = conInt[0] == 1070005 ? "icn_partner_01" : "icn_partner_02";
                childTr.GetComponentInChildren<UISprite>().spriteName = strIcon2;
				childTr.GetComponentInChildren<UILabel>().text = string.Empty;
				if (childTr.GetComponent<UIGameButtonMessage> () != null) {
					childTr.GetComponent<UIGameButtonMessage> ().index = conInt[0] == 1070005 ? -2 : -1;
				}
			} else {//道具图片
				 // Item ids that are not in the item table leave strIcon empty and the button
				 // index unchanged.
				 if (MainScript.GetDataBase.item.ContainsKey(conInt[0])) {// 判断是否有这个图片类型
					strIcon = MainScript.GetDataBase.item[conInt[0]].m_strIcon;
					if (childTr.GetComponent<UIGameButtonMessage> () != null) {
						childTr.GetComponent<UIGameButtonMessage> ().index = conInt[0];
					}
				}
				childTr.GetComponentInChildren<UISprite>().spriteName = strIcon;
                // A count of 1 shows no number, so only stacks of two or more are labelled.
                string countStrIcon = conInt[1] == 1 ? string.Empty : conInt[1].ToString();
                childTr.GetComponentInChildren<UILabel>().text = countStrIcon;
			}
			if (bShowEffect){
				//不加特效显示
			}
		}
	}
	#endregion

	#region 首充奖励领取
	// 领取首充奖励
	public void Begin_RewardFirstCharge_Event(int index){
        log.Debug("首充奖励index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 40, 1);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
	}
	#endregion

	#region 服务器回包的处理
	/// <summary>
	/// Routes server replies: begin info rebuilds everything, a fixed-charge reward updates only
	/// the rebate page, and BeginFirstCharge does nothing here.
	/// </summary>
	public void ReceiveData(ReceiveState state){
		switch (state) {
		case ReceiveState.BeginAllInfo:
			BeginAllInfoHandle ();
			break;
		case ReceiveState.BeginFirstCharge:
			break;
		case ReceiveState.FixChargeReward:
			UpdateFirstRebateCharge(1);
			break;
		}
	}
	#endregion

	/**
	 * 菜单控制有关的服务器回包处理
	 */
	#region 收包处理函数
	/**
	 * 得到新的首充信息
	 */
	public void GetNewFirstCharge()
	{
		// Re-requests the full begin info instead of patching state, so the new state arrives
		// through BeginAllInfoHandle.
		questBeginInfo();
    }
	public void GetNewFixCharge()
	{
		questBeginInfo();
    }
	#endregion
}
