/*
 * Runs the client side of a battle scene in Unity. It sends battle and partner-auto requests over
 * the shared GameSocket. When a battle starts, it hides the main interface and loads the battle
 * panel, map textures, music and shadow frames, then places the player's and the rival's models on
 * fixed slots. InitBattle is the entry point: it loads the panel before the map and shadow setup,
 * then starts the camera and start-effect coroutines. ReturnLoadBattleRole builds both sides from
 * the BattleRequestNode cached on the socket's battle message and then hands that node to the
 * BattleStep coroutine. Action names and the battle flags are static, so every instance shares
 * them and they keep their values from one battle to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;
using System;

public partial class BattleHandle:MonoBehaviour {
	
	public float effectTime;                                                                    //特效时间
	public float hitTime;                                                                       //受击时间
	
	private GameSocket m_GameSocket;														    //协议对象
	
	public bool m_bTheLastBattle;
	
	/// <summary>
	/// Start fills this with the four children BattleScene1_0 to BattleScene1_3 of
	/// SceneRoot/Battle, and ReturnLoadBattleMap later swaps their textures.
	/// </summary>
	private GameObject[] m_BattleMapList = new GameObject[4];									//地图对象
	
	/// <summary>
	/// Same value as the first entry of m_posScenceCameraBattle. InitBattle snaps the scene camera
	/// here just before the zoom coroutine starts.
	/// </summary>
	private Vector3 m_vStartBattleCameraPos = new Vector3(-1612,2730,-3000);                    //开始战斗动画的位置
	/// <summary>
	/// Four slots 240 units apart on x, from -1940 to -1220. The player stands in slot 0 and the
	/// rival in the last slot, which matches the m_PosNum values 0 and 3 set in
	/// ReturnLoadBattleRole.
	/// </summary>
	private Vector3[] m_vBattleRolePos1 = new Vector3[4]{new Vector3(-1940,2400,-1800),    		//战斗站位1
														new Vector3(-1700,2400,-1800),
														new Vector3(-1460,2400,-1800), 
														new Vector3(-1220,2400,-1800),
														};
	/// <summary>
	/// Same four x values as the first row, but at y 3000 instead of 2400.
	/// </summary>
	private Vector3[] m_vBattleRolePos2 = new Vector3[4]{new Vector3(-1940,3000,-1800), 		//战斗站位2
														new Vector3(-1700,3000,-1800),
														new Vector3(-1460,3000,-1800),
														new Vector3(-1220,3000,-1800),
														};
	/// <summary>
	/// Four offsets 200 units apart on x, from -360 to 240, all at y -30.
	/// </summary>
	private Vector3[] m_vHamagePos = new Vector3[4]{new Vector3(-360,-30,0), 					//伤害加血位置属性
													new Vector3(-160,-30,0),
													new Vector3(40,-30,0),
													new Vector3(240,-30,0),
													};	
	
	private GameObject playerMine;															    //我方自己的模型
	private Role play;
	private GameObject[] m_PlayParent;															//桌面我方角色父对象
	private GameObject[] m_PlayPartner_EntryEffect;											    //伙伴出场前的特效
	public PartnerStateControl[] m_PartnerStateControl;
	private GameObject[] m_PlayEffect;														    //伙伴技能特效
	
	private GameObject otherRole;															    //对方模型
	private Role other;
	private GameObject[] m_OtherParent;														    //桌面对方角色父对象
	private GameObject[] m_OtherPartner_EntryEffect;											//对方伙伴出场前的特效
	private GameObject[] m_OtherEffect;														    //伙伴技能特效
	
	private Material[] ShadowMaterial;//这里存储着 0，1我自己和对方的; 从2开始是对应的伙伴的
	private GameObject[] ShadowObj;//这个是存储怪物或则自己，或对方的影子GameObject，伙伴的影子由他爹来构造

	public int m_nRound;                             											//目前回合数
	public int m_nCurRound;                          											//当前回合数
	bool comboFlag = false;                                                                     //是否已经显示了连击  true为显示过了
	int comboCount = 0;                                                                         //记录连击数，如果这个数值比1大的话，不需要播放两次连击图片
	
	/// <summary>
	/// Static, so every instance shares it. Start adds entries only when key 18 is absent, because
	/// Dictionary.Add throws on a duplicate key.
	/// </summary>
	public static Dictionary<int,string> m_Action = new Dictionary<int,string>();							//技能ID对应战士的动作
	Dictionary<int,BattleInfoNode> m_BattleInfo = new Dictionary<int,BattleInfoNode>();	        //伤害数值 
	/// <summary>
	/// Camera sizes handed to SetCameraMoveEffect at battle start. SetBattleCameraSize lowers the
	/// first two to 500 and 400 on some iOS devices.
	/// </summary>
	private int m_MaxSize = 580;
	private int m_MinSize = 480;
	private int m_SupMinSize = 380;
	public RightandLeft m_CurRightandLeft = RightandLeft.left;                                  //当前的相机的位置

	bool BattleEndFlag = false;

	public static Logger log = LoggerFactory.GetInstance().GetLogger( typeof(BattleHandle) );
	public static bool isBattleing = false;																	
	/// <summary>
	/// Number of frame children InitShadow looks up under each of PlayFrame and OtherFrame: frame0
	/// to frame9 at the value 10.
	/// </summary>
	public static int shadowMax = 10;
	
	Vector3[] m_posScenceCameraBattle = new Vector3[]{new Vector3(-1612,2730,-3000),							//其他地方相机的位置
													  new Vector3(-1612,2850,-3000),
													  new Vector3(-1612,3300,-3000),
													  };
	
	GameObject WeatherCamera;
	
	FrameObj frameObj;                                                                         //播放蒙板的脚本
	GameObject Frame;
	Transform playModelRole;
	Transform otherModelRole;
	List<int> playBuff = new List<int>();
	List<int> otherBuff = new List<int>();
	List<GameObject> m_BuffEffect = new List<GameObject>(); 
	
	public GameObject m_gBattleUI;                                                              //攻城战进度条
	public static bool m_bEndBattle = false;
	public static bool m_bStartBattle = false;
	public static bool m_bBattleState = false;
	string m_PlayAduio = string.Empty;
	/// <summary>
	/// The two partner positions mirror each other on x (-2100 and 2100) and share y and z.
	/// </summary>
	Vector3 m_PartnerPos = new Vector3(-2100,4000,-1800);
	Vector3 m_PartnerPosRight = new Vector3(2100,4000,-1800);
	/// <summary>
	/// ReturnLoadBattleUI fills this with the panel's children Label1 to Label5, at indices 0 to 4.
	/// </summary>
	Transform[] m_TransformHamage;
	public BattleComeFormType m_BattleComeFormType = BattleComeFormType.TASK;
	public static bool m_bBattleAgainFalg = false;
	public static int m_bBattleAgainCount = 0;
	public bool partnerAutoFlag = false;
	
	Transform playModelRoleOld;
	bool m_bIsLastBattle = false;
	
	GameObject playTaozhao;
	GameObject otherTaozhao;
	
	float jumpTime;
	bool isBattleWin;
	float m_time;
	bool isRoundStart;
	bool huobanflag;
	float huobantime;
	bool bStopMoveEffect;
	
	public void ClearBattleInfo(){
		m_BattleInfo.Clear();
	}
	
	/// <summary>
	/// SceneRoot/Battle and its four map children must exist when this runs, because FindChild
	/// returning null makes the .gameObject access throw.
	/// </summary>
	void Start () {	 
		GameObject tempobj = GameObject.Find("SceneRoot/Battle");
		for(int i = 0 ; i < 4; i++)
			m_BattleMapList[i] = tempobj.transform.FindChild("BattleScene1_"+i.ToString()).gameObject;
		
		if(!m_Action.ContainsKey(18)){
			m_Action.Add(18,"BSHOW1");
			m_Action.Add(19,"BSHOW2");
			m_Action.Add(20,"ASHOW1");
			m_Action.Add(21,"ASHOW2");		
		}
		m_GameSocket = MainScript.m_GameSocket;
		SetBattleCameraSize();
	}
	
	/// <summary>
	/// Only the iOS branch changes anything; on other platforms the field defaults 580 and 480
	/// stay.
	/// </summary>
	void SetBattleCameraSize(){
		if(ConversionState.IsIOSPlatform()){
			string type = SystemInfo.deviceModel;
			if(type.StartsWith("iPhone"))
			{
				// Compares a single character after the prefix. "iPhone5,2" has '5' at index 6 and
				// gets 500/400, while "iPhone4,1" keeps the defaults. A two-digit model such as
				// "iPhone10,1" has '1' there and also keeps the defaults.
				if(type.Length> 6 && type[6] >='5'){
					m_MaxSize = 500;
					m_MinSize = 400;
				}
			}
			else if(type.StartsWith("iPod"))
			{
				// Same test for iPods, at index 4: "iPod5,1" qualifies.
				if(type.Length> 4 && type[4] >='5'){
					m_MaxSize = 500;
					m_MinSize = 400;
				}	
			}
		}
	}
	/// <summary>
	/// 发送战斗
	/// </summary>
	public void SendBattleRequest(int MonsterID,int taskID){
		// Unlike the three-argument overload below, this one leaves m_bStartBattle and
		// m_BattleComeFormType as they are.
		log.Debug("发送战斗");
		// The count passed to GetByteLenght equals the number of WriteInt calls before EndWrite
		// (two here: monster ID, then task ID). Keep them in step when the payload changes.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2),SocketCommand.REQUEST, Operate_Type.BATTLE_REQUEST);	
		m_GameSocket.m_SendCache.WriteInt(MonsterID);
		m_GameSocket.m_SendCache.WriteInt(taskID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	public void SendBattleRequest(int MonsterID,int taskID,BattleComeFormType type){
		m_bStartBattle = true;     //发送战斗请求的时候，把标的置为true
		// Stored so that later battle handling can tell where the fight came from; CheckBattleType
		// may overwrite it when the battle data is requested again.
		m_BattleComeFormType = type;
		log.Debug("`````````````````````````````战斗的怪物是" +MonsterID);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2),SocketCommand.REQUEST, Operate_Type.BATTLE_REQUEST);	
		m_GameSocket.m_SendCache.WriteInt(MonsterID);
		m_GameSocket.m_SendCache.WriteInt(taskID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();

	}
	/// <summary> 
	///  副本战斗
	/// </summary>
	/// <param name='MonsterID'>
	/// 发送副本战斗请求
	/// </param>
	public void SendRaidBattleRequest(int MonsterID,BattleComeFormType type){
		m_bStartBattle = true;     //发送战斗请求的时候，把标的置为true
		m_BattleComeFormType = type;
		log.Debug("副本    战斗的怪物是" +MonsterID);
		// One int payload, so the length count is 1.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1),SocketCommand.REQUEST, Operate_Type.RAID_BATTLE_REQUEST);	
		m_GameSocket.m_SendCache.WriteInt(MonsterID);		
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	public void SendGuildBossBattleRequest(int MonsterID,BattleComeFormType type){
		m_bStartBattle = true;     //发送战斗请求的时候，把标的置为true
		m_BattleComeFormType = type;
		log.Debug("门派boss    战斗的怪物是" +MonsterID);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1),SocketCommand.REQUEST,Operate_Type.GUILD_BOSS_BATTLE_REQUEST);
		m_GameSocket.m_SendCache.WriteInt(MonsterID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	/// <summary>
	/// 古洞奇遇打怪请求
	/// </summary>
	/// <param name='MonsterID'>
	/// Monster I.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	public void SendHoleBattleRequest (int MonsterID, BattleComeFormType type)
	{
		m_bStartBattle = true;     //发送战斗请求的时候，把标的置为true
		m_BattleComeFormType = type;
		log.Debug("古洞奇遇    战斗的怪物是" + MonsterID);
		// Builds the same one-int message as the raid and guild boss requests, but gives the
		// command and operation as literal numbers.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 36, 7);
		m_GameSocket.m_SendCache.WriteInt (MonsterID);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
	/// <summary>
	/// 伙伴是否自动请求
	/// </summary>
	/// <param name='auto'>
	/// Auto.
	/// </param>
	public void PartnerAuto(int auto){
		log.Warn("发送伙伴自动战斗" + auto);
		// The cast keeps only the low eight bits of auto, so 1 is sent as 1 but 256 would go out
		// as 0. The length call takes (1,0,0) here instead of an int count.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,0,0),SocketCommand.REQUEST,Operate_Type.BATTLE_PARTNER_AUTO);
		m_GameSocket.m_SendCache.WriteByte(((byte)auto));
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	/// <summary>
	/// 再次请求战斗
	/// </summary>
	/// <returns>
	/// The next battle.
	/// </returns>
	public IEnumerator BattleInitAgain(){
		// Polls while the scene is still in its first load. The request goes out on the first
		// check after loading has finished.
		if(!MainScript.GetAnchor.GetComponent<GameSceneHandle>().isFirstLoading){
			SendBattleInitationAgain();
		}else{
			log.Error("还没加载完场景");
			yield return new WaitForSeconds(0.5f);
			// Starts a fresh copy of this coroutine and lets the current one end, so each call
			// keeps a single waiting chain, checked every 0.5 seconds.
			StartCoroutine(BattleInitAgain());
		}
	}
	
	
	
	public void SendBattleInitationAgain(){
		// Refreshes the battle source from the current map before asking the server to resend the
		// battle data.
		CheckBattleType();
		log.Warn("再次获取战斗消息");	
		// The request carries no payload, hence the length count of 0.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),SocketCommand.REQUEST,Operate_Type.BATTLE_INITIATION_AGAIN);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}

	/// <summary>
	/// 战斗的各种区分
	/// </summary>
	public void CheckBattleType(){
		// The checks run in sequence and each match overwrites the last. If both the raid and
		// hunting tests pass, HUNTING wins. If none pass, the field keeps its previous value.
		int mapID = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID;
		if(MainScript.GetAnchor.GetComponent<UIGameWorldBossHandle>().IfInWorldBossMap(mapID)){
			m_BattleComeFormType = BattleComeFormType.WORLDBOSS;
		}
		if(MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().IfInBlackAndWhiteMap(mapID)){
			m_BattleComeFormType = BattleComeFormType.BLACKANDWHITE;
		}
		if(MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().IsRiadMap()){
			m_BattleComeFormType = BattleComeFormType.RAID;
		}
		if(MainScript.GetAnchor.GetComponent<GuildbossHandle>().isInGuild()){
			m_BattleComeFormType = BattleComeFormType.GUILDBOSS;
		}
		if(MainScript.GetAnchor.GetComponent<UIHuntingHandle>().IsHuntingMap()){
			m_BattleComeFormType = BattleComeFormType.HUNTING;
		}
		if(MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap()){
			m_BattleComeFormType = BattleComeFormType.SCHOOL_FIGHT;
		}
		log.Warn("m_BattleComeFormType"+m_BattleComeFormType);
	}

	/// <summary>
	/// 初始化战斗
	/// </summary>
	public void InitBattle(){
		// Each call clears the three battle-message caches, even when one of the guards below
		// returns early.
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ResetPrevPos();
		log.Debug("=============初始化战斗===============");
		MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode.Clear();
		MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.Clear();
		MainScript.m_GameSocket.m_battleMessage.m_BattleEndNode.Clear();
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().DisableMoveEffect();
		// A loaded battle panel means setup has already happened, so only the cache clearing above
		// takes effect.
		if(m_gBattleUI != null){
			log.Debug("战斗初始化已经完成");
			return;
		}
		// The main window is moved aside further down, so setup stops here when it does not exist.
		if(MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow == null){
			log.Error("掉线进入战斗");
			return ;
		}
		
		MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().checkFlag = false;
		
		// These flags are reset here so that a new battle does not inherit end-of-battle state
		// from the previous one.
		m_bBattleState = true;
		m_bStartBattle = true;
		m_bTheLastBattle = false;
		BattleEndFlag = false;
		m_bEndBattle = false;
		playBuff.Clear();
		otherBuff.Clear();
		// Must run first, because it sets m_gBattleUI and the damage label array that the later
		// battle steps read.
		ReturnLoadBattleUI();
		// The main window is parked far off screen rather than destroyed, so it can be moved back
		// after the battle.
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform.localPosition = new Vector3(-10000,0,0);
		ReturnLoadBattleMap();
		InitShadow();
		// The camera is placed at the start position before the zoom coroutine runs, so the zoom
		// from m_MaxSize to m_MinSize over one second always starts from the same spot.
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_SceneCamera.transform.localPosition = m_vStartBattleCameraPos;
		StartCoroutine(SetCameraMoveEffect(m_MaxSize,m_MinSize,1.0f));
		StartCoroutine(BattleStartEffect());
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().PromptPanel_Close_Event();
	}
	float timeflag;
	
	public void InitShadow(){
		//==============我是分割线，这里是蒙板初始化存储============
		frameObj = new FrameObj();
		frameObj.Init();
		// Index order matters: 0 player, 1 rival, 2 player partner, 3 rival partner. playShadow
		// picks the material by casting materialType to this index.
		ShadowMaterial = new Material[4];
		ShadowMaterial[0] = Resources.Load("Battle/playShadow") as Material;
		ShadowMaterial[1] = Resources.Load("Battle/otherShadow") as Material;
		ShadowMaterial[2] = Resources.Load("Battle/playParnterShadow") as Material;
		ShadowMaterial[3] = Resources.Load("Battle/ohterParnterShadow") as Material;
		
		// Instantiates the Frame prefab under SceneRoot. Its PlayFrame and OtherFrame children
		// each need at least shadowMax children named frame0 upward, or the lookups below throw.
		Frame = LoadResources.GetResourceObject("Battle/Frame",GameObject.Find("SceneRoot").transform);
		Transform playFrame = Frame.transform.FindChild("PlayFrame");
		for(int i = 0; i < shadowMax; ++i) {
			frameObj.playerFrame[i]= playFrame.FindChild("frame" + i).gameObject;
		}
		
		Transform ohterFrame = Frame.transform.FindChild("OtherFrame");
		for(int i = 0; i < shadowMax; ++i) {
			frameObj.ohterFrame[i]= ohterFrame.FindChild("frame" + i).gameObject;
		}
		//==============我是分割线，这里是蒙板结束============	
	}
	/// <summary>
	/// 播放影子效果
	/// </summary>
	/// <param name='frams'>
	/// Frams.
	/// </param>
	/// <param name='fatherObj'>
	/// Father object.
	/// </param>
	/// <param name='material'>
	/// Material.
	/// </param>
	public void playShadow(GameObject[] frams,GameObject fatherObj,materialType material){
		// Logs true when the parent has no BattleShadow yet, i.e. when the next branch will add
		// one.
		log.Error("播放影子效果  ： " + !(bool)fatherObj.GetComponent<BattleShadow>());
		// First use on this object adds a BattleShadow and initialises it with the given frames
		// and the material chosen by index.
		if(!fatherObj.GetComponent<BattleShadow>()){
			log.Error("播放影子效果  添加脚本 "+  fatherObj.name);
			BattleShadow shadow = fatherObj.AddComponent<BattleShadow>();
			shadow.InitMaterial(frams,ShadowMaterial[(int)material]);
		}else{
			// On later calls, only partner materials (index 2 and up) are initialised again with
			// the new frames. Player and rival shadows are simply re-enabled with their earlier
			// setup.
			if((int)material >= (int)materialType.playerPartner){
				BattleShadow shadow = fatherObj.GetComponent<BattleShadow>();
				shadow.InitMaterial(frams,ShadowMaterial[(int)material]);
			}
			fatherObj.GetComponent<BattleShadow>().enabled = true;
		}	
	}
	/// <summary>
	/// Disables rather than removes the component, so playShadow can turn it back on without
	/// setting it up again.
	/// </summary>
	public void StopShadow(GameObject fatherObj){
		if(fatherObj.GetComponent<BattleShadow>()){
			fatherObj.GetComponent<BattleShadow>().enabled = false;
		}else{
			log.Error("找不到");
		}
	}
	/// <summary>
	/// Closes the UI again 1.5 seconds after the panel loads, so the map and partners show before
	/// other windows go.
	/// </summary>
	IEnumerator BattleCloseUIHandle(){
		yield return new WaitForSeconds(1.5f);
		//隔1.5秒在关闭界面，来实现先展示地图和伙伴的动态 
		MainScript.CloseUI();
	}
	
	void ReturnLoadBattleUI(){
		// The panel is loaded only once; when it is new, CloseUI also runs at once, before the
		// delayed close.
		if(m_gBattleUI == null){
			m_gBattleUI = LoadResources.GetResourceObject("Windows/BattlePanel",MainScript.GetAnchor.transform);
			MainScript.CloseUI();
		}
		StartCoroutine(BattleCloseUIHandle());
		
		if(MainScript.GetAnchor.GetComponent<UIOnline>().m_OnlineWindow!=null){
			log.Debug("挂机界面还在");
			MainScript.GetAnchor.GetComponent<UIOnline>().CloseOnlineWindow();
		}
		if(MainScript.GetAnchor.GetComponent<UIGameMoveHandle>().m_SkillPromptPanel!=null){
			MainScript.GetAnchor.GetComponent<UIGameMoveHandle>().SkillPrompt_Close();
		}
		//获取所有的伤害Label 对象
		m_TransformHamage = new Transform[5];
		// Loop from 1 to 5 maps the names Label1 to Label5 onto indices 0 to 4.
		for(int i= 1;i <= 5;++i){
			m_TransformHamage[i - 1] = m_gBattleUI.transform.FindChild("Label"+ i);
		}
	}
	/// <summary>
	/// 战斗的界面显示
	/// </summary>
	/// <param name="weatherId">
	/// A <see cref="System.Int32"/>
	/// </param>
	private void BealtWeatherHandle(int weatherId)
	{
		// The weather camera is created lazily under the scene root and then kept in the field for
		// reuse.
		GameObject sceneRoot = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SceneRoot;
		if(null == WeatherCamera && null != sceneRoot)
		{
			WeatherCamera = LoadResources.GetResourceObject("scene/WaterCamera",sceneRoot.transform);	
		}
		Transform snow = WeatherCamera.transform.FindChild("Snow");
		Transform rain = WeatherCamera.transform.FindChild("Rain");
		// 0 hides both effects, 1 shows snow only and 2 shows rain only. Any other ID leaves both
		// as they were.
		switch(weatherId)
		{
		case 0:
			snow.active = false;
			rain.active = false;
			break;
		case 1:
			snow.active = true;
			rain.active = false;
			break;
		case 2:
			snow.active = false;
			rain.active = true;
			break;
		default:
			break;
		}
	}

	void ReturnLoadBattleMap(){
		log.Debug("加载 战斗地图");
		// Two lookups: the player's scene gives its big-map ID, and that big map's entry gives the
		// resource ID used for textures and music.
		int SceneID = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().play.m_nsceneID;				            //根据玩家地图获得当前地图信息
		int sceneBigMap = MainScript.GetDataBase.scene[SceneID].m_nBid;									            //地图的大图ID号
		int resourceID = MainScript.GetDataBase.scene[sceneBigMap].m_nresourceid;										//地图资源ID
		// Quad i gets texture i+1; with resource ID 12, quad 0 loads "Map/12_1" and quad 3 loads
		// "Map/12_4".
		for(int i= 0;i<4;++i){
			Texture tx = LoadResources.GetResourceTexture2D("Map/"+resourceID+"_"+(i+1));
			m_BattleMapList[i].renderer.material.mainTexture = tx;
		}
		// The music plays looped, taken from the big map's entry.
		if(MainScript.GetDataBase.scene.ContainsKey(sceneBigMap)){
			string musicFile = MainScript.GetDataBase.scene[sceneBigMap].m_strMusic;									//音乐文件名称
			MainScript.GetAnchor.GetComponent<MusicManager>().Play(musicFile,true);
		}
		IntoBattle_ClearScencInfo();
	}
	
	/// <summary>
    ///	体术初始化战斗人物场景
	/// </summary>
	void TiantiRoleInit()
	{
		// Builds a fresh player model for this mode instead of reusing the world model.
		BattleRequestNode bt = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
		RoleInfoNode mainRole = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode;
		// The model path comes from the job: job 2 gives "Model/role2001".
		string model1Name = "Model/role"+bt.m_sJob+"001";
		playerMine = LoadResources.GetResourceObject(model1Name,GameObject.Find("SceneRoot").transform,m_vBattleRolePos1[0],new Vector3(300,300,300));
		LoadWeapon(bt.m_sJob,bt.m_nWeapon,playerMine);                                  //加载武器模型
		// SetRoleShadow's return value replaces playerMine, and the later lookups for the Role
		// child and MActionPlayer go through that returned object.
		playerMine = SetRoleShadow(playerMine,0,false,true);							//增加影子
		
		playModelRole = playerMine.transform.FindChild("Role").GetComponentInChildren<SkinnedMeshRenderer>().transform;
		playerMine.transform.localScale = new Vector3(1,1,1);
		MotionCurve(playerMine,MotionCurveActionType.Role);
		play = playerMine.AddComponent<Role>();                                         						//添加脚本
		
		play.m_Animation =  playerMine.transform.FindChild("Role").GetComponent<Animation>();						//添加骨骼动画
		playerMine.transform.localEulerAngles = Vector3.zero;                                                       //设置玩家模型的朝向，由于模型在调用时已设置了一定的旋转值，在这里应该重置		
		// Target and start position both become the spawn slot, m_vBattleRolePos1[0].
		playerMine.GetComponent<MActionPlayer>().targetPosition = playerMine.transform.localPosition;				//设置目标位置
		playerMine.GetComponent<MActionPlayer>().m_vworldpos 	= playerMine.transform.localPosition;				//设置起始站位
		playerMine.GetComponent<Role>().m_Animation.transform.localEulerAngles = new Vector3(0,90.0f,0);            //设置朝向

		play.m_type = RoleType.PLAY;                                                                                //设置一个PLAY属性，方便战斗处理
		play.m_nID = mainRole.nRoleID;                                                                              //将玩家的ID传给脚本
		play.m_sName = mainRole.sRoleName;                                                                          //将玩家的名字传给脚本
		play.m_nJob = bt.m_sJob;
		play.Play("WAIT",WrapMode.Loop);
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SetPlayRoleTitle(0,play);
		// PosNum 0 matches slot 0 of m_vBattleRolePos1.
		play.m_PlayerBattleInfo.m_Layer = 1;
		play.m_PlayerBattleInfo.m_PosNum = 0;
		play.m_PlayerBattleInfo.m_MaxHp = bt.m_nMaxHp;
		play.m_PlayerBattleInfo.m_CurHp = bt.m_nHp;
		// Both MP values come from m_nMp, so the MP bar starts full.
		play.m_PlayerBattleInfo.m_MaxMp = bt.m_nMp;
		play.m_PlayerBattleInfo.m_CurMp = bt.m_nMp;
		play.PlayAnination = true;																					//默认开始循环播放;		
		play.m_Animation.cullingType = AnimationCullingType.AlwaysAnimate;                                          //设置动画裁减
	}
	
	/// <summary>
    ///	重新加载战斗人物场景
	/// </summary>
	IEnumerator ReturnLoadBattleRole()
	{
		// Runs as a coroutine so it can wait for training setup before handing off to BattleStep.
		BattleRequestNode bt = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
		// A rival ID of 0 ends the coroutine here, and none of the models below are built.
		if(bt.m_nRivalID == 0)
		{
			log.Error("挑战失败");
			yield break;
		}
		// Same object as bt above, read again under another name.
		BattleRequestNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
	/**   创建我方战斗排序   **/
		if(!Tianti_UITiantiHandle.instance.isTianti && !Tianti_UITiantiHandle.instance.isTiantiBattle)
		{//非体术模式
			// Outside this mode, the world's existing player model and Role are reused and moved
			// into battle slot 0.
			playerMine = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
			playModelRole = playerMine.transform.FindChild("Role").GetComponentInChildren<SkinnedMeshRenderer>().transform;
			MotionCurve(playerMine,MotionCurveActionType.Role);
			play = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().play;
			play.Play("WAIT",WrapMode.Loop);
			playerMine.transform.localPosition = m_vBattleRolePos1[0];
			playerMine.GetComponent<MActionPlayer>().targetPosition = playerMine.transform.localPosition;				//设置目标位置
			playerMine.GetComponent<MActionPlayer>().m_vworldpos = playerMine.transform.localPosition;				//设置目标位置
			playerMine.transform.localEulerAngles = Vector3.zero;                                               		//设置朝向
			playerMine.GetComponent<Role>().m_Animation.transform.localEulerAngles = new Vector3(0,90.0f,0);    		//设置朝向
			// Scaling is reset on the reused model: 1.2 on the root and 250 on the Role child.
			playerMine.transform.localScale = new Vector3(1.2f,1.2f,1.2f);			                            		//设置人物
			playerMine.transform.FindChild("Role").localScale = new Vector3(250,250,250);
			playerMine.transform.FindChild("shadow(Clone)/shadow").localRotation = Quaternion.Euler(0,0,0);
			// The school name under the shadow is hidden for the fight.
			playerMine.transform.FindChild("shadow(Clone)/schoolName").active = false;
			play.m_PlayerBattleInfo.m_Layer = 1;
			play.m_PlayerBattleInfo.m_PosNum = 0;
			play.m_PlayerBattleInfo.m_MaxHp = node.m_nMaxHp;
			play.m_PlayerBattleInfo.m_CurHp = node.m_nHp;
			play.m_PlayerBattleInfo.m_MaxMp = node.m_nMp;
			play.m_PlayerBattleInfo.m_CurMp = node.m_nMp;
			play.PlayAnination = true;																					//默认开始循环播放;		
			play.m_Animation.cullingType = AnimationCullingType.AlwaysAnimate;                                          //设置动画裁减
		}else
		{//体术模式
			TiantiRoleInit();			
		}
	/**   创建对面战斗排序   **/		
		if(node.m_sRivalType == 1){                                                                                  //怪物
			//对方是怪物,根据对方的资源创建模型
			BaseMonsterTemplate baseMonster = MainScript.GetDataBase.monster[node.m_nRivalID];
			// Negative x and z scale mirror the monster to face the player. Bosses use 380 instead
			// of 300: m_nBoss 3 gives (-380,380,-380) and the boss flag for SetRoleShadow.
			Vector3 scale = new Vector3(-300,300,-300);
			bool ifBoss = false;
			if(baseMonster.m_nBoss >= 3)
			{
				ifBoss = true;
				scale = new Vector3(-380,380,-380);
			}
			
			// Spawned in the last slot, m_vBattleRolePos1[3], which matches PosNum 3 below.
			otherRole = LoadResources.GetResourceObject("Model/"+baseMonster.m_strModel,
			                                            GameObject.Find("SceneRoot").transform,
			                                            m_vBattleRolePos1[m_vBattleRolePos1.Length-1],
			                                            scale,new Vector3(0,90.0f,0));
			otherRole = SetRoleShadow(otherRole,node.m_nRivalID,ifBoss,false);						//增加影子
			otherModelRole = otherRole.transform.FindChild("Role").GetComponentInChildren<SkinnedMeshRenderer>().transform;
			MotionCurve(otherRole,MotionCurveActionType.Monster);
			other = otherRole.AddComponent<Role>();				
			other.m_Animation =   otherRole.transform.FindChild("Role").GetComponent<Animation>();				//添加骨骼动画
			
			other.m_type = RoleType.MONSTER;
			other.m_sName = MainScript.GetDataBase.monster[node.m_nRivalID].m_strName; 		//将怪物的名字传给脚本
			other.Play("WAIT",WrapMode.Loop);
			other.m_PlayerBattleInfo.m_Layer = 1;
			other.m_PlayerBattleInfo.m_PosNum = 3;
			other.m_PlayerBattleInfo.m_MaxHp = node.m_nRivalMaxHp;
			other.m_PlayerBattleInfo.m_CurHp = node.m_nRivalHp;
			other.m_PlayerBattleInfo.m_MaxMp = node.m_nRivalMp;
			other.m_PlayerBattleInfo.m_CurMp = node.m_nRivalMp;
			other.PlayAnination = true;																					//默认开始循环播放;
			otherRole.GetComponent<MActionPlayer>().targetPosition = otherRole.transform.localPosition;				//设置目标位置
			otherRole.GetComponent<MActionPlayer>().m_vworldpos = otherRole.transform.localPosition;				//设置目标位置
		}else if(node.m_sRivalType == 2){
			//player 类型与自己一致
			//根据对方的资源创建模型			
			int clothID = node.m_nRivalClothId;
			
			string clothModel = "Model/role"+ node.m_sRivalJob+"001";
			// The rival's clothing model is used only when its ID exists in the clothes table and
			// neither mode flag is set. Otherwise the job's default model "Model/role{job}001" is
			// kept.
			if(MainScript.GetDataBase.clothes.ContainsKey(clothID) && !Tianti_UITiantiHandle.instance.isTianti && !Tianti_UITiantiHandle.instance.isTiantiBattle)
				clothModel = "Model/"+MainScript.GetDataBase.clothes[clothID].m_model;
			otherRole = LoadResources.GetResourceObject(clothModel,GameObject.Find("SceneRoot").transform,m_vBattleRolePos1[m_vBattleRolePos1.Length-1],new Vector3(-300,300,-300),new Vector3(0,90.0f,0));
			LoadWeapon(node.m_sRivalJob,node.m_nRivalWeapon,otherRole);                                     //加载武器模型
			otherRole = SetRoleShadow(otherRole,0,false,true);							//增加影子
			otherModelRole = otherRole.transform.FindChild("Role").GetComponentInChildren<SkinnedMeshRenderer>().transform;;
			// The x scale of -1 is set after SetRoleShadow, on the object it returned, so a rival
			// player faces the player.
			otherRole.transform.localScale = new Vector3(-1,1,1);
			MotionCurve(otherRole,MotionCurveActionType.Role);
			other = otherRole.AddComponent<Role>();			
			other.m_Animation =   otherRole.transform.FindChild("Role").GetComponent<Animation>();				//添加骨骼动画
			other.m_type = RoleType.OTHERPLAY;																		//设置一个OTHERPLAY属性，方便战斗处理
			other.m_nID = node.m_nRivalID;                                                                          //将玩家的ID传给脚本
			other.m_sName = node.m_RivalName; 	                                                 					//将玩家的名字传给脚本
			other.m_nJob = node.m_sRivalJob;
			other.Play("WAIT",WrapMode.Loop);
			// Outside this mode the rival shows its real title; inside it, title 0 is used, the
			// same as for the player in TiantiRoleInit.
			if(!Tianti_UITiantiHandle.instance.isTianti && !Tianti_UITiantiHandle.instance.isTiantiBattle){
				MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SetPlayRoleTitle(node.m_nRivalTitle,other);
			}else{
				MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SetPlayRoleTitle(0,other);
			}
			other.m_PlayerBattleInfo.m_Layer = 1;
			other.m_PlayerBattleInfo.m_PosNum = 3;
			other.m_PlayerBattleInfo.m_MaxHp = node.m_nRivalMaxHp;
			other.m_PlayerBattleInfo.m_CurHp = node.m_nRivalHp;
			other.m_PlayerBattleInfo.m_MaxMp = node.m_nRivalMp;
			other.m_PlayerBattleInfo.m_CurMp = node.m_nRivalMp;
			otherRole.GetComponent<MActionPlayer>().targetPosition = otherRole.transform.localPosition;				//设置目标位置
			otherRole.GetComponent<MActionPlayer>().m_vworldpos = otherRole.transform.localPosition;				//设置目标位置
		}
		other.m_Animation.cullingType = AnimationCullingType.AlwaysAnimate;                                                              //设置动画裁减		
		if(m_gBattleUI != null){
			// Each bar value is current divided by maximum as a float; 750 of 1000 HP gives 0.75.
			// A zero maximum gives NaN or infinity, not an exception.
			m_gBattleUI.GetComponent<UIBattleHandle>().MpHpChange(((float)play.m_PlayerBattleInfo.m_CurHp)/(float)play.m_PlayerBattleInfo.m_MaxHp,
                                                                  ((float)play.m_PlayerBattleInfo.m_CurMp)/(float)play.m_PlayerBattleInfo.m_MaxMp,
			                                                      ((float)other.m_PlayerBattleInfo.m_CurHp)/(float)other.m_PlayerBattleInfo.m_MaxHp,
			                                                      ((float)other.m_PlayerBattleInfo.m_CurMp)/(float)other.m_PlayerBattleInfo.m_MaxMp,0,0,true);
		}	
		HideHorse(playerMine);	
		// The player's horse is hidden first; partners are created and the intro shown only after
		// both main models exist.
		CreateParenter(node);	
		CreateEffect();															
		BeginShow(node);
		// In training, the novice guide at step 5 is added once, only when it has not been shown
		// and no guide component exists yet.
		if(BattleTrain.bTrainBattle2){
			bool isShowGuide = MainScript.GetAnchor.GetComponent<BattleTrain>().m_bShowGuide;
			if(!isShowGuide && MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>() == null){	
				MainScript.GetAnchor.GetComponent<BattleTrain>().m_bShowGuide = true;
				UIGameNoviceGuide noviceGuide = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
				noviceGuide.InitGuideNode(5);
			}	
			// Checks once per frame and waits until the training queue holds an entry, so
			// BattleStep does not start before training data is ready.
			while(MainScript.GetAnchor.GetComponent<BattleTrain>().m_startQuene.Count == 0){
				yield return null;
			}
		}
		
		// BattleStep runs as its own coroutine with the same request node, and this coroutine ends
		// here.
		StartCoroutine(BattleStep(node));
	}
}
