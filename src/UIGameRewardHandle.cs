/*
 * Runs the reward panel: a left column of activity buttons (cumulative top-up, activation code,
 * daily login, secret tasks, idle hook game), each paired with a right-side page of the same name.
 * Start resets the buttons_Show and buttons_CanGot flag arrays and sends the all-info and login
 * requests. Server replies come in through the two ReceiveData overloads, whose handlers update
 * those flags and the page contents. UpdateLeftChild, UpdateLeftChildEffect and SetMainUIShow then
 * turn the flags into visible buttons, pulsing tweens and the main-screen badge count. isOnfous
 * tells handlers whether the panel is open; while it is false they only refresh the badge. Every
 * request uses the send cache in the order BeginWrite, optional writes, EndWrite, Send.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Lib.Log;
using System.Collections.Generic;


public class UIGameRewardHandle : MonoBehaviour {
	/// <summary>
	/// Start overwrites both of these with the objects held by MainScript, so any value assigned in
	/// the inspector is replaced.
	/// </summary>
	public GameSocket m_GameSocket;
	public DataBase m_DataBase;

	/// <summary>
	/// Start sets this, so the instance property returns null until Start has run.
	/// </summary>
	private static UIGameRewardHandle _instance = null;

	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameRewardHandle));    //默认日志

	/// <summary>
	/// Being static, this lock object is shared by every UIGameRewardHandle, not only this one.
	/// </summary>
	private static readonly System.Object lockHelper = new System.Object();

	//设置常量
	private const string BTN_SPRITE_SEL = "btnl_01";			//玩法按钮选中时显示
	private const string BTN_SPRITE_UNSEL = "btnl_02";			//玩法按钮未选中
	
	//累计充值的次数
	private const int CHARGE_NUM = 10;
	//每个奖励界面的最大item数量
	private const int MAX_ITEM_NUM = 6; 
	private const int NULL_ITEM_LEN = 6;

	//右边面板的各个界面父节点
	GameObject m_rewardWindow;
	/// <summary>
	/// SendGetRewardInfo looks these up and Reward_CloseWnd_Event sets them to null. Methods that
	/// read them without a check need the panel to be open.
	/// </summary>
	Transform m_leftPanel;
	Transform m_rightPanel;
	Transform m_preLeftInfo;		//当前左边页面的信息
	Transform m_preRightInfo;		//当前右边面板的信息
	/// <summary>
	/// SendGetRewardInfo sets this to true and Reward_CloseWnd_Event sets it to false. Reply
	/// handlers check it before they touch the panel's transforms.
	/// </summary>
	public bool isOnfous;//记录当前界面的更新状态

	/// <summary>
	/// Both arrays are indexed in the same order as buttons (0 TotalCharge to 4 HookPanel).
	/// SendButton_ShowOrNot allocates them in Start, so nothing may read them before Start has run.
	/// </summary>
	bool[] buttons_Show;//左边按钮以及右边界面是否显示
	bool[] buttons_CanGot;//是否可领取奖励

	//按钮的名字
	private string[] buttons = new string[]{"TotalCharge","ActivitionCode","LoginDaily","SecretPanel","HookPanel"};
	//活动名字
	private string[] ACTIVE_NAME = new string[]{"","累计充值","单笔充值","累计消费"};
	//累计充值的id编号
	private int[] CHARGE_ARR = new int[]{4, 5, 6, 7, 8, 9, 10,27,28,29};

	/****每日登录活动变量****/
	Transform loginPanel;//每日登录活动的父节点

	//******江湖密令相关变量
	private GameObject m_SecretWindow;
	/// <summary>
	/// The row template inside SecretTaskPanel. OpenSecretEvent captures it and OpenSecret_Response
	/// clones it once per entry.
	/// </summary>
	private GameObject m_secretTask;
	/// <summary>
	/// OpenSecret_Response stores the last secret list here. SecretClick_Event and
	/// GetSecret_Response read and update it, so they depend on that reply having arrived.
	/// </summary>
	private SecretNode m_SecretNode;
	private SecretGetNode m_SecretGetNode;
	private NewSecretNode m_NewSecretNode;

	//******放置游戏相关变量
	private GameObject m_HookWindow;
	/// <summary>
	/// OpenHookWindow sets this from the VIP level, and ShowHookPanelData and Hook_CloseBt_Event
	/// use it to decide which button layout to update.
	/// </summary>
	private bool isVip = false;//玩家是否是VIP玩家
	/// <summary>
	/// GetHookMessage clears this and Hook_CloseBt_Event sets it. ShowHookPanelData reads it to
	/// choose the VIP button label.
	/// </summary>
	private bool hasGotHookReward = false;//是否领取离线奖励

	//骰子停留的位置
	private Vector3[] vSaiZiPos = new Vector3[]{
		new Vector3(35f,100f,190f),
		new Vector3(-8f,180f,140f),
		new Vector3(36f,90f,-85f),
		new Vector3(8f,4f,140f),
		new Vector3(43f,-260f,105f),
		new Vector3(45f,-100f,160f)  
	};

	public static UIGameRewardHandle instance
	{
		get{ return _instance; }
	}
	// Use this for initialization
	void Start () 
	{
		// The socket must be assigned before SendButton_ShowOrNot, because that call sends
		// requests through m_GameSocket straight away.
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase = MainScript.GetDataBase;
		_instance = this;
		SendButton_ShowOrNot();

	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	/****界面加载****/
	public void SendGetRewardInfo()
	{
		// The panel prefab is loaded only once. A later call while the window still exists reuses
		// it and only refreshes the child lookups below.
		if(m_rewardWindow == null)
		{
			m_rewardWindow = LoadResources.GetResourceObject("Windows/BeginPanel/RewardPanel",MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI(m_rewardWindow);
		}
		m_leftPanel = m_rewardWindow.transform.FindChild("LeftPanel");
		m_rightPanel = m_rewardWindow.transform.FindChild("RightPanel");

		// Clearing the previous selection makes the next Reward_LeftBtn_Event call run in full
		// instead of returning early as a repeat of the same button.
		m_preLeftInfo = null;
		m_preRightInfo = null;

		m_SecretWindow = m_rightPanel.FindChild("SecretPanel").gameObject;
		m_HookWindow = m_rightPanel.FindChild("HookPanel").gameObject;

		loginPanel = m_rightPanel.FindChild("LoginDaily");//每日登录活动面板
		
		// This is set before the request goes out, so that the BeginAllInfo reply finds the panel
		// open and OpenRewardWindow builds it instead of only updating the badge.
		isOnfous = true;
		log.Debug("发送请求奖励信息！！！");
		questRewardInfo();
	}

	/// <summary>
	/// 发送请求领取奖励操作
	/// </summary>
	void questRewardInfo()
	{
		// Asks again for the full begin-info block. The reply is handled through ReceiveData as
		// BeginAllInfo, which calls OpenRewardWindow.
		questBeginInfo();

	}
	/// <summary>
	/// 打开奖励界面
	/// </summary>
	void OpenRewardWindow()
	{
		// Entry 3 of beginInfoList drives the top-up button. sState 1 makes the button claimable.
		// sState 2 hides it and clears the claim flag. Any other value leaves it visible but not
		// claimable.
		BeginInfo beginInfo = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[3];//获取转盘信息
		
		if (beginInfo.sState == 1)
            buttons_CanGot[0] = true;
        else if (beginInfo.sState == 2)
        {
            buttons_Show[0] = false;
            buttons_CanGot[0] = false;
        }
        else
            buttons_CanGot[0] = false;
		//设置图标
		StartCoroutine(SetMainUIShow());

		//是否打开该界面
		if(!isOnfous)
		{
			// With the panel closed, a BeginAllInfo reply stops here, after only the flags and the
			// main-screen badge have been updated.
			return ;
		}
		if(m_rewardWindow == null)
		{
			log.Error("奖励面板不存在！，at UIGameRewardHandle.OpenRewardWindow（）");
			return ;
		}
		//先加载累计充值界面item
		LoadTotalChargeItem();

		//更新累计充值的信息
		UpdateTotalCharge();
		//更新左边活动列表
		UpdateLeftChild();
		//打开第一个可以打开的界面;
		int showIndex = -1;
		// Finds the first visible button in buttons order. For example, when sState 2 has hidden
		// TotalCharge, index 1 (ActivitionCode) is chosen.
		for(int i = 0;i < buttons.Length; ++i)
		{
			if(buttons_Show[i]){
				showIndex = i;
				break;
			}
		}
		
		UpdateLeftChild();
		
		// If every button is hidden there is no page to open, so the panel is left without a
		// selection.
		if(showIndex == -1){//为一个按钮可以显示，发生异常
			return ;
		}
		//对可以显示的第一个按钮执行按钮事件
		GameObject target = m_leftPanel.FindChild(buttons[showIndex]).gameObject;
		// Opening the first visible page goes through the same handler as a user click, so that
		// page's setup (login, secret or hook request) runs as well.
		Reward_LeftBtn_Event(target);
	}
	/****左边按钮事件处理****/
	//左边按钮，改变右边界面
	public void Reward_LeftBtn_Event(GameObject target)
	{
		//线程安全锁，防止同时多次点击
		lock(lockHelper)
		{
			//对应的右边界面
			Transform rightPanel = m_rightPanel.FindChild(target.name);
			//被选中的按钮界面
			Transform leftPanel = m_leftPanel.FindChild(target.name);
			
			// Clicking the already selected button does nothing, so its page request is not sent
			// again.
			if(m_preLeftInfo == leftPanel)//界面相同时不用跳转
			{
				return ;
			}
			//对左边按钮的处理
			UISprite btn = leftPanel.FindChild("Btn").GetComponent<UISprite>();
			// The new button gets the selected sprite before the previous one gets the unselected
			// sprite. Both are swapped by name on the child called Btn.
			btn.spriteName = BTN_SPRITE_SEL;
			if(m_preLeftInfo)
			{
				Transform preBtn = m_preLeftInfo.FindChild("Btn");
				preBtn.GetComponent<UISprite>().spriteName = BTN_SPRITE_UNSEL;
			}
			m_preLeftInfo = leftPanel;

			//对右边界面的显示和隐藏进行处理
			if(m_preRightInfo)
			{
				// The previous page is hidden by moving it to x 3000 rather than deactivating it.
				// Its z is taken from the new page's z.
				m_preRightInfo.localPosition = new Vector3(3000f,0f,rightPanel.localPosition.z);
			}
			rightPanel.localPosition = new Vector3(0f,0f,rightPanel.localPosition.z);
			m_preRightInfo = rightPanel;
			//界面显示之前对界面的处理
			int index = 0;
			// Maps the clicked object's name back to its buttons index. A name that matches
			// nothing leaves index 0, which has no extra setup.
			for(int i = 0;i < buttons.Length;++i)
			{
				if(target.name == buttons[i])
				{
					index = i;
					break;
				}
			}
			// Only the login, secret and hook pages send or load anything when they are shown. The
			// top-up and activation-code pages are filled elsewhere or need no setup.
			switch(index)
			{
			case 0:
				break;
			case 1:
				break;
			case 2:
				//打开登录界面
				OpenLoginPanel();
				break;
			case 3:
				//发送请求打开活动信息
				OpenSecretEvent();
				break;
			case 4:
				OpenHookWindow();
				break;
			}
		}
		
	}
	/****奖励 关闭事件****/
	public void Reward_CloseWnd_Event(int index)
	{
		// The index parameter is not read. It exists so the button message system can call this
		// handler.
		if(m_rewardWindow){
			GameObject.DestroyObject(m_rewardWindow);
			m_rewardWindow = null;
		}
		
		// Every cached transform is cleared together with isOnfous, so handlers that check
		// isOnfous do not touch objects that have been destroyed.
		isOnfous = false;
		m_preLeftInfo = null;
		m_preRightInfo = null;
		m_leftPanel = null;
		m_rightPanel = null;
		m_SecretWindow = null;
		m_HookWindow = null;
		loginPanel = null;

		// Unused assets are unloaded and a collection is forced after the window is destroyed, to
		// free the memory of its textures and instances.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001");
	}

	/// <summary>
	/// 更新左边按钮显示以及特效
	/// </summary>
	void UpdateLeftChild(){
		// index counts only the visible buttons, so hidden ones leave no gap. Each button sits at
		// y = 220 - index * 125; if button 0 is hidden, button 1 goes to 220 and button 2 to 95.
		int index = 0;
		for(int i = 0;i < buttons.Length;i++)
		{
			Transform child = m_leftPanel.FindChild(buttons[i]);
			if(buttons_Show[i])//如果显示当前界面
			{
				child.gameObject.SetActive(true);//设置显示界面
				child.localPosition = new Vector3(-381f,220 - index * 125,-1.5f);
				index ++;
				// A TweenScale on the Panel child pulses a button while its reward is claimable.
				TweenScale panel = child.FindChild("Panel").GetComponent<TweenScale>();//获取缩放的按钮
				if(panel){
					if(buttons_CanGot[i]){
						panel.enabled = true;//按钮开始缩放
					}else{
						panel.enabled = false;
						// Disabling the tween stops it partway, so the scale is reset to 1 to
						// avoid a button frozen at an odd size.
						child.FindChild("Panel").localScale = new Vector3(1f,1f,1f);
					}
				}
			}else
			{
				child.gameObject.SetActive(false);
				continue;
			}
		}
		// The draggable list is reset after the layout change so the scroll position fits the new
		// set of buttons.
		m_leftPanel.GetComponent<UIDraggablePanel>().ResetPosition();
		
	}

	/// <summary>
	/// 只更新特效
	/// </summary>
	void UpdateLeftChildEffect(){
		// Refreshes only the pulse tweens, not visibility or layout, and then the badge. It needs
		// m_leftPanel, so callers here check isOnfous first or run from the open panel's own
		// buttons.
		for(int i = 0;i < buttons_CanGot.Length;i++)
		{
			Transform child = m_leftPanel.FindChild(buttons[i]);
			TweenScale panel = child.FindChild("Panel").GetComponent<TweenScale>();//获取缩放的按钮
			if(panel){
				if(buttons_CanGot[i]){
					panel.enabled = true;//按钮开始缩放
				}else{
					panel.enabled = false;
					child.FindChild("Panel").localScale = new Vector3(1f,1f,1f);
				}
			}
		}
		//设置图标
		StartCoroutine(SetMainUIShow());
	}

	/// <summary>
	/// 设置场景UI是否显示
	/// </summary>
	IEnumerator SetMainUIShow()
	{
		// The main panel may not exist yet (for example when Start sends its first requests), so
		// the coroutine polls every 0.1 s until the button appears.
		Transform RewardButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_3");
		while (RewardButton == null)
		{
			yield return new WaitForSeconds(0.1f);
			RewardButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_3");
		}
		//查看是否加载过动态特效
		RewardButton.gameObject.SetActive(true);
		Transform effect = RewardButton.FindChild("effect_40042");
		bool showEffect = false;
		int count = 0;
		// count is the number of claimable activities. For example, if TotalCharge and LoginDaily
		// are claimable, the badge label reads 2 and the effect is shown.
		for(int i = 0;i < buttons_CanGot.Length;i++){
			if(buttons_CanGot[i])
			{
				showEffect = true;
				count++;
			}
		}
		effect.gameObject.SetActive(showEffect);
		
		if(count > 0)
		{
			Transform tempTr = RewardButton.FindChild("RewardCountLabel");
			tempTr.gameObject.SetActive(true);
			RewardButton.FindChild("RewardCountSprite").gameObject.SetActive(true);
			UILabel tempUILabel = tempTr.GetComponent<UILabel>();
			tempUILabel.text = count.ToString();
		}
		else
		{
			RewardButton.FindChild("RewardCountLabel").gameObject.SetActive(false);
			RewardButton.FindChild("RewardCountSprite").gameObject.SetActive(false);
		}
		// The badge changes the button's contents, so the main interface is asked to lay out its
		// top buttons again.
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
	}


	/// <summary>
	/// Turns the transform's UIGameButtonMessage into an item-tip trigger for the given id. It
	/// returns silently if the transform or the component is missing.
	/// </summary>
	void SetItemIdForShow(Transform targetTr,int id){
		if(targetTr == null){
			return ;
		}
		UIGameButtonMessage btnMessageHelper = targetTr.GetComponent<UIGameButtonMessage>();
		if(!btnMessageHelper){
			return ;
		}
		btnMessageHelper.functionName = "ItemShow";
		btnMessageHelper.index = id;
	}

	//************设置活动信息
	/// <summary>
	/// 设置活动的显示，初始化为都不显示,主界面活动图标在此设置
	/// </summary>
	void SendButton_ShowOrNot()
	{
		// Both arrays get one entry per name in buttons (five). Everything starts visible and not
		// claimable, except the hook game, which is hidden until GetHookMessage shows it.
		buttons_Show = new bool[buttons.Length];
		buttons_CanGot = new bool[buttons.Length];

		for(int i = 0;i < buttons_Show.Length;i++)
		{
			buttons_Show[i] = true;
			buttons_CanGot[i] = false;
			
		}
		//放置游戏默认隐藏
		buttons_Show[4] = false;
		// Both requests go out while isOnfous is still false, so their replies only update the
		// claim flags and the main-screen badge.
		questBeginInfo();
		OpenLoginPanel();
	}
	/// <summary>
	/// 隐藏或者显示按钮
	/// </summary>
	void SetButton_ShowOrNot(int index,bool show)
	{
		// Only the flag changes. The layout follows on the next UpdateLeftChild call.
		buttons_Show[index] = show;
	}

	/// <summary>
	/// 向服务器发送请求全部的奖励信息
	/// </summary>
	void questBeginInfo()
	{
		// The request carries no payload; GetByteLenght(0) gives the length of a header-only
		// packet.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (byte)CmdFirst.SmBeginReward,(byte)CmdSecond.BeginAllInfo);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}

	//*************累计艺充值
	//点击一键领取按钮
	public void Reward_TotalCharge_Event(int index)
	{
		// index is the tier id that LoadTotalChargeItem placed on the button. It is only logged,
		// and the request carries no payload, so one request claims every pending tier.
		log.Debug("累计充值index:" + index + " ,数据发送成功!");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),(byte)CmdFirst.SmBeginReward,(byte)CmdSecond.TotalChargeGetAward);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();

	}

	/// <summary>
	/// 更新累计充值按钮的信息
	/// </summary>
	public void UpdateTotalCharge()
	{
		//设置领取索引
		int last = m_GameSocket.m_beginMsg.m_beginAllInfo.sChargeIndex;
		//获取转盘信息
		BeginInfo info = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[3];
		// last is the highest tier already claimed. When entry 3 is in state 2 (claimed), its own
		// id becomes the claimed limit.
		if(info.sState == 2){
		    last = info.sID;
		}

		//设置累计的数字显示
		UpdateChargeGoldLabel();

		log.Error("infoID:"+info.sID);
		//遍历每个累计充值按钮
		Transform child = m_rightPanel.FindChild("TotalCharge/InfoPanel");//获取父类
		bool show = false;//记录是否可领取累计充值的奖励
		// Worked case with ids 4 to 10, 27, 28, 29, sChargeIndex 5, sID 8 and sState 1: ids 4 and
		// 5 are claimed, 6 and 7 are claimable (greater than last and less than sID), 8 is
		// claimable as the current tier, and 9 onward show as not claimed.
		for(int i = 0;i < CHARGE_NUM;i++)
		{
			Transform childReward= child.FindChild("CostItem" + i + "/Reward");//获取当前的索引
			int id = CHARGE_ARR[i];
			
			if(id <= last|| (id == info.sID&&info.sState==2)){//如果最后获取信息的id小于当前的id，可领取数量置灰
				childReward.GetComponent<BoxCollider>().enabled = false;
				childReward.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_02";
				childReward.FindChild("Label").GetComponent<UILabel>().text = "已领取";
				childReward.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
			}
			else if (id > last && id < info.sID)//显示领取
			{
				show = true;
				childReward.GetComponent<BoxCollider>().enabled = true;
				childReward.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_01";
				childReward.FindChild("Label").GetComponent<UILabel>().text = "一键领取";
				childReward.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
			}
			else if (id == info.sID&&info.sState==1)
			{
				show = true;
				childReward.GetComponent<BoxCollider>().enabled = true;
				childReward.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_01";
				childReward.FindChild("Label").GetComponent<UILabel>().text = "一键领取";
				childReward.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
			}
			else
			{
				childReward.GetComponent<BoxCollider>().enabled = false;
				childReward.FindChild("Bg").GetComponent<UISprite>().spriteName = "btns_02";
				childReward.FindChild("Label").GetComponent<UILabel>().text = "未领取";
				childReward.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
			}
		}
		// The flag is recomputed from the tiers and replaces the value OpenRewardWindow derived
		// from sState alone.
		buttons_CanGot[0] = show;
		//设置有无提示特效
		UpdateLeftChildEffect();
	}
	/// <summary>
	/// 更新进度条上的的数字
	/// </summary>
	void UpdateChargeGoldLabel(){
		// Returns when the window is closed, because the slider and label live on the panel.
		if(m_rewardWindow == null)
		{
			return;
		}
		// The default target is the top-up amount of the last tier (id 29). The loop below lowers
		// it to the first tier the player has not yet reached.
		int allcost = m_DataBase.begin[CHARGE_ARR[CHARGE_NUM - 1]].m_nTopup;//所有现在消耗
		int alreadyCost = m_GameSocket.m_beginMsg.m_beginAllInfo.nTotalCharge;//已经消耗
		for(int i = 0;i < CHARGE_NUM;i++){//根据id选择前进度条里的绿宝金额
			int id = CHARGE_ARR[i];
			if(!m_DataBase.begin.ContainsKey(id)){
				continue;
			}
			
			BaseBeginTemplate temp = m_DataBase.begin[id];
			// Example with tiers of 100, 500 and 1000 and a total of 300: the target becomes 500,
			// the slider shows 0.6 and the label reads 300/500. Once every tier is passed, the
			// target stays at the last tier's value.
			if(alreadyCost < temp.m_nTopup){
				allcost = temp.m_nTopup;
				break;
			}
			
		}
		
		Transform totalCharge = m_rightPanel.transform.FindChild("TotalCharge");
		if(totalCharge != null)
		{
			Transform progresSlider = totalCharge.FindChild("GoldInfo");
			if(progresSlider != null)
			{
				progresSlider.GetComponent<UISlider>().sliderValue = (float)alreadyCost / (float)allcost;
			}
			Transform label = totalCharge.FindChild("LabelGold");
			if(label != null)
			{
				label.GetComponent<UILabel>().text = alreadyCost + "/" + allcost;
			}
		}
	}
	/// <summary>
	/// 加载累计充值按钮 
	/// </summary>
	void LoadTotalChargeItem(){
		// Items are built only when the window exists, and only once per window instance.
		if(m_rewardWindow == null)
		{
			return ;
		}
		Transform parent = m_rightPanel.FindChild("TotalCharge/InfoPanel");//按钮父节点
		// CostItem0 existing means the rows were already built. Because the window is destroyed on
		// close, rows are rebuilt for each new window.
		if(parent.FindChild("CostItem0") != null)//已经加载过，不重复创建
		{
			return ;
		}
		
		GameObject templateObj = Resources.Load("Windows/BeginPanel/CostItem") as GameObject;//模板
		
		// Builds one row for each of the CHARGE_NUM tiers. Rows are named CostItem0 to CostItem9,
		// which is how UpdateTotalCharge finds them again.
		for(int i = 0;i < CHARGE_NUM;i++){
			GameObject item = Instantiate(templateObj) as GameObject;//创建活动按钮
			item.layer = 8;//设置活动按钮的层级为8，UI图标
			for(int j = 0;j < item.transform.childCount;j++)//设置子节点的层级
			{
				item.transform.GetChild(j).gameObject.layer = 8;
			}
			int id = CHARGE_ARR[i];//获取领取奖励的index数量
			item.name = "CostItem" + i;
			item.transform.parent = parent;//挂在父节点上
			// Rows are 134 units apart with the first at the top: i = 0 gives y 398 and i = 9
			// gives y -808.
			item.transform.localPosition = new Vector3(113.2f,134f * (CHARGE_NUM - i) - 942f,0f);//设置按钮在父界面的坐标
			item.transform.localScale = new Vector3(1f,1f,1f);//设置初始大小
			// Clicking a row's Reward button calls Reward_TotalCharge_Event with that tier's id.
			item.transform.FindChild("Reward").GetComponent<UIGameButtonMessage>().index = id;//设置点击按钮时传出的id值
			item.transform.FindChild("Reward").GetComponent<UIGameButtonMessage>().functionName = "Reward_TotalCharge_Event";//设置点击时调用的函数
			
			
			// A tier with no template row keeps the prefab's default content and label.
			if(m_DataBase.begin.ContainsKey(id))//查看是否存在指定id的模板
			{
				BaseBeginTemplate temp = m_DataBase.begin[id];
				//设置当前几的显示内容,获取奖励的index
				string[] items = GetRewardItemInfo(temp);
				//设置额外获得物品的显示状态
				SetRewardItemPanel(item.transform,items,false);

				Transform LabelName = item.transform.FindChild("LabelName");
				if(LabelName!=null)
				{
					// The label is the template's name followed by its top-up amount and the
					// currency word.
					LabelName.GetComponent<UILabel>().text=temp.m_strName+temp.m_nTopup+" 元宝";
				}
			}
		}
		//重置位置
		parent.GetComponent<UIDraggablePanel>().ResetPosition();
	}

	/// <summary>
	/// 设置移动的位置
	/// </summary>
	void SetChargeMovePos(Transform movePanel){
		// Scrolls the tier list so the current tier is in view. Tiers with sID below 6 need no
		// scrolling.
		if(movePanel == null)
		{
			return ;
		}
		BeginInfo info = m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList[3];//得到转盘信息
		if(info.sID<6)
		{
			return ;
		}
		int index = 0;
		for(int i = 0;i < CHARGE_NUM;i++){
			if(info.sID == CHARGE_ARR[i]){
				index = i;
				break;
			}
		}
		// Example: sID 9 is at index 5, which becomes 3 after subtracting 2, then 4 while not yet
		// claimed (sState not 2), giving a move of 536 units. If sID is not in CHARGE_ARR, index
		// starts at 0 and the move is negative.
		index = index -2;
		if(info.sState != 2){
			index ++;
		}

		movePanel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0,134 * index,0));
	}

	/// <summary>
	/// 得到物品的奖励信息
	/// </summary>
	string[] GetRewardItemInfo(BaseBeginTemplate tpBegin){
		// There are nine slots, one for every possible entry, of which SetRewardItemPanel shows
		// MAX_ITEM_NUM. An empty string marks an unused slot, which SetRewardItemPanel hides. Each entry is "[amount，code]" with the full-width comma that
		// ConversionState expects. Negative codes mark currencies: -1 gold, -2 silver, -3
		// experience, -8 partner.
		string[] items = {string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
		// num is the next free slot. Entries are packed in the order gold, silver, experience, the
		// five item strings and partner, so unused slots are always at the end.
		int num = 0;//记录需要领取的物品数量
		if(tpBegin.m_nGold != 0){//有金币
			items[num++] = "[" + tpBegin.m_nGold + "，-1]";
		}
		if(tpBegin.m_nSilver != 0){//有银币
			items[num++] = "[" + tpBegin.m_nSilver + "，-2]";
		}
		if(tpBegin.m_nExp != 0)
		{
			items[num++] = "[" + tpBegin.m_nExp + "，-3]";
		}
		// A string no longer than NULL_ITEM_LEN characters is treated as empty.
		if(tpBegin.m_strItem1.Length > NULL_ITEM_LEN){
			items[num ++] = tpBegin.m_strItem1;
		}
		if(tpBegin.m_strItem2.Length > NULL_ITEM_LEN){
			items[num ++] = tpBegin.m_strItem2;
		}
		if(tpBegin.m_strItem3.Length > NULL_ITEM_LEN){
			items[num ++] = tpBegin.m_strItem3;
		}
		if(tpBegin.m_strItem4.Length > NULL_ITEM_LEN){
			items[num ++] = tpBegin.m_strItem4;
		}
		if(tpBegin.m_strItem5.Length > NULL_ITEM_LEN){
			items[num ++] = tpBegin.m_strItem5;
		}
		// The partner entry puts the partner id in the first position, so SetRewardItemPanel
		// receives the id as vals[0].
		if(tpBegin.m_nPartnerID != 0){
			items[num ++] = "[" + tpBegin.m_nPartnerID.ToString() + "，-8]";
		}
		return items;
	}
	
	/// <summary>
	/// Fills six slots, matching MAX_ITEM_NUM. The six currency fields use codes -1 to -6 and can
	/// fill every slot on their own, in which case the item list adds nothing.
	/// </summary>
	string[] GetRewardItemInfo(ActiveReward reward){
		string[] items = {string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
		int num = 0;//记录需要领取的物品数量
		if(reward.nGold != 0){//有金币
			items[num++] = "[" + reward.nGold + "，-1]";
		}
		if(reward.nSilver != 0){//有银币
			items[num++] = "[" + reward.nSilver + "，-2]";
		}
		if(reward.nXiuwei != 0)
		{
			items[num++] = "[" + reward.nXiuwei + "，-3]";
		}
		if(reward.nLilian != 0)
		{
			items[num++] = "[" + reward.nLilian + "，-4]";
		}
		if(reward.sBW != 0)
		{
			items[num++] = "[" + reward.sBW + "，-5]";
		}
		if (reward.sJH != 0)
		{
			items[num++] = "[" + reward.sJH + "，-6]";
		}
		for(int i = 0 ;i < reward.items.Count ; i ++)
		{
			ActiveItem item = reward.items[i];
			// Items are added only while a slot is free, and null entries are skipped. The check
			// uses continue, so the rest of the list is still iterated without effect.
			if(num >= MAX_ITEM_NUM || item == null)
				continue;
			// Item entries are written as "[id，count]", the reverse of the currency form.
			// SetRewardItemPanel's fallback branch reads vals[0] as the id and vals[1] as the
			// count.
			items[num++] = "[" + item.nID + "，" + item.sNum + "]";
		}
		return items;
	}
	/// <summary>
	/// 设置显示物品的item
	/// </summary>
	void SetRewardItemPanel(Transform parent,string[] strItem,bool bShowEffect)
	{

		// Item1 to Item6 take strItem[0] to strItem[5]. Any entries past MAX_ITEM_NUM in a longer
		// array are never shown, and missing Item children are skipped.
		for(int i = 1;i <= MAX_ITEM_NUM;i ++){
			Transform item = parent.FindChild("Item" + i);
			if(item == null)
				continue;
			if(strItem[i - 1].Length == 0)//当前没有获得物品直接退出
			{
				item.gameObject.SetActive(false);
				continue;
			}
				
			int[] vals = ConversionState.StringToConIntGround(strItem[i - 1]);//获取奖励内容信息
			// An entry whose first number is 0 is hidden as an empty reward.
			if(vals.Length == 0 || vals.Length > 0 && vals[0] == 0){//内容为0，没有获得直接跳过
				item.gameObject.SetActive(false);
				continue;
			}
			
			if(vals[1] == (int)ItemIndex.ITEM_GOLD){//判断是否是金币
				item.GetComponentInChildren<UISprite>().spriteName = "icn_gold";
				item.GetComponentInChildren<UILabel>().text = vals[0].ToString();
				if(item.GetComponent<UIGameButtonMessage>() != null)
				{
					item.GetComponent<UIGameButtonMessage>().index = 0;
				}
			}else if(vals[1] == (int)ItemIndex.ITEM_SILVER)
			{
				item.GetComponentInChildren<UISprite>().spriteName = "icon_mon" ;
				// Amounts are shown in units of ten thousand using integer division, so 25000
				// shows as 2W and 9999 as 0W.
				item.GetComponentInChildren<UILabel>().text = (vals[0] / 10000) + "W";
				if(item.GetComponent<UIGameButtonMessage>() != null)
				{
					item.GetComponent<UIGameButtonMessage>().index = 0;
				}
			}
			else if (vals[1] == (int)ItemIndex.ITEM_EXP) {//经验
				item.GetComponentInChildren<UISprite>().spriteName = "icon_exp";
				item.GetComponentInChildren<UILabel>().text = (vals[0] / 10000) + "W";
				if (item.GetComponent<UIGameButtonMessage>() != null)
				{
					item.GetComponent<UIGameButtonMessage>().index = 0;
				}
			}
            else if (vals[1] == -8)
            {//伙伴
                // One specific partner id gets the _01 icon and tip index -2. Every other partner
                // id gets _02 and -1.
                string partnerIcon = vals[0] == 1070005 ? "icn_partner_01" : "icn_partner_02";
                item.GetComponentInChildren<UISprite>().spriteName = partnerIcon;
                item.GetComponentInChildren<UILabel>().text = string.Empty;
                if (item.GetComponent<UIGameButtonMessage>() != null)
                {
                    item.GetComponent<UIGameButtonMessage>().index = vals[0] == 1070005 ? -2 : -1;
                }
            }
			else//获取物品显示信息
			{
				//获取icon信息
				string icon = string.Empty;
				// An item id missing from the item table leaves the icon name empty and the
				// button's tip index unchanged.
				if(m_DataBase.item.ContainsKey(vals[0])){
					icon = m_DataBase.item[vals[0]].m_strIcon;
					//设置点击按钮时的显示，index参数格式为真实id
					if(item.GetComponent<UIGameButtonMessage>() != null)
					{
						item.GetComponent<UIGameButtonMessage>().index = vals[0];
					}
				}
				item.GetComponentInChildren<UISprite>().spriteName = icon;
				// A count of 1 is left blank; any other count is shown.
				string temp = vals[1] == 1 ? string.Empty : vals[1].ToString();
				item.GetComponentInChildren<UILabel>().text = temp;
			}
			//显示特效
			if(bShowEffect){
				ShowEffect(item);
			}
		}
	}
	
	//显示特效
	public void ShowEffect(Transform parent){
		// Instantiated copies get a "(Clone)" suffix on their name, so an existing effect is found
		// with Contains rather than an exact match, and a second copy is not added.
		string karaEffectName = "effect_40063";//加载星耀特效
		//先遍历是否已经加载过此特效
		for(int i = 0;i < parent.childCount ;i ++){
			Transform child = parent.GetChild(i);
			if(child && child.name.Contains(karaEffectName)){
				return ;
			}
		}
		
		int karaLayerNum = 8;//设置层级名
		// If the effect prefab cannot be loaded, nothing is added and no error is raised.
		GameObject karaTemplate = Resources.Load("Effects/" + karaEffectName) as GameObject;
		if(karaTemplate != null){
			GameObject kara = Instantiate(karaTemplate) as GameObject;//加载星耀特效模板
			// Only the direct children of the effect are moved to layer 8; the effect's root and
			// deeper descendants keep their own layer.
			for(int i = 0;i < kara.transform.childCount;i++)
			{
				kara.transform.GetChild(i).gameObject.layer = karaLayerNum;//设置特效图层为8
			}
			
			kara.transform.parent = parent;
			kara.transform.localPosition = new Vector3(0,0,-2f);
			kara.transform.localScale = new Vector3(1f,1f,1f);
		}
	}
	
	
	//****************激活码界面
	/// <summary>
	/// 点击激活码确定按钮
	/// </summary>
	void ActivationCode_Ok_Event(int index){
		// The input is found by a global name search. If the label object or its UILabel is
		// missing, the click does nothing.
		UILabel input = null;
		GameObject labelObj = GameObject.Find("ActivationCodePanelLabel");
		if(labelObj != null)
		{
			input = labelObj.GetComponent<UILabel>();
		}
		if(input != null)
		{
			string message = input.text;//显示的数量
			if(string.IsNullOrEmpty(message)){//判断激活码是否为空
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("请您输入激活码",new Vector3(0,0,-1));
				return ;
			}
			
			//判断每个字符是否都是数字大小写的任意一个
			bool bCorrect = true;//格式默认正确
			// Each character must be a digit or an ASCII letter. char.IsNumber also accepts
			// non-ASCII numeric characters, so those pass this check too.
			for(int i = 0;i < message.Length;i++){
				char c = message[i];//得到每个字符
				if(char.IsNumber(c))
				{
					continue;
				}
				if(c >= 'a' && c <= 'z'){
					continue;
				}
				if(c >= 'A' && c <= 'Z'){
					continue;
				}
				bCorrect = false;//字符匹配错误
				break;
			}
			if(!bCorrect)//格式不匹配
			{
				log.Error("激活码格式错误！");
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("激活码格式错误！",new Vector3(0,0,-1));
				return ;
			}
			//发送请求
			short strLen = (short)System.Text.Encoding.UTF8.GetByteCount(message);
			
			// The packet size passed is the string's byte count plus 14.
			m_GameSocket.m_SendCache.BeginWrite(strLen + 14,(byte)CmdFirst.SmBeginReward,(byte)CmdSecond.ExchangeActivationCode);
			m_GameSocket.m_SendCache.WriteString(message,strLen);
			m_GameSocket.m_SendCache.EndWrite();
			m_GameSocket.Send();
		}
	}
	
	
	/// <summary>
	/// 兑换码发送请求的结果
	/// </summary>
	public void exchageActivitionResult()
	{
		// Result codes 0, 1 and 5 show a message and clear the input. Codes 2 to 4 show a message
		// and keep the input. Any other code shows nothing.
		UIGamePromptHandle promptHelper = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>();
		
		byte code = m_GameSocket.m_beginMsg.m_activationCode.resultCode;
		if(code == 0){//成功
			promptHelper.ShowFloatingTipWindow("礼包已发放，请客官查看背包",new Vector3(0,0,-1));
			
			UILabel input = null;
			GameObject labelObj = GameObject.Find("ActivationCodePanelLabel");
			if(labelObj != null)
			{
				input = labelObj.GetComponent<UILabel>();
				if(input != null)
				{
					input.text = string.Empty;
				}
			}
		}else if(code == 1)//失败，激活码错误
		{
			promptHelper.ShowFloatingTipWindow("激活码错误，请重新输入",new Vector3(0,0,-1));
			UILabel input = null;
			GameObject labelObj = GameObject.Find("ActivationCodePanelLabel");
			if(labelObj != null)
			{
				input = labelObj.GetComponent<UILabel>();
				if(input != null)
				{
					input.text = string.Empty;
				}
			}
			
		}
		else if(code == 2)//激活码重复使用
		{
			promptHelper.ShowFloatingTipWindow("您已经领过一次啦，不要太贪心哦",new Vector3(0,0,-1));
		}
		else if(code == 3)//请求过快
		{
			promptHelper.ShowFloatingTipWindow("礼包已经到手啦，不要太贪心哦",new Vector3(0,0,-1));
		}
		else if(code == 4)//激活码已经被使用
		{
			promptHelper.ShowFloatingTipWindow("该激活码已被使用",new Vector3(0,0,-1));
		}
		else if(code == 5)
		{
			promptHelper.ShowFloatingTipWindow("礼包已发放，请查看邮件",new Vector3(0,0,-1));
			UILabel input = null;
			GameObject labelObj = GameObject.Find("ActivationCodePanelLabel");
			if(labelObj != null)
			{
				input = labelObj.GetComponent<UILabel>();
				if(input != null)
				{
					input.text = string.Empty;
				}
			}
		}
	}
	
	
	/**********每日登录界面***********/
	//点击登录界面
	public void OpenLoginPanel()
	{
		// Sends a header-only request with command bytes 37 and 1. Start, the login page button
		// and the already-claimed error path all call it to refresh the login data.
		log.Debug("打开签到登录界面请求");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),37,1);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		log.Debug("发送签到登录请求37001");
	}
	//每日报送返回报文
	private void UpdateLoginPanel(int type){
		// Type 1 draws the whole login page from the init node. Type 2 reveals the cards after a
		// successful claim. Any other type is only logged.
		if(type == 1){//初始化登录界面的信息
			//获取登录奖励下发的协议结点
			LoginRewardsNode loginNode = m_GameSocket.m_loginRewardsMessage.m_loginRewardsNode;
			RewardItem rewardItem = loginNode.rewardItem;
			//设置红点显示
			buttons_CanGot[2] = loginNode.hasGotAward == 0 ? true : false;
			// With the panel closed, only the badge is updated; the cards and side panels below
			// need loginPanel.
			if(!isOnfous)
			{
				//设置图标
				StartCoroutine(SetMainUIShow());
				return ;
			}
			else
			{
				UpdateLeftChildEffect();
			}
			//判断签到情况
			switch(loginNode.hasGotAward)
			{
			// Not yet claimed: all four cards are face down (UnknowMark shown, item and count
			// hidden). Clicking card i sends SendGetLogionReward with i + 1.
			case 0:
				//循环设置物品信息
				for(int i = 0; i< 4 ;i ++)
				{
					Transform item = loginPanel.FindChild("ReWardItem/Item" + (i + 1));//获取Item节点
					UILabel daysShow = item.FindChild("DayShow").GetComponent<UILabel>();
					daysShow.text = "连续登录" + "[ffe600]" + loginNode.dayNum + "[-]" + "天";
					Transform showItem = item.FindChild("Item");//显示Item信息
					showItem.gameObject.SetActive(false);
					Transform showNum = item.FindChild("Num");//显示Item数量信息
					showNum.gameObject.SetActive(false);
					Transform notShow = item.FindChild("UnknowMark");//未知物品节点
					notShow.gameObject.SetActive(true);
					Transform selectShow = item.FindChild("SelectUI");
					selectShow.gameObject.SetActive(false);//是否被选中
					UIGameButtonMessage btn = item.GetComponent<UIGameButtonMessage>();
					btn.functionName = "SendGetLogionReward";
					btn.index = i + 1;
					
				}
				break;
			// Already claimed: every card is face up and the card matching reward_itemID is
			// marked. The card index is capped at itemsLength by Mathf.Min, so with itemsLength 2,
			// cards 3 and 4 both read entry 2.
			case 1:
				//循环设置每个item表面展示
				for(int j = 0; j < 4; j++)
				{
					Transform item = loginPanel.FindChild("ReWardItem/Item" + (j + 1));//获取Item节点
					UILabel daysShow = item.FindChild("DayShow").GetComponent<UILabel>();
					UILabel label = item.FindChild("Label").GetComponent<UILabel>();
					label.gameObject.SetActive(false);
					daysShow.text = "连续登录" + "[ffe600]" + loginNode.dayNum + "[-]" + "天";
					Transform notShow = item.FindChild("UnknowMark");//未知物品节点
					notShow.gameObject.SetActive(false);
					Transform showItem = item.FindChild("Item");//显示Item信息
					showItem.gameObject.SetActive(true);
					UISprite showSprite = showItem.GetComponent<UISprite>();
					showSprite.spriteName = m_DataBase.item[rewardItem.items[UnityEngine.Mathf.Min(j,rewardItem.itemsLength)]].m_strIcon;//设置贴图
					Transform showNum = item.FindChild("Num");//显示Item数量信息
					showNum.gameObject.SetActive(true);
					UILabel showNumLabel = showNum.GetComponent<UILabel>();
					showNumLabel.text = rewardItem.itemsCount[UnityEngine.Mathf.Min(j,rewardItem.itemsLength)].ToString();//得到物品数量
					UIGameButtonMessage btnhelp = item.GetComponent<UIGameButtonMessage>();
					btnhelp.functionName = "ItemShow";
					btnhelp.index = rewardItem.items[UnityEngine.Mathf.Min(j,rewardItem.itemsLength)];
					if(j + 1 == rewardItem.reward_itemID)
					{
						item.FindChild("SelectUI").gameObject.SetActive(true);
					}
					else
					{
						item.FindChild("SelectUI").gameObject.SetActive(false);
					}
				}
				break;
			}
			//设置右边的信息
			Transform todayPanel = loginPanel.FindChild("Infor/Today/ItemPanel");//获取父节点
			Transform lastPanel = loginPanel.FindChild("Infor/LastDay/ItemPanel");//获取父节点
			for(int count = 0; count < 4; count ++)
			{
				//得到当天的
				UIGameButtonMessage todayMsgHelper = todayPanel.FindChild("Item" + (count + 1)).GetComponent<UIGameButtonMessage>();//tips展示、
				UISprite todayIcon = todayPanel.FindChild("Item" + (count + 1) + "/Icon").GetComponent<UISprite>();//获取物品Icon
				UILabel todayNum = todayPanel.FindChild("Item" + (count + 1) + "/Num").GetComponent<UILabel>();//获取物品数量图标
				todayMsgHelper.functionName = "ItemShow";
				todayMsgHelper.index = m_DataBase.dailySign[(int)loginNode.dayNum].reward[count].itemId;//设置物品id
				todayIcon.spriteName = m_DataBase.item[(m_DataBase.dailySign[(int)loginNode.dayNum].reward[count].itemId)].m_strIcon;//设置物品Icon
				todayNum.text = m_DataBase.dailySign[(int)loginNode.dayNum].reward[count].itemCount.ToString();//设置物品数量
				//得到
				UIGameButtonMessage lastMsgHelper = lastPanel.FindChild("Item" + (count + 1)).GetComponent<UIGameButtonMessage>();//tips展示、
				UISprite lastIcon = lastPanel.FindChild("Item" + (count + 1) + "/Icon").GetComponent<UISprite>();//获取物品Icon
				UILabel lastNum = lastPanel.FindChild("Item" + (count + 1) + "/Num").GetComponent<UILabel>();//获取物品数量图标
				lastMsgHelper.functionName = "ItemShow";
				lastMsgHelper.index = m_DataBase.dailySign[m_DataBase.dailySign.Count].reward[count].itemId;//设置物品id
				lastIcon.spriteName = m_DataBase.item[(m_DataBase.dailySign[m_DataBase.dailySign.Count].reward[count].itemId)].m_strIcon;//设置物品Icon
				lastNum.text = m_DataBase.dailySign[m_DataBase.dailySign.Count].reward[count].itemCount.ToString();//设置物品数量
				
			}
		}
		else if(type == 2)//领取奖励
		{
			//获取登录奖励下发的协议结点
			if(!isOnfous)
			{
				// The claim reply is ignored while the panel is closed; the claim flag is cleared
				// only when the panel is open.
				return ;
			}
			LoginAwardGetAwardNode loginNode = m_GameSocket.m_loginRewardsMessage.m_loginAwardGetAwardNode;
			RewardItem rewardItem = loginNode.rewardItem;
			//设置红点显示
			buttons_CanGot[2] = false;
			
			//判断签到情况
			UpdateLeftChildEffect();
			// Reveals the four cards with the same capped indexing as the type 1 claimed case.
			for(int i = 0; i< 4 ;i ++)
			{
				Transform item = loginPanel.FindChild("ReWardItem/Item" + (i + 1));//获取Item节点
				Transform notShow = item.FindChild("UnknowMark");//未知物品节点
				notShow.gameObject.SetActive(false);
				Transform showItem = item.FindChild("Item");//显示Item信息
				UILabel label = item.FindChild("Label").GetComponent<UILabel>();
				label.gameObject.SetActive(false);
				showItem.gameObject.SetActive(true);
				UISprite showSprite = showItem.GetComponent<UISprite>();
				showSprite.spriteName = m_DataBase.item[rewardItem.items[Mathf.Min(i,(int)rewardItem.itemsLength)]].m_strIcon;//设置贴图
				Transform showNum = item.FindChild("Num");//显示Item数量信息
				showNum.gameObject.SetActive(true);
				UILabel showNumLabel = showNum.GetComponent<UILabel>();
				showNumLabel.text = rewardItem.itemsCount[Mathf.Min(i,(int)rewardItem.itemsLength)].ToString();//得到物品数量
				UIGameButtonMessage btnhelp = item.GetComponent<UIGameButtonMessage>();
				btnhelp.functionName = "ItemShow";
				btnhelp.index = rewardItem.items[Mathf.Min(i,(int)rewardItem.itemsLength)];
				
				// SelectUI is only switched on here. Cards that were not chosen keep the state the
				// last type 1 pass gave them.
				if(i + 1 == rewardItem.reward_itemID)
				{
					item.FindChild("SelectUI").gameObject.SetActive(true);
				}
				
			}
		}else{
			log.Error("unexcepted param!!");
		}
	}
	/// <summary>
	/// 领取每日登录奖励
	/// </summary>
	void SendGetLogionReward(int index)
	{
		// The payload is one byte: the card number 1 to 4, taken from the card's button index.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,0,0),37,2);
		m_GameSocket.m_SendCache.WriteByte((byte)(index));
		log.Debug("领取的是第： " + index + " 个！");
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	/// <summary>
	/// 判定是否领取成功
	/// </summary>
	void GetLogionRewardResult()
	{
		//获取领取签到奖励返回的结点
		LoginAwardGetAwardNode loginAwardGetAwardNode = m_GameSocket.m_loginRewardsMessage.m_loginAwardGetAwardNode;
		//判定请求的结果
		byte result = loginAwardGetAwardNode.result;
		// Result 1 is a failure and 0 a success; any other value is ignored.
		if(result == 1)//失败
		{
			//失败的结果账好
			byte errorcode = loginAwardGetAwardNode.errorCode;
			switch(errorcode)
			{
			case (byte)LoginAwardErrorCode.LA_ERROR_HAD_GET://已经领取过
				log.Error("已经领取过了");
				// When the reward was already claimed, the login data is requested again so the
				// page is redrawn from the server's state.
				OpenLoginPanel();
				break;
			default:
				log.Error("领取签到登录奖励发生其他未知错误！");
				break;
			}
		}
		else if(result == 0)//成功
		{
			// Success reuses the type 2 path, which reveals all four cards.
			UpdateLoginPanel(2);
		}
	}


	/// <summary>
	/// 卡牌翻转
	/// </summary>
	void CardRotate()//登录界面的翻牌
	{
	}


	/***********江湖密令************/
	/// <summary>
	/// 销毁活动信息
	/// </summary>
	private void DestroySecretTask()
	{
		// Removes every row except the template SecretTak. Destroy takes effect at the end of the
		// frame, so iterating over the children while destroying them is allowed.
		Transform secretTaskPanel = m_SecretWindow.transform.FindChild("SecretTaskPanel");
		foreach(Transform child in secretTaskPanel)
		{
			if(child.gameObject.name != "SecretTak")
			{
				Destroy(child.gameObject);
			}
		}
	}
	/// <summary>
	/// 点击密令按钮
	/// </summary>
	public void OpenSecretEvent()
	{
		// When CheckBlackAndWhite returns true, the page is left as it is and no request is sent.
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())
        {
		    return;
		}
		//1.加载时开始加载
		//2.销毁任务列表
		log.Debug("请求打开江湖密令！");
		// The template is captured before the old rows are cleared, because the clearing step
		// keeps only this template.
		m_secretTask = m_SecretWindow.transform.FindChild("SecretTaskPanel/SecretTak").gameObject;//获取模板
		DestroySecretTask();
		OpenSecret_Request();
	}
	/// <summary>
	/// 打开密令活动界面
	/// </summary>
	private void OpenSecret_Request()
	{
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),43,0);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		log.Debug("数据发送成功");
	}
	/// <summary>
	/// 打开江湖密令返回
	/// </summary>
	private void OpenSecret_Response(CmdNode cmdNode)
	{
		log.Debug("请求打开江湖密令返回");
		// The node is kept so that SecretClick_Event and GetSecret_Response can check and update
		// each entry's state later.
		m_SecretNode = cmdNode as SecretNode;//获取协议节点，存储
		int length = m_SecretNode.bLen;
		log.Debug("江湖秘闻的长度为  ： " + length);
		GameObject parent = m_SecretWindow.transform.FindChild("SecretTaskPanel").gameObject;//获取父节点
		// One row per entry, 108 units apart from y 100 downward: 100, -8, -116, and so on.
		for(int i = 0;i < length;++i)
		{
			GameObject item = Instantiate(m_secretTask) as GameObject;//创建item实例
			item.transform.parent = parent.transform;
			item.transform.localPosition = new Vector3(0,(float)(100 - i * 108),-1f);
			item.transform.localScale = new Vector3(1f,1f,1f);
			//依次设置活动信息
			int tempId = m_SecretNode.m_SecretList[i].bId;//获得Id
			if(!m_DataBase.secret.ContainsKey(tempId))//不存在用此id为key值的表内容
			{ 
				continue;
			}
			int count = m_SecretNode.m_SecretList[i].bCount;
			int status = m_SecretNode.m_SecretList[i].bState;

			log.Debug("id : "+tempId + "  count : " + count + " status : " + status);
			
			// Each row is named after its id, which is how GetSecret_Response finds "id/Button"
			// after a claim.
			item.name = tempId.ToString();//设置名称
			item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = m_DataBase.secret[tempId].m_nIcon;//设置Icon
			item.transform.FindChild("Des").GetComponent<UILabel>().text = m_DataBase.secret[tempId].m_nDes;//设置描述
			item.transform.FindChild("planDes").GetComponent<UILabel>().text = count + "/" + m_DataBase.secret[tempId].m_nTimes;//设置次数信息
			
			// Only one reward is shown per row. The first non-zero kind wins, in the order silver,
			// bw, practice, culture, and otherwise the award string.
			if(m_DataBase.secret[tempId].m_nSilver != 0)//设置银币
			{
				item.transform.FindChild("rewardIcon").GetComponent<UISprite>().spriteName = "icn_silver";//银币Icon
				item.transform.FindChild("rewardNum").GetComponent<UILabel>().text = m_DataBase.secret[tempId].m_nSilver.ToString();//显示银币数量
			}
			else if(m_DataBase.secret[tempId].m_nBw_token != 0){
				item.transform.FindChild("rewardIcon").GetComponent<UISprite>().spriteName = "icn_bw";//bw图标
				item.transform.FindChild("rewardNum").GetComponent<UILabel>().text = m_DataBase.secret[tempId].m_nBw_token.ToString();//显示bw数量
			}
			else if(m_DataBase.secret[tempId].m_nPractice != 0){
				item.transform.FindChild("rewardIcon").GetComponent<UISprite>().spriteName = "icn_yueli";//历练图标
				item.transform.FindChild("rewardNum").GetComponent<UILabel>().text = m_DataBase.secret[tempId].m_nPractice.ToString();//显示历练数量
			}
			else if(m_DataBase.secret[tempId].m_nCulture  != 0){
				item.transform.FindChild("rewardIcon").GetComponent<UISprite>().spriteName = "icn_cul";//修为Icon
				item.transform.FindChild("rewardNum").GetComponent<UILabel>().text = m_DataBase.secret[tempId].m_nCulture.ToString();//显示经验书数量
			}
			else//获取物品
			{
				//得到最小掉落包物品
				string awareInfo = m_DataBase.secret[tempId].m_nAward;
				// Brackets and braces are stripped and the rest is split on the full-width comma.
				// For example, "[{12，3}]" becomes "12，3", giving item id 12 and a shown count of
				// 3.
				awareInfo = awareInfo.Replace("[","");
				awareInfo = awareInfo.Replace("]","");
				awareInfo = awareInfo.Replace("{","");
				awareInfo = awareInfo.Replace("}","");
				string[] tempInfo = awareInfo.Split('，');
				string tempIcon = m_DataBase.item[int.Parse(tempInfo[0])].m_strIcon;//获取图标Icon
				item.transform.FindChild("rewardIcon").GetComponent<UISprite>().spriteName = tempIcon;
				item.transform.FindChild("rewardNum").GetComponent<UILabel>().text = tempInfo[1];//显示经验书数量
			}
			//设置按钮状态
			Transform button = item.transform.FindChild("Button");
			//设置按钮状态
			SetButtonStatus(button,status);
			//设置点击事件
			button.GetComponent<UIGameButtonMessage>().index = tempId;
			
		}
	}
	/// <summary>
	/// 设置按钮状态
	/// </summary>
	/// <param name='buttonTr'>
	/// Button tr.
	/// </param>
	/// <param name='status'>
	/// Status.
	/// </param>
	void SetButtonStatus(Transform buttonTr,int status)
	{
		// Only status 1 enables the collider, so only claimable rows respond to clicks. An unknown
		// status is logged and leaves the button unchanged.
		Transform statusLabel = buttonTr.FindChild("Label");//按钮Label节点
		Transform sprite = buttonTr.FindChild("Sprite");//按钮精灵节点
		switch(status)
		{
		case 0://未领取
			buttonTr.GetComponent<BoxCollider>().enabled = false;//碰撞体检测
			statusLabel.GetComponent<UILabel>().text = "[969696]未满足[-]";//按钮文本
			sprite.GetComponent<UISprite>().spriteName = "btns_02";//按钮Sprite
			break;
		case 1://奖励领取
			buttonTr.GetComponent<BoxCollider>().enabled = true;
			statusLabel.GetComponent<UILabel>().text = "[E0BE61]领取奖励[-]";
			sprite.GetComponent<UISprite>().spriteName = "btns_01";
			break;
		case 2://领取奖励过
			buttonTr.GetComponent<BoxCollider>().enabled = false;
			statusLabel.GetComponent<UILabel>().text = "[969696]已领取[-]";
			sprite.GetComponent<UISprite>().spriteName = "btns_02";
			break;
		default://错误
			log.Error("unexcepted status in UIGameRewardHandle.SetButtonStatus() : status = " + status);
			return ;
			
		}
	}
	
	/// <summary>
	/// 
	/// 领取活动奖励
	/// </summary>
	/// <param name='id'>
	/// 传过来的活动ID.
	/// </param>
	public void SecretClick_Event(int id)
	{
		//已知传过来的为真实ID
		log.Debug("点击的id为  ： " + id);
		// A request is sent only for entries whose stored state is 1 (claimable); clicks on other
		// states send nothing.
		for(int i = 0;i < m_SecretNode.bLen;++i)
		{
			if(m_SecretNode.m_SecretList[i].bId == id)
			{
				if(m_SecretNode.m_SecretList[i].bState == 1)
				{
					SendGetSecret_Request(id);
				}
			}
		}
	}
	
	/// <summary>
	/// 发送请求奖励请求
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	private void SendGetSecret_Request(int id)
	{
		
		// The secret id is written as a short.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,0),43,1);
		m_GameSocket.m_SendCache.WriteShort((short)id);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		log.Debug("数据发送成功");
	}
	
	/// <summary>
	/// 请求领取奖励返回
	/// </summary>
	public void GetSecret_Response(CmdNode cmdNode)
	{
		//对返回的结果进行操作
		log.Debug("请求领取奖励返回");
		m_SecretGetNode = cmdNode as SecretGetNode;
		int state = m_SecretGetNode.state;
		int id = m_SecretGetNode.id;
		log.Debug("请求领取奖励返回状态  ： " + state + "  id为  ： " + id);
		// State 0 means the claim succeeded. The row is greyed out and the state is changed to 2,
		// so the stored entry records the claim. Any other state is stored as the server sent it.
		if(state == 0)//说明领取成功
		{
			GameObject parent = m_SecretWindow.transform.FindChild("SecretTaskPanel").gameObject;//获取父节点
			Transform tip = parent.transform.FindChild(id.ToString() +"/Button");//将提示文字和贴图隐藏
			SetButtonStatus(tip,2);
			state = 2;
			
		}
		
		
		// After the update, the secret button stays claimable only if some entry is still in state
		// 1.
		bool RewardEffect = false;
		//设置节点信息状态
		for(int i = 0 ; i < m_SecretNode.bLen; i++)
		{
			if(id == m_SecretNode.m_SecretList[i].bId )
			{
				m_SecretNode.m_SecretList[i].bState = (byte)state;
			}
			if(m_SecretNode.m_SecretList[i].bState == 1)
			{
				RewardEffect = true;
			}
		}
		buttons_CanGot[3] = RewardEffect;
		
		//设置图标特效
		UpdateLeftChildEffect();
	}
	/// <summary>
	/// 江湖密令刷新
	/// </summary>
	IEnumerator NewSecret(CmdNode cmdNode)
	{
		// A refresh push marks the secret page claimable without checking entries. StartCoroutine
		// runs this body right away up to the single yield at the end.
		buttons_CanGot[3] = true;
		m_NewSecretNode = cmdNode as NewSecretNode;
		if(!isOnfous)
		{
            StartCoroutine(SetMainUIShow());
		}
		else
		{
			UpdateLeftChildEffect();
		}
		yield return null;
	}

	/***********放置游戏************/

	/// <summary>
	///  接收网络数据包
	/// </summary>
	public void GetHookMessage()
	{
		// A hook message makes the hook button visible and claimable and resets the claimed
		// marker.
		SetButton_ShowOrNot(4, true);
		buttons_CanGot[4] = true;
		hasGotHookReward = false;

		if (isOnfous)
		{
			// Visibility changed, so the whole left column is laid out again, not just its
			// effects.
			UpdateLeftChild();
		}
		else
		{
            StartCoroutine(SetMainUIShow());
		}
	}

	/// <summary>
	///  打开放置游戏窗口
	/// </summary>
	public void OpenHookWindow()
	{
        // A VIP level above 0 hides the plain claim button and marks the player as VIP; nothing
        // here clears the mark again.
        if (m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel > 0)
		{
            m_HookWindow.transform.Find("HookPanel_Button/GetRewardButton").gameObject.SetActive(false);
			isVip = true;
		}

		//显示数据
		ShowHookPanelData();
	}

	/// <summary>
	///  显示放置游戏数据
	/// </summary>
	public void ShowHookPanelData()
	{
		Transform parentTr = m_HookWindow.transform.Find("HookPanel_Variable");

		parentTr.Find("Exp").GetComponent<UILabel>().text = " [ffe600]" + m_GameSocket.m_roleMessage.m_hookInfo.m_nExp.ToString();
		parentTr.Find("Culture").GetComponent<UILabel>().text = " [ffe600]" + m_GameSocket.m_roleMessage.m_hookInfo.m_nCultrue.ToString();
		GameObject btnGetReward = m_HookWindow.transform.Find("HookPanel_Button/HookPanel_GetRewardButton").gameObject;

		// VIP players see the claim button labelled by hasGotHookReward. Other players get a
		// top-up button whose index 1 makes Hook_GetRewardBt_Event open the payment view.
		if (isVip)
		{
            btnGetReward.GetComponentInChildren<UILabel>().text = hasGotHookReward ? "[969696]已领取" : "领 取";

			parentTr.Find("Reward_Prompt").GetComponent<UILabel>().text = string.Empty;
		}
		else
		{
            btnGetReward.GetComponentInChildren<UILabel>().text = string.Empty;
            btnGetReward.GetComponentInChildren<UISlicedSprite>().spriteName = "btn_recharge";
            btnGetReward.transform.FindChild("Background").transform.localScale = new Vector3(215, 67, 1);
			btnGetReward.GetComponent<UIGameButtonMessage>().index = 1;
			parentTr.Find("Reward_Prompt").GetComponent<UILabel>().text = "成为VIP可以领取多倍奖励";
		}
	}

	/// <summary>
	///  关闭
	/// </summary>
	public void Hook_CloseBt_Event(int index)
	{
		// Hides the hook entry and clears its claim flag, then greys whichever claim button
		// applies to this player's VIP status.
		SetButton_ShowOrNot(4, false);
		buttons_CanGot[4] = false;
		hasGotHookReward = true;
		UpdateLeftChildEffect();

		if (isVip)
		{
			m_HookWindow.transform.Find("HookPanel_Button/HookPanel_GetRewardButton/Background").GetComponent<UISprite>().spriteName = "btn_02";
			UILabel getRewardLabel = m_HookWindow.transform.Find("HookPanel_Button/HookPanel_GetRewardButton/Label").GetComponent<UILabel>();
			getRewardLabel.text = "[969696]已领取";
		}
		else
		{
			m_HookWindow.transform.Find("HookPanel_Button/GetRewardButton/Background").GetComponent<UISprite>().spriteName = "btn_02";
			UILabel getRewardLabel = m_HookWindow.transform.Find("HookPanel_Button/GetRewardButton/Label").GetComponent<UILabel>();
			getRewardLabel.text = "[969696]已领取";
			m_HookWindow.transform.Find("HookPanel_Button/GetRewardButton").GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	///  领取
	/// </summary>
	public void Hook_GetRewardBt_Event(int index)
	{
		// Index 1 comes from the non-VIP top-up button set in ShowHookPanelData. Any other index
		// rolls the dice.
		if (index == 1)
		{
			MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();

			log.Debug("充值");
		}

		else 
		{
			Hook_DiceBt_Event(1);
            // The collider is disabled right after the roll request, so the roll cannot be started
            // twice.
            m_HookWindow.transform.Find("HookPanel_Button/HookPanel_GetRewardButton").GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	///  掷骰子
	/// </summary>
	public void Hook_DiceBt_Event(int index)
	{
		// The index is not used; every call sends the multiplier refresh request.
		HookRefreshmultiple();
	}


	/// <summary>
	///  放置游戏功能，请求服务器刷新多倍概率
	/// </summary>
	private void HookRefreshmultiple()
	{
		log.Debug("发送刷新离线奖励倍数");

		// A header-only request asking the server to refresh the multiplier.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),(byte)CmdFirst.SmHook,(byte)CmdSecond.SmHookRefreshmultiple);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}

	/// <summary>
	///  领取离线奖励
	/// </summary>
	private void SendHookRew()
	{
		log.Debug("领取离线奖励");
		
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),(byte)CmdFirst.SmHook,(byte)CmdSecond.SmHookGetrewards);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}

	/// <summary>
	///  播放掷骰子的特效
	/// </summary>
	public void PlayDiceEffect()
	{
		// Plays the dice animation and, when it finishes, sends the reward claim.
		StartCoroutine(PlayEffect());
	}

	/// <summary>
	/// 播放动画协程
	/// </summary>
	/// <returns></returns>
	IEnumerator PlayEffect()
	{
		GameObject effect = GameObject.Find("HookPanel/moxing");

		effect.GetComponentInChildren<NcCurveAnimation>().enabled = true;

		GameObject.Find("HookPanel/Effect").GetComponent<EffectHandler>().enabled = true;

		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50005");

		// The spin runs for 2.01 s before the dice are set to the result.
		yield return new WaitForSeconds(2.01f);

		// The equality check catches an object Unity has destroyed during the wait, for example
		// when the panel was closed.
		if (effect == null)
			yield break;
		// m_nAddDouble from 1 to 6 picks one of the six entries of vSaiZiPos; for example, 3
		// selects (36, 90, -85).
		effect.transform.localEulerAngles = vSaiZiPos[m_GameSocket.m_roleMessage.m_hookInfo.m_nAddDouble - 1];

		GameObject.Find("HookPanel/Effect").GetComponent<EffectHandler>().enabled = false;

		yield return new WaitForSeconds(1);

		// The claim request goes out about three seconds after the dice start: 2.01 s of spin plus
		// 1 s of rest.
		SendHookRew();
	}

    /// <summary>
    /// 收到另一种网络包
    /// </summary>
    /// <param name="state"></param>
    public void ReceiveData(ReceiveState state)
    {
        // Routes state-based replies. Top-up updates need the panel open. The other handlers
        // either check isOnfous themselves or only show prompts. Unlisted states are ignored.
        switch (state)
        {
            case ReceiveState.ExchangeActivationCode:
                {
                    exchageActivitionResult();
                    break;
                }

            case ReceiveState.BeginTotalCharge:
                {
                    if (isOnfous)
						UpdateTotalCharge();
                    break;
                }

            case ReceiveState.BeginAllInfo:
                {
                    // Called whether or not the panel is open; OpenRewardWindow updates the flags
                    // first and then checks isOnfous itself.
                    OpenRewardWindow();
                    break;
                }
            case ReceiveState.LoginRewardInit:
                {
                    UpdateLoginPanel(1);
                    break;
                }
            case ReceiveState.LoginRewardGet:
                {
                    GetLogionRewardResult();
                    break;
                }
        }
    }

    /// <summary>
    /// 收到报文
    /// </summary>
    /// <param name="cmdNode"></param>
    public void ReceiveData(CmdNode cmdNode)
    {
        // Routes secret-task replies by subCmd. List and claim replies need the open panel.
        // Refresh pushes always update the flags. Other values are ignored.
        switch (cmdNode.subCmd)
        {
            case 0:                 //返回打开奖励界面
                {
                    if (isOnfous)
                        OpenSecret_Response(cmdNode);
                    break;
                }
            case 1:                //返回领取奖励结果
                {
                    if (isOnfous)
                        GetSecret_Response(cmdNode);
                    break;
                }
            case 2:               //刷新界面
                {
                    StartCoroutine(NewSecret(cmdNode));
                    break;
                }
        }
    }

	public void GetNewTotalCharge()
	{
		// Asks for the full begin info again. If the panel is open, the reply passes through
		// OpenRewardWindow, which selects the first visible page unless that page is already the
		// one shown.
		questBeginInfo();
	}
}
