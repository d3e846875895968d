/*
 * Drives an achievement and title window. It asks the server for the player's achievement data,
 * and ReceiveData routes each reply subcommand to a handler that builds or refreshes the UI.
 * UpdateAchieve rebuilds everything: category rows on a left list, sub-category rows expanded
 * under the selected category, achievement cards on a right list, and a title panel with owned
 * titles, a level track and stat bonuses. Clicks arrive as index-carrying button events and reuse
 * the same loaders, with m_preLeftIndex, m_bLeftOpen, m_listAchieve and m_preTitleID carrying
 * state between calls. Rows are created from prefabs with running-number names and later found
 * again by those names, so creation must come before any refresh.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// ReceiveData and the popup code look the handler up on MainScript.GetAnchor, so server replies
/// reach whichever instance is attached there.
/// </summary>
public class UIGameAchievementHandle : MonoBehaviour 
{
	#region 枚举
	/// <summary>
	/// Number of entries in m_atlasPath and slots in m_arrAtlas; GetIconAtlas only produces indexes
	/// 0 to 3, inside this range.
	/// </summary>
	private const int MAX_ATLAS_NUM = 4;
	/// <summary>
	/// Layer given to each direct child of every instantiated row; the row root and deeper
	/// descendants are not changed.
	/// </summary>
	private const int UI_LAYER = 8;
	/// <summary>
	/// Length of STR_ATTR and of the stat arrays from GetTitleAttr and GetTitleAttrDiff;
	/// UpdateTitleLevel also uses it as the split point, where level slots 1-10 go to the first
	/// frame and 11-20 to the second.
	/// </summary>
	private const int MAX_ATTR_NUM = 10;
	/// <summary>
	/// Name fragment used to find new-achievement popups among the anchor's children.
	/// </summary>
	private const string ACHIEVE_NEW = "AchieveNew";
	#endregion

	public GameSocket m_GameSocket;
	public GameObject m_achievementWnd;
	private Transform m_titlePanel;
	private Transform m_titleListPanel;
	private Transform m_achieveMoveLeft;		// 包括PARENT、SUB，没有ITEM
	private Transform m_achieveMoveRight;		// 右边成就栏
	/// <summary>
	/// Static, so the loaded atlases are shared by all instances; LoadAtlas fills it lazily and the
	/// close handler sets it back to null.
	/// </summary>
	private static UIAtlas[] m_arrAtlas;		// 图片集
	/// <summary>
	/// UpdateAchieve reads it once and resets it to 0, so it only affects the next fill of the
	/// window.
	/// </summary>
	public static int s_openAchieveID; 			// 打开成就时,定位的成就ID
	/// <summary>
	/// Order matters: entry i is atlas slot i in GetIconAtlas, so paths and slot meanings must stay
	/// aligned.
	/// </summary>
	private string[] m_atlasPath;
	/// <summary>
	/// Category names indexed by type number minus one; built by InitTypeInfo.
	/// </summary>
	private string[] m_achieveType;
	/// <summary>
	/// Largest category type number in the template table, set by InitTypeInfo; LoadParentType
	/// creates this many parent rows.
	/// </summary>
	private int MAX_ACHIEVE_TYPE = 0;
	private int MAX_ACHIEVE_LEVEL = 20;//称号的最大等级
	/// <summary>
	/// With MAX_ACHIEVE_LEVEL, the last level-up title ID is 11001 + 20 - 1 = 11020;
	/// UpdateTitleAttr and SendAchieveLevelup compare against it.
	/// </summary>
	private int START_LEVELUP_ID = 11001;   //称号升级起始ID
	/// <summary>
	/// Whether a sub-category list is expanded under m_preLeftIndex; UpdateAchieve resets it to
	/// false and UpdateTypeParent toggles or sets it.
	/// </summary>
	private bool m_bLeftOpen;
	/// <summary>
	/// Templates of the current category and sub type sorted by ID; GetAchieveList fills it and
	/// LoadAchieveInfo reads it.
	/// </summary>
	private List<BaseAchievementTemplate> m_listAchieve;
	/// <summary>
	/// 0-based index of the last selected category; sub-row clicks also take their category from
	/// it.
	/// </summary>
	private int m_preLeftIndex;
	/// <summary>
	/// Title used by the equip button: the equipped title after UpdateAchieve or UpdateEquip,
	/// otherwise the last clicked title.
	/// </summary>
	private int m_preTitleID;
	/// <summary>
	/// Stat display names in the same slot order as the arrays from GetTitleAttr.
	/// </summary>
	private string[] STR_ATTR;
	/// <summary>
	/// 0 shows the achievement lists and 1 shows the title panel; each tab handler returns early
	/// when already in the requested state.
	/// </summary>
	private int m_btnState;				// 成就按称号按界面 控制
	
	/// <summary>
	/// Runs once, so the category table from InitTypeInfo is computed only at startup. m_atlasPath
	/// must be set here before LoadAtlas can run.
	/// </summary>
	void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
		
		m_atlasPath = new string[]
		{
			"UI/Good/GoodAtlasNew", 				// ICON图集
			"UI/skillicon/SkillIconAtlas_New", 		// ITEM图集
			"UI/New_Daily/New_Daily", 				// ACTIVE图集
			"UI/Equip/New_Equip"					// EQUIP图集
		};
		STR_ATTR = new string[]
		{
			"生命",		// 气血上限-生命
			"内力",		// 内力上限-内力
			"攻击",		// 攻击
			"防御",		// 防御
			"命中",		// 命中
			"闪避",		// 闪避
			"暴击",		// 暴击
			"格挡",		// 格挡
			"穿透",		// 穿透
			"坚韧" 		// 坚韧
		};
		m_listAchieve = new List<BaseAchievementTemplate>();
		InitTypeInfo();
	}
	
	/// <summary>
	/// Creates the window on first use. Either way it resets to the achievement tab and sends a
	/// request; the window is only filled when the ACHIEVEMENT_INFO reply reaches UpdateAchieve
	/// through ReceiveData.
	/// </summary>
	public void OpenAchivementWnd()
	{
		if(m_achievementWnd == null)
		{
			m_achievementWnd = LoadResources.GetResourceObject("Windows/AchievePanel/AchievePanel", 
                MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI(m_achievementWnd);
			m_btnState = 0;
			SendGetAchivementInfo();
		}
		else
		{
			m_btnState = 0;
			SendGetAchivementInfo();
		}
	}
	
	/// <summary>
	/// 根据模板信息，初始化成就类别
	/// </summary>
	private void InitTypeInfo()
	{
		// Example: templates with types 1, 2 and 4 give MAX_ACHIEVE_TYPE 4 and a four-slot array
		// with slot 2 left null, so LoadParentType still builds four rows, one of them with no
		// name.
		Dictionary<int,BaseAchievementTemplate> dict = MainScript.GetDataBase.achieve;
		Dictionary<int, string> DicOutput = new Dictionary<int, string>();
		// The first name seen for each type is recorded. m_achieveType is then filled so that slot
		// type-1 holds the name of that type.
		foreach(BaseAchievementTemplate tpAchieve in dict.Values)
		{
			if(tpAchieve.m_nType > MAX_ACHIEVE_TYPE)
			{
				MAX_ACHIEVE_TYPE = tpAchieve.m_nType;
			}
			if(!DicOutput.ContainsKey(tpAchieve.m_nType))
				DicOutput.Add(tpAchieve.m_nType,tpAchieve.m_strTypeName);
		}
		
		// The array length is the largest type number, not the number of distinct types. Slots
		// for type numbers that do not appear stay null.
		m_achieveType = new string[MAX_ACHIEVE_TYPE];
		foreach(KeyValuePair<int, string> pair in DicOutput)
		{
			// Type numbers of 0 or below have no slot and are dropped.
			if(pair.Key > 0)
				m_achieveType[pair.Key - 1] = pair.Value;
		}
	} 
	
	/// <summary>
	/// 更新成就面板
	/// </summary> 
	public void UpdateAchieve()
	{
		// A reply can arrive after the window was closed; then nothing is built.
		if(m_achievementWnd == null)
		{
			return;
		}
		m_titlePanel = m_achievementWnd.transform.FindChild("TitlePanel");
		m_titleListPanel = m_titlePanel.FindChild("LeftPanel");
		// Parks the title panel at y=3000, the same spot the achievement tab uses, so the window
		// opens on the achievement lists.
		m_titlePanel.localPosition = new Vector3(0,3000f,0);
		
		m_achieveMoveLeft = m_achievementWnd.transform.FindChild("AchieveMoveLeft");
		m_achieveMoveRight = m_achievementWnd.transform.FindChild("AchieveMoveRight");
		
		// Rows from a previous fill are removed first. They are detached, not just destroyed,
		// because the new rows reuse the same names and later FindChild calls must not find the
		// old ones.
		RemoveChildrenByPrefix(m_achieveMoveLeft, "AchieveParent");
		RemoveChildrenByPrefix(m_achieveMoveLeft, "AchieveSub");
		RemoveChildrenByPrefix(m_titleListPanel, "TitleItem");
		
		UpdateMoney();
		m_bLeftOpen = false;
		
		// Target achievement; a zero or unknown ID gives type and sub type 0.
		int[] arrType = GetAchieveType(s_openAchieveID);
		int parentIndex = ( arrType[0] == 0 ? 0 : arrType[0]);			// 类型
		// Example: type 2 with sub type 3 encodes as 203, which Achive_LeftBtn_Event decodes. With
		// sub type 0 the value is 0, and the first category opens on sub type 1.
		int achieveType = ( arrType[1] == 0 ? 	0 :  parentIndex * 100 + arrType[1]);	// 每百个ID表示一个子菜单
		
		// Order matters: atlases must load before cards, parent rows must exist before
		// UpdateTypeParent finds them by name, and title rows must exist before UpdateTitleList
		// refreshes them.
		LoadAtlas();
		LoadParentType(parentIndex);
		Achive_LeftBtn_Event(achieveType);
		
		LoadTitleInfo();
		UpdateTitleLevel();
		// The equipped title starts out as the selected one.
		m_preTitleID = m_GameSocket.m_roleMessage.m_roleInfoNode.nTitleID;
		UpdateTitleAttr(m_preTitleID);
		UpdateTitleList(m_preTitleID);
		
		// Consumed here, so a later fill without a new target lands on the first category.
		s_openAchieveID = 0;
	}
	
	
	/// <summary>
	/// Shows the reputation balance from the money map; does nothing while the window is closed.
	/// </summary>
	public void UpdateMoney()
	{
		if(m_achievementWnd)
		{
			Transform transBg = m_achievementWnd.transform.FindChild("BgPanel");
			int Zenith = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_REPUTATION];
			transBg.FindChild ("MoneyNum").GetComponent<UILabel>().text = Zenith.ToString();
		}
	}
	
	#region 成就面板事件
	/// <summary>
	/// Drops the shared atlas cache, destroys both lists and the window, and nulls every cached
	/// Transform so no stale reference is reused. The click sound plays even when no window was
	/// open.
	/// </summary>
	public void Achive_CloseBtn_Event(int index)
	{
		if(m_achievementWnd)
		{
			m_arrAtlas = null;
			if(m_achieveMoveLeft != null)
            LoadResources.DestoryObject(m_achieveMoveLeft.gameObject);
        	if (m_achieveMoveRight != null)
            LoadResources.DestoryObject(m_achieveMoveRight.gameObject);

        	m_achieveMoveLeft = null;
			m_achieveMoveRight = null;
			m_titlePanel = null;
			m_titleListPanel = null;

            LoadResources.DestoryObject(m_achievementWnd);
			m_achievementWnd = null;
		}
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1f);
	}
	
	/// <summary>
	/// Switches to the achievement tab: both lists return to their on-screen positions, the title
	/// list scrolls back, and the title panel is parked at y=3000.
	/// </summary>
	public void Achive_AchiveBtn_Event(int index)
	{
		if(m_achievementWnd == null || m_btnState == 0)
		{
			return;
		}
		
		m_btnState = 0;
		m_achieveMoveLeft.localPosition = new Vector3(-399.3f,-38.1f,0f);
		m_achieveMoveRight.localPosition = new Vector3(106.1f, -38.1f, 0f);
		m_titlePanel.FindChild("LeftPanel").GetComponent<UIDraggablePanel>().ResetPosition();
		m_titlePanel.localPosition = new Vector3(0,3000f,-1f);
		
		
		//调整button的背景图片
		Transform moveTrans = m_achievementWnd.transform.FindChild("BtnPanel");
		moveTrans.FindChild("AchieveBtn").GetComponent<UISprite>().spriteName = "mbtnbg_01";
		moveTrans.FindChild("TitleBtn").GetComponent<UISprite>().spriteName = "mbtnbg_02";
		moveTrans.FindChild("AchieveLabel").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
		moveTrans.FindChild("TitleLabel").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
    }
	
	// 称号
	public void Achive_TitleBtn_Event(int index)
	{
		// Mirror of the achievement tab: both lists are scrolled back and parked at y=3000, and
		// the title panel moves to the origin. The button sprites swap, but both labels stay
		// yellow in either tab.
		if(m_achievementWnd == null || m_btnState == 1)
		{
			return;
		}
		
		m_btnState = 1;
		m_achieveMoveLeft.GetComponent<UIDraggablePanel>().ResetPosition();
		m_achieveMoveRight.GetComponent<UIDraggablePanel>().ResetPosition();
		m_achieveMoveLeft.localPosition = new Vector3(-399.3f,3000f,0f);
		m_achieveMoveRight.localPosition = new Vector3(106.1f, 3000f, 0f);
		m_titlePanel.localPosition = new Vector3(0,0,-1f);
		
		//调整button的背景图片
		Transform moveTrans = m_achievementWnd.transform.FindChild("BtnPanel");
		moveTrans.FindChild("AchieveBtn").GetComponent<UISprite>().spriteName = "mbtnbg_02";
		moveTrans.FindChild("TitleBtn").GetComponent<UISprite>().spriteName = "mbtnbg_01";
		moveTrans.FindChild("AchieveLabel").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
		moveTrans.FindChild("TitleLabel").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
    }
	
	/// <summary>
	/// 装备称号
	/// </summary>
	/// <param name="index">Index.</param>
	public void Achive_EquipTitle_Event(int index)
	{
		// Sends m_preTitleID, so the title equipped is the one last clicked in the list; the
		// button index plays no part.
		UnityEngine.Debug.Log("装备称号按钮" +m_preTitleID);
		SendEquipTitle(m_preTitleID);
	}
	
	/// <summary>
	/// 阅历升级	称号
	/// </summary>
	/// <param name="index">Index.</param>
	public void Achive_LevelupTitle_Event(int index)
	{
		// The button index is ignored. The request is built from the current level-up ID, and
		// SendAchieveLevelup sends the ID after it.
		UnityEngine.Debug.Log("升级称号按钮:" + index);
		int nReadyLevelupID = m_GameSocket.m_achievementMsg.GetIDCanLevelup();
		SendAchieveLevelup(nReadyLevelupID);
	}
	#endregion

	
	/// <summary>
	/// 加载称号面板信息
	/// </summary>
	private void LoadTitleInfo()
	{
		// Builds one row per owned title, in ascending ID order. IDs missing from the title table
		// get no row, and the running index counts only created rows, so row names stay
		// contiguous.
		int equipTitleID = m_GameSocket.m_roleMessage.m_roleInfoNode.nTitleID;
		List<int> listTitle = new List<int>();
		listTitle.AddRange(m_GameSocket.m_achievementMsg.m_allInfo.arrTitleID);
		listTitle.Sort(CompTitleByID);
		
		UnityEngine.Debug.Log("equipTitleID:" + equipTitleID );
		GameObject goTitleItem = Resources.Load("Windows/AchievePanel/TitleItem") as GameObject;
		int index = 0;
		for(int i = 0; i < listTitle.Count;i++)
		{
			int titleID = listTitle[i];
			if(!MainScript.GetDataBase.title.ContainsKey(titleID))
			{
				UnityEngine.Debug.LogWarning("未找到称号id:" + titleID);
				continue;
			}
			
			GameObject goTitle = UnityEngine.Object.Instantiate(goTitleItem) as GameObject;
			for(int j = 0; j < goTitle.transform.childCount; j++)
			{
				goTitle.transform.GetChild(j).gameObject.layer = UI_LAYER;
			}
			// Click handlers receive the title ID, not the row number.
			goTitle.GetComponent<UIGameButtonMessage>().index = titleID;
			
			
			goTitle.name = "TitleItem" + index;
			
			Transform transTitle = goTitle.transform;
			transTitle.parent = m_titleListPanel;
			// Rows are 85 units apart starting at y=225: row 0 is at 225 and row 2 at 55.
			transTitle.localPosition = new Vector3(0, 225 - index * 85, -1);
			transTitle.localScale = Vector3.one;
			
			BaseTitleTemplate tpTitle = MainScript.GetDataBase.title[titleID];
			
			bool bSelectedState = ( titleID == equipTitleID) ? true : false;
			UILabel labelName = transTitle.FindChild("Label").GetComponent<UILabel>();
			
			// Any name containing the digit 0 is displayed as placeholder text instead.
			labelName.text = (tpTitle.m_strName.Contains("0") ? "<空>" : tpTitle.m_strName);
			
			labelName.color = GameColor.BTN_YELLOW;
			transTitle.FindChild("SpBg").GetComponent<UISprite>().spriteName = (bSelectedState ? "btnl_01" : "btnl_02");
			transTitle.FindChild("SpEquiped").gameObject.SetActive(bSelectedState);			// 装备标记
			// Only row 0 keeps its Equip child here; UpdateTitleList later shows it on the
			// selected row only.
			if(index != 0)
			{
				// 0为初始称号
				transTitle.FindChild("Equip").gameObject.SetActive(false);					// 被选中的称号显示
			}
			index ++;
		}
		m_titleListPanel.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	/// <summary>
	/// 称号排序
	/// </summary>
	private List<int> GetTitleList()
	{
		// Same owned-title list and order as LoadTitleInfo, which UpdateTitleList relies on to
		// match rows by their running names.
		List<int> listTitle = new List<int>();
		listTitle.AddRange(m_GameSocket.m_achievementMsg.m_allInfo.arrTitleID);
		listTitle.Sort(CompTitleByID);
		return listTitle;
	}
	/// <summary>
	/// 更新称号面板的称号列表
	/// </summary>
	/// <param name="selectedTitleID">Selected title I.</param>
	private void UpdateTitleList(int selectedTitleID)
	{
		// Uses the same skip rule as LoadTitleInfo, so the running index names the same row for
		// each title. Rows that cannot be found are skipped without advancing the index.
		int equipTitleID =  m_GameSocket.m_roleMessage.m_roleInfoNode.nTitleID;
		
		List<int> listTitle = GetTitleList();
		int index = 0;
		for(int i = 0; i < listTitle.Count;i++)
		{
			int nIndex = listTitle[i];
			if(!MainScript.GetDataBase.title.ContainsKey(nIndex))
			{
                UnityEngine.Debug.LogWarning("未找到称号id:" + nIndex);
				continue;
			}
			
			Transform transItem = m_titleListPanel.FindChild("TitleItem" + index);
			if(transItem == null)
			{
				continue;
			}
			
			bool bSelectedState = (nIndex == selectedTitleID) ? true : false;
			
			UILabel labelName = transItem.FindChild("Label").GetComponent<UILabel>();
			// The colour comes from the title's value level and replaces the yellow set when the
			// row was built.
			labelName.color = GameColor.GetRefineColor(MainScript.GetDataBase.title[nIndex].m_nValueLevel);
			transItem.FindChild("SpBg").GetComponent<UISprite>().spriteName = (bSelectedState ? "btnl_01" : "btnl_02");
			transItem.FindChild("SpEquiped").gameObject.SetActive(nIndex == equipTitleID ? true : false);			// 装备标记
			transItem.FindChild("Equip/Label").GetComponent<UILabel>().color = GameColor.BTN_YELLOW;
			// If the selected title is already equipped, its Equip button is shown but darkened
			// and its collider disabled; any other selected row gets an active button.
			if(bSelectedState && nIndex == equipTitleID)
			{
				// 当前称号已被装备
				transItem.FindChild("Equip").GetComponent<BoxCollider>().enabled = false;
				transItem.FindChild("Equip/Sprite").GetComponent<UISprite>().color = GameColor.BTN_DARK;
			}
			else
			{
				transItem.FindChild("Equip").GetComponent<BoxCollider>().enabled = true;
				transItem.FindChild("Equip/Sprite").GetComponent<UISprite>().color = Color.white;
			}
			// Only the selected row shows the Equip button at all.
			transItem.FindChild("Equip").gameObject.SetActive(bSelectedState);					// 被选中的称号显示
			
			index ++;
		}
	}
	
	
	// 升级列表只有一个可用称号 直接刷新成该称号
	private void UpdateLevelupTitleList()
	{
		// Only row 0 is rewritten: it switches to the title from GetIDCanLevelup, taking its name,
		// its colour and its click ID. If that ID is missing from the table, the row is left
		// unchanged.
		int nIndex = m_GameSocket.m_achievementMsg.GetIDCanLevelup();
		for(int i = 0; i < m_titleListPanel.childCount; i++)
		{
			Transform transform = m_titleListPanel.GetChild(i);
			if(transform.name.Contains("TitleItem0"))
			{
				if(MainScript.GetDataBase.title.ContainsKey(nIndex))
				{
					BaseTitleTemplate tpTitle = MainScript.GetDataBase.title[nIndex];	// 获得称号配置表对应的称号子项模板信息
					transform.FindChild("Label").GetComponent<UILabel>().text = tpTitle.m_strName;
					transform.FindChild("Label").GetComponent<UILabel>().color = GameColor.GetRefineColor(tpTitle.m_nValueLevel);
					transform.GetComponent<UIGameButtonMessage>().index = nIndex;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// 更新称号升级信息
	/// </summary>
	/// <param name="selectedTitleID">Selected title I.</param>
	private void UpdateTitleAttr(int selectedTitleID)
	{
		// The stats shown come from the title returned by GetIDCanLevelup.
		Transform actionTrans = m_titlePanel.FindChild("ActionPanel");
		Transform levelupPanel = actionTrans.FindChild("LevelupPanel");
		int nReadyLevelupID = m_GameSocket.m_achievementMsg.GetIDCanLevelup();
		
		// 设置升级属性显示,子项为LABEL1-LABEL5
		if(MainScript.GetDataBase.title.ContainsKey(nReadyLevelupID))
		{
			BaseTitleTemplate tpTitle =  MainScript.GetDataBase.title[nReadyLevelupID];
			int[] arrAttr = GetTitleAttr(tpTitle);
			
			// All five stat labels are cleared first, then each non-zero stat fills the next free
			// label. Example: with only attack 30 and defense 20, Label1 shows 攻击 and Label2 shows
			// 防御, each followed by the value coloured by ColorStrYellow.
			for(int i = 1; i <= 5; i++)
			{
				levelupPanel.FindChild("Label"+i).GetComponent<UILabel>().text = string.Empty;
			}
			int nAttrType = 0;
			for(int i = 0; i < MAX_ATTR_NUM; i++)
			{
				if(arrAttr[i] != 0)
				{
					string strAttrShow = STR_ATTR[i] + GameColor.ColorStrYellow("+" + arrAttr[i]);
					levelupPanel.FindChild("Label"+(nAttrType + 1)).GetComponent<UILabel>().text = strAttrShow;
					nAttrType ++;
				}
			}
		}
		
		// At the last level ID, 11020, the level-up button is relabelled, its sprite changed and
		// its collider disabled.
		if(nReadyLevelupID == START_LEVELUP_ID + MAX_ACHIEVE_LEVEL - 1)
		{
			levelupPanel.FindChild("LevelupBtn/Label").GetComponent<UILabel>().text = "已满级";
			levelupPanel.FindChild("LevelupBtn/Sprite").GetComponent<UISprite>().spriteName = "achieve_btn_02";
			levelupPanel.FindChild("LevelupBtn/Sprite").GetComponent<BoxCollider>().enabled = false;
		}
		// Label6 and Label7 are always cleared here.
		levelupPanel.FindChild("Label6").GetComponent<UILabel>().text = string.Empty;
		levelupPanel.FindChild("Label7").GetComponent<UILabel>().text = string.Empty;
	}
	
	/// <summary>
	/// 根据称号信息，计算出升级对应的属性获得值
	/// </summary>
	/// <returns>The title attr diff.</returns>
	/// <param name="tpTitle1">Tp title1.</param>
	/// <param name="tpTitle2">Tp title2.</param>
	private int[] GetTitleAttrDiff(BaseTitleTemplate tpTitle1, BaseTitleTemplate tpTitle2)
	{
		// Each slot is tpTitle1 minus tpTitle2, in STR_ATTR order; if either argument is null, all
		// slots are zero. Example: HP 500 and 300 gives 200 in slot 0.
		int[] arrAttr = new int[MAX_ATTR_NUM];
		if( tpTitle1 == null || tpTitle2 == null )
		{
			return arrAttr;
		}
		
		arrAttr[0] = tpTitle1.m_nHpMax - tpTitle2.m_nHpMax;
		arrAttr[1] = tpTitle1.m_nManaMax - tpTitle2.m_nManaMax;
		arrAttr[2] = tpTitle1.m_nAttack	- tpTitle2.m_nAttack;
		arrAttr[3] = tpTitle1.m_nDefense - tpTitle2.m_nDefense;
		arrAttr[4] = tpTitle1.m_nHitNum - tpTitle2.m_nHitNum;
		arrAttr[5] = tpTitle1.m_nDodgeNum - tpTitle2.m_nDodgeNum;
		arrAttr[6] = tpTitle1.m_nCriticalNum - tpTitle2.m_nCriticalNum;
		arrAttr[7] = tpTitle1.m_nParryNum - tpTitle2.m_nParryNum;
		arrAttr[8] = tpTitle1.m_nStrikeNum - tpTitle2.m_nStrikeNum;
		arrAttr[9] = tpTitle1.m_nToughNum - tpTitle2.m_nToughNum;
		
		return arrAttr;
	}
	
	/// <summary>
	/// 根据称号信息，计算出称号的属性
	/// </summary>
	private int[] GetTitleAttr(BaseTitleTemplate tpTitle)
	{
		// Slot order matches STR_ATTR; a null template yields all zeros.
		int[] arrAttr = new int[MAX_ATTR_NUM];
		if( tpTitle == null )
		{
			return arrAttr;
		}
		
		arrAttr[0] = tpTitle.m_nHpMax;
		arrAttr[1] = tpTitle.m_nManaMax;
		arrAttr[2] = tpTitle.m_nAttack;
		arrAttr[3] = tpTitle.m_nDefense;
		arrAttr[4] = tpTitle.m_nHitNum;
		arrAttr[5] = tpTitle.m_nDodgeNum;
		arrAttr[6] = tpTitle.m_nCriticalNum;
		arrAttr[7] = tpTitle.m_nParryNum;
		arrAttr[8] = tpTitle.m_nStrikeNum;
		arrAttr[9] = tpTitle.m_nToughNum;
		
		return arrAttr;
	}
	
	
	/// <summary>
	/// 更新框架左上角的显示
	/// </summary>
	private void UpdateTitleLevel()
	{
		// Colours the level track: titles at or below the current level-up ID are drawn white and
		// the later ones grey.
		int nReadyLevelupID = m_GameSocket.m_achievementMsg.GetIDCanLevelup();
		foreach(KeyValuePair<int,BaseTitleTemplate> pair in MainScript.GetDataBase.title)
		{
			if(pair.Value == null)
			{
				continue;
			}
			string strTitleID = pair.Value.m_nId.ToString();
			// Only titles whose decimal ID starts with 1 belong on the track.
			if(strTitleID.Length > 0 && strTitleID[0]!= '1')	// 不是普通称号
			{
				continue;
			}
			
			int nTitleID = pair.Value.m_nId;
			// The last two digits choose the slot: 11004 goes to Frame0/Title4 and 11013 to
			// Frame1/Title13. Anything outside 1-20 is skipped.
			int tpIndex = nTitleID % 100;
			
			Transform transFrame = m_titlePanel.FindChild("TitlePanelFrames");
			Transform transFirstFrame = transFrame.FindChild("Frame0");
			Transform transSecondFrame = transFrame.FindChild("Frame1");
			Transform transItem = null;
			if(tpIndex > 0 && tpIndex <= MAX_ATTR_NUM)
			{
				transItem = transFirstFrame.FindChild("Title" + tpIndex);
			}
			else if(tpIndex > MAX_ATTR_NUM && tpIndex <= (MAX_ACHIEVE_LEVEL))
			{
				transItem = transSecondFrame.FindChild("Title" + tpIndex);
			}
			else
			{
				continue;
			}
			
			// Example: with a level-up ID of 11005, titles 11001 to 11005 count as reached.
			bool bFinish = (nReadyLevelupID >= nTitleID) ? true : false;
			
			Transform transName = transItem.FindChild("LabelName");
			string strTitle = string.Empty;
			for(int i = 0; i < pair.Value.m_strName.Length; i++)
			{
				// The name is written one character per text line, which gives a vertical label.
				strTitle += pair.Value.m_strName[i]+"\n";
			}
			// Z is forced to -3 each time, while x and y are kept.
			transName.localPosition = new Vector3(transName.localPosition.x,transName.localPosition.y,-3);
			transName.GetComponent<UILabel>().text = strTitle;
			transName.GetComponent<UILabel>().color = (bFinish ? GameColor.WHITE : GameColor.BTN_DARK );
			
			Color32 colorFade = (bFinish ? Color.white : Color.gray);
			transItem.FindChild("SpLine").GetComponent<UISprite>().color = colorFade;
			transItem.FindChild("SpPoint").GetComponent<UISprite>().color = colorFade;
		}
		
		// 设置消耗声誉
		if(MainScript.GetDataBase.title.ContainsKey(nReadyLevelupID))
		{
			// The cost shown is the reputation of the level-up title; it is left unchanged when
			// that ID is not in the table.
			BaseTitleTemplate tpTitle = MainScript.GetDataBase.title[nReadyLevelupID];
			UILabel cost = m_titlePanel.FindChild("ActionPanel/LevelupPanel/LabelCost").GetComponent<UILabel>();
			cost.text = tpTitle.m_nReputation.ToString();
		}
	}
	
	
	#region 成就面板事件
	/// <summary>
	/// 点击每个分类
	/// </summary>
	/// <param name="index">Index.</param>
	public void Achive_LeftBtn_Event(int index)
	{
		// Parent rows pass their 0-based index, while UpdateAchieve may pass an encoded
		// type*100+sub value; the two are told apart by comparing against MAX_ACHIEVE_TYPE.
		// Example: row 2 loads type 3, sub type 1, and 203 loads type 2, sub type 3 with row 1
		// selected.
		if(index < MAX_ACHIEVE_TYPE)
		{
			// The list must be filled before LoadAchieveInfo reads it.
			GetAchieveList(index + 1, 1);
			UpdateTypeParent(index);
			LoadAchieveInfo(1);
			UpdateSubSelectedState(1);
		}
		else
		{
			int nIndex = index/100;
			int subIndex = index%100;
			GetAchieveList(nIndex, subIndex);
			UpdateTypeParent(nIndex - 1);
			LoadAchieveInfo(subIndex);
		}
	}
	
	/// <summary>
	/// 点击具体分类 ，从下一条开始
	/// </summary>
	/// <param name="index">Index.</param>
	public void Achive_LeftSubBtn_Event(int index)
	{
		UnityEngine.Debug.Log("left sub btn:" + index);
		
		// Sub rows carry 100*type+i, but only the remainder is used, so row i maps to sub type
		// i+1; the category comes from m_preLeftIndex. Example: 201 gives sub type 2.
		int subType = (index % 100) +1;
		GetAchieveList(m_preLeftIndex + 1, subType);
		LoadAchieveInfo(subType);
		UpdateSubSelectedState(subType);
		
		return ;
		
	}
	
	/// <summary>
	/// 点击称号
	/// </summary>
	/// <param name="index">Index.</param>
	public void Achive_Title_Event(int index)
	{
		UnityEngine.Debug.Log("称号id:" + index);
		// Highlights the clicked title and remembers it for the equip button.
		UpdateTitleList(index);
		UpdateTitleAttr(index);
		m_preTitleID = index;
	}
	#endregion
	
	/// <summary>
	/// Gets the type of the sub finish.
	/// </summary>
	/// <returns>The sub finish.</returns>
	/// <param name="type">Type.</param>
	/// <param name="subType">Sub type.</param>
	private int GetSubFinishNum(int type, int subType)
	{
		// Counts owned achievement IDs that match the category and sub type. IDs missing from the
		// table count as type 0, sub type 0.
		int nNum = 0;
		foreach(int nID in m_GameSocket.m_achievementMsg.m_allInfo.arrAchieveID)
		{
			int[] arrType = GetAchieveType(nID);
			if(arrType[0] == type && arrType[1] == subType)
			{
				nNum ++;
			}
		}
		return nNum;
	}
	
	/// <summary>
	/// Gets the type of the achieve.
	/// </summary>
	/// <returns>The achieve type.</returns>
	/// <param name="nID">N I.</param>
	private int[] GetAchieveType(int nID)
	{
		// Returns {type, sub type}, or {0, 0} when the ID is unknown.
		int[] arrType = new int[2];
		if(MainScript.GetDataBase.achieve.ContainsKey(nID))
		{
			BaseAchievementTemplate achieve = MainScript.GetDataBase.achieve[nID];
			arrType[0] = achieve.m_nType;
			arrType[1] = achieve.m_nSubType;
		}
		return arrType;
	}
	
	/// <summary>
	/// 根据大条目获取子条目的的个数
	/// </summary>
	/// <returns>The sub type number.</returns>
	/// <param name="type">Type.</param>
	private int GetSubTypeNum(int type)
	{
		// Counts distinct sub type numbers in a category, skipping ID 0; UpdateTypeParent shifts
		// the later parent rows by this many rows.
		List<int> nNum = new List<int>();
		
		foreach(KeyValuePair<int,BaseAchievementTemplate> pair in MainScript.GetDataBase.achieve)
		{
			BaseAchievementTemplate template = pair.Value as BaseAchievementTemplate;
			if(template.m_nId != 0 && template.m_nType == type && !nNum.Contains(template.m_nSubType))
			{
				nNum.Add(template.m_nSubType);
			}
		}
		
		return nNum.Count;
	}
	
	/// <summary>
	/// 根据大条目获取子条目的名称列表
	/// </summary>
	/// <returns>The sub name list.</returns>
	/// <param name="type">Type.</param>
	private List<string> GetSubNameList(int type)
	{
		// Collects distinct sub type names in dictionary enumeration order. LoadSubType treats
		// position i as sub type i+1, so the labels match sub types only when names are met in
		// that order.
		List<string> subName = new List<string>();
		
		foreach(KeyValuePair<int,BaseAchievementTemplate> pair in MainScript.GetDataBase.achieve)
		{
			BaseAchievementTemplate template = pair.Value as BaseAchievementTemplate;
			if(template.m_nId != 0 && template.m_nType == type && !subName.Contains(template.m_strSubTypeName))
			{
				subName.Add(template.m_strSubTypeName);
			}
		}
		
		return subName;
	}
	
	/// <summary>
	/// 根据大小条目获取该子条目里的成就数
	/// </summary>
	/// <returns>The sub type number.</returns>
	/// <param name="type">Type.</param>
	private int GetAchieveSubTypeNum(int type, int subType)
	{
		// Total templates in a category and sub type; this is the denominator in a sub row's count
		// label.
		int nNum = 0;
		
		foreach(KeyValuePair<int,BaseAchievementTemplate> pair in MainScript.GetDataBase.achieve)
		{
			BaseAchievementTemplate template = pair.Value as BaseAchievementTemplate;
			if(template.m_nId != 0 && template.m_nType == type && template.m_nSubType == subType)
			{
				nNum ++;
			}
		}
		
		return nNum;
	}
	
	
	/// <summary>
	/// 根据大小类型获取到的成就模板信息并从小到大排序后存入成员变量中
	/// </summary>
	/// <param name="type">Type.</param>
	private void GetAchieveList(int type, int tpSubType)
	{
		// Overwrites the shared list and sorts it by ascending ID.
		m_listAchieve.Clear();
		foreach(KeyValuePair<int,BaseAchievementTemplate> pair in MainScript.GetDataBase.achieve)
		{
			BaseAchievementTemplate template = pair.Value as BaseAchievementTemplate;
			if(template.m_nId != 0 && template.m_nType == type && template.m_nSubType == tpSubType)
			{
				m_listAchieve.Add(template);
			}
		}
		m_listAchieve.Sort(CompAchieveByID);
	}
	
	private static int CompAchieveByID(BaseAchievementTemplate a1, BaseAchievementTemplate a2)
	{
		return a1.m_nId.CompareTo(a2.m_nId);
	}
	
	private static int CompTitleByID(int title1, int title2)
	{
		return title1.CompareTo(title2);
	}
	
	/// <summary>
	/// 更新成就大分类条目信息
	/// </summary>
	/// <param name="index">Index.</param>
	private void UpdateTypeParent(int index)
	{
		// Refreshes the look of every parent row, then opens, closes or moves the sub list and
		// shifts the later parents by 85 units per row.
		for(int i = 0; i < MAX_ACHIEVE_TYPE; i++)
		{
			Transform transType = m_achieveMoveLeft.FindChild("AchieveParent" + i);
			transType.FindChild("LabelInfo").GetComponent<UILabel>().color = GameColor.YELLOW;
			if(i == index)
			{
				// The clicked row's arrow uses the state before the toggle: 0 degrees when this
				// click collapses an open list, -90 when it opens one. All other rows reset to no
				// rotation.
				float angle = (m_bLeftOpen ? 0f : -90f);
				if(m_preLeftIndex == index && m_bLeftOpen)
				{
					angle = 0f;
				}
				else
				{
					angle = -90f;
				}
				transType.FindChild("SpDir").localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
				transType.FindChild("SpBg").GetComponent<UISprite>().spriteName = "btnl_01";
			}
			else
			{
				transType.FindChild("SpDir").localRotation = Quaternion.identity;
				transType.FindChild("SpBg").GetComponent<UISprite>().spriteName = "btnl_02";
			}
		}
		Transform transPreParent = null;
		Transform transParent = null;
		
		int nSubNum = GetSubTypeNum(index + 1);
		// Clicking the current category toggles its list.
		if(m_preLeftIndex == index)
		{
			m_bLeftOpen = !m_bLeftOpen;
			transParent = m_achieveMoveLeft.FindChild("AchieveParent" + index);
			
			// 如果开启，则下面所有条目下移,关闭的话，放到默认的位置
			if(m_bLeftOpen)	// 如果开启 	
			{
				LoadSubType(index + 1, transParent.localPosition.y);	// 加载子类型列表
				for(int i = index + 1; i < MAX_ACHIEVE_TYPE; i++)
				{
					Transform trans = m_achieveMoveLeft.FindChild("AchieveParent" + i);
					// Example: parent 1 at y=140 with 3 sub types puts parent 2 at
					// 140-(1+3)*85=-200, below the sub rows at 55, -30 and -115.
					trans.localPosition = new Vector3(0f, transParent.localPosition.y - (i - index + nSubNum) * 85, -1);
				}
			}
			else			// 如果关闭
			{
				for(int i = index + 1; i < MAX_ACHIEVE_TYPE; i++)
				{
					UnityEngine.Debug.Log("parent Index:" + i);
					Transform trans = m_achieveMoveLeft.FindChild("AchieveParent" + i);
					// Collapsed spacing: each later parent sits 85 units per step below the
					// clicked one.
					trans.localPosition = new Vector3(0f, transParent.localPosition.y - (i - index) * 85, -1);
				}
				DeleteSubType();						// 删除掉子列表
			}	
		}
		else
		{
			transParent = m_achieveMoveLeft.FindChild("AchieveParent" + index);
			// A different category: the previous list is collapsed if open, and the new one is
			// always opened.
			transPreParent = m_achieveMoveLeft.FindChild("AchieveParent" + m_preLeftIndex);
			
			int step = 0;
			if(m_bLeftOpen)	// 如果开启
			{
				// First moves the rows after the previous category back to collapsed spacing,
				// relative to that category, before the new list is added.
				if(m_preLeftIndex != MAX_ACHIEVE_TYPE - 1)
				{
					for(int i = m_preLeftIndex + 1; i < MAX_ACHIEVE_TYPE; i++)
					{
						Transform trans = m_achieveMoveLeft.FindChild("AchieveParent" + i);
						trans.localPosition = new Vector3(0f, transPreParent.localPosition.y - (step + 1) * 85, -1);
						step ++;
					}
				}
				DeleteSubType();
				LoadSubType(index + 1, transParent.localPosition.y);	// 子父切换
				step = 0;
				for(int i = index + 1; i < MAX_ACHIEVE_TYPE; i++)
				{
					Transform trans = m_achieveMoveLeft.FindChild("AchieveParent" + i);
					trans.localPosition = new Vector3(0f, transParent.localPosition.y - (step + 1 + nSubNum) * 85, -1);
					step ++;
				}
			}
			else			// 如果关闭
			{
				// 加载子类型列表
				LoadSubType(index + 1, transParent.localPosition.y);
				
				step = 0;
				for(int i = index + 1; i < MAX_ACHIEVE_TYPE; i++)
				{
					Transform trans = m_achieveMoveLeft.FindChild("AchieveParent" + i);
					trans.localPosition = new Vector3(0f, transParent.localPosition.y - (step + 1 + nSubNum) * 85, -1);
					step ++;
				}
			}
			// A different category always ends expanded.
			m_bLeftOpen = true;
		}
		// Remembered so the next click can tell a toggle from a switch.
		m_preLeftIndex = index;
    }
	/// <summary>
	/// 加载大条目
	/// </summary>
	/// <param name="index">Index.</param>
	private void LoadParentType(int index)
	{
		// Creates one row per type number, including numbers that have no name in m_achieveType;
		// each row's click index is its 0-based position.
		GameObject goParentItem = Resources.Load("Windows/AchievePanel/AchieveParent") as GameObject;

		for(int i = 0; i < MAX_ACHIEVE_TYPE; i++)
		{
			GameObject goParent = UnityEngine.Object.Instantiate(goParentItem) as GameObject;
			for(int j = 0; j < goParent.transform.childCount; j++)
			{
				goParent.transform.GetChild(j).gameObject.layer = UI_LAYER;
			}
			goParent.GetComponent<UIGameButtonMessage>().index = i;
			goParent.name = "AchieveParent" + i;
			
			Transform transParent = goParent.transform;
			transParent.parent = m_achieveMoveLeft;
			transParent.localPosition = new Vector3(0, 225 - i * 85, -1);
			transParent.localScale = Vector3.one;
			
			transParent.FindChild("LabelInfo").GetComponent<UILabel>().text = m_achieveType[i];
		}
		m_achieveMoveLeft.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	private void RemoveChildrenByPrefix(Transform parent, string prefix)
	{
		// Walks backwards because detaching removes the child and shifts the later indexes.
		// Destroy only takes effect at the end of the frame, so detaching first keeps the old row
		// from answering FindChild.
		for(int i = parent.childCount - 1; i >= 0; i--)
		{
			Transform child = parent.GetChild(i);
			if(child.name.StartsWith(prefix))
			{
				child.parent = null;
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}
	
	private void DeleteSubType()
	{
		// Matches any name containing Sub, which covers AchieveSub rows but not AchieveParent
		// rows. Destroy is deferred, so these rows stay among the children until the frame ends.
		for(int i = 0; i < m_achieveMoveLeft.childCount; i++)
		{
            Transform tsf = m_achieveMoveLeft.GetChild(i);
            if (tsf.name.Contains("Sub"))
			{
				UnityEngine.Object.Destroy(tsf.gameObject);
			}
		}
		
	}
	/// <summary>
	/// 加载小条目
	/// </summary>
	private void LoadSubType(int type, float posY)
	{
		// Replaces any existing sub rows, then lays the new ones out 85 units apart below posY,
		// the parent row's y.
		DeleteSubType();
		
		List<string> listSubName = GetSubNameList(type);
		
		GameObject goSubItem = Resources.Load("Windows/AchievePanel/AchieveSub") as GameObject;
		for(int i = 0; i < listSubName.Count; i++)
		{
			GameObject goParent = UnityEngine.Object.Instantiate(goSubItem) as GameObject;
			for(int j = 0; j < goParent.transform.childCount; j++)
			{
				goParent.transform.GetChild(j).gameObject.layer = UI_LAYER;
			}
			// Encoded click index; Achive_LeftSubBtn_Event reads back only i, through the
			// remainder.
			goParent.GetComponent<UIGameButtonMessage>().index = 100 * type + i;
			goParent.name = "AchieveSub" + i;
			
			Transform transParent = goParent.transform;
			transParent.parent = m_achieveMoveLeft;
			transParent.localPosition = new Vector3(0, posY - (i + 1) * 85, -1);
			transParent.localScale = Vector3.one;
			
			// Row i is treated as sub type i+1 for the finished and total counts shown as, for
			// example, (3/10).
			int nFinish = GetSubFinishNum(type, i + 1);
			int nTotal = GetAchieveSubTypeNum(type, i + 1);
			
			transParent.FindChild("LabelName").GetComponent<UILabel>().text = listSubName[i];
			transParent.FindChild("LabelNum").GetComponent<UILabel>().text = "(" + nFinish + "/" + nTotal + ")";
			transParent.FindChild("SpSelected").gameObject.SetActive( (i + 1 == type) ? true : false);
		}
    }
	
	/// <summary>
	/// 更新选择小条目状态
	/// </summary>
	/// <param name="selectedSubType">Selected sub type.</param>
	private void UpdateSubSelectedState(int subType)
	{
		// Sub rows are named AchieveSub plus their position, so AchieveSub2 stands for sub type 3.
		if(m_achieveMoveLeft == null)
		{
			return;
		}
		for(int i = 0; i < m_achieveMoveLeft.childCount; i++)
		{
			Transform trans = m_achieveMoveLeft.GetChild(i);
			if(trans.name.Contains("AchieveSub"))
			{
				int index = int.Parse(trans.name.Replace("AchieveSub", string.Empty));
				bool selected = (subType == (index + 1)) ? true : false;
				trans.FindChild("SpSelected").gameObject.SetActive(selected);
			}
		}
	}
	
	/// <summary>
	/// Loads the type of the achieve.
	/// </summary>
	/// <param name="achieveSubType">Achieve sub type.</param>
	private void LoadAchieveInfo(int achieveSubType)
	{
		// Clears the right list and lays out one card per template of the given sub type, 112
		// units apart starting at y=215.
		m_achieveMoveRight.GetComponent<UIDraggablePanel>().ResetPosition();
		
		for(int i = 0; i < m_achieveMoveRight.childCount; i++)
		{
			UnityEngine.Object.Destroy(m_achieveMoveRight.GetChild(i).gameObject);
		}
		
		int index = 0;
		GameObject goAchieveItem = Resources.Load("Windows/AchievePanel/AchieveItem") as GameObject;
		for(int i = 0; i < m_listAchieve.Count; i++)
		{
			BaseAchievementTemplate achieve = m_listAchieve[i];
			// Templates with ID 0 or another sub type are skipped; the running index counts only
			// the cards shown.
			if(achieve.m_nId == 0 || achieve.m_nSubType != achieveSubType)
			{
				continue;
			}
			
			GameObject goAchieve = UnityEngine.Object.Instantiate(goAchieveItem) as GameObject;
			for(int j = 0; j < goAchieve.transform.childCount; j++)
			{
				goAchieve.transform.GetChild(j).gameObject.layer = UI_LAYER;
			}
			
			goAchieve.name = "AchieveItem" + m_listAchieve[i].m_nId;
			
			Transform transAchieve = goAchieve.transform;
			transAchieve.parent = m_achieveMoveRight;
			transAchieve.localPosition = new Vector3(-7, 215 - index * 112, -1);
			transAchieve.localScale = Vector3.one;
			
			// The finished state comes from the player's achievement info and decides the
			// colouring.
			bool bFinish = m_GameSocket.m_achievementMsg.m_allInfo.IsFinish(achieve.m_nId);
			
			InitAchieveInfo(transAchieve, achieve, bFinish);
			
			index ++;
		}
    }
	
	/// <summary>
	/// 初始化成就信息
	/// </summary>
	/// <param name="transAchieve">Trans achieve.</param>
	/// <param name="achieve">Achieve.</param>
	/// <param name="isFinish">If set to <c>true</c> is finish.</param>
	private void InitAchieveInfo( Transform transAchieve, BaseAchievementTemplate achieve, bool isFinish )
	{
		// Shared by the list cards and the new-achievement popup; unfinished achievements are
		// greyed out and their title label darkened.
		Color color = (isFinish ? Color.white : Color.gray);
		// 称号奖励信息
		UILabel labelInfo = transAchieve.FindChild("LabelExInfo").GetComponent<UILabel>();
		
		string strTitleShow = string.Empty;
		int nTitleID = achieve.m_nTitleID;
		// A title reward line appears only when the title exists in the table; otherwise the label
		// is emptied.
		if(nTitleID != 0 && MainScript.GetDataBase.title.ContainsKey(nTitleID))
		{
			strTitleShow = "称号奖励：" + MainScript.GetDataBase.title[nTitleID].m_strName;
		}
		labelInfo.text = strTitleShow;
		labelInfo.color = color;
		
		// 成就描述信息
		labelInfo = transAchieve.FindChild("LabelInfo").GetComponent<UILabel>();
		labelInfo.text = achieve.m_strDesc;
		labelInfo.color = color;
		
		// 声誉
		labelInfo = transAchieve.FindChild("LabelMoneyNum").GetComponent<UILabel>();
		labelInfo.text = achieve.m_nReputation.ToString();
		labelInfo.color = color;
		
		// 标题名 显示颜色控制
		labelInfo = transAchieve.FindChild("LabelTitle").GetComponent<UILabel>();
		labelInfo.text = achieve.m_strName;
		labelInfo.color = isFinish ? GameColor.YELLOW : GameColor.BTN_DARK;
		
		// 显示图标
		UIAtlas iconAtlas = GetIconAtlas(achieve.m_strIcon);
		UISprite SpIcon = transAchieve.FindChild("SpIcon").GetComponent<UISprite>();
		SpIcon.atlas = iconAtlas;
		SpIcon.spriteName = achieve.m_strIcon;
		SpIcon.color = color;
		SpIcon.depth = 2;
		// 显示完成标志
		transAchieve.FindChild("SpFinish").gameObject.SetActive(isFinish);
		transAchieve.FindChild("SpNameBg").GetComponent<UISprite>().color = color;
	}
	
	/// <summary>
	/// 获取icon的atlas
	/// </summary>
	/// <returns>The icon atlas.</returns>
	/// <param name="iconName">Icon name.</param>
	private UIAtlas GetIconAtlas(string iconName)
	{
		// Picks an atlas slot by substring: names containing icon_1 or icon_2 go to 3, other icon_
		// or icn_partner names to 0, pnrskill to 1 and acticn to 2. Anything else keeps the
		// default 0. The atlases are loaded on first use.
		int index = 0;
		if(iconName.Contains("icon_")
			|| iconName.Contains("icn_partner"))		// 是ICON
		{
			if(iconName.Contains("icon_1") || iconName.Contains("icon_2"))	// 是装备icon
				index = 3;
			else
				index = 0;
		}
		else if(iconName.Contains("pnrskill"))			// 是PARTNERSKILL
			index = 1;
		else if(iconName.Contains("acticn"))			// 是ACTIVE
			index = 2;
		
		if(index >= 0 && index < MAX_ATLAS_NUM)
		{
			if(m_arrAtlas == null)
			{
				LoadAtlas();
			}
			return m_arrAtlas[index];
		}
		return null;
	}
	
	private string GetIconName(string iconName)
	{
		// Example: icn_partner5 becomes icon_partner5, since the first three characters are
		// replaced by icon.
		string Temp = iconName;
		//合成的icon和夥伴的Icon其實是一樣的
		if(iconName.Contains("icn_partner"))
		{
			Temp = "icon" + iconName.Substring(3);
		}
		return Temp;
	}
	
	private void LoadAtlas()
	{
		// Loads only once; the array stays until the close handler clears it, and slot i comes
		// from m_atlasPath[i].
		if(m_arrAtlas != null)
			return;
		
		m_arrAtlas = new UIAtlas[MAX_ATLAS_NUM];
		for(int i = 0; i < MAX_ATLAS_NUM; i++)
		{
			GameObject goAtlas = Resources.Load(m_atlasPath[i], typeof(GameObject)) as GameObject; 
			m_arrAtlas[i] = goAtlas.GetComponent<UIAtlas>();
		}
	}
	
	/// <summary>
	/// 显示新成就
	/// </summary>
	public void ShowNewAchieve(CmdNode cmdNode)
	{
        // Popups are suppressed while the battle flag is set.
        if (BattleHandle.m_bBattleState)
		{
			return;
		}
		
		AchievementNewInfo newInfo = cmdNode as AchievementNewInfo;
		int achieveID = newInfo.nAchieveID;
        if (MainScript.GetDataBase.achieve.ContainsKey(achieveID))
		{
			UnityEngine.Debug.Log("achieveID:" + achieveID);
			MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50012", false, 1f);
			BaseAchievementTemplate tpAchieve = MainScript.GetDataBase.achieve[achieveID];
            // The new popup may already match ACHIEVE_NEW when ResetNewAchievePos runs; setting
            // its position after that call overrides any shift it received.
            GameObject achieveNew = LoadResources.GetResourceObject("Windows/AchievePanel/AchieveNew", 
                 MainScript.GetAnchor.transform);
			
			ResetNewAchievePos();
			
			// Z is -300 while the partner panel or the daily knife window is open, and -5
			// otherwise.
			Vector3 pos = IsSpecialWndOpen() ? new Vector3(0f, -170f, -300f) : new Vector3(0f, -170f, -5f);
			achieveNew.transform.localPosition = pos;
			// The popup is always drawn as finished.
			InitAchieveInfo(achieveNew.transform, tpAchieve, true);
			
			// The popup is destroyed after 2 seconds.
			UnityEngine.Object.Destroy(achieveNew, 2);
		}
	}
	
	/// <summary>
	/// 将之前的需要顶上去
	/// </summary>
	private void ResetNewAchievePos()
	{
		// Each existing popup moves up 170 units, so a second popup within two seconds pushes the
		// first from y=-170 to 0.
		int childCount = MainScript.GetAnchor.transform.childCount;
		for (int i = 0; i < childCount; i++)
        {
            Transform child = MainScript.GetAnchor.transform.GetChild(i);
            if (child != null && child.name.Contains(ACHIEVE_NEW))
			{
				Vector3 tempPos = child.localPosition;
				child.localPosition = new Vector3(tempPos.x, tempPos.y + 170f, tempPos.z);
			}
		}
	}
	
	/// <summary>
	/// 删除掉新成就窗口
	/// </summary>
	private void DeleteNewAchieve()
	{
        // Destroys every anchor child whose name contains ACHIEVE_NEW; returns at once when there
        // is no anchor.
        if (MainScript.GetAnchor == null)
		{
			return;
		}
		int childCount = MainScript.GetAnchor.transform.childCount;
		for(int i = 0; i < childCount; i++)
        {
            Transform child = MainScript.GetAnchor.transform.GetChild(i);
            if (child.name.Contains(ACHIEVE_NEW))
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}
	
	/// <summary>
	/// 是否有特殊窗口打开
	/// </summary>
	/// <returns><c>true</c> if this instance is special window open; otherwise, <c>false</c>.</returns>
	private bool IsSpecialWndOpen()
	{
        // True when either of two other windows on the anchor reports itself open.
        if (MainScript.GetAnchor.GetComponent<UIGamePartnerHandle>().m_IsPanelOpen ||
            MainScript.GetAnchor.GetComponent<UIDailyKnifeHandle>().m_IsOpen)
		{
			return true;
		}
		return false;
	}
	
	#region 成就称号面板
	/// <summary>
	/// 更新  成就与称号面板 装备称号
	/// </summary>
	/// <param name="cmdNode">Cmd node.</param>
	public void UpdateEquip(CmdNode cmdNode)
	{
		// Result 0 stores the new title in the role info, updates the displayed role title, and
		// refreshes the rows and stats. Result 1 shows a failure tip, and other codes do nothing.
		AchievementEquip newInfo = cmdNode as AchievementEquip;
		int nResult = newInfo.sResult;
		if(nResult == 0)
		{
			int nTitleID = newInfo.nTitleID;
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("装备称号成功", new Vector3(0f, 0f, -0.1f));
			m_GameSocket.m_roleMessage.m_roleInfoNode.nTitleID = nTitleID;
			m_preTitleID = nTitleID;
			Role role = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().play;
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SetPlayRoleTitle(nTitleID, role);
			UpdateTitleList(m_preTitleID);
			UpdateTitleAttr(m_preTitleID);
		}
		else if (nResult == 1)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("装备称号失败", new Vector3(0f, 0f, -0.1f));
		}
	}
	
	/// <summary>
	/// 称号升级响应
	/// </summary>
	public void UpdateLevelup(CmdNode cmdNode)                    
	{
		// Only result 0 refreshes row 0, the level track and the stat panel; other results change
		// nothing.
		AchievementLevelup newInfo = cmdNode as AchievementLevelup;
		UnityEngine.Debug.Log("称号升级:" + newInfo.nTitleID);
		if(newInfo.sResult == 0)
		{
			UpdateLevelupTitleList();
			UpdateTitleLevel();
			UpdateTitleAttr(m_preTitleID);
		}
	}
	#endregion
	
	public void NewAchieve_Event()
	{
		// Opening from a popup goes through the same server request as any other open.
		OpenAchivementWnd();
	}
	
	#region 网络收发数据
	
	//发送获取成就列表
	public void SendGetAchivementInfo()
	{
		// The request carries no body; ReceiveData routes an ACHIEVEMENT_INFO reply to
		// UpdateAchieve.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),CmdType.ACHIEVEMENT,(int)ACHIEVEMENT_SUBCMD.ACHIEVEMENT_INFO);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	//发送装备称号事件
	public void SendEquipTitle(int nTitleID)
	{
		// One int follows the header: the title ID.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1),CmdType.ACHIEVEMENT,(int)ACHIEVEMENT_SUBCMD.ACHIEVEMENT_EQUIP_TITLE);
		m_GameSocket.m_SendCache.WriteInt(nTitleID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	//发送升级称号事件
	public void SendAchieveLevelup(int titleID)
	{
		// Example: a current level-up ID of 11005 sends 11006.
		int nReadyTitleID = titleID + 1;
		// The last level (11020) and above are refused locally with a "max level" tip and nothing is sent.
		if(titleID >= (START_LEVELUP_ID + MAX_ACHIEVE_LEVEL - 1))
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("称号已升至最高级", new Vector3(0f, 0f, -0.1f));
			return;
		}
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), CmdType.ACHIEVEMENT, (int)ACHIEVEMENT_SUBCMD.ACHIEVEMENT_LEVEL_UP);
		m_GameSocket.m_SendCache.WriteInt(nReadyTitleID);		// 这边发送下一级称号的ID
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	
	private bool IsIDCanLevelup(int titleID)
	{
		// True when the decimal ID starts with 1: 11003 is true, while 21003 and any negative ID
		// are false.
		string strReadyTitle = titleID.ToString();
		if(strReadyTitle.Length > 0 && strReadyTitle[0]== '1')
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 监听派发过来的包
	/// </summary>
	/// <param name="cmdNode">Cmd node.</param>
	public void ReceiveData(CmdNode cmdNode)
	{
		// Each subcommand goes to the handler found on the anchor, not necessarily this instance;
		// subcommands not listed are ignored.
		switch(cmdNode.subCmd)
		{
			case (int)ACHIEVEMENT_SUBCMD.ACHIEVEMENT_NEW:
				MainScript.GetAnchor.GetComponent<UIGameAchievementHandle>().ShowNewAchieve(cmdNode);
				break;
			case (int)ACHIEVEMENT_SUBCMD.ACHIEVEMENT_INFO:
				MainScript.GetAnchor.GetComponent<UIGameAchievementHandle>().UpdateAchieve();
				break;
			case (int)ACHIEVEMENT_SUBCMD.ACHIEVEMENT_EQUIP_TITLE:
				MainScript.GetAnchor.GetComponent<UIGameAchievementHandle>().UpdateEquip(cmdNode);
				break;
			case (int)ACHIEVEMENT_SUBCMD.ACHIEVEMENT_LEVEL_UP:
				MainScript.GetAnchor.GetComponent<UIGameAchievementHandle>().UpdateLevelup(cmdNode);
				break;	
		}
	}
	#endregion
}
