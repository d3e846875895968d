/*
 * Keeps the scene's actors in step with the game server: it builds and moves the local player's
 * model, other players, NPCs, monsters and treasure boxes, and turns mouse clicks into pathfinding
 * moves. Server packets come in through ReceiveData, which dispatches on the sub command to
 * handlers. These load prefabs through LoadResources and wrap each one in a parent made by
 * SetRoleShadow, which holds the model as child "Role" and a "shadow(Clone)" label group. Each
 * wrapper gets a Role component and is recorded in m_otherList, m_NPCList, m_BoxList or the
 * socket's scene monster list. Start must run first, since it finds the cameras and scene root and
 * takes the socket from MainScript. Movement goes through FunFindingPath, which gets A* waypoints,
 * stores them on the Role and, for the local player, reports the move; a scene switch tears
 * everything down through ClearScenceNpcPlayer before a new scene load is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Lib.Log;
/// <summary>
/// The component is reached through MainScript.GetAnchor.GetComponent, as this class itself does in
/// ReturnGetRoleInfo and ReceiveData.
/// </summary>
public class GameRoleInfoHandle : MonoBehaviour
{
	public string m_urPlayState = "WAIT";
	/// <summary>
	/// Job table filled by InitPlayInfo, where index 0 to 3 holds jobs 1 to 4; LoadPlayer only
	/// compares its Length with the profession.
	/// </summary>
	public Player[] m_RoleInfo;

	/// <summary>
	/// Both cameras are looked up in Start; the UI camera is used first for click raycasts and the
	/// scene camera for world clicks.
	/// </summary>
	public Camera m_SceneCamera;
	public Camera m_UICamera;
	public GameObject PlayerMine;
	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(GameRoleInfoHandle));
	/// <summary>
	/// Role component on the local player's wrapper; null until LoadPlayer has built PlayerMine,
	/// and many handlers return early while it is null.
	/// </summary>
	public Role play;
	/// <summary>
	/// Last horse id passed to SetRoleHorse for any role, not only the local player.
	/// </summary>
	public int currentHorseId;//当前坐骑ID
	/// <summary>
	/// Horse id last applied per wrapper object; a missing key reads as 0 through TryGetValue,
	/// which SetRoleHorse treats as no horse.
	/// </summary>
	private Dictionary<GameObject, int> m_horseIds = new Dictionary<GameObject, int>();
	/// <summary>
	/// Maps a monster's unique scene id to its template id, filled in LoadMonsterByID, so a click
	/// on a monster, whose Role.id is the unique id, can still find its template.
	/// </summary>
	private Dictionary<int, int> m_monsterTemplateIds = new Dictionary<int, int>();
	public Transform m_transfrom;
	/// <summary>
	/// World point of the last ground click with z set to the player's plane; the click effect is
	/// shown here.
	/// </summary>
	public Vector3 m_target = Vector3.zero;
	/// <summary>
	/// While true, FunFindingPath hides the click effect instead of showing it; ground clicks and
	/// the UI move panel set it back to false.
	/// </summary>
	public bool m_bTaskRoute = false;
	public bool battleChangeScene = false;
	public bool battleLocateFlag = false; //是否进行战斗人物定位标志
	/// <summary>
	/// Position from a locate packet received during battle; LocateMe clears battleLocateFlag when
	/// a teleport is applied.
	/// </summary>
	public Vector3 battleLocatePos = Vector3.zero;

	/// <summary>
	/// Treasure boxes; each object is named "&lt;templateId&gt;-&lt;boxID&gt;" so GetBoxID can
	/// recover the box id from the name.
	/// </summary>
	public List<Role> m_BoxList = new List<Role> ();
	public List<Role> m_NPCList = new List<Role> ();
	/// <summary>
	/// Server info of other players in load order; SetOtherPlayName and SetOtherPlayModel walk it
	/// and look each id up in m_otherList, skipping ids that RemoveRole has already dropped.
	/// </summary>
	public List<PlayerInfoNode> m_otherRoleList = new List<PlayerInfoNode>();
	/// <summary>
	/// Other players' Role by player id; this key set is what keeps duplicate models from being
	/// created.
	/// </summary>
	public Dictionary<int, Role> m_otherList = new Dictionary<int, Role>();

	/// <summary>
	/// Default local scale for player models, NPCs and non-boss monsters.
	/// </summary>
	Vector3 m_vModelScal = new Vector3(220,220,220);
	/// <summary>
	/// Z plane for player models; NPC and monster z comes from their templates.
	/// </summary>
	float m_fPosZ = -2000;
	/// <summary>
	/// LoadOtherPlayer takes at most this many players from one packet; CreateRole returns once
	/// more than this many are tracked.
	/// </summary>
	private const int MaxPlayCount = 25;//收索其他玩家最大数

	public GameSocket m_GameSocket;

	/// <summary>
	/// Bone paths of the weapon mounts, weapon2 under the left hand and weapon1 under the right;
	/// job 4 uses both, other jobs only weapon1.
	/// </summary>
	public static string m_weapon2Path = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/WeaponCube02";
	public static string m_weapon1Path= "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/WeaponCube01";

	/// <summary>
	/// True until the first ReturnGetRoleInfo after Start, which then only requests bag, equipment
	/// and scene data.
	/// </summary>
	public static bool s_bIsLogin = true;
	
	/// <summary>
	/// Static, so the ground-click effect is created once by the first Start and shared;
	/// ClearScenceNpcPlayer only deactivates it.
	/// </summary>
	public static GameObject m_moveEffect = null;



	/// <summary>
	/// Fills the four-entry job table with model path and head icon for jobs 1 to 4.
	/// </summary>
	void InitPlayInfo()
	{
		m_RoleInfo = new Player[4];
		m_RoleInfo[0] = new Player();
		m_RoleInfo[0].m_nJob = 1;
		m_RoleInfo[0].m_Icon = "head1001";
		m_RoleInfo[0].m_sPath = "Model/role1001";

		m_RoleInfo[1] = new Player();
		m_RoleInfo[1].m_nJob = 2;
		m_RoleInfo[1].m_Icon = "head2001";
		m_RoleInfo[1].m_sPath = "Model/role2001";

		m_RoleInfo[2] = new Player();
		m_RoleInfo[2].m_nJob = 3;
		m_RoleInfo[2].m_Icon = "head3001";
		m_RoleInfo[2].m_sPath = "Model/role3001";

		m_RoleInfo[3] = new Player();
		m_RoleInfo[3].m_nJob = 4;
		m_RoleInfo[3].m_Icon = "head4001";
		m_RoleInfo[3].m_sPath = "Model/role4001";
	}
	
	/// <summary>
	/// Needs "SceneRoot", "SceneRoot/SceneCamera" and "System/UICamera" in the scene;
	/// GameObject.Find returns null for a missing one and the component lookups then throw
	/// NullReferenceException.
	/// </summary>
	void Start()
	{
		m_transfrom = GameObject.Find ("SceneRoot").transform;

		m_SceneCamera = GameObject.Find("SceneRoot/SceneCamera").GetComponent<Camera>();
		m_UICamera = GameObject.Find("System/UICamera").GetComponent<Camera>();
		
		InitPlayInfo ();
		m_GameSocket = MainScript.m_GameSocket;
		// Reset on each Start so the next role info reply takes the login branch of
		// ReturnGetRoleInfo.
		s_bIsLogin = true;
		
		if (m_moveEffect == null)
		{
			// Placed far off at x -10000 and hidden until a ground click moves and shows it.
			m_moveEffect = LoadResources.GetResourceObject("Effects/effect_30007",GameObject.Find ("SceneRoot").transform,new Vector3(-10000,0,0),Vector3.one,new Vector3(330,0,0));
			m_moveEffect.name = "mouseEffect";
			m_moveEffect.SetActive(false);
		}


	}

	public void ResetSceneCamera()
	{
		m_SceneCamera.orthographicSize = ConversionState.SCENE_CAMERA_SIZE;	
	}

	#region 角色信息
	//请求角色信息
	public void SendGetRoleInfo()
	{
		// Request with main command 13, sub command 1 and no payload; BeginWrite, EndWrite and
		// Send are called in this order on the shared send cache, as in the other senders here.
		log.Debug ("请求玩家信息");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0),
		                                     13, 1 );
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}

	/// <summary>
	/// Two modes picked by s_bIsLogin: the first call after Start only fires the bag, strengthen
	/// and scene-load requests and clears the flag. Later calls push the cached role info into the
	/// main interface, the property panel, the weapon, the name label, the title and the horse.
	/// </summary>
	public void ReturnGetRoleInfo()
	{
		if(s_bIsLogin)
		{
			MainScript.GetAnchor.GetComponent<UIGameBagHandle>().SendGetBagInfo(); //及时更新装备
			MainScript.GetAnchor.GetComponent<UIGameStrengthenHandle>().SendEquipInitMessage(); //打开强化界面就更新装备面板
			MainScript.GetAnchor.GetComponent<GameSceneHandle>().SendLoadScene();
			
			s_bIsLogin = false;
			return;
		}

		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		log.Debug("更新人物信息  name ： "+ roleInfoNode.sRoleName);
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().UpdateRoleInfo();
		//如果是主角自己，则更新人物属性面板
		if (MainScript.GetAnchor.GetComponent<RolePropertyHandle>().isMyself)
		{
			MainScript.GetAnchor.GetComponent<RolePropertyHandle>().PropertyValue(roleInfoNode);
		}

		// The weapon is rebuilt only when RoleMessage.s_bWeaponChange was raised; the flag is
		// cleared first, so one change rebuilds once.
		if(RoleMessage.s_bWeaponChange)
		{
			RoleMessage.s_bWeaponChange = false;
			if(MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().play != null)
			{
				int job = roleInfoNode.sProfession;
				int weaponId = roleInfoNode.nWeaponID;
				GameObject player = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().play.gameObject;
				// LoadNewWeapon gets the "Role" model child, because the bones in m_weapon1Path
				// sit under the model, not under the wrapper.
				GameObject role = player.transform.FindChild("Role").gameObject;
				MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().LoadNewWeapon(role,job,weaponId);
			}
		}

		if (PlayerMine == null)
		{
			return;
		}
		
		Role temRole = PlayerMine.GetComponent<Role>();
		// NGUI colour markup: the bracketed hex opens a colour and [-] closes it.
		temRole.m_sName = "[00dfff]" + roleInfoNode.sRoleName + "[-]";
		PlayerMine.transform.transform.FindChild("shadow(Clone)/name").GetComponent<UILabel>().text = temRole.m_sName;

		SetMyTitle();

		// 战斗期间不能播放骑马移动动作
		if(BattleHandle.m_bBattleState)
			return;
		// Reached only outside battle, so the horse refresh and submitExtendData are skipped while
		// fighting.
		int horseId = roleInfoNode.HorseId;
		log.Warn("刷新主角自己信息  判断是否有坐骑（0表示没有坐骑）  :  "+ horseId);
		// SetRoleHorse plays clips through role.m_Animation, so it is refreshed from the current
		// model first.
		temRole.m_Animation = PlayerMine.transform.FindChild("Role").GetComponent<Animation>();
		SetRoleHorse(PlayerMine,temRole,horseId,roleInfoNode.SpeedAdd);
		
		submitExtendData();
	}
	
	private void submitExtendData(){
	}

	/// <summary>
	/// Linear search of the login server list for GameLoginHandle.m_serverID; returns string.Empty
	/// when nothing matches.
	/// </summary>
	private string getServerName()
	{
		List<CGameServers.CGameServerList> list = MainScript.GetAnchor.GetComponent<GameLoginHandle>().serverList;
		for(int i=0;i<list.Count;i++){
			if(list[i].m_nGameServerNumber==GameLoginHandle.m_serverID){
				log.Debug("根据服务器ID获取的m_sGameServerName:"+list[i].m_sGameServerName);
				return list[i].m_sGameServerName;
			}
		}
		log.Debug("找不到对应的服务器名称");
		return string.Empty;
	}
	//人物骑马
	//horseId  //0 不骑
	public void SetRoleHorse(GameObject obj, Role role, int horseId,int speed){
		// Mounts obj on horseId, or dismounts it for 0. The previous id for obj comes from
		// m_horseIds, so a refresh with the same id keeps the existing horse model and only
		// replays the ride clips.
		int lastHorseId;
		m_horseIds.TryGetValue(obj, out lastHorseId);
		// Object.Destroy is deferred to the end of the frame, so the old "horse" child can still
		// be found below; the id comparison at the load step is what forces a new model.
		if (obj.transform.FindChild("horse") != null&&lastHorseId!=horseId)
		{
			log.Error("先删除坐骑模型");
			Destroy(obj.transform.FindChild("horse").gameObject);
		}

		if (horseId != 0)//骑马
		{
			// Ride speed = (speed × 0.01 + 1) × 300, truncated to int; speed 20 gives 1.2 × 300 =
			// 360, speed 0 gives the walking 300.
			role.m_nSpeed =  (int)((speed*0.01 + 1) * 300);
			//骑乘移动速度
			//成长A * 0.01 + 1 × 角色基础移动速度

			int resourceId = MainScript.GetDataBase.horse[horseId].m_nResource;
			int skinId = MainScript.GetDataBase.horse[horseId].m_nSkin;
			GameObject horse;
            // A new model loads when the id changed or no horse exists; it copies the rider's
            // rotation so both face the same way and takes its texture from the skin id.
            if (lastHorseId != horseId || obj.transform.FindChild("horse") == null)
            {
                horse = LoadResources.GetResourceObject("Model/Horse/horse" + resourceId, obj.transform, new Vector3(0, 0, 0),m_vModelScal ); 
                horse.transform.localRotation = obj.transform.FindChild("Role").localRotation;
                horse.name = "horse";
                horse.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = Resources.Load("Model/Horse/HorseSkin/" + skinId) as Texture;
                horse.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.shader = Shader.Find("Custom/DoubleFace");
            }
            else
            {
                horse = obj.transform.FindChild("horse").gameObject;
            }

            
			string	animName = string.Empty;
			// Standing states RIDE1, WAIT and DEAD give the idle ride clip RIDE1; any other state,
			// such as MOVE1, gives RIDE2, looped on both horse and rider.
			if (role.m_sCurState == "RIDE1" || role.m_sCurState == "WAIT" ||role.m_sCurState == "DEAD" )
			{
				animName = "RIDE1";
			}
			else
			{
				animName = "RIDE2";
			}
			
			Animation horseAnimation = horse.GetComponent<Animation>();
			horseAnimation.Play(animName);
			horseAnimation[animName].wrapMode = WrapMode.Loop;
			
			role.Play(animName, WrapMode.Loop);
			
			// Mounted, the label group rises by 40 while the shadow sprite drops by 40 and widens
			// to 340×220×340; the dismount branch puts back 0 offsets and the 170×110×170 shadow.
			obj.transform.FindChild("shadow(Clone)").localPosition = new Vector3(0, 40,0);
			obj.transform.FindChild("shadow(Clone)/shadow").localPosition = new Vector3(0,-40,0);
			obj.transform.FindChild("shadow(Clone)/shadow").localScale = new Vector3(340, 220, 340);
			obj.transform.FindChild("shadow(Clone)/Online").localPosition = new Vector3(0, -80, -100);

			// Reapplies the stored show setting to all tracked other players, so a horse just
			// loaded on another player is hidden while the setting is off.
			SetOtherPlayModel(isShowHorse);
		}
		else
		{
			// Walking speed 300 is the base of the ride formula above.
			role.m_nSpeed =  300;
			// 没有坐骑，收到此协议就是下马的意思
			log.Debug("没有坐骑，收到此协议就是下马的意思");
			// Standing (RIDE1 or WAIT) becomes WAIT; any other state, including MOVE1 and DEAD,
			// plays MOVE1.
			string animName = string.Empty;
			if (role.m_sCurState == "RIDE1"  || role.m_sCurState == "WAIT")
			{
				animName = "WAIT";
			}
			else
			{
				animName = "MOVE1";
			}
			role.Play(animName, WrapMode.Loop);
			obj.transform.FindChild("shadow(Clone)").localPosition = new Vector3(0, 0, 0);
			obj.transform.FindChild("shadow(Clone)/shadow").localPosition = new Vector3(0,0,0);
			obj.transform.FindChild("shadow(Clone)/shadow").localScale = new Vector3(170, 110, 170);
			obj.transform.FindChild("shadow(Clone)/Online").localPosition = new Vector3(0, 0, 0);
		}
		// currentHorseId is one field shared by every role passed to this method. The comparisons
		// above use the id last applied to this object.
		currentHorseId = horseId;
		m_horseIds[obj] = horseId;
	}
	#endregion
	#region 加载场景内玩家
	/// <summary>
	/// Coroutine that builds the local player once: while PlayerMine is null it loads the model for
	/// the worn clothes, attaches weapons, wraps it and adds the Role, title, name, school text and
	/// horse. Whenever the job check passes and battle does not stop it, it then places PlayerMine
	/// at the cached position and sets the scene id.
	/// </summary>
	public IEnumerator LoadPlayer ()//加载自己
	{
		log.Debug("加载主角玩家");
		RoleInfoNode node = m_GameSocket.m_roleMessage.m_roleInfoNode;
		
		// m_RoleInfo has 4 entries, so profession 3 passes this check and 5 skips the whole load.
		if (m_RoleInfo.Length >= node.sProfession)
		{
			string	modelStr = string.Empty;
			
			if (PlayerMine == null)
			{
                // Model name from the clothes table for a known cloth id, else
                // "role<profession>001"; profession 2 without clothes loads "Model/role2001".
                if (node.nClothID != 0)
                {
                    if (MainScript.GetDataBase.clothes.ContainsKey(node.nClothID))
                    {
                        modelStr = MainScript.GetDataBase.clothes[node.nClothID].m_model;
                    }
                    else
                    {
                        log.Error("找不到该时装");
                        modelStr = "role" + node.sProfession + "001";
                    }
                }
                else
                {
                    modelStr = "role" + node.sProfession + "001";
                }

				PlayerMine = LoadResources.GetResourceObject("Model/" + modelStr,m_transfrom  , 
				                                             new Vector3(node.sPosX, node.sPosY, m_fPosZ),
				                                             m_vModelScal,new Vector3(330,0,0));
				if(PlayerMine==null){
					log.Debug("PlayerMine is null:");
					yield break;
				}
				// Weapons are attached before SetRoleShadow, while PlayerMine is still the bare
				// model whose bones m_weapon1Path names.
				LoadWeapon(node.sProfession,node.nWeaponID,PlayerMine);
				// SetRoleShadow returns the new wrapper, so PlayerMine is reassigned to it and the
				// model becomes its child "Role".
				PlayerMine = SetRoleShadow(PlayerMine,false);
			
				//增加角色表现脚本
				play = PlayerMine.AddComponent<Role>();
				//拥有的称号信息最好放到主角身上
				SetPlayRoleTitle(node.nTitleID,play);

				play.transform.FindChild("Role").localRotation =  Quaternion.Euler(new Vector3(0, 180,0)); //主角色面向左下方

				play.m_sName = "[00dfff]" + node.sRoleName + "[-]";
				// School text needs a non-empty school, school level 4 or more and isShowSchool
				// not 0 for the local player; other players only need a school name.
				if(string.IsNullOrEmpty(node.schoolName)||node.schoolLv<4||node.isShowSchool==0){
					play.m_schoolName = string.Empty;
				}else{
					if(string.IsNullOrEmpty(node.positionName)){
						//没有职位
						play.m_schoolName = getSchoolColorByLv(node.schoolPosition) +"["+node.schoolName+"][-]";
					}else{
						// Position 1, school "A" and position name "B" give "[ffe600][A·B][-]".
						play.m_schoolName =string.Format("{0}[{1}·{2}][-]",getSchoolColorByLv(node.schoolPosition),node.schoolName,node.positionName);
					}
				}
				play.m_type = RoleType.PLAY;
				play.m_nID = node.nRoleID;
				play.m_nJob = node.sProfession;
				play.m_Pos = PlayerMine.transform.localPosition;

				// 战斗期间不能播放骑马移动动作
				if(BattleHandle.m_bBattleState)
					yield break;

				// Reached only outside battle; in battle the coroutine ends above and skips the
				// horse, the position reset and the scene id.
				int horseId = node.HorseId;
				log.Warn("主角加载  判断是否有坐骑（0表示没有坐骑）  :  "+ horseId);
				play.m_Animation = PlayerMine.transform.FindChild("Role").GetComponent<Animation>();
				SetRoleHorse(PlayerMine,play,horseId,node.SpeedAdd); 
			}
			// Runs for an existing PlayerMine too, so calling LoadPlayer again re-places the
			// player at the cached server position.
			PlayerMine.transform.localPosition = new Vector3(node.sPosX, node.sPosY, m_fPosZ);
			log.Warn("PlayerMine.transform.localPosition : "+PlayerMine.transform.localPosition);
			// The scene id stored on play is what cross-scene pathfinding compares against.
			play.m_nsceneID = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(node);//设置角色场景ID

		}
		yield return null;
	}
	 /// <summary>
	 /// Maps a school position to an NGUI colour tag: 1 and 2 each have their own tag, 3 and 4
	 /// share one, 5 and 6 share one, and any other value, including 0, falls to the default.
	 /// </summary>
	 private string getSchoolColorByLv(short position) {
		string schoolColorStr = string.Empty;
		switch(position) {
			case 1:
				schoolColorStr ="[ffe600]";
				break;
			case 2:
				schoolColorStr ="[f39800]";
				break;
			case 3:
			case 4:
				schoolColorStr ="[fb95ff]";
				break;
			case 5:
			case 6:
				schoolColorStr ="[00dfff]";
				break;
			default:
				schoolColorStr ="[32b432]";
				break;
		}
		return schoolColorStr;
	}
	/// <summary>
	/// Static, callable without an instance; parent must be the bare model so the bone paths
	/// resolve. weaponID 0 adds nothing and an id missing from the refine table is logged and
	/// skipped. Job 4 gets the same model in both hand bones turned 270° about X; other jobs get
	/// one in the right hand turned 90° about Z. layer is set on the weapon roots only.
	/// </summary>
	public static void LoadWeapon(int job, int weaponID,GameObject parent,int layer=0)
	{
		if(weaponID==0)
		{
			log.Debug("没有武器");
		}
		else
		{
			if(!MainScript.GetDataBase.refine.ContainsKey(weaponID))
			{
				log.Debug("配置表错误，武器id:"+weaponID);
				return;
			}
			
			BaseRefineTemplate temRfine = MainScript.GetDataBase.refine[weaponID];
			string resPath = "Model/" + temRfine.m_strModel;

			if(job == 4)
			{

				GameObject weaponOne = LoadResources.GetResourceObject(resPath,parent.transform.FindChild(m_weapon1Path),Vector3.zero,Vector3.one,Vector3.zero);
				weaponOne.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				weaponOne.gameObject.layer = layer;
				
				GameObject weaponTwo = LoadResources.GetResourceObject(resPath,parent.transform.FindChild(m_weapon2Path),Vector3.zero,Vector3.one,Vector3.zero);
				weaponTwo.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				weaponTwo.gameObject.layer = layer;
			}
			else
			{

				GameObject weaponOne = LoadResources.GetResourceObject(resPath,parent.transform.FindChild(m_weapon1Path),Vector3.zero,Vector3.one,Vector3.zero);
				weaponOne.transform.localRotation =Quaternion.Euler(new Vector3(0,0,90));
				weaponOne.gameObject.layer = layer;
			}
		}
	}
	//更换武器
	public void LoadNewWeapon(GameObject parent,int job, int weaponId)
	{
		// Like LoadWeapon but first destroys the current first child under each used hand bone;
		// parent must be the "Role" model child. No layer is set here, unlike LoadWeapon.
		if(weaponId==0)
		{
			log.Debug("没有武器");
		}
		else
		{
			if(!MainScript.GetDataBase.refine.ContainsKey(weaponId))
			{
				log.Debug("配置表错误，武器id:"+weaponId);
				return;
			}
			
			BaseRefineTemplate temRfine = MainScript.GetDataBase.refine[weaponId];
			string resPath = "Model/" + temRfine.m_strModel;
			
			if(job == 4)
			{
				//遍历子物体，删除
				Transform weapon1Transform = parent.transform.FindChild(m_weapon1Path).childCount > 0 ? parent.transform.FindChild(m_weapon1Path).GetChild(0) : null;
				if(weapon1Transform!=null)
					LoadResources.DestoryObject(weapon1Transform.gameObject);
				
				Transform weapon2Transform = parent.transform.FindChild(m_weapon2Path).childCount > 0 ? parent.transform.FindChild(m_weapon2Path).GetChild(0) : null;
				if(weapon2Transform!=null)
					LoadResources.DestoryObject(weapon2Transform.gameObject);

				GameObject weaponOne = LoadResources.GetResourceObject(resPath,parent.transform.FindChild(m_weapon1Path),Vector3.zero,Vector3.one,Vector3.zero);
				weaponOne.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
				
				GameObject weaponTwo = LoadResources.GetResourceObject(resPath,parent.transform.FindChild(m_weapon2Path),Vector3.zero,Vector3.one,Vector3.zero);
				weaponTwo.transform.localRotation = Quaternion.Euler(new Vector3(270,0,0));
			}
			else
			{
				if(parent.transform.FindChild(m_weapon1Path).childCount > 0)
					LoadResources.DestoryObject(parent.transform.FindChild(m_weapon1Path).GetChild(0).gameObject);
				GameObject weaponOne = LoadResources.GetResourceObject(resPath,parent.transform.FindChild(m_weapon1Path),Vector3.zero,Vector3.one,Vector3.zero);
				weaponOne.transform.localRotation =Quaternion.Euler(new Vector3(0,0,90));
			}
		}
	}
	
	
	//Npc
	public IEnumerator LoadNpc()
	{
		// Coroutine that replaces the scene's NPCs: it clears m_NPCList, then passes each id from
		// the current scene template's m_strNpcID list to AddNpc; an unknown scene id or a null
		// list loads nothing.
		log.Debug("加载地图NPC");
		RemoveNPCList();//npc列表情况
		RoleInfoNode node = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int sceneID = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(node);
		if(MainScript.GetDataBase.scene.ContainsKey(sceneID))
		{
			BaseSceneTemplate bt = MainScript.GetDataBase.scene[sceneID];
			int[] list = ConversionState.StringToConIntGround(bt.m_strNpcID);

			if (list == null)
			{
				log.Debug("list is null  find Npc 表");
				yield break;
			}

			if (list.Length > 0)
			{
				for (int i = 0; i < list.Length; i++)
				{
					int npcID = list[i];
					// NPC 1068001 is left out while m_bSpringRewardPush equals 2.
					if(npcID == 1068001 && m_GameSocket.m_FestivalMessage.m_bSpringRewardPush == 2)
					{	
						continue;
					}
					AddNpc(npcID);
				}
			}
		}
		yield return null;
	}
	//移除一个npc
	public void DeleteNpc(int npcID)
	{
		// Destroys the first NPC whose Role.id matches; the break keeps the loop from reading past
		// the removed index.
		if (m_NPCList != null)
		{
			for (int i = 0; i < m_NPCList.Count; i++)
			{
				Role role = m_NPCList[i];
				log.Debug("npcID:"+role.id + " npcID:"+npcID );
				if (role.id == npcID)
				{
					GameObject.Destroy(m_NPCList[i].gameObject);
					m_NPCList.Remove(role);
					break;
				}
			}
		}
	}
	//增加 npc
	public void AddNpc(int npcID)
    {
        // Adds one NPC unless its id is missing from the npc table or already listed; for an
        // already listed 1068001 only its logo is refreshed. The model is wrapped, tilted and
        // named by its id so ShowNpcLogo can find it with GameObject.Find, then gets a Role, a box
        // collider on layer 18 and any main-quest logo.
        if (!MainScript.GetDataBase.npc.ContainsKey(npcID)||m_NPCList==null)//增加安全判断
        {
            log.Error("database don't contains npc:" + npcID + " or npclist is null.");
            return;
        }

        for (int i = 0; i < m_NPCList.Count; i++)//增加安全判断
        {
            if (m_NPCList[i].id == npcID)
            {
				if(npcID == 1068001){//如果是NpcId为1068001的,在增加Npc时显示
					ShowNpcLogo(1068001);	
				}
				return;
            }
        }
        BaseNpcTemplate bt = MainScript.GetDataBase.npc[npcID];	
        GameObject obj = null;
		
		
		// NPC 1068001 loads at scale 300 instead of the default 220.
		if(npcID!=1068001){
			obj = LoadResources.GetResourceObject("Model/" + bt.m_strModel
			                                      , m_transfrom, bt.m_vCoordinate,m_vModelScal, bt.m_vFace);
				
		}else{
			obj = LoadResources.GetResourceObject("Model/" + bt.m_strModel
			                                      , m_transfrom, bt.m_vCoordinate,new Vector3(300,300,300), bt.m_vFace);
		}
		
        if (obj == null)
        {
            log.Debug("npc is null:" + bt.m_strModel + "npc id" + bt.m_nId);
            return;
        }
        // NPC type 1 passes isPlant, which raises the name label to y 80.
        obj = SetRoleShadow(obj, bt.m_nNpcType == 1 ? true : false);

        obj.transform.FindChild("Role").localEulerAngles = bt.m_vFace;

        // The wrapper is tilted 330° about X and its shadow child set to -330°, so the two X
        // rotations cancel and the label group stays untilted.
        obj.transform.localEulerAngles =new Vector3(330f,0,0);
        obj.transform.FindChild("shadow(Clone)").localEulerAngles =new Vector3(-330f,0,0);

        if (bt.m_nNpcType == 1)
        {
            obj.transform.FindChild("shadow(Clone)/shadow").localPosition = new Vector3(0, -55f, 0);
        }
        obj.name = (bt.m_nId.ToString());
        Role role = obj.AddComponent<Role>();
        role.id = bt.m_nId;
        role.m_type = RoleType.NPC;
        role.m_sName = "[ffe600]" + bt.m_strName + "[-]";
        role.m_Animation = obj.transform.FindChild("Role").GetComponent<Animation>();
        role.Play("WAIT", WrapMode.Loop);
        // The collider sits on the wrapper, so a raycast hit returns the object that holds the
        // Role read in LateUpdate.
        BoxCollider collider = (BoxCollider)obj.AddComponent("BoxCollider");
        //修改物体和子物体的layer;
        obj.layer = 18;
        collider.center = new Vector3(10, 67, 4);
        collider.size = new Vector3(170, 145, 170);
        m_NPCList.Add(role);
		ShowMainTaskLogo(bt.m_nId);//接受任务或者领取任务物件
		if(npcID==1068001){//如果是NpcId为1068001的,在增加Npc时显示
			ShowNpcLogo(1068001);	
		}
	
	}

	/// <summary>
	/// Reads the main quest at taskList[0], calling ReadTemplate first so baseTask is filled. Logo
	/// type 1 marks the giver while the quest can be accepted; type 2 marks the submit NPC while it
	/// is accepted or completed.
	/// </summary>
	private void ShowMainTaskLogo(int npcID)
	{
		TaskManageNode taskManageNode = m_GameSocket.taskCon.taskList [0];//拿到主线任务
		taskManageNode.ReadTemplate(); //先读配置表面
		if(taskManageNode.nState ==QUESTSTATUS.CAN_ACCEPT &&taskManageNode.baseTask.m_nGetnpc == npcID)
		{
			ShowNpcLogo(npcID,1);
		}
		else if(taskManageNode.nState ==QUESTSTATUS.COMPLETED||taskManageNode.nState==QUESTSTATUS.ACCEPTED )
		{
			if(taskManageNode.baseTask.m_nSubmitnpc == npcID)
			{
				ShowNpcLogo(npcID,2);
			}
		}
	}
	
	/// <summary>
	/// After a successful reward claim (sResult 1), hides the logo on the NPC object named by the
	/// reward's NpcId.
	/// </summary>
	public void hideNpcLogo(){
		if(m_GameSocket.m_FestivalMessage.m_rewardResult.sResult==1){//领取成功，隐藏Logo
			GameObject obj = GameObject.Find(m_GameSocket.m_FestivalMessage.m_rewardResult.NpcId.ToString());
			if(obj!=null){
				obj.transform.FindChild("shadow(Clone)/logo").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Festival overload: shows the logo only while m_bSpringRewardPush is 1 and hides it
	/// otherwise; a missing object or logo child is ignored.
	/// </summary>
	public void ShowNpcLogo(int npcID)
	{
		bool logoShow = MainScript.m_GameSocket.m_FestivalMessage.m_bSpringRewardPush == 1?true:false;
		GameObject obj = GameObject.Find(npcID.ToString());
		if (obj != null && obj.transform.FindChild("shadow(Clone)/logo")!=null)
		{
			Transform trans = obj.transform.FindChild("shadow(Clone)/logo");
			trans.gameObject.SetActive(logoShow);
		}
	}
	
	/// <summary>
	/// Quest overload: shows the logo whenever it is found; type 2 uses sprite "yel_que", any other
	/// type "mask_exm".
	/// </summary>
	public void ShowNpcLogo(int npcID, int type)
	{
		GameObject obj = GameObject.Find(npcID.ToString());
		if (obj != null && obj.transform.FindChild("shadow(Clone)/logo")!=null)
		{
			Transform trans = obj.transform.FindChild("shadow(Clone)/logo");
			trans.gameObject.SetActive(true);

			if(type == 2)
			{
				trans.GetComponent<UISprite>().spriteName = "yel_que"; //可以交接的任务的NPC状态
			}
			else
			{
				trans.GetComponent<UISprite>().spriteName = "mask_exm"; //可以接的任务的NPC状态
			}
		}
	}

	#endregion
	#region 其他玩家
	
	//处理聚集消息
	public void ClearOtherPlayer()
	{
		// Destroys each tracked other player's wrapper and empties both player collections; the
		// UnityEngine.Object bool check skips entries already destroyed.
		foreach(int key in m_otherList.Keys)
		{
			if (m_otherList[key])
			{
				Destroy(m_otherList[key].gameObject);
			}
		}
		
		m_otherList.Clear();
		m_otherRoleList.Clear();
	}
	
	/// <summary>
	/// Handles the full gather packet: drops all other players, removes listed boxes, adds new
	/// boxes, loads monsters, then loads up to MaxPlayCount players and applies the display
	/// settings.
	/// </summary>
	public void LoadOtherPlayer(CmdNode cmdNode)
	{
		ClearOtherPlayer();
		LoadingOtherPlayNode temNode = cmdNode as LoadingOtherPlayNode;

		// Boxes are matched by the id in their object name; a match is destroyed and removed from
		// m_BoxList.
		for (int i = 0; i < temNode.m_BoxRemoveList.Length; i++)
		{
			for (int j = 0; j < m_BoxList.Count; j++)
			{
				log.Debug("m_BoxList[j].name:"+m_BoxList[j].name);
				if (m_BoxList[j] && GetBoxID(m_BoxList[j].name) == temNode.m_BoxRemoveList[i])
				{
					Destroy(m_BoxList[j].gameObject);
					m_BoxList.RemoveAt(j);
					j = 0;
				}
			}
		}
		
		bool isInHunting = MainScript.GetAnchor.GetComponent<UIHuntingHandle>().IsHuntingMap();
		bool isInSFTMap = MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap();
		// Box label depends on the map: hunting maps and school-fight maps each use fixed text,
		// other maps take the name from the packet.
		for (int i = 0; i < temNode.m_szBoxArr.Length; i++)
		{
			HuntingAddBox addBox = temNode.m_szBoxArr[i];
			string str = "神秘宝箱";
			if(isInHunting){
				str ="黄金宝箱";
			}else if(isInSFTMap){
				str="兵器";
			}else{
				str = temNode.m_szBoxArr[i].strName;
			}
			AddBox(addBox.nBoxID,(int)addBox.sPosX,(int)addBox.sPosY,str);
		}



		if (temNode.m_szMonsterArr.Length > 0)
		{
			LoadSceneMonster(temNode);//加地图怪物
		}
		// A packet with 40 players loads the first 25.
		int length =temNode.m_szPlayerArr.Length>MaxPlayCount?MaxPlayCount:temNode.m_szPlayerArr.Length;
		for (int i = 0; i < length; i++)//其他玩家//加地图玩家
		{
			PlayerInfoNode playerInfoNode = temNode.m_szPlayerArr[i];
			// A null entry ends the method, so later players and SystemSetPlayShowType are
			// skipped.
			if (playerInfoNode == null)
			{
				log.Error("PlayerInfoNode is null");
				return;
			}
			// The list was cleared above, so this only filters a player listed twice in the same
			// packet.
			if (!m_otherList.ContainsKey(playerInfoNode.nPlayerID))
			{
				string model = "role" + playerInfoNode.sJob + "001";
				int clothesId = playerInfoNode.nClothID;
				// An unknown cloth id keeps the default job model "role<job>001".
				if (clothesId != 0)
				{
					if (MainScript.GetDataBase.clothes.ContainsKey(clothesId))
					{
						model = MainScript.GetDataBase.clothes[clothesId].m_model;
					}
					else
					{
						log.Error("找不到该时装"+clothesId);
					}
				}
                GameObject obj = LoadResources.GetResourceObject("Model/" + model,m_transfrom,
				                                                 new Vector3(playerInfoNode.sPosX, playerInfoNode.sPosY, m_fPosZ),
				                                                 m_vModelScal,new Vector3(330,0,0));
				// Weapons go on the bare model before SetRoleShadow replaces obj with the wrapper.
				LoadWeapon(temNode.m_szPlayerArr[i].sJob,temNode.m_szPlayerArr[i].nWeaponID,obj);
				obj = SetRoleShadow(obj,false);

				Role role = obj.AddComponent<Role>();

                m_otherList.Add(playerInfoNode.nPlayerID, role);
                m_otherRoleList.Add(playerInfoNode);

				SetPlayRoleTitle(playerInfoNode.nTitleID,role);

				obj.transform.FindChild("Role").localRotation =  Quaternion.Euler(new Vector3(0, 180, 0)); //主角色面向左下方

                // Green by default; red on hunting maps or for school-fight enemies.
                role.m_sName =  "[00ff00]" + playerInfoNode.strName + "[-]";
				//修改敌对玩家名字为红色
				bool isEnemy = MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightEnemy(playerInfoNode);
                if (MainScript.GetAnchor.GetComponent<UIHuntingHandle>().IsHuntingMap()||isEnemy) 
				{
                    role.m_sName =  "[ff0000]" + playerInfoNode.strName + "[-]";
                }
				if(string.IsNullOrEmpty(playerInfoNode.schoolName)){
					role.m_schoolName = string.Empty;
				}else {
					if(string.IsNullOrEmpty(playerInfoNode.positionName)){
						//没有职位
						role.m_schoolName = getSchoolColorByLv(playerInfoNode.position) +"["+playerInfoNode.schoolName+"][-]";
					}else{
						role.m_schoolName =string.Format("{0}[{1}·{2}][-]",getSchoolColorByLv(playerInfoNode.position),playerInfoNode.schoolName,playerInfoNode.positionName);
					}
				}

				int horseId = playerInfoNode.HorseId;
				log.Debug("该角色有没有坐骑（0表示没有坐骑）  :  "+ horseId);
				role.m_Animation = obj.transform.FindChild("Role").GetComponent<Animation>();
				// Other players' ride speed comes from HorseSpeed, the local player's from
				// SpeedAdd.
				SetRoleHorse(obj,role,horseId,playerInfoNode.HorseSpeed);

				role.m_type = RoleType.OTHERPLAY;
			}
		}
		// 控制其他玩家的显示类型
		SystemSetPlayShowType();
	}
	
	public void SceneMonsterHandle()
	{
	}
	//解析地图返回网络数据包
	public void LoadSceneMonster(LoadingOtherPlayNode node)
	{
		// Loads each monster of the gather packet and adds each loaded Role to the socket's shared
		// scene monster list; a null entry stops the loop.
		log.Debug("加载怪物"+node.m_szMonsterArr.Length);
		for (int i = 0; i < node.m_szMonsterArr.Length; i++)
		{
			MonsterInfoNode monsterNode= node.m_szMonsterArr[i];
			if (monsterNode == null)
			{
				log.Error("monster is null");
				return;
			}
			int monsterID = monsterNode.nMonsterID;
			// The z of 0 passed here is replaced by the template z inside LoadMonsterByID.
			Role role = LoadMonsterByID(monsterID,monsterNode.nUniqueID, new Vector3(monsterNode.sPosX, monsterNode.sPosY, 0));
			if(role != null)
			{
				m_GameSocket.m_sceneMessage.sceneMosterList.Add(role);
			}
		}
	}

	/// <summary>
	/// Builds one monster from its template at pos and returns null for an unknown template or a
	/// failed load. Role.id holds uniqueID and m_monsterTemplateIds records the template. Ids
	/// 1054001 and 1054002 set the world boss id and return before the AI and solo-boss steps; raid
	/// and guild maps add MonsterAI, and boss type 3 starts the solo boss panel coroutine.
	/// </summary>
	public Role LoadMonsterByID(int monsterID,int uniqueID,Vector3 pos)
	{
		Role role = null;
		if (!MainScript.GetDataBase.monster.ContainsKey(monsterID))
		{
			log.Error("怪物配置表出错:" + monsterID);
			return role;
		}
		BaseMonsterTemplate bt = MainScript.GetDataBase.monster[monsterID];
		pos.z = bt.m_vCoordinate.z;

		GameObject obj = LoadResources.GetResourceObject("Model/" + bt.m_strModel
															  , m_transfrom, pos, MonsterIsBossScale(monsterID), bt.m_vFace);
		
		if (obj == null)
		{
			log.Error("npc is null:" + bt.m_strModel + "npc id" + bt.m_nId);
			return role;
		}
		// Name label height comes from SetMonsterHight, such as 220 for boss type 3 or 4.
		obj = SetRoleShadow(obj, SetMonsterHight(monsterID));
		
		obj.transform.FindChild("Role").localEulerAngles = bt.m_vFace;
		obj.transform.localEulerAngles =new Vector3(330,0,0);
		obj.transform.FindChild("shadow(Clone)").localEulerAngles =new Vector3(-330,0,0);

		role = obj.AddComponent<Role>();
		role.m_type = RoleType.MONSTER;
		if(monsterID==1058002&&monsterID ==1058003){
			role.m_type = RoleType.NPC;
		}
		role.id = uniqueID;
		m_monsterTemplateIds[uniqueID] = monsterID;
		
		role.m_sName = bt.m_strName;
		role.m_Animation = obj.transform.FindChild("Role").GetComponent<Animation>();
		// WAIT is played only if the model has that clip.
		if(role.m_Animation!=null&&role.m_Animation.GetClip("WAIT")!=null)
			role.Play("WAIT", WrapMode.Loop);
		BoxCollider collider = (BoxCollider)obj.AddComponent("BoxCollider");
		
		//修改物体和子物体的layer;
		obj.layer = 18;
		// The monster collider is taller than the NPC one, centred at y 171.9 with height 349.2.
		collider.center = new Vector3(10, 171.9f, 4);
		collider.size = new Vector3(116.5f, 349.2f, 83.7f);

		//world boss
		if(monsterID==1054001)
		{
			MainScript.m_GameSocket.m_WorldBossMessage.worldBossInfo.BossId = 1054001;
			MainScript.GetAnchor.GetComponent<UIGameWorldBossHandle>().UpdateWorldBossHead();
			return role;
		}
		if(monsterID==1054002)
		{
			MainScript.m_GameSocket.m_WorldBossMessage.worldBossInfo.BossId = 1054002;
			MainScript.GetAnchor.GetComponent<UIGameWorldBossHandle>().UpdateWorldBossHead();
			return role;
		}
		bool isRaidMap = MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().IsRiadMap();
		bool isInGuild = MainScript.GetAnchor.GetComponent<GuildbossHandle>().isInGuild();
		if(isRaidMap || isInGuild)
		{
			obj.AddComponent<MonsterAI>();
			obj.GetComponent<MonsterAI>().MonsterId = monsterID;
			log.Debug("副本或者门派boss加上ai脚本");
		}
		if (bt.m_nBoss == 3)//单人boss
		{
			StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().SoloBossPanel());
		}

		return role;
	}
	
	/// <summary>
	/// Destroys and removes the monster with the packet's unique id from the shared scene list,
	/// then unloads unused assets.
	/// </summary>
	public void RemoveSceneMonster(CmdNode cmdNode)
	{
		MonsterLeaveNode temNode = cmdNode as MonsterLeaveNode;
		log.Debug("移除怪物"+temNode.nUniqueID);
		for (int i = 0; i < m_GameSocket.m_sceneMessage.sceneMosterList.Count; i++)
		{
			if (m_GameSocket.m_sceneMessage.sceneMosterList[i].id == temNode.nUniqueID)
			{
				if (m_GameSocket.m_sceneMessage.sceneMosterList[i])
				{
					Destroy(m_GameSocket.m_sceneMessage.sceneMosterList[i].gameObject);
					m_GameSocket.m_sceneMessage.sceneMosterList.Remove(m_GameSocket.m_sceneMessage.sceneMosterList[i]);
				}
			}
		}
		
		
		LoadResources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Single-monster packet, handled like one entry of the gather packet's monster list.
	/// </summary>
	public void LoadSceneMonster(CmdNode cmdNode)
	{
		MonsterInfoNode temNode = cmdNode as MonsterInfoNode;
		Role role = LoadMonsterByID(temNode.nMonsterID,temNode.nUniqueID, new Vector3(temNode.sPosX, temNode.sPosY, 0));
		if(role != null)
		{
			m_GameSocket.m_sceneMessage.sceneMosterList.Add(role);
		}
	}

	/// <summary>
	/// Scale from the template's boss type: 3 or 4 give 300, 5 gives 660, others 220; ids 1054008
	/// to 1054011 then become 320, and 1058002 and 1058003 become 600 and 500. The id must be in
	/// the monster table, which LoadMonsterByID checks before calling.
	/// </summary>
	public Vector3 MonsterIsBossScale(int monsterId)
	{
		Vector3 scale = new Vector3(0,0,0);
		int bossType = MainScript.GetDataBase.monster[monsterId].m_nBoss ;

		if (bossType == 3 || bossType == 4)
		{
			scale = new Vector3(300, 300, 300);
		}
		else if (bossType == 5)
		{
			scale = new Vector3(660, 660, 660);
		}
		else
		{
			scale = new Vector3(220, 220, 220);
		}
		// 萌宠联赛的怪物的缩放大一号
		if(monsterId >= 1054008 && monsterId <= 1054011)
		{
			scale = new Vector3(320, 320, 320);
		}
		// 灵契圣诞npc
		if(monsterId == 1058002)
		{
			scale = new Vector3(600, 600, 600);
		}
		else if(monsterId == 1058003)
		{
			scale = new Vector3(500, 500, 500);
		}
		return scale;
	}
	
	/// <summary>
	/// Label height for SetRoleShadow: ids 1054008 to 1054011 give 350 ahead of the boss-type
	/// rules, then type 3 or 4 gives 220, type 5 gives 490 and others 180.
	/// </summary>
	public int SetMonsterHight(int monsterId)
	{
		int hight = 0;
		int bossType = MainScript.GetDataBase.monster[monsterId].m_nBoss ;
		// 萌宠联赛
		if(monsterId >= 1054008 && monsterId <= 1054011)
		{
			hight = 350;
		}		
		else if(bossType == 3||bossType == 4)
		{
			hight = 220;
		}
		else if(bossType == 5)
		{
			hight = 490;
		}
		else
		{
			hight = 180;
		}
		return hight;
	}
	
	//移除场景中的物体
	public void RemoveSceneMonsterList()
	{
		// Clears the Christmas boss flag, destroys each scene monster, empties the shared list and
		// unloads unused assets.
		if(MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>()!=null)
		{
			MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().isChristmasBoss = false;
		}
		for (int i = 0; i < m_GameSocket.m_sceneMessage.sceneMosterList.Count; i++)
		{
			if (m_GameSocket.m_sceneMessage.sceneMosterList[i] != null)
			{
				Destroy(m_GameSocket.m_sceneMessage.sceneMosterList[i].gameObject);
			}
		}
		m_GameSocket.m_sceneMessage.sceneMosterList.Clear();
		LoadResources.UnloadUnusedAssets();
	}
	#endregion
	#region 玩家的移动、聚集、离开处理
	//玩家移动
	public void RoleMove(CmdNode cmdNode)
	{
		// Walks another player toward the packet position; moves of the local player and ids not
		// in m_otherList are ignored, and nothing happens before play exists.
		PlayerMoveNode temNode = cmdNode as PlayerMoveNode;
		if(temNode ==null||play==null)
			return;
		if (temNode.nUserID == play.m_nID)//玩家自己
		{
			return;
		}
		
		if (m_otherList.ContainsKey(temNode.nUserID))
		{
			Transform tran = m_otherList[temNode.nUserID].transform;
			// Other players keep their own z; only x and y come from the packet.
			Vector3 move_Vector3 = new Vector3(temNode.sPosX, temNode.sPosY, tran.localPosition.z);
			FunFindingPath(m_otherList[temNode.nUserID].gameObject , move_Vector3);
		}

	}
	
	//玩家定位
	public void RoleLocate(CmdNode cmdNode)
	{
		// Teleport packet: for the local player outside battle LocateMe moves it at once, and
		// during battle the position is stored instead. Other players are placed directly, without
		// pathfinding.
		PlayerLocateNode temNode = cmdNode as PlayerLocateNode;
		if(temNode == null||play==null)
			return;
		if (temNode.nUserID == play.m_nID)//玩家自己
		{
			Vector3 locate_vector = new Vector3(temNode.sPosX, temNode.sPosY,PlayerMine.transform.localPosition.z);
			if(!BattleHandle.m_bBattleState)
				LocateMe(locate_vector);
			else
			{
				// 战斗期间，收到了定位消息
				battleLocatePos = locate_vector;
				battleLocateFlag = true;
			}
			return;
		}
		
		if (m_otherList.ContainsKey(temNode.nUserID))
		{
			Transform tempPlayer = m_otherList[temNode.nUserID].transform;
			Vector3 locate_vector = new Vector3(temNode.sPosX, temNode.sPosY,tempPlayer.localPosition.z);
			tempPlayer.localPosition = locate_vector;
			
		}
	}
	
	/// <summary>
	/// 传送后定位自己
	/// </summary>
	/// <param name="pos">传送目标位置</param>
	public void LocateMe(Vector3 pos){
		// Sets the position and refreshes the scene camera; in raid or guild-boss maps the player
		// is also revived and re-posed, with the horse shown and RIDE1 played, or WAIT without a
		// horse.
		battleLocateFlag = false;
		PlayerMine.transform.localPosition = pos;
		ConversionState.setSceneCamera();
		bool temRaidFlag = MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().IsRiadMap();
		bool isInGuild = MainScript.GetAnchor.GetComponent<GuildbossHandle>().isInGuild();
		if(temRaidFlag || isInGuild)
		{
			log.Debug("在副本或门派boss  人物复活！");
			PlayerMine.GetComponent<Role>().isDead = false;
			Transform temHorse = PlayerMine.transform.FindChild("horse");
			Role role = PlayerMine.GetComponent<Role>();
			if (temHorse != null)
			{
				temHorse.gameObject.SetActive(true);
				role.Play("RIDE1", WrapMode.Loop);
				Animation temHorseAnimation = temHorse.GetComponent<Animation>();
				temHorseAnimation.Play("RIDE1");
				temHorseAnimation["RIDE1"].wrapMode = WrapMode.Loop;
			}
			else
			{
				role.Play("WAIT", WrapMode.Loop);
			}


		}
	}

	/// <summary>
	/// Clothes change for other players; packets carrying the local player's id are ignored here.
	/// ChangeRoleModel carries the weapons over from the old model.
	/// </summary>
	public void RoleChangeCloth(CmdNode cmdNode)
	{
		PlayerChangeClothNode playerChangeCloth = cmdNode as PlayerChangeClothNode;
		if (playerChangeCloth == null)
		{
			return;
		}

		int playerId = playerChangeCloth.PlayerId;

		if (playerId == play.m_nID)
		{
			log.Warn("玩家自己换时装不处理");
			return;
		}
		if (m_otherList.ContainsKey(playerId))
		{
			ChangeRoleModel(m_otherList[playerId],playerChangeCloth.ClothId,0,playerChangeCloth.nJob);
		}
	}

	/// <summary>
	/// 换职业
	/// </summary>
	/// <param name="cmdNode"></param>
	public void RoleChangeSchool(CmdNode cmdNode){
		// For a player in m_otherList or the local player, rebuilds the school text and writes it
		// into the label.
		PlayerSchoolChange temSchool = cmdNode as PlayerSchoolChange;
		int playId = temSchool.PlayerId;
		Role role = null;
		if(m_otherList.ContainsKey(playId)){
			role = m_otherList[playId];
		}
		// For the local player, the school, the position and a non-empty position name are also
		// written into the cached role info, so later rebuilds and the school window keep them.
		if(playId==play.m_nID){
			role = play;
			m_GameSocket.m_roleMessage.m_roleInfoNode.schoolName = temSchool.schoolName;
			m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition = temSchool.positon;
			if(!string.IsNullOrEmpty(temSchool.positionName)){
				m_GameSocket.m_roleMessage.m_roleInfoNode.positionName = temSchool.positionName;
			}
		}
		
		if(role!=null){
			//进入职业显示
			if(string.IsNullOrEmpty(temSchool.schoolName)){				
				role.m_schoolName = string.Empty;
			}else{
				if(string.IsNullOrEmpty(temSchool.positionName)){
					//没有职位
				role.m_schoolName = getSchoolColorByLv(temSchool.positon) +"["+temSchool.schoolName+"][-]";
				}else{
				role.m_schoolName =string.Format("{0}[{1}·{2}][-]",getSchoolColorByLv(temSchool.positon),temSchool.schoolName,temSchool.positionName);
				}
			}
			
			// The text is written into the shadow child's "schoolName" label as well as into
			// m_schoolName.
			Transform temSchoolNameTrans = role.transform.FindChild("shadow(Clone)/schoolName").transform;
			if(temSchoolNameTrans!=null){
				UILabel temLabel = temSchoolNameTrans.GetComponent<UILabel>();
				temLabel.text = role.m_schoolName;
			}
		}
	}
	
	/// <summary>
	/// 创建角色
	/// </summary>
	/// <param name="cmdNode"></param>
	public void CreateRole(CmdNode cmdNode)
	{
		// Adds one other player from a single-player packet. It stops when more than MaxPlayCount
		// are tracked, before play exists or for the local player's own id; an id already present
		// skips creation but still reapplies the display settings.
		if(m_otherList.Count>MaxPlayCount){
			return;
		}
		PlayerInfoNode node = cmdNode as PlayerInfoNode;
		if (node == null)
		{
			return;
		}
		
		if(play==null){
			return;
		}
		if(play.m_nID==node.nPlayerID){//该玩家可能已经创建了，但是马上有聚集封包
			return;
		}
		
		if (!m_otherList.ContainsKey(node.nPlayerID))
		{

			int clothesId = node.nClothID;
			string model = "role" + node.sJob + "001";
			// Unlike LoadOtherPlayer, cloth id 0 is looked up too; without a key 0 in the table
			// the job model stays.
			if (MainScript.GetDataBase.clothes.ContainsKey(clothesId))
			{
				model = MainScript.GetDataBase.clothes[clothesId].m_model;
			}
            GameObject obj = LoadResources.GetResourceObject("Model/" + model, m_transfrom, new Vector3(node.sPosX, node.sPosY, m_fPosZ),m_vModelScal,new Vector3(330,0,0));
			LoadWeapon(node.sJob,node.nWeaponID,obj);
            obj = SetRoleShadow(obj, false);

            Role role = obj.AddComponent<Role>();            
			m_otherList.Add(node.nPlayerID, role);
            m_otherRoleList.Add(node);
			SetPlayRoleTitle(node.nTitleID,role);
            obj.transform.FindChild("Role").localRotation = Quaternion.Euler(new Vector3(0, 180, 0)); //主角色面向左下方
			bool isEnemy = MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightEnemy(node);
			role.m_sName =  "[00ff00]" + node.strName + "[-]";
			if (MainScript.GetAnchor.GetComponent<UIHuntingHandle>().IsHuntingMap()||isEnemy) {
				role.m_sName =  "[ff0000]" + node.strName + "[-]";
			}
			
			if(string.IsNullOrEmpty(node.schoolName)){				
				role.m_schoolName = string.Empty;
			}else{
				if(string.IsNullOrEmpty(node.positionName)){
					//没有职位
					role.m_schoolName = getSchoolColorByLv(node.position) +"["+node.schoolName+"][-]";
				}else{
					role.m_schoolName =string.Format("{0}[{1}·{2}][-]",getSchoolColorByLv(node.position),node.schoolName,node.positionName);
				}
			}

			int horseId = node.HorseId;
			log.Warn("CreateRole 角色有没有坐骑（0表示没有坐骑）  :  "+ horseId);
			role.m_Animation = obj.transform.FindChild("Role").GetComponent<Animation>();
			SetRoleHorse(obj,role,horseId,node.HorseSpeed);
			role.m_type = RoleType.OTHERPLAY;
		}
		// 控制创建新玩家的显示类型
		SystemSetPlayShowType();
	}
	
	//玩家聚集离开
	public void RemoveRole(CmdNode cmdNode)
	{
		// Destroys a leaving player's model and drops it from m_otherList; its entry in
		// m_otherRoleList stays, and the loops over that list skip it through ContainsKey.
		PlayerLeaveNode temNode = cmdNode as PlayerLeaveNode;
		if (temNode != null)
		{
			Role role;
			if (m_otherList.ContainsKey(temNode.nUserID)){
				log.Debug("离开玩家的id为 ："+ temNode.nUserID + " name : "+m_otherList[temNode.nUserID].m_sName);
				role = m_otherList[temNode.nUserID];
				if (role)
				{
					LoadResources.DestoryObject(role.gameObject);
				}
				m_otherList.Remove(temNode.nUserID);
			}
		}
		
	}
	#endregion
	#region 宝箱的处理
	/// <summary>
	/// 添加宝箱
	/// </summary>
	/// <param name="cmdNode">Cmd node.</param>
	public void HuntingAddBox(CmdNode cmdNode)
	{
		// Single box packet; on school-fight maps the label is set to the fixed school-fight text
		// before AddBox.
		HuntingAddBox temNode = cmdNode as HuntingAddBox;
		
		if (MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap())
		{
			//师门守卫，宝箱为兵器
			temNode.strName = "兵器";
		}
		AddBox(temNode);
	}
	/// <summary>
	/// Adds a box unless one with the same id is already listed. Shadow type comes from NPC
	/// template 1060034, and school-fight maps use a different prefab, rotation and collider. Every
	/// box gets Role.id 1060034, so the box id lives only in the object name.
	/// </summary>
	public void AddBox(int boxID,int posX, int posY,string name)
	{
		log.Warn("boxID:"+boxID);
		for (int j = 0; j < m_BoxList.Count; j++)//增加安全判断
		{
			if (m_BoxList[j])
			{
				int btemp = GetBoxID(m_BoxList[j].name);
				if (boxID == btemp)
				{
					return;
				}
			}
		}
		BaseNpcTemplate temBase = MainScript.GetDataBase.npc[1060034];

		Vector3 nPos = new Vector3(posX,posY,0);
		bool isInSFT = MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap();
		string prefabStr = "Model/npc0030";
		if(isInSFT)
		{
			prefabStr = "Model/weapon9000";
		}
		GameObject obj = LoadResources.GetResourceObject(prefabStr, m_transfrom
		                                                 , nPos, new Vector3(330,330,330), Vector3.zero);
		obj =SetRoleShadow(obj, temBase.m_nNpcType == 1 ? true : false);
		bool isInSFTMap =MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap();
		//师门守卫宝箱的特殊调整
		if(!isInSFTMap){
			obj.transform.FindChild("Role").Rotate(new Vector3(270,28,0));
		}else{
			obj.transform.FindChild("Role").Rotate(new Vector3(270,230,0));
		}
		
		obj.transform.localEulerAngles =new Vector3(330f,0,0);
		obj.transform.FindChild("shadow(Clone)").localEulerAngles =new Vector3(-330f,0,0);
		// "1060034-57" for box 57; GetBoxID reads the part after the last '-'.
		obj.name = temBase.m_nId + "-" + boxID;
		
		Role temRole = obj.AddComponent<Role>();
		temRole.id = 1060034;
		temRole.m_type = RoleType.NPC;
		temRole.m_sName = "[ffe600]" + name + "[-]";
		temRole.transform.FindChild("shadow(Clone)/name").localPosition = new Vector3(0,140,0);
		temRole.m_Animation = obj.transform.FindChild("Role").GetComponent<Animation>();

		BoxCollider temCollider = (BoxCollider)obj.AddComponent("BoxCollider");
		//修改物体和子物体的layer;
		obj.layer = 18;
		temCollider.center = new Vector3(5, 40, 4);
		temCollider.size = new Vector3(120, 100.6f, 55);
		//师门守卫宝箱的特殊调整
		if(isInSFTMap){
			temCollider.center = new Vector3(2,68,4);
			temCollider.size =  new Vector3(60,160,4);
		}
		if(temRole)
			m_BoxList.Add(temRole);
	}
	public void AddBox(HuntingAddBox addBox)
	{
		AddBox(addBox.nBoxID,(int)addBox.sPosX, (int)addBox.sPosY,addBox.strName);
	}
	//从宝箱name获取宝箱Id
	private int GetBoxID(string boxName)
	{
		// Returns the number after the last '-', so "1060034-57" gives 57. Empty names and names
		// with no '-' or only a leading one give 0, as for NPCs named by their plain id. Any
		// non-numeric text after the '-' makes int.Parse throw FormatException.
		int boxId = 0;
		if (boxName.Length == 0)
		{
			return boxId;
		}
		
		int index = boxName.LastIndexOf('-');
		if (index <= 0)
		{
			return boxId;
		}
		boxId = int.Parse(boxName.Substring(index + 1));
		return boxId;
	}

	/// <summary>
	/// Destroys and removes only the first box whose name carries the packet's id.
	/// </summary>
	public void HuntingDeleteBox(CmdNode cmdNode)
	{
		HuntingDeleteBox temNode = cmdNode as HuntingDeleteBox;

		for (int i = 0; i < m_BoxList.Count; i++)
		{
			if (m_BoxList[i])
			{
				int boxId = GetBoxID(m_BoxList[i].name);
				if (boxId == temNode.nBoxID)
				{
					log.Debug("删除宝箱id:" + temNode.nBoxID);
					GameObject.Destroy(m_BoxList[i].gameObject);
					m_BoxList.RemoveAt(i);
					break;
				}
			}
		}
	}
	#endregion
	
	
	//创建影子
	public GameObject SetRoleShadow(GameObject obj, bool isPlant)
	{
		// Wraps a loaded model: a new empty object takes its name, position and rotation and goes
		// under SceneRoot, the model is renamed "Role" and parented to it, and the shadow prefab
		// loads as a sibling. Returns the wrapper, which callers use in place of obj; isPlant
		// raises the name label to y 80.
		GameObject go = new GameObject();
		go.name = obj.name;
		go.transform.localPosition = obj.transform.localPosition;
		go.transform.localRotation =obj.transform.localRotation;
		go.transform.parent = GameObject.Find ("SceneRoot").transform;
		
		obj.name = "Role";
		obj.transform.parent = go.transform;
		
		GameObject shadow = LoadResources.GetResourceObject("Effects/shadow",go.transform);
		if (isPlant)
		{
			shadow.transform.FindChild("name").localPosition = new Vector3(0,80,0);
		}
		return go;
	}
	/// <summary>
	/// player 置换影子
	/// </summary>
	/// <returns>The role shadow.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="height">Name height.</param>
	private GameObject SetRoleShadow(GameObject obj,int height)
	{
		// Same wrapping with the name label placed at the given height, used for monsters.
		GameObject go = new GameObject();
		go.name = obj.name;
		go.transform.localPosition = obj.transform.localPosition;
		go.transform.localRotation =obj.transform.localRotation;
		go.transform.parent = GameObject.Find ("SceneRoot").transform;
		
		obj.name = "Role";
		obj.transform.parent = go.transform;
		
        GameObject shadow = LoadResources.GetResourceObject("Effects/shadow", go.transform);
		shadow.transform.FindChild("name").localPosition = new Vector3(0,height,0);
		return go;
	}
	
	#region 删除游戏物体

    ///<summary>
    ///删除NPC列表
    ///</summary>
	public void RemoveNPCList()
	{
		// Destroys all NPCs, clears the list and unloads unused assets; LoadNpc calls it before
		// adding.
		for (int i = 0; i < m_NPCList.Count; i++)
		{
			if (m_NPCList[i] != null)
			{
				Destroy(m_NPCList[i].gameObject);
			}
		}
		
		m_NPCList.Clear();
		LoadResources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Same clearing for boxes, including the unload of unused assets.
	/// </summary>
	public void RemoveBoxList()
	{
		for (int i = 0; i < m_BoxList.Count; i++)
		{
			if (m_BoxList[i])
			{
				Destroy(m_BoxList[i].gameObject);
			}
		}
		
		m_BoxList.Clear();
		LoadResources.UnloadUnusedAssets();
	}
	#endregion

	//隐藏点击的物件特效
	public void HideClickEffect()
	{
		// Turns off the target marker on the NPC or monster last clicked from afar.
		if(clickObject != null)
		   clickObject.transform.FindChild("shadow(Clone)/FindTarget").active = false;
	}

	//NONE:没有点击	NPC:点击npc	MONSTER怪物
	public enum ClickType{NONE,NPC,MONSTER}
	/// <summary>
	/// clickType, clickId, clickObject and clickTarget are set in LateUpdate when a far NPC or
	/// monster is clicked and the player is sent toward it; a click on the UI move panel resets
	/// clickType to NONE.
	/// </summary>
	public  ClickType clickType;
	/// <summary>
	/// Box id from the name for boxes, else the NPC template id or the monster's unique id.
	/// </summary>
	public int clickId;
	public GameObject clickObject;
	public Vector3 clickTarget = Vector3.zero;

	/// <summary>
	/// Handles one left click per frame after Update, in order: UI hit, auto-play interruption,
	/// scene object hit, then ground click; each stage returns once it has handled the click.
	/// Nothing runs before PlayerMine exists.
	/// </summary>
	void LateUpdate()
	{
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>()==null)
		{
			return;
		}
		if(PlayerMine == null)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0)) //点击
		{
			//先判断是否点在UI上
			Ray inputRay2 = m_UICamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit inputHit2 = new RaycastHit();
			// Bit mask of the "UI" layer: a layer index n gives 1 << n.
			LayerMask L = 1 << LayerMask.NameToLayer("UI");
			
			if (Physics.Raycast(inputRay2, out inputHit2, Mathf.Infinity,L.value))
			{
				GameObject go = inputHit2.collider.gameObject;
				// Only the panel named "CilckPanel" turns a UI click into a ground move; any other
				// UI hit just consumes the click.
				if(go.name.Equals("CilckPanel")){
					log.Warn("点击了MoveUI" );

					if (BattleHandle.m_bBattleState || GameSceneHandle.s_isLoadingMap)
					{
						return;
					}
					MainScript.GetAnchor.GetComponent<UITask>().CancelCollect();
					//任务采集还原
					MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;

					MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickType = ClickType.NONE;

					
					m_bTaskRoute = false;
					
					// Screen point to world point on the scene camera; z is replaced so the target
					// lies on the player's plane.
					m_target = m_SceneCamera.ScreenToWorldPoint(Input.mousePosition);
					m_target.z = PlayerMine.transform.localPosition.z;
					FunFindingPath(PlayerMine, m_target);
				}
				return;
			}
			// A click during automatic quest routing only stops that routing.
			if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
			{
				MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
				return;
			}
			MainScript.GetAnchor.GetComponent<UITask>().CancelCollect();
			
			//点击物体
			Ray inputRay = m_SceneCamera.camera.ScreenPointToRay (Input.mousePosition);
			RaycastHit inputHit = new RaycastHit ();
			LayerMask layerMask = 1 << LayerMask.NameToLayer ("MustRaycast");
			if (Physics.Raycast (inputRay, out inputHit, Mathf.Infinity,layerMask.value))
			{
				GameObject go = inputHit.collider.gameObject;
				//根据不同类型跳转到界面
				if(go.name.Equals("OnlineButton"))//挂机按钮处理
				{
					log.Warn("点击回复挂机");
					MainScript.GetAnchor.GetComponent<UIOnline>().RevocerOnline();
					return;
				}
				else if(MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
				{
					MainScript.GetAnchor.GetComponent<UIOnline>().OnlineMove();
					log.Warn("正在挂机");
					return;
				}
				log.Debug(go.name);
				// Only colliders whose object carries a Role react; other hits still end the
				// click.
				if (go.GetComponent<Role>())
				{
					Role role = go.GetComponent<Role>();
					if (role.m_type == RoleType.NPC)//NPC
					{
						// Distances compare x and y only, since Vector2 drops z; farther than 250
						// walks first, within 250 talks at once.
						log.Debug("点击了NPC");
						//先寻路靠近NPC，再执行行为
						if(Mathf.Abs(Vector2.Distance(PlayerMine.transform.localPosition, go.transform.localPosition)) > 250f)
						{
							clickType = ClickType.NPC;
							clickObject = go;
							BaseNpcTemplate temTemplate = MainScript.GetDataBase.npc[role.id];
							clickId = GetBoxID(role.name);
							if(clickId ==0)
							{
								clickId = role.id;
								log.Warn("clickId"+clickId);
							}

							// Approach point comes from the NPC position and facing; when the A*
							// grid marks it impassable, the NPC's own position is used instead.
							clickTarget = MainScript.GetAnchor.GetComponent<UITask>().ComputeModelPos(go.transform.localPosition,temTemplate.m_vFace);
							clickTarget.z = PlayerMine.transform.localPosition.z;

							if(!MyAstar.AStar.GetInstance().IsPosCanPass( clickTarget))
							{
								log.Warn("改地方不可以走"+clickTarget);
								clickTarget = go.transform.localPosition;
							}
							FunFindingPath(PlayerMine,clickTarget);
							//开启目标点特效
		                    go.transform.FindChild("shadow(Clone)/FindTarget").active = true;
							if(clickId == 1060390){
								go.transform.FindChild("shadow(Clone)/FindTarget").localPosition = new Vector3(0,-43,14);
							}
							DisableMoveEffect();//关闭点击地面移动特效
						}
						else
						{
							// Box id for boxes, else the NPC's template id.
							int npcID = GetBoxID(role.name);
							if (npcID == 0)
							{
								npcID = role.id;
							}
							log.Warn("npcID" + npcID);
							//npc是否可以对话
							MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
							ResetPrevPos();

							DisableMoveEffect();//关闭点击地面移动特效
							MainScript.GetAnchor.GetComponent<UITask>().ClickMapNpc(npcID);

						}
					}
					else if (role.m_type == RoleType.MONSTER)//怪物
					{
						log.Debug("点击了怪物");

						//萌宠联赛的怪物相关
						int isCanAttack = MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsBossCanAttack(role.id);
						// A -1 from IsBossCanAttack blocks the click with a tip; any other value
						// continues.
						if(isCanAttack ==-1){
							MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("两处旗阵都攻破才能进入",new Vector3(0,0,-0.1f));
							return;
						}

						// Monsters use a range of 100 instead of 250.
						if(Mathf.Abs(Vector2.Distance(PlayerMine.transform.localPosition, go.transform.localPosition)) > 100f)
						{
							clickType = ClickType.MONSTER;
							clickId = role.id;
							clickObject = go;

							// m_monsterTemplateIds turns the unique id into the template id,
							// falling back to the id itself when unknown.
							BaseMonsterTemplate temMonsterBase = MainScript.GetDataBase.monster[m_monsterTemplateIds.ContainsKey(clickId) ? m_monsterTemplateIds[clickId] : clickId];
							clickTarget = MainScript.GetAnchor.GetComponent<UITask>().ComputeModelPos(go.transform.localPosition,temMonsterBase.m_vFace);
							clickTarget.z = PlayerMine.transform.localPosition.z;

							if(!MyAstar.AStar.GetInstance().IsPosCanPass( clickTarget))
							{
								log.Warn("改地方不可以走");
								clickTarget = go.transform.localPosition;
							}
							FunFindingPath(PlayerMine,clickTarget);

							//开启目标点特效
		                    go.transform.FindChild("shadow(Clone)/FindTarget").active = true;

							DisableMoveEffect();//关闭点击地面移动特效
						}
						else
						{
							MainScript.GetAnchor.GetComponent<UITask>().ClickMapMonster(role.id);
						}
					}
				}
				return;
			}
			
			//有战斗,或者加载地图中的时候返回,屏蔽点击
			if (BattleHandle.m_bBattleState || GameSceneHandle.s_isLoadingMap)
			{
				return;
			}
           // Ground clicks pass the battle and map-loading check just above; scene object hits
           // return before it, and the UI move panel checks it separately.
           m_bTaskRoute = false;

			m_target = m_SceneCamera.ScreenToWorldPoint (Input.mousePosition);
			// The school-fight checks after this run in order, and the first that fails shows its
			// tip and cancels the move.
			m_target.z = PlayerMine.transform.localPosition.z;

			//师门守卫的特别外部限制
			if(!MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().CanMoveOut(m_target)){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("准备时间暂不能移动到圈外",new Vector3(0,0,-0.1f));
				return;
			}else if(!MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().CanMoveNearBoss(m_target)){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("两处旗阵都攻破才能进入",new Vector3(0,0,-0.1f));
				return;
			}else if(MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsInSpecialArea(m_target)){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("该行走道路无法通行，请绕道！",new Vector3(0,0,-0.1f));
				return;
			}
			FunFindingPath(PlayerMine, m_target);

		}
	}

	//寻路点击效果
	IEnumerator OnceMoveEffect()
	{
		// Started by FunFindingPath when no path is found; it hides the move effect after one
		// second and is stopped by name before a new effect is shown.
		yield return new WaitForSeconds(1f);
		DisableMoveEffect();
	}

	//点击地面移动特效展示
	public void ShowMoveEffect(Vector3 pos)
	{
		// Disabling and then enabling triggers the effect's enable again, so a second click
		// replays it even while it is visible.
		if (m_moveEffect != null)
		{
			m_moveEffect.transform.localPosition = pos;
			m_moveEffect.SetActive(false);
			m_moveEffect.SetActive(true);
		}
	}

	//点击地面移动特效关闭
	public void DisableMoveEffect()
	{
		if (m_moveEffect != null)
		{
			m_moveEffect.SetActive(false);			
		}
	}



	#region 寻路
	/// <summary>
	/// Converts both positions to grid cells: x / tileW, and (mapHeight − y) / tileH because rows
	/// count down from the map top. With 20×20 tiles and map height 1000, position (100, 900) gives
	/// cell (5, 5). Returns the A* waypoints plus the exact target as the last point.
	/// </summary>
	private List<Vector2> SetAstar(Vector3 vPos, Vector3 targetPos)
	{
		MyAstar.AStar temAstar = MyAstar.AStar.GetInstance();
		int startX = (int)(vPos.x / temAstar.m_tileW);
		int startY = (int)((temAstar.m_mapHeight - vPos.y) / temAstar.m_tileH);
		int targetX = (int)(targetPos.x / temAstar.m_tileW);
		int targetY = (int)((temAstar.m_mapHeight - targetPos.y) / temAstar.m_tileH);

		int searPathResult = temAstar.searchPath(startX, startY, targetX, targetY);

		List<MyAstar.point> temPos = temAstar.getPathList();
		List<Vector2> pos = new List<Vector2>();
		// With no waypoints and a failed search, an empty list comes back only when
		// m_nTaskFindTarger is 0; otherwise the list holds just the target.
		if (temPos.Count == 0 )//经过在地图中，在阻障上面。
		{
			if(searPathResult != 0 && MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger ==0) //经过在地图中，在阻障上面。且允许寻路失败
			{
				log.Debug("寻路失败");
				return pos;
			}
		}
		for (int i = 0; i < temPos.Count; i++)//获取返回的路点列表
		{
			Vector2 temVector2;
			temVector2 = new Vector2();
			temVector2.x = temPos[i].x;
			temVector2.y = temPos[i].y;
			pos.Add(temVector2);
		}
		pos.Add(new Vector2(targetPos.x,targetPos.y));
		
		return pos;
	}
	
	/// <summary>
	/// Runs cross-scene pathfinding with the current scene id and the player's current position.
	/// </summary>
	public void MoveMyLocate()
	{
		int sceneId = m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID;
		FunFindingPath(sceneId, PlayerMine.transform.localPosition);//jump到原先位置
	}
	
	//跨地图寻路
	public void FunFindingPath(int targetScenceID, Vector3 pos,bool findTarger = false,float x = 0,float y = 0,float z = 0)
	{
		// Public entry, refused while a map is loading; otherwise it drives PlayerMine.
		if (GameSceneHandle.s_isLoadingMap)//在加入场景中
		{
			log.Error("正在加载地图");
			return;
		}
		log.Debug("目标地图:" + targetScenceID + " pos:" + pos+ "findTarger"+findTarger+" x"+x+"y"+y+"z"+z);

		FunFindingPath(PlayerMine, targetScenceID, pos,findTarger,x,y,z);
	}

	/// <summary>
	/// Target of the last accepted move; FunFindingPath uses it to drop repeated clicks on the same
	/// point, and zero means none.
	/// </summary>
	Vector3 prevPos = Vector3.zero;
	public void ResetPrevPos()
	{
		prevPos = Vector3.zero;
	}

	/// <summary>
	/// Sends obj along an A* path to nPos. A target within 1 unit of prevPos goes on only when the
	/// local player is within 10 units of it, so repeat clicks on the same far spot are ignored.
	/// For the local player it shows or hides the click effect and reports the move; the role then
	/// gets its path, walk or ride clip and first waypoint.
	/// </summary>
	public void FunFindingPath(GameObject obj, Vector3 nPos)
	{

		bool tag = false;
		if (Mathf.Abs(Vector2.Distance(prevPos, nPos)) < 1)
		{
			tag = true;
		}
		//判断玩家所在位置和鼠标点击是否位置过近了，
		if (tag || obj == null)
		{
			Vector2 target = nPos;
			if(PlayerMine == null)
				return;
			Vector2 my = PlayerMine.transform.localPosition;
			
			if (Mathf.Abs(Vector2.Distance(my, target)) > 10)
			{
				log.Debug("myVec2"+my + "targetVec2"+target);
				return;
			}
		}
		//寻找路径
		//判断是否处于任务的自动导航当中

		bool isTaskAutoPlayYiZhan = MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag;
		// During automatic quest routing prevPos is cleared instead, so routed moves are not
		// filtered as repeats.
		if(!isTaskAutoPlayYiZhan){
			prevPos = nPos; //如果是自动完成情况下，不保存记录
		}else{
			prevPos = Vector3.zero;
		}

		Role role = obj.GetComponent<Role>();
		if (role == null)
		{
			return;
		}
		// While routing, a role that still has waypoints keeps its current path.
		if(isTaskAutoPlayYiZhan && role.m_Path.Count!=0){
			//处于自动寻路中,寻路队列存在且不为空
			return ;
		}
	    role.m_Path = SetAstar(obj.transform.localPosition, nPos);
		bool result = true;

		if (role.m_Path.Count == 0)//寻路完成,停止移动
		{
			result = false;
		}
		// The local player is recognised by comparing the role id with the cached role info id.
		if (m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID == role.m_nID)//玩家自己
		{
			// While auto-hang runs, the move goes to UIOnline.OnlineMove and no request is sent,
			// after role.m_Path has already been replaced.
			if(MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
			{
				MainScript.GetAnchor.GetComponent<UIOnline>().OnlineMove();
				log.Warn("正在挂机");
				return;
			}
			// The click effect shows at m_target only for untargeted moves with m_nTaskFindTarger
			// below 4.
			if (!m_bTaskRoute && MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger <4)
			{
				StopCoroutine ("OnceMoveEffect");
				ShowMoveEffect (new Vector3 (m_target.x, m_target.y, -1200)); //点击地面移动特效
			}
			else
			{
				DisableMoveEffect ();
			}
			// The server gets the move only when a path exists; the request carries the target and
			// the role's scene id.
			if (result)
			{
				MainScript.GetAnchor.GetComponent<GameSceneHandle>().SendRoleMove(nPos, role.m_nsceneID);
			}
		}
		// An empty path leaves the role as it is and hides the effect after a second.
		if (!result)
		{
			StartCoroutine("OnceMoveEffect");
			return;
		}
		// Riding roles play RIDE2 on rider and horse; m_sCurState becomes MOVE1 either way, which
		// SetRoleHorse reads to choose its clip.
		Transform temHorse = obj.transform.FindChild("horse");
		if (temHorse != null)
		{
			role.Play("RIDE2", WrapMode.Loop);
			Animation temHorseAnimation = temHorse.GetComponent<Animation>();
			temHorseAnimation.Play("RIDE2");
			temHorseAnimation["RIDE2"].wrapMode = WrapMode.Loop;

		}
		else			
		{
			role.Play("MOVE1", WrapMode.Loop);
		}
		
		role.m_sCurState = "MOVE1";
		// The first waypoint becomes the immediate target, at the object's own z.
		role.m_vTargetPos = new Vector3(role.m_Path[0].x, role.m_Path[0].y, obj.transform.localPosition.z);
	}
	
	//跨地图寻路 用在Player的自动寻路当中
	private void FunFindingPath(GameObject obj, int targetScenceID, Vector3 pos,bool findTarger = false,float x = 0,float y = 0,float z = 0)
	{
		// Same scene: when findTarger is set and pos is impassable, the fallback (x, y, z) is
		// used. Other scene: Dijkstra gives the scene route, and the player walks to the first
		// portal in the position table that lies in the current scene and leads to a scene on the
		// route, checked in route order. With no scene id yet, or no such portal, nothing moves.
		if (play == null || play.m_nsceneID == 0)
		{
			return;
		}
		//NPC寻路
		if (targetScenceID == play.m_nsceneID)//is same scence
		{
			//写下任务脚本，可能抛出该物体不可以行走，那么直接飞到任务目标点进行交互
			if(findTarger && !MyAstar.AStar.GetInstance().IsPosCanPass( pos)){
				log.Error("该地方不可以走，用预备坐标");
				pos = new Vector3(x,y,z);
			}
			FunFindingPath(obj, pos);
			return;
		}
		
		//需要跨场景
		if (!MainScript.GetDataBase.scene.ContainsKey(play.m_nsceneID))
		{
			log.Error("targetScenceid is null" + play.m_nsceneID);
			return;
		}
		
		List<int> temPath = Dijkstra.getInstace().findPath(play.m_nsceneID,targetScenceID);
		for(int i=0;i<temPath.Count;i++){
			if(temPath[i]==targetScenceID){
				//已经进入目标地图
				foreach(KeyValuePair<int,BasePositionTemplate> item in MainScript.GetDataBase.position){
					if(item.Value.m_nTargetID==targetScenceID&&play.m_nsceneID==item.Value.m_nMapID)
					{
						//找到相关传送点，点击过去
						FunFindingPath(obj, item.Value.m_vPosition);
						return ;
					}
				}
			}
			
			//未进入目标地图
			foreach(KeyValuePair<int,BasePositionTemplate> item in MainScript.GetDataBase.position){
				if(item.Value.m_nTargetID==temPath[i]&&play.m_nsceneID==item.Value.m_nMapID)
				{
					//找到相关传送点，点击过去
					FunFindingPath(obj, item.Value.m_vPosition);
					return ;
				}
				
			}
		}
		
	}

	#endregion

	/// <summary>
	/// 控制其他玩家显隐类型，创建时调用
	/// 与场景、首次进入加载其他玩家时不同，需要对场景资源等进行检测
	/// 场景敌我判断不能进行设置
	/// </summary>
	private void SystemSetPlayShowType()
	{
		// 取得玩家自己是否允许显示角色的名字
		bool isShowName = MainScript.GetAnchor.GetComponent<UIGameSettingHandle>().IsShowPlayerName();
		// 取得玩家自己是否允许显示角色身边的其他角色
		bool isShowAround = MainScript.GetAnchor.GetComponent<UIGameSettingHandle>().IsShowPlayerAround();
		// Applies the two settings to all tracked other players.
		SetOtherPlayModel(isShowAround);
		SetOtherPlayName(isShowName);
	}

	/// <summary>
	/// Toggles each other player's whole "shadow(Clone)" group, so name, title and shadow sprite
	/// show or hide together.
	/// </summary>
	public void SetOtherPlayName(bool isShow)
	{
		for(int i=0;i<m_otherRoleList.Count;i++){
			if(m_otherList.ContainsKey(m_otherRoleList[i].nPlayerID))
				m_otherList[m_otherRoleList[i].nPlayerID].transform.FindChild("shadow(Clone)").active = isShow;
		}
	}
	
	/// <summary>
	/// Last value given to SetOtherPlayModel; SetRoleHorse reapplies it after each mount.
	/// </summary>
	private bool isShowHorse = true;
	/// <summary>
	/// Shows or hides each other player's model and horse; showing also resets them to the idle
	/// clip, RIDE1 with a horse or WAIT without.
	/// </summary>
	public void SetOtherPlayModel(bool isShow)
	{
		isShowHorse = isShow;
		for(int i=0;i<m_otherRoleList.Count;i++){
			if(m_otherList.ContainsKey(m_otherRoleList[i].nPlayerID)){
				Role temRole = m_otherList[m_otherRoleList[i].nPlayerID];
				temRole.transform.FindChild("Role").gameObject.SetActive(isShow);
				if(temRole.transform.FindChild("horse") != null){
					temRole.transform.FindChild("horse").gameObject.SetActive(isShow);
				}
				if(isShow)
				{
					if(temRole.transform.FindChild("horse") != null){
						temRole.Play("RIDE1", WrapMode.Loop);
						Animation temHorseAnimation = temRole.transform.FindChild("horse").GetComponent<Animation>();
						temHorseAnimation.Play("RIDE1");
						temHorseAnimation["RIDE1"].wrapMode = WrapMode.Loop;					
					}else{
						temRole.Play("WAIT", WrapMode.Loop);						
					}
				}
			}
		}
	}

	#region 称号(成就)
	/// <summary>
	/// 设置玩家称号显示
	/// </summary>
	/// <param name="titleID">Title I.</param>
	/// <param name="role">Role.</param>
	public void SetPlayRoleTitle(int titleID,Role role)
	{
		// titleID 0 falls back to 40001, and unknown ids are logged and skipped. m_strPicture "0"
		// means a text title in the "achivement" label, coloured by value level, with the texture
		// hidden; a name containing "0" disables the label and returns. Any other picture loads
		// AchievementTexture/<picture> into the "Texture" child and hides the label.
		if (titleID == 0)
		{
			titleID = 40001;
		}
		if (!MainScript.GetDataBase.title.ContainsKey(titleID))
		{
			log.Debug("title  id is error =="+titleID);
			return;
		}
		
		BaseTitleTemplate temTitle = MainScript.GetDataBase.title[titleID];
		
		//判断当前的称号属于成就还是名人堂
		if(temTitle.m_strPicture == "0")
		{
			Color32 newColor = GameColor.GetRefineColor(temTitle.m_nValueLevel);

			if (role != null){
				UILabel achieveLabel = role.transform.FindChild("shadow(Clone)/achivement").GetComponent<UILabel>();
				if (temTitle.m_strName.Contains("0"))  //拿到无的时候
				{
					achieveLabel.enabled = false;
					return;
				}else
				{
					role.transform.FindChild("shadow(Clone)/achivement").gameObject.SetActive(true);
					achieveLabel.enabled = true;
				}
				achieveLabel.text = GameColor.GetColorStr("<" + temTitle.m_strName + ">" , newColor);

				if (role.transform.FindChild("shadow(Clone)/Texture") != null)
				{
					role.transform.FindChild("shadow(Clone)/Texture").gameObject.SetActive(false);
				}
			}
		}
		else
		{
			Texture2D namesTex = LoadResources.GetResourceTexture2D("AchievementTexture/" + temTitle.m_strPicture) as  Texture2D;
			if (role != null)
			{
				role.transform.FindChild("shadow(Clone)/Texture").gameObject.SetActive(true);
				
				UITexture temTexture = role.transform.FindChild("shadow(Clone)/Texture").GetComponent<UITexture>();
				temTexture.enabled = true;
				temTexture.mainTexture = namesTex;
				
				if(role.transform.FindChild("shadow(Clone)/achivement") != null)
				{
					role.transform.FindChild("shadow(Clone)/achivement").gameObject.SetActive(false);
				}
			}

		}
		
	}
	/// <summary>
	/// 设置自己成就称号
	/// </summary>
	public void SetMyTitle(){
		// Reapplies the local player's title from the cached role info; nothing happens before
		// play exists.
		if (play == null)
		{
			return;
		}
		int titleId = m_GameSocket.m_roleMessage.m_roleInfoNode.nTitleID;
		SetPlayRoleTitle(titleId,play);
	}
	#endregion

    //清除城镇NPC和其他玩家
	public void ClearScenceNpcPlayer()
	{
		// Clears the scene for a switch: other players, NPCs, boxes, monsters, the local player's
		// wrapper and the move effect. PlayerMine is set to null so LoadPlayer builds it again.
		ClearOtherPlayer ();//去地图上清除其他玩家
		RemoveNPCList();
		RemoveBoxList();
		RemoveSceneMonsterList();
        if (PlayerMine)
        {
            Destroy(PlayerMine);
            PlayerMine = null;
        }
		if(m_moveEffect!=null)
			m_moveEffect.active = false;
	}

    /// <summary>
    /// 播放切换场景的响应
    /// </summary>
	public void SwitchScene()
	{
		// Scene id is zeroed before the clear, then set from the switch packet along with x and y,
		// which are also copied into play.m_Pos before the new scene load is requested.
		RoleInfoNode roleNode = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode;
		roleNode.nSceneID = 0;
		battleChangeScene = false;
		ClearScenceNpcPlayer();
		
		SwitchSceneNode node = MainScript.m_GameSocket.m_sceneMessage.m_switchSceneNode;
		roleNode.nSceneID = node.nSceneID;
		log.Error("切换场景 ,当前场景id为 ： "+roleNode.nSceneID);
		roleNode.sPosX = node.sPosX;
		roleNode.sPosY = node.sPosY;
		
		Vector3 temPos = play.m_Pos;
		temPos.x = roleNode.sPosX;
		temPos.y = roleNode.sPosY;
		play.m_Pos = temPos;
		
		
		MainScript.GetAnchor.GetComponent<GameSceneHandle>().SendLoadScene();
	}
	#region 时装
	//请求时装信息
	public void SendClothesInfo()
	{
		// Same send pattern as SendGetRoleInfo with sub command 6.
		log.Debug("时装打开面板");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0),
		                                     13, 6 );
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
	//购买时装
	public void SendBuyClothes(int clothesId)
	{
		// Sub command 7 with one int payload, the cloth id; GetByteLenght gets 1 for that one
		// field.
		log.Warn("购买时装"+clothesId);
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1),
		                                     13, 7 );
		m_GameSocket.m_SendCache.WriteInt(clothesId);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
	//穿时装
	public void SendWearClothes(int clothesId)
	{
		// Sub command 8 with the same one-int payload as buying.
		log.Debug("穿时装"+clothesId);
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1),
		                                     13, 8 );
		m_GameSocket.m_SendCache.WriteInt(clothesId);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
	/// <summary>
	/// Swaps the local player's model for the given clothes, keeping job and current weapons.
	/// </summary>
	public void ChangeMyClothModel(int clothId)
	{
		if(play!=null){
			RoleInfoNode rol = m_GameSocket.m_roleMessage.m_roleInfoNode;
			ChangeRoleModel(play,clothId,rol.nWeaponID,rol.sProfession);
		}

	}
	
	/// <summary>
	/// Loads the new body under the wrapper at the old model's local position, scale and rotation,
	/// moves the weapons from the old bones to the new ones, renames it "Role" and destroys the old
	/// model. For the local player prevPos is cleared so the next click on the same spot is not
	/// dropped.
	/// </summary>
	public void ChangeRoleModel(Role role, int clotheId,int WeaponId,int profession)
	{
		string model = "role" + profession + "001";
		if (clotheId != 0 && MainScript.GetDataBase.clothes.ContainsKey(clotheId))
		{
			BaseClothesTemplate temBase = MainScript.GetDataBase.clothes[clotheId];
			model = temBase.m_model;
		}
		
		Transform oldModel = role.transform.FindChild("Role");
		if(oldModel==null)
			log.Error("oldModel == null");
		
		Vector3 localPos = oldModel.localPosition;
		Vector3 scale = oldModel.localScale;
		Vector3 angle = oldModel.eulerAngles;

		
		GameObject newModel = LoadResources.GetResourceObject("Model/" + model, role.transform, localPos, scale, angle);
		// Job 4 moves its two weapons only when both hands hold one; other jobs move the
		// right-hand weapon if present.
		if (profession != 4)//不是射手职业的玩家
		{
			if (oldModel.transform.FindChild(m_weapon1Path).childCount > 0)
			{
				GameObject weaponone = oldModel.transform.FindChild(m_weapon1Path).GetChild(0).gameObject;
				weaponone.transform.parent = newModel.transform.FindChild(m_weapon1Path);
				weaponone.transform.localPosition = Vector3.zero;
				weaponone.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
			}
		}
		else if (oldModel.transform.FindChild(m_weapon1Path).childCount > 0 && oldModel.transform.FindChild(m_weapon2Path).childCount > 0)
		{
			Transform WeaponOneParent = oldModel.transform.FindChild(m_weapon1Path).GetChild(0);
			Transform WeaponTwoParent = oldModel.transform.FindChild(m_weapon2Path).GetChild(0);

			WeaponOneParent.parent = newModel.transform.FindChild(m_weapon1Path);
			WeaponOneParent.localPosition = Vector3.zero;
			WeaponOneParent.localRotation = Quaternion.Euler(new Vector3(270,0,0));

			WeaponTwoParent.parent = newModel.transform.FindChild(m_weapon2Path);
			WeaponTwoParent.localPosition = Vector3.zero;
			WeaponTwoParent.localRotation = Quaternion.Euler(new Vector3(270,0,0));

		}
		newModel.name = oldModel.name;
		// m_Animation is pointed at the new model before the clips below are played.
		role.m_Animation = newModel.animation;
		
		Transform oldHorse = role.transform.FindChild("horse"); 
		if (oldHorse != null)
		{
			log.Debug("人物换时装，有坐骑");
			role.Play("RIDE1", WrapMode.Loop);
			Animation temHorseAnimation = oldHorse.GetComponent<Animation>();
			temHorseAnimation.Play("RIDE1");
			temHorseAnimation["RIDE1"].wrapMode = WrapMode.Loop;
		}
		else
		{
			log.Debug("人物换时装，没有坐骑");
			role.Play("WAIT", WrapMode.Loop);
			
		}

		// The old model is destroyed only after its weapons were moved off it.
		Destroy(oldModel.gameObject);

		if (role == play)
		{
			ResetPrevPos();
		}


	}
	//创建游戏物体不是Role类
	public void ChangeRoleGameObjectModel(GameObject role, int clotheId,int profession)
	{
		// Same swap for a display model without a Role: role is the model itself, the new model
		// goes under its parent, its direct children move to layer 8, WAIT loops, and
		// RolePropertyHandle.m_Show is pointed at the new object.
		string model = "role" + profession + "001";
		if (clotheId != 0 && MainScript.GetDataBase.clothes.ContainsKey(clotheId))
		{
			BaseClothesTemplate temBase = MainScript.GetDataBase.clothes[clotheId];
			model = temBase.m_model;
		}
		
		Transform oldModel = role.transform;
		if(oldModel==null){
			log.Error("oldModel == null");
			return;
		}
		
		Vector3 localPos = oldModel.localPosition;
		Vector3 scale = oldModel.localScale;
		Vector3 angle = oldModel.eulerAngles;
		
		GameObject newModel = LoadResources.GetResourceObject("Model/" + model, role.transform.parent, localPos, scale, angle);

        Transform temtransform = newModel.transform;
        for (int i = 0; i < temtransform.childCount; i++)
        {
            temtransform.GetChild(i).gameObject.layer = 8;
        }

		if (profession != 4)//不是射手职业的玩家
		{
			if (oldModel.transform.FindChild(m_weapon1Path).childCount > 0)
			{
				GameObject weaponone = oldModel.transform.FindChild(m_weapon1Path).GetChild(0).gameObject;
				weaponone.transform.parent = newModel.transform.FindChild(m_weapon1Path);
				weaponone.transform.localPosition = Vector3.zero;
				weaponone.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
			}
		}
		else if (oldModel.transform.FindChild(m_weapon1Path).childCount > 0 && oldModel.transform.FindChild(m_weapon2Path).childCount > 0)
		{
			Transform WeaponOneParent = oldModel.transform.FindChild(m_weapon1Path).GetChild(0);
			Transform WeaponTwoParent = oldModel.transform.FindChild(m_weapon2Path).GetChild(0);
			
			WeaponOneParent.parent = newModel.transform.FindChild(m_weapon1Path);
			WeaponOneParent.localPosition = Vector3.zero;
			WeaponOneParent.localRotation = Quaternion.Euler(new Vector3(270,0,0));
			
			WeaponTwoParent.parent = newModel.transform.FindChild(m_weapon2Path);
			WeaponTwoParent.localPosition = Vector3.zero;
			WeaponTwoParent.localRotation = Quaternion.Euler(new Vector3(270,0,0));
		}
		newModel.name = oldModel.name;
		Animation newAnimation = newModel.GetComponent<Animation>();
		newAnimation["WAIT"].wrapMode = WrapMode.Loop;
		newAnimation.Play("WAIT");
		Destroy(oldModel.gameObject);
		MainScript.GetAnchor.GetComponent<RolePropertyHandle>().m_Show = newModel;
	}
	
	//换坐骑
	public void HorseChange_Event(CmdNode cmdNode)
	{
		// Horse change for other players; the local player's horse is refreshed in
		// ReturnGetRoleInfo.
		PlayerHorseNode playerHorse = cmdNode as PlayerHorseNode;
		int		playerId = playerHorse.playerId;//角色Id
		int		horseId = playerHorse.HorseId;
		int		speed = playerHorse.Speed;
		log.Debug("playerId : "+playerId + "  horseId : "+horseId+ "  speed  : "+speed);
		if (m_otherList.ContainsKey(playerId))
		{
			Role role = m_otherList[playerId];
			role.m_Animation = role.transform.FindChild("Role").GetComponent<Animation>();
			SetRoleHorse(m_otherList[playerId].gameObject,role,horseId,playerHorse.Speed);
		}
	}
	#endregion

    /// <summary>
    /// Dispatches scene packets by subCmd to the handlers above; unknown sub commands are logged
    /// with main and sub command.
    /// </summary>
    public void ReceiveData(CmdNode cmdNode)
    {
        switch (cmdNode.subCmd)
        {
            case 2:
			MainScript.GetAnchor.GetComponent<GameSceneHandle>().HandleSceneDta();//加载地图NPC
                break;

            case 1:
                RoleMove(cmdNode);
                break;

            case 3:
                CreateRole(cmdNode);
                break;

            case 4:
                RemoveRole(cmdNode);
                break;

            case 5:
                // A scene switch during battle only sets battleChangeScene; SwitchScene clears it
                // when it runs.
                if (!BattleHandle.m_bBattleState)
                {
                    if (MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>() != null)
                    {
                        SwitchScene();
                    }
                }
                else
                {
                    if (MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>() != null)
                    {
                        battleChangeScene = true;
                    }
                }
                break;

            case 7:
                LoadSceneMonster(cmdNode);
                break;

            case 8: //小boss消失时，再做此处理
                RemoveSceneMonster(cmdNode);
                break;

			case 9:
				  MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().SetRaidMonsterState(cmdNode);
				break;

			case 11:
				LoadOtherPlayer(cmdNode);
				break;

			case 6:
                RoleLocate(cmdNode);
                break;
			case 10:
				RoleChangeCloth(cmdNode);
				break;

			case 14:
				RoleChangeSchool(cmdNode);
				break;

			case 15:
				SetMyTitle();
				break;
			case 16:
				HorseChange_Event(cmdNode);
				break;
            case 12:
				HuntingAddBox(cmdNode);
				break;

			case 13:
				HuntingDeleteBox(cmdNode);
				break;

            default:
				log.Error("error scene message:" + cmdNode.mainCmd + " " + cmdNode.subCmd);
                break;

        }
    }

	/// <summary>
	/// Entry of m_RoleInfo: job number, model path and head icon name.
	/// </summary>
	public class Player
	{
		public int m_nJob;
		public string m_sPath;
		public string m_Icon;
	}
}
