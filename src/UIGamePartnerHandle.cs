/*
 * Runs the partner screen. SendGetPartnerInfo creates the window and requests data. The reply with
 * sub-command 0 reaches UpdateGetPartnerInfo, which resolves the child panels, builds the ordered
 * list m_SortList and its list items, then selects a partner. Each action button checks local
 * conditions and sends a packet with main command 24 and its own sub-command through m_GameSocket.
 * ReceiveData sends each reply to a handler by sub-command; the handler writes the returned values
 * into the matching m_SortList node and redraws. All pages share the fields parOne (selected
 * index), parTwo (inherit source), nInvited, nOutStartPos, eatDan and trainType. Most handlers
 * assume OpenPartnerWindow has already resolved the panel fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

public class UIGamePartnerHandle : MonoBehaviour
{
	/// <summary>
	/// One logger for every instance; it only writes debug, warning and error traces.
	/// </summary>
	public static Logger log = LoggerFactory.GetInstance ().GetLogger (typeof(UIGamePartnerHandle));
	/// <summary>
	/// Layer given to list items and preview models so they render with the UI.
	/// </summary>
	private const int LAYER_UI = 8;
	/// <summary>
	/// Pills needed to finish all three intimacy stages: 10, then 20 more, then 30 more.
	/// </summary>
	private const int MAX_DAN = 60;
	/// <summary>
	/// Battle slot limit, used in the battle-tip checks and in the "x/5" label.
	/// </summary>
	private const int MAX_BATTLE_PARTNER = 5;
	/// <summary>
	/// VIP level that shows the high training button and makes training type 3 the default.
	/// </summary>
	private const int HIGH_TRAIN_VIP = 6;
	/// <summary>
	/// Item table id read only by GetDanPrice.
	/// </summary>
	private const int DAN_TID = 50001;
	/// <summary>
	/// Silver needed for type 1 training in Partner_TrianButton_Event.
	/// </summary>
	private const int TRAIN_SILVER = 150000;
	/// <summary>
	/// Gold needed for type 2 training.
	/// </summary>
	private const int TRAIN_GOLD_1 = 3;
	/// <summary>
	/// Gold needed for type 3 training; GetEatDan and Partner_Close also use this value as the
	/// 10-pill stage boundary.
	/// </summary>
	private const int TRAIN_GOLD_2 = 10;
	/// <summary>
	/// Taken from MainScript in Start; every send and every money or bag lookup goes through it.
	/// </summary>
	public GameSocket m_GameSocket;

	/// <summary>
	/// Root of the partner window, created in SendGetPartnerInfo and destroyed on close; Update
	/// treats null as "panel closed".
	/// </summary>
	private GameObject m_inviteWindow;
	/// <summary>
	/// Partner id to jump to when the window opens through Partner_Event; UpdateGetPartnerInfo
	/// resets it to 0 after use.
	/// </summary>
	public static int s_newPartnerID = 0;
	/// <summary>
	/// Unlock popup that shows a newly gained partner. OpenPartnerWindow parks it off screen, and
	/// ParInviteSetTime destroys it.
	/// </summary>
	private GameObject m_MsgPartnerWnd;

	/// <summary>
	/// Child panels of m_inviteWindow, looked up in OpenPartnerWindow. Panels are hidden by moving
	/// them to y=3000, not by deactivating them.
	/// </summary>
	private GameObject PartnerInvite;
	private GameObject PartnerInviteBagd;
	private GameObject PartnerClose;
	private GameObject PartnerInherit;
	private GameObject PartnerMain;
	private GameObject PartnerTrain;
	private GameObject PartnerMove;
	private GameObject PartnerInhFlash;
	/// <summary>
	/// Effect instances. Each stays null except while an effect is being created or, for
	/// PartnerMovBoth, while the full-level effect is shown.
	/// </summary>
	private GameObject PartnerCloseHea;
	private GameObject PartnerCloseBod;
	private GameObject PartnerMovBoth;
	private GameObject PartnerSkillLevelup;

	private GameObject m_Show;
	/// <summary>
	/// Preview model together with the path it was loaded from. The Partner_Model methods reload
	/// only when the path changes.
	/// </summary>
	private GameObject m_ShowOne;
	private string s_ShowOne;
	private GameObject m_ShowTwo;
	private string s_ShowTwo;

	private int parOne;	//当前选中伙伴的下标
	private int parTwo;	//传承伙伴下标
	private int nInvited;	//已邀请伙伴数

	/// <summary>
	/// Total intimacy pills already used by the selected partner, computed by GetEatDan. It gates
	/// the upgrade buttons and picks the stage text.
	/// </summary>
	private int eatDan = 0;
	/// <summary>
	/// Count of bag item 60009, refreshed by Partner_Close. Used only for the local check before a
	/// normal upgrade.
	/// </summary>
	private int countDan = 0;
	private int countfit = 0;
	//伙伴出战数
	private int nOutStartPos;

	/// <summary>
	/// Auto-buy toggle, 0 or 1, flipped by Partner_Buy_Event and sent as the auto flag of the
	/// upgrade request.
	/// </summary>
	private int nAutoBuy;
	private int sInheritableSli = 0;
    public bool m_IsPanelOpen = false;
    /// <summary>
    /// Set to 1 by Partner_Event. UpdateGetPartnerInfo then jumps to the newly gained partner and
    /// the intimacy page, and clears the flag.
    /// </summary>
    public int m_openWndType = 0;

	/// <summary>
	/// Static, so the list survives window reopening. Invited partners come first (fighting before
	/// resting), then owned uninvited ones, then templates the player does not own yet.
	/// </summary>
	private static List<PartnerNode> m_SortList = new List<PartnerNode> ();
	/// <summary>
	/// Unsaved training deltas in the order vitality, health, strong, stamina, dexterity.
	/// Partner_Train fills them.
	/// </summary>
	public int[] propty = new int[5];
	
	public int[] masterPropty = new int[5];
	private int[] sumBase = new int[5];

	/// <summary>
	/// Selected training type: 1 costs silver, 2 and 3 cost gold. Set by Partner_TrianWay_Event.
	/// </summary>
	private short trainType = 1;

	/// <summary>
	/// Sub-page shown for invited partners: 0 skill, 1 train, 2 intimacy, 3 inherit.
	/// Partner_Button_Event reopens the same page.
	/// </summary>
	private int m_curMainIndex = 0;
	/// <summary>
	/// Cursor that CalcPartnerCanInherit resumes from, so each next/previous press moves on from
	/// the last chosen source.
	/// </summary>
	private int m_preInheritIndex = -1;
	/// <summary>
	/// Per-quality cap on trained points. GetMaxTrainValue resets it before Partner_Train and
	/// Partner_Inherit use it.
	/// </summary>
	private int MAX_TRAIN_VALUE = 200;
	/*****************************新伙伴系统**********************************/
	void Start ()
	{
        // The socket must be set before any send or money lookup below.
        m_GameSocket = MainScript.m_GameSocket;
	}
	
	void Update ()
	{

		// When the window is destroyed elsewhere, the open flag is cleared on the next frame.
		if(m_inviteWindow == null) {
            m_IsPanelOpen = false;
		}
	}
	
	/// <summary>
	/// Runs on every info reply. It reuses the popup if one is still alive and resets auto-buy and
	/// the sub-page. It needs m_inviteWindow, which SendGetPartnerInfo creates before the request,
	/// because it looks up the child panels there.
	/// </summary>
	public void OpenPartnerWindow()
	{
		if(m_MsgPartnerWnd == null)
		{
			m_MsgPartnerWnd = LoadResources.GetResourceObject("Windows/PartnerPanel/PartnerUnlockPanel", MainScript.GetAnchor.transform);
		}

		nAutoBuy = 0;

		m_curMainIndex = 0;
		
		// The popup is created here but kept off screen until PartnerInviteMessage moves it to z
		// -10.
		m_MsgPartnerWnd.transform.localPosition = new Vector3(2000, 0, 0);
		PartnerInvite = m_inviteWindow.transform.FindChild("PartnerInvite").gameObject;
		PartnerInviteBagd = m_inviteWindow.transform.FindChild("PartnerInviteBackground").gameObject;
		PartnerClose = m_inviteWindow.transform.FindChild("PartnerClose").gameObject;
		PartnerInherit = m_inviteWindow.transform.FindChild("PartnerInherit").gameObject;
		PartnerMain = m_inviteWindow.transform.FindChild("PartnerMain").gameObject;
		PartnerTrain = m_inviteWindow.transform.FindChild("PartnerTrain").gameObject;
		PartnerMove = m_inviteWindow.transform.FindChild("PartnerMove").gameObject;
	}

	/// <summary>
	/// Full rebuild after an info reply. Because the list puts invited partners first, the count
	/// nInvited is also the index boundary: entries below it are invited and those from it on are
	/// not. Partner_Button_Event and Partner_Chose_Event rely on this.
	/// </summary>
	public void Partner_Initial_Data()
	{
		nInvited = 0;
		// Replaces the static list with fresh node references from the socket data, plus
		// placeholder nodes for templates the player does not own.
		m_SortList = GetSortedPartnerList();
		for (int i = 0; i < m_SortList.Count; i++) {
			if(m_SortList[i].sInvited == 1){
				nInvited ++;
			}
		}

		log.Debug("nSwash:" + nInvited + " partnerList:" + m_SortList.Count);

		// Counts from the socket's partner array, not from m_SortList, so placeholder nodes never
		// count.
		nOutStartPos = GetBattlePartnerNum();
		LoadPartnerList();

		UpdatePartnerList();
	}

	/// <summary>
	/// Lighter refresh after an operation reply. It recounts without rebuilding the list or
	/// creating items, so it relies on the items made by LoadPartnerList.
	/// </summary>
	private void UpdatePartnerData()
	{
		nInvited = 0;
		for (int i = 0; i < m_SortList.Count; i++) {
			if(m_SortList[i].sInvited == 1){
				nInvited ++;
			}
		}
		
		nOutStartPos = GetBattlePartnerNum();
		UpdatePartnerList();
	}

	//加载时计算为伙伴解锁滑动列表位置
	public int CalcNewPartnerIndex()
	{
		// Matches on the template's m_nId. When no entry matches it returns 0, so the first
		// partner is selected.
		for (int i = 0; i < m_SortList.Count; i++) {
			if(m_SortList[i].tpPartner.m_nId == s_newPartnerID){
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Creates one item per list entry, once per window. If PartnerPanel already has children it
	/// returns at once, and later redraws go through UpdatePartnerList instead.
	/// </summary>
	private void LoadPartnerList()
	{
		Transform objBg = PartnerInviteBagd.transform.FindChild("PartnerPanel");
		if(objBg.childCount != 0)
		{
			return;
		}
		
		// One prefab load serves every item instantiated below.
		GameObject pf_button = Resources.Load ("Windows/PartnerPanel/PartnerItem") as GameObject;
		
		for (int i = 0; i < m_SortList.Count; i++)
		{
			GameObject btn = GameObject.Instantiate(pf_button) as GameObject;		
			btn.layer = LAYER_UI;
			for(int j = 0; j<btn.transform.childCount; j++){
				btn.transform.GetChild(j).gameObject.layer = LAYER_UI;
			}
			// UpdatePartnerList finds items again by this name, so the i in the name must stay the
			// list index.
			btn.name = "PartnerItem" + i;
			btn.transform.parent = objBg;		
			// Items are stacked 100 units apart: index 0 sits at y=180, index 2 at y=-20.
			btn.transform.localPosition = new Vector3(-64f, (180+i*-100f), -2f);
			btn.transform.localScale = new Vector3(1f, 1f, 1f);

			int tid = m_SortList[i].nTemplateID;
			// An entry without a template keeps its blank instantiated item and gets no index set
			// on its button.
			if(MainScript.GetDataBase.partner.ContainsKey(tid) == false){	
				continue;
			}
			BasePartnerTemplate p = MainScript.GetDataBase.partner[tid];	
			Transform infBtn = btn.transform.FindChild("InfoButton");		
			
			UILabel lblName = infBtn.FindChild("LabelName").GetComponent<UILabel>();
			lblName.text = p.m_strName;
			// sInvited is -1 when locked, 0 when owned but not invited, 1 when invited. It picks
			// the name color, background, head tint and star sprites.
			short sInved = m_SortList[i].sInvited;
			lblName.color = sInved == -1 ? GameColor.BTN_DARK : GameColor.BTN_YELLOW;
			
			infBtn.FindChild("SpBattle").gameObject.SetActive(m_SortList[i].sIsFight == 1? true : false);
			//已锁定，已邀请,出战，未出战背景
			string bkImg = sInved == -1? "btnl_03" : ((sInved == 1 )? "btnl_01" : "btnl_02");
			infBtn.FindChild("SpBg").GetComponent<UISprite>().spriteName = bkImg;

			//伙伴图片
			infBtn.FindChild("SpHead").GetComponent<UISprite>().spriteName = p.m_strNormalID;
			
			infBtn.FindChild("SpHead").GetComponent<UISprite>().color = sInved == -1 ? Color.gray : Color.white;
			
			// A locked head is forced to 80x80. Other heads take the sprite's native size.
			if(sInved == -1)
			{
				infBtn.FindChild("SpHead").localScale = new Vector3(80, 80, 1);
			}
			else
			{
				infBtn.FindChild("SpHead").GetComponent<UISprite>().MakePixelPerfect();
			}
			

			infBtn.GetComponent<UIGameButtonMessage>().index = i;
			

			Transform starPanel = btn.transform.FindChild("StarPanel");
			int star = p.m_nQuality;
			// Four star slots; only the first m_nQuality are active. A quality of 2 shows Star0
			// and Star1.
			for(int j=0; j<4; j++){
				Transform sp = starPanel.FindChild("Star"+j);
				sp.gameObject.SetActive(j < star? true : false);
				if(sInved == -1){
					sp.GetComponent<UISprite>().spriteName = "star_02";
				}else{
					if(sInved == 0){
						sp.GetComponent<UISprite>().color = Color.gray;
					}
					sp.GetComponent<UISprite>().spriteName = "star_01";
				}
			}
		}
	}


	//根据新列表刷新伙伴列表
	private void UpdatePartnerList()
	{
		// Redraws existing items in list order. Unlike the first build, the highlighted background
		// follows the selected index parOne, and locked heads use the blank sprite.
		Transform objBg = PartnerInviteBagd.transform.FindChild("PartnerPanel");
		for (int i = 0; i < m_SortList.Count; i++)
		{
			int tid = m_SortList[i].nTemplateID;
			if(MainScript.GetDataBase.partner.ContainsKey(tid) == false){	continue; }
			// Relies on LoadPartnerList having created an item with this index.
			Transform btn = objBg.FindChild("PartnerItem" + i);
			
			BasePartnerTemplate p = MainScript.GetDataBase.partner[tid];
			Transform infBtn = btn.transform.FindChild("InfoButton");
			
			UILabel lblName = infBtn.FindChild("LabelName").GetComponent<UILabel>();
			lblName.text = p.m_strName;
			short sInved = m_SortList[i].sInvited;
			lblName.color = sInved == -1 ? GameColor.BTN_DARK : GameColor.BTN_YELLOW;

			infBtn.FindChild("SpBattle").gameObject.SetActive(m_SortList[i].sIsFight == 1? true : false);

			// Example: with parOne 1, item 1 gets btnl_01 and every other unlocked item btnl_02;
			// locked items keep btnl_03.
			string bkImg = sInved == -1? "btnl_03" : ((parOne == i)? "btnl_01" : "btnl_02");	//已锁定，已邀请,出战，未出战背景
			infBtn.FindChild("SpBg").GetComponent<UISprite>().spriteName = bkImg;

			string headImage = sInved == -1? "head_blank" : p.m_strNormalID;
			infBtn.FindChild("SpHead").GetComponent<UISprite>().spriteName = headImage;

			infBtn.FindChild("SpHead").GetComponent<UISprite>().color = sInved == -1 ? Color.gray : Color.white;
			if(sInved == -1)
			{
				infBtn.FindChild("SpHead").localScale = new Vector3(80, 80, 1);
			}
			else
			{
				infBtn.FindChild("SpHead").GetComponent<UISprite>().MakePixelPerfect();
			}
			infBtn.GetComponent<UIGameButtonMessage>().index = i;
			
			
			Transform starPanel = btn.transform.FindChild("StarPanel");
			int star = p.m_nQuality;
			for(int j=0; j<4; j++){
				Transform sp = starPanel.FindChild("Star"+j);
				sp.gameObject.SetActive(j < star? true : false);
				if(sInved == -1){
					sp.GetComponent<UISprite>().spriteName = "star_02";
				}else{
					// The star color is set both ways here, so a partner that becomes invited
					// loses the gray tint from the first build.
					sp.GetComponent<UISprite>().color = sInved == 0 ? Color.gray : Color.white;
					sp.GetComponent<UISprite>().spriteName = "star_01";
				}
			}
		}
	}


	public void Partner_CloseStarUpgrade_Event()
	{
		// When the main interface's CheckBlackAndWhite returns true, no partner request is sent.
		// The other action handlers use the same guard.
		if( MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) return;
		
		// At 60 pills or more the intimacy stages are complete, so no request is sent.
		if(eatDan >= MAX_DAN) {
			log.Debug("该伙伴亲密度已到最高级！");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("该伙伴亲密度已到最高级！", new Vector3(0,0,-1));
			return;
		}
		
		// Without auto-buy, at least one pill must be in the bag. With auto-buy the request goes
		// out unchecked, and a shortage comes back as result 2 in UpdateIntimacyLevelup.
		if(nAutoBuy == 0)
		{
			if(countDan < 1) {
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("侠义丹不足！", new Vector3(0,0,-1));
				return;
			}
			
			SendLevelupPartner(m_SortList[parOne].nInstanceID, 0, 0);
		}
		else if(nAutoBuy == 1)
		{
			// Upgrade type 0 is a single upgrade. The last argument is the auto-buy flag.
			SendLevelupPartner(m_SortList[parOne].nInstanceID, 0, 1);
		}
		
	}

	//获取侠义丹价格
	private int GetDanPrice()
	{
		// Returns the buy price m_nBuyp of the pill item, or 0 when the item table lacks that id.
		int price = 0;
		if(MainScript.GetDataBase.item.ContainsKey(DAN_TID)){
			BaseItemTemplate item = MainScript.GetDataBase.item[DAN_TID];
			price = item.m_nBuyp;
			if(item.m_nDiscount != 0)
			{
				price = item.m_nBuyp;
			}
		}
		return price;
	}


	/// <summary>
	/// One-key upgrade sends type 1 with the current auto-buy flag. It has no local pill-count
	/// check; the server's result code decides.
	/// </summary>
	public void Partner_CloseOneKeyUpgrade_Event()
	{
		if( MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) return;
		
		if(eatDan >= MAX_DAN) {
			log.Debug("该伙伴亲密度已到最高级！");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("该伙伴亲密度已到最高级！", new Vector3(0,0,-1));
			return;
		}

		SendLevelupPartner(m_SortList[parOne].nInstanceID, 1, (short)nAutoBuy);
	}
	
	
	//培养伙伴界面
	public void Partner_TrianButton_Event(){
		// Type 1 needs 150000 silver. Types 2 and 3 need 3 or 10 gold; a gold shortfall opens the
		// payment view instead of a tip. The reply (sub-command 4) redraws the train page with the
		// pending deltas.
		if( MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) return;

		if(trainType == 1) {
			int silver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
			if(silver < TRAIN_SILVER){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("银两不足", new Vector3(0,0,-1));
				return;
			}
		}
		else if(trainType == 2 || trainType == 3) {
			int token = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
            int price = (trainType == 2) ? TRAIN_GOLD_1 : TRAIN_GOLD_2;
			if(token < price){
				MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
				return;
			}
		}
		
		SendTrainPartner(m_SortList[parOne].nInstanceID, trainType);
	}
	
	
	/// <summary>
	/// Saving makes the last training result permanent. The reply goes to ProcSave through
	/// sub-command 5.
	/// </summary>
	public void Partner_TrianSave_Event(){
		if( MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) return;
		
		SendSavePartner(m_SortList[parOne].nInstanceID);
	}
	
	
	//关闭伙伴界面
	public void PartnerClose_Event()
	{
		// Resetting the sub-page makes the next open start on the skill page.
		m_curMainIndex = 0;
		
		m_inviteWindow.transform.localPosition = new Vector3(0, 2000f, -5);
		// After the window is destroyed, Update clears m_IsPanelOpen on the next frame.
		DestroyObject(m_inviteWindow);
		m_inviteWindow = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect ();
		
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1f);
	}
	
	
	/// <summary>
	/// Re-links every node in the list to its template from the database, for when the template
	/// table is reloaded.
	/// </summary>
	public void InitPartnerTemplate(){
		if(m_SortList != null){
			foreach(PartnerNode node in m_SortList){
				node.tpPartner = MainScript.GetDataBase.partner[node.nTemplateID];
			}
		}
	}
	
	public List<PartnerNode> GetSortedPartnerList(){
		// Builds the display order: invited and fighting, invited and resting, owned uninvited,
		// then unowned templates. Each group is sorted with PartnerNode.CompareByID. Owned entries
		// are the same objects as in the socket's partner array, so flag changes made on
		// m_SortList also show up in that array.
		List<PartnerNode> retList = new List<PartnerNode>();
		List<PartnerNode> invited = new List<PartnerNode>();
		List<PartnerNode> uninvited = new List<PartnerNode>();
		PartnerInfoNode partnerInfo = m_GameSocket.m_partnerMessage.m_partnerInfoNode;
		
		foreach(PartnerNode node in partnerInfo.arrPartner){
			// Each owned node is linked to its template here, so every entry has tpPartner before
			// display.
			node.tpPartner = MainScript.GetDataBase.partner[node.nTemplateID];
			if(node.sInvited == 1){
				invited.Add(node);
			}else{
				uninvited.Add(node);
			}
		}
		
		List<PartnerNode> invitedIsFight = new List<PartnerNode>();
		List<PartnerNode> invitedNoFight = new List<PartnerNode>();
		
		foreach(PartnerNode node in invited){
			if(node.sIsFight == 1){
				invitedIsFight.Add(node);
			}else{
				invitedNoFight.Add(node);
			}
		}
		
		invitedIsFight.Sort(PartnerNode.CompareByID);
		invitedNoFight.Sort(PartnerNode.CompareByID);
		// The invited list is cleared and refilled in fighting-then-resting order. Later it is
		// reused again as the buffer for unowned templates.
		invited.Clear();
		foreach(PartnerNode node in invitedIsFight){
			invited.Add(node);
		}
		foreach(PartnerNode node in invitedNoFight){
			invited.Add(node);
		}
		uninvited.Sort(PartnerNode.CompareByID);
		
		foreach(PartnerNode node in invited){
			retList.Add(node);
		}
		foreach(PartnerNode node in uninvited){
			retList.Add(node);
		}
		invited.Clear();
		// For every template the player does not own, a display-only node is filled with the
		// template's base values.
		foreach(int id in MainScript.GetDataBase.partner.Keys){
			if(!partnerInfo.ContainsPartner(id)){
				BasePartnerTemplate p = MainScript.GetDataBase.partner[id];
				PartnerNode node = new PartnerNode();
				node.nTemplateID = id;
				node.sQuality = (short)p.m_nQuality;
				node.sIntimacy = (short)p.m_nIntimacy;
				node.sTotalVitality = (short)p.m_nVitality;
				node.sTotalHealth = (short)p.m_nHealth;
				node.sTotalStrong = (short)p.m_nStrong;
				node.sTotalStamina = (short)p.m_nStamina;
				node.sTotalDexterity = (short)p.m_nDexterity;
				node.sSkillLevel = (short)p.m_nSkillLevel;
                // Drops the first and last characters of the chivalrous string and splits on a
                // full-width comma. The entry at the skill level becomes sChivalrous; for "[3，4]"
                // at level 1 the result is 4.
                string chivalrous = p.m_strChivalrous.Substring(1, p.m_strChivalrous.Length - 2);
                string[] chivalrousValue = chivalrous.Split('，');
                node.sChivalrous = short.Parse(chivalrousValue[node.sSkillLevel]);
				node.tpPartner = p;
				invited.Add(node);
			}
		}
		invited.Sort(PartnerNode.CompareByID);
		foreach(PartnerNode node in invited){
			retList.Add(node);
		}
		return retList;
	}
	
	public void Partner_Operate_Initate(CmdNode cmdNode)
	{
		// Sub-command 4 ignores the reply body. Partner_Train reads the pending values from the
		// socket's train node.
		switch(cmdNode.subCmd){
		case 6:
			ProcInherit(cmdNode);
			break;
		case 4:
			Partner_Train(m_SortList[parOne], parOne);
			break;
		case 8:
			ProcBattle(cmdNode);
			break;
		case 9:
			ProcRest(cmdNode);
			break;
		case 2:
			ProcInvite(cmdNode);
			break;
		case 7:
			ProcActiveSkill(cmdNode);
			break;
		}
		
		// Runs after every case so the invite count, battle count and list match the new flags.
		UpdatePartnerData();
	}
	
	private void ProcInherit(CmdNode cmdNode){
		
		// Result 0 and 3 show a tip, 2 and 4 return silently, and any other value is a success.
		PartnerInheritNode node = cmdNode as PartnerInheritNode;
        short sResult = node.sResult;
		
        if (sResult == 0) {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("传承伙伴数据错误", new Vector3(0,0,-1));
			return;
		}else if(sResult == 2){
			return;
		}else if(sResult == 3){
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("银两不足", new Vector3(0,0,-1));
			return;
		}else if(sResult == 4){
			return;
		}
		// From-fields go to the source partner parTwo, and To-fields go to the target parOne,
		// matching the argument order in Partner_Inherit_Event.
		m_SortList[parTwo].sTotalVitality 		= node.sFromTotalVitality;
		m_SortList[parTwo].sTotalHealth 		= node.sFromTotalHealth;
		m_SortList[parTwo].sTotalStrong 		= node.sFromTotalStrong;
		m_SortList[parTwo].sTotalStamina 		= node.sFromTotalStamina;
		m_SortList[parTwo].sTotalDexterity 		= node.sFromTotalDexterity;
		
		
		m_SortList[parTwo].sGotVitality 		= node.sFromGotVitality;
		m_SortList[parTwo].sGotHealth 			= node.sFromGotHealth;
		m_SortList[parTwo].sGotStrong 			= node.sFromGotStrong;
		m_SortList[parTwo].sGotStamina 			= node.sFromGotStamina;
		m_SortList[parTwo].sGotDexterity 		= node.sFromGotDexterity;
		
		m_SortList[parOne].sTotalVitality 		= node.sToTotalVitality;
		m_SortList[parOne].sTotalHealth 		= node.sToTotalHealth;
		m_SortList[parOne].sTotalStrong 		= node.sToTotalStrong;
		m_SortList[parOne].sTotalStamina 		= node.sToTotalStamina;
		m_SortList[parOne].sTotalDexterity 		= node.sToTotalDexterity;
		
		m_SortList[parOne].sGotVitality 		= node.sToGotVitality;
		m_SortList[parOne].sGotHealth 			= node.sToGotHealth;
		m_SortList[parOne].sGotStrong 			= node.sToGotStrong;
		m_SortList[parOne].sGotStamina 			= node.sToGotStamina;
		m_SortList[parOne].sGotDexterity 		= node.sToGotDexterity;
		

		Partner_Inherit(m_SortList[parOne], parOne, m_SortList[parTwo]);
	}
	
	/// <summary>
	/// Only result 1 changes state; 0 means every battle slot is full and 2 means the partner
	/// already fights.
	/// </summary>
	private void ProcBattle(CmdNode cmdNode){
		PartnerBattleNode node = cmdNode as PartnerBattleNode;
        short sResult = node.sResult;
		
		if(sResult == 1){	//出战
			log.Debug("出战成功parOne" + parOne);

			int  partnerId = node.nInstanceID;

			// The index is looked up by instance id, because the reply may not refer to the
			// current selection.
			parOne = GetPartnerIndex(partnerId);
			m_SortList[parOne].sIsFight = 1;

			// A fighting partner moves to the front group, so the list is rebuilt and the index
			// looked up again before any redraw.
			m_SortList = GetSortedPartnerList();
			parOne = GetPartnerIndex(partnerId);

			nOutStartPos = GetBattlePartnerNum();
			Partner_ListInvite(m_SortList[parOne], parOne);

			UpdatePartnerBattle(parOne, true);
			// The tip is hidden when no slot or no resting partner is left; otherwise it is shown.
			if(HidePartnerBattleTips() == false) {	
				ShowPartnerBattleTips();
			}
			countfit = 0;
			// Queues a green "+value" floater for each non-zero total stat the partner now adds.
			Partner_AttrWordTips( m_SortList[parOne], true);
			
		}else if(sResult == 0){	//失败
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("出战伙伴到达上限，无法出战", new Vector3(0,0,-1));
		}else if(sResult == 2){	//已出战不能重复设置
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("伙伴已出战，不能重复设置", new Vector3(0,0,-1));
		}
	}
	
	/// <summary>
	/// Unlike battle, the rest reply has no result code to check. The flag is cleared and the list
	/// re-sorted in the same order as in ProcBattle.
	/// </summary>
	private void ProcRest(CmdNode cmdNode){
		log.Debug("处理休息:" + parOne + " parTwo:" + parTwo);
		
		PartnerRestNode node = cmdNode as PartnerRestNode;
			int  partnerId = node.nInstanceID;
			parOne = GetPartnerIndex(partnerId);
			m_SortList[parOne].sIsFight = 0;

			m_SortList = GetSortedPartnerList();
			parOne = GetPartnerIndex(partnerId);

			nOutStartPos = GetBattlePartnerNum();

			ShowPartnerBattleTips();
			Partner_ListInvite(m_SortList[parOne], parOne);
			UpdatePartnerBattle(m_SortList[parOne].tpPartner.m_nId ,false);
			countfit = 0;
			// Queues red "-value" floaters for the stats that left battle.
			Partner_AttrWordTips(m_SortList[parOne], false);
	}
	
	
    /// <summary>
    /// 处理伙伴邀请成功协议消息, 邀请结果:0 失败，1 成功
    /// </summary>
    /// <param name="cmdNode"></param>
	private void ProcInvite(CmdNode cmdNode){
		
		// Result 0 is failure. Any other value marks the partner invited, re-sorts (it moves into
		// the invited block) and selects it.
		PartnerInvitedNode node = cmdNode as PartnerInvitedNode;
		if(node.sResult == 0){
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("邀请失败", new Vector3(0,0,-1));
		}else{
			int  partnerId = node.nInstanceID;
			parOne = GetPartnerIndex(partnerId);
			m_SortList[parOne].sInvited = 1;
				
			m_SortList = GetSortedPartnerList();
			parOne = GetPartnerIndex(partnerId);

			// nInvited must be recounted before Partner_Button_Event so the new index falls below
			// the boundary and opens the invited view.
			nInvited = 0;
			for (int i = 0; i < m_SortList.Count; i++) {
				if(m_SortList[i].sInvited == 1){
					nInvited ++;
				}
			}

			nOutStartPos = GetBattlePartnerNum();
			ShowPartnerBattleTips();

			UpdatePartnerList();
			log.Debug("邀请成功");
			Partner_ListInvite(m_SortList[parOne], parOne);
			Partner_Button_Event(parOne);
		}
	}

	/// <summary>
	/// Shows the main-screen battle tip when a slot is free, when any invited partner is resting,
	/// or when the list is empty.
	/// </summary>
	public void ShowPartnerBattleTips()
	{
		if(nOutStartPos < MAX_BATTLE_PARTNER || GetRestPartnerNum() > 0 || m_SortList.Count == 0) {
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowPartnerBattleTips(true);
		}
	}

	/// <summary>
	/// Hides the tip when no invited partner is resting or all slots are used, and reports whether
	/// it hid it. ProcBattle uses that result to decide whether to show it.
	/// </summary>
	public bool HidePartnerBattleTips()
	{
		if(GetRestPartnerNum() <= 0 || nOutStartPos >= MAX_BATTLE_PARTNER) {
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowPartnerBattleTips(false);
			return true;
		}
		return false;
	}
	
	//处理保存的数据
	public void ProcSave(CmdNode cmdNode)
	{
		
		// An instance id of 0 in the reply means the save failed, and nothing changes.
		PartnerSaveNode node = cmdNode as PartnerSaveNode;
		
		if(node.nInstanceID == 0)
		{
			log.Debug("保存失败+1");
			return;
		}
		
		
		// Saved totals and trained points are copied into the list node.
		parOne = GetPartnerIndex(node.nInstanceID);
		
		m_SortList[parOne].sTotalVitality 		= node.sTotalVitality;
		m_SortList[parOne].sTotalHealth 		= node.sTotalHealth;
		m_SortList[parOne].sTotalStrong 		= node.sTotalStrong;
		m_SortList[parOne].sTotalStamina 		= node.sTotalStamina;
		m_SortList[parOne].sTotalDexterity 		= node.sTotalDexterity;
		
		m_SortList[parOne].sGotVitality 		= node.sGotVitality;
		m_SortList[parOne].sGotHealth 			= node.sGotHealth;
		m_SortList[parOne].sGotStrong 			= node.sGotStrong;
		m_SortList[parOne].sGotStamina 			= node.sGotStamina;
		m_SortList[parOne].sGotDexterity 		= node.sGotDexterity;
		
		
		// Clearing the pending train node makes Partner_Train show zero deltas until the next
		// training.
		m_GameSocket.m_partnerMessage.m_trainPartnerNode.nInstanceID = 0;	
		m_GameSocket.m_partnerMessage.m_trainPartnerNode.sGotVitality = 0;
		m_GameSocket.m_partnerMessage.m_trainPartnerNode.sGotHealth = 0;
		m_GameSocket.m_partnerMessage.m_trainPartnerNode.sGotStrong = 0;
		m_GameSocket.m_partnerMessage.m_trainPartnerNode.sGotStamina = 0;
		m_GameSocket.m_partnerMessage.m_trainPartnerNode.sGotDexterity = 0;
		log.Debug("处理保存");
		Partner_Train(m_SortList[parOne], parOne);
	}
	
	/// <summary>
	/// Result 0: the skill is already at the top level. Result 2: not enough experience. Result 1:
	/// the new level is stored, the skill page is redrawn and an effect plays on that level's slot.
	/// </summary>
	private void ProcActiveSkill(CmdNode cmdNode)
	{
		PartnerActiveSkillNode node = cmdNode as PartnerActiveSkillNode;
        short sResult = node.sResult;
		if(sResult == 0){
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("伙伴招式激活到顶级，无法再激活", new Vector3(0,0,-1));
			return;
		}else if(sResult == 2){
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没有足够的历练", new Vector3(0,0,-1));
			return;
		}else if(sResult == 1){
			short newLevel = node.sSkillLevel;
			m_SortList[parOne].sSkillLevel = newLevel;
			// Slot buttons are named MoveSkill plus the level; the effect position is taken from
			// that button.
			GameObject btn = PartnerMove.transform.FindChild("MoveSkill"+newLevel).gameObject;
			
			if(btn == null){
				log.Warn("未找到伙伴技能按钮"+newLevel);
				return;
			}
			Partner_Move(m_SortList[parOne], parOne);
			
			PartMoveSlotEffect(btn.transform.localPosition);
		}
	}
	
	/// <summary>
	/// Reply to an intimacy upgrade. Result 2 means no pills (payment view when auto-buy is on, tip
	/// otherwise). Result 3 means the cap is reached. Other results apply the new values.
	/// </summary>
	public void UpdateIntimacyLevelup(CmdNode cmdNode){
		
		PartnerIntimacyNode node = cmdNode as PartnerIntimacyNode;
        if (node.sResult == 2) {
            if (nAutoBuy == 1) {
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
            } else {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没有足够的侠义丹", new Vector3(0,0,-1));
			}
			return;
        } else if (node.sResult == 3) {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("与该伙伴的亲密度已达上限", new Vector3(0,0,-1));
			return;
		}
		
		eatDan = GetEatDan(node.sIntimacy, node.sChivalrous);
		log.Debug("已使用的侠义丹数量:" + eatDan);
		// The deltas are computed before the node is overwritten below, because they need the old
		// intimacy and chivalrous values.
		int addIntimacy = node.sIntimacy - m_SortList[parOne].sIntimacy;
		int addChival = node.sChivalrous - m_SortList[parOne].sChivalrous;
		int count = 0;
		//is up a level
		if(addIntimacy != 0){
			// On a level change, the gain counts up to the old level's end (level times 10). Old
			// level 1 with 8 gives 10-8=2, doubled to 4.
			addChival = m_SortList[parOne].sIntimacy * 10 - m_SortList[parOne].sChivalrous;
		}
		// Without a level change the gain is the chivalrous difference: 4 to 7 gives 3, doubled to
		// 6. The doubled value is the per-stat floater amount.
		count = addChival * 2;
		
		m_SortList[parOne].sIntimacy = node.sIntimacy;
		m_SortList[parOne].sChivalrous = node.sChivalrous;
		m_SortList[parOne].sTotalVitality = node.sTotalVitality;
		m_SortList[parOne].sTotalHealth = node.sTotalHealth;
		m_SortList[parOne].sTotalStrong = node.sTotalStrong;
		m_SortList[parOne].sTotalStamina = node.sTotalStamina;
		m_SortList[parOne].sTotalDexterity = node.sTotalDexterity;
		Partner_Close(m_SortList[parOne], parOne);
		countfit = 0;
		Partner_CloseWordTips(m_SortList[parOne], count);
		
		// When the pill total lands exactly on a stage boundary, the stage prompt text is
		// refreshed.
		if(eatDan == 10 || eatDan == 30 || eatDan == MAX_DAN){
			Partner_ClosePrompt();
		}
	}

	private int GetEatDan(short intimacy, short dan)
	{
		// Converts intimacy level and pills used within that level into a running total: level 1
		// counts from 0, level 2 from 10, level 3 from 30. Level 2 with 5 pills gives 15; any
		// other level gives 0.
		int eatCount = 0;
		switch(intimacy)
		{
		case 1:
			eatCount = dan;
			break;
		case 2:
			eatCount = TRAIN_GOLD_2+dan;
			break;
		case 3:
			eatCount = 30+dan;
			break;
		default:
			break;
		}
		log.Debug("亲密度:"+intimacy+" 侠义丹:"+dan);
		return eatCount;
	}

	public void PartnerInviteMessage(CmdNode cmdNode)
	{
		// Push message for a gained partner. Template 1070001 is skipped entirely.
		PartnerNode node = cmdNode as PartnerNode;
		int tid = node.nTemplateID;
 
		if(tid == 1070001){
			return;
		}
        
		// The battle count and tip are refreshed even during battle; only the popup is held back
		// while BattleHandle.m_bBattleState is set.
		nOutStartPos = GetBattlePartnerNum();
		ShowPartnerBattleTips();

		if(BattleHandle.m_bBattleState){ return;}

		if(m_MsgPartnerWnd == null)
		{
			m_MsgPartnerWnd = LoadResources.GetResourceObject("Windows/PartnerPanel/PartnerUnlockPanel", MainScript.GetAnchor.transform);
		}
		
		m_MsgPartnerWnd.transform.localPosition = new Vector3(0,0,-10);
		UISprite objImage = m_MsgPartnerWnd.transform.FindChild("head").GetComponent<UISprite>();
		UILabel objText = m_MsgPartnerWnd.transform.FindChild("Label").GetComponent<UILabel>();
		if(MainScript.GetDataBase.partner.ContainsKey(tid)){			
			BasePartnerTemplate bp = MainScript.GetDataBase.partner[tid];
			
			objImage.spriteName = bp.m_strNormalID;
			objImage.MakePixelPerfect();
			
			objText.text = "" + bp.m_strName;
			
			// The 2-second timer starts only when the template exists, so only then is the popup
			// removed automatically.
			StartCoroutine(ParInviteSetTime());
		}
	}
	
	IEnumerator ParInviteSetTime()
	{
		yield return new WaitForSeconds(2.0f);
		// Unity's boolean check is false for a destroyed object, so a popup that is already gone
		// is skipped.
		if(m_MsgPartnerWnd){
			m_MsgPartnerWnd.transform.localPosition = new Vector3(2000,0,0);
			Destroy(m_MsgPartnerWnd);
			m_MsgPartnerWnd = null;
		}
		yield break;
	}

	public void UpdateGetPartnerInfo(){
        // Handles the info reply. Panels must be resolved before the data step because
        // LoadPartnerList looks up PartnerInviteBagd.
        OpenPartnerWindow();
		Partner_Initial_Data();
		
		int index = 0;
        // When opened through Partner_Event, the selection jumps to s_newPartnerID's entry, which
        // CalcNewPartnerIndex finds.
        if (m_openWndType == 1) {
			index = CalcNewPartnerIndex();
			s_newPartnerID = 0;
		}
		
		Partner_Button_Event(index);
		
		if(m_openWndType == 1){
			Partner_InvitListClose_Event(0);
		}

		if(OpenType == 1){
			Partner_InvitListClose_Event(0);
		}

		OpenType = 0;
		m_openWndType = 0;
	}
	/// <summary>
	/// Public flag that, like m_openWndType, makes the next info reply open the intimacy page;
	/// UpdateGetPartnerInfo resets it.
	/// </summary>
	public int OpenType = 0;
	
	/*
	 * 解锁伙伴-打开开始升级面板
	 * */
	public void Partner_Close(PartnerNode ptNode, int index){
		
		// Fills the intimacy page for the given partner and makes it the selection.
		parOne = index;
		
		ParterCloseInfo(ptNode);
		
		//加载数量
		UILabel objTokNum = PartnerClose.transform.FindChild("DanLabel").GetComponent<UILabel>();
		
		// The pill count shown and checked comes from bag item 60009.
		countDan = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(60009);

		// Counts above 100000 are shown in units of 10000 with "万": 250000 becomes "25万".
		if(countDan > 100000)
		{
			int n = countDan / 10000;
			objTokNum.text = n + "万";
		}
		else{
			objTokNum.text = countDan.ToString();	
		}
		
		UILabel objSli = PartnerClose.transform.FindChild("VcoLabel").GetComponent<UILabel>();
		
		int goldCount = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
		

		if(goldCount > 100000)
		{
			int n = goldCount / 10000;
			objSli.text = n + "万";
		}
		else{
			objSli.text = goldCount.ToString();	
		}
		
		UILabel objEatDan = PartnerClose.transform.FindChild("eatDanLabel").GetComponent<UILabel>();
		UILabel objGoalDan = PartnerClose.transform.FindChild("goalDanLabel").GetComponent<UILabel>();
		UILabel PartnerCloseProgress = GameObject.Find("PartnerClose/wd_rsp_01").GetComponent<UILabel>();
		Transform Heart = PartnerClose.transform.FindChild("Heart");
		UISprite HeartIcon1 = Heart.FindChild("heart1").GetComponent<UISprite>();
		UISprite HeartIcon2 = Heart.FindChild("heart2").GetComponent<UISprite>();
		UISprite HeartIcon3 = Heart.FindChild("heart3").GetComponent<UISprite>();
		
		UISlider parterCloseProgressBar = PartnerClose.transform.FindChild("PartnerCloseProgressBar").GetComponent<UISlider>();

		// Default training type: silver, gold when any gold is held, type 3 at VIP 6 or above.
		trainType = 1;
		if(goldCount > 0){
			trainType = 2;
		}
		
		if(m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel >= HIGH_TRAIN_VIP){
			trainType = 3;
		}
		
		Partner_TrianWay_Event(trainType);
		

		// Placeholder nodes have no instance, so progress and buttons are left as they were.
		if(ptNode.nInstanceID != 0){
            eatDan = GetEatDan(ptNode.sIntimacy, ptNode.sChivalrous);
			// Progress is measured inside the current stage. With eatDan 25 the stage is 10..30,
			// so 15 of 20 is shown and the slider is 0.75.
			if(eatDan < TRAIN_GOLD_2 && eatDan >= 0){
				objGoalDan.text = "10";
				objEatDan.text = eatDan.ToString();
				PartnerCloseProgress.text = "一见如故";
				parterCloseProgressBar.sliderValue = (float)eatDan/10f;
			}else if(eatDan >= TRAIN_GOLD_2 && eatDan < 30){
				objGoalDan.text = "20";
				int tmp = eatDan - TRAIN_GOLD_2;
				objEatDan.text = tmp.ToString();
				parterCloseProgressBar.sliderValue = (float)tmp/20f;
				PartnerCloseProgress.text = "意气相投";
			}else if(eatDan >= 30 && eatDan <= MAX_DAN){
				objGoalDan.text = "30";
				int tmp = eatDan - 30;
				objEatDan.text = tmp.ToString();
				parterCloseProgressBar.sliderValue = (float)tmp/30f;
				PartnerCloseProgress.text = "惺惺相惜";
			}


			// Hearts light once per completed stage: none below 10, one from 10, two from 30, all
			// three at 60.
			if(eatDan < TRAIN_GOLD_2){
				HeartIcon1.color = Color.gray;
				HeartIcon2.color = Color.gray;
				HeartIcon3.color = Color.gray;
			}else if(eatDan == TRAIN_GOLD_2 || eatDan < 30){
				HeartIcon1.color = Color.white;
				HeartIcon2.color = Color.gray;
				HeartIcon3.color = Color.gray;
			}else if(eatDan == 30 || eatDan < MAX_DAN){
				HeartIcon1.color = Color.white;
				HeartIcon2.color = Color.white;
				HeartIcon3.color = Color.gray;
			}else if(eatDan == MAX_DAN){
				HeartIcon1.color = Color.white;
				HeartIcon2.color = Color.white;
				HeartIcon3.color = Color.white;
			}

			GameObject obj = GameObject.Find("PartnerClose/StartButton");
			UISprite bk = GameObject.Find("PartnerClose/StartButton/Background").GetComponent<UISprite>();
			UILabel lbl = GameObject.Find("PartnerClose/StartButton/Label").GetComponent<UILabel>();
			// Both upgrade buttons get disabled colliders and gray styling once 60 pills are used.
			if(eatDan >= MAX_DAN){
				obj.GetComponent<BoxCollider>().enabled = false;
				bk.spriteName = "btns_02";
				lbl.text = "[b3b3b3]开始升级[-]";
			}else{
				obj.GetComponent<BoxCollider>().enabled = true;
				bk.spriteName = "btns_01";
				lbl.text = "[e0be61]开始升级[-]";
			}
			
			obj = GameObject.Find("PartnerClose/UpdateButton");
			bk = GameObject.Find("PartnerClose/UpdateButton/Background").GetComponent<UISprite>();
			lbl = GameObject.Find("PartnerClose/UpdateButton/Label").GetComponent<UILabel>();
			
			if(eatDan >= MAX_DAN){
				obj.GetComponent<BoxCollider>().enabled = false;
				bk.spriteName = "btns_02";
				lbl.text = "[b3b3b3]一键升级[-]";
			}else{
				obj.GetComponent<BoxCollider>().enabled = true;
				bk.spriteName = "btns_01";
				lbl.text = "[e0be61]一键升级[-]";
			}
		}
		// Redraws the stage prompt and the 3D model after the numbers are set.
		Partner_ClosePrompt();
		Partner_ModelOne(ptNode);
	}
	
	/*
	 * 解锁伙伴-打开培养面板
	 * */
	public void Partner_Train(PartnerNode ptNode, int index){
		// Fills the training page. Its labels are looked up with GameObject.Find before the
		// empty-partner check, so the train page must be in the scene.
		parOne = index;
		Partner_PartnerIntroduce(ptNode);
		UpdateMoneyInfo();
		
		int vip = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
		
		GameObject obj1 = GameObject.Find("TrianHighButton");
		GameObject obj2 = GameObject.Find("TrianHighDes");
		// Below HIGH_TRAIN_VIP the high-training button is moved off screen and its description is
		// shown in its place.
		if(vip < HIGH_TRAIN_VIP){
			obj1.transform.localPosition =  new Vector3(3000,0,0);
			obj2.transform.localPosition =  new Vector3(155,-215.4f,0);
		}else{
			obj1.transform.localPosition =  new Vector3(155,-220,0);
			obj2.transform.localPosition =  new Vector3(3000,0,0);
		}
		
		UILabel objSta = GameObject.Find("BaseStamina/ValueLabel").GetComponent<UILabel>();
		UILabel objFor = GameObject.Find("BaseForce/ValueLabel").GetComponent<UILabel>();
		UILabel objCom = GameObject.Find("BaseComprehension/ValueLabel").GetComponent<UILabel>();
		UILabel objHab = GameObject.Find("BaseHabitus/ValueLabel").GetComponent<UILabel>();
		UILabel objVit = GameObject.Find("BaseVitality/ValueLabel").GetComponent<UILabel>();
		
		UILabel objSta_a = GameObject.Find("BaseStamina/AddLabel").GetComponent<UILabel>();
		UILabel objFor_a = GameObject.Find("BaseForce/AddLabel").GetComponent<UILabel>();
		UILabel objCom_a = GameObject.Find("BaseComprehension/AddLabel").GetComponent<UILabel>();
		UILabel objHab_a = GameObject.Find("BaseHabitus/AddLabel").GetComponent<UILabel>();
		UILabel objVit_a = GameObject.Find("BaseVitality/AddLabel").GetComponent<UILabel>();
		
		UILabel objCom1 = GameObject.Find("TrainComprehension/Value").GetComponent<UILabel>();
		UISprite objCom1S = GameObject.Find("TrainComprehension/arr_rise").GetComponent<UISprite>();
		UILabel objFor1 = GameObject.Find("TrainForce/Value").GetComponent<UILabel>();
		UISprite objFor1S = GameObject.Find("TrainForce/arr_rise").GetComponent<UISprite>();
		UILabel objHab1 = GameObject.Find("TrainHabitus/Value").GetComponent<UILabel>();
		UISprite objHab1S = GameObject.Find("TrainHabitus/arr_rise").GetComponent<UISprite>();
		UILabel objSta1 = GameObject.Find("TrainStamina/Value").GetComponent<UILabel>();
		UISprite objSta1S = GameObject.Find("TrainStamina/arr_rise").GetComponent<UISprite>();
		UILabel objVit1 = GameObject.Find("TrainVitality/Value").GetComponent<UILabel>();
		UISprite objVit1S = GameObject.Find("TrainVitality/arr_rise").GetComponent<UISprite>();
		
		// A placeholder node stops here, after the introduction and money labels are drawn.
		if(ptNode.nInstanceID == 0)
		{
			log.Warn("伙伴为空");
			return;
		}
		
		int vit = ptNode.sGotVitality;
		int hab = ptNode.sGotHealth;
		int str = ptNode.sGotStrong;
		int sta = ptNode.sGotStamina;
		int com = ptNode.sGotDexterity;

		// The cap depends on quality. For quality 2 it is 250, so 270 trained points show as
		// "+250(满)".
		MAX_TRAIN_VALUE = GetMaxTrainValue(ptNode.sQuality);
		
		bool isMaxVit = vit >= MAX_TRAIN_VALUE ? true : false;
		vit = isMaxVit ? MAX_TRAIN_VALUE : vit;
		bool isMaxCom = com >= MAX_TRAIN_VALUE ? true : false;
		com = isMaxCom ? MAX_TRAIN_VALUE : com;
		bool isMaxStr = str >= MAX_TRAIN_VALUE ? true : false;
		str = isMaxStr ? MAX_TRAIN_VALUE : str;
		bool isMaxSta = sta >= MAX_TRAIN_VALUE ? true : false;
		sta = isMaxSta ? MAX_TRAIN_VALUE : sta;
		bool isMaxHab = hab >= MAX_TRAIN_VALUE ? true : false;
		hab = isMaxHab ? MAX_TRAIN_VALUE : hab;
		string maxInfo = GameColor.ColorStrYellow("(满)");
		
		// The base value shown is the total minus the capped trained points; the trained part is
		// shown separately in yellow.
		objSta.text = (ptNode.sTotalStamina - sta).ToString();
		objSta_a.text = GameColor.ColorStrYellow("+" + sta);
		if(isMaxSta){
			objSta_a.text += maxInfo;
		}
		
		objFor.text = (ptNode.sTotalStrong - str).ToString();
		objFor_a.text = GameColor.ColorStrYellow("+" + str);
		if(isMaxStr){
			objFor_a.text += maxInfo;
		}
		
		objCom.text = (ptNode.sTotalDexterity - com).ToString();
		objCom_a.text = GameColor.ColorStrYellow("+" + com);
		if(isMaxCom){
			objCom_a.text += maxInfo;
		}
		
		objHab.text = (ptNode.sTotalHealth - hab).ToString();
		objHab_a.text = GameColor.ColorStrYellow("+" + hab);
		if(isMaxHab){
			objHab_a.text += maxInfo;
		}
		
		objVit.text = (ptNode.sTotalVitality - vit).ToString();
		objVit_a.text = GameColor.ColorStrYellow("+" + vit);
		if(isMaxVit){
			objVit_a.text += maxInfo;
		}
		
		
		PartnerTrainNode ptNodeTrain = m_GameSocket.m_partnerMessage.m_trainPartnerNode;
        // Pending deltas belong to one instance. Another partner's unsaved result is shown as
        // zeros.
        if (ptNodeTrain.nInstanceID == 0 || ptNodeTrain.nInstanceID != ptNode.nInstanceID) {
            propty[0] = 0;
        propty[1] = 0;
        propty[2] = 0;
        propty[3] = 0;
        propty[4] = 0;
		} else {
		    propty[0] = ptNodeTrain.sGotVitality;
		    propty[1] = ptNodeTrain.sGotHealth;
		    propty[2] = ptNodeTrain.sGotStrong;
		    propty[3] = ptNodeTrain.sGotStamina;
		    propty[4] = ptNodeTrain.sGotDexterity;
        }
		
		SetAttributeValueInfo(ref objVit1S, ref objVit1, propty[0]);
		SetAttributeValueInfo(ref objHab1S, ref objHab1, propty[1]);
		SetAttributeValueInfo(ref objFor1S, ref objFor1, propty[2]);
		SetAttributeValueInfo(ref objSta1S, ref objSta1, propty[3]);
		SetAttributeValueInfo(ref objCom1S, ref objCom1, propty[4]);
		
		// The buttons lock once the capped sum reaches five times the cap: 1000 for quality 1.
		int count = 0;
		count += vit;
		count += hab;
		count += str;
		count += sta;
		count += com;
		int max = MAX_TRAIN_VALUE*5;
		count = count > max ? max : count;
		GameObject obj = GameObject.Find("TrianButton");
		UISprite bk = GameObject.Find("TrianButton/Background").GetComponent<UISprite>();
		UILabel lbl = GameObject.Find("TrianButton/Label").GetComponent<UILabel>();
		if(count >= max){
			obj.GetComponent<BoxCollider>().enabled = false;
			bk.spriteName = "btns_02";
			lbl.text = "[b3b3b3]培养[-]";
		}else{
			obj.GetComponent<BoxCollider>().enabled = true;
			bk.spriteName = "btns_01";
			lbl.text = "[e0be61]培养[-]";
		}
		
		obj = GameObject.Find("TrianSaveButton");
		bk = GameObject.Find("TrianSaveButton/Background").GetComponent<UISprite>();
		lbl = GameObject.Find("TrianSaveButton/Label").GetComponent<UILabel>();
		if(count >= max){
			obj.GetComponent<BoxCollider>().enabled = false;
			bk.spriteName = "btns_02";
			lbl.text = "[b3b3b3]保存[-]";
		}else{
			obj.GetComponent<BoxCollider>().enabled = true;
			bk.spriteName = "btns_01";
			lbl.text = "[e0be61]保存[-]";
		}
	}

	private int GetMaxTrainValue(int quality)
	{
		// Quality 1 to 4 maps to 200, 250, 300 and 400; any other quality gets 200.
		int value = 200;
		if(quality == 1){
			value = 200;
		}else if(quality == 2){
			value = 250;
		}else if(quality == 3){
			value = 300;
		}else if(quality == 4){
			value = 400;
		}
		return value;
    }
    public void UpdateMoneyInfo() {
        // Returns when the train panel has not been resolved yet.
        if (PartnerTrain == null) return;
        GameObject obj = PartnerTrain.transform.FindChild("TrainGold/Label").gameObject;
        if (obj == null) return;
		UILabel objGol = obj.GetComponent<UILabel>();
		
		int gold = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
		// Gold is shortened only from 1,000,000 up (not 100,000 as elsewhere): 1,230,000 shows
		// "123万".
		if (gold >= 1000000) {
			int n = gold/10000;
			objGol.text = n+"万";
		} else {
			objGol.text = gold.ToString ();
		}
		
		int sliver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
		UILabel objSli = GameObject.Find ("TrainSilver/Label").GetComponent<UILabel>();
		
		objSli.text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(sliver);
	}
	
	private void SetAttributeValueInfo(ref UISprite sprite, ref UILabel label, int value)
	{
		// Negative deltas show red with a drop arrow, zero hides the arrow, positive values show
		// green with a rise arrow.
		if(value < 0){
			sprite.enabled = true;
			sprite.spriteName = "tip_drop";
			label.text = "[dc0000]" + value.ToString() + "[-]";
		}else if(value == 0){
			sprite.enabled = false;
			label.text = value.ToString();
		}else if(value > 0){
			sprite.enabled = true;
			sprite.spriteName = "tip_up";
			label.text = "[008000]" + value + "[-]";
		}
	}
	
	private string GetEquipColor(int nRelv){
		// Maps a level of 1 to 4 to a color tag; any other level gives an empty string.
		string str = string.Empty;
		switch (nRelv)
		{
		case 1:
			str = "[008000]";
			break;
		case 2:
			str = "[004696]";
			break;
		case 3:
			str= "[640064]";
			break;
		case 4:
			str = "[d75000]";
			break;
		}
		return str;
	}
	
	private PartnerNode CalcPartnerCanInherit(PartnerNode curPartner, int index, bool isNext){
		// Finds the next (isNext) or previous invited partner other than index, starting from the
		// last choice. It writes the result into parTwo and m_preInheritIndex, or returns null
		// with parTwo -1 when no other invited partner exists.
		bool isFindReturn = false;
		int pos = m_preInheritIndex;
		if(isNext){
			int preCount = 0;
			while(true){
				pos ++;
				preCount ++;
				// The loop ends with null only after a wrap and more than Count+1 steps; by then
				// every position has been tried.
				if(isFindReturn && preCount > m_SortList.Count + 1){
					parTwo = -1;
					return null;
				}
				// Going forward, the search wraps to 0 at the first uninvited entry, since invited
				// ones form the front block. With invited 0..2 and current 1, the presses give 0,
				// 2, 0.
				if(pos >= m_SortList.Count || m_SortList[pos].sInvited != 1){
					isFindReturn = true;
					pos = 0;
				}
				if(pos != index){
					if(m_SortList[pos].sInvited == 1){
						m_preInheritIndex = pos;
						parTwo = pos;
						return m_SortList[pos];
					}
				}
			}
		}else{
			int preCount = 0;
			while(true)
			{
				pos --;
				preCount ++;
				if(isFindReturn && preCount > m_SortList.Count + 1){
					parTwo = -1;
					return null;
				}
				// Going backward, it wraps to the last list index and skips uninvited entries one
				// by one until it reaches the invited block.
				if(pos < 0){
					isFindReturn = true;
					pos = m_SortList.Count - 1;
				}
				if(pos != index){
					if(m_SortList[pos].sInvited == 1){
						m_preInheritIndex = pos;
						parTwo = pos;
						return m_SortList[pos];
					}
				}
			}
		}
	}
	
	//伙伴传承界面
	public void Partner_Inherit(PartnerNode ptNodeOne, int indexOne, PartnerNode ptNodeTwo){
		
		//金币价格
		GameObject SliverValue = GameObject.Find("PartnerInherit/SliverValue");
		
		// Draws the inherit page. The target parOne's totals come first so they show even when no
		// source exists.
		int Sliver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
		GameObject sliverCount = GameObject.Find("PartnerInherit/silverCount");
		sliverCount.GetComponent<UILabel>().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(Sliver);
		
		UISprite iconmovl = GameObject.Find("PartnerPupil/icn_movl_01").GetComponent<UISprite>();
		UILabel PartnerInheritName = GameObject.Find("PartnerPupilName").GetComponent<UILabel>();
		GameObject InheritButton = PartnerInherit.transform.FindChild("InheritButton").gameObject;

		Transform bgTransform = PartnerInherit.transform.FindChild ("PartnerInfo");
		Transform obj_a1 = bgTransform.FindChild("Comprehension/BasLabel");
		Transform obj_a2 = bgTransform.FindChild("Force/BasLabel");
		Transform obj_a3 = bgTransform.FindChild("Habitus/BasLabel");
		Transform obj_a4 = bgTransform.FindChild("Stamina/BasLabel");
		Transform obj_a5 = bgTransform.FindChild("Vitality/BasLabel");
		
		UILabel lbl_a1 = obj_a1.GetComponent<UILabel>();
		UILabel lbl_a2 = obj_a2.GetComponent<UILabel>();
		UILabel lbl_a3 = obj_a3.GetComponent<UILabel>();
		UILabel lbl_a4 = obj_a4.GetComponent<UILabel>();
		UILabel lbl_a5 = obj_a5.GetComponent<UILabel>();
				
		Transform obj_b1 = bgTransform.FindChild("Comprehension/ExtLabel");
		Transform obj_b2 = bgTransform.FindChild("Force/ExtLabel");
		Transform obj_b3 = bgTransform.FindChild("Habitus/ExtLabel");
		Transform obj_b4 = bgTransform.FindChild("Stamina/ExtLabel");
		Transform obj_b5 = bgTransform.FindChild("Vitality/ExtLabel");
		
		UILabel lbl_b1 = obj_b1.GetComponent<UILabel>();
		UILabel lbl_b2 = obj_b2.GetComponent<UILabel>();
		UILabel lbl_b3 = obj_b3.GetComponent<UILabel>();
		UILabel lbl_b4 = obj_b4.GetComponent<UILabel>();
		UILabel lbl_b5 = obj_b5.GetComponent<UILabel>();
		
		
		lbl_a1.text = "+"+ ptNodeOne.sTotalDexterity;
		lbl_a2.text = "+"+ ptNodeOne.sTotalStrong;
		lbl_a3.text = "+"+ ptNodeOne.sTotalHealth;
		lbl_a4.text = "+"+ ptNodeOne.sTotalStamina;
		lbl_a5.text = "+"+ ptNodeOne.sTotalVitality;
		
		// With no source, the page shows zero cost and disables the inherit button, so a request
		// with parTwo -1 cannot be sent from it.
		if(ptNodeTwo == null){
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("无伙伴可传承", new Vector3(0,0,-1));
			SliverValue.GetComponent<UILabel>().text = "0";
			PartnerInheritName.text = "无伙伴可传承";
			iconmovl.enabled = false;
			InheritButton.GetComponent<BoxCollider>().enabled = false;
			InheritButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btns_02";
			InheritButton.transform.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_DARK;
			return;
		}else{
			InheritButton.GetComponent<BoxCollider>().enabled = true;
			InheritButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btns_01";
			InheritButton.transform.FindChild("Label").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
			iconmovl.enabled = true;
		}
		// The cap is taken from the target's quality, because CalcInheritValue clamps against it.
		MAX_TRAIN_VALUE = GetMaxTrainValue(ptNodeOne.sQuality);
		
		int xc = CalcInheritValue(ptNodeTwo.sGotDexterity, ptNodeOne.sGotDexterity); 
		int wl = CalcInheritValue(ptNodeTwo.sGotStrong, ptNodeOne.sGotStrong);
		int tz = CalcInheritValue(ptNodeTwo.sGotHealth, ptNodeOne.sGotHealth);
		int hl = CalcInheritValue(ptNodeTwo.sGotStamina, ptNodeOne.sGotStamina);
		int gg = CalcInheritValue(ptNodeTwo.sGotVitality, ptNodeOne.sGotVitality);
		lbl_b1.text = "+" + xc;
		lbl_b2.text = "+" + wl;	
		lbl_b3.text = "+" + tz;	
		lbl_b4.text = "+" + hl;	
		lbl_b5.text = "+" + gg;
		
		// Each inherited point costs 5000 silver: 8+4 points cost 60000.
		int value = ((xc + wl + tz + hl + gg)*5000);
		SliverValue.GetComponent<UILabel>().text = value.ToString();

		iconmovl.spriteName = ptNodeTwo.tpPartner.m_strNormalID;
		iconmovl.MakePixelPerfect();
		PartnerInheritName.text = ptNodeTwo.tpPartner.m_strName;
	}
	
	/// <summary>
	/// The target receives 80% of the source's trained value, rounded up, and clamped so its own
	/// value does not pass MAX_TRAIN_VALUE. Source 7: 28/5 is 5 with remainder, so 6. With the
	/// target at 245 and a cap of 250, only 5 is given.
	/// </summary>
	private int CalcInheritValue(int parTwoValue, int parOneValue){
		int retValue = 0;
		if(parTwoValue == 0){
			return retValue;
		}
		
		if((parTwoValue * 4)%5 == 0){
			retValue = parTwoValue * 4 /5;
		}else{
			retValue = parTwoValue * 4 /5 + 1;
		}
		
		if(retValue + parOneValue > MAX_TRAIN_VALUE){
			retValue = MAX_TRAIN_VALUE - parOneValue;
		}
		return retValue;
	}
	
	/*
	 * 所有伙伴的信息在伙伴面板要显示
	 * */
	public void ParterCloseInfo(PartnerNode ptNode)
	{
		// Writes the five totals on the intimacy page and refreshes eatDan from this partner.
		UILabel obj_a1 = GameObject.Find("PartnerClose/VitalityValue").GetComponent<UILabel>();	//根骨
		UILabel obj_a2 = GameObject.Find("PartnerClose/HabitusValue").GetComponent<UILabel>();	//体质
		UILabel obj_a3 = GameObject.Find("PartnerClose/ForceValue").GetComponent<UILabel>();		//武力
		UILabel obj_a4 = GameObject.Find("PartnerClose/ComprehensionValue").GetComponent<UILabel>();//悟性
		UILabel obj_a5 = GameObject.Find("PartnerClose/StaminaValue").GetComponent<UILabel>();	//耐力
		
		obj_a1.text =  "根骨 +" + ptNode.sTotalVitality;
		obj_a3.text =  "武力 +" + ptNode.sTotalStrong;
		obj_a4.text =  "悟性 +" + ptNode.sTotalDexterity;
		obj_a5.text =  "耐力 +" + ptNode.sTotalStamina;
		obj_a2.text =  "体质 +" + ptNode.sTotalHealth;
		eatDan = GetEatDan(ptNode.sIntimacy, ptNode.sChivalrous);
	}
	
	
	/*
	 * 伙伴培养-伙伴简介
	 * */
	public void Partner_PartnerIntroduce(PartnerNode ptNode)
	{
		// Same totals on the introduction panel shared by the train and skill pages, plus the
		// skill icon.
		UILabel obj_a1 = GameObject.Find("PartnerIntroduce/VitalityValue").GetComponent<UILabel>();	//根骨
		UILabel obj_a2 = GameObject.Find("PartnerIntroduce/HabitusValue").GetComponent<UILabel>();	//体质
		UILabel obj_a3 = GameObject.Find("PartnerIntroduce/ForceValue").GetComponent<UILabel>();		//武力
		UILabel obj_a4 = GameObject.Find("PartnerIntroduce/ComprehensionValue").GetComponent<UILabel>();//悟性
		UILabel obj_a5 = GameObject.Find("PartnerIntroduce/StaminaValue").GetComponent<UILabel>();	//耐力
		
		
		UISprite iconmovl = GameObject.Find("Introduce/icn_movl_01").GetComponent<UISprite>();
		
		BasePartnerTemplate p = ptNode.tpPartner;
		
		obj_a1.text 		= "根骨 +" + ptNode.sTotalVitality;
		obj_a3.text 		= "武力 +" + ptNode.sTotalStrong;
		obj_a4.text 		= "悟性 +" + ptNode.sTotalDexterity;
		obj_a5.text 		= "耐力 +" + ptNode.sTotalStamina;
		obj_a2.text 		= "体质 +" + ptNode.sTotalHealth;
		eatDan = GetEatDan(ptNode.sIntimacy, ptNode.sChivalrous);
		iconmovl.spriteName = p.m_strNormalID;
	}
	
	private int GetBaseProperty(PartnerNode ptNode, int degree)
	{
		// Index order 0 vitality, 1 health, 2 strong, 3 stamina, 4 dexterity; any other index
		// gives 0. Partner_AttrWordTips pairs index i with UIMagic.BATTLE_PROPERTY[i].
		int count = 0;
		if(degree == 0){
			count = ptNode.sTotalVitality;
		}else if(degree == 1){
			count = ptNode.sTotalHealth;
		}else if(degree == 2){
			count = ptNode.sTotalStrong;
		}else if(degree == 3){
			count = ptNode.sTotalStamina;
		}else if(degree == 4){
			count = ptNode.sTotalDexterity;
		}
		return count;
	}
	
	private int GetTrainProperty(PartnerNode ptNode, int degree, int num)
	{
		// A stage bonus of 10, 15 or 20 is added only when eatDan sits exactly on 10, 30 or 60,
		// right after a stage is completed. eatDan 30 with num 4 gives 19.
		int count = 0;
		if(eatDan == 10){
			count = 10;
		}else if(eatDan == 30){
			count = 15;
		}else if(eatDan == MAX_DAN){
			count = 20;
		}
		
		// Every index from 0 to 4 gets the same sum; other indices get 0.
		int countTemp = 0;
		if(degree == 0){
			countTemp = count + num;
		}else if(degree == 1){
			countTemp = count + num;
		}else if(degree == 2){
			countTemp = count + num;
		}else if(degree == 3){
			countTemp = count + num;
		}else if(degree == 4){
			countTemp = count + num;
		}
		return countTemp;
	}

	public void PartHeartEffect()
	{
		// Creates the heart and body effects and sets the UI layer on their children.
		string name = string.Empty;
		GameObject go = PartnerClose.transform.FindChild("HeartEffect").gameObject;
		name = "effect_40029";
		GameObject obj = Resources.Load("Effects/"+name) as GameObject;
		if(PartnerCloseHea == null)
		{
			PartnerCloseHea = GameObject.Instantiate(obj) as GameObject;
			PartnerCloseHea.layer = LayerMask.NameToLayer("UI");
			for(int i = 0; i<PartnerCloseHea.transform.childCount; i ++)
			{
				PartnerCloseHea.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");
			}
			PartnerCloseHea.transform.parent = go.transform;
			PartnerCloseHea.transform.localPosition = new Vector3 (0, -75, -5);
			PartnerCloseHea.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		string nameBod = string.Empty;
		GameObject goBod = GameObject.Find("PartnerClose/Body");
		nameBod = "effect_40030";
		GameObject objBod = Resources.Load("Effects/"+ nameBod) as GameObject;
		if(PartnerCloseBod == null)
		{
			PartnerCloseBod = GameObject.Instantiate(objBod) as GameObject;
			PartnerCloseBod.layer = LayerMask.NameToLayer("UI");
			for(int i = 0; i<PartnerCloseBod.transform.childCount; i ++)
			{
				PartnerCloseBod.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");
			}
			PartnerCloseBod.transform.parent = goBod.transform;
			PartnerCloseBod.transform.localPosition = new Vector3 (40, 0, -500);
			PartnerCloseBod.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		
		// Both effects are destroyed after 3 seconds. The fields are cleared at once, so the next
		// call makes new instances.
		DestroyObject(PartnerCloseBod, 3);
		DestroyObject(PartnerCloseHea, 3);
		PartnerCloseHea = null;
		PartnerCloseBod = null;
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect ();
	}

	public void Partner_ClosePrompt()
	{
		UILabel objPromptA = PartnerClose.transform.FindChild("PromptLabel").GetComponent<UILabel>();
		UILabel objPromptB = PartnerClose.transform.FindChild("PromptValue").GetComponent<UILabel>();

		// Reads the selected node, not a parameter, so parOne must already point at the partner
		// shown.
		eatDan = GetEatDan(m_SortList[parOne].sIntimacy, m_SortList[parOne].sChivalrous);
		log.Debug("eatDan:"+eatDan);
		// The stage bonus text (+10, +15, +20) matches the bonuses in GetTrainProperty.
		if(eatDan < TRAIN_GOLD_2){
			objPromptA.text = "每颗侠义丹属性 [ffe600]+2[-]";
			objPromptB.text = "升级所有全属性 [ffe600]+10[-]";
		}else if(eatDan < 30){
			objPromptA.text = "每颗侠义丹属性 [ffe600]+2[-]";
			objPromptB.text = "升级所有全属性 [ffe600]+15[-]";
		}else{
			objPromptA.text = "每颗侠义丹属性 [ffe600]+2[-]";
			objPromptB.text = "升级所有全属性 [ffe600]+20[-]";
		}
	}
	
	IEnumerator PartnerSetTime()
	{
		// Clears the prompt label 3 seconds after the coroutine starts, if the label still exists.
		yield return new WaitForSeconds(3.0f);
		
		GameObject obj = GameObject.Find("PartnerPanelPromptLabel");
		if(obj != null){
			obj.GetComponent<UILabel>().text = string.Empty;
		}
		yield break;
	}
	
	//伙伴-列表-特征
	public void Partner_ListInvite(PartnerNode ptNode,int index, int type = 0)
	{
		// Draws the shared header for a selected partner (silver, tokens, battle slots) and its
		// preview model.
		parOne = index;
		UILabel invitable_i = PartnerInviteBagd.transform.FindChild("BG").FindChild("Label2").GetComponent<UILabel>();
		UILabel invitable_j = PartnerInvite.transform.FindChild("Label0").GetComponent<UILabel>();
		UILabel invitable_k = PartnerInvite.transform.FindChild("Label1").GetComponent<UILabel>();
		//加载数量
		MoneyInfoNode moneyInfo = m_GameSocket.m_itemMessage.m_moneyInfoNode;
		int siliverCount = moneyInfo.moneyMap[MoneyType.MT_COIN];
		invitable_k.text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(siliverCount);
		int tlentPointType = moneyInfo.moneyMap[MoneyType.MT_TOKEN];
		// Tokens from 100000 up are shown in units of 10000.
		if(tlentPointType >= 100000)
		{
			int n = tlentPointType / 10000;
			invitable_j.text = n + "万";
		}
		else{
			invitable_j.text = tlentPointType.ToString();	
		}
		nOutStartPos = GetBattlePartnerNum();
		//伙伴出战值
		invitable_i.text = "出战伙伴:[ffe600]"+nOutStartPos+"/"+MAX_BATTLE_PARTNER+"[-]";
		
		// Only a real invited partner resets the training type to the default choice.
		if(index < nInvited && ptNode.nInstanceID != 0 && index < nInvited  ){
			trainType = 1;
			int gold = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
			
			if(gold > 0){
				trainType = 2;
			}
			if(m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel >= HIGH_TRAIN_VIP){
				trainType = 3;
			}
			Partner_TrianWay_Event(trainType);
		}
		Partner_ModelTwo(ptNode,index);
	}
	
	
	/// <summary>
	/// Counts invited, fighting partners in the socket data, so placeholder nodes never count
	/// toward the limit of 5.
	/// </summary>
	private int GetBattlePartnerNum(){
		int count = 0;
		foreach(PartnerNode node in m_GameSocket.m_partnerMessage.m_partnerInfoNode.arrPartner){
			if(node.sInvited == 1 && node.sIsFight == 1){
				count ++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Counts invited partners that are resting; ShowPartnerBattleTips and HidePartnerBattleTips
	/// decide with it.
	/// </summary>
	private int GetRestPartnerNum(){
		int count = 0;
		//只有已邀请的伙伴才是可点击伙伴
		foreach(PartnerNode node in m_GameSocket.m_partnerMessage.m_partnerInfoNode.arrPartner){
			if(node.sInvited == 1 && node.sIsFight == 0){
				count ++;
			}
		}
		
		return count;
	}
	
	private int GetPartnerIndex(int nInstanceID)
    {
		log.Debug("伙伴下标nInstanceID:"+nInstanceID);
		// When no entry matches, this returns 0, and callers then act on the first list entry.
		int retIndex = 0;
		for (int i = 0; i < m_SortList.Count; i++)
	    {
		  if(m_SortList[i].nInstanceID == nInstanceID)
		  {
			  retIndex = i;
			  log.Debug("伙伴下标id:"+retIndex);
			  break;
		  }
	    }
		return retIndex;
    }
	
	
	private string GetPartnerSkillName(PartnerNode ptNode){
		
		string skillName = string.Empty;
		// Empty string when the skill lookup returns null.
		BaseSkillTemplate bs = GetPartnerSkill(ptNode);
		if(bs != null){
			skillName = bs.m_strName;
		}
		return skillName;
	}
	
	private string GetPartnerSkillDesc(PartnerNode ptNode){
		
		string skillDesc = string.Empty;
		BaseSkillTemplate bs = GetPartnerSkill(ptNode);
		if(bs != null){
			skillDesc = bs.m_strDesc;
		}
		return skillDesc;
	}
	
	
	private BaseSkillTemplate GetPartnerSkill(PartnerNode ptNode){
		BaseSkillTemplate skillTp = null;


		// Returns null when the node or its template is missing.
		if( ptNode ==null ||(ptNode != null && ptNode.tpPartner == null)) return skillTp;


		string skillGroup = ptNode.tpPartner.m_strSkillGroup;
		// The skill group string loses its first and last characters and is split on a full-width
		// comma. The entry at the skill level is the skill id; a level out of range looks up id 0.
		skillGroup = skillGroup.Substring(1,skillGroup.Length -2);
		string[] skillNames = skillGroup.Split(new char[1]{'，'});
		int skillIndex = 0;
		if(ptNode.sSkillLevel >=0 && ptNode.sSkillLevel < skillNames.Length){
            skillIndex = int.Parse(skillNames[ptNode.sSkillLevel]);
		}
		log.Debug("skillid:" + skillIndex);
        skillTp = MainScript.GetDataBase.GetSkill(skillIndex);

		return skillTp;
	}
	/*---------------------伙伴属性加成面板部分--------开始------------*/
	
	public void Partner_AttrWordTips(PartnerNode ptNode, bool bAdd){
		// Queues one colored floater per non-zero total into UIGameBagHandle.FloatQueue: green
		// with "+" when entering battle, red with "-" when leaving.
		for(int i = 0; i < 5; i ++)
		{
			int prop = GetBaseProperty(ptNode, i);
			if(prop == 0){
				continue;
			}
			string str = UIMagic.BATTLE_PROPERTY[i] + (bAdd? "+" : "-") + prop;
			if(bAdd){
				str = GameColor.ColorStrGreen(str);
			}else{
				str = GameColor.ColorStrRed(str);
			}
			UIGameBagHandle.FloatQueue.Enqueue(str);
		}
	}
	
	public void Partner_CloseWordTips(PartnerNode ptNode, int num)
	{
		// All five floaters are queued, zero values included, each with the stage bonus plus num.
		for(int i = 0; i < 5; i ++)
		{
			int prop = GetTrainProperty(ptNode, i, num);
			
			string str = UIMagic.BATTLE_PROPERTY[i] + "+" + prop;
			str = GameColor.ColorStrGreen(str);
			UIGameBagHandle.FloatQueue.Enqueue(str);
		}
	}
	
	/*---------------------伙伴属性加成面板部分-------结束------------*/
	
	/*
	 * 伙伴1_点击按钮，跳转伙伴到伙伴界面
	 * */
	public void Partner_Button_Event(int index){
		// Entry point for selecting a list item. An index below nInvited shows the invited view
		// and reopens the last sub-page; otherwise the invite page is shown and the sub-pages are
		// moved to y=3000.
		parOne = index;
		log.Debug("选中伙伴下标:"+index+" id:"+ m_SortList[parOne].nTemplateID);
		if(index < 0 || index >= m_SortList.Count)
		{
			log.Warn("非法的伙伴index:"+index);
			index = 0;
		}
		
		PartnerNode ptNode = m_SortList[parOne];
		bool isFight = ptNode.sIsFight == 1? true:false;
		UpdatePartnerBattle(parOne, isFight);
		log.Debug("isFight:"+isFight);
		
		if(index < nInvited){
			log.Debug("1111"+nInvited);
			Partner_ListInvite(ptNode, index);
			if(m_curMainIndex == 0)
				Partner_InvitListMove_Event(0);
			else if(m_curMainIndex == 1)
				Partner_InvitListTrain_Event(0);
			else if(m_curMainIndex == 2)
				Partner_InvitListClose_Event(0);
			else if(m_curMainIndex == 3)
				Partner_InvitListInherit_Event(0);

			// The window and main panel move on screen after the sub-page is drawn, and the invite
			// page moves away.
			m_inviteWindow.transform.localPosition = new Vector3(0f, 0f, -1f);
			PartnerInvite.transform.localPosition = new Vector3(0f, 3000f, 0f);
			PartnerInviteBagd.transform.localPosition = new Vector3(0f, 0f, 0f);
			PartnerMain.transform.localPosition = new Vector3(0f, 0f, 0f);
		}else{
			log.Debug("22222"+nInvited);
			Partner_Invite(m_SortList[parOne], index);
			m_inviteWindow.transform.localPosition = new Vector3(0f, 0f, -1f);
			PartnerInvite.transform.localPosition = new Vector3(0f, 0f, 0f);
			PartnerInviteBagd.transform.localPosition = new Vector3(0f, 0f, 0f);
			PartnerMain.transform.localPosition = new Vector3(0f, 3000f, 0f);
			PartnerMove.transform.localPosition = new Vector3(0f, 3000f, -1f);
			PartnerInherit.transform.localPosition = new Vector3(0f, 3000f, -1f);
			PartnerClose.transform.localPosition = new Vector3(0f, 3000f, -1f);
			PartnerTrain.transform.localPosition = new Vector3(0f, 3000f, -1f);
		}
	}
	
	/*
	 * 培养界面选择伙伴特征（银两，银锭，礼金（VIP））
	 * */
	public void Partner_TrianWay_Event(int index)
	{
		// The type is stored even for an index outside 1..3, but then no background changes.
		trainType = (short)index;
		UISprite trainPrimarybg = GameObject.Find("TrianPrimaryButton/Background").GetComponent<UISprite>();
		UISprite trainMiddlebg = GameObject.Find("TrianMiddleButton/Background").GetComponent<UISprite>();
		UISprite trainHighbg = GameObject.Find("TrianHighButton/Background").GetComponent<UISprite>();
		
		if(index == 1)
		{
			trainPrimarybg.spriteName = "sl_yes";
			trainMiddlebg.spriteName = "sl_not";
			trainHighbg.spriteName = "sl_not";
		}
		else if(index == 2)
		{
			trainPrimarybg.spriteName = "sl_not";
			trainMiddlebg.spriteName = "sl_yes";
			trainHighbg.spriteName = "sl_not";
		}  
		else if(index == 3)
		{
			trainPrimarybg.spriteName = "sl_not";
			trainMiddlebg.spriteName = "sl_not";
			trainHighbg.spriteName = "sl_yes";
		}
	}
	
	//三个人物的模型
	public void Partner_ModelOne(PartnerNode ptNode)
	{
		// Shows the 3D model on the intimacy page. A different model path destroys the old
		// instance and unloads assets before loading the new one.
		BasePartnerTemplate p = ptNode.tpPartner;
		
		GameObject obj = PartnerClose.transform.FindChild("ParAction").gameObject;
		
		string modelName =  "Model/" + p.m_strModel;	//模型名称
		log.Debug("Partner_ModelOne:"+modelName);
		if(s_ShowOne != modelName && m_ShowOne != null) 
		{
			Destroy(m_ShowOne);
			m_ShowOne = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect ();
		}
		if(m_ShowOne == null)
		{
			s_ShowOne = modelName;
			m_ShowOne = LoadResources.GetResourceObject(modelName, obj.transform,new Vector3(-100, -230, -200), 
			                                       new Vector3(500, 500, 500), new Vector3(0, 180, 0));
			// This model is scaled to 1.5 after loading; the list model keeps the size it was
			// loaded with.
			m_ShowOne.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			for(int i = 0; i<m_ShowOne.transform.childCount; i ++){
				m_ShowOne.transform.GetChild(i).gameObject.layer = LAYER_UI;
			}
			// The layer is set on direct children and on every child with a MeshRenderer, so
			// deeper renderers are covered too.
			MeshRenderer[] Arr = m_ShowOne.transform.GetComponentsInChildren<MeshRenderer>();		
			for (int i= 0; i< Arr.Length; i++)
			{
				Arr[i].gameObject.layer = LAYER_UI;
			}
			PlayerShowQueued(m_ShowOne, "ATK1", "WAIT");
		}
	}
	
	public void Partner_ModelTwo(PartnerNode ptNode, int index)
	{
		// Same caching scheme for the model beside the list, keyed on s_ShowTwo.
		BasePartnerTemplate p = ptNode.tpPartner;

		GameObject obj = GameObject.Find ("PartnerInviteList/Action");
		
		string modelName =  "Model/" + p.m_strModel;	//模型名称
		
		if(s_ShowTwo != modelName && m_ShowTwo != null) 
		{
			Destroy(m_ShowTwo);
			m_ShowTwo = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect ();
		}
		if(m_ShowTwo == null)
		{
			s_ShowTwo = modelName;
			m_ShowTwo = LoadResources.GetResourceObject(modelName, obj.transform,
			                                       new Vector3(-100, -230, -100), new Vector3(500, 500, 500), 
			                                       new Vector3(0, 180, 0));
			for(int i = 0; i<m_ShowTwo.transform.childCount; i ++){
				m_ShowTwo.transform.GetChild(i).gameObject.layer = LAYER_UI;
			}
			MeshRenderer[] Arr = m_ShowTwo.GetComponentsInChildren<MeshRenderer>();
			for (int i= 0; i< Arr.Length; i++)
			{
				Arr[i].gameObject.layer = LAYER_UI;
			}
			PlayerShowQueued(m_ShowTwo, "ATK1", "WAIT");
		}
	}
	private void PlayerShowQueued(GameObject model, string action1, string action2){
		// Plays action2 on loop. The model must have an Animation component with a clip named like
		// action2.
		Animation anim = model.GetComponent<Animation>();
		anim.Play(action2);
		anim[action2].wrapMode = WrapMode.Loop;
	}

	/*
	 * 未邀请伙伴-邀请界面
	 * */
	public void Partner_Invite(PartnerNode ptNode, int index)
	{
		// Draws the invite page for a partner that is not invited.
		parOne = index;
		UILabel battleLabel = PartnerInviteBagd.transform.FindChild("BG").FindChild("Label2").GetComponent<UILabel>();
		UILabel tokenLabel = PartnerInvite.transform.FindChild("Label0").GetComponent<UILabel>();
		UILabel coinLabel = PartnerInvite.transform.FindChild("Label1").GetComponent<UILabel>();
		UILabel skillNameLabel = PartnerInvite.transform.FindChild("SkillName").GetComponent<UILabel>();
		UILabel partnerNameLabel = PartnerInvite.transform.FindChild("PartnerName").GetComponent<UILabel>();
		UILabel promptLabel = PartnerInvite.transform.FindChild("Prompt").GetComponent<UILabel>();
		UILabel needSliverLabel = PartnerInvite.transform.FindChild("SliLabel").GetComponent<UILabel>();
		UILabel needTokenLabel = PartnerInvite.transform.FindChild("TokLabel").GetComponent<UILabel>();
		UILabel unlockLabel = PartnerInvite.transform.FindChild("UnlockLabel").GetComponent<UILabel>();
		UISprite skillIcon = PartnerInvite.transform.FindChild("MoveButton").FindChild("SkillIcon").GetComponent<UISprite>();

		battleLabel.text = "出战伙伴:[ffe600]"+nOutStartPos+"/"+MAX_BATTLE_PARTNER+"[-]";

		int coinCount = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
		coinLabel.text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().RegularizationValue(coinCount);

		int tokenCount = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_TOKEN];
		if(tokenCount >= 100000)
		{
			int n = tokenCount / 10000;
			tokenLabel.text = n + "万";
		}
		else{
			tokenLabel.text = tokenCount.ToString();
		}

		BasePartnerTemplate p = ptNode.tpPartner;
		// The detail block runs only when index is at least the battle count nOutStartPos.
		if(index >= nOutStartPos)
		{
			// Yellow unlock text for an owned partner that can be invited (0), red for a locked
			// one.
			if(ptNode.sInvited == 0){
				unlockLabel.text = "解锁说明:" + p.m_strInstructions;
				unlockLabel.color = Color.yellow;
			}
			if(ptNode.sInvited != 0){
				unlockLabel.text = "解锁说明:" + p.m_strInstructions;
				unlockLabel.color = Color.red;
			}

			skillNameLabel.text = GetPartnerSkillName(ptNode);
			log.Debug("技能名字:" + skillNameLabel.text);
			promptLabel.text = p.m_strTraitFront.ToString();

			int ownToken = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_TOKEN];
			int needToken = p.m_nNeedToken;
			// A shortfall shows "own/need" with the owned amount in red. For silver, only the
			// needed amount turns red.
			if(ownToken < needToken){
				needTokenLabel.text = "[ff3232]" + ownToken + "[-]/" + p.m_nNeedToken;
			}else{
				needTokenLabel.text = p.m_nNeedToken.ToString();
			}

			int ownSliver = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
			if(ownSliver < p.m_nNeedSliver){
				needSliverLabel.text = "[ff3232]" + p.m_nNeedSliver + "[-]";
			}else{
				needSliverLabel.text = p.m_nNeedSliver.ToString();
			}

			partnerNameLabel.text = p.m_strName;
			BaseSkillTemplate skillTp = GetPartnerSkill(ptNode);
			if(skillTp != null){
				skillIcon.spriteName = skillTp.m_strIcon;
			}
		}

		// Locked partners show the unknown head, shifted to x -45.
		string headName = ptNode.sInvited == -1 ? "unknow" : p.m_strHead;
		GameObject head = PartnerInvite.transform.FindChild("Head").gameObject;
		head.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("UI/Head/" + headName) as Texture;
		head.transform.localPosition = new Vector3(ptNode.sInvited == -1 ? -45 : -10, -20, -5);

		Transform skillDesc = PartnerInvite.transform.FindChild("PartnerSkill").FindChild("des");
		if(skillDesc != null)
		{
			string desc = GetPartnerSkillDesc(ptNode);
			desc = ConversionState.GetTextWithNewLine(desc);
			skillDesc.GetComponent<UILabel>().text = desc;
		}

		Transform starPanel = PartnerInvite.transform.FindChild("StarPanel");
		for(int i = 0; i < 4; i ++)
		{
			if(i < p.m_nQuality){
				starPanel.FindChild("Star" + i).gameObject.SetActive(true);
			}else{
				starPanel.FindChild("Star" + i).gameObject.SetActive(false);
			}
		}

		// The list model is destroyed because this page has no model.
		if(m_ShowTwo != null)
		{
			DestroyObject(m_ShowTwo);
			m_ShowTwo = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect ();
		}
	}
	
	//关闭邀请界面
	public void Partner_InvitListOver_Event(int index)
	{
		// Destroys the window without the sound and cursor reset that PartnerClose_Event does.
		DestroyObject(m_inviteWindow);
		m_inviteWindow = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect ();
	}
	
	
	//打开伙伴界面并发送伙伴信息请求
	public void SendGetPartnerInfo()
	{
		// Creates and registers the window only when none exists, then requests data with
		// sub-command 0. The reply runs UpdateGetPartnerInfo.
		if(m_inviteWindow == null){
			m_inviteWindow = LoadResources.GetResourceObject("Windows/PartnerPanel/PartnerPanel_New", MainScript.GetAnchor.transform);
            m_IsPanelOpen = true;
            MainScript.SetCurOpenUI(m_inviteWindow);
		}
		log.Debug("发送伙伴信息请求协议");
        // The two GetByteLenght counts match the body written: the first is the number of shorts,
        // the second the number of ints. Here the body is empty.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 0), 24, 0);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
	}
	
	//邀请或解锁伙伴
	private void SendInvitePartner(int instanceID)
	{
		// Sub-command 2, one int: the instance to invite. The reply goes to ProcInvite.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 1), 24, 2);
		m_GameSocket.m_SendCache.WriteInt(instanceID);
		m_GameSocket.m_SendCache.EndWrite();	
		m_GameSocket.Send();
	}
	
	//请求伙伴 select：0升级 1一键升级
	private void SendLevelupPartner(int instanceID, short type, short auto = 0)
	{
		// Sub-command 3: instance, type (0 single, 1 one-key) and auto-buy flag. The reply goes to
		// UpdateIntimacyLevelup.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2, 1), 24, 3);
		m_GameSocket.m_SendCache.WriteInt(instanceID);
		m_GameSocket.m_SendCache.WriteShort(type);
		m_GameSocket.m_SendCache.WriteShort(auto);
		m_GameSocket.m_SendCache.EndWrite();	
		m_GameSocket.Send();
	}
	
	//请求伙伴
	private void SendTrainPartner(int instanceID, short level)
	{
		// Sub-command 4: instance and training type 1 to 3.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), 24, 4);
		m_GameSocket.m_SendCache.WriteInt(instanceID);
		m_GameSocket.m_SendCache.WriteShort(level);
		m_GameSocket.m_SendCache.EndWrite();	
		m_GameSocket.Send();
	}
	
	private void SendSavePartner(int instanceID)
	{
		// Sub-command 5: the instance whose pending training is saved.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 1), 24, 5);
		m_GameSocket.m_SendCache.WriteInt(instanceID);
		m_GameSocket.m_SendCache.EndWrite();	
		m_GameSocket.Send();
	}
	
	private void SendInheritPartner(int fromInstID, int toInstID)
	{
		// Sub-command 6: source instance first, then target. The reply goes to ProcInherit.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 2), 24, 6);
		m_GameSocket.m_SendCache.WriteInt(fromInstID);
		m_GameSocket.m_SendCache.WriteInt(toInstID);
		m_GameSocket.m_SendCache.EndWrite();	
		m_GameSocket.Send();
	}
	
	
	private void SendActiveSkillPartner(int instanceID)
	{
		// Sub-command 7: activates the next skill level. The reply goes to ProcActiveSkill.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 1), 24, 7);	
		m_GameSocket.m_SendCache.WriteInt(instanceID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	//请求出战
	private void SendGotoBattlePartner(int instanceID)
	{
		// Sub-command 8 sends the partner to battle. The reply goes to ProcBattle.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 1), 24, 8);	
		m_GameSocket.m_SendCache.WriteInt(instanceID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	//请求休息
	private void SendRestPartner(int instanceID)
	{
		// Sub-command 9 sets the partner to rest. The reply goes to ProcRest.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 1), 24, 9);	
		m_GameSocket.m_SendCache.WriteInt(instanceID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}


	public void SendMakeDrug()
	{
		// Sub-command 10 with an empty body. ReceiveData passes the reply to the bag handle's
		// ShowMakeDrugTips.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0, 0), 24, 10);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	/*====================伙伴-列表-特征=====================================================================================*/
	/*
	 * 伙伴上，选择按钮点击
	 * */
	public void PartnerInvite_Event(int index)
	{
		// Acts on parOne, not on the index argument. Only an owned partner (sInvited 0) with
		// enough silver and tokens is invited; locked or invited partners get a tip.
		if(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) return;
		
		if(m_SortList[parOne].sInvited == 0){
			log.Debug("邀请伙伴index:"+parOne+" id:"+m_SortList[parOne].nInstanceID);
			int sliCount = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN];
			if(sliCount < m_SortList[parOne].tpPartner.m_nNeedSliver){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("银两不足", new Vector3(0,0,-1));
				return;
			}
			int danCount = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_TOKEN];
			if(danCount < m_SortList[parOne].tpPartner.m_nNeedToken){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("江湖令不足", new Vector3(0,0,-1));
				return;
			}
			SendInvitePartner(m_SortList[parOne].nInstanceID);
		}else{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没达到邀请条件！", new Vector3(0,0,-1));
		}
	}
	
	
	/*
	 * 伙伴4-传承，退出
	 * */
	public void Partner_InvitListInherit_Event(int index)
	{
		// Opens the inherit page and picks a source by searching forward from the last choice.
		m_curMainIndex = 3;
		
		PartnerClose.transform.localPosition = new Vector3(0f, 3000f, 0f);
		PartnerTrain.transform.localPosition = new Vector3(0f, 3000f, 0f);
		PartnerMove.transform.localPosition = new Vector3(0f, 3000f, 0f);
		
		PartnerInherit.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		PartnerNode ptNodeTwo = CalcPartnerCanInherit(m_SortList[parOne], parOne, true);
		Partner_Inherit(m_SortList[parOne], parOne, ptNodeTwo);
	}
	
	
	/*
	 * 伙伴2-点击培养，退出
	 * */
	public void Partner_InvitListClose_Event(int index)
	{
		// The sub-page index is stored before the check, so even a refused uninvited node is
		// remembered as on the intimacy page.
		m_curMainIndex = 2;
		
		UICheckbox checkbox = GameObject.Find("PartnerMain/CheckButton/Close").GetComponent<UICheckbox>();
		checkbox.isChecked = true;
		
		//出战，邀请检查
		PartnerNode ptNode = m_SortList[parOne];
		if(ptNode == null || ptNode.sInvited == 0){
			log.Debug("Error:partner is not invited!");
			return;
		}
		
		PartnerClose.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		PartnerMain.transform.localPosition = new Vector3(0f, 0f, 0f);
		PartnerTrain.transform.localPosition = new Vector3(0f, 3000f, 0f);
		PartnerMove.transform.localPosition = new Vector3(0f, 3000f, 0f);
		PartnerInherit.transform.localPosition = new Vector3(0f, 3000f, 0f);
		
		Partner_Close(ptNode, parOne);
	}
	
	
	/*
	 * 伙伴3-点击培养，退出
	 * */
	public void Partner_InvitListTrain_Event(int index)
	{
		// Opens the training page for the current selection.
		m_curMainIndex = 1;
		
		PartnerClose.transform.localPosition = new Vector3(0f, 3000f, 0f);
		
		PartnerMain.transform.localPosition = new Vector3(0f, 0f, 0f);
		PartnerTrain.transform.localPosition = new Vector3(0f, 0f, 0f);
		PartnerMove.transform.localPosition = new Vector3(0f, 3000f, 0f);
		PartnerInherit.transform.localPosition = new Vector3(0f, 3000f, 0f);
		
		Partner_Train(m_SortList[parOne], parOne);
	}
	
	
	/*
	 * 伙伴4-点击招式，退出
	 * */
	public void Partner_InvitListMove_Event(int index)
	{
		// Opens the skill page; UpdateGetPartnerInfo's default flow shows this page first.
		m_curMainIndex = 0;
		
		PartnerClose.transform.localPosition = new Vector3(0f, 3000f, 0f);
		
		PartnerMain.transform.localPosition = new Vector3(0f, 0f, 0f);
		PartnerTrain.transform.localPosition = new Vector3(0f, 3000f, 0f);
		PartnerMove.transform.localPosition = new Vector3(0f, 0f, 0f);
		PartnerInherit.transform.localPosition = new Vector3(0f, 3000f, 0f);
		
		Partner_Move(m_SortList[parOne], parOne);
	}
	
	
	
	/*
	 * 伙伴2-点击招式，退出
	 * */
	public void Partner_Move_Event(int index)
	{
		// Local cost check before activation. The cost is 200 + 200(q-1) + (50 + 150(q-1))·L³ at
		// current level L. For quality 2, level 2 that gives 200+200+200·8=2000. Level 8 is the
		// top.
		if(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) return;
		
		PartnerNode ptNode = m_SortList[parOne];
		BasePartnerTemplate partner = ptNode.tpPartner;
		int cc = ptNode.sSkillLevel * ptNode.sSkillLevel * ptNode.sSkillLevel;
		int needs = 200 + (partner.m_nQuality - 1)*200 + (50 + 150 * (partner.m_nQuality -1))*cc;
		int student = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_EXPERIENCE];
	
		if(ptNode.sInvited == 1){
			log.Debug("发送招式激活技能:"+ptNode.nTemplateID);
			if(student >= needs && ptNode.sSkillLevel != 8){
				SendActiveSkillPartner(ptNode.nInstanceID);
			}else if(ptNode.sSkillLevel == 8)
			{
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("招式已经是最高级", new Vector3(0,0,-1));
			}else if(student < needs && ptNode.sSkillLevel != 8){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("历练值不足", new Vector3(0,0,-1));
			}
		}
	}
	
	
	
	/*
	 * 伙伴2-点击招式，退出
	 * */
	public void Partner_Move(PartnerNode ptNode, int index)
	{
		// Fills the skill page. Level 8 shows the full-level effect and a disabled button; a lower
		// level removes that effect and shows the next cost.
		parOne = index;
		
		Partner_PartnerIntroduce(ptNode);
		
		UILabel moveLabel = PartnerMove.transform.FindChild("PartnerMoveName").GetComponent<UILabel>();
		UILabel moveText = PartnerMove.transform.FindChild("MoveEffectNow").GetComponent<UILabel>();
		UILabel moveValue = PartnerMove.transform.FindChild("MoveExperienceActivateValue").GetComponent<UILabel>();
		UILabel moveBuyValue = PartnerMove.transform.FindChild("MoveExperienceValue").GetComponent<UILabel>();
		
		int student = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_EXPERIENCE];
		moveBuyValue.text = student.ToString();
		BasePartnerTemplate PartnerMoveTp = null;
		if(ptNode.nInstanceID != 0)
		{
			PartnerMoveTp = ptNode.tpPartner;
			
			BaseSkillTemplate skillTp = GetPartnerSkill(ptNode);
			moveLabel.text = skillTp.m_strName;
			string str = ConversionState.GetTextWithNewLine(skillTp.m_strDesc);
			moveText.text  = str;
			
			int skillType = ptNode.sSkillLevel;
			log.Debug("招式等级:"+skillType);
			GameObject obj = PartnerMove.transform.FindChild("PartnerMoveButton").gameObject;
			
			UISprite btn = obj.transform.FindChild("Background").GetComponent<UISprite>();
			UILabel lbl = obj.transform.FindChild("Label").GetComponent<UILabel>();
			UISprite icons = PartnerMove.transform.FindChild("PartnerMove/icnso_01").GetComponent<UISprite>();
			icons.spriteName = PartnerMoveTp.m_strPartnerSkill;
			
			if(ptNode.sSkillLevel == 8)
			{
				PartMoveAllEffect();
				moveValue.text = "已满级";
				obj.GetComponent<BoxCollider>().enabled = false;
				btn.spriteName = "btns_02";
				lbl.text = "[b3b3b3]激活[-]";

			}else
			{
				log.Debug("当前等级:"+ptNode.sSkillLevel);
				// The cost shown comes from CalcSkillExp for the next level and turns red when
				// experience is short.
				int value = CalcSkillExp(PartnerMoveTp.m_nQuality,ptNode.sSkillLevel+1);
				moveValue.text = student >= value ? value.ToString() : GameColor.ColorStrRed(value.ToString());
				obj.GetComponent<BoxCollider>().enabled = true;
				btn.spriteName = "btns_01";
				lbl.text = "[e0be61]激活[-]";
				if(PartnerMovBoth != null)
				{
					DestroyObject(PartnerMovBoth);
					PartnerMovBoth = null;
					Resources.UnloadUnusedAssets();
					System.GC.Collect ();
				}
			}
			
			// The eight slots reflect the level. At level 3, slots 1 to 3 are done (cir_03), slot
			// 4 is next (cir_01) and 5 to 8 are ahead (cir_02).
			for(int k = 1; k <= 8; k ++)
			{
				string path = "Move/Button/Background" + k;
				UISprite item = GameObject.Find(path).GetComponent<UISprite>();				
				if(k <= skillType)
				{
					item.spriteName = "cir_03";
				}else if(k == skillType + 1)
				{
					item.spriteName = "cir_01";
				}else if(k > skillType + 1)
				{
					item.spriteName = "cir_02";
				}
			}
		}
	}
	
	private int CalcSkillExp(int partnerQuality, int skillLevel){
		
		// Uses cc=(level-1)³. Quality 1, level 3 gives 2000 + 0 + 500·8 = 6000.
		int cc = (skillLevel - 1) * (skillLevel - 1) * (skillLevel - 1);
		int need = 2000 + (partnerQuality - 1)*2000 + (500 + 1500 * (partnerQuality -1))*cc;
		return need;
	}
	
	public void Partner_Event(int index)
	{
        // The flag makes the coming info reply jump to the new partner and the intimacy page.
        m_openWndType = 1;
		SendGetPartnerInfo();
	}


	/// <summary>
	/// Creates the full-level effect once and keeps it until Partner_Move removes it for a partner
	/// below level 8.
	/// </summary>
	public void PartMoveAllEffect()
	{
		string name = string.Empty;
		GameObject go = PartnerMove.transform.FindChild("PartnerMove").gameObject;
		name = "effect_40032";
		GameObject obj = Resources.Load("Effects/"+name) as GameObject;
		if(PartnerMovBoth == null)
		{
			PartnerMovBoth = GameObject.Instantiate(obj) as GameObject;
			PartnerMovBoth.layer = LayerMask.NameToLayer("UI");
			for(int i = 0; i<PartnerMovBoth.transform.childCount; i ++)
			{
				PartnerMovBoth.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");
			}
			PartnerMovBoth.transform.parent = go.transform;
			PartnerMovBoth.transform.localPosition = new Vector3 (0, 0, -5);
			PartnerMovBoth.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/*
	 * 伙伴6-参合列表部分
	 * */
	public void Partner_InvitListRemark_Event(int index)
	{
		

		// Toggles the selected invited partner between battle and rest. Uninvited partners get no
		// request.
		PartnerNode ptNode = m_SortList[parOne];
		if(ptNode.sInvited == 1 && ptNode.sIsFight == 0){	
			log.Debug("发送伙伴出战请求:"+m_SortList[parOne].nInstanceID);
			
			m_inviteWindow.transform.localPosition = new Vector3(0f, 0f, -1f);
			PartnerInvite.transform.localPosition = new Vector3(0f, 3000f, 0f);
			PartnerInviteBagd.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			SendGotoBattlePartner(m_SortList[parOne].nInstanceID);
		}else if(ptNode.sInvited == 1 && ptNode.sIsFight == 1){
			log.Debug("发送伙伴休息请求"+m_SortList[parOne].nInstanceID);

			m_inviteWindow.transform.localPosition = new Vector3(0f, 0f, -1f);
			PartnerInvite.transform.localPosition = new Vector3(0f, 3000f, 0f);
			PartnerInviteBagd.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			SendRestPartner(m_SortList[parOne].nInstanceID);
		}
	}
	
	
	/// <summary>
	/// Sets the battle checkbox sprite and redraws the list so the fight badges match.
	/// </summary>
	private void UpdatePartnerBattle(int partnerIndex, bool isBattle){
		UISprite sp = PartnerMain.transform.FindChild ("BattleCheckBox").FindChild("Background").GetComponent<UISprite>();
		sp.spriteName = isBattle? "partner_sl_yes" : "partner_sl_not";
		UpdatePartnerList();
	}
	
	/*
	 * 跳转伙伴传承-右边
	 * */
	public void Partner_PupleChose_Event(int index)
	{
		// Button 21 moves the inherit source backward and 22 moves it forward.
		if(index == 21)
        {
			log.Debug ("cc 1:" + parOne);
			PartnerNode ptNodeTwo = CalcPartnerCanInherit(m_SortList[parOne], parOne, false);
			Partner_Inherit(m_SortList[parOne], parOne, ptNodeTwo);
        }
		else if (index == 22)
        {
			log.Debug ("cc 2:" + parOne);
			PartnerNode ptNodeTwo = CalcPartnerCanInherit(m_SortList[parOne], parOne, true);
			Partner_Inherit(m_SortList[parOne], parOne, ptNodeTwo);
        }
	}
	
	/*
	 * 跳转伙伴 行互-左边
	 * */
	public void Partner_Chose_Event(int index)
	{
		// Button 21 goes to the next invited partner and 22 to the previous one, wrapping inside
		// [0, nInvited). With nInvited 3, going next from index 2 gives 0.
		if (index == 21){
			parOne = parOne + 1;
		}else if (index == 22){
			parOne = parOne - 1;
		}
		if (parOne >= nInvited) {
			parOne = 0;
		}
		if (parOne < 0) {
			parOne = nInvited - 1;
		}
		
		// All three data pages are redrawn so any of them is current when shown.
		Partner_Close(m_SortList[parOne] , parOne);
		Partner_Move(m_SortList[parOne], parOne);
		Partner_Train(m_SortList[parOne], parOne);
	}
	
	
	//选择传承伙伴按钮-发送传承请求
	public void Partner_Inherit_Event(int index)
	{
		// Sends parTwo as source and parOne as target, the order ProcInherit expects when it
		// applies the reply.
		if( MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite()) return;
		
		log.Debug("发送传承请求 from:"+m_SortList[parOne].nInstanceID + " to:"+m_SortList[parTwo].nInstanceID);
		SendInheritPartner(m_SortList[parTwo].nInstanceID, m_SortList[parOne].nInstanceID);
	}

	//技能等级提示特效
	public void PartMoveSlotEffect(Vector3 pos)
	{
		// Creates the level-up effect at the slot position and destroys it after 3 seconds. The
		// field is cleared at once so the next call makes a new one.
		if(null == PartnerMove){return;}
		string name = string.Empty;
		
		GameObject go = PartnerMove.transform.FindChild("MoveSkillLevelup").gameObject;
		name = "effect_40015";
		
		log.Debug("pos :" + pos);
		GameObject obj = Resources.Load("Effects/"+ name) as GameObject;
		if(PartnerSkillLevelup == null)
		{
			PartnerSkillLevelup = GameObject.Instantiate(obj) as GameObject;
			PartnerSkillLevelup.layer = LayerMask.NameToLayer("UI");
			for(int i = 0; i<PartnerSkillLevelup.transform.childCount; i ++)
			{
				PartnerSkillLevelup.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("UI");
			}
			PartnerSkillLevelup.transform.parent = go.transform;
			PartnerSkillLevelup.transform.localPosition = new Vector3(pos.x, pos.y, -1);
			PartnerSkillLevelup.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		DestroyObject(PartnerSkillLevelup, 3);
		PartnerSkillLevelup = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect ();
	}
	
	/*
	 * 传承特殊处理-发送数据的返回
	 * */
	public void Partner_Return_Event(int index)
	{
		// Redraws the current selection with its remembered sub-page.
		Partner_Button_Event(parOne);
	}
	
	/*
	 * 自动购买侠义丹选择按钮
	 * */
	public void Partner_Buy_Event(int index)
	{
		// Flips auto-buy between 0 and 1 and updates its checkbox sprite.
		UISprite sp = GameObject.Find("PartnerClose/BuyButton/Background").GetComponent<UISprite>();
		if(nAutoBuy == 0)
		{
			nAutoBuy = 1;
			sp.spriteName = "sl_yes";
			
		}else if(nAutoBuy == 1){
			
			nAutoBuy = 0;
			sp.spriteName = "sl_not";
		}
	}
	
	/// <summary>
	/// Sends each partner reply by sub-command. Info (0), push (1), upgrade (3), save (5) and
	/// medicine (10) have their own handlers; the operation replies go through
	/// Partner_Operate_Initate, which refreshes the list afterwards.
	/// </summary>
	public void ReceiveData(CmdNode cmdNode)
	{
		switch(cmdNode.subCmd){
		case 1:
			PartnerInviteMessage(cmdNode);
			break;
			
		case 0:
			UpdateGetPartnerInfo();
			break;
		case 3:
			UpdateIntimacyLevelup(cmdNode);
			break;
		case 2:		//招募
		case 4:		//培养
		case 6:		//传承
		case 7:		//激活技能
		case 8:		//出战
		case 9:		//休息
			Partner_Operate_Initate(cmdNode);
			break;
		case 5:
			ProcSave(cmdNode);
            break;
        case 10:
            MainScript.GetAnchor.GetComponent<UIGameBagHandle>().ShowMakeDrugTips(cmdNode);
            break;
		default:
			log.Error("error partner cmd:"+cmdNode.cmd);
			break;
		}
	}
}
