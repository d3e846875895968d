/*
 * Runs the client side of a two-school battle map. A throttled Update loop shows or removes the
 * battle HUD and the scene markers. While the countdown node reports an active phase, it compares
 * the player's position with the flag and founder locations and sends attack, enter, leave and
 * challenge requests. Server replies come in through ReceiveData, which switches on ReceiveState
 * and hands each reply to a method that reads the matching node in m_GameSocket.m_GuildBossMessage
 * and redraws panels, bars or local flags. Side, flag ownership, founder targets and blocked areas
 * all come from IsMeInLeft's -1/1/0 result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Assets.Script.Lib.Log;

public class UISchoolFightHandle : MonoBehaviour {

	/// <summary>
	/// Six scene effects are placed. Indices 0 to 3 are the ones IsInFlag measures against as
	/// flags, and indices 4 and 5 are the ones CanMoveOut uses and CountDownTime hides in phase 2.
	/// </summary>
	private const int MAX_EFFECT = 6;
	/// <summary>
	/// Six health bars are placed. Bars 0 to 3 follow the flag list and bars 4 and 5 follow the
	/// founder list (i + MAX_FLAG) in UdpateHealthBar.
	/// </summary>
	private const int MAX_BAR = 6;
	/// <summary>
	/// Full flag health. UdpateHealthBar divides m_sHealth by it to get the bar fill.
	/// </summary>
	private const int MAX_HEALTH = 30;

	/// <summary>
	/// Base challenge range in x/y units. DistanceCanFight multiplies it by its type argument, so
	/// players must be within 100 and founders within 200.
	/// </summary>
	private const float FIGHT_DISTANCE = 100f;
	/// <summary>
	/// Radius around a flag effect's x/y position inside which IsInFlag treats the player as
	/// standing at that flag.
	/// </summary>
	private const float ATTACK_FLAG_DISTANCE = 200f;

	/// <summary>
	/// Prefix for the health bar instances. The index is appended, so names run from "HealthBar0"
	/// to "HealthBar5" and FindChild looks them up the same way.
	/// </summary>
	private const string HEALTH_BAR = "HealthBar";
	
	private GameSocket m_GameSocket = null;

	/// <summary>
	/// Each window is created on demand and destroyed by its own close handler; null means the
	/// window is not shown.
	/// </summary>
	private GameObject m_fightRuleWnd = null;
	private GameObject m_fightPanelWnd = null;
	private GameObject m_fighterListWnd = null;
	private GameObject m_mainPanel = null;
	private GameObject m_resultPanel = null;
	
	/// <summary>
	/// Anchors inside the main panel, placed at the screen's top-left and top-right corners by
	/// ShowFightMainPanel.
	/// </summary>
	private Transform m_leftPanel = null;
	private Transform m_rightPanel = null;

	/// <summary>
	/// Founder roles found lazily in the scene monster list by FightFounder. The left one holds id
	/// 1058002 and the right one 1058003; both are cleared by ClearInfo.
	/// </summary>
	private Role m_leftBoss = null;
	private Role m_rightBoss = null;

	private GameObject m_sceneRoot = null;

	/// <summary>
	/// Effect positions and health bar positions, matched by index. They are filled in Start and
	/// read as x/y only by the distance and ellipse checks.
	/// </summary>
	private Vector3[] m_PosEffectArr = null;
	private Vector3[] m_PosFlagArr = null;

	/// <summary>
	/// 1-based number of the rule button shown as selected, matching the "LeftPanel/BtnN" child
	/// names.
	/// </summary>
	private int m_prevBtnIndex = 0;
	/// <summary>
	/// Time.time of the last Update pass that did work, used for the half-second throttle.
	/// </summary>
	private float m_updateTime = 0f;
	/// <summary>
	/// Tracks which of its two x positions the left info panel is in; ChangeLeftPanel_Event reads
	/// it and flips it on each call.
	/// </summary>
	private bool m_bShowLeft = true;

	/// <summary>
	/// Time of the last countdown decrement, so CountDownTime removes at most one second per real
	/// second.
	/// </summary>
	private float m_fCountDown = 0f;          //倒计时
	/// <summary>
	/// Time of the last successful attack reply; AttackFlag waits 4 seconds after it before sending
	/// again.
	/// </summary>
	private float m_attackFlagCD = 0f;        //攻击旗阵CD
	/// <summary>
	/// FightNearestPlayer challenges nearby players only while this is true.
	/// </summary>
	public bool m_bFightCountDownEnd = true;  //是否组队比武倒计时结束
	private const string EFFECT_NAME = "effect_16003";

	/// <summary>
	/// 1-based id of the flag most recently entered or attacked, with 0 meaning none. EnterFlag
	/// reads it to decide whether a leave request is due.
	/// </summary>
	private byte m_bFlagID = 0;               //旗阵ID
	/// <summary>
	/// When set, FightFounder and DistanceCanFight stop acting and IsFightFailed reports true while
	/// the player is on the map.
	/// </summary>
	public bool m_bSchoolFightFailed = false; //门派战结束标志

	/// <summary>
	/// Flags 1 and 2 count as enemy flags for side 1 and flags 3 and 4 for side -1, as IsEnemyFlag
	/// shows.
	/// </summary>
	private const int MAX_FLAG = 4;           //最大旗阵个数

	/// <summary>
	/// True while an attack request waits for its reply. It blocks AttackFlag from sending again
	/// until UpdateAttackFlag or ProcBattleEnd clears it.
	/// </summary>
	private bool m_bSendAttackFlag = false;
	/// <summary>
	/// Set when an enter request is sent and then overwritten by the server's reply in
	/// UpdateEnterFlag, so EnterFlag sends only one enter per stay.
	/// </summary>
	private bool m_bInMyFlag = false;

	/// <summary>
	/// Polygon vertices for the area checks. They are tested as a fan of triangles from vertex 0:
	/// five left points give 3 triangles and eight right points give 6.
	/// </summary>
	private Vector2[] m_areaLeft = null;
	private Vector2[] m_areaRight = null;

	/// <summary>
	/// Rectangles given as (x, y, width, height) for IsInSpecialArea. Moving between an "in"
	/// rectangle and its "target" rectangle, in either direction, counts as a hit.
	/// </summary>
	private Rect m_inLeftRect;
	private Rect m_targetLeft;
	private Rect m_inRightRect;
	private Rect m_targetRight;
	
	/// <summary>
	/// Caches the socket and the scene root, resets the state flags and fills the fixed map
	/// coordinates. Update and the area queries index these arrays directly, so they must be filled
	/// here first.
	/// </summary>
	void Start () 
    {
		m_GameSocket = MainScript.m_GameSocket;
		m_sceneRoot = GameObject.Find("SceneRoot");

		m_bSchoolFightFailed = false;
		m_bSendAttackFlag = false;
		m_bInMyFlag = false;
		m_bFightCountDownEnd = true;
		m_bFlagID = 0;

		m_PosEffectArr = new Vector3[MAX_EFFECT];
		m_PosEffectArr[0] = new Vector3(1137,5746,-398);
		m_PosEffectArr[1] = new Vector3(572,5265,-878);
		m_PosEffectArr[2] = new Vector3(2648,5126,-1017);
		m_PosEffectArr[3] = new Vector3(2085,4693,-1450);
		m_PosEffectArr[4] = new Vector3(208,5852,-292);
		m_PosEffectArr[5] = new Vector3(3024,4722,-1421);

		m_PosFlagArr = new Vector3[MAX_BAR];
		m_PosFlagArr[0] = new Vector3(1137,6000,-2600);
		m_PosFlagArr[1] = new Vector3(572,5534,-2600);
		m_PosFlagArr[2] = new Vector3(2648,5405,-2600);
		m_PosFlagArr[3] = new Vector3(2085,4973,-2600);
		m_PosFlagArr[4] = new Vector3(340,5770,-2600);
		m_PosFlagArr[5] = new Vector3(3024,4719,-2600);

		m_areaLeft = new Vector2[5];
		m_areaLeft[0] = new Vector2(942,5267);
		m_areaLeft[1] = new Vector2(21,5527);
		m_areaLeft[2] = new Vector2(1033,6110);
		m_areaLeft[3] = new Vector2(18,6131);
		m_areaLeft[4] = new Vector2(12,5165);

		m_areaRight = new Vector2[8];
		m_areaRight[0] = new Vector2(2135,4938);
		m_areaRight[1] = new Vector2(2301,4711);
		m_areaRight[2] = new Vector2(2328,4433);
		m_areaRight[3] = new Vector2(3320,4439);
		m_areaRight[4] = new Vector2(3316,5319);
		m_areaRight[5] = new Vector2(2902,5169);
		m_areaRight[6] = new Vector2(2687,5000);
		m_areaRight[7] = new Vector2(2276,5055);

		//全图区域
		m_targetLeft = new Rect(543,5200,537,250);
		m_inLeftRect = new Rect(736,5484,808,600);
		m_targetRight = new Rect(1723,4786,977,550);
		m_inRightRect = new Rect(1684,4430,708,553);
    }


    //更新检查
	void Update () 
    {
		// Runs at most once every half second. For example, a frame at 10.3 after a pass at 10.0
		// returns at once, while a frame at 10.5 does the work.
		if(Time.time - m_updateTime < 0.50f)
		{
			return ;
		}
		m_updateTime = Time.time;

		// Without a socket or the main interface nothing runs, not even the countdown.
		if(m_GameSocket == null || MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>() == null)
		{
			return ;
		}

		// The countdown ticks before the map check, so it keeps counting off the map as long as
		// the countdown node's result is nonzero.
		CountDownTime();

		// Off the map, or with no active countdown phase, the HUD and markers are removed. The
		// m_mainPanel check makes this teardown happen only once.
		if(IsSchoolFightMap() == false || m_GameSocket.m_GuildBossMessage.m_countDownNode.m_bResult == 0)
		{
			if(m_mainPanel != null)
			{
				HideFightMainPanel();
				DeleteEffectAndHealthBar();
			}
			return ;
		}
		if(m_mainPanel == null)
		{
			ShowFightMainPanel();
		}
		// Called on every pass; it returns early once "HealthBar0" exists under the scene root.
		AddEffectAndHealthBar();

		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
		MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.SCHOOL_FIGHT;

		// Attack runs before enter/leave because both write m_bFlagID. The player and founder
		// challenges follow.
		AttackFlag();

		EnterFlag();

		FightNearestPlayer();

		FightFounder();
	}

	//添加特效和血条
	private void AddEffectAndHealthBar()
	{
		if(m_sceneRoot == null)
		{
			m_sceneRoot = GameObject.Find("SceneRoot");
		}
		// "HealthBar0" acts as the marker that the set already exists. This keeps the per-tick
		// call from creating duplicates.
		if(m_sceneRoot == null || m_sceneRoot.transform.FindChild(HEALTH_BAR + 0) != null)
		{
			return ;
		}
		GameObject obj = Resources.Load("Windows/SchoolFight/HealthBar") as GameObject;
        for(int i = 0; i < MAX_BAR; ++i)
        {
			GameObject item = (GameObject)GameObject.Instantiate(obj);
			item.name = HEALTH_BAR + i;
			if(m_sceneRoot == null)
			{
				GameObject.Destroy(item);
				item = null;
			}
			else
			{
				item.transform.parent = m_sceneRoot.transform;
				item.transform.localPosition = m_PosFlagArr[i];
				item.transform.localScale = new Vector3(1,1,1);
			}
		}
		obj = Resources.Load("Effects/effect_16003") as GameObject;
        for(int i = 0; i < MAX_EFFECT; ++i)
        {
			GameObject item = (GameObject)GameObject.Instantiate(obj);
			item.name = EFFECT_NAME + i;
			if(m_sceneRoot == null)
			{
				GameObject.Destroy(item);
				item = null;
			}
			item.transform.parent = m_sceneRoot.transform;
			item.transform.localPosition = m_PosEffectArr[i];
			item.transform.localScale = new Vector3(1,1,1);
			// The first four effects, which are the flag positions, are shrunk to 0.65 scale; the
			// last two keep scale 1.
			if(i < MAX_FLAG)
			{
				item.transform.localScale = new Vector3(0.65f,0.65f,0.65f);
			}
		}
	}

	//删除特效和血条
	public void DeleteEffectAndHealthBar()
	{
		if(m_sceneRoot == null)
		{
			m_sceneRoot = GameObject.Find("SceneRoot");
		}
		List<Transform> transList = new List<Transform>();
		int num = m_sceneRoot.transform.childCount;
		for(int i = 0; i < num; ++i)
		{
			Transform childTrans = m_sceneRoot.transform.GetChild(i);
			if(childTrans.name.Contains(HEALTH_BAR)
			 || childTrans.name.Contains(EFFECT_NAME))
			{
				transList.Add(childTrans);
			}
		}

		foreach(Transform childTrans in transList)
		{
			GameObject.Destroy(childTrans.gameObject);
		}
	}

	//更新血条
	private void UdpateHealthBar()
	{
		if(m_sceneRoot == null)
		{
			m_sceneRoot = GameObject.Find("SceneRoot");
		}
		GuildResInfoNode resInfoNode = m_GameSocket.m_GuildBossMessage.m_resInfoNode;
		//更新旗阵
		for(int i = 0; i < resInfoNode.m_flagList.Count; i++)
		{
			GuildResInfoNode.Flag info = resInfoNode.m_flagList[i];
			Transform child = m_sceneRoot.transform.FindChild(HEALTH_BAR + i);
			Transform effectChild = m_sceneRoot.transform.FindChild(EFFECT_NAME + i);
			// A fallen flag hides both its bar and its effect. A positive health later shows them
			// again in the branch below.
			if(info.m_sHealth == 0)
			{
				if(child != null && child.gameObject.activeSelf == true)
				{
					child.gameObject.SetActive(false);
				}
				if(effectChild != null && effectChild.gameObject.activeSelf == true)
				{
					effectChild.gameObject.SetActiveRecursively(false);
				}
				continue ;
			}
			if(child != null)
			{
				// Flag health is out of MAX_HEALTH (30), so 15 gives a fill of 0.5 and "50.00%".
				float percent = info.m_sHealth / (float)MAX_HEALTH;
				child.gameObject.SetActive(true);
				child.FindChild("SpBar").GetComponent<UIFilledSprite>().fillAmount = percent;
				child.FindChild("Label").GetComponent<UILabel>().text = string.Format("{0:0.00}%",(percent * 100f));
			}
			if(effectChild != null)
			{
				effectChild.gameObject.SetActiveRecursively(true);
			}
		}

		//更新师祖
		for(int i = 0; i < resInfoNode.m_founderList.Count; i++)
		{
			GuildResInfoNode.Founder info = resInfoNode.m_founderList[i];
			Transform child = m_sceneRoot.transform.FindChild(HEALTH_BAR + (i + MAX_FLAG));
			if(child != null)
			{
				// For example, 750 current out of 1000 total gives a fill of 0.75 and the text
				// "75.00%".
				float percent = (float)info.m_nCurHealth / (float)info.m_nAllHealth;
				child.FindChild("SpBar").GetComponent<UIFilledSprite>().fillAmount = percent;
				child.FindChild("Label").GetComponent<UILabel>().text = string.Format("{0:0.00}%",(percent * 100f));
			}
		}
	}

	//展示比武规则
	public void ShowFightRule()
	{
		if(m_fightRuleWnd == null)
		{
			m_fightRuleWnd = LoadResources.GetResourceObject("Windows/SchoolFight/FightRulePanel",MainScript.GetAnchor.transform);
            m_fightRuleWnd.transform.localPosition = new Vector3(0,0,-50);

            MainScript.OpenSecondOpenUIView(m_fightRuleWnd);
		}
		if(m_fightRuleWnd == null)
		{
			return ;
		}

		// Entry 1 is the page shown, so button 1 is recorded as selected. This lets
		// FightRule_Event reset the right button's sprite on the first switch.
		m_prevBtnIndex = 1;

		for(int i = 0; i < 7; ++i)
		{
			Transform childTrans = m_fightRuleWnd.transform.FindChild("LeftPanel/Btn" + (i+1));
			if(childTrans != null && childTrans.FindChild("Label") != null)
			{
				UILabel label = childTrans.FindChild("Label").GetComponent<UILabel>();
				if(MainScript.GetDataBase.mpgz.ContainsKey(i+1) == true)
				{
					label.text = MainScript.GetDataBase.mpgz[i+1].m_strTheme;
				}
			}
		}

		Transform tmpTrans = m_fightRuleWnd.transform.FindChild("RightPanel/Label");
		if(tmpTrans != null)
		{
			UILabel label = tmpTrans.GetComponent<UILabel>();
			if(MainScript.GetDataBase.mpgz.ContainsKey(1) == true)
			{
				label.text = ConversionState.GetTextWithNewLine(MainScript.GetDataBase.mpgz[1].m_strContent);
			}
		}

		tmpTrans = m_fightRuleWnd.transform.FindChild("RightPanel/TitleInfo/Title");
		if(tmpTrans != null)
		{
			UILabel label = tmpTrans.GetComponent<UILabel>();
			if(MainScript.GetDataBase.mpgz.ContainsKey(1) == true)
			{
				label.text = ConversionState.GetTextWithNewLine(MainScript.GetDataBase.mpgz[1].m_strTheme);
			}
		}
	}

	//点击比武规则具体类型
	public void FightRule_Event(int index)
	{
		if(m_fightRuleWnd == null)
		{
			return ;
		}
		if(m_prevBtnIndex == index)
		{
			return ;
		}
		
		Transform curBtnTrans = m_fightRuleWnd.transform.FindChild("LeftPanel/Btn" + index);
		curBtnTrans.GetComponentInChildren<UISprite>().spriteName = "btnl_01";
		Transform preBtnTrans = m_fightRuleWnd.transform.FindChild("LeftPanel/Btn" + m_prevBtnIndex);
		if(preBtnTrans != null)
		{
			preBtnTrans.GetComponentInChildren<UISprite>().spriteName = "btnl_02";
		}
		m_prevBtnIndex = index;

		if(MainScript.GetDataBase.mpgz.ContainsKey(index) == true)
		{
			//更新比武规则描述
			Transform tmpTrans = m_fightRuleWnd.transform.FindChild("RightPanel/Label");
			string str = ConversionState.GetTextWithNewLine(MainScript.GetDataBase.mpgz[index].m_strContent);
			tmpTrans.GetComponent<UILabel>().text = str;
			//更新比武规则标题
			tmpTrans = m_fightRuleWnd.transform.FindChild("RightPanel/TitleInfo/Title");
			str = MainScript.GetDataBase.mpgz[index].m_strTheme;
			tmpTrans.GetComponent<UILabel>().text = str;
            //物品展示面板
			tmpTrans = m_fightRuleWnd.transform.FindChild("RightPanel/ItemPanel");
			// The item panel is visible only on rule entry 1.
			tmpTrans.gameObject.SetActive(index == 1);
		}
	}

	//关闭比武规则
	public void FightRule_Close(int index)
	{
		if(m_fightRuleWnd != null)
		{
			GameObject.Destroy(m_fightRuleWnd);
			m_fightRuleWnd = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
        MainScript.closeSecondOpenUIView();
	}

	//显示门派战主面板
	public void ShowFightMainPanel()
	{
		if(m_mainPanel == null)
		{
			GameObject mainWnd = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
			if(mainWnd == null)
			{
				return ;
			}

			m_mainPanel = LoadResources.GetResourceObject("Windows/SchoolFight/FightMainPanel",MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)"));
			m_mainPanel.transform.localPosition = new Vector3(0,0,0);

			float width = UIGameMainInterfaceHandle.m_uiWidth;
			float height = UIGameMainInterfaceHandle.m_uiHeight;

			m_leftPanel = m_mainPanel.transform.FindChild("LeftPanel");
			m_rightPanel = m_mainPanel.transform.FindChild("RightPanel");
			// The parent's origin is the screen centre, so (-w/2, h/2) and (w/2, h/2) are the
			// top-left and top-right corners.
			m_leftPanel.localPosition = new Vector3(-width/2,height/2,0);
			m_rightPanel.localPosition = new Vector3(width/2,height/2,0);

			// An x of 123 is the position the first ChangeLeftPanel_Event call leaves, moving it
			// to -123.
			m_leftPanel.FindChild("Panel").localPosition = new Vector3(123,-365,0);
			m_rightPanel.FindChild("Panel1").localPosition = new Vector3(-400,-70,0);
			m_rightPanel.FindChild("Panel2").localPosition = new Vector3(-65,-70,0);
		}
	}

	//隐藏门派战主面板
	private void HideFightMainPanel()
	{
		if(m_mainPanel != null)
		{
			GameObject.Destroy(m_mainPanel);
			m_mainPanel = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	//设置左侧界面显示状态
	public void ChangeLeftPanel_Event(int index)
	{
		// Trace from the start: m_bShowLeft is true, so the first call moves the panel to x -123,
		// sets the arrow's x scale to -18 and flips the flag to false; the next call restores 123
		// and 18.
		int pos = m_bShowLeft ? -123 : 123; 
		m_leftPanel.FindChild("Panel").localPosition = new Vector3(pos,-365,0);
		m_leftPanel.FindChild("Panel/Btn/SpDir").localScale = new Vector3(m_bShowLeft ? -18 : 18,35,0);

		m_bShowLeft = m_bShowLeft ? false : true;
	}

	//是否门派战地图区域
	public bool IsSchoolFightMap()
	{
		if(m_GameSocket != null)
		{
			RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
			int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(roleInfoNode);
			if(sceneId == 18)
			{
				return true;
			}
		}
		return false;
	}

	//展示门派战详情面板
	public void ShowSchoolFightPanel(Transform parent)
	{
		if(parent == null)
		{
			return ;
		}
		if(m_fightPanelWnd == null)
		{
			m_fightPanelWnd = LoadResources.GetResourceObject("Windows/SchoolFight/FightInfoPanel",parent);
			m_fightPanelWnd.transform.localPosition = new Vector3(-400,196,-1);
		}

		SendGetDevelopInfo();
	}

	//隐藏门派战详情面板
	public void HideSchoolFightPanel()
	{
		if(m_fightPanelWnd != null)
		{
			GameObject.Destroy(m_fightPanelWnd);
			m_fightPanelWnd = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	//查看本派的单项贡献
	public void FightDevelop_Event(int index)
	{
        log.Debug("FightDevelop_Event");
		SendGetDevelopInfo();
	}

	//查看比武挑战详情
	public void FightChallenge_Event(int index)
	{
		SendGetFightInfo();
	}

	//查看派出人员名单
	public void FightNameList_Event(int index)
	{
		SendGetMemberInfo();
	}

	//更新项目贡献信息
	private void UpdateDevelopInfo()
	{
		if(m_fightPanelWnd == null)
		{
            return ;
		}

		Transform infoPanel = m_fightPanelWnd.transform.FindChild("RightPanel/FightInfoPanel");
		infoPanel.localPosition = new Vector3(-10000,0,0);
		Transform developPanel =  m_fightPanelWnd.transform.FindChild("RightPanel/DevelopPanel");
		developPanel.localPosition = new Vector3(0,0,0);

		Transform listPanel = m_fightPanelWnd.transform.FindChild("RightPanel/DevelopPanel/ListPanel");
		GameObject developItemObj = Resources.Load("Windows/SchoolFight/DevelopItem") as GameObject;

		if(listPanel != null && developItemObj != null)
		{
			// Walks backwards so that old rows from the last reply are removed before new ones are
			// added; only clones of the row prefab are matched.
			for(int k = listPanel.childCount - 1; k >= 0; --k)
			{
				Transform oldItem = listPanel.GetChild(k);
				if(oldItem.name == developItemObj.name + "(Clone)")
				{
					GameObject.Destroy(oldItem.gameObject);
				}
			}
		}

		GuildDevelopNode developNode = m_GameSocket.m_GuildBossMessage.m_developNode;
		for(int i = 0; i < developNode.m_bDevelopNum; ++i)
		{
			GameObject developItem = (GameObject)GameObject.Instantiate(developItemObj);
			log.Warn("item name:" + developItem.name);
			// Layer 8 is set on the row and its direct children only; deeper descendants keep
			// their prefab layer.
			developItem.layer = 8;
			for(int j = 0; j < developItem.transform.childCount; ++j)
			{
				developItem.transform.GetChild(j).gameObject.layer = 8;
			}

            //动态调整成的父物体为null，则销毁此物体。refer Unity
            if (listPanel == null)
            {
                GameObject.Destroy(developItem);
                developItem = null;
            }
            else
            {
                developItem.transform.parent = listPanel;
                // Rows step down by 76 from y 178. For example, row 0 sits at 178 and row 2 at 26.
                developItem.transform.localPosition = new Vector3(0, 178 - i * 76, -2);
                developItem.transform.localScale = new Vector3(1, 1, 1);
            }

            //处理动态调整成的此物体不为空（这里既是动态添加的物体的作用），动态确定它下面的节点的值
			if(developItem != null)
			{
				GuildDevelopNode.DevelopInfo developInfo = developNode.m_developInfoList[i];
				developItem.transform.FindChild("Label1").GetComponent<UILabel>().text = developInfo.m_bRank.ToString();
				developItem.transform.FindChild("Label2").GetComponent<UILabel>().text = developInfo.m_strName;
				developItem.transform.FindChild("Label3").GetComponent<UILabel>().text = developInfo.m_nDevelop.ToString();
				// Hiding the background on even rows gives the list alternating row shading.
				if((i%2) == 0)
				{
					developItem.transform.FindChild("SpBg").gameObject.SetActive(false);
				}
			}
		}

		listPanel.GetComponent<UIDraggablePanel>().ResetPosition();
	}

	//展示每轮比武详情
	private void ShowFightInfo()
	{
		if(m_fightPanelWnd == null)
		{
			return ;
		}
		Transform developPanel = m_fightPanelWnd.transform.FindChild("RightPanel/DevelopPanel");
		developPanel.localPosition = new Vector3(-10000,0,0);
		Transform infoPanel =  m_fightPanelWnd.transform.FindChild("RightPanel/FightInfoPanel");
		infoPanel.localPosition = new Vector3(0,0,0);

		Transform infoLayer = infoPanel.FindChild("InfoLayer");

		GuildChallengeNode challengeNode = m_GameSocket.m_GuildBossMessage.m_challengeNode;
		int num = challengeNode.m_bChallengeNum;
		for(int i = 0; i < num; ++i)
		{
			GuildChallengeNode.ChallegeInfo info = challengeNode.m_challengeInfoList[i];
			//显示选手名称
			Transform nameLabelTrans = infoPanel.FindChild("NameInfoPanel/Label" + (i+1));
			if(nameLabelTrans != null)
			{
				nameLabelTrans.GetComponent<UILabel>().text = info.m_strName;
				if(info.m_bWinner == 0)
				{
					// A win level of 0 greys that entrant's name.
					nameLabelTrans.GetComponent<UILabel>().color = Color.gray;
				}
			}

			int linenum = i / 2 + 1;
			int rewardnum = i % 2 + 1;
			//显示获胜线路
			if(info.m_bWinner >= 1)
			{
				Transform lineTrans = infoLayer.FindChild("LinePart"+ linenum + "/" + "Part"+ linenum + "-1" + rewardnum);
				lineTrans.gameObject.SetActive(true);
			}
			if(info.m_bWinner >= 2)
			{
				Transform lineTrans = infoLayer.FindChild("LinePart"+ linenum + "/" + "Part"+ linenum + "-21");
				lineTrans.gameObject.SetActive(true);
			}
			//显示最终获胜线路
			if(info.m_bWinner >= 3)
			{
				if(i < 4)
				{
					infoLayer.FindChild("Part1-3").gameObject.SetActive(true);
					infoLayer.FindChild("Part2-3").gameObject.SetActive(false);
				}
				else
				{
					infoLayer.FindChild("Part1-3").gameObject.SetActive(false);
					infoLayer.FindChild("Part2-3").gameObject.SetActive(true);
				}
			}
		}
	}

	//关闭名单面板
	public void CloseNameList_Event(int index)
	{
		if(m_fighterListWnd != null)
		{
			GameObject.Destroy(m_fighterListWnd);
			m_fighterListWnd = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	//设置出战成员
	public void SetFightMember(int index)
	{
		log.Debug("设置出战成员id:" + index);
		if(m_fighterListWnd == null)
		{
			return ;
		}

		Transform listPanel = m_fighterListWnd.transform.FindChild("ListPanel");
		int num = listPanel.childCount;
		for(int i = 0; i < num; ++i)
		{
			Transform child = listPanel.GetChild(i);
			Transform spTrans = child.FindChild("Sprite");
			if(spTrans != null && spTrans.GetComponent<UIGameButtonMessage>().index == index)
			{
				if(spTrans.GetComponent<UISprite>().spriteName == "sl_yes")
				{
					SendSetMemberInfo(index,0);
				}
				else
				{
					SendSetMemberInfo(index,1);
				}
			}
		}
	}

	//展示出战名单
	private void ShowMemberPanel()
	{
		if(m_fighterListWnd == null)
		{
			m_fighterListWnd = LoadResources.GetResourceObject("Windows/SchoolFight/FighterList",MainScript.GetAnchor.transform);
            m_fighterListWnd.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
            MainScript.OpenSecondOpenUIView(m_fighterListWnd);
		}
		if(m_fighterListWnd == null)
		{
			return ;
		}
		UpdateFighterNum();

		bool bCanSet = CanSetMember();

		Transform listPanel = m_fighterListWnd.transform.FindChild("ListPanel");
		GameObject fighterItemObj = Resources.Load("Windows/SchoolFight/FighterItem") as GameObject;

		GuildShowMemberNode memberNode = m_GameSocket.m_GuildBossMessage.m_showMemberNode;
		for(int i = 0; i < memberNode.m_sPlayerNum; ++i)
		{
			GameObject fighterItem = (GameObject)GameObject.Instantiate(fighterItemObj);
			fighterItem.layer = 8;
			for(int j = 0; j < fighterItem.transform.childCount; ++j)
			{
				fighterItem.transform.GetChild(j).gameObject.layer = 8;
			}

			if(listPanel == null)
			{
				GameObject.Destroy(fighterItem);
				fighterItem = null;
			}
			else
			{
				fighterItem.transform.parent = listPanel;
				// Rows step down by 83 from y 113, so row 1 sits at 30.
				fighterItem.transform.localPosition = new Vector3(0,113 - i * 83,-2);
				fighterItem.transform.localScale = new Vector3(1,1,1);
			}
			if(fighterItem != null)
			{
				GuildShowMemberNode.FighterInfo memberInfo = memberNode.m_fighterList[i];
				fighterItem.transform.FindChild("Label1").GetComponent<UILabel>().text = memberInfo.m_strName;
				// An empty school job falls back to the default ordinary-member text.
				string schoolJobStr = memberInfo.m_strSchoolJob.Length == 0 ? "普通成员" : memberInfo.m_strSchoolJob;
				fighterItem.transform.FindChild("Label2").GetComponent<UILabel>().text = schoolJobStr;
				fighterItem.transform.FindChild("Label3").GetComponent<UILabel>().text = memberInfo.m_bLevel.ToString();
				fighterItem.transform.FindChild("Label4").GetComponent<UILabel>().text = ConversionState.GetRoleJob(memberInfo.m_sPlayerJob);
				fighterItem.transform.FindChild("Label5").GetComponent<UILabel>().text = memberInfo.m_nPower.ToString();
				// Offline members have all five labels greyed.
				if(memberInfo.m_bOnline == 0)
				{
					for(int k = 1; k <= 5; ++k)
					{
						fighterItem.transform.FindChild("Label" + k).GetComponent<UILabel>().color = Color.gray;
					}
				}
				string spName = memberInfo.m_bIsFight == 0 ? "sl_not" : "sl_yes";
				fighterItem.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = spName;
				fighterItem.transform.FindChild("Sprite").GetComponent<UIGameButtonMessage>().index = memberInfo.m_nID;
				if(bCanSet == false)
				{
					fighterItem.transform.FindChild("Sprite").GetComponent<BoxCollider>().enabled = false;
				}

				if((i%2) == 0)
				{
					fighterItem.transform.FindChild("SpBg").gameObject.SetActive(false);
				}
			}
		}
	}

	//更新出战人数
	private void UpdateFighterNum()
	{
		if(m_fighterListWnd == null)
		{
			return ;
		}
		// Shows the count of members marked to fight against a fixed cap, for example "7/15".
		Transform labelTrans = m_fighterListWnd.transform.FindChild("LabelNum");
		if(labelTrans != null)
		{
			int num = m_GameSocket.m_GuildBossMessage.m_showMemberNode.FighterNum();
			labelTrans.GetComponent<UILabel>().text = num + "/15";
		}
	}

	//自身是否可以设置出战成员
	private bool CanSetMember()
	{
		bool ret = false;
		int schoolPosition = m_GameSocket.m_roleMessage.m_roleInfoNode.schoolPosition;
		if(schoolPosition >= 1 && schoolPosition <= 4)
		{
			ret = true;
		}
		return ret;
	}

	//更新设置出战成员是否成功
	private void UpdateSetMember()
	{
		GuildSetMemberNode setMemberNode = m_GameSocket.m_GuildBossMessage.m_setMemberNode;
		if(setMemberNode.m_bResult == 1)
		{
			string text = "设置成员成功";
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(text,new Vector3(0,0,-0.2f));

			Transform listPanel = m_fighterListWnd.transform.FindChild("ListPanel");
			int num = listPanel.childCount;
			for(int i = 0; i < num; ++i)
			{
				Transform child = listPanel.GetChild(i);
				Transform spTrans = child.FindChild("Sprite");
				if(spTrans != null && spTrans.GetComponent<UIGameButtonMessage>().index == setMemberNode.m_nPlayerID)
				{
					if(spTrans.GetComponent<UISprite>().spriteName == "sl_yes")
					{
						spTrans.GetComponent<UISprite>().spriteName = "sl_not";
						m_GameSocket.m_GuildBossMessage.m_showMemberNode.SetMemberFight(setMemberNode.m_nPlayerID,false);
					}
					else
					{
						spTrans.GetComponent<UISprite>().spriteName = "sl_yes";
						m_GameSocket.m_GuildBossMessage.m_showMemberNode.SetMemberFight(setMemberNode.m_nPlayerID,true);
					}
				}
			}
		}

		UpdateFighterNum();

		setMemberNode.m_bResult = 255;
	}

	//更新资源信息
	private void UpdateResInfo()
	{
		if(m_mainPanel == null)
		{
			return ;
		}
		Transform leftResTrans = m_mainPanel.transform.FindChild("RightPanel/Panel1");
		if(leftResTrans == null)
		{
			log.Error("fight main panel's child is null");
			return ;
		}
		GuildResInfoNode resInfoNode = m_GameSocket.m_GuildBossMessage.m_resInfoNode;
		//更新派门一贡献值
		if(leftResTrans.FindChild("LabelDevelop1") != null)
		{
			leftResTrans.FindChild("LabelDevelop1").GetComponent<UILabel>().text = resInfoNode.m_nScore1.ToString();
		}
		//更新派门一名称
		if(leftResTrans.FindChild("LabelName1") != null)
		{
			leftResTrans.FindChild("LabelName1").GetComponent<UILabel>().text = resInfoNode.m_strGuildName1;
		}
		//更新派门一总资源
		if(leftResTrans.FindChild("LabelRes1") != null)
		{
			leftResTrans.FindChild("LabelRes1").GetComponent<UILabel>().text = resInfoNode.m_nResPoint1.ToString();
		}
		//更新派门二贡献值
		if(leftResTrans.FindChild("LabelDevelop2") != null)
		{
			leftResTrans.FindChild("LabelDevelop2").GetComponent<UILabel>().text = resInfoNode.m_nScore2.ToString();
		}
		//更新派门二名称
		if(leftResTrans.FindChild("LabelName2") != null)
		{
			leftResTrans.FindChild("LabelName2").GetComponent<UILabel>().text = resInfoNode.m_strGuildName2;
		}
		//更新派门二总资源
		if(leftResTrans.FindChild("LabelRes2") != null)
		{
			leftResTrans.FindChild("LabelRes2").GetComponent<UILabel>().text = resInfoNode.m_nResPoint2.ToString();
		}
		//更新派门剩余时间
		if(leftResTrans.FindChild("LabelTime") != null)
		{
			leftResTrans.FindChild("LabelTime").GetComponent<UILabel>().text = resInfoNode.m_sLeftTime.ToString();
		}
	}

	//更新玩家个人界面信息
	private void UpdatePersonalInfo()
	{
		if(m_mainPanel == null)
		{
			return ;
		}
		Transform infoTrans = m_mainPanel.transform.FindChild("LeftPanel/Panel/InfoPanel");
		if(infoTrans == null)
		{
			log.Error("fight main panel's child is null");
			return ;
		}
		GuildPersonalInfoNode personalNode = m_GameSocket.m_GuildBossMessage.m_personalInfoNode;
		GuildResInfoNode resInfoNode = m_GameSocket.m_GuildBossMessage.m_resInfoNode;
		//更新玩家个人资源贡献值的个人排名
		if(infoTrans.FindChild("LabelRank") != null)
		{
			infoTrans.FindChild("LabelRank").GetComponent<UILabel>().text = personalNode.m_sRank.ToString();
		}
		//更新玩家个人资源贡献值
		if(infoTrans.FindChild("LabelScore") != null)
		{
			infoTrans.FindChild("LabelScore").GetComponent<UILabel>().text = personalNode.m_nScore.ToString();
		}
	}

	//比武开始倒计时
	private void CountDownTime()
	{
		GuildCountDownNode countNode = m_GameSocket.m_GuildBossMessage.m_countDownNode;
		if(countNode.m_bResult == 0 || Time.time - m_fCountDown < 1f)
		{
			return ;
		}
		m_fCountDown = Time.time;
		if(countNode.m_sLeftTime > 0)
		{
			countNode.m_sLeftTime --;
		}
		if(m_mainPanel == null)
		{
			return ;
		}
		Transform infoTrans = m_mainPanel.transform.FindChild("LeftPanel/Panel/InfoPanel");
		if(infoTrans != null)
		{
			// For example, 125 seconds shows as "02:05".
			string text = string.Format("{0:D2}:{1:D2}",countNode.m_sLeftTime / 60,countNode.m_sLeftTime % 60);
			infoTrans.FindChild("LabelTime").GetComponent<UILabel>().text = text;
			text = "剩余时间：";
			if(countNode.m_bResult == 1)
			{
				text = "准备时间：";
			}
			else if(countNode.m_bResult == 2)
			{
				if(m_sceneRoot != null)
				{
					for(int i = 0; i < 2; ++i)
					{
						Transform child = m_sceneRoot.transform.FindChild(EFFECT_NAME + (i + MAX_FLAG));
						if(child != null && child.gameObject.activeSelf == true)
						{
							child.gameObject.SetActive(false);
						}
					}
				}
			}
			Transform childTrans = infoTrans.FindChild("LabelText2");
			// The prompt label is rewritten only when its text differs.
			if(childTrans != null && childTrans.GetComponent<UILabel>().text.Equals(text) == false)
			{
				childTrans.GetComponent<UILabel>().text = text;
			}
		}
	}

	//展示比武结果面板
	private void ShowFightResult()
	{
		DeleteEffectAndHealthBar();
		ClearInfo();
		m_GameSocket.m_GuildBossMessage.m_countDownNode.Clear();
		
		GuildSchoolFightEndNode endNode = m_GameSocket.m_GuildBossMessage.m_schoolFightEndNode;
		if(endNode.m_bResult == 255)
		{
			return ;
		}
		Transform temTrans = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)");
		if(temTrans == null)
		{
			return ;
		}
		m_resultPanel = LoadResources.GetResourceObject("Windows/SchoolFight/FightResult",temTrans);
		m_resultPanel.transform.localPosition = new Vector3(0,0,-300);
		// Result 0 shows Label0 and result 1 shows Label1. The result is then set to 255 so a
		// repeat call does not reopen the panel.
		if(endNode.m_bResult == 0)
		{
			m_resultPanel.transform.FindChild("Label0").gameObject.SetActive(true);
			m_resultPanel.transform.FindChild("Label1").gameObject.SetActive(false);
		}
		else if(endNode.m_bResult == 1)
		{
			m_resultPanel.transform.FindChild("Label0").gameObject.SetActive(false);
			m_resultPanel.transform.FindChild("Label1").gameObject.SetActive(true);
		}
		endNode.m_bResult = 255;
	}

	//旗阵倒下信息
	private void ShowFlagDown()
	{
		GuildFlagDownNode downNode = m_GameSocket.m_GuildBossMessage.m_flagDownNode;

		byte flagID = downNode.m_bFlagID;
		if(flagID != 0)
		{
			GuildResInfoNode resInfoNode = m_GameSocket.m_GuildBossMessage.m_resInfoNode;
			for(int i = 0; i < resInfoNode.m_flagList.Count; i++)
			{
				if(resInfoNode.m_flagList[i].m_bID == flagID)
				{
					resInfoNode.m_flagList[i].m_sHealth = 0;
					break;
				}
			}

			// Flag ids are 1-based and object suffixes 0-based. For example, flag id 3 hides
			// "HealthBar2" and the effect with suffix 2.
			Transform child = m_sceneRoot.transform.FindChild(HEALTH_BAR + (flagID - 1));
			if(child != null)
			{
				child.gameObject.SetActive(false);
			}
			Transform effectChild = m_sceneRoot.transform.FindChild(EFFECT_NAME + (flagID - 1));
			if(effectChild != null)
			{
				effectChild.gameObject.SetActiveRecursively(false);
			}
		}
	}
	//采集结果是否成功
	private void ShowCollectResult()
	{
		GuildCollectWeaponNode collectNode = m_GameSocket.m_GuildBossMessage.m_collectWeaponNode;

		if(collectNode.m_bResult != 1)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("采集失败",new Vector3(0,0,-0.1f));
		}
		else
		{
			MainScript.GetAnchor.GetComponent<CollectRewardHandle>().OpenCollectWindow(2);
		}
	}

	//关闭结果面板
	public void CloseResult_Event(int index)
	{
		if(m_resultPanel != null)
		{
			GameObject.Destroy(m_resultPanel);
			m_resultPanel = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	//是否处于自身己方区域
	private int IsInFlag(bool bEnemy)
	{
		int left = IsMeInLeft();
		if(left == 0)
		{
			return 0;
		}

		if(MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>() == null 
			|| MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine == null)
		{
			return 0;
		}

		GuildResInfoNode resInfoNode = m_GameSocket.m_GuildBossMessage.m_resInfoNode;
		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		GameObject obj = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
		string schoolName = roleInfoNode.schoolName;
		
		//旗阵信息
		for(int i = 0; i < MAX_FLAG; ++i)
		{
			// The Vector3 arguments convert to Vector2, so only x and y count toward the distance.
			float dis = Vector2.Distance(m_PosEffectArr[i],obj.transform.localPosition);
            if (dis < ATTACK_FLAG_DISTANCE)
			{
				if(bEnemy == true)
				{
					if(i < 2 && left == 1 || i >= 2 && left == -1)
					{
						return (i + 1);
					}
				}
				else
				{
					if(i < 2 && left == -1 || i >= 2 && left == 1)
					{
						return (i + 1);
					}
				}
			}
		}

		return 0;
	}

	//是否策划开始活动时间段
	private bool IsStart()
	{
		if(m_GameSocket != null && m_GameSocket.m_GuildBossMessage.m_countDownNode.m_bResult == 2)
		{
			return true;
		}
		return false;
	}

	//攻击旗阵
	private void AttackFlag()
	{
		if(IsStart() == true && Time.time - m_attackFlagCD > 4f && m_bSendAttackFlag == false)
		{
			int flagID = IsInFlag(true);
			if(IsEnemyFlag(flagID) == 1 && FlagHealth(flagID)!= 0)
			{
				m_bSendAttackFlag = true;
				m_bFlagID = (byte)flagID;
				SendAttackFlag((byte)flagID);
			}
		}
	}

	//更新攻击旗阵消息
	private void UpdateAttackFlag()
	{
		// A reply of 1 starts the 4-second cooldown and opens collect window type 3. Any reply
		// clears the pending flag.
		GuildAttackFlagNode attackNode = m_GameSocket.m_GuildBossMessage.m_attackFlagNode;
		if(attackNode.m_bResult == 1)
		{
			m_attackFlagCD = Time.time;
			MainScript.GetAnchor.GetComponent<CollectRewardHandle>().OpenCollectWindow(3);
		}
		m_bSendAttackFlag = false;
	}

	//进出旗阵
	private void EnterFlag()
	{
		if(BattleHandle.m_bBattleState)
		{
			return ;
		}
		int flagID = IsInFlag(false);
		int enemyType = IsEnemyFlag(flagID);
		if(flagID == 0 || enemyType == 1)
		{
			m_bInMyFlag = false;
		}

		if(m_bInMyFlag == false && enemyType == -1 && FlagHealth(flagID) != 0)
		{
			m_bInMyFlag = true;
			m_bFlagID = (byte)flagID;
			SendEnterFlag((byte)flagID);
		}
		else if(flagID == 0 && IsEnemyFlag(m_bFlagID) == -1)
		{
			SendLeaveFlag(m_bFlagID);
			m_bFlagID = 0;
		}
	}

	//是否处于敌方旗阵
	private int IsEnemyFlag(int flagID)
	{
		if(flagID == 0)
		{
			return 0;
		}
		int left = IsMeInLeft();
		if(left == 0)
		{
			return 0;
		}
		//判断是否敌方
		//左边
		if(left == -1)
		{
			if(flagID == 3 || flagID == 4)
			{
				return 1;
			}
		}
		//右边
		if(left == 1)
		{
			if(flagID == 1 || flagID == 2)
			{
				return 1;
			}
		}
		return -1;
	}

	//更新进入旗阵
	private void UpdateEnterFlag()
	{
		GuildEnterFlagNode enterNode = m_GameSocket.m_GuildBossMessage.m_enterFlagNode;
		m_bInMyFlag = enterNode.m_bResult == 1 ? true : false;
	}

	//更新离开旗阵消息
	private void UpdateLeaveFlag()
	{
		GuildLeaveFlagNode leaveNode = m_GameSocket.m_GuildBossMessage.m_leaveFlagNode;
		if(leaveNode.m_bResult == 1)
		{
			m_bInMyFlag = false;
			m_bFlagID = 0;
		}
	}

	//旗阵血量
	private int FlagHealth(int flagID)
	{
		GuildResInfoNode resInfoNode = m_GameSocket.m_GuildBossMessage.m_resInfoNode;
		for(int i = 0; i < resInfoNode.m_flagList.Count; i++)
		{
			if(resInfoNode.m_flagList[i].m_bID == (byte)flagID)
			{
				return resInfoNode.m_flagList[i].m_sHealth;
			}
		}
		return 0;
	}

	//旗阵是否全部倒下
	private bool IsFlagsDown()
	{
		if(IsSchoolFightMap() == false)
		{
			return true;
		}
		int left = IsMeInLeft();
		if(left == 0)
		{
			return false;
		}
		int index = left == -1 ? 3 : 1;
		for(int i = index; i < index + 2; i ++)
		{
			if(FlagHealth(i) > 0)
			{
				return false;
			}
		}

		return true;
	}

	//自动寻路是否可以走到师祖身边
	public bool CanMoveNearBoss(Vector3 pos)
	{
		if(IsFlagsDown() == false)
		{
			int left = IsMeInLeft();
			if(left == -1 && IsInRightArea(pos))
			{
				return false;
			}
			else if(left == 1 && IsInLeftArea(pos))
			{
				return false;
			}
		}

		return true;
	}

	//挑战附近玩家
	private void FightNearestPlayer()
	{
		if(m_bFightCountDownEnd == false)
		{
			return ;
		}
		Dictionary<int,Role> others = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_otherList;
		List<PlayerInfoNode> otherInfos = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_otherRoleList;
		if(others == null || otherInfos == null)
		{
			return ;
		}
		int num = otherInfos.Count;
		for(int i = 0; i < num; ++i)
		{
			PlayerInfoNode info = otherInfos[i];
			if(IsPlayerInMySchool(info) == false && others.ContainsKey(info.nPlayerID))
			{
				Role role = others[info.nPlayerID];
				if(role != null && DistanceCanFight(role,1))
				{
					SendFightPlayer(info.nPlayerID);
				}
			}
		}
	}

	//挑战师祖
	private void FightFounder()
	{
		if(m_bSchoolFightFailed || IsStart() == false || m_sceneRoot == null)
		{
			return ;
		}
		if(m_leftBoss == null)
		{
			List<Role> moster = m_GameSocket.m_sceneMessage.sceneMosterList;
			for(int i = 0; i < moster.Count; ++i)
			{
				if(moster[i].id == 1058002)
				{
					m_leftBoss = moster[i];
					break;
				}
			}
		}
		if(m_rightBoss == null)
		{
			List<Role> moster = m_GameSocket.m_sceneMessage.sceneMosterList;
			for(int i = 0; i < moster.Count; ++i)
			{
				if(moster[i].id == 1058003)
				{
					m_rightBoss = moster[i];
					break;
				}
			}
		}

		int left = IsMeInLeft();
		if(left == -1 && DistanceCanFight(m_rightBoss,2))
		{
			SendFightFounder(1058003);
			return ;
		}
		else if(left == 1 && DistanceCanFight(m_leftBoss,2))
		{
			SendFightFounder(1058002);
			return ;
		}
	}

	//是否同门派
	private bool IsPlayerInMySchool(PlayerInfoNode info)
	{
		if(m_GameSocket == null)
		{
			return false;
		}
		RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
		if(roleInfo.SchoolId == info.nSchoolID)
		{
			return true;
		}

		return false;
	}
	//判断自身离目标是否足够近
	private bool DistanceCanFight(Role role,int type)
	{
		if(m_bSchoolFightFailed || role == null)
		{
			return false;
		}
		GameObject mine = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
		if(mine == null)
		{
			return false;
		}
		float dis = Vector2.Distance(role.transform.localPosition,mine.transform.localPosition);
		float distanceFight = FIGHT_DISTANCE * type;
		if(dis < distanceFight)
		{
			return true;
		}
		return false;
	}

	//继续比武
	public void ProcBattleEnd()
	{
		m_bSendAttackFlag = false;
	}

	//退出比武地图
	public void FightExit_Event(int index)
	{
		DeleteEffectAndHealthBar();
		ClearInfo();
		SendExitScene();
	}
	/// <summary>
	/// Resets every piece of per-battle state. Clearing m_sceneRoot makes the next marker call look
	/// up SceneRoot again.
	/// </summary>
	private void ClearInfo()
	{
		m_leftBoss = null;
		m_rightBoss = null;
		m_sceneRoot = null;
		m_prevBtnIndex = 0;
		m_updateTime = 0f;
		m_bShowLeft = true;
		m_fCountDown = 0f;
		m_attackFlagCD = 0f;
		m_bFlagID = 0;
		m_bSchoolFightFailed = false;
		m_bSendAttackFlag = false;
		m_bInMyFlag = false;
		m_bFightCountDownEnd = true;
	}
	//判断比武是否失败
	public bool IsFightFailed()
	{
		if(IsSchoolFightMap() && m_bSchoolFightFailed)
		{
			return true;
		}
		return false;
	}

//请求数据
	//请求比武贡献信息
	private void SendGetDevelopInfo()
	{
		m_GameSocket.m_SendCache.BeginWrite(12, 46, 10);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//请求比武详情
	private void SendGetFightInfo()
	{
		m_GameSocket.m_SendCache.BeginWrite(12, 46, 11);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//请求出战名单
	private void SendGetMemberInfo()
	{
		m_GameSocket.m_SendCache.BeginWrite(12, 46, 12);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//设置成员
	private void SendSetMemberInfo(int playerID,byte bResult)
	{
		// The sum is 17, which is 12 plus a 4-byte id and a 1-byte flag.
		int lenght = 4 + 4 + 1 + 2 + 1 + 4 + 1;
		log.Debug("dataLen:" + lenght);
		m_GameSocket.m_SendCache.BeginWrite(lenght, 46, 13);
		m_GameSocket.m_SendCache.WriteInt(playerID);
		m_GameSocket.m_SendCache.WriteByte(bResult);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//发送进入门派战场景
	public void SendEnterScene()
	{
		log.Debug("进入门派战场景");
		m_GameSocket.m_SendCache.BeginWrite(12, 46, 15);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//发送进入旗阵
	private void SendEnterFlag(byte bFlagID)
	{
		log.Error("enter flagID:" + bFlagID);
		m_GameSocket.m_SendCache.BeginWrite(13, 46, 16);
		m_GameSocket.m_SendCache.WriteByte(bFlagID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//发送离开旗阵
	private void SendLeaveFlag(byte bFlagID)
	{
		log.Error("leave flagID:" + bFlagID);
		m_GameSocket.m_SendCache.BeginWrite(13, 46, 17);
		m_GameSocket.m_SendCache.WriteByte(bFlagID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//攻击旗阵
	public void SendAttackFlag(byte bFlagID)
	{
		// Setting the pending flag here also blocks AttackFlag when another caller sends the
		// attack.
		m_bSendAttackFlag = true;
		log.Debug("攻击旗阵:" + bFlagID);
		m_GameSocket.m_SendCache.BeginWrite(13, 46, 18);
		m_GameSocket.m_SendCache.WriteByte(bFlagID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//挑战师祖
	private void SendFightFounder(int founderID)
	{
		log.Debug("fight founderID:" + founderID);
		m_GameSocket.m_SendCache.BeginWrite(16, 20, 13);
		m_GameSocket.m_SendCache.WriteInt(founderID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//采集武器
	public void SendCollectWeapon(int weaponID)
	{
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 46, 19);
		m_GameSocket.m_SendCache.WriteInt(weaponID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//取消采集
	public void SendCancelCollect()
	{
		m_GameSocket.m_SendCache.BeginWrite(12, 46, 27);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//比武结束协议 暂时不用
	public void SendFightEnd()
	{
		m_GameSocket.m_SendCache.BeginWrite(12, 46, 22);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	//挑战玩家
	public void SendFightPlayer(Int32 playerID)
	{
		log.Debug("fight player id:" + playerID);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 46, 24);
		m_GameSocket.m_SendCache.WriteInt(playerID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
//发送退出门派战场景协议
	public void SendExitScene()
	{
		log.Debug("发送离开场景协议");
		m_GameSocket.m_SendCache.BeginWrite(12, 46, 25);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}

	//接受数据
	public void ReceiveData(ReceiveState state)
	{
		switch(state)
		{
			case ReceiveState.GuildDevelopInfo:
				UpdateDevelopInfo();
				break;
			case ReceiveState.GuildFightInfo:
				ShowFightInfo();
				break;
			case ReceiveState.GuildShowMember:
				ShowMemberPanel();
				break;
			case ReceiveState.GuildSetMember:
			    UpdateSetMember();
				break;
			case ReceiveState.GuildCountDown:
				//停止日常
				StartCoroutine(MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().DailyOn_Event());
				break;
			case ReceiveState.GuildEnterFlag:
				UpdateEnterFlag();
				break;
			case ReceiveState.GuildLeaveFlag:
				UpdateLeaveFlag();
				break;
			case ReceiveState.GuildAttackFlag:
				UpdateAttackFlag();
				break;
			case ReceiveState.GuildCollectWeapon:
				ShowCollectResult();
				break;
			case ReceiveState.GuildResInfo:
				UpdateResInfo();
				UdpateHealthBar();
				break;
			case ReceiveState.GuildPersonalInfo:
				UpdatePersonalInfo();
				break;
			case ReceiveState.GuildSchoolFightEnd:
				ShowFightResult();
				break;
			case ReceiveState.GuildFlagDown:
				ShowFlagDown();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Returns a signed value whose sign tells which side of the line through the two points pt
	/// lies on. For the line (0,0) to (2,2), point (1,0) gives 0 - 0.5 = -0.5 and point (0,1) gives
	/// 0.5 - 0 = 0.5.
	/// </summary>
	private float LineResult(Vector2 lpart1,Vector2 lpart2,Vector2 pt)
	{
		float ret = 0;
		if(lpart1.x == lpart2.x)
		{
			ret = pt.x - lpart1.x;
		}
		else if(lpart1.y == lpart2.y)
		{
			ret = pt.y - lpart1.y;
		}
		else
		{
			float y1y = pt.y - lpart1.y;
			float y12 = lpart2.y - lpart1.y;
			float x1x = pt.x - lpart1.x;
			float x12 = lpart2.x - lpart1.x;
			ret = y1y / y12 - x1x / x12;
		}
		return ret;
	}

	/// <summary>
	/// Each edge's value for pt must not have the opposite sign to its value for the third vertex.
	/// A product of zero passes, so a point on an edge counts as inside.
	/// </summary>
	private bool IsPtInTriangle(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 pt)
	{
		float value1 = LineResult(p1,p2,pt) * LineResult(p1,p2,p3);
		if(value1 < 0f)
		{
			return false;
		}

		float value2 = LineResult(p1,p3,pt) * LineResult(p1,p3,p2);
		if(value2 < 0f)
		{
			return false;
		}

		float value3 = LineResult(p2,p3,pt) * LineResult(p2,p3,p1);
		if(value3 < 0f)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks the triangles (0,1,2), (0,2,3), and so on up to (0, num-2, num-1), and stops at the
	/// first hit.
	/// </summary>
	private bool IsPtInPoly(Vector2[] pointArr,int num,Vector2 pt)
	{
		for(int i = 0; i < num -2; ++i)
		{
			if(IsPtInTriangle(pointArr[0],pointArr[i + 1],pointArr[i + 2],pt))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The Vector3 converts to Vector2, so z is ignored.
	/// </summary>
	public bool IsInLeftArea(Vector3 pos)
	{
		if(IsPtInPoly(m_areaLeft,5,pos))
		{
			return true;
		}
		return false;
	}
	public bool IsInRightArea(Vector3 pos)
	{
		if(IsPtInPoly(m_areaRight,8,pos))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Allows any move off the map or in the started phase. Otherwise pos must lie inside an
	/// ellipse around the nearer of effects 4 and 5, with semi-axes 360 in x and 200 in y. For
	/// example, an offset of (180, 100) gives 0.25 + 0.25 = 0.5 and is allowed, while (360, 0)
	/// gives exactly 1 and is refused.
	/// </summary>
	public bool CanMoveOut(Vector3 pos)
	{
		if(IsSchoolFightMap() == false)
		{
			return true;
		}
		byte bResult = m_GameSocket.m_GuildBossMessage.m_countDownNode.m_bResult;
		if(bResult == 2)
		{
			return true;
		}
		Vector3 theOtherPos = Vector3.zero;
		
		float distance1 = Vector2.Distance(m_PosEffectArr[4],pos);
		float distance2 = Vector2.Distance(m_PosEffectArr[5],pos);
		if(distance1 < distance2)
		{
			theOtherPos = m_PosEffectArr[4];
		}
		else
		{
			theOtherPos = m_PosEffectArr[5];
		}
		float xpow = Mathf.Pow(pos.x - theOtherPos.x,2);
		float ypow = Mathf.Pow(pos.y - theOtherPos.y,2);

		float result = xpow/(360f*360f) + ypow/ (200f * 200f);

		if(result < 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns -1 when the role's school name equals guild name 1, 1 for any other name, and 0
	/// while either guild name is empty.
	/// </summary>
	private int IsMeInLeft()
	{
		GuildResInfoNode resInfoNode = m_GameSocket.m_GuildBossMessage.m_resInfoNode;
		if(resInfoNode.m_strGuildName1.Length == 0 || resInfoNode.m_strGuildName2.Length == 0)
		{
			return 0;
		}
		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		string schoolName = roleInfoNode.schoolName;
		if(resInfoNode.m_strGuildName1.Equals(schoolName))
		{
			return -1;
		}
		return 1;
	}

	/// <summary>
	/// On the map, any player from a different school id counts as an enemy.
	/// </summary>
	public bool IsSchoolFightEnemy(PlayerInfoNode player)
	{
		if(IsSchoolFightMap())
		{
			int schooldID = m_GameSocket.m_roleMessage.m_roleInfoNode.SchoolId;
			if(player.nSchoolID != schooldID)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns 0 off the map or for the player's own founder, and 1 for the enemy founder once the
	/// enemy flags are down and the phase has started. It returns -1 otherwise.
	/// </summary>
	public int IsBossCanAttack(int bossID)
	{
		if(IsSchoolFightMap() == false)
		{
			return 0;
		}

		int left = IsMeInLeft();

		log.Debug("bossID:" + bossID + " bLeft:" + left);

		if((left == -1 && bossID == 1058002) || (left == 1 && bossID == 1058003))
		{
			return 0; //己方师祖
		}
		else if(IsFlagsDown() && IsStart())
		{
			//是否本方区域
			if(((left == -1 && bossID == 1058003) || (left == 1 && bossID == 1058002)))
			{
				return 1; //敌方师祖
			}
		}
		return -1;
	}
	//猴子区域
	public bool IsInSpecialArea(Vector3 targetPos)
	{
		log.Debug("+++++targetPos:" + targetPos);
		if(IsFlagsDown())
		{
			return false;
		}
		log.Debug("111");
		int left = IsMeInLeft();
		if(left == 0)
		{
			return false;
		}
		log.Debug("222");
		if(MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().play == null)
		{
			return false;
		}
		Vector3 myPos = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().play.transform.localPosition;
		log.Debug("333" + myPos);
		if(left == 1)
		{
			if(m_inLeftRect.Contains(myPos) && m_targetLeft.Contains(targetPos)
				|| m_targetLeft.Contains(myPos) && m_inLeftRect.Contains(targetPos))
			{
				return true;
			}
		}
		log.Debug("444" + left);
		if(left == -1)
		{
			if(m_inRightRect.Contains(myPos) && m_targetRight.Contains(targetPos)
				|| m_targetRight.Contains(myPos) && m_inRightRect.Contains(targetPos))
			{
				return true;
			}
		}
		log.Debug("555");

		return false;
	}

	/// <summary>
	/// Stops daily movement, clears the task's find target and asks to enter the battle scene.
	/// </summary>
	private void SchoolFight_Event()
	{
		MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
		MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
		SendEnterScene();
	}
    /// <summary>
    /// A static logger shared by every method and instance of this class.
    /// </summary>
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameSettingHandle));
}
