/*
 * Drives a first-charge reward panel and its shortcut button on the main screen, using server
 * state and the local reward template. Start caches the socket and database, clears the per-tab
 * flag arrays and sends a begin-info request. ReceiveData routes each reply: BeginAllInfoHandle
 * turns beginInfoList[0] into show and claimable flags, shows or hides the main-screen button, and
 * refreshes the panel when it is open. SendFirstCharge opens the panel and requests fresh state,
 * so the panel is filled in when the reply arrives. UpdateFirstCharge then switches the charge and
 * claim buttons by state and fills the reward slots.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using System;
using Assets.Script.Lib.Log;

public class UIGameFirstChargeHandle : MonoBehaviour
{
    /// <summary>
    /// Tab background sprites; FirstCharge_LeftBtn_Event gives the SEL sprite to the clicked tab
    /// and puts UNSEL back on the one selected before it.
    /// </summary>
    private const string BTN_SPRITE_SEL = "btnl_01";
    private const string BTN_SPRITE_UNSEL = "btnl_02";
	
	/// <summary>
	/// Claim button sprites: REC_ON is used when the reward can be claimed (state 1), REC_OFF once
	/// it has been claimed (state 2).
	/// </summary>
	private const string BTN_SPRITE_REC_ON = "new_btn_rec1";
    private const string BTN_SPRITE_REC_OFF = "new_btn_rec2";

    private const int MAX_ITEM_NUM = 6;		//副本武将物品显示格子(规划)
	/// <summary>
	/// A reward item string this long or shorter counts as empty; the activity overload also uses
	/// this value as its slot limit.
	/// </summary>
	private const int NULL_ITEM_LEN = 6;			//表示空物品的长度
    public GameSocket m_GameSocket;

    public DataBase m_DataBase;

	private GameObject m_rebateWindow;

    private Transform m_leftPanel;				//关页面
    private Transform m_rightPanel;				//界面
	
	private Transform m_preLeftInfo = null;		//上一个显示的内容
	private Transform m_preRightInfo = null;	//上一个显示的内容

    /// <summary>
    /// Tab names. Each index matches buttons_Show and buttons_CanGot, and each name is also the
    /// child name looked up under both LeftPanel and RightPanel.
    /// </summary>
    private string[] buttons = { "FirstCharge" };

    private bool[] buttons_Show;

    /// <summary>
    /// True while the panel is open; BeginAllInfoHandle and UpdateFirstCharge only touch panel
    /// contents when it is set.
    /// </summary>
    public bool isOnfous = false;

    private bool[] buttons_CanGot;//能领取的按钮

    /// <summary>
    /// Set by SendFirstCharge. After that, a total charge of zero no longer makes the tab claimable
    /// by itself.
    /// </summary>
    private bool isFirstOpenWindow = false;//将要打开活动界面

    private static UIGameFirstChargeHandle _instance = null;
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameRebateHandle));

    public static UIGameFirstChargeHandle instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The socket and database must be assigned before SendButton_ShowOrNot, because it sends a
    /// request through m_GameSocket.
    /// </summary>
    void Start()
    {
        m_GameSocket		= MainScript.m_GameSocket;
        m_DataBase			= MainScript.GetDataBase;
		_instance 			= this;
        SendButton_ShowOrNot();
    }

    void Update()
    {

    }

    /// <summary>
    /// Both arrays are sized from buttons and cleared before the request goes out, so the reply
    /// handler can index them.
    /// </summary>
    private void SendButton_ShowOrNot()
    {
        buttons_Show = new bool[buttons.Length];
        buttons_CanGot = new bool[buttons.Length];
        for (int i = 0; i < buttons_Show.Length; i++)
        {
            buttons_Show[i] = false;
            buttons_CanGot[i] = false;
        }

        questBeginInfo();
    }

    private void questBeginInfo()
    {
        // The request has an empty body (length 0) and carries only the message id and the
        // READ_BEGIN_INNFO sub-id.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)MsgID.BEGIN_INFO_INFO_MSG, (int)BEGIN_INFO.READ_BEGIN_INNFO);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// Only the first server entry is read. Example: sState 0, nTotalCharge 0 and the panel not yet
    /// opened gives a visible, claimable tab, so the glow shows. The same data after
    /// SendFirstCharge gives a visible tab that is not claimable.
    /// </summary>
    private void BeginAllInfoHandle()
    {
        BeginInfo info = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[0];
        SetButton_ShowOrNot(0, true);

        // A claimed reward (state 2) hides the tab; every other state shows it. The returned value
        // is always 0.
        int showResult = info.sState == 2 ? SetButton_ShowOrNot(0, false) : SetButton_ShowOrNot(0, true);
        if (info.sState == 1)
        {
            buttons_CanGot[0] = true;
        }
        else if (m_GameSocket.m_beginMsg.m_beginAllInfo.nTotalCharge == 0 
            && isFirstOpenWindow == false)
        {
            buttons_CanGot[0] = true;
        }
        else
        {
            buttons_CanGot[0] = false;
        }
        
        ShowMainUI();

        // The main-screen button is updated even when the panel is closed; the steps below need
        // the panel open.
        if (!isOnfous)
        {
            return;
        }

        if (buttons_Show[0])
        {
            UpdateFirstCharge();
        }

        // Selects the first visible tab, so a freshly opened panel shows content.
        OpenRebateWindow();
    }
    

    /// <summary>
    /// The main-screen button is shown if at least one tab is visible.
    /// </summary>
    private void ShowMainUI()
    {
        bool show = false;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons_Show[i])
            {
                show = true;
                break;
            }
        }

        StartCoroutine(SetMainUIShow(show));
    }

    /// <summary>
    /// Polls every 0.1 s until the main panel's button exists, because this can run before the main
    /// panel has been created. It then sets the button's visibility and glow and re-lays out the
    /// top buttons.
    /// </summary>
    private IEnumerator SetMainUIShow(bool _show)
    {
        Transform rebateButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_16");
        while (rebateButton == null)
        {
            yield return new WaitForSeconds(0.1f);
            rebateButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_16");
        }
        if (_show)
        {
            rebateButton.gameObject.SetActive(true);

            Transform effect = rebateButton.FindChild("effect_40042");
            bool showEffect = false;
            int count = 0;
            for (int i = 0; i < buttons_CanGot.Length; i++)
            {
                if (buttons_CanGot[i])
                {
                    showEffect = true;
                    count++;
                }
            }
            // The glow is shown if at least one tab is claimable; count is not used further.
            effect.gameObject.SetActive(showEffect);
        }
        else
        {
            rebateButton.gameObject.SetActive(false);
        }
        // Runs in both branches, so the top-row layout follows the button's new visibility.
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
    }

    /// <summary>
    /// Returns 0 so it can be used as an operand of the conditional expression in
    /// BeginAllInfoHandle.
    /// </summary>
    private int SetButton_ShowOrNot(int index, bool show)
    {
        buttons_Show[index] = show;
        return 0;
    }

    /// <summary>
    /// Clicking the tab that is already selected does nothing. Otherwise the old content is moved
    /// off to x = 3000, the new content is moved to the origin, and z is kept.
    /// </summary>
    public void FirstCharge_LeftBtn_Event(GameObject target)
    {
        if (m_rebateWindow == null)
        {
            return;
        }

        Transform newRightInfo = m_rightPanel.FindChild(target.name);
        Transform newLeftInfo = m_leftPanel.FindChild(target.name);

		if (m_preLeftInfo != newLeftInfo)
        {
			UISprite btnBG = newLeftInfo.FindChild("Btn").GetComponent<UISprite>();
			btnBG.spriteName = BTN_SPRITE_SEL;
			
			if(m_preLeftInfo)
			{
				m_preLeftInfo.FindChild("Btn").GetComponent<UISprite>().spriteName = BTN_SPRITE_UNSEL;;
			}
			
			m_preLeftInfo = newLeftInfo;

			if(m_preRightInfo)
			{
				m_preRightInfo.localPosition = new Vector3(3000, 0, newRightInfo.localPosition.z);
			}
			newRightInfo.localPosition = new Vector3(0, 0, newRightInfo.localPosition.z);
			
			m_preRightInfo = newRightInfo;
			
        }
    }

    /// <summary>
    /// The panel prefab is loaded only once while it is open, but both panel references are looked
    /// up again every time. The previous selection is cleared so the next OpenRebateWindow always
    /// highlights a tab.
    /// </summary>
    public void SendFirstCharge()
    {
        if (m_rebateWindow == null)
        {
            m_rebateWindow = LoadResources.GetResourceObject("Windows/BeginPanel/FirstRechargePanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_rebateWindow);
        }
        m_leftPanel = m_rebateWindow.transform.FindChild("LeftPanel");
        m_rightPanel = m_rebateWindow.transform.FindChild("RightPanel");

		
		//每次打开窗口传入null
		m_preRightInfo = null;
		m_preLeftInfo = null;

        isOnfous = true;
        log.Debug("发送请求返利信息 state:");
        isFirstOpenWindow = true;
        questBeginInfo();
    }

    private void questRebateInfo()
    {

    }

    /// <summary>
    /// 显示第一个按钮模块
    /// </summary>
    private void OpenRebateWindow()
    {
        if (m_rebateWindow == null)
        {
            log.Error("福利面板不存在！，at UIGameRebateHandle.OpenRebateWindow（）");
            return;
        }
        // -1 means no tab is visible, and then nothing is selected.
        int index = -1;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons_Show[i])
            {
                index = i;
                break;
            }
        }
        if (index == -1)
        {
            return;
        }
        GameObject ob = m_leftPanel.FindChild(buttons[index]).gameObject;
        FirstCharge_LeftBtn_Event(ob);
    }
	
	//设置显示物品的UIGameButtonMessage脚本
	private void SetItemIdForShow(Transform targetTr, int id)
	{
		// Sets up the item's button script to call ItemShow with the given id. It quietly does
		// nothing if the transform or the script is missing.
		if (targetTr == null) return;
		UIGameButtonMessage msg = targetTr.GetComponent<UIGameButtonMessage>();
		if (!msg) return;
		msg.functionName = "ItemShow";
		msg.index = id;
	}

    /// <summary>
    /// The panel is destroyed and isOnfous is cleared, so later server updates only change the
    /// main-screen button.
    /// </summary>
    public void FirstCharge_CloseWnd_Event(int index)
    {
        if (m_rebateWindow)
        {
            DestroyObject(m_rebateWindow);
            m_rebateWindow = null;
        }
        isOnfous = false;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false);
    }

    public void Rebate_Charge_Event(int index)
    {
        MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
    }

    /// <summary>
    /// Sends the claim request (sub-id READ_REWARD_FIRST_CHARGE) with an empty body;
    /// Begin_RewardFirstCharge_Event sends the same request.
    /// </summary>
    public void FirstCharge_Reward_Event(int index)
    {
        log.Debug("首充奖励index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)MsgID.BEGIN_INFO_INFO_MSG, (int)BEGIN_INFO.READ_REWARD_FIRST_CHARGE);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// State 0 shows the charge button. State 1 shows an active claim button. State 2 shows a
    /// disabled, greyed claim button and hides the tab.
    /// </summary>
    private void UpdateFirstCharge()
    {
        if (!isOnfous || m_rebateWindow == null) { return; }

        Transform root = m_rightPanel.transform.FindChild("FirstCharge");
        Transform btnCharge = root.FindChild("BtnCharge");
        Transform btnReward = root.FindChild("BtnReward");

        BeginInfo info = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[0];
        if (info.sState == 0)
        {
            btnCharge.gameObject.SetActive(true);
            btnReward.gameObject.SetActive(false);
        }
        else if (info.sState == 1)
        {
			btnCharge.gameObject.SetActive(false);
			btnReward.gameObject.SetActive(true);
			
			btnReward.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_ON;
			btnReward.GetComponent<BoxCollider>().enabled = true;
        }
        else if (info.sState == 2)
        {
			btnCharge.gameObject.SetActive(false);
			btnReward.gameObject.SetActive(true);
			btnReward.GetComponent<UISprite>().spriteName = BTN_SPRITE_REC_OFF;
			btnReward.GetComponent<BoxCollider>().enabled = false;
			SetButton_ShowOrNot(0, false);
			buttons_CanGot[0] = false;
			// Asks for state again so the main-screen button is refreshed. With buttons_Show[0]
			// now false, BeginAllInfoHandle does not come back here.
			questBeginInfo();
        }
        //奖励
        string[] itemString = GetRewardItemInfo(MainScript.GetDataBase.begin[1]/*首充id1*/);
        // The reward list comes from database template begin[1], not from server data.
        Transform panelItem = root.FindChild("ItemPanel");
        SetRewardItemPanel(panelItem, itemString, true);
    } 
	
	//获得物品信息字符串（首充活动）
	private string[] GetRewardItemInfo(BaseBeginTemplate tpBegin)
	{
		// There are nine slots, one for every possible entry; the display shows six. An empty
		// string marks an unused slot.
		string[] strItem 	= new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
		// count points at the next free slot. Entries are added in a fixed order: gold, silver,
		// exp, items 1–5, partner. Example: gold 100 plus item1 gives slot 0 "[100，-1]" and slot 1
		// the item1 string. SetRewardItemPanel reads only the first six slots.
		int count			= 0;
        if (tpBegin.m_nGold != 0)
		{
			strItem[count++] = "[" + tpBegin.m_nGold + "，-1]";		//元宝
		}
		if (tpBegin.m_nSilver != 0)
		{
			strItem[count++] = "[" + tpBegin.m_nSilver + "，-2]";	//铜钱
		}
		if (tpBegin.m_nExp != 0)
		{
			strItem[count++] = "[" + tpBegin.m_nExp + "，-3]";		//经验
		}
		// Item strings no longer than NULL_ITEM_LEN are treated as empty and skipped.
		if (tpBegin.m_strItem1.Length > NULL_ITEM_LEN)
		{
			strItem[count++] = tpBegin.m_strItem1;
		}
		if (tpBegin.m_strItem2.Length > NULL_ITEM_LEN)
		{
			strItem[count++] = tpBegin.m_strItem2;
		}
		if (tpBegin.m_strItem3.Length > NULL_ITEM_LEN)
		{
			strItem[count++] = tpBegin.m_strItem3;
		}
		if (tpBegin.m_strItem4.Length > NULL_ITEM_LEN)
		{
			strItem[count++] = tpBegin.m_strItem4;
		}
		if (tpBegin.m_strItem5.Length > NULL_ITEM_LEN)
		{
			strItem[count++] = tpBegin.m_strItem5;
		}
		if (tpBegin.m_nPartnerID != 0)
        {
            strItem[count++] = "[" + tpBegin.m_nPartnerID.ToString() + "，-8]";	//军师
        }

		return strItem;		
	}
	
	//获得物品信息字符串（活动）
	private string[] GetRewardItemInfo(ActiveReward reward)
    {
		// Six slots. Nonzero stats fill slots first, and items take the slots that are left.
		string[] strItem 	= new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
		int count			= 0;
        if (reward.nGold != 0)
		{
			strItem[count++] = "[" + reward.nGold + "，-1]";		//元宝
		}
		if (reward.nSilver != 0)
		{
			strItem[count++] = "[" + reward.nSilver + "，-2]";	//铜钱
		}
		if (reward.nXiuwei != 0)
		{
			strItem[count++] = "[" + reward.nXiuwei + "，-3]";		//修为
		}
		if (reward.nLilian != 0)
		{
			strItem[count++] = "[" + reward.nLilian + "，-4]";		//历练
		}
		if (reward.sBW != 0)
		{
			strItem[count++] = "[" + reward.sBW + "，-5]";		//兵微
		}
		if (reward.sJH != 0)
		{
			strItem[count++] = "[" + reward.sJH + "，-6]";		//聚魂
		}
        for (int j = 0; j < reward.items.Count; j++)
        {
            ActiveItem itid = reward.items[j];
            // Stops writing once six slots are used. Example: gold and silver set leaves room for
            // four items; null items are skipped and use no slot.
            if (count < NULL_ITEM_LEN)
            {
                if (itid != null)
                {
                    // Item entries are written as id then count, while currency entries are amount
                    // then a negative type code.
                    strItem[count++] = "["+ itid.nID + "，" + itid.sNum +"]";
                }
            }
        }

        return strItem;
	}
	
	//设置领取图标
	private void SetRewardItemPanel(Transform parent, string[] strItem, bool bShowEffect)
	{
		//设置
		for(int i = 1; i <= MAX_ITEM_NUM; i++)
		{
			// Children Item1..Item6 match strItem[0..5]; a missing child is skipped and keeps its
			// current state.
			Transform item	= parent.FindChild("Item" + i);
			if (item == null) continue;
			if (strItem[i-1].Length == 0)
			{
				item.gameObject.SetActive(false);
				continue;
			}
			
			// The panel reads [0] as the amount or item id and [1] as the negative type code or
			// the item count.
			int[] itemNumType	= ConversionState.StringToConIntGround(strItem[i-1]);
			if (itemNumType.Length == 0)
			{
				item.gameObject.SetActive(false);
			}
			else if (itemNumType.Length > 0 && itemNumType[0] == 0)
			{
				item.gameObject.SetActive(false);
			}
			else
			{
				string iconName = string.Empty;
				if (itemNumType[1] == -1)								//元宝
				{
					item.GetComponentInChildren<UISprite>().spriteName = "icn_gold";
					item.GetComponentInChildren<UILabel>().text = "" + itemNumType[0];
					if (item.GetComponent<UIGameButtonMessage>() != null)
						item.GetComponent<UIGameButtonMessage>().index = 0;			//特殊 0 1 2 3 4 5 钱 银 经 奖参 斩将
				}
				else if (itemNumType[1] == -2)							//铜钱
				{
					item.GetComponentInChildren<UISprite>().spriteName = "icon_mon";
					// Integer division into units of 10000 with a "W" suffix: 25000 shows "2W",
					// and anything under 10000 shows "0W".
					item.GetComponentInChildren<UILabel>().text = itemNumType[0] / 10000 + "W";
					if (item.GetComponent<UIGameButtonMessage>() != null)
						item.GetComponent<UIGameButtonMessage>().index = 0;
				}
				else if (itemNumType[1] == -3)							//经验
				{
					item.GetComponentInChildren<UISprite>().spriteName = "icon_exp";
					item.GetComponentInChildren<UILabel>().text =  itemNumType[0] / 10000 + "W";
					if (item.GetComponent<UIGameButtonMessage>() != null)
						item.GetComponent<UIGameButtonMessage>().index = 0;
				}
				else if (itemNumType[1] == -8)							//军师 -8
				{
                    // The partner id picks one of two sprites, and the matching button index is -2
                    // or -1.
                    string spriteName = itemNumType[0] == 1070005 ? "icn_partner_01" : "icn_partner_02";
					item.GetComponentInChildren<UISprite>().spriteName = spriteName;
					item.GetComponentInChildren<UILabel>().text =  string.Empty;
					if (item.GetComponent<UIGameButtonMessage>() != null)
						item.GetComponent<UIGameButtonMessage>().index = itemNumType[0] == 1070005 ? -2 : -1 ;
				}
				else 													//物品 武将数量
				{
					// An id missing from the item table leaves an empty icon and does not change
					// the button index.
					if (MainScript.GetDataBase.item.ContainsKey(itemNumType[0]))
					{
						iconName = MainScript.GetDataBase.item[itemNumType[0]].m_strIcon;
						//添加按钮事件
						if (item.GetComponent<UIGameButtonMessage>() != null)
						{
							item.GetComponent<UIGameButtonMessage>().index = itemNumType[0];
						}
					}
					item.GetComponentInChildren<UISprite>().spriteName = iconName;
					// A count of 1 shows no number label.
					string numStr = itemNumType[1] == 1 ? string.Empty : "" + itemNumType[1];
					item.GetComponentInChildren<UILabel>().text =  numStr;
				}
			}
		}		
	}

    public void Begin_RewardFirstCharge_Event(int index)
    {
        log.Debug("首充奖励index:" + index);
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)MsgID.BEGIN_INFO_INFO_MSG, (int)BEGIN_INFO.READ_REWARD_FIRST_CHARGE);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// Routes each server notification. A first-charge popup value of 0 opens the panel and
    /// requests fresh state.
    /// </summary>
    public void ReceiveData(ReceiveState state)
    {
        switch (state)
        {
            case ReceiveState.BeginAllInfo:
                BeginAllInfoHandle();
                break;
            case ReceiveState.BeginFirstCharge:
                UpdateFirstCharge();
                break;
            case ReceiveState.FirstChargePopup:
                if (m_GameSocket.m_beginMsg.m_firstChargePopup.popup == 0)
                {
                    SendFirstCharge();
                }
                break;
        }
    }

    /// <summary>
    /// Sends the same begin-info request, so the flags and the main-screen button can be refreshed
    /// from outside.
    /// </summary>
    public void GetNewFirstCharge()
    {
        questBeginInfo();
    }
}
