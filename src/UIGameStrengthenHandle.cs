/*
 * Drives the equipment strengthening window: enhancing and refining equipment, punching, inlaying
 * and removing gems, converting gems, and composing gems. Button handlers write a request into
 * m_GameSocket's send cache and send it, and ReceiveData routes each server reply by its
 * sub-command to a handler. Those handlers update the cached EquipInitNode records in place and
 * redraw the panels from that cache. Shared fields carry the selection from the click to the
 * reply: m_nStrengthenEquipIndex, m_nEquipGemChange, m_nCurrentGemId, m_nGemCount,
 * m_nGemComposeCount and gemHash. Start must run first, then OpenStrengthenWindow, and the
 * HANDLE_EQUIP_INIT reply must arrive before the panels exist. While a request is pending,
 * SetAllButtonState and SetAllGemState disable input, and the reply or the end of its animation
 * enables it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Assets.Script.Lib.Log;

/// <summary>
/// 强化界面处理
/// </summary>

public class UIGameStrengthenHandle : MonoBehaviour
{
	/// <summary>
	/// One logger per instance, taken from the shared factory and keyed by this type; every Debug
	/// and Error call below goes through it.
	/// </summary>
	Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameStrengthenHandle));
	
	/// <summary>
	/// Bounds the hole loops in SetGemOut, SetInlayPanel and InlayGem_Event; it matches the four
	/// hole children named "0" to "3" and the four per-hole gem id fields of each equipment record.
	/// </summary>
	private const int MAX_HOLE_NUM = 4;// 装备的宝石孔的最大数量
	/// <summary>
	/// Set in Start from MainScript. Each request runs BeginWrite, the Write calls, EndWrite and
	/// Send on its m_SendCache, and each reply handler reads the decoded message nodes cached on
	/// it.
	/// </summary>
	private GameSocket m_GameSocket;   // 与服务器通信套接字

	/// <summary>
	/// Null whenever the window is closed: EquipInitRequest creates it on demand and
	/// Strengthen_CloseBt_Event destroys and nulls it. PressAddLess, ReturnStrengthenWindow,
	/// SetAllButtonState, DelayShowTips and FastMakeHole test it before touching the UI.
	/// </summary>
	public GameObject m_StrengthenWindow;//强化窗口

	/// <summary>
	/// 1 is the strengthen tab, 2 inlay, 3 gem conversion and 4 gem compose. Gem_Click_Event
	/// switches on it, so a gem click does nothing while it is 0 or 1.
	/// </summary>
	private int m_nCurrentPanel;     // 标识当前选定的Panel

	/// <summary>
	/// The sEquipIndex slot of the selected equipment, which is also the child name under Equip.
	/// Every strengthen, refine and inlay request sends it. Closing the window resets it to 0, so
	/// the next open tries slot 0.
	/// </summary>
	private int m_nStrengthenEquipIndex; // 强化装备的index

	/// <summary>
	/// 卸载宝石的位置
	/// </summary> 
	private int m_nEquipGemChange =0;

	// 宝石镶嵌系列----具体变量
	private Vector3 m_nItemDragPos = Vector3.zero;  // 拖动物品起始位置
	/// <summary>
	/// Template id of the gem picked in the conversion or compose panel; 0 means none, and
	/// Gem_TransBt_Event refuses to send while it is 0.
	/// </summary>
	private int m_nCurrentGemId;
	/// <summary>
	/// Gems placed in the compose frame per batch, from 0 to 5. It is the divisor for the batch
	/// limit in GemAdd_Event and GemMinus_Event, and while it is 0 the add, minus and compose
	/// handlers do nothing.
	/// </summary>
	private int m_nGemCount ;
	/// <summary>
	/// Number of batches to compose; the add and minus handlers cycle it between 1 and gemHash
	/// count divided by m_nGemCount.
	/// </summary>
	private int m_nGemComposeCount;
	/// <summary>
	/// Window root, resolved once by GetGameObject.
	/// </summary>
	private Transform m_MyTransform;
	/// <summary>
	/// Local position of the GemOut button, saved in Dig_Sucess before the button is tweened away
	/// so PlayGemOutEffectContinue can put it back.
	/// </summary>
	private Vector3 gemOutPos;//宝石镶嵌位置
	/// <summary>
	/// Local position of the refine Clone sprite, saved in ShowRefineEffect before its tweens so
	/// Refine_Sucess can put it back.
	/// </summary>
	private Vector3 equipRifinePso;// 装备精练位置

	/// <summary>
	/// Static tables indexed by ids: refine by equipment id * 10 plus a refine offset, equipAttr by
	/// equipment id, equipCoeff by rank, equipRecoeff by relv, equipAdd by attribute index, and
	/// item by template id.
	/// </summary>
	private DataBase m_DataBase;

	// 大框架
	private GameObject GemPanel;
	/// <summary>
	/// GetAllChild fills these frames from the loaded window. Tab handlers show a frame by moving
	/// it to local zero and hide the others by moving them 2000 units away, without deactivating
	/// them.
	/// </summary>
	private GameObject EquipPanel;
	
	// 底层大框架
	private GameObject Equip;
	private GameObject Inlay;
	private GameObject Strengthen;
	
	// 宝石系列框架
	private GameObject GemCompose;
	private GameObject GemTrans;
	private GameObject GemMove;
	/// <summary>
	/// Holds the tab checkboxes, the CloseButton and the Bg/SilverCount money label.
	/// </summary>
	private GameObject ChangeButton;
	
	// 强化界面特效
	private GameObject m_StrengthenEffect;
	
	// 精练界面特效
	private GameObject m_RefineEffect1;
	/// <summary>
	/// Each effect object is created by LoadEffect on first use and then reused. It stays null if
	/// its prefab fails to load, and PlayEffect ignores null.
	/// </summary>
	private GameObject m_RefineEffect2;
	
	// 镶嵌界面特效
	private GameObject m_MosaicEffect;
	
	// 开孔界面特效
	private GameObject m_OpenHoleEffect;
	
	// 挖出界面特效
	private GameObject m_GemOutEffect;
	
	// 转换界面特效
	private GameObject m_GemConvertEffect1;
	private GameObject m_GemConvertEffect2;
	
	// 合成界面特效
	private GameObject m_GemMixPublicEffect;
	/// <summary>
	/// Compose result effects. ShowGemMix plays the failed, success and add effects depending on
	/// which outcome counts in the reply are above zero.
	/// </summary>
	private GameObject m_GemMixSuccessEffect;
	private GameObject m_GemMixFailedEffect;
	private GameObject m_GemMixAddEffect;
	
	// 鼠标特效引用
	private GameObject m_MouseWindow;
	
	// 拖动物品开始时间
	private float m_nItemDragStartTime;
	// 事件来源和结果
	private string  srcTag;
	/// <summary>
	/// GemDrag_Event reads this from the last UICamera hit; it inlays only when it is "Mosaic" and
	/// srcTag is "Move".
	/// </summary>
	private string targetTag;
	private int m_nGemListIndex;
	/// <summary>
	/// Gem template id that GemDrag_Event sends as the gem to inlay; m_nGemListIndex is only
	/// logged.
	/// </summary>
	private int m_nGemListId;
	
	// 物品属性名哈希表
	Hashtable AttributeHash = new Hashtable();
	
	//物品文字颜色
	public Hashtable ColorHash = new Hashtable();
	/// <summary>
	/// Keyed by equipment slot 0 to 7. Each value holds four '|'-separated coefficients read by
	/// returnStrengthenCost; only slots 0 to 7 have an entry.
	/// </summary>
	Hashtable costHash = new Hashtable();
	
	//强化次数
	byte strengthenTimes = 10;
	
	//合成宝石哈希表
	Hashtable gemHash;
	
	//加减宝石按钮状态
	public bool m_addPress = false;
	/// <summary>
	/// The hold-to-repeat flags: the press handlers set them and PressAddLess polls them every 0.2
	/// seconds.
	/// </summary>
	public bool m_minusPress = false;
	
	
	//转宝石锁定状态
	private bool m_isTraningGem = false;
	
	//显示最终强化价格
	string fianlcostTenTimes = string.Empty;
	
	//多次强化总消耗
	int costCionsTenTimes;
	
	//接收到的总的银两
	int allCoins;
	
	//本次强化消耗的银两
	int costCoins;
	
	/// <summary>
	/// The "Current" sprite inside the mouse panel, found in Start.
	/// </summary>
	public UISprite m_MouseUISprite;
	
	//提示强化界面的开启状态
	public static bool m_GemState = false;
	
	
	//新装备
	public GameObject m_newEquipPanel;
	
	//打开界面时选中的面板
	public int openIndex;
	
	//还缺少的金刚钻数量
	private int diffNum;
	
	//能否打孔
	private bool m_bCanInlay = true;
	
	/// <summary>
	/// 定时检测加减按钮的按住状态
	/// </summary>
	private void Awake ()
	{		
		// Polls PressAddLess from the start, every 0.2 seconds, for the life of the component.
		// Holding a plus or minus button therefore steps the compose count five times a second.
		InvokeRepeating("PressAddLess",0,0.2f);
	}
	
	// Use this for initialization
	void Start ()
	{
		// Start expects MainScript to hold the socket and database already; every later handler
		// uses these two references.
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase = MainScript.GetDataBase;
		
		// The three tables are filled with Hashtable.Add, which throws on a duplicate key, so this
		// set-up can run only once per instance.
		initAttribute();
		initColor();
		initCostCoefficient();

		//获得鼠标特效引用
		m_MouseWindow = LoadResources.GetResourceObject ("Windows/MousePanel", MainScript.GetAnchor.transform);
		// The mouse panel is loaded under the shared anchor and enlarged by 1.4 in x and y;
		// Strengthen_CloseBt_Event hides it and ReturnStrengthenWindow shows it again.
		m_MouseWindow.transform.localScale = new Vector3 (1.4f,1.4f,1);
		
		// Found through its clone name under the anchor, so the lookup depends on the panel loaded
		// just above.
		GameObject go = MainScript.GetAnchor.transform.FindChild("MousePanel(Clone)/Current").gameObject;
		m_MouseUISprite = go.GetComponent<UISprite> ();
		// The cursor must use the camera that renders this object's layer, or it would map the
		// pointer through a different view.
		go.GetComponent<UICursor>().uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}
	
	
	// 宝石移动面板
	private void LoadGemItem(Transform parent)
	{
		//已经初始化，就返回
		if (parent.childCount > 0)
		{
			// The cells are built only once per parent: any existing child means the list is
			// already there.
			return;
		}
		else
		{
			// Layer 8 is set on each clone and its direct children only; deeper descendants keep
			// the prefab's layer.
			int layer = 8;
			GameObject item = (GameObject)m_StrengthenWindow.transform.FindChild ("GemItem").gameObject;
			
			// Ninety cells, the same length that SetGemList and ClearGemList are given for these
			// lists.
			for (int i = 0; i < 90; i++)
			{
				GameObject obj = Instantiate (item) as GameObject;
				obj.layer = layer;
				obj.name = "Item" + i;
				
				// The index starts as the cell position; SetGemList later overwrites it with the
				// gem template id shown in that cell.
				obj.GetComponent<UIGameButtonMessage>().index = i;
				
				for (int j = 0; j < obj.transform.childCount; j++)
				{
					obj.transform.GetChild(j).gameObject.layer = layer;
				}
				obj.transform.parent = parent;
				// Cells are laid out in one row 115 units apart: Item0 at x -135, Item1 at -20,
				// Item89 at 10100, all at y -217.
				obj.transform.localPosition = new Vector3 (-135 + (115 * i), -217, 0);
				obj.transform.localScale = new Vector3 (1, 1, 1);
			}
			// Resets the draggable panel after filling it, so the list starts scrolled to its
			// beginning.
			parent.GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}
	
	/// <summary>
	/// Hold-to-repeat driver: it acts only while the left mouse button is down and the window
	/// exists. On each tick it steps the compose count through GemAdd_Event or GemMinus_Event,
	/// which wrap around at their limits instead of stopping.
	/// </summary>
	private void PressAddLess()
	{
		if(Input.GetMouseButton(0) && m_StrengthenWindow != null)
		{
			if (m_addPress)
			{
				// The label is looked up through GemCompose, which GetAllChild sets once the
				// window has loaded.
				GameObject GemComposeLabel = GemCompose.transform.FindChild ("GemComposeLabel").gameObject;
				GemAdd_Event (GemComposeLabel);
			}
			if (m_minusPress)
			{
				log.Debug("m_minusPress  is   " + m_minusPress);
				GameObject GemComposeLabel = GemCompose.transform.FindChild ("GemComposeLabel").gameObject;
				GemMinus_Event (GemComposeLabel);
			}
		}
	}
	
	/// <summary>
	/// 判断移动距离是否足够
	/// </summary>
	/// <returns></returns>
	private bool ComputePos(Vector3 currentPos)
	{
		// True when the pointer is still within 3 units of m_nItemDragPos on both axes. From
		// (10,10), the point (12,9) gives true and (14,10) gives false.
		if ((Math.Abs(m_nItemDragPos.x - currentPos.x) < 3) && (Math.Abs(m_nItemDragPos.y - currentPos.y) < 3))
		{
			return true;
		}
		return false;
	}
	
	GameObject GetGameObject(string childName)
	{
		// The window root is found by its clone name under the anchor and cached. Unity's
		// overloaded null check also treats a destroyed window as null, so a reopened window is
		// looked up again.
		if (null == m_MyTransform)
		{
			m_MyTransform = MainScript.GetAnchor.transform.FindChild ("StrengthenPanel(Clone)");
		}
		return m_MyTransform.FindChild (childName).gameObject;
	}
	
	/// <summary>
	/// Caches every frame reference from the current window. ReturnStrengthenWindow calls it after
	/// each load, and every other handler relies on these references.
	/// </summary>
	void GetAllChild ()
	{
		GemPanel = GetGameObject ("GemPanel");
		EquipPanel = GetGameObject ("EquipPanel");
		ChangeButton = GetGameObject ("ChangeButton");
		
		Equip = EquipPanel.transform.FindChild ("Equip").gameObject;
		Inlay = EquipPanel.transform.FindChild ("Inlay").gameObject;
		Strengthen = EquipPanel.transform.FindChild ("Strengthen").gameObject;
		
		GemCompose = GemPanel.transform.FindChild ("GemCompose").gameObject;
		GemTrans = GemPanel.transform.FindChild ("GemTrans").gameObject;
		GemMove = GemPanel.transform.FindChild ("GemMove").gameObject;
	}
	
	public void initAttribute()
	{
		// Maps the attribute index found in an equipAttr formula (result[0] and result[3]) to its
		// display name. Indexes 15 and 16 map to empty text, so those lines show only the value.
		AttributeHash.Add(0,"根骨");
		AttributeHash.Add(1,"体质");
		AttributeHash.Add(2,"武力");
		AttributeHash.Add(3,"耐力");
		AttributeHash.Add(4,"悟性");
		AttributeHash.Add(5,"当前生命");
		AttributeHash.Add(6,"生命");
		AttributeHash.Add(7,"当前内力");
		AttributeHash.Add(8,"内力");
		AttributeHash.Add(9,"攻击");
		AttributeHash.Add(10,"防御");
		AttributeHash.Add(11,"命中");
		AttributeHash.Add(12,"闪避");
		AttributeHash.Add(13,"暴击");
		AttributeHash.Add(14,"格挡");
		AttributeHash.Add(15,string.Empty);
		AttributeHash.Add(16,string.Empty);
		AttributeHash.Add(17,"穿透");
		AttributeHash.Add(18,"坚韧");
	}
	
	private void initColor()
	{
		// Maps a refine level to an NGUI color tag that is put before the equipment name. Levels 6
		// to 13 share one color, and the refine preview reads relv + 1, which stays within 13
		// because it runs only for relv below 13.
		ColorHash.Add(1,"[ffffff]");
		ColorHash.Add(2,"[32b432]");
		ColorHash.Add(3,"[00dfff]");
		ColorHash.Add(4,"[fb95ff]");
		ColorHash.Add(5,"[f39800]");
		ColorHash.Add(6,"[ffe600]");
		ColorHash.Add(7,"[ffe600]");
		ColorHash.Add(8,"[ffe600]");
		ColorHash.Add(9,"[ffe600]");
		ColorHash.Add(10,"[ffe600]");
		ColorHash.Add(11,"[ffe600]");
		ColorHash.Add(12,"[ffe600]");
		ColorHash.Add(13,"[ffe600]");
	}
	
	private void initCostCoefficient()
	{
		// Coefficients a|b|c|d for cost = a*1.1^(r-1) + b*r^2 + c*r + d. Slot 0 reaching rank 1
		// costs 1300 + 20 - 150 - 1000 = 170.
		costHash.Add(0,"1300|20|-150|-1000");
		costHash.Add(1,"1300|15|-150|-1000");
		costHash.Add(2,"1200|20|-150|-1000");
		costHash.Add(3,"1200|15|-150|-1000");
		costHash.Add(4,"1300|20|-150|-1000");
		costHash.Add(5,"1200|15|-150|-1000");
		costHash.Add(6,"1200|15|-150|-1000");
		costHash.Add(7,"1300|20|-150|-1000");
	}
	
	#region 强化面板、精练面板、镶嵌面板、宝石转换、宝石合成面板显示
	///////////////////////////////////////////////////////////////////////////////
	//
	//                    强化面板、精练面板、镶嵌面板、宝石转换、宝石合成面板显示
	///////////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// 强化界面的初始化
	/// </summary>
	public void OpenStrengthenWindow(int index)
	{
		// openIndex picks the tab to show when the init reply arrives: 0 strengthen, 1 gem
		// conversion, 2 inlay.
		log.Debug ("点击了初始化强化界面按钮");
		openIndex = index;
		
		//设置强化锁定状态
		m_bCanInlay = true;
		// m_bCanInlay is cleared while a diamond purchase is pending, so opening the window
		// re-allows punching before the request goes out.
		EquipInitRequest ();
	}
	
	/// <summary>
	/// 打开装备初始化界面
	/// </summary>
	public void EquipInitRequest()
	{
		// 目前面板必须在关闭界面的时候销毁资源，否则其他界面可能会调用到其资源ID
		if (null == m_StrengthenWindow)
		{
			// The window is loaded only when none exists; closing destroys it, so each open after
			// a close loads a fresh copy.
			m_StrengthenWindow = LoadResources.GetResourceObject ("Windows/StrengthenPanel/StrengthenPanel", MainScript.GetAnchor.transform);
		}

		m_StrengthenWindow.transform.localPosition = new Vector3(0, 0, 0);
		// Registers the window as the current UI with MainScript before the query goes out.
		MainScript.SetCurOpenUI (m_StrengthenWindow);
		
		// The panels are filled only when the HANDLE_EQUIP_INIT reply reaches ReceiveData, which
		// calls ReturnStrengthenWindow.
		SendEquipInitMessage ();
	}

	/// <summary>
	/// 发送强化装备信息
	/// </summary>
	public void SendEquipInitMessage()
	{
		log.Debug ("发送强化装备信息");
		// A message with no body fields: only the type ET_STRENGTHEN_QUERY and the sub-command
		// HANDLE_EQUIP_INIT.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (0), MessageType.ET_STRENGTHEN_QUERY, EnHandleCode.HANDLE_EQUIP_INIT);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send();
	}
	
	/// <summary>
	/// 返回打开强化面板
	/// </summary>
	public void ReturnStrengthenWindow()
	{
		// A reply that arrives after the window has closed is ignored.
		if(m_StrengthenWindow==null)
		{
			return;
		}
		
		log.Debug("返回打开强化面板");
		
		//获得鼠标特效引用
		m_MouseWindow.SetActive (true);
		
		// Must run before the tab code below, because all of it uses the frame references this
		// sets.
		GetAllChild ();
		if(openIndex==0)
		{
			// For openIndex 0 only the checkbox is set; the frame positions stay as the loaded
			// prefab has them.
			ChangeButton.transform.FindChild("StrengthenButton").GetComponent<UICheckbox>().isChecked = true;
		}
		if(openIndex==1)
		{
			ChangeButton.transform.FindChild("GemCounvertButton").GetComponent<UICheckbox>().isChecked = true;
			Gem_ConvertPanelBt_Event (openIndex);
		}
		if(openIndex==2)
		{
			ChangeButton.transform.FindChild("MosaicButton").GetComponent<UICheckbox>().isChecked = true;
			Strengthen_MosaicPanelBt_Event (openIndex);
		}
		
		// Runs before the equipment data is checked, so the remove buttons are placed even when
		// the list is empty.
		SetGemOut ();
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

		// With no equipment, the window keeps only its tab set-up.
		if (roleEquipInitNode.sLen == 0)
		{
			return;
		}

		// Nothing in setEquipPanel yields before its loop, so StartCoroutine labels all the slots
		// before it returns and before the selection below.
		StartCoroutine (setEquipPanel ());

		//默认选中当前装备
		Select_Equip_Event (m_nStrengthenEquipIndex);
		Equip.transform.FindChild (m_nStrengthenEquipIndex.ToString ()).GetComponent<UICheckbox> ().isChecked = true;
	}
    
	public IEnumerator setEquipPanel ()
	{
		// Labels every equipment slot named by sEquipIndex from the cached init reply. Slots that
		// are not in the list keep the prefab's state.
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		if (roleEquipInitNode.sLen == 0)
		{
			yield break;
		}

		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			int eachId = roleEquipInitNode.equipList[i].sEquipId;
			log.Debug("装备id ：  " + eachId);
			
			int eachRank = roleEquipInitNode.equipList[i].sRank;
			
			int eachRelv = roleEquipInitNode.equipList[i].sRelv;
			
			int eachIndex = roleEquipInitNode.equipList[i].sEquipIndex;
			log.Debug("装备的索引  ：  " + eachIndex);
			
			log.Debug((eachRelv - 1).ToString());
			log.Debug(eachId.ToString());
			
			// The icon and name come from the current refine level: for example, id 105 at relv 3
			// gives key 1052.
			int refineId = eachId * 10 + (eachRelv - 1);
			GameObject eachEquip = Equip.transform.FindChild (eachIndex.ToString ()).gameObject;
			
			eachEquip.transform.FindChild ("Icon").GetComponent <UISprite> ().spriteName = m_DataBase.refine [refineId].m_strIcon;
			// Rank 0 shows no suffix; rank 7 appends "+7".
			string level = (eachRank == 0) ? string.Empty : "+" + eachRank;
			eachEquip.transform.FindChild ("Label").GetComponent <UILabel> ().text = ColorHash [eachRelv].ToString () + m_DataBase.refine [refineId].m_strName + level;
			eachEquip.transform.FindChild ("Up").gameObject.SetActive (true);
			eachEquip.transform.FindChild ("Background").GetComponent <UISprite> ().spriteName = "btnl_02";
			
			// Enabling the collider makes the slot selectable; SetAllButtonState later skips slots
			// whose icon is blank.
			eachEquip.GetComponent <BoxCollider> ().enabled = true;
			
			// The Up marker shows when the slot can either be strengthened or refined right now,
			// as judged by canUp and canRefine.
			bool willUp = canUp (eachIndex, eachRank);
			bool willRefine = canRefine (eachIndex, eachRelv, roleEquipInitNode.equipList [i].sOneNum, roleEquipInitNode.equipList [i].sTwoNum, roleEquipInitNode.equipList [i].sOneId, roleEquipInitNode.equipList [i].sTwoId);
			if (willUp == false && willRefine == false)
			{
				eachEquip.transform.FindChild ("Up").gameObject.SetActive (false);
			}
			else
			{
				eachEquip.transform.FindChild ("Up").gameObject.SetActive (true);
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// 返回Attribute公式
	/// </summary>
	/// <param name="index"></param>
	/// <param name="relv"></param>
	/// <param name="rank"></param>
	/// <returns></returns>
	string[] Formula(int index, int relv, int rank)
	{
		// Looks up the equipment id of the slot and turns its attribute formula into six strings.
		// If the slot is not in the list, the id stays 0.
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		string[] result = new string[6];

		// 查找当前装备Id
		int id = 0;
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (index == roleEquipInitNode.equipList[i].sEquipIndex)
			{
				id = roleEquipInitNode.equipList[i].sEquipId;
				break;
			}
		}

		// 每个属性的计算方法相同，所以所有装备的属性计算方法都一样 
		log.Debug("通过id取得公式的参数   id为   ： " + id);
		// The stored text is grouped with braces and split by the full-width comma '，', not the
		// ASCII one. "[{9，100，50}，{10，80，40}]" becomes 9，100，50，10，80，40. Callers parse [0], [1],
		// [2] as attribute index, base and multiplier of the first attribute, and [3], [4], [5]
		// for the second.
		string attribute = m_DataBase.equipAttr [id].m_strAttribute;
		attribute = attribute.Replace ("[{", string.Empty);
		attribute = attribute.Replace ("}]", string.Empty);
		attribute = attribute.Replace ("}，{", "，");

		log.Debug("attribute 分解之后为：   " + attribute);
		result = attribute.Split ('，');
		
		return result;
	}
	
	/// <summary>
	/// 返回装备属性
	/// </summary>
	/// <param name="attrindex"></param>
	/// <param name="baseValue"></param>
	/// <param name="otherValue"></param>
	/// <param name="relv"></param>
	/// <param name="rank"></param>
	/// <returns></returns>
	public int ReturenAttribute(int attrindex, int baseValue, int otherValue, int relv, int rank)
	{
		// Value = base + rankCoeff * relvCoeff * attrAdd * otherValue / 1000, truncated toward
		// zero. With base 100, coefficients 2, 1.5 and 10, and otherValue 50: 100 + 1500/1000 =
		// 101.5, which returns 101.
		float sum = 0;
		
		log.Debug("通过4个参数返回时 ， rank ： " + rank);
		float coefficient = m_DataBase.equipCoeff [rank].m_nCoefficient;
		float recoefficient = m_DataBase.equipRecoeff [relv].m_nRecoefficient;
		float add = m_DataBase.equipAdd [attrindex].m_nAdd;
		float param = otherValue;
		
		sum = baseValue + (coefficient * recoefficient * add * param) / 1000f;
		
		return (int)(sum);
	}
	
	private int returnStrengthenCost(int index, int rank)
	{
		// The increment makes this the price of reaching rank + 1. For slot 0 at rank 1, r = 2
		// gives 1300*1.1 + 20*4 - 150*2 - 1000 = 210.
		rank++;
		int finalCost;
		
		string[] coefficient = costHash[index].ToString().Split('|');
		
		// Math.Pow works in double, the sum is cast to float and then rounded to the nearest int.
		finalCost = Mathf.RoundToInt((float)(float.Parse(coefficient[0]) * Math.Pow(1.1, rank - 1) + float.Parse(coefficient[1]) * Math.Pow(rank, 2) + float.Parse(coefficient[2]) * rank + float.Parse(coefficient[3])));
		
		return finalCost;
	}
	
	/// <summary>
	/// 关闭强化面板
	/// </summary>
	public void Strengthen_CloseBt_Event(int index)
	{
		//结束强化选中装备状态
		m_nStrengthenEquipIndex = 0;
		// Unity's implicit bool test on the object is false for a destroyed or null window.
		if (m_StrengthenWindow)
		{
			// Destroying and nulling the window makes EquipInitRequest load a fresh one next time.
			// Unloading unused assets and collecting then frees what only the window used.
			Destroy (m_StrengthenWindow);
			m_StrengthenWindow = null;

			Resources.UnloadUnusedAssets ();
			System.GC.Collect ();
		}
		m_MouseWindow.SetActive (false);
		// m_GemState is true only while a gem tab is open; closing clears it.
		m_GemState = false;
		
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50001", false, 1.0f);
	}
	
	/// <summary>
	/// 镶嵌面板按钮
	/// </summary>
	public void Strengthen_MosaicPanelBt_Event(int index)
	{
		//使拖动列表复位
		LoadGemItem (EquipPanel.transform.FindChild ("Inlay/GemMove"));
		
		// The inlay gem list lives under Inlay/GemMove, separate from the gem panel's list.
		// LoadGemItem just above builds its 90 cells on the first visit.
		ChangeButton.transform.FindChild ("MosaicButton").GetComponent<UICheckbox>().isChecked = true;
		EquipPanel.transform.localPosition = new Vector3 (0, 0, 0);
		GemPanel.transform.localPosition = new Vector3 (-2000, 0, 0);
		Inlay.transform.localPosition = new Vector3 (0, 0, 0);
		Strengthen.transform.localPosition = new Vector3 (0, 2000, 0);
		// Panel 2 makes gem clicks inlay into the first open hole.
		m_nCurrentPanel = 2;
		
		GameObject o_GemMove = Inlay.transform.FindChild ("GemMove").gameObject;
		o_GemMove.GetComponent<UIDraggablePanel>().ResetPosition();
		
		// Sorted by gem level, highest first.
		SetGemList (90, o_GemMove, true);
		
		m_GemState = false;
	}
	
	/// <summary>
	/// 强化面板按钮
	/// </summary>
	public void Strengthen_StrengthenPanelBt_Event(int index)
	{
		ChangeButton.transform.FindChild ("StrengthenButton").GetComponent<UICheckbox>().isChecked = true;
		
		EquipPanel.transform.localPosition = new Vector3 (0, 0, 0);
		
		GemPanel.transform.localPosition = new Vector3 (-2000, 0, 0);
		
		Inlay.transform.localPosition = new Vector3 (0, 2000, 0);
		Strengthen.transform.localPosition = new Vector3(0, 0, 0);
		// Panel 1 gives gem clicks no action, and this tab does not refresh any gem list.
		m_nCurrentPanel = 1;
		
		m_GemState = false;
	}
	
	/// <summary>
	/// 宝石转换面板Bt
	/// </summary>
	public void Gem_ConvertPanelBt_Event (int index)
	{
		// Conversion and compose share the gem panel's GemMove list, which is built on the first
		// visit to either tab.
		LoadGemItem (GemPanel.transform.FindChild ("GemMove"));
		ChangeButton.transform.FindChild ("GemCounvertButton").GetComponent<UICheckbox>().isChecked = true;
		
		EquipPanel.transform.localPosition = new Vector3 (-2000, 0, 0);
		GemPanel.transform.localPosition = new Vector3 (0, 0, 0);
		GemPanel.transform.FindChild ("GemMove").GetComponent<UIDraggablePanel>().ResetPosition();
		GemTrans.transform.localPosition = new Vector3 (0, 0, 0);
		GemCompose.transform.localPosition = new Vector3 (0, 2000, 0);
		
		// Clears the conversion slots and the shared gem counters, so a selection made in the
		// compose tab does not carry over.
		GemTransInitialize();
		
		m_nCurrentPanel = 3;
		m_GemState = true;
		
		// Conversion lists gems by level, highest first; the compose tab passes false and keeps
		// ascending template id order.
		SetGemList (90, GemMove, true);
	}
	
	/// <summary>
	/// Blanks both conversion slots and the cost label and zeroes the three gem counters.
	/// </summary>
	private void GemTransInitialize()
	{
		//初始化界面
		GemTrans.transform.FindChild ("CurrentTransGem/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
		GemTrans.transform.FindChild ("CurrentTransGem/Name").GetComponent<UILabel> ().text = string.Empty;
		GemTrans.transform.FindChild ("CurrentTransGem/Attribute").GetComponent<UILabel> ().text = string.Empty;
		
		GemTrans.transform.FindChild ("FinishConvertGem/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
		GemTrans.transform.FindChild ("FinishConvertGem/Name").GetComponent<UILabel> ().text = string.Empty;
		GemTrans.transform.FindChild ("FinishConvertGem/Attribute").GetComponent<UILabel> ().text = string.Empty;
		GemTrans.transform.FindChild ("cost").GetComponent<UILabel> ().text = string.Empty;
		
		m_nCurrentGemId = 0;
		m_nGemCount = 0;
		m_nGemComposeCount = 0;
	}
	
	/// <summary>
	/// 宝石合成面板Bt
	/// </summary>
	public void Gem_MixPanelBt_Event (int index)
	{
		LoadGemItem (GemPanel.transform.FindChild ("GemMove"));
		
		ChangeButton.transform.FindChild ("GemMixButton").GetComponent<UICheckbox>().isChecked = true;
		
		EquipPanel.transform.localPosition = new Vector3 (-2000, 0, 0);
		GemPanel.transform.localPosition = new Vector3 (0, 0, 0);
		GemPanel.transform.FindChild ("GemMove").GetComponent<UIDraggablePanel>().ResetPosition();
		GemTrans.transform.localPosition = new Vector3 (0, 2000, 0);
		GemCompose.transform.localPosition = new Vector3 (0, 0, 0);
		
		// Clears the five frame icons, the probability and count labels and the counters before
		// the compose tab shows.
		GemPanelComposeFrameInitialize();
		
		m_nCurrentPanel = 4;
		m_GemState = true;
		
		SetGemList (90, GemMove, false);
	}
	
	/// <summary>
	/// The five frame slots Item0 to Item4 match the cap of five gems per batch in Gem_Compose_Set.
	/// </summary>
	private void GemPanelComposeFrameInitialize()
	{
		//初始化界面
		for (int i = 0; i < 5; i++)
		{
			GemCompose.transform.FindChild ("ComproseFrame/Item" + i + "/icon").GetComponent<UISprite> ().spriteName = "icon_blank";
		}
		
		GemCompose.transform.FindChild ("Probability/Add1Probability").GetComponent<UILabel> ().text = string.Empty;
		GemCompose.transform.FindChild ("Probability/Add2Probability").GetComponent<UILabel> ().text = string.Empty;
		
		GemCompose.transform.FindChild ("GemComposeLabel/GemComposeCountValue").GetComponent<UILabel> ().text = string.Empty;
		
		GemCompose.transform.FindChild ("CurrentGem/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
		GemCompose.transform.FindChild ("CurrentGem/name").GetComponent<UILabel> ().text = string.Empty;
		GemCompose.transform.FindChild ("CurrentGem/des").GetComponent<UILabel> ().text = string.Empty;
		
		m_nCurrentGemId = 0;
		m_nGemCount = 0;
		m_nGemComposeCount = 0;
	}
	#endregion
	
	#region  交互Bt事件
	///////////////////////////////////////////////////////////////////////////////
	//
	//                                 交互Bt事件
	///////////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// 设置强化面板按钮状态
	/// </summary>
	private void SetAllButtonState(bool state)
	{
		// With the window closed there is nothing to toggle.
		if (m_StrengthenWindow != null)
		{
			// Every collider under Equip must have an Icon child. Slots showing the blank icon are
			// skipped, so empty slots are neither enabled nor disabled here.
			BoxCollider[] bc1 = Equip.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider bc in bc1)
			{
				if (bc.gameObject.transform.FindChild("Icon").GetComponent<UISprite>().spriteName == "icon_blank")
				{
					continue;
				}
				
				bc.enabled = state;
			}

			// The tab buttons follow the state, but CloseButton is skipped so the window can still
			// be closed while a request is pending.
			BoxCollider[] bc2 = ChangeButton.GetComponentsInChildren<BoxCollider>();
			
			foreach (BoxCollider bc in bc2) 
			{	
				
				if (bc.gameObject.transform.name == "CloseButton") 
				{
					continue;
				}	
				
				bc.enabled = state;	
				
			}

		}
	}
	
	/// <summary>
	/// 设置宝石按钮状态
	/// </summary>
	private void SetAllGemState(bool state)
	{
		// Toggles the gem panel list, the inlay gem list, the hole buttons and the compose buttons
		// together. Unlike SetAllButtonState, it does not check whether the window exists.
		BoxCollider[] bc1 = GemMove.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider bc in bc1)
		{
			bc.enabled = state;
		}
		
		BoxCollider[] bc2 = Inlay.transform.FindChild ("GemMove").GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider bc in bc2)
		{
			bc.enabled = state;
		}
		
		BoxCollider[] bc3 = Inlay.transform.FindChild ("InlayEquip/Hole").GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider bc in bc3)
		{
			
			bc.enabled = state;
		}
		
		BoxCollider[] bc4 = GemCompose.transform.FindChild ("Button").GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider bc in bc4)
		{
			bc.enabled = state;
		}
	}
	

	/// <summary>
	/// 选择装备
	/// </summary>
	public void Select_Equip_Event(int index)
	{
		// A slot showing the blank icon holds no equipment, so the selection stays where it was.
		if (Equip.transform.FindChild (index + "/Icon").GetComponent<UISprite> ().spriteName == "icon_blank")
		{
			log.Debug("无此装备！");
			return;
		}
		
		Equip.transform.FindChild (index.ToString ()).GetComponent<UICheckbox>().isChecked = true;
		m_nStrengthenEquipIndex = index;
		
		// The strengthen panel is redrawn first; SetGemOut must follow SetInlayPanel because it
		// reads the hole sprites that SetInlayPanel writes.
		StartCoroutine(SetStrengthenPanel(m_nStrengthenEquipIndex));
		SetInlayPanel (m_nStrengthenEquipIndex);
		SetGemOut ();
	}
	
	/// <summary>
    /// 设置可用卸载宝石窗口
    /// </summary>
	private void SetGemOut()
	{
		// Finds the first hole, in order 0 to 3, whose sprite shows a gem, meaning not blank, lock
		// or freeze, and moves the remove buttons beside it. With no gem, both buttons move
		// off-screen and the hole index resets to 0.
		bool gemState = false;
		for (int i = 0; i < MAX_HOLE_NUM; i++)
		{
			UISprite sprite = Inlay.transform.FindChild ("InlayEquip/Hole/" + i).GetComponentInChildren<UISprite> ();
			if (sprite.spriteName != "icon_blank" && sprite.spriteName != "icon_lock" && sprite.spriteName != "icon_freeze")
			{
				Strengthen_InlayGemChange_Event (i);
				m_nEquipGemChange = i;
				
				gemState = true;
				break;
			}
		}
		
		if (!gemState)
		{
			log.Debug("不包含宝石");
			Inlay.transform.FindChild ("InlayEquip/Hole/GemOut").localPosition = new Vector3 (0, 2000, 0);
			Inlay.transform.FindChild ("InlayEquip/Hole/GemChange").localPosition = new Vector3 (0, 2000, 0);
			m_nEquipGemChange = 0;
		}
	}

    /// <summary>
    /// 是否需要新手引导.
    /// 
    /// <功能详细描述>
    /// 0号位置装备已有4个孔则不出现引导，
    /// 否则出现
    /// </summary>
    public bool IsNeedGuide()
    {
		// Returns false only when the slot-0 equipment already has four opened holes; an empty
		// list or any other state gives true.
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		if (roleEquipInitNode.sLen != 0)
		{
			for (int i = 0; i < roleEquipInitNode.sLen; i++)
			{
				if (0 == roleEquipInitNode.equipList [i].sEquipIndex && 4 == roleEquipInitNode.equipList [i].sGemNum)
				{
					return false;
				}
			}
		}

		return true;
    }
	
	/// <summary>
	/// 设置强化界面
	/// </summary>
	public IEnumerator SetStrengthenPanel(int index)
	{
		log.Debug("开始初始化主面板信息");
		log.Debug("当前选择的装备index为   ： " + index);
		
		// The equipment record comes from the cached init reply; bag counts and role level come
		// from the other cached messages on the socket.
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		BagInfoNode bagNode = m_GameSocket.m_itemMessage.m_bagInfoNode;
		RoleInfoNode roleNode = m_GameSocket.m_roleMessage.m_roleInfoNode;

		// If the slot is not found, every field stays 0; iron starts at 10 but is replaced by the
		// bag count whenever the refine section runs.
		int id = 0, rank = 0, relv = 0, oneId = 0, twoId = 0, threeId = 0, oneNum = 0, twoNum = 0, threeNum = 0, Ingot = 0, Stone = 0, iron = 10;
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (index == roleEquipInitNode.equipList [i].sEquipIndex)
			{
				id = roleEquipInitNode.equipList [i].sEquipId;
				rank = roleEquipInitNode.equipList [i].sRank;
				relv = roleEquipInitNode.equipList [i].sRelv;
				oneId = roleEquipInitNode.equipList [i].sOneId;
				twoId = roleEquipInitNode.equipList [i].sTwoId;
				oneNum = roleEquipInitNode.equipList [i].sOneNum;
				twoNum = roleEquipInitNode.equipList [i].sTwoNum;
				threeNum = roleEquipInitNode.equipList [i].sThreeNum;
				threeId = roleEquipInitNode.equipList [i].sThreeId;
				break;
			}
		}

		// The current look uses relv - 1 and the refine preview uses relv: id 105 at relv 2 gives
		// keys 1051 and 1052.
		int strengthenId = id * 10 + (relv - 1);
		int refineId = id * 10 + relv;
		log.Debug("index:" + index + " id " + id);
		
		string[] result = Formula(index, relv, rank);
		
		GameObject CurrentStrengthenEquip = Strengthen.transform.FindChild ("Strengthen/CurrentStrengthenEquip").gameObject;
		GameObject CurrentRefineEquip = Strengthen.transform.FindChild ("Refine/CurrentRefineEquip").gameObject;
		GameObject StrBg = Strengthen.transform.FindChild ("Strengthen/Bg").gameObject;
		

		CurrentStrengthenEquip.transform.FindChild ("Icon").GetComponent<UISprite> ().spriteName = m_DataBase.refine [strengthenId].m_strIcon;
		string level = (rank == 0) ? string.Empty : " [ffe600]+" + rank;
		CurrentStrengthenEquip.transform.FindChild ("NameStrengthenGrade").GetComponent<UILabel> ().text = ColorHash [relv].ToString () + m_DataBase.refine [strengthenId].m_strName + level;
		
		// The use level is 1 at relv 1 and (relv - 1) * 10 above it, so relv 3 shows 20.
		CurrentStrengthenEquip.transform.FindChild ("UseGradeValue").GetComponent<UILabel> ().text = (relv == 1) ? "[ffffff]使用等级: [ffe600]1" : "[ffffff]使用等级: [ffe600]" + ((relv - 1) * 10).ToString ();

		CurrentStrengthenEquip.transform.FindChild ("Attribute/att1").GetComponent<UILabel> ().text = "[ffffff]" + AttributeHash [int.Parse (result [0])] + " [ffe600]+" + ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv, rank);
		CurrentStrengthenEquip.transform.FindChild ("Attribute/att2").GetComponent<UILabel> ().text = "[ffffff]" + AttributeHash [int.Parse (result [3])] + " [ffe600]+" + ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv, rank);

		// Gains are shown only while rank is below the role level; each gain is the value at rank
		// + 1 minus the value at rank.
		if (rank < roleNode.sLevel)
		{
			CurrentStrengthenEquip.transform.FindChild ("Attribute/att1up").GetComponent<UILabel> ().text = (ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv, rank + 1) - ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv, rank)).ToString ();
			CurrentStrengthenEquip.transform.FindChild ("Attribute/att2up").GetComponent<UILabel> ().text = (ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv, rank + 1) - ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv, rank)).ToString ();
			StrBg.transform.FindChild ("Up_1").gameObject.SetActive (true);
			StrBg.transform.FindChild ("Up_2").gameObject.SetActive (true);
		}
		else
		{
			CurrentStrengthenEquip.transform.FindChild ("Attribute/att1up").GetComponent<UILabel> ().text = string.Empty;
			CurrentStrengthenEquip.transform.FindChild ("Attribute/att2up").GetComponent<UILabel> ().text = string.Empty;
			StrBg.transform.FindChild ("Up_1").gameObject.SetActive (false);
			StrBg.transform.FindChild("Up_2").gameObject.SetActive(false);
		}

		
		//强化价格
		allCoins = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap [MoneyType.MT_COIN];
		costCoins = returnStrengthenCost (index, rank);
		string fianlcost = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle> ().RegularizationValue (costCoins);
		// The price is shown red when it exceeds the coins held and yellow otherwise.
		Strengthen.transform.FindChild ("Strengthen/StrengthenPriceValue").GetComponent<UILabel> ().text = (costCoins > allCoins) ? "[ff0000]" + fianlcost : "[ffe600]" + fianlcost;
		
		log.Debug("rank:" + rank + " lv:" + roleNode.sLevel);
		
		// The batch size is the smaller of 10 and the remaining ranks up to the role level: level
		// 30 at rank 25 gives 5, and at rank 15 gives 10.
		if (rank + 10 > roleNode.sLevel)
		{
			strengthenTimes = (byte)(roleNode.sLevel - rank);
		}
		else
		{
			strengthenTimes = 10;
		}
		
		// Adds the single-step prices from the current rank upward; for slot 0 from rank 0, two
		// steps cost 170 + 210 = 380.
		int sum = 0;
		for (int i = 0; i < strengthenTimes; i++)
		{
			sum += returnStrengthenCost (index, rank + i);
		}
		costCionsTenTimes = sum;
		fianlcostTenTimes = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle> ().RegularizationValue (costCionsTenTimes);
		log.Debug("强化" + strengthenTimes + "次费用:" + fianlcostTenTimes);
		
		Strengthen.transform.FindChild ("Strengthen/StrengthenPriceValue2").GetComponent<UILabel> ().text = (costCionsTenTimes > allCoins) ? "[ff0000]" + fianlcostTenTimes : "[ffe600]" + fianlcostTenTimes;
		
		Transform strengthenBg = Strengthen.transform.FindChild ("Strengthen/StrengthenButton2/Background");
		// The multi-strengthen button works only when a full batch of 10 is possible.
		if (strengthenTimes < 10)
		{
			strengthenBg.GetComponent<UISprite> ().spriteName = "btns_02";
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton2").GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton2").GetComponent<BoxCollider>().enabled = true;
			strengthenBg.GetComponent<UISprite> ().spriteName = "btns_01";
		}
	
		// 精炼
		if (relv < 13)
		{
			// The refine section shows only from role level 20 upward; below that it moves
			// off-screen.
			if (roleNode.sLevel >= 20)
			{
				Strengthen.transform.FindChild ("Prompt").gameObject.transform.localPosition = new Vector3 (0, 2000, 0);
				Strengthen.transform.FindChild ("Refine").gameObject.transform.localPosition = new Vector3 (0, 0, 0);
			}
			else
			{
				Strengthen.transform.FindChild ("Refine").gameObject.transform.localPosition = new Vector3 (0, 2000, 0);
			}
			
			
			CurrentRefineEquip.transform.FindChild ("Icon").GetComponent<UISprite> ().spriteName = m_DataBase.refine [refineId].m_strIcon;
			CurrentRefineEquip.transform.FindChild ("Clone").GetComponent<UISprite> ().spriteName = m_DataBase.refine [refineId].m_strIcon;
			
			log.Debug(m_DataBase.refine [refineId].m_strName);
			// The preview color uses the next refine level.
			CurrentRefineEquip.transform.FindChild ("NameStrengthenGrade").GetComponent<UILabel> ().text = ColorHash [relv + 1].ToString () + m_DataBase.refine [refineId].m_strName + level;
			// The required level of the refined item is relv * 10, shown red while the role is
			// below it.
			CurrentRefineEquip.transform.FindChild ("UseGradeValue").GetComponent<UILabel> ().text = (roleNode.sLevel >= (relv * 10)) ? "[ffffff]使用等级: [ffe600]" + (relv * 10) : "[ffffff]使用等级: [ff0000]" + (relv * 10).ToString ();
			
			CurrentRefineEquip.transform.FindChild ("Attribute/att1").GetComponent<UILabel> ().text = "[ffffff]" + AttributeHash [int.Parse (result [0])] + " [ffe600]+" + ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv + 1, rank);
			CurrentRefineEquip.transform.FindChild ("Attribute/att2").GetComponent<UILabel> ().text = "[ffffff]" + AttributeHash [int.Parse (result [3])] + " [ffe600]+" + ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv + 1, rank);
			CurrentRefineEquip.transform.FindChild ("Attribute/att1up").GetComponent<UILabel> ().text = (ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv + 1, rank) - ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv, rank)).ToString ();
			CurrentRefineEquip.transform.FindChild ("Attribute/att2up").GetComponent<UILabel> ().text = (ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv + 1, rank) - ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv, rank)).ToString ();
			
			// Bag counts of the three refine materials, read by template id.
			Ingot = bagNode.GetItemNumByTid(oneId);
			Stone	= bagNode.GetItemNumByTid(twoId);
			iron = bagNode.GetItemNumByTid (threeId);
			
			// Below relv 10 the two-material layout shows; from 10 up, the single-material layout
			// shows.
			if (relv < 10)
			{
				Strengthen.transform.FindChild ("Refine/Bg/less100").gameObject.SetActive (true);
				Strengthen.transform.FindChild ("Refine/Bg/more100").gameObject.SetActive (false);
				
				string IngotDemand = (Ingot >= oneNum) ? "[ffe600]" + Ingot + "/" + oneNum : "[ff0000]" + Ingot + "/" + oneNum;
				string StoneDemand = (Stone >= twoNum) ? "[ffe600]" + Stone + "/" + twoNum : "[ff0000]" + Stone + "/" + twoNum;
				
				Strengthen.transform.FindChild ("Refine/Bg/less100/ValueIngot").GetComponent<UILabel> ().text = IngotDemand;
				Strengthen.transform.FindChild ("Refine/Bg/less100/ValueStone").GetComponent<UILabel> ().text = StoneDemand;
			}
			else
			{
				Strengthen.transform.FindChild ("Refine/Bg/less100").gameObject.SetActive (false);
				Strengthen.transform.FindChild ("Refine/Bg/more100").gameObject.SetActive (true);
				
				string ironDemand = (iron >= threeNum) ? "[ffe600]" + iron + "/" + threeNum : "[ff0000]" + iron + "/" + threeNum;
				
				Strengthen.transform.FindChild ("Refine/Bg/more100/ValueIron").GetComponent<UILabel> ().text = ironDemand;
			}
		}
		else
		{
			// Refine level 13 and above: the prompt is shown at a fixed spot and the refine
			// section is hidden.
			Strengthen.transform.FindChild ("Prompt").gameObject.transform.localPosition = new Vector3 (-130, -90, 0);
			Strengthen.transform.FindChild ("Refine").gameObject.transform.localPosition = new Vector3 (0, 2000, 0);
		}
				
		// 设置银两值
		ChangeButton.transform.FindChild ("Bg/SilverCount").GetComponent<UILabel> ().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle> ().RegularizationValue (allCoins);

		// 强化
		if (rank < roleNode.sLevel && costCoins <= allCoins)
		{	
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton").GetComponent<BoxCollider>().enabled = true;
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton/Background").GetComponent<UISprite> ().spriteName = "btns_01";
		}
		else
		{
			// 等级已满或银两不足时不可强化
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton").GetComponent<BoxCollider>().enabled = false;
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton/Background").GetComponent<UISprite> ().spriteName = "btns_02";
		
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton2").GetComponent<BoxCollider>().enabled = false;
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton2/Background").GetComponent<UISprite> ().spriteName = "btns_02";
		}

		// 精炼
		if ((relv * 10 < 100 && relv * 10 <= roleNode.sLevel && Stone >= twoNum && Ingot >= oneNum) || 
			(relv * 10 >= 100 && relv * 10 <= roleNode.sLevel && iron >= threeNum))
		{
			
			// 当物品足够时按钮可用
			Strengthen.transform.FindChild ("Refine/RefineButton").GetComponent<BoxCollider>().enabled = true;
			Strengthen.transform.FindChild ("Refine/RefineButton/Background").GetComponent<UISprite> ().spriteName = "btns_01";
		}
		else
		{
			// 当物品不足时，不可精炼
			Strengthen.transform.FindChild ("Refine/RefineButton").GetComponent<BoxCollider>().enabled = false;
			Strengthen.transform.FindChild ("Refine/RefineButton/Background").GetComponent<UISprite> ().spriteName = "btns_02";
		}
		
		// The only yield comes last, so StartCoroutine performs the whole redraw before it
		// returns.
		yield return null;
	}
	
	/// <summary>
	/// 判断这件装备能不能强化
	/// </summary>
	/// <param name="index"></param>
	/// <param name="rank"></param>
	/// <returns></returns>
	private bool canUp(int index, int rank)
	{
		// Checks the same rank rule as the panel, but requires the price to be strictly below the
		// coins held: a price of 170 with 170 coins gives false.
		RoleInfoNode roleNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		bool result = false;
		
		int allCoins = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap [MoneyType.MT_COIN];
		int costCoins = returnStrengthenCost (index, rank);
		
		if (rank < roleNode.sLevel && costCoins < allCoins)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
	
	/// <summary>
	/// 判断能不能精炼
	/// </summary>
	/// <param name="index"></param>
	/// <param name="relv"></param>
	/// <returns></returns>
	private bool canRefine(int index, int relv, int oneNum, int twoNum, int oneId, int twoId)
	{
		// Sums the stack sizes in the bag for the two material template ids and compares them with
		// the required counts; the role level must also reach relv * 10.
		RoleInfoNode roleNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		bool result = false;
		
		BagInfoNode BagNode = m_GameSocket.m_itemMessage.m_bagInfoNode;
		
		int oneid = 0;
		int twoid = 0;
		for (int i = 0;i < BagNode.sItemNum; i++)
		{
			if (BagNode.itemArr [i].nTemplateID == oneId)
			{
				oneid += BagNode.itemArr [i].sNum;
			}
			if (BagNode.itemArr [i].nTemplateID == twoId)
			{
				twoid += BagNode.itemArr [i].sNum;
			}
		}
		
		// Example: at relv 2 the role must be at least level 20, whatever materials it holds.
		if (relv * 10 <= roleNode.sLevel && twoid >= twoNum && oneid >= oneNum)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
	
	/// <summary>
	/// 加成属性计算
	/// </summary>
	public string[] caculateEquipAttribute(int index)
	{
		// Only entries 0 and 1 are filled; entry 2 stays null.
		string[] totalAdd=new string[3];
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

		int rank = 0, relv = 0;
		// If several records share the slot, the last match wins; if none matches, rank and relv
		// stay 0.
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (index == roleEquipInitNode.equipList [i].sEquipIndex && roleEquipInitNode.equipList [i].sEquipIndex == index)
			{
				rank = roleEquipInitNode.equipList [i].sRank;
				relv = roleEquipInitNode.equipList [i].sRelv;
			}
		}

		string[] result = Formula (index, relv, rank);
		
		string otherValue = " +" + ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv, rank).ToString ();
		string otherValue2 = " +" + ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv, rank).ToString ();
		
		// Each entry resets the color with "[-]" and then shows the attribute name followed by its
		// value in yellow.
		totalAdd [0] = "[-]" + AttributeHash [int.Parse (result [0])] + GameColor.GetColorStr (otherValue, GameColor.YELLOW);//2+这个值为传出值
		totalAdd [1] = "[-]" + AttributeHash [int.Parse (result [3])] + GameColor.GetColorStr (otherValue2, GameColor.YELLOW);
		
		return totalAdd;
	}
	
	/// <summary>
    /// 设置（装备比较）属性。
    /// </summary>
	public string[] caculateOtherEquipAttribute(EquipInfoNode otherEquip)
	{
		// For a null node, all three entries are returned as null.
		string[] totalAdd=new string[3];
		int rank = 0, relv = 0;
		
		if (otherEquip != null)
		{
			rank = otherEquip.sRank;
			relv = otherEquip.sRelv;
			
			string[] result = FormulaOther (otherEquip, relv, rank);
			string otherValue = " +" + ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv, rank).ToString ();
			string otherValue2 = " +" + ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv, rank).ToString ();
			
			totalAdd [0] = "[-]" + AttributeHash [int.Parse (result [0])] + GameColor.GetColorStr (otherValue, GameColor.YELLOW);//2+这个值为传出值
			totalAdd [1] = "[-]" + AttributeHash [int.Parse (result [3])] + GameColor.GetColorStr (otherValue2, GameColor.YELLOW);
		}

		return totalAdd;
	}
	
	/// <summary>
    /// 返回Attribute（其他装备公式）。
    /// </summary>
	string[] FormulaOther(EquipInfoNode otherEquip, int relv, int rank)
	{
		// Parses the formula in the same way as Formula, but takes the equipment id from the given
		// node instead of searching the cached list.
		string[] result = new string[6];
		int id = otherEquip.sEquipId;
		string attribute = m_DataBase.equipAttr [id].m_strAttribute;
		attribute = attribute.Replace ("[{", string.Empty);
		attribute = attribute.Replace ("}]", string.Empty);
		attribute = attribute.Replace ("}，{", "，");
		log.Debug("attribute 分解之后为：   " + attribute);
		result = attribute.Split ('，');
		
		return result;
	}
	
	/// <summary>
	/// 设置镶嵌面板
	/// </summary>
	public void SetInlayPanel(int index)
	{
		// Redraws the inlay tab for one slot: the equipment header, the four holes, and the inlay
		// gem list.
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		int roleLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;

		int id = 0, rank = 0, relv = 0, gemLen = 0, gemOneId = 0, gemTwoId = 0, gemThreeId = 0, gemFourId = 0;
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			// The last matching record wins; if none matches, all values stay 0.
			if (index == roleEquipInitNode.equipList [i].sEquipIndex && roleEquipInitNode.equipList [i].sEquipIndex == index)
			{
				id = roleEquipInitNode.equipList [i].sEquipId;
				rank = roleEquipInitNode.equipList [i].sRank;
				relv = roleEquipInitNode.equipList [i].sRelv;
				gemLen = roleEquipInitNode.equipList [i].sGemNum;
				gemOneId = roleEquipInitNode.equipList [i].sGemOneId;
				gemTwoId = roleEquipInitNode.equipList [i].sGemTwoId;
				gemThreeId = roleEquipInitNode.equipList [i].sGemThreeId;
				gemFourId = roleEquipInitNode.equipList [i].sGemFourId;
			}
		}

		int refineId = id * 10 + (relv - 1);
		string[] result = Formula (index, relv, rank);

		// 宝石镶嵌的开孔情况从服务器端获取孔位置的宝石状态 
		ArrayList gemList = new ArrayList();
		// List positions 0 to 3 line up with hole children "0" to "3".
		gemList.Add (gemOneId);
		gemList.Add (gemTwoId);
		gemList.Add (gemThreeId);
		gemList.Add (gemFourId);

		GameObject CurrentInlayEquip = Inlay.transform.FindChild ("InlayEquip/CurrentInlayEquip").gameObject;
		CurrentInlayEquip.transform.FindChild ("Icon").GetComponent<UISprite> ().spriteName = m_DataBase.refine [refineId].m_strIcon;
		string level = (rank == 0) ? string.Empty : " [ffe600]+" + rank;
		CurrentInlayEquip.transform.FindChild ("NameStrengthenGrade").GetComponent<UILabel> ().text = ColorHash [relv].ToString () + m_DataBase.refine [refineId].m_strName + level;
		
		CurrentInlayEquip.transform.FindChild ("UseGradeValue").GetComponent<UILabel> ().text = (relv == 1) ? "[ffffff]使用等级: [ffe600]1" : "[ffffff]使用等级: [ffe600]" + ((relv - 1) * 10).ToString ();
		
		CurrentInlayEquip.transform.FindChild ("Attribute/att1").GetComponent<UILabel> ().text = "[ffffff]" + AttributeHash [int.Parse (result [0])] + " [ffe600]+" + ReturenAttribute (int.Parse (result [0]), int.Parse (result [1]), int.Parse (result [2]), relv, rank);
		CurrentInlayEquip.transform.FindChild ("Attribute/att2").GetComponent<UILabel> ().text = "[ffffff]" + AttributeHash [int.Parse (result [3])] + " [ffe600]+" + ReturenAttribute (int.Parse (result [3]), int.Parse (result [4]), int.Parse (result [5]), relv, rank);
		
		GameObject Hole = Inlay.transform.FindChild ("InlayEquip/Hole").gameObject;

		log.Debug("这件装备的开孔数量为：  " + gemLen);
		
		// 镶嵌的宝石
		for (int i = 0; i < MAX_HOLE_NUM; i++)
		{
			// Holes below sGemNum are open: they show the gem's icon and tip, or the blank icon
			// with "可镶嵌". The blank, lock and freeze sprite names double as hole states that other
			// handlers test.
			if (gemLen != 0 && i < gemLen)
			{
				if ((int)gemList [i] != 0)
				{
					log.Debug("第 " + i + " 个空的宝石id为   ：  " + (int)gemList [i]);
					Hole.transform.FindChild (i + "/icon").GetComponent <UISprite> ().spriteName = m_DataBase.item [(int)gemList [i]].m_strIcon;
					Hole.transform.FindChild (i + "/Attribute").GetComponent<UILabel> ().text = m_DataBase.item [(int)gemList [i]].m_strTips1;
				}
				else
				{
					Hole.transform.FindChild (i + "/icon").GetComponent <UISprite> ().spriteName = "icon_blank";
					Hole.transform.FindChild (i + "/Attribute").GetComponent<UILabel> ().text = "可镶嵌";
				}
			}
			// 锁定状态
			else if (roleLevel < ((i + 1) * 10))
			{
				Hole.transform.FindChild (i + "/icon").GetComponent <UISprite> ().spriteName = "icon_freeze";
				Hole.transform.FindChild (i + "/Attribute").GetComponent<UILabel> ().text = ((i + 1) * 10) + "级开放";
			}
			// 开放状态
			else
			{
				Hole.transform.FindChild (i + "/icon").GetComponent <UISprite> ().spriteName = "icon_lock";
				Hole.transform.FindChild (i + "/Attribute").GetComponent<UILabel> ().text = "单击打孔";
			}
		}
		
		GameObject GemMove = Inlay.transform.FindChild ("GemMove").gameObject;
		// Refreshes the inlay gem list by level, highest first.
		SetGemList (90, GemMove, true);
	}
	
	/// <summary>
	/// 设置宝石列表
	/// </summary>
	/// <param name="length">宝石列表格子的个数</param>
	public void SetGemList(int length, GameObject gemMove, bool isSort)
	{
		// Nothing to fill until LoadGemItem has built the cells.
		if (gemMove.transform.childCount <= 0)
		{
			return;
		}

		// Blanks all the cells first, so gems that are gone from the bag leave no stale icons.
		ClearGemList (length, gemMove);
		
		BagInfoNode roleBagInfoNode = m_GameSocket.m_itemMessage.m_bagInfoNode;
		List <ItemInfoNode> bagList = roleBagInfoNode.GetGemList ();
		
		// Sorted with the ItemInfoNode comparer before being grouped.
		bagList.Sort (new ItemInfoNode ());
		
		int len = 0;
		// gemHash is rebuilt on each call and maps template id to total count. Two stacks of 30
		// and 12 of one gem become 42, summed as a short. Gem_Compose_Set and the add and minus
		// handlers read it later.
		gemHash = new Hashtable ();
		for (int i = 0; i < bagList.Count; i++)
		{
			if (gemHash.ContainsKey (bagList [i].nTemplateID) == false)
			{
				gemHash.Add (bagList [i].nTemplateID, bagList [i].sNum);
			}
			else
			{
				gemHash [bagList [i].nTemplateID] = (short)((short)(gemHash [bagList [i].nTemplateID])+bagList [i].sNum);
			}
		}
		
		// Keys are sorted by ascending template id. sortGem then reorders them by level; it swaps
		// only on a strict inequality, so gems of equal level keep ascending id order.
		ArrayList keysArr = new ArrayList (gemHash.Keys);
		keysArr.Sort ();
		
		if (isSort == true)
		{
			keysArr = sortGem (keysArr);
		}
		
		
		// len is the smaller of the cell count and the number of distinct gems.
		if (length <= gemHash.Count)
		{
			len = length;
		}
		else
		{
			len = gemHash.Count;
		}
		
		log.Debug("初始化宝石列表    列表长度为   ： " + len);
		
		
		// index counts every key and countHelper counts those with a zero total. Writing to index
		// - countHelper closes the gaps: for keys A(3), B(0), C(5), A goes to Item0, B is skipped,
		// and C goes to Item1.
		int index = 0;
		int countHelper = 0;
		foreach (int item in keysArr)
		{
			if ((short)gemHash [item] == 0)
			{
				countHelper++;
			}
			else
			{	
				// The stop test uses index, which also counts the skipped zero entries.
				if (index > len - 1)
				{
					return;
				}
				
				gemMove.transform.FindChild ("Item" + (index - countHelper) + "/icon").GetComponent<UISprite> ().spriteName = m_DataBase.item [item].m_strIcon;
				gemMove.transform.FindChild ("Item" + (index - countHelper) + "/count").GetComponent<UILabel> ().text = gemHash [item].ToString ();
				gemMove.transform.FindChild ("Item" + (index - countHelper) + "/name").GetComponent<UILabel> ().text = m_DataBase.item [item].m_strName;
				
				// The cell carries the gem template id rather than its position.
				gemMove.transform.FindChild ("Item" + (index - countHelper)).GetComponent<UIGameButtonMessage> ().index = item;
			}
			index++;
		}
		
		// 设置银两值
		int allcoins = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap [MoneyType.MT_COIN];
		ChangeButton.transform.FindChild ("Bg/SilverCount").GetComponent<UILabel> ().text = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle> ().RegularizationValue (allcoins);
	}
	
	/// <summary>
	/// 冒泡排序（由高到低）
	/// </summary>
	/// <param name="list"></param>
	/// <returns></returns>
	private ArrayList sortGem(ArrayList list)
	{
		// Bubble sort in place, highest m_nValueLv first; the same list is returned.
		for (int n = 1; n < list.Count; n++)
		{
			for (int i = 0; i < (list.Count - n); i++)
			{
				if (m_DataBase.item [(int)(list [i])].m_nValueLv < m_DataBase.item [(int)(list [i + 1])].m_nValueLv)
				{
					int temp = (int)(list [i]);
					list [i] = list [i + 1];
					list [i + 1] = temp;
				}
			}
		}
		return list;
	}
	
	/// <summary>
	/// 清空宝石列表
	/// </summary>
	/// <param name="lenght">格子个数</param>
	public void ClearGemList(int lenght, GameObject gemMove)
	{
		// Expects cells Item0 to Item(lenght - 1) whenever any child exists.
		if (gemMove.transform.childCount > 0)
		{
			for (int i = 0; i < lenght; i++)
			{
				gemMove.transform.FindChild ("Item" + i + "/icon").GetComponent<UISprite> ().spriteName = "icon_blank";
				gemMove.transform.FindChild ("Item" + i + "/count").GetComponent<UILabel> ().text = string.Empty;
				gemMove.transform.FindChild ("Item" + i + "/name").GetComponent<UILabel> ().text = string.Empty;
			}
		}
	}
    #endregion
	
	///<summary>
	/// 找到对应装备id
	/// </summary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int findId(int index)
	{
		// Equipment id of the last record in the slot, or 0 when no record matches.
		int id = 0;
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (index == roleEquipInitNode.equipList [i].sEquipIndex)
			{
				id = roleEquipInitNode.equipList [i].sEquipId;
			}
		}
		
		return id;
	}
	
	/// <summary>
	/// 添加特效
	/// </summary>
	private GameObject LoadEffect(string effectName, string fatherObj)
	{
		// Loads the prefab from Resources/Effects; on failure it logs and returns null, and
		// callers then keep retrying on later uses.
		GameObject effect = Resources.Load("Effects/" + effectName) as GameObject;
		if (null == effect)
		{
			log.Error("特效加载失败: " + effectName);
			return null;
		}
		
		GameObject obj = Instantiate (effect) as GameObject;
		// The parent is found by name anywhere in the scene, so it must be an active object with
		// that name when the effect first plays.
		obj.transform.parent = GameObject.Find (fatherObj).transform;
		// z -20 places the effect in front of the panel it sits on.
		obj.transform.localPosition = new Vector3 (0, 0, -20);
		obj.transform.localScale = new Vector3 (1, 1, 1); 
		// The UI layer is applied to the root and its direct children only.
		obj.layer = LayerMask.NameToLayer ("UI"); 
		
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			obj.transform.GetChild (i).gameObject.layer = LayerMask.NameToLayer ("UI");
		}
		
		return obj;
	}
	
	/// <summary>
	/// 播放特效
	/// </summary>
	public void PlayEffect(GameObject effectObj)
	{
		// Re-activates the effect and all its descendants; a null effect, from a failed load, is
		// ignored.
		if (effectObj != null)
		{
			effectObj.SetActiveRecursively (true);
		}
	}
	
	#region 强化系统
	///////////////////////////////////////////////////////////////////////////////
	//
	//                                 强化系统
	///////////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// 强化按钮（点击一次、点击十次）
	/// </summary>
	public void Strengthen_StrengthenBt_Event(int index)
	{
		// Strengthen_Return starts the success routine by its string name, which is what lets
		// StopCoroutine by name stop it before a new request begins.
		StopCoroutine ("Strengthen_Sucess");
		
		// Index 1 is the multi-strengthen button, which is disabled at once against double clicks.
		if (index == 1)
		{
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton2").GetComponent<BoxCollider>().enabled = false;
		}
		
		// Compared with the coin snapshot and batch price from the last SetStrengthenPanel. When
		// coins are short, a prompt shows the price and the button is enabled again.
		if (index == 1 && allCoins < costCionsTenTimes)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowPromptWindow ("您银两不足! 需要银两:" + fianlcostTenTimes);
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton2").GetComponent<BoxCollider>().enabled = true;
			return;
		}
		
		RoleInfoNode roleNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int roleLevel = roleNode.sLevel;
		
		// The batch size comes from SetStrengthenPanel; index 0 overrides it with a single step.
		byte strengthenNumber = strengthenTimes;
		
		if (index == 0)
		{
			strengthenNumber = 1;
			log.Debug("强化一次");
		}
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

		int rank = 0;
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
			{
				rank = roleEquipInitNode.equipList [i].sRank;
			}
		}
		log.Debug("角色等级： " + roleLevel + "  强化等级 ： " + rank);


		if (rank <= roleLevel)
		{
			Strengthen.transform.FindChild ("Strengthen/StrengthenButton").GetComponent<BoxCollider>().enabled = false;
			Strengthen.transform.FindChild ("Refine/RefineButton").GetComponent<BoxCollider>().enabled = false;
			// Input stays locked until the reply: a failure unlocks at once, and success unlocks
			// at the end of Strengthen_Sucess.
			SetAllButtonState (false);

			//发送请求
			m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1, 1) + 1, MessageType.ET_STRENGTHEN_QUERY, EnHandleCode.HANDLE_STRENGTHEN);
			//强化次数
			m_GameSocket.m_SendCache.WriteByte (strengthenNumber);
			//装备id
			m_GameSocket.m_SendCache.WriteInt (findId (m_nStrengthenEquipIndex));
			log.Debug("发送的装备id ： " + findId (m_nStrengthenEquipIndex));
			//装备位置
			m_GameSocket.m_SendCache.WriteShort ((short)m_nStrengthenEquipIndex);
			log.Debug("发送的装备index ： " + (short)m_nStrengthenEquipIndex);
			
			m_GameSocket.m_SendCache.EndWrite ();

			m_GameSocket.Send ();
		}
		else
		{
			log.Debug("人物等级未到");
		}
	}
	
	/// <summary>
	///  强化httpNode返回数据
	/// </summary>
	public void Strengthen_Return ()
	{
		EquipStrengthenNode strengthenNode = m_GameSocket.m_strengthenMessage.m_equipStrengthenNode;
		// State 1 is success; the other states only unlock the buttons and log 0 failure, 2 item
		// missing or 3 coins short.
		short state = strengthenNode.sState;
		
		log.Debug("接收数据   state : " + state);
		
		if (state != 1)
		{
			SetAllButtonState (true);
		}
		
		switch (state)
		{
		// 失败
		case 0:
			log.Debug("失败");
			break;
			
			// 成功
		case 1:
			log.Debug("成功");
			// Started by name so that Strengthen_StrengthenBt_Event can stop it by name.
			StartCoroutine ("Strengthen_Sucess");
			break;
			
			// 物品不存在
		case 2:
			log.Debug("物品不存在");
			break;
			
			// 银两不够
		case 3:
			log.Debug("银两不够");
			break;
		}
	}
	
	/// <summary>
	/// 强化成功
	/// </summary>
	/// 
	public IEnumerator Strengthen_Sucess()
	{
		
		//锁定按钮避免再次点击
		Strengthen.transform.FindChild ("Strengthen/StrengthenButton").GetComponent<BoxCollider>().enabled = false;
		Strengthen.transform.FindChild ("Refine/RefineButton").GetComponent<BoxCollider>().enabled = false;
		log.Debug("播放强化特效");
		
		//播放强化特效
		if (null == m_StrengthenEffect)
		{
			m_StrengthenEffect = LoadEffect ("effect_40011", "StrengthenEffect");
		}
		PlayEffect (m_StrengthenEffect);
		
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50017", false, 1.0f);
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		EquipStrengthenNode strengthenNode = m_GameSocket.m_strengthenMessage.m_equipStrengthenNode;
		
		// Without both cached messages, the routine ends before the wait.
		if (roleEquipInitNode == null || strengthenNode == null)
		{
			yield break;
		}
		yield return new WaitForSeconds (0.3f);
		
		log.Debug("强化成功刷新面板");
		
		// The new rank from the reply is written into the cached list, so the redraws below use it
		// without querying again.
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
			{
				roleEquipInitNode.equipList [i].sRank = strengthenNode.sRank;
			}
		}
		// Waiting on each inner coroutine keeps the redraw in order; both finish on their first
		// frame.
		yield return StartCoroutine (SetStrengthenPanel (m_nStrengthenEquipIndex));

		yield return StartCoroutine (setEquipPanel ());
		SetInlayPanel (m_nStrengthenEquipIndex);
		
		// Input comes back half a second after the redraw.
		yield return new WaitForSeconds (0.5f);
		
		SetAllButtonState (true);
	}
	
	/// <summary>
	/// 强化完成后进行精炼
	/// </summary>
	public void Strengthen_RefineBt_Event()
	{
		log.Debug("点击了精练按钮");

		// Locks input before the level check; the refine reply or the end of the refine animation
		// unlocks it.
		Strengthen.transform.FindChild ("Strengthen/StrengthenButton").GetComponent<BoxCollider>().enabled = false;
		Strengthen.transform.FindChild ("Refine/RefineButton").GetComponent<BoxCollider>().enabled = false;
		SetAllButtonState (false);
	
		RoleInfoNode roleNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int roleLevel = roleNode.sLevel;
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

		int relv = 0;
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
			{
				relv = roleEquipInitNode.equipList [i].sRelv;
			}
		}

		// Refining to relv + 1 needs role level relv * 10. The message carries the equipment id as
		// an int and the slot as a short.
		if (relv * 10 <= roleLevel)
		{
			m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1, 1), MessageType.ET_STRENGTHEN_QUERY, EnHandleCode.HANDLE_REFINE); 
			m_GameSocket.m_SendCache.WriteInt (findId (m_nStrengthenEquipIndex));
			log.Debug("精练   发送的id为  ： " + findId (m_nStrengthenEquipIndex));
			m_GameSocket.m_SendCache.WriteShort ((short)m_nStrengthenEquipIndex);
			m_GameSocket.m_SendCache.EndWrite ();
			
			m_GameSocket.Send ();
			log.Debug("数据发送成功");
		}
		else
		{
			log.Debug("人物等级未到");
		}
	}
	
	/// <summary>
	///  精炼httpNode返回数据
	/// </summary>
	/// 
	public void Refine_Return()
	{
		EquipRefiningNode refineNode = m_GameSocket.m_strengthenMessage.m_equipRefiningNode;
		short state = refineNode.sState;
		log.Debug("接收数据   state : " + state);
		
		// Failures unlock the buttons at once; success keeps them locked through ShowRefineEffect,
		// RefineEffectContinue and Refine_Sucess.
		if (state != 1)
		{
			SetAllButtonState (true);
		}
		
		switch (state)
		{
		// 失败
		case 0:
			log.Debug("失败");
			break;
			
			// 成功
		case 1:
			log.Debug("成功");

			ShowRefineEffect();
			break;
			
			// 物品不存在
		case 2:
			log.Debug("物品不存在");
			break;
			
			// 物品不够
		case 3:
			log.Debug("物品不够");
			break;
		}
	}
	
	/// <summary>
	/// Reached as the completion callback of the second tween in RefineEffectContinue; it ends the
	/// refine animation chain.
	/// </summary>
	public IEnumerator Refine_Sucess()
	{
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		EquipRefiningNode refineNode = m_GameSocket.m_strengthenMessage.m_equipRefiningNode;
		
		if (roleEquipInitNode == null || refineNode == null)
		{
			yield break;
		}
		
		// The clone sprite that flew during the animation is hidden and put back at the position
		// saved in ShowRefineEffect.
		GameObject obj = Strengthen.transform.FindChild ("Refine/CurrentRefineEquip/Clone").gameObject;//克隆按钮
		obj.SetActive (false);
		obj.transform.localPosition = equipRifinePso;
		
		log.Debug("精练成功刷新面板");
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
			{
				// The refine level and the material counts for the next refine are copied from the
				// reply into the cached record.
				roleEquipInitNode.equipList [i].sRelv = refineNode.sRelv;
				roleEquipInitNode.equipList [i].sOneNum = refineNode.sOneNum;
				roleEquipInitNode.equipList [i].sTwoNum = refineNode.sTwoNum;
				roleEquipInitNode.equipList [i].sThreeNum = refineNode.sThreeNum;
			}
		}
		
		yield return StartCoroutine (SetStrengthenPanel (m_nStrengthenEquipIndex));
		SetInlayPanel (m_nStrengthenEquipIndex);
		
		yield return StartCoroutine (setEquipPanel());
		
		// Unlocks input once all panels show the new refine level.
		SetAllButtonState (true);
	}
	
	/// <summary>
	/// Starts the three-step refine animation: this method, then RefineEffectContinue, then
	/// Refine_Sucess, each started by an iTween completion callback on this object.
	/// </summary>
	public void ShowRefineEffect()
	{
		Strengthen.transform.FindChild ("Strengthen/StrengthenButton").GetComponent<BoxCollider>().enabled = false;
		Strengthen.transform.FindChild ("Refine/RefineButton").GetComponent<BoxCollider>().enabled = false;
		
		if (m_RefineEffect1 == null)
		{
			m_RefineEffect1 = LoadEffect ("effect_40014_1", "RefineEffect1");
			
			if (m_RefineEffect1 != null)
			{
				m_RefineEffect1.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
		}
		PlayEffect (m_RefineEffect1);
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50009", false, 1.0f);
		
		GameObject obj = Strengthen.transform.FindChild ("Refine/CurrentRefineEquip/Clone").gameObject;//克隆按钮
		
		obj.SetActive (true);
		// The start position is saved so Refine_Sucess can restore the clone.
		equipRifinePso = obj.transform.localPosition;
		Vector3 move = new Vector3 (-67f, 20f, 0);
		// The target is given in this object's local space and converted to world space, which is
		// the space iTween.MoveTo uses here.
		move = transform.TransformPoint (move);
		// The clone grows by 1.4 over 0.4 seconds while it moves for 0.5 seconds.
		iTween.ScaleBy (obj, iTween.Hash ("x", 1.4, "y", 1.4, "time", 0.4));
		iTween.MoveTo (obj, iTween.Hash ("position", move, "time", 0.5, "onComplete", "RefineEffectContinue", "onCompleteTarget", gameObject));
		
		// The real icon is blanked so only the moving clone is visible; the redraw in
		// Refine_Sucess sets it again.
		Strengthen.transform.FindChild ("Refine/CurrentRefineEquip/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
	}
	
	/// <summary>
	/// Second step of the refine animation: it plays the second effect and, after a one-second
	/// delay, moves the clone to a second point.
	/// </summary>
	private void RefineEffectContinue ()
	{
		if (m_RefineEffect2 == null)
		{
			m_RefineEffect2 = LoadEffect ("effect_40020", "RefineEffect2");
		}
		
		PlayEffect (m_RefineEffect2);
		GameObject obj = Strengthen.transform.FindChild ("Refine/CurrentRefineEquip/Clone").gameObject;//克隆按钮
		Vector3 move = new Vector3 (-177.6548f, 131f, 0);
		move = transform.TransformPoint (move);
		
		// 0.7143 is close to 1 / 1.4, so the clone returns to about its original size.
		iTween.ScaleBy (obj, iTween.Hash ("x", 0.7143, "y", 0.7143, "delay", 1, "time", 0.4));
		iTween.MoveTo (obj, iTween.Hash ("position", move, "delay", 1, "time", 0.5, "onComplete", "Refine_Sucess", "onCompleteTarget", gameObject));
	}
	#endregion
	
	#region 镶嵌系统
	///////////////////////////////////////////////////////////////////////////////
	//
	//                                 镶嵌系统
	///////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 显示移除窗口.
    /// </summary>
	public void Strengthen_InlayGemChange_Event(int index)
	{
		// The first UISprite found under the hole is its state icon.
		UISprite hole = Inlay.transform.FindChild ("InlayEquip/Hole/" + index).GetComponentInChildren<UISprite> ();
		if (hole.spriteName != "icon_blank" && hole.spriteName != "icon_lock" && hole.spriteName != "icon_freeze")
		{
			GameObject GemOut = Inlay.transform.FindChild ("InlayEquip/Hole/GemOut").gameObject;
			// Each hole row is 85 units lower than the one before: hole 0 is at y 155 and hole 3
			// at y -100. The remove button sits at x 395 and the change button at x 203.
			GemOut.transform.localPosition = new Vector3 (395, 155 - 85 * index, 0);
			
			Inlay.transform.FindChild ("InlayEquip/Hole/GemChange").localPosition = new Vector3 (203, 155 - 85 * index, 0);
			
			m_nEquipGemChange = index;

			return;
		}
		else if (hole.spriteName == "icon_lock")
		{
			Strengthen_GemOpen_Event(index);
		}
	}

    /// <summary>
    /// 向装备孔镶嵌宝石.
    /// </summary>
	public void GemDrag_Event ()
	{
		// 获取拖动物品来源和目的
		targetTag = UICamera.lastHit.collider.gameObject.tag;
		// Only a drop on a tagged collider can inlay.
		if (targetTag != null && targetTag != "UnTagged")
		{
			if (targetTag == "Mosaic" && srcTag == "Move")
			{
				// Only an empty open hole accepts the gem.
				if (UICamera.lastHit.transform.GetComponent<UISprite>().spriteName == "icon_blank")
				{
					log.Debug("拖动宝石的index为   ： " + m_nGemListIndex);
					log.Debug("触发镶嵌宝石事件");
					// 发送宝石列表索引号、【镶嵌装备的索引号】和装备孔的位置
					int gemId = m_nGemListId;
					log.Debug("拖动宝石的id为  ： " + gemId);
					
					// Hole objects are named "0" to "3", so the parent name is the hole index; a
					// name that is not numeric makes int.Parse throw.
					int index = int.Parse (UICamera.lastHit.collider.gameObject.transform.parent.name);
					GemInlay_Request (index, gemId);
					m_nEquipGemChange = int.Parse (UICamera.lastHit.collider.gameObject.transform.parent.name);
				}
			}
		}
		
		// The drag cursor is cleared whether or not a request was sent.
		UICursor.Clear ();
	}

    /// <summary>
    /// 嵌入宝石事件
    /// </summary>
    /// <功能详细描述> 宝石镶嵌
    /// </功能详细描述>
	public void InlayGem_Event (int id)
	{
		log.Debug("当前点击的宝石的id为 ： " + id);
		log.Debug("当前装备的index为 ： " + m_nStrengthenEquipIndex);
		
		// Picks the first empty open hole, in order 0 to 3. If there is none, index stays -1 and
		// only a floating tip is shown.
		GameObject Hole = Inlay.transform.FindChild ("InlayEquip/Hole").gameObject;
		int index = -1;//-1代表没空位置了
		for (int i = 0; i < MAX_HOLE_NUM; i++)
		{
			GameObject _Hole = Hole.transform.FindChild (i + "/icon").gameObject;
			if (_Hole.GetComponent<UISprite>().spriteName == "icon_blank")
			{
				index = i;
				break;
			}
		}
		
		if (index != -1)
		{
			GemInlay_Request (index, id);
			m_nEquipGemChange = index;
		}
		else
		{
			log.Debug("没有孔可以镶嵌了");

			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没有能够镶嵌的位置", new Vector3(0, 0, -1));
		}
	}

    /// <summary>
    /// 镶嵌宝石请求
    /// </summary>
    /// <功能详细描述> 发送装备镶嵌的信息
    /// </功能详细描述>
	public void GemInlay_Request (int index, int id)
	{
		// Layout: short operation 2 (inlay), int equipment id, short slot, short hole, int gem id.
		// Punch sends operation 1 and removal operation 3 under the same sub-command.
		SetAllButtonState (false);
		SetAllGemState (false);
		log.Debug("宝石镶嵌发送数据");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (3, 2), MessageType.ET_MYEQUIP_QUERY,EnHandleCode.HANDLE_STRENGTHENINLAY);
		m_GameSocket.m_SendCache.WriteShort (2);
		m_GameSocket.m_SendCache.WriteInt (findId(m_nStrengthenEquipIndex));
		log.Debug("装备的id    为    ：  " + findId (m_nStrengthenEquipIndex));
		m_GameSocket.m_SendCache.WriteShort ((short)m_nStrengthenEquipIndex);
		log.Debug("装备的index  为   ：  " + (short)m_nStrengthenEquipIndex);
		m_GameSocket.m_SendCache.WriteShort ((short)index);
		log.Debug("装备的第   ：  " + (short)index + "个孔中");
		m_GameSocket.m_SendCache.WriteInt (id);
		log.Debug("宝石的id  为：  " + id);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send();
		log.Debug("数据发送成功");
	}

    /// <summary>
    /// 宝石打孔.
    /// </summary>
	public void Strengthen_GemOpen_Event(int index)
	{
		// Cleared while a diamond purchase is pending, and set again by Punch_Sucess or
		// OpenStrengthenWindow.
		if (m_bCanInlay == false)
		{
			return;
		}
		
		RoleInfoNode roleNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int roleLevel = roleNode.sLevel;
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

		// Opened holes of the selected equipment; if the slot is not in the list, it stays 0.
		int holeNum = 0;
		
		if (roleEquipInitNode.sLen == 0)
		{
			return;
		}

		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (m_nStrengthenEquipIndex == roleEquipInitNode.equipList [i].sEquipIndex)
			{
				log.Debug("当先选中装备的index为：  " + m_nStrengthenEquipIndex);
				log.Debug("列表中装备的index为：  " + roleEquipInitNode.equipList [i].sEquipIndex);
				holeNum = roleEquipInitNode.equipList [i].sGemNum;
				
				log.Debug("循环中   宝石数量为：" + holeNum);
				log.Debug("装备的id   ： " + roleEquipInitNode.equipList [i].sEquipId);
			}
		}
		
		log.Debug("index  is  : " + index + "   holeNum is  :  " + holeNum);
		
		// The last hit must be a lock hole that the role level allows, with (index + 1) * 10 at or
		// below the level. The novice guide skips both checks.
		if ((UICamera.lastHit.transform.GetComponent<UISprite>().spriteName == "icon_lock" && (index + 1) * 10 <= roleLevel) || UIGameNoviceGuide.isInNoviceGuide)
		{
			// Holes open in order, so the next one to punch is the current hole count. With two
			// holes open, hole 2 is punched and the prompt asks for 3 diamonds.
			m_nEquipGemChange = holeNum;
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("打孔需要消耗 ： " + (holeNum + 1).ToString () + " 个金刚钻！" , "GemPunch_Request", false);
		}
	}

    /// <summary>
    /// 孔位开窟请求.
    /// </summary>
	public void GemPunch_Request ()
	{
		//背包内金刚钻的个数        
		int bagJincangzuanNumber = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid (60003);
		//计算还缺少的金刚钻数量
		diffNum = m_nEquipGemChange + 1 - bagJincangzuanNumber;
		// diffNum is the shortfall: punching hole 2 needs 3, so holding 1 leaves 2 missing,
		// offered at 2 * 5 = 10 of the premium currency. Holding none always counts as a
		// shortfall.
		if (bagJincangzuanNumber == 0 || (bagJincangzuanNumber > 0 && diffNum > 0))
		{
			string info = string.Format ("还缺少{0}个金刚钻，是否花费{1}元宝购买？", GameColor.ColorStrYellow (diffNum.ToString ()), GameColor.ColorStrYellow ((diffNum * 5).ToString ()));

			// Closes the current prompt first, then shows the purchase prompt after a short delay
			// through DelayShowTips.
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().CloseTipWindows ();
			StartCoroutine (this.DelayShowTips (info));

			return;
		}
		
		// With enough diamonds, input is locked and the punch request is sent.
		SetAllButtonState (false);
		SetAllGemState (false);
		SendEquipInlay ();
	}
	
	/// <summary>
    /// 发送孔位开窟请求.
    /// </summary>
	public void SendEquipInlay()
	{
		// Punch request: operation 1, the hole index taken from m_nEquipGemChange, and gem id 0.
		log.Debug("宝石打孔发送数据");
		
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (3, 2), MessageType.ET_MYEQUIP_QUERY,EnHandleCode.HANDLE_STRENGTHENINLAY);
		m_GameSocket.m_SendCache.WriteShort (1);
		m_GameSocket.m_SendCache.WriteInt (findId (m_nStrengthenEquipIndex));
		m_GameSocket.m_SendCache.WriteShort ((short)m_nStrengthenEquipIndex);
		m_GameSocket.m_SendCache.WriteShort ((short)m_nEquipGemChange);
		m_GameSocket.m_SendCache.WriteInt (0);
		m_GameSocket.m_SendCache.EndWrite ();
		
		m_GameSocket.Send();

		log.Debug("数据发送成功");
	}
	
	/// <summary>
	/// Waits 0.2 seconds and drops the prompt if the window has closed meanwhile; accepting it
	/// calls FastBuy60003_Event.
	/// </summary>
	private IEnumerator DelayShowTips(string info)
	{
		yield return new WaitForSeconds (0.2f);
		
		if (m_StrengthenWindow == null)
		{
			yield break;
		}
		
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow(info, "FastBuy60003_Event", false);
	}
	
	/// <summary>
	/// Sends the punch request directly, without the diamond check, and only while the window
	/// exists.
	/// </summary>
	public void FastMakeHole()
	{
		if (m_StrengthenWindow)
		{
			SendEquipInlay();
		}
	}
	
	/// <summary>
	/// Buys only the shortfall, blocks further punching until the punch succeeds, and zeroes
	/// diffNum so a repeated confirm buys nothing.
	/// </summary>
	public void FastBuy60003_Event()
	{
		if (diffNum > 0)
		{
			m_bCanInlay = false;
			MainScript.GetAnchor.GetComponent<UIGameShopHandle>().SendBuyShopItem(60003, (short)diffNum);
			diffNum = 0;
		}
	}
	
	/// <summary>
	/// 卸载宝石  发送卸载宝石的数据到服务器端.
	/// </summary>
	public void Strengthen_GemOut_Event()
	{
		// The hole to empty is the one last chosen through m_nEquipGemChange; holes that hold no
		// gem are ignored.
		UISprite hole = Inlay.transform.FindChild ("InlayEquip/Hole/" + m_nEquipGemChange).GetComponentInChildren<UISprite> ();
		if (hole.spriteName != "icon_blank" && hole.spriteName != "icon_lock" && hole.spriteName != "icon_freeze")
		{
			EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

			int GemId = 0;
			log.Debug("装备信息节点   长度为   ：  " + roleEquipInitNode.sLen);
			for (int i = 0; i < roleEquipInitNode.sLen; i++)
			{
				if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
				{
					// Hole index 0 to 3 selects the matching gem id field of the record.
					switch (m_nEquipGemChange)
					{
					case 0:
						GemId = roleEquipInitNode.equipList [i].sGemOneId;
						break;
					case 1:
						GemId = roleEquipInitNode.equipList [i].sGemTwoId;
						break;
					case 2:
						GemId = roleEquipInitNode.equipList [i].sGemThreeId;
						break;
					case 3:
						GemId = roleEquipInitNode.equipList [i].sGemFourId;
						break;
					}
				}
			}

			log.Debug("挖出的宝石id为  ：  " + GemId);
			log.Debug("挖出宝石的位置  ：  " + m_nEquipGemChange);
			Gemdig_Request (m_nEquipGemChange, GemId);
		}
	}

	/// <summary>
	/// 发送宝石镶嵌装备消息——挖出.
	/// </summary>
	public void Gemdig_Request(int index, int id)
	{
		// Removal request: operation 3 with the hole index and the id of the gem being removed.
		SetAllButtonState (false);
		SetAllGemState (false);
		
		log.Debug("宝石挖出发送数据");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (3, 2), MessageType.ET_MYEQUIP_QUERY, EnHandleCode.HANDLE_STRENGTHENINLAY);

		m_GameSocket.m_SendCache.WriteShort (3);
		m_GameSocket.m_SendCache.WriteInt (findId (m_nStrengthenEquipIndex));
		m_GameSocket.m_SendCache.WriteShort ((short)m_nStrengthenEquipIndex);
		m_GameSocket.m_SendCache.WriteShort ((short)index);
		m_GameSocket.m_SendCache.WriteInt (id);
		log.Debug("挖出的时候  宝石的id为： " + id);
		m_GameSocket.m_SendCache.EndWrite ();
		
		m_GameSocket.Send();

		log.Debug("数据发送成功");
	}

	/// <summary>
	/// 装备镶嵌处理函数.
	/// 接收服务器端返回的数据进行处理
	/// </summary>
	public void EquipInlay_Return(CmdNode cmdNode)
	{
		// Replies of any other node type are ignored.
		EquipInlayNode equipInlayNode = cmdNode as EquipInlayNode;
		if (equipInlayNode == null)
		{
			return;
		}

		short state = equipInlayNode.sState;
		short operation = equipInlayNode.sOperation;
		
		log.Debug("接收数据   state : " + state);
		
		// After a failed punch or inlay, the remove buttons are placed again over the first hole
		// with a gem.
		if (state != 1 && operation != 3)
		{
			SetGemOut ();
		}
		
		// Failures unlock input at once; on success each operation's handler unlocks at its end.
		if (state != 1)
		{
			SetAllButtonState (true);
			SetAllGemState (true);
		}
		
		switch (state)
		{
		// 失败
		case 0:
			log.Debug("失败");
			break;
			
		// 成功
		case 1:
			log.Debug("成功");
			EquipInlay_Sucess (cmdNode);
			break;
			
		// 物品不存在
		case 2:
			log.Debug("物品不存在");
			break;
			
		// 银两不够
		case 3:
			log.Debug("银两不够");
			break;
		}
	}

	/// <summary>
	/// 装备镶嵌成功后的处理
	/// 宝石镶嵌系列
	/// <功能详细描述>
	/// 装备开孔，镶嵌，挖孔
	/// </summary>
	private void EquipInlay_Sucess(CmdNode cmdNode)
	{
		EquipInlayNode equipInlayNode = cmdNode as EquipInlayNode;

		log.Debug("镶嵌系列请求，  操作为  ： " + equipInlayNode.sOperation);
		
		// Operation 1 (punch) and 2 (inlay) run as coroutines; 3 (removal) runs as a chain of
		// iTween callbacks.
		switch (equipInlayNode.sOperation)
		{
		// 打孔
		case 1:
			StartCoroutine (Punch_Sucess (equipInlayNode));
			break;
			
		// 镶嵌
		case 2:
			StartCoroutine (Inlay_Sucess(equipInlayNode));
			break;
			
		// 挖出
		case 3:
			Dig_Sucess(equipInlayNode);
			break;
		}
	}

    /// <summary>
    /// 宝石打孔成功后刷新窗口并播放相应的动画
    /// </summary>
	private IEnumerator Punch_Sucess(CmdNode cmdNode)
	{
		// The effect sits on the row of the punched hole, which m_nEquipGemChange holds from the
		// request.
		Inlay.transform.FindChild ("GemOpenEffect").localPosition = new Vector3 (203, 155 - 85 * m_nEquipGemChange, 0);
		
		if (m_OpenHoleEffect == null)
		{
			m_OpenHoleEffect = LoadEffect ("effect_40017", "GemOpenEffect");
		}
		PlayEffect (m_OpenHoleEffect);
		
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50017", false, 1.0f);
		
		EquipInitNode	roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		EquipInlayNode inlayNode = cmdNode as EquipInlayNode;
		
		if (roleEquipInitNode == null || inlayNode == null)
		{
			yield break;
		}
		// The cache is changed only after a 0.8-second delay, so the old hole state stays visible
		// while the effect plays.
		yield return new WaitForSeconds (0.8f);
		
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
			{
				// The hole count is raised locally by one instead of being read from the reply.
				roleEquipInitNode.equipList [i].sGemNum++;
			}
		}
		
		SetInlayPanel (m_nStrengthenEquipIndex);
		SetGemOut ();
		SetAllButtonState (true);
		SetAllGemState (true);
		
		// Punching is allowed again here, which also ends any block left by FastBuy60003_Event.
		m_bCanInlay = true;
	}
	
	/// <summary>
	/// 宝石镶嵌成功后刷新窗口并播放相应的动画
	/// 
	/// </summary>
	private IEnumerator Inlay_Sucess(CmdNode cmdNode)
	{
		// The effect appears on the row of the target hole, from m_nEquipGemChange.
		Inlay.transform.FindChild ("GemMosaicEffect").localPosition = new Vector3 (203, 155 - 85 * m_nEquipGemChange, 0);
		
		if (null == m_MosaicEffect)
		{
			m_MosaicEffect = LoadEffect ("effect_40015", "GemMosaicEffect");
		}
		PlayEffect (m_MosaicEffect);
		
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50017", false, 1.0f);
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		EquipInlayNode inlayNode = cmdNode as EquipInlayNode;
		
		if (roleEquipInitNode == null || inlayNode == null)
		{
			yield break;
		}
		yield return new WaitForSeconds (0.8f);

		// The reply's hole index and gem id are written into the matching field of the cached
		// record.
		int index = inlayNode.sIndex;
		int id = inlayNode.sId;

		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
			{
				switch (index)
				{
				case 0:
					roleEquipInitNode.equipList [i].sGemOneId = id;
					break;
				
				case 1:
					roleEquipInitNode.equipList [i].sGemTwoId = id;
					break;
				
				case 2:
					roleEquipInitNode.equipList [i].sGemThreeId = id;
					break;
				
				case 3:
					roleEquipInitNode.equipList [i].sGemFourId = id;
					break;
				}
			}
		}

		// 刷新窗口
		SetInlayPanel (m_nStrengthenEquipIndex);
		SetGemOut ();
		SetAllButtonState (true);
		SetAllGemState (true);
	}
	
	/// <summary>
	/// Holds the removal reply between Dig_Sucess and the tween callback, which receives no
	/// arguments; it is cleared at the end.
	/// </summary>
	private EquipInlayNode m_inlayNode;
	
	/// <summary>
	/// 宝石挖出成功后播放相应的动画
	/// </summary>
 	public void Dig_Sucess(CmdNode cmdNode)
	{
		m_inlayNode = cmdNode as EquipInlayNode;
		
		// The target x is the world x of local point (205, row y), since MoveTo moves in world
		// space.
		Vector3 pos=new Vector3(205,155-85*m_nEquipGemChange,0);
		pos = transform.TransformPoint (pos);
		GameObject gemOut = Inlay.transform.FindChild ("InlayEquip/Hole/GemOut").gameObject;
		// The remove button's collider is off while it animates and is enabled again after the
		// cache update.
		gemOut.GetComponent<BoxCollider>().enabled = false;
		
		gemOutPos = gemOut.transform.localPosition;
		
		// The button tilts -40 degrees on x over 0.9 seconds and moves over 1 second, then
		// PlayGemOutEffectContinue runs.
		iTween.RotateTo(gemOut,new Vector3(-40,0,0),0.9f);
		iTween.MoveTo(gemOut,iTween.Hash("x",pos.x,"time",1,"onComplete","PlayGemOutEffectContinue","onCompleteTarget",gameObject));
	}
	
	/// <summary>
	/// Second step of the removal: it plays the effect, puts the remove button back, clears the
	/// hole in the cache and redraws.
	/// </summary>
	private void PlayGemOutEffectContinue ()
	{
		Inlay.transform.FindChild ("GemOutEffect").localPosition = new Vector3 (203, 155 - 85 * m_nEquipGemChange, 0);
		
		if (null == m_GemOutEffect)
		{
			m_GemOutEffect = LoadEffect ("effect_40016", "GemOutEffect");
		}
		
		PlayEffect (m_GemOutEffect);

		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50017", false, 1.0f);
		
		GameObject gemOut = Inlay.transform.FindChild ("InlayEquip/Hole/GemOut").gameObject;
		// Restores the position saved in Dig_Sucess.
		gemOut.transform.localPosition = gemOutPos;
		
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;
		if (roleEquipInitNode == null || m_inlayNode == null)
		{
			return;
		}

		// The hole comes from the reply, not from m_nEquipGemChange.
		int index = m_inlayNode.sIndex;
		
		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == m_nStrengthenEquipIndex)
			{
				switch (index)
				{
				case 0:
					roleEquipInitNode.equipList [i].sGemOneId = 0;
					break;
				
				case 1:
					roleEquipInitNode.equipList [i].sGemTwoId = 0;
					break;
				
				case 2:
					roleEquipInitNode.equipList [i].sGemThreeId = 0;
					break;
				
				case 3:
					roleEquipInitNode.equipList [i].sGemFourId = 0;
					break;
				}
			}
		}
		
		SetInlayPanel (m_nStrengthenEquipIndex);

		// If the next hole holds a gem, the buttons move there first; SetGemOut below then moves
		// them to the first hole, counting from 0, that holds a gem.
		Transform nextHole = Inlay.transform.FindChild ("InlayEquip/Hole/" + (m_nEquipGemChange + 1));
		if (nextHole != null && nextHole.GetComponentInChildren<UISprite> ().spriteName != "icon_blank" && nextHole.GetComponentInChildren<UISprite> ().spriteName != "icon_lock")
		{
			Strengthen_InlayGemChange_Event (m_nEquipGemChange + 1);
		}
		
		gemOut.GetComponent<BoxCollider>().enabled = true;
		SetGemOut ();
		SetAllButtonState (true);
		SetAllGemState (true);
		
		m_inlayNode = null;
	}
	#endregion
	#region 宝石系统
	///////////////////////////////////////////////////////////////////////////////
	//
	//                                 宝石系统
	///////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 宝石右侧点击
	/// </summary>
	public void Gem_Click_Event(int id)
	{
		// Clicks on blank cells are ignored.
		if (UICamera.lastHit.transform.GetComponentInChildren<UISprite>().spriteName != "icon_blank")
		{
			log.Debug("m_nCurrentPanel  is  : " + m_nCurrentPanel);
			
			// The open tab decides the action: panel 2 inlays, panel 3 selects for conversion and
			// panel 4 fills the compose frame. Other panels do nothing.
			switch (m_nCurrentPanel)
			{
				// 宝石镶嵌面板
			case 2:
				InlayGem_Event (id);
				break;
				
				// 宝石转换面板
			case 3:
				Gem_Trans_Set (id);
				break;
				
				//宝石合成面板
			case 4:
				Gem_Compose_Set (id);
				break;
			}
		}
		else
		{
			log.Debug("点击了空");
		}
	}
	
	/// <summary>
	/// 宝石转换
	/// </summary>
	/// <param name="id">发送到服务器的宝石id</param>
	public void Gem_Trans_Set(int id)
	{
		// Shows the chosen gem as the conversion source and clears the result slot.
		GameObject CurrentTransGem = GemTrans.transform.FindChild ("CurrentTransGem").gameObject;
		GameObject FinishConvertGem = GemTrans.transform.FindChild ("FinishConvertGem").gameObject;
		
		int gemId = id;
		//设置当前转换宝石
		CurrentTransGem.transform.FindChild ("Icon").GetComponent<UISprite> ().spriteName = m_DataBase.item [gemId].m_strIcon;
		CurrentTransGem.transform.FindChild ("Attribute").GetComponent<UILabel> ().text = m_DataBase.item [gemId].m_strTips1;
		CurrentTransGem.transform.FindChild ("Name").GetComponent<UILabel> ().text = m_DataBase.item [gemId].m_strName;
		
		FinishConvertGem.transform.FindChild ("Icon").GetComponent<UISprite> ().spriteName = "icon_1";
		
		m_nCurrentGemId = gemId;
		// The price grows by 100 per gem level from 300: a level 1 gem costs 300 and a level 5 gem
		// 700.
		GemTrans.transform.FindChild ("cost").GetComponent<UILabel> ().text = (300 + 100 * (m_DataBase.item [gemId].m_nValueLv - 1)).ToString ();
		
		//初始化完成宝石
		GemTrans.transform.FindChild ("FinishConvertGem/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
		GemTrans.transform.FindChild ("FinishConvertGem/Name").GetComponent<UILabel> ().text = string.Empty;
		GemTrans.transform.FindChild ("FinishConvertGem/Attribute").GetComponent<UILabel> ().text = string.Empty;
	}
	
	/// <summary>
	/// 确定转换按钮
	/// </summary>
	public void Gem_TransBt_Event()
	{
		// m_isTraningGem blocks a second request until the reply comes back or the success
		// animation ends.
		if (m_nCurrentGemId != 0 && m_isTraningGem == false)
		{
			SetAllButtonState (false);
			SetAllGemState (false);
			
			log.Debug("宝石转换送数据");
			// The message carries only the gem template id.
			m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), MessageType.ET_STRENGTHEN_QUERY, EnHandleCode.HANDLE_STRENGTHENCHANGE);
			m_GameSocket.m_SendCache.WriteInt (m_nCurrentGemId);
			log.Debug("宝石转换，发送的宝石id为：  " + m_nCurrentGemId);
			m_GameSocket.m_SendCache.EndWrite ();
			
			m_GameSocket.Send();
			log.Debug("数据发送成功");
			
			GemTrans.transform.FindChild ("FinishConvertGem/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
			GemTrans.transform.FindChild ("FinishConvertGem/Name").GetComponent<UILabel> ().text = string.Empty;
			GemTrans.transform.FindChild ("FinishConvertGem/Attribute").GetComponent<UILabel> ().text = string.Empty;

			m_isTraningGem = true;
		}
		else
		{
			log.Debug("没有点到宝石，转换无用~~");
		}
	}
	
	/// <summary>
	/// 宝石转换返回消息
	/// </summary>
	public void GemTrans_Return()
	{
		GemTransNode gemTransNode = m_GameSocket.m_strengthenMessage.m_gemTransNode;
		short state = gemTransNode.sState;
		
		// Failures unlock input and clear the pending flag; state 4 also shows a floating tip for
		// too few coins.
		if (state != 1)
		{
			SetAllButtonState (true);
			SetAllGemState (true);
		}
		
		switch (state)
		{
		// 失败
		case 0:
			log.Debug("失败");
			m_isTraningGem = false;
			break;
		
		// 成功
		case 1:
			log.Debug("成功");
			// The convert button is disabled through the animation; GemTrans_SetPanel enables it
			// again.
			GemTrans.transform.FindChild ("TransButton").GetComponent<SphereCollider> ().enabled = false;
			GemTrans_Sucess();
			break;
		
		// 物品不存在
		case 2:
			log.Debug("物品不存在");
			m_isTraningGem = false;
			break;
		
		// 背包不足
		case 3:
			log.Debug("背包不足");
			m_isTraningGem = false;
			break;
		
		// 银两不够
		case 4:
			log.Debug("银两不够");
			m_isTraningGem = false;
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow ("银两不足",new Vector3(0, 0, -1));
			break;
		}
	}
	
	/// <summary>
	/// 宝石转换成功
	/// </summary>
	/// 
	public void GemTrans_Sucess()
	{
		// The conversion animation: first effect, then the result icon shrinks, then
		// GemTrans_SetPanel runs as the iTween completion callback.
		log.Debug("宝石转换成功！   进行特效处理");
		//播放宝石转换特效
		if (null == m_GemConvertEffect1)
		{
			m_GemConvertEffect1 = LoadEffect ("effect_40014_1", "GemConvertEffect1");
			
			if (m_GemConvertEffect1 != null)
			{
				// The same prefab as the first refine effect, turned 90 degrees on z for this
				// panel.
				m_GemConvertEffect1.transform.localEulerAngles = new Vector3(0, 0, 90);
			}
		}
		PlayEffect (m_GemConvertEffect1);
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50020", false, 1.0f);
		
		GameObject FinishConvertGem = GemTrans.transform.FindChild ("FinishConvertGem/Icon").gameObject;
		
		// The icon starts at scale 100 and ScaleBy 0.72 over 1.2 seconds brings it to 72.
		FinishConvertGem.transform.localScale = new Vector3 (100, 100, 1);
		if (m_GemConvertEffect2 == null)
		{
			m_GemConvertEffect2 = LoadEffect ("effect_40020", "GemConvertEffect2");
		}
		PlayEffect (m_GemConvertEffect2);
		
		iTween.ScaleBy (FinishConvertGem, iTween.Hash ("x", 0.72, "y", 0.72, "time", 1.2, "onComplete", "GemTrans_SetPanel", "onCompleteTarget", gameObject));
		
		
	}
	
	/// <summary>
	/// 宝石转换设置画面
	/// </summary>
	public void GemTrans_SetPanel()
	{
		// Fills the result slot from the reply, refreshes the gem list and unlocks input.
		GemTransNode gemTransNode = m_GameSocket.m_strengthenMessage.m_gemTransNode;
		BagInfoNode roleBagInfoNode = m_GameSocket.m_itemMessage.m_bagInfoNode;

		if (gemTransNode == null)
		{
			return;
		}
		
		GameObject FinishConvertGem = GemTrans.transform.FindChild ("FinishConvertGem").gameObject;//完成转换宝石框
		
		int  gemId = gemTransNode.sGemId;
		log.Debug("转换得到的宝石id为  ： " + gemId);
		// A result id of 0 returns with the result slot not filled.
		if (gemId == 0)
		{
			return;
		}

		FinishConvertGem.transform.FindChild ("Icon").GetComponent<UISprite> ().spriteName = m_DataBase.item [gemId].m_strIcon;
		FinishConvertGem.transform.FindChild ("Attribute").GetComponent<UILabel> ().text = m_DataBase.item [gemId].m_strTips1;
		FinishConvertGem.transform.FindChild ("Name").GetComponent<UILabel> ().text = m_DataBase.item [gemId].m_strName;
		
		// Rebuilds the list and gemHash from the updated bag.
		SetGemList (90, GemMove, true);
		
		// If the source gem is no longer in the bag, its slot and id are cleared, so the next
		// conversion needs a new pick.
		ItemInfoNode item = roleBagInfoNode.GetItemInfoByTid (m_nCurrentGemId);
		
		if (item == null)
		{
			GemTrans.transform.FindChild ("CurrentTransGem/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
			GemTrans.transform.FindChild ("CurrentTransGem/Name").GetComponent<UILabel> ().text = string.Empty;
			GemTrans.transform.FindChild ("CurrentTransGem/Attribute").GetComponent<UILabel> ().text = string.Empty;
			GemTrans.transform.FindChild ("cost").GetComponent<UILabel> ().text = string.Empty;
			
			m_nCurrentGemId = 0;
		}
		
		m_isTraningGem = false;
		
  		GemTrans.transform.FindChild ("TransButton").GetComponent<SphereCollider> ().enabled = true;
		SetAllButtonState (true);
		SetAllGemState (true);
	}
	
	/// <summary>
	/// 设置宝石合成框
	/// </summary>
	public void Gem_Compose_Set(int id)
	{
		// Level 10 gems are rejected with a tip and the frame is left untouched.
		int level = m_DataBase.item [id].m_nValueLv;
		if (level >= 10)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("10级宝石为满级宝石，不能继续合成！", new Vector3(0, 0, -0.1f));
			return;
		}		
		
		GameObject ComproseFrame = GemCompose.transform.FindChild ("ComproseFrame").gameObject;
		GameObject GemComposeLabel = GemCompose.transform.FindChild ("GemComposeLabel").gameObject;
		
		// The frame is cleared before the new gem is placed.
		for (int i = 0; i < 5; i++)
		{
			ComproseFrame.transform.FindChild ("Item" + i + "/icon").GetComponent<UISprite> ().spriteName = "icon_blank";
			m_nGemCount = 0;
		}

		// The owned count comes from gemHash, which the last SetGemList built.
		int gemCount = (short)gemHash [id];
		int gemId = id;
		m_nCurrentGemId = gemId;
		int gemshow = 0;//能否用作合成标识

		// Fewer than two gems of this id clears the count and only shows a tip; the frame has
		// already been blanked above.
		if (gemCount < 2)
		{
			log.Debug("要合成的宝石数量不足");

			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("至少要两个宝石才能合成！", new Vector3(0, 0, -0.1f));
			
			GemComposeLabel.transform.FindChild ("GemComposeCountValue").GetComponent<UILabel> ().text = string.Empty;
			m_nGemComposeCount = 0;
			return;
		}
	
		// Up to five gems are placed: 7 owned gives 5, and 3 owned gives 3.
		if (gemCount < 5)
		{
			gemshow = gemCount;
		}
		else
		{
			gemshow = 5;
		}
		
		m_nGemCount = gemshow;
		
		//设置当前宝石
		GemCompose.transform.FindChild ("CurrentGem/Icon").GetComponent<UISprite> ().spriteName = m_DataBase.item [m_nCurrentGemId].m_strIcon;
		GemCompose.transform.FindChild ("CurrentGem/name").GetComponent<UILabel> ().text = m_DataBase.item [m_nCurrentGemId].m_strName;
		GemCompose.transform.FindChild ("CurrentGem/des").GetComponent<UILabel> ().text = m_DataBase.item [m_nCurrentGemId].m_strTips1;

		for (int i = 0; i < gemshow; i++)
		{
			ComproseFrame.transform.FindChild ("Item" + i + "/icon").GetComponent<UISprite> ().spriteName = m_DataBase.item [gemId].m_strIcon;
		}
		
		// The batch count starts at 1.
		GemComposeLabel.transform.FindChild ("GemComposeCountValue").GetComponent<UILabel> ().text = 1.ToString ();
		m_nGemComposeCount = 1;
		
		caculateProbability (gemshow, level);
		
		m_nCurrentGemId = gemId;
	}

    /// <summary>
    /// 计算合成概率
    /// </summary>
    /// <param name="count">放入合成框的宝石个数</param>
    /// <param name="level">宝石等级</param>
	public void caculateProbability(int count,int level)
	{
		GameObject Probability = GemCompose.transform.FindChild("Probability").gameObject;
		UILabel tip1 = Probability.transform.FindChild("Add1Probability").GetComponent<UILabel>();
		UILabel tip2 = Probability.transform.FindChild("Add2Probability").GetComponent<UILabel>();
		
		// Chance table by gems placed: 2 gives 50%, 3 gives 75% and 4 gives 100% of one level up,
		// while 5 gives 90% one level and 10% two levels up. At level 9 only the one-level line
		// shows and 5 gems give 100%. Counts not listed leave the labels unchanged.
		switch (count)
		{
		case 0:
			tip1.text=string.Empty;
			tip2.text=string.Empty;
			break;
		case 2:
			if (level < 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]50%";
				tip2.text = "[ffffff]合成至 " + (level + 2) + " 几率: [-]0%";
			}
			else if (level == 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]50%";
				tip2.text = string.Empty;
			}
			break;
			
		case 3:
			if (level < 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]75%";
				tip2.text = "[ffffff]合成至 " + (level + 2) + " 几率: [-]0%";
			}
			else if (level == 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]75%";
				tip2.text = string.Empty;
			}
			break;
		case 4:
			
			if (level < 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]100%";
				tip2.text = "[ffffff]合成至 " + (level + 2) + " 几率: [-]0%";
			}	
			else if (level == 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]100%";
				tip2.text = string.Empty;
			}
			break;
		case 5:
			if (level < 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]90%";
				tip2.text = "[ffffff]合成至 " + (level + 2) + " 几率: [-]10%";
			}	
			else if (level == 9)
			{
				tip1.text = "[ffffff]合成至 " + (level + 1) + " 几率: [-]100%";
				tip2.text = string.Empty;
			}
			break;
		}

	}
	
	/// <summary>
	/// 宝石框右键移除
	/// </summary>
	public void Gem_ComposeFrame_Event(int index)
	{
		// Clicking a blank frame slot does nothing.
		if (UICamera.lastHit.transform.GetComponent<UISprite>().spriteName == "icon_blank")
		{
			log.Debug("点击了空");
			return;
		}
		
		GameObject ComproseFrame = GemCompose.transform.FindChild ("ComproseFrame").gameObject;
		GameObject GemComposeLabel = GemCompose.transform.FindChild ("GemComposeLabel").gameObject;
		
		if (UICamera.lastHit.transform.GetComponent<UISprite>().spriteName != "icon_blank")
		{
			// Composing needs at least two gems, so removing one of two clears the whole frame and
			// resets the count. With more, one slot is blanked and the count drops, for example
			// from 4 to 3.
			if (m_nGemCount == 2)
			{
				m_nGemCount = 0;
				ComproseFrame.transform.FindChild ("Item" + index + "/icon").GetComponent<UISprite> ().spriteName = "icon_blank";
				for (int i = 0; i < 5; i++)
				{
					if (ComproseFrame.transform.FindChild ("Item" + i + "/icon").GetComponent<UISprite> ().spriteName !="icon_blank")
					{
						ComproseFrame.transform.FindChild ("Item" + i + "/icon").GetComponent<UISprite> ().spriteName = "icon_blank";
					}
				}
				
				GemComposeLabel.transform.FindChild ("GemComposeCountValue").GetComponent<UILabel> ().text = string.Empty;
				m_nGemComposeCount = 0;
				
				GemCompose.transform.FindChild ("CurrentGem/Icon").GetComponent<UISprite> ().spriteName = "icon_blank";
				GemCompose.transform.FindChild ("CurrentGem/name").GetComponent<UILabel> ().text = string.Empty;
				GemCompose.transform.FindChild ("CurrentGem/des").GetComponent<UILabel> ().text = string.Empty;
				
			}
			else
			{
				m_nGemCount--;
				ComproseFrame.transform.FindChild ("Item" + index + "/icon").GetComponent<UISprite> ().spriteName = "icon_blank";
			}
		}
		
		// Recomputes the chances for the new count; with 0 the labels are cleared.
		caculateProbability (m_nGemCount, m_DataBase.item [m_nCurrentGemId].m_nValueLv);
	}
	
	/// <summary>
	/// 宝石加减按钮
	/// </summary>
	public void Gem_AddLessBt_Event(int index)
	{
		// Index 0 decreases and index 1 increases; both are ignored while the frame is empty.
		GameObject GemComposeLabel = GemCompose.transform.FindChild ("GemComposeLabel").gameObject;
		
		if (m_nGemCount != 0)
		{
			switch (index)
			{
				//点击减少
			case 0:
				GemMinus_Event (GemComposeLabel);
				break;
				
				//点击增加
			case 1:
				GemAdd_Event (GemComposeLabel);
				break;
			}
		}
		else
		{
			log.Debug("列表上没有宝石，不能增减宝石");
		}
	}
	
	/// <summary>
	/// 宝石减少事件
	/// </summary>
	private void GemMinus_Event(GameObject GemComposeLabel)
	{
		// The batch limit is the gems owned divided by the gems per batch: 11 owned with 5 per
		// batch gives 2. Going below 1 wraps to that limit.
		int hashVal = (short)gemHash [m_nCurrentGemId];
		int max = hashVal / m_nGemCount;
		log.Debug("最多可以合成   ： " + max);
		
		m_nGemComposeCount--;
		if (m_nGemComposeCount < 1)
		{
			m_nGemComposeCount = max;
		}
		
		GemComposeLabel.transform.FindChild ("GemComposeCountValue").GetComponent<UILabel> ().text = m_nGemComposeCount.ToString ();
		log.Debug("宝石减1    当前宝石个数为  ： " + m_nGemComposeCount);
	}
	
	/// <summary>
	/// 宝石增加事件
	/// </summary>
	/// <param name="GemComposeLabel">宝石文字label</param>
	private void GemAdd_Event(GameObject GemComposeLabel)
	{
		// Going above the limit wraps back to 1: with a limit of 2, the count steps 1, 2, 1.
		int hashVal = (short)gemHash [m_nCurrentGemId];
		int max = hashVal / m_nGemCount;
		log.Debug("最多可以合成   ： " + max);
		m_nGemComposeCount++;
		if (m_nGemComposeCount > max)
		{
			m_nGemComposeCount = 1;
		}
		
		GemComposeLabel.transform.FindChild ("GemComposeCountValue").GetComponent<UILabel> ().text = m_nGemComposeCount.ToString ();
		log.Debug("宝石加1    当前宝石个数为  ： " + m_nGemComposeCount);
	}
	
	/// <summary>
	/// 按住增加/减少
	/// </summary>
	public void Gem_AddPress_Event(bool isPress)
	{
		// Pressing sets the flag that PressAddLess polls and releasing clears it; with an empty
		// frame the flag keeps its last value.
		if (m_nGemCount != 0)
		{
			if (isPress)
			{
				m_addPress = true;
				
				log.Debug("开始连续增加宝石！");
			}
			else
			{
				m_addPress = false;
				
				log.Debug("停止连续增加宝石！");
			}
		}
		else
		{
			log.Debug("列表上没有宝石，不能增减宝石");
		}
	}
	
	/// <summary>
	/// The minus counterpart of Gem_AddPress_Event, feeding GemMinus_Event through PressAddLess.
	/// </summary>
	public void Gem_MinusPress_Event(bool isPress)
	{
		if (m_nGemCount != 0)
		{
			if (isPress)
			{
				m_minusPress = true;
				
				log.Debug("开始连续减少宝石！");
			}
			else
			{
				m_minusPress = false;
				
				log.Debug("停止连续减少宝石！");
			}
		}
		else
		{
			log.Debug("列表上没有宝石，不能增减宝石");
		}
	}
	
	/// <summary>
	/// 宝石合成
	/// </summary>
	public void Gem_ComposeBt_Event()
	{
		// Layout: int gem id, short gems per batch, short batch count.
		if (m_nGemCount != 0 )
		{
			SetAllButtonState (false);
			SetAllGemState (false);
			
			log.Debug("宝石合成发送数据");
			m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (2, 1), MessageType.ET_STRENGTHEN_QUERY, EnHandleCode.HANDLE_STRENGTHENCOMPOSE);
			m_GameSocket.m_SendCache.WriteInt (m_nCurrentGemId);
			m_GameSocket.m_SendCache.WriteShort ((short)m_nGemCount);
			m_GameSocket.m_SendCache.WriteShort ((short)m_nGemComposeCount);
			m_GameSocket.m_SendCache.EndWrite ();
			
			m_GameSocket.Send();
			log.Debug("数据发送成功");
		}
		else
		{
			log.Debug("列表上没有宝石，不能合成~~");
		}
	}
	
	/// <summary>
	/// 宝石合成返回消息
	/// </summary>
	public void GemCompose_Return()
	{
		GemComposeNode gemComposeNode = m_GameSocket.m_strengthenMessage.m_gemComposeNode;
		short state = gemComposeNode.sState;
		
		if (state != 1)
		{
			SetAllButtonState (true);
			SetAllGemState (true);
		}
		
		switch (state)
		{
		// 失败
		case 0:
			log.Debug("失败");
			break;
		
		// 成功
		case 1:
			log.Debug("成功");
			// The compose button is disabled until ShowGemMix ends, and input stays locked until
			// then.
			GemCompose.transform.FindChild ("Button/MixButton").GetComponent<SphereCollider> ().enabled = false;
			GemCompose_Sucess();
			break;
		
		// 物品不存在
		case 2:
			log.Debug("物品不存在");
			GemTrans_Sucess();
			break;
		
		// 背包不足
		case 3:
			log.Debug("背包不足");
			break;
		
		// 宝石是满级
		case 4:
			log.Debug("宝石是满级");
			break;
		
		// 放入的数目不对
		case 5:
			log.Debug("放入的数目不对");
			break;
		}
	}
	
	/// <summary>
	/// 宝石合成成功
	/// </summary>
	public void GemCompose_Sucess()
	{
		// The compose result is shown only through the animation that starts here.
		PlayGemMixEffect ();
	}
	
	/// <summary>
	/// Shows the shared effect, then spins the frame to z 14400, which is 40 full turns, over 1.3
	/// seconds. ShowGemMix then runs as the completion callback.
	/// </summary>
	public void PlayGemMixEffect()
	{
		GameObject ComproseFrame = GemCompose.transform.FindChild ("ComproseFrame").gameObject;
		
		// 背后底盘、闪光、粒子光圈、光圈
		if (null == m_GemMixPublicEffect)
		{
			m_GemMixPublicEffect = LoadEffect ("effect_40010_1", "GemMixPublicEffect");
		}
		PlayEffect (m_GemMixPublicEffect);
		
		MainScript.GetAnchor.GetComponent<MusicManager> ().PlayEffect ("sound_50019", false, 1.0f);
		
		iTween.RotateTo (ComproseFrame, iTween.Hash ("z", 14400, "time", 1.3f, "onComplete", "ShowGemMix", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Plays each outcome in order (failed, one level up, two levels up). An outcome with a count
	/// of zero is skipped. Each success shows a label such as "获得: name X3" for one second.
	/// </summary>
	private IEnumerator ShowGemMix()
	{
		GemComposeNode gemComposeNode = m_GameSocket.m_strengthenMessage.m_gemComposeNode;
		
		if (gemComposeNode == null)
		{
			yield return null;
		}
		
		int faildCount = gemComposeNode.sFaildNum; log.Debug("失败的个数 ： " + faildCount);
		int oneCount = gemComposeNode.sOneNum; log.Debug("1的个数 ： " + oneCount);
		int twoCount = gemComposeNode.sTwoNum; log.Debug("2的个数 ： " + twoCount);
		
		GameObject currentObj = GemCompose.transform.FindChild ("Count").gameObject;
		
		if (faildCount > 0)
		{
			// 失败的特效处理
			if (null == m_GemMixFailedEffect)
			{
				m_GemMixFailedEffect = LoadEffect ("effect_40013", "GemMixFaildEffect");
			}
			PlayEffect (m_GemMixFailedEffect);
			
			yield return new WaitForSeconds (0.5f);
		}
		
		if (oneCount > 0)
		{
			if (null == m_GemMixSuccessEffect)
			{
				m_GemMixSuccessEffect = LoadEffect ("effect_40011", "GemMixSuccessEffect");
			}
			PlayEffect (m_GemMixSuccessEffect);
			yield return new WaitForSeconds (0.5f);
			
			string str = "获得: " + m_DataBase.item [gemComposeNode.sOneId].m_strName + "X" + oneCount;
			GemMixCountShow (str, currentObj);
			
			yield return new WaitForSeconds (1.0f);
			ShowGemMixInitialize (currentObj);
		}
		
		if (twoCount > 0)
		{
			// 生成下一级的宝石的特效
			if (null == m_GemMixAddEffect)
			{
				m_GemMixAddEffect = LoadEffect ("effect_40012", "GemMixAddEffect");
			}
			PlayEffect (m_GemMixAddEffect);
			
			yield return new WaitForSeconds (0.5f);
			
			string str = "获得: " + m_DataBase.item [gemComposeNode.sTwoId].m_strName + "X" + twoCount;
			GemMixCountShow (str, currentObj);
			
			yield return new WaitForSeconds (1.0f);
			
			
			ShowGemMixInitialize (currentObj);
		}
		
		// Resets the compose tab, refreshes the list in ascending id order and unlocks all input.
		m_nGemCount = 0;
		
		GemPanelComposeFrameInitialize ();
		
		GemCompose.transform.FindChild ("Button/MixButton").GetComponent<SphereCollider> ().enabled = true;
		
		SetGemList (90, GemMove, false);
		
		SetAllButtonState (true);
		SetAllGemState (true);
	}
	
	/// <summary>
	/// Hides the count label by moving it 2000 units up.
	/// </summary>
	private void ShowGemMixInitialize(GameObject currentObj)
	{
		// 计数初始化
		currentObj.transform.localPosition = new Vector3 (0, 2000, 0);
	}
	
	/// <summary>
	/// Moves the count label on screen, slightly in front at z -10, with the given text.
	/// </summary>
	private void GemMixCountShow(string str, GameObject currentObj)
	{
		currentObj.transform.localPosition = new Vector3 (-130, -35, -10);
		currentObj.GetComponent<UILabel>().text = str;
	}
	
	//获得新装备
	public void NewEquip_Event(CmdNode cmdNode)
	{
		
		if (null == m_newEquipPanel)
		{
			// The prompt is loaded once and reused until EquipPanel_Ok_Event destroys it.
			m_newEquipPanel = LoadResources.GetResourceObject ("Windows/TipPanel/NewEquipPrompt", MainScript.GetAnchor.transform);
		}
		
		m_newEquipPanel.transform.localPosition = new Vector3 (0, 0, -20);

		EquipDressNode equipDressNode = cmdNode as EquipDressNode;
		int id = equipDressNode.sId;
		// Appending "0" to the decimal id is the same as id * 10, the refine-level-1 key: id 105
		// gives 1050.
		m_newEquipPanel.transform.FindChild ("Icon").GetComponent<UISprite> ().spriteName = m_DataBase.refine [int.Parse (id.ToString () + "0")].m_strIcon;
		m_newEquipPanel.transform.FindChild ("Name").GetComponent<UILabel> ().text = m_DataBase.refine [int.Parse (id.ToString () + "0")].m_strName;
	}
	
	//按下装备提示关闭
	public void EquipPanel_Ok_Event()
	{
		log.Debug("关闭新装备提示窗口");
		
		// The prompt is moved off-screen, destroyed and nulled, so the next new item loads it
		// again.
		if (null != m_newEquipPanel)
		{
			m_newEquipPanel.transform.localPosition = new Vector3 (20000, 0, 0);
			Destroy (m_newEquipPanel);
			m_newEquipPanel = null;
		}
	}
	
	/// <summary>
	/// 通过index取得装备的信息
	/// <param name="index">装备位置</param>
	/// <returns>装备信息</returns>
	/// </summary>
	public EquipInfoNode GetEquipByIndex(int index)
	{
		// Returns a new node copied from the first record in the slot, so changing it does not
		// change the cache. The third material fields are not copied, and null is returned when no
		// record matches.
		EquipInitNode roleEquipInitNode = m_GameSocket.m_strengthenMessage.m_equipInitNode;

		for (int i = 0; i < roleEquipInitNode.sLen; i++)
		{
			if (roleEquipInitNode.equipList [i].sEquipIndex == index)
			{
				return new EquipInfoNode ()
				{
					sEquipId = roleEquipInitNode.equipList [i].sEquipId,
					sEquipIndex = roleEquipInitNode.equipList [i].sEquipIndex,
					sRank = roleEquipInitNode.equipList [i].sRank,
					sRelv = roleEquipInitNode.equipList [i].sRelv,
					sGemNum = roleEquipInitNode.equipList [i].sGemNum,
					sGemOneId = roleEquipInitNode.equipList [i].sGemOneId,
					sGemTwoId = roleEquipInitNode.equipList [i].sGemTwoId,
					sGemThreeId = roleEquipInitNode.equipList [i].sGemThreeId,
					sGemFourId = roleEquipInitNode.equipList [i].sGemFourId,
					sOneId = roleEquipInitNode.equipList [i].sOneId,
					sOneNum = roleEquipInitNode.equipList [i].sOneNum,
					sTwoId = roleEquipInitNode.equipList [i].sTwoId,
					sTwoNum = roleEquipInitNode.equipList [i].sTwoNum
				};
			}
		}

		return null;
	}
	#endregion
	
	///////////////////////////////////////////////////////////////////////////////
	//
	//                                 所需物品提示 .
	///////////////////////////////////////////////////////////////////////////////
	public void Strengthen_TipBt_Event(int id)
	{
		log.Debug("当前点击物品的id为  " + id);
		
		// Item 60017 opens the bag handler's merge panel for item 60018 instead of the usual
		// tooltip.
		if (id == 60017)
		{
			string info1 = "在高级江湖挑战和[ffe600]门派商店[-]可获得陨铁图纸";
			string info2 = "钢锭、五彩石可在游戏日常玩法与活动中获得";
			MainScript.GetAnchor.GetComponent<UIGameBagHandle>().currentItemId = 60018;
			
			MainScript.GetAnchor.GetComponent<UIGameBagHandle>().ShowMaterialMergePanel(60017, true, info1, info2);
			return;
		}

		string name = m_DataBase.item [id].m_strName;
		string icon = m_DataBase.item [id].m_strIcon;
		// The tooltip body lists, in order, use level, effect text, how to obtain the item and its
		// sale price.
		string level = "[-]使用等级：[ffe600]" + 
				m_DataBase.item [id].m_nUseLv  + 
				"\n[-]道具效果：[-]" + 
				m_DataBase.item [id].m_strTips1 + 
				"\n[-]道具获得：[-]" + 
				m_DataBase.item [id].m_strTips2 + 
				"\n[-]出售价格：[ffe600]" + 
				m_DataBase.item [id].m_nSalep;
		
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(name, icon, level);
	}
    
	/// <summary>
    /// 接收各种数据
    /// </summary>
    /// <param name="cmdNode">接收到的消息</param>
	public void ReceiveData(CmdNode cmdNode)
	{
	
		// Sub-commands not listed here are ignored.
		switch (cmdNode.subCmd)
		{
		case EnHandleCode.HANDLE_STRENGTHENCHANGE:
			GemTrans_Return ();
			break;
			
		case EnHandleCode.HANDLE_STRENGTHENCOMPOSE:
			GemCompose_Return ();
			break;
			
		case EnHandleCode.HANDLE_STRENGTHEN:
			Strengthen_Return ();
			break;
			
		case EnHandleCode.HANDLE_REFINE:
			Refine_Return ();
			break;
			
		case EnHandleCode.HANDLE_EQUIP_INIT:
			ReturnStrengthenWindow ();
			// After the init reply redraws the window, the role property display is refreshed as
			// well.
			MainScript.GetAnchor.GetComponent<RolePropertyHandle>().UpdatePropertyInfo();
			break;
			
		case EnHandleCode.HANDLE_STRENGTHENINLAY:
			EquipInlay_Return(cmdNode);
			break;

		case EnHandleCode.HANDLE_WEAR:
			NewEquip_Event(cmdNode);
			break;
		}
	}
}
