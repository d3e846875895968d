/*
 * Drives a timed ship-carry panel made of UILabel and UISprite widgets. It loads the panel prefab
 * and sends open, start, finish, dice and sacrifice requests through ShipGameHandle. It redraws
 * from m_GameSocket.m_shipMessage.shipInfo whenever ReceiveData reports a reply. UpdateData is the
 * hub: it sets button states and the flags m_bIsStart, m_bIsSacrifice and m_bIsRateSix, reloads
 * surTime, then refreshes whichever sub-panel is open. Each frame, Update runs UpdateTimer, which
 * counts surTime down, prints it as mm:ss, and slides and rocks the ship. Start and InitView must
 * run before the first reply, because UpdateData and UpdateTimer dereference m_GameSocket, m_View
 * and m_ship.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIShipGame : MonoBehaviour {

	private GameSocket m_GameSocket;
	
	public GameObject m_View ;
	private GameObject m_ship;
	private GameObject m_TzPanel;
	private GameObject m_HsPanel;
	/// <summary>
	/// Seconds elapsed out of a 600-second run, derived in UpdateTimer as 600 - surTime; it drives
	/// the ship position and the instant-finish cost.
	/// </summary>
	private float m_floatTime;
	/// <summary>
	/// Remaining run seconds, reloaded from shipInfo.surTime on every UpdateData and decreased by
	/// Time.deltaTime each frame.
	/// </summary>
	private float surTime;
	/// <summary>
	/// Current multiplier, 1 to 6; nRateCurrent - 1 indexes varrRate.
	/// </summary>
	private int nRateCurrent = 1;
	/// <summary>
	/// Local Euler rotations applied to m_objShiZi, one per multiplier: entry k-1 belongs to
	/// multiplier k, so the six entries cover multipliers 1 through 6.
	/// </summary>
	Vector3[] varrRate = {
	
		new Vector3(320,198,70),// 1
		new Vector3(330,354,280),// 2
		new Vector3(10,268,257),// 3
		new Vector3(0,237,163),// 4
		new Vector3(286,335,11),// 5
		new Vector3(313,341,93),

	};
	/// <summary>
	/// 0 while m_shipRo grows and 1 while it shrinks; UpdateTimer flips it at each end of the
	/// swing.
	/// </summary>
	private int m_nShipState;
	private float m_shipRo;
	private bool m_bIsOpenHs;
	/// <summary>
	/// m_bIsSacrifice and m_bIsRateSix are true when UpdateData disabled the matching main-panel
	/// button; the sub-panels reuse them for their own buttons.
	/// </summary>
	private bool m_bIsSacrifice;
	private GameObject m_objShiZi;
	private bool m_bIsOpenTz;
	private bool m_bIsStart;
	private bool m_bIsRateSix;
	private bool iffirs = true;
	
	public GameObject m_ChooseTipWindow ;
	void Awake()
	{

	}
	void Start () 
	{
		// Every handler that reads m_GameSocket depends on this assignment having run.
		m_GameSocket = MainScript.m_GameSocket;

	}
	
	
	void Update ()
	{
		// The timer needs the panel, so nothing runs after ShipCarry_CloseHandler clears m_View.
		if( null == m_View ) return;
		
		UpdateTimer();
	}
	
	public void UpdateTimer()
	{
		// When idle, the label is blanked and the ship is parked at the start point (-390, 60).
		if( false == m_bIsStart )
		{
			m_View.transform.Find("ShipCarryPanel_time").GetComponent<UILabel>().text = string.Empty;
			m_ship.transform.localPosition = new Vector3(-390,60,0);
			return;
		}
		// Once the time runs out, the label stays blank and the ship is left where it stopped.
		if( surTime <= 0 )
		{
			m_View.transform.Find("ShipCarryPanel_time").GetComponent<UILabel>().text = string.Empty;
			return;
		}
		
		base.enabled = true;
		
		// Worked example: surTime 125.7 truncates to 125, giving 2 minutes and 5 seconds, which
		// shows as 02:05 after zero-padding.
		int nSeconds = (int)surTime;
		long nMinute = nSeconds / 60;
		long nSecond = nSeconds - nMinute * 60;
		string strMinute = string.Empty;
		if( nMinute < 10 ) {
			strMinute = "0" + nMinute;
		} else {
			strMinute = string.Empty + nMinute;
		}
		string strSecond = string.Empty;
		if( nSecond < 10 ) {
			strSecond = "0" + nSecond;
		} else {
			strSecond = string.Empty + nSecond;
		}
		m_View.transform.Find("ShipCarryPanel_time").GetComponent<UILabel>().text = "剩余时间 " + strMinute + ":" + strSecond;

		// Elapsed time is taken before the decrement, so the position below uses this frame's
		// value.
		m_floatTime = 600 - surTime;

		surTime-=Time.deltaTime;

		
		// The path is linear over 600 s: x runs from -390 to 400 and y from 60 to 30. At 300 s
		// elapsed, the ship sits at (5, 45).
		m_ship.transform.localPosition = new Vector3(-390 + 790f * m_floatTime / 600f, 60 - 30f * m_floatTime / 600f , 0);
		
		// The swing steps 0.03 degrees per frame, not scaled by deltaTime, so its speed follows
		// the frame rate; it reverses once it passes +1 or -1.
		if( m_nShipState == 0 ) {
			m_shipRo += 0.03f;
			
			if( m_shipRo > 1 ) {
				m_nShipState = 1;
			}
		}
		else if( m_nShipState == 1 ) {
			m_shipRo -= 0.03f;
			
			if( m_shipRo < -1 ) {
				m_nShipState = 0;
			}
		}
		
		m_ship.transform.localRotation = Quaternion.Euler( 0, 0 ,m_shipRo);
				
	}

	/// <summary>
	/// The view is built first so the reply to SendOpenShip finds m_View and m_ship ready to fill.
	/// </summary>
	public void ShipCarry_OpenHandler()
	{

		base.enabled = true;
		InitView();


		MainScript.GetAnchor.GetComponent<ShipGameHandle>().SendOpenShip();

	}

	public void InitView()
	{
		// Sub-panel flags are reset so a reopened view starts with no dice or sacrifice panel
		// counted as open.
		m_bIsOpenTz = false;
		m_bIsOpenHs = false;
		m_bIsStart = false;
		m_bIsRateSix = false;
		m_bIsSacrifice = false;
		
		// The prefab is loaded only once and reused while m_View is alive.
		if( null == m_View ) {
			m_View = LoadResources.GetResourceObject( "Windows/ShipCarryPanel/ShipCarryPanel", MainScript.GetAnchor.transform );
		}
		MainScript.SetCurOpenUI( m_View );
		m_View.transform.localPosition = Vector3.zero;

		// m_ship is looked up on every call because UpdateTimer moves it directly.
		m_ship = m_View.transform.Find( "ShipCarryPanel_ship" ).gameObject;


		//适配全面屏
		ConversionState.MakeUIFull( m_View.transform.FindChild( "shipBg/BG" ) );
		
	

		base.enabled = true;
	}

	ShipInfoType shipInfo;
	
	public void UpdateData()
	{
		// Snapshot of the last reply; PlayShiZi, UpdateTzView and UpdateHsView reread this field
		// before use.
		shipInfo = m_GameSocket.m_shipMessage.shipInfo; 
		
		Debug.Log( shipInfo.ifRun );
		
		// Remaining runs are 3 - count; for example, count 1 shows 2.
		m_View.transform.Find( "ShipCarryPanel_Label_SurplusTime" ).GetComponent<UILabel>().text = "剩余次数:[ffe600] " + ( 3 - shipInfo.count );

		GameObject obj_btn03 = m_View.transform.Find( "ShipCarryPanel_btn03" ).gameObject;

		// ifRun 0 means no run is in progress, and the start button is greyed (btn_02, collider
		// off) once count reaches 3. During a run, the same button offers instant finish.
		if( 0 == shipInfo.ifRun ) {
			m_floatTime = 0;
			m_bIsStart = false;
			obj_btn03.transform.Find( "Label" ).GetComponent<UILabel>().text = "开始漕运";
			if(shipInfo.count >=3)
			{
				obj_btn03.GetComponent<BoxCollider>().enabled = false;
				obj_btn03.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_02";
			}
			else {
				obj_btn03.GetComponent<BoxCollider>().enabled = true;
				obj_btn03.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_01";
			}
		} else {
			// m_bIsStart must be settled here, before the sacrifice and dice buttons below test
			// it.
			m_bIsStart = true;
			obj_btn03.transform.Find( "Label" ).GetComponent<UILabel>().text = "马上完成";
		}
		
		GameObject obj_btn02 = m_View.transform.Find( "ShipCarryPanel_btn02" ).gameObject;

		// Sacrifice stays available only when not yet done (ifBaiJi 0), no run is active and fewer
		// than 30 have sacrificed; nJiBaiCount 30 leaves 0 and locks it.
		if( 0 == shipInfo.ifBaiJi  &&  !m_bIsStart &&  (30 - shipInfo.nJiBaiCount) > 0) {
			m_bIsSacrifice = false;
			obj_btn02.GetComponent<BoxCollider>().enabled = true;
			obj_btn02.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_01";
		} else {
			m_bIsSacrifice = true;
			obj_btn02.GetComponent<BoxCollider>().enabled = false;
			obj_btn02.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_02";
		}

		bool iffive = false;
		Transform transTzInfo = m_View.transform.Find( "TingZhangInfo" );
		
		// Slots are named tingzhangItem1 onward, so slot i+1 shows the i-th name; slots beyond
		// tingzhangNum are left as they were.
		for(int i=0;i<shipInfo.tingzhangNum;i++){
			Transform titem = transTzInfo.Find( "tingzhangItem" + (i+1) );
			
			titem.Find("flag").active = true;
			
			titem.Find("rewBox").active = false;
			
			titem.Find("tingzhangname").active = true;
			titem.Find("tingzhangname").GetComponentInChildren<UILabel>().text = shipInfo.tingzhang[i].name;
		}
		
		if(shipInfo.tingzhangNum == 5) iffive = true;
		if( !iffive ) {
			m_View.transform.Find( "ShipCarryPanel_Label_tz" ).GetComponent<UILabel>().text = "[ff3232]亭长庇护\n(未激活)[-]";
		} else {
			m_View.transform.Find( "ShipCarryPanel_Label_tz" ).GetComponent<UILabel>().text = "亭长庇护\n(已激活)[-]";
		}
		
		// The label turns active at 30 sacrifices, the same threshold that locks the sacrifice
		// button above.
		if( shipInfo.nJiBaiCount < 30 ) {
			m_View.transform.Find( "ShipCarryPanel_Label_hs" ).GetComponent<UILabel>().text = "[ff3232]河神庇护\n(未激活)[-]";
		} else {
			m_View.transform.Find( "ShipCarryPanel_Label_hs" ).GetComponent<UILabel>().text = "河神庇护\n(已激活)[-]";
		}
		
		m_View.transform.Find( "ShipCarryPanel_Label_exp" ).GetComponent<UILabel>().text = shipInfo.addExp.ToString();
		m_View.transform.Find( "ShipCarryPanel_Label_silver" ).GetComponent<UILabel>().text = shipInfo.addSilver.ToString();
		m_View.transform.Find( "ShipCarryPanel_Label_exp_01" ).GetComponent<UILabel>().text = shipInfo.rewExp.ToString();
		m_View.transform.Find( "ShipCarryPanel_Label_silver_01" ).GetComponent<UILabel>().text = shipInfo.rewSilver.ToString();

		GameObject obj_btn01 = m_View.transform.Find( "ShipCarryPanel_btn01" ).gameObject;
		// The dice button needs a multiplier below 6, no active run and runs left.
		if( shipInfo.rewMultiple < 6 && !m_bIsStart && shipInfo.count < 3 ) {
			m_bIsRateSix = false;
			obj_btn01.GetComponent<BoxCollider>().enabled = true;
			obj_btn01.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_01";
		} else {
			m_bIsRateSix = true;
			obj_btn01.GetComponent<BoxCollider>().enabled = false;
			obj_btn01.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_02";
		}
		
		// surTime is reloaded before UpdateTimer so the label and ship reflect the server's
		// remaining time at once.
		surTime = shipInfo.surTime;
		
		UpdateTimer();


		// While the dice panel is open, a reply that carries a multiplier is a roll result. The
		// collider stays locked until WaitForShiZi refreshes the panel. Before any roll
		// (multiplier 0) the panel is only refreshed.
		if( m_bIsOpenTz && shipInfo.rewMultiple > 0 ) {
			m_TzPanel.transform.Find( "ShipCarryPanel_tip2_btn" ).GetComponent<BoxCollider>().enabled = false;
			nRateCurrent = shipInfo.rewMultiple;

			// Snapping to the target rotation gives the tween a known start. Adding (1800, 720,
			// 1800), all whole multiples of 360, makes it spin several turns and end on that same
			// orientation.
			m_objShiZi.transform.localRotation = Quaternion.Euler(varrRate[nRateCurrent-1].x,varrRate[nRateCurrent-1].y,varrRate[nRateCurrent-1].z);

			// Stop cancels any spin still running so two rolls do not overlap.
			iTween.Stop( m_objShiZi );
			iTween.RotateTo(m_objShiZi,iTween.Hash("islocal",true
			,"rotation",new Vector3(1800,720,1800) + varrRate[nRateCurrent - 1],
			"time",1.5f));

			// Started by name so CloseShipCarryRateHandler can cancel it with
			// StopCoroutine(string).
			StartCoroutine( "WaitForShiZi" );
		} else if( m_bIsOpenTz ) {
			UpdateTzView();
		}

		if( m_bIsOpenHs ) {
			UpdateHsView();
		}
	}

	//摇奖结果
	public void PlayShiZi()
	{
		// This runs the same roll animation as UpdateData. It needs rewMultiple from 1 to 6,
		// because that value indexes varrRate here without a zero check.
		if( m_bIsOpenTz ) {
			
			shipInfo = m_GameSocket.m_shipMessage.shipInfo;
			
			nRateCurrent = shipInfo.rewMultiple;
			
			m_objShiZi.transform.localRotation = Quaternion.Euler(varrRate[nRateCurrent-1].x,varrRate[nRateCurrent-1].y,varrRate[nRateCurrent-1].z);
			
			Transform transform = m_TzPanel.transform.Find( "ShipCarryPanel_tip2_btn" );
			transform.GetComponent<BoxCollider>().enabled = false;
			
			iTween.Stop( m_objShiZi );
			iTween.RotateTo(m_objShiZi,iTween.Hash("islocal",true
			,"rotation",new Vector3(1800,720,1800) + varrRate[nRateCurrent - 1],
			"time",1.5f));
			
			StartCoroutine( "WaitForShiZi" );
		}
	}

	IEnumerator WaitForShiZi()
	{
		// The wait equals the 1.5 s tween time, so the panel and its button come back only after
		// the spin ends.
		yield return new WaitForSeconds(1.5f);

		UpdateTzView();
		
		
	}

	//河神庇护
	void UpdateHsView()
	{
		string strAddition = string.Empty;
		
		shipInfo = m_GameSocket.m_shipMessage.shipInfo;
		
		Debug.Log( "河神庇护人数" + shipInfo.nJiBaiCount );
		
		// Shows how many are still missing; for example, nJiBaiCount 25 gives 5.
		int nDiff = 30 - shipInfo.nJiBaiCount;
		
		if( nDiff > 0 ){
			strAddition += "[dc0000]未激活: [河神庇护]\n" + "还差: [FFE600]" + nDiff + "人[-]";
		} else {
			strAddition += "[008000]已激活: [河神庇护][-]";
		}

		m_HsPanel.transform.Find( "ShipCarryPanel_tip_Label_text" ).GetComponent<UILabel>().text = strAddition; 
		
		GameObject obj_btn = m_HsPanel.transform.Find( "ShipCarryPanel_tip_btn" ).gameObject;
		if( !m_bIsSacrifice ) {
			obj_btn.GetComponent<BoxCollider>().enabled = true;
			obj_btn.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_01";
		} else {
			obj_btn.GetComponent<BoxCollider>().enabled = false;
			obj_btn.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_02";
		}
		
	}

	void CloseShipCarryRateHandler()
	{
		// Destroying m_TzPanel also destroys m_objShiZi, which was parented to it.
		StopCoroutine( "WaitForShiZi" );
		m_bIsOpenTz = false;
		Destroy( m_TzPanel );
	}

	public void ShipCarry_CloseHandler(){
		// The background music is restored from the role's current scene before the view goes
		// away.
		int nSceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(m_GameSocket.m_roleMessage.m_roleInfoNode);
		BaseSceneTemplate basescene = MainScript.GetDataBase.scene[nSceneId];
		//背景音乐设定
		MusicManager script = MainScript.GetAnchor.GetComponent<MusicManager>();
		script.Play(basescene.m_strMusic, true);
		Destroy( m_View );
		// Clearing m_View stops Update, and InitView reloads the prefab on the next open.
		m_View = null;
		m_ship = null;

		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	void OpenShipCarryRateHandler()
	{
		if( null == m_TzPanel ) {
			m_TzPanel = LoadResources.GetResourceObject( "Windows/ShipCarryPanel/ShipCarryPanel_tip2", m_View.transform );
		}
		m_TzPanel.transform.localPosition = new Vector3( 0, 0, -20 );

		// A fresh effect instance is created on every open. Its first child is moved to the UI
		// layer, and it is parented to m_TzPanel so it is destroyed with the panel.
		m_objShiZi = Instantiate( Resources.Load("Effects/effect_40048_1",typeof(GameObject) ) ) as GameObject;
		m_objShiZi.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("UI");
		m_objShiZi.transform.parent = m_TzPanel.transform;
		m_objShiZi.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_objShiZi.transform.localPosition = new Vector3( 180, 110, -90 );
		
		NcCurveAnimation ncc = m_objShiZi.GetComponentInChildren<NcCurveAnimation>();
		ncc.enabled = false;
		

		
		// Multiplier 0 means no roll yet, so the first entry (multiplier 1) is shown; shipInfo
		// here is whatever UpdateData last stored.
		if(shipInfo.rewMultiple == 0)
		{
			nRateCurrent = 1;
		}
		else 
		{
			nRateCurrent = shipInfo.rewMultiple;
		}

		m_objShiZi.transform.localRotation = Quaternion.Euler(varrRate[nRateCurrent-1].x,varrRate[nRateCurrent-1].y,varrRate[nRateCurrent-1].z);

		
		
		
		
		// Set before UpdateTzView so later replies in UpdateData animate or refresh this panel.
		m_bIsOpenTz = true;

		UpdateTzView();
	}
	
	void UpdateTzView()
	{
		if( null == m_TzPanel ) {
			Debug.LogError("界面不在");
			return;
		}
		
		shipInfo = m_GameSocket.m_shipMessage.shipInfo;
		
		Transform rateSixTransform = m_TzPanel.transform.Find( "ShipCarryPanel_tip2_btn" );
		// The dice button is re-enabled first and disabled again below if m_bIsRateSix or
		// m_bIsStart is set; this releases the lock set before a roll.
		rateSixTransform.GetComponent<BoxCollider>().enabled = true;
		
		string strAddition = "全服漕运: 获得额外经验奖励\n" +
							"激活后：持续当天24:00\n";
		
		bool ismulShipInfo = false;
		// Five or more entries count as active; otherwise the text lists how many are missing, so
		// 3 entries leaves 2.
		if(shipInfo.tingzhangNum >= 5)
		{
			ismulShipInfo = true;
		}
		
		if(ismulShipInfo) 
		{	

			strAddition+="\n\n[32b432]已激活: [亭长庇护][-]";
		}
		else 
		{
			strAddition+="[ff3232]未激活: [亭长庇护] " + "\n还差亭长: "+(5 - shipInfo.tingzhangNum ) + "人" +
			"[ffffff]\n骰子倍数到[ffe600]6[ffffff], 即可成为亭长" +
			"\n                 [fb95ff]【亭长宝箱】*" + (5 - shipInfo.tingzhangNum);
		}
	
		m_TzPanel.transform.Find( "ShipCarryPanel_tip_Label_text" ).GetComponent<UILabel>().text = strAddition;
		
		m_TzPanel.transform.Find( "ShipCarryPanel_tip_label_exp" ).GetComponent<UILabel>().text = shipInfo.rewExp.ToString();
		m_TzPanel.transform.Find( "ShipCarryPanel_tip_label_silver" ).GetComponent<UILabel>().text = shipInfo.rewSilver.ToString();
		
		GameObject obj_rateSixBtn = m_TzPanel.transform.Find( "ShipCarryPanel_tip2_btn" ).gameObject;
		if( !m_bIsRateSix && !m_bIsStart ) {
			obj_rateSixBtn.GetComponent<BoxCollider>().enabled = true;
			obj_rateSixBtn.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_01";
		} else {
			obj_rateSixBtn.GetComponent<BoxCollider>().enabled = false;
			obj_rateSixBtn.transform.Find( "Background" ).GetComponent<UISprite>().spriteName = "btn_02";
		}
		
		GameObject obj_startBtn = m_TzPanel.transform.Find( "ShipCarryPanel_tip2_btn02" ).gameObject;
		if( !m_bIsStart ) {
			obj_startBtn.transform.Find( "Label" ).GetComponent<UILabel>().text = "开始漕运";
		} else {
			obj_startBtn.transform.Find( "Label" ).GetComponent<UILabel>().text = "马上完成";
		}
	}
	
	void ShipCarryResfishHandler()
	{
		// A re-roll needs at least 10 gold, and the button stays locked until UpdateTzView runs
		// again.
		if( m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= 10 ) {
			MainScript.GetAnchor.GetComponent<ShipGameHandle>().SendShipRaeshTime();
			Transform rateSixTransform = m_TzPanel.transform.Find( "ShipCarryPanel_tip2_btn" );
			rateSixTransform.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
		}
	}
	
	void OpenShipCarrySecrificeHandler()
	{
		if( null == m_HsPanel ) {
			m_HsPanel = LoadResources.GetResourceObject( "Windows/ShipCarryPanel/ShipCarryPanel_tip", m_View.transform );
		}
		m_HsPanel.transform.localPosition = new Vector3( 0, 0, -20 );
		
		m_bIsOpenHs = true;
		UpdateHsView();
	}
	
	void CloseShipCarrySecrificeHandler()
	{
		m_bIsOpenHs = false;
		Destroy( m_HsPanel );
		m_HsPanel = null;
	}
	
	void ShipCarryStartHandler()
	{
		if( !m_bIsStart ) {
			MainScript.GetAnchor.GetComponent<ShipGameHandle>().SendShipRun();

			if( m_bIsOpenTz ) {
				CloseShipCarryRateHandler();
			}

		} else {
			// Cost is one gold per started minute remaining. With m_floatTime 450, 150 s remain;
			// 150/60 truncates to 2, and adding 1 gives 3.
			int nCost = (int)((600 - m_floatTime) / 60.0f) + 1;
			// Passes the name of ShipCarryFinshing, which recomputes the same cost.
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow( "是否花费"+ nCost + "元宝，\n马上完成漕运?", "ShipCarryFinshing", "确认", "取消" );
		}
	}

	public void ShipCarryFinshing()
	{
	
		Debug.Log("快速完成漕运任务");
		int nCost = (int)((600 - m_floatTime) / 60.0f) + 1;
		
		// The cost is recomputed from the current m_floatTime, which may have grown since the
		// prompt was shown.
		if( m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= nCost ) {
			
			ShipFinishRun();
			
		} else {
			MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
		}
	}

	public void ShowChooseTipWindow( string strInfo )
	{
		if( null == m_ChooseTipWindow ) {
			// Loaded once and then reused.
			m_ChooseTipWindow = LoadResources.GetResourceObject( "Windows/Daily/ShipTipPanel", MainScript.GetAnchor.transform );
		}
		m_ChooseTipWindow.transform.localPosition = new Vector3( 0, 0, -500 );
		m_ChooseTipWindow.transform.Find( "ChooseTipPanel_Label" ).GetComponent<UILabel>().text = strInfo;
	}
	
	void ShipChooseTipWindow_No()
	{
		if( null != m_ChooseTipWindow ) {
			// Hidden by moving it far off to x 20000 rather than destroying it, so
			// ShowChooseTipWindow can reuse it.
			m_ChooseTipWindow.transform.localPosition = new Vector3( 20000, 0, 0 );
		}
	}
	
	public void ShipCarrySecrificeHandler()
	{
		Debug.Log("祭拜河神");
		
		// Uses the shipInfo cached by UpdateData; a sacrifice needs ifBaiJi 0 and at least 2 gold.
		if( shipInfo.ifBaiJi == 0 ) {
			if( m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] >= 2 ) {
				MainScript.GetAnchor.GetComponent<ShipGameHandle>().SendHeShen();
			} else {
				MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
			}
		} else {
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("您已经祭拜过河神 ! ");
		}
	}
	
	public void ShipFinishRun()
	{
		// The prompt window is hidden before the finish request is sent.
		ShipChooseTipWindow_No();
		
		MainScript.GetAnchor.GetComponent<ShipGameHandle>().SendShipFinishRun();
	}
	
	public void ReceiveData(CmdNode cmdNode){
		// Sub-commands 1 to 5 always redraw, and 6 redraws only while a view exists and this
		// component is active; other values are ignored.
		switch (cmdNode.subCmd) {
		case 1:
			//开启界面
			UpdateData();
			break;
		case 2:
			
			UpdateData();
			break;
		case 3:
			UpdateData();
			//开始跑商
			break;
		case 4:
			UpdateData();
			//快速完成跑商
			break;
		case 5:
			UpdateData();
			break;
		case 6:
			if(m_View != null && base.active ==true) {
				UpdateData();
			}
			break;
		}
		
	}
	
	
	
}
