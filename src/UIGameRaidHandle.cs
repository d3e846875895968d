/*
 * Drives the raid screens and the team flow around them. Player clicks build requests in the
 * shared GameSocket send cache. The server's replies come back through ReceiveData for team
 * commands and ReceiveSceneData for in-raid commands, and those handlers update NGUI panels loaded
 * from Resources. The field m_raidId is the current template id that most methods read and
 * rewrite: an even id is the normal variant and the next odd id is the hard one, and isHard is
 * kept in step with that parity. Countdowns and waits are coroutines that start a fresh copy of
 * themselves each tick, several of them by name so that StopCoroutine with the same string can end
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;
using UnityEngine;

public class UIGameRaidHandle : MonoBehaviour
{
	private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameRaidHandle));

	private GameSocket m_GameSocket;

	private DataBase m_DataBase;

	/// <summary>
	/// Current raid template id used by every request and database lookup. It holds 24 until
	/// SetRaidId runs one second after Start. ClickNormalButton, ClickHardButton and SelectRaid
	/// then move it between the even (normal) and odd (hard) id of a pair.
	/// </summary>
	public int m_raidId = 24;

	/// <summary>
	/// Seconds left in TeamEnterCountDown. It counts down to 0, and StopTeamEnter puts it back to 5
	/// for the next start.
	/// </summary>
	public int m_enterCountDown = 5;

	/// <summary>
	/// Remaining boss time, taken from the server and ticked locally by SetBossLastTime. It is
	/// reset to 9999 when the window opens, which is large enough that BattleFail_Event's "time
	/// almost over" branch (at most 1) cannot fire before a real boss update arrives.
	/// </summary>
	public int m_bossLastTime = 9999;

	public GameObject m_raidWindow;

	public GameObject m_joinChooseWindow;

	public GameObject m_resurgenceWindow;

	public GameObject m_accountWindow;

	public GameObject mainPanel;

	public GameObject m_BossHeadWindow;

	public GameObject m_BossTimeEndWindow;

	public GameObject Main;

	public GameObject Hard;

	public GameObject Normal;

	public GameObject MapTexture;

	public GameObject Invite;

	public GameObject Team;

	public GameObject BOSSHead;

	public GameObject BOSSLevel;

	public GameObject BOSSName;

	public GameObject LastTimeValue;

	public GameObject Current_BloodValue0;

	public GameObject Current_BloodValue1;

	public GameObject Current_BloodValue2;

	public GameObject Current_BloodValue3;

	public int m_raidIndex;

	/// <summary>
	/// Static scene id that SetTeamPanel copies into m_raidId when team data arrives; no method in
	/// this class assigns it.
	/// </summary>
	public static int m_sceneId;

	public bool isHard;

	public bool isLeader;

	/// <summary>
	/// First-in, first-out queue of pending GetInviteNode invitations: GetInvite_Event appends and
	/// ClickInviteObj shows and removes the head. It stays null until the first invitation arrives,
	/// so ClickInviteObj needs GetInvite_Event to have run before it reads Count.
	/// </summary>
	private ArrayList m_inviteList;

	/// <summary>
	/// The invitation currently shown in the join panel. JoinEvent sends its team id, so
	/// ClickInviteObj must have set it before the player answers.
	/// </summary>
	private GetInviteNode m_currentInviteNode;

	private GameObject inviteObj;

	/// <summary>
	/// Seconds of recruit cooldown. Recruit_Event sets it to 15, RaidSetTime counts it down, and
	/// FriendListResponse reads it to decide whether the release button starts enabled.
	/// </summary>
	private int m_chatColdDown;

	/// <summary>
	/// Seconds of post-revive protection counted down by SetProtectTime; the player role stays
	/// flagged dead for that whole time.
	/// </summary>
	private int m_protectTime;

	/// <summary>
	/// Seconds left on the settlement panel. ReceiveSceneData starts it at 45, ShowCardMessage cuts
	/// it to 6 once every expected card is revealed, and reaching 0 closes the panel.
	/// </summary>
	public int m_rewardTime;

	/// <summary>
	/// Reward cards revealed so far, compared against m_rewardAllCount (set per grade in
	/// Account_Event); CloseAccount_Event resets both counters to 0.
	/// </summary>
	private int m_rewardCount;

	private int m_rewardAllCount;

	/// <summary>
	/// Set while an open request is pending or the window is open, so OpenRaidWindowRequest is not
	/// repeated; InitPara clears it.
	/// </summary>
	public bool isApplyOpen;

	/// <summary>
	/// True once the open reply has been handled or a team was formed. SetTeamPanel needs it, or
	/// isCreateTeam, before it fills the team view instead of opening the window and retrying.
	/// </summary>
	private bool isApplyResponse;

	private bool isCreateTeam;

	private GameObject m_chatItem;

	private GameObject mine;

	[HideInInspector]
	public bool onSecretPartnerTask;

	/// <summary>
	/// Makes OpenRaidWindowResponse open on the hard tab even when the chosen id is a normal (even)
	/// one.
	/// </summary>
	public bool isToHard;

	/// <summary>
	/// When set, declining revival or receiving the revive reply writes m_firstChargePopup, and the
	/// flag is then cleared so this happens only once per failure.
	/// </summary>
	public bool isFailRaid;

	private const int secretPartner_raidId = 28;

	/// <summary>
	/// Caches the socket, database and player object from the shared anchor, and loads the chat
	/// line prefab that showRaidChat instantiates. The level-based raid id is picked through Invoke
	/// one second later, so for that first second m_raidId keeps its default of 24.
	/// </summary>
	private void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase = MainScript.GetDataBase;
		mine = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
		Invoke("SetRaidId", 1f);
		m_chatItem = Resources.Load("Windows/Raid/Chatprefab") as GameObject;
	}

	private void SetRaidId()
	{
		m_raidId = GetRaidWithLevel();
	}

	/// <summary>
	/// Looks up the panel's sections by path. Every method that touches Main, Hard, Normal, Team or
	/// Invite needs this to have run after m_raidWindow was created; a missing path makes the
	/// .gameObject access throw.
	/// </summary>
	public void GetAllChild()
	{
		Main = m_raidWindow.transform.FindChild("Main").gameObject;
		Hard = m_raidWindow.transform.FindChild("Hard").gameObject;
		Normal = m_raidWindow.transform.FindChild("Normal").gameObject;
		MapTexture = m_raidWindow.transform.FindChild("Main/MapTexture").gameObject;
		Invite = m_raidWindow.transform.FindChild("Invite").gameObject;
		Team = m_raidWindow.transform.FindChild("Team").gameObject;
	}

	/// <summary>
	/// Asks the scene handler for the player's current scene id and treats 24 to 33 and 40 to 45 as
	/// raid maps: scene 30 gives true, while 34 or 46 give false.
	/// </summary>
	public bool IsRiadMap()
	{
		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int num = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(roleInfoNode);
		if ((num >= 24 && num <= 33) || (num >= 40 && num <= 45))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Picks the raid for the player's level in five-level bands, each band stepping to the next
	/// even (normal) id: level 47 falls in 45–49 and gives 28, level 62 gives 40, and anything from
	/// 70 through 120 gives 44. Levels under 35 or above 120 match no band and keep the default 24.
	/// </summary>
	public int GetRaidWithLevel()
	{
		int result = 24;
		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int sLevel = roleInfoNode.sLevel;
		if (sLevel >= 35 && sLevel < 40)
		{
			result = 24;
		}
		else if (sLevel >= 40 && sLevel < 45)
		{
			result = 26;
		}
		else if (sLevel >= 45 && sLevel < 50)
		{
			result = 28;
		}
		else if (sLevel >= 50 && sLevel < 55)
		{
			result = 30;
		}
		else if (sLevel >= 55 && sLevel < 60)
		{
			result = 32;
		}
		else if (sLevel >= 60 && sLevel < 65)
		{
			result = 40;
		}
		else if (sLevel >= 65 && sLevel < 70)
		{
			result = 42;
		}
		else if (sLevel >= 70 && sLevel <= 120)
		{
			result = 44;
		}
		return result;
	}

	/// <summary>
	/// Opens the raid window and asks the server for its data; the reply comes back as scene
	/// sub-command 3 and is handled by OpenRaidWindowResponse. The window object is created only
	/// when m_raidWindow is null. While isApplyOpen is set, a second call only clears the
	/// secret-partner flag and returns, so a pending open is not sent twice.
	/// </summary>
	public void OpenRaidWindowRequest()
	{
		MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
		UnityEngine.Debug.LogWarning("打开副本界面请求");
		if (isApplyOpen)
		{
			this.onSecretPartnerTask = false;
			return;
		}
		isApplyResponse = false;
		isApplyOpen = true;
		// The tab state starts on normal; OpenRaidWindowResponse sets the real difficulty from the
		// chosen id.
		isHard = false;
		mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
		if (m_raidWindow == null)
		{
			m_raidWindow = LoadResources.GetResourceObject("Windows/Raid/RaidPanel", MainScript.GetAnchor.transform);
			m_raidWindow.transform.localPosition = new Vector3(0f, 0f, -13f);
			MainScript.SetCurOpenUI(m_raidWindow);
		}
		GetAllChild();
		// CreateRaidList appends rows under CheckButton_Raid without removing existing ones, and
		// GetAllChild must run first because the response handler uses the section fields.
		CreateRaidList();
		OpenRiadEvent_Request();
	}

	/// <summary>
	/// Sends a request with an empty body. BeginWrite, EndWrite and Send must run in that order for
	/// the cached packet to go out.
	/// </summary>
	public void OpenRiadEvent_Request()
	{
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 29, 3);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	/// <summary>
	/// Handles the server's reply to the open request. If the window was closed in the meantime, it
	/// only clears the secret-partner flag. Otherwise it sets isHard from the id's parity before
	/// calling SelectRaid, because SelectRaid rounds the id down to its even row and adds one back
	/// only when isHard is set. For 27 that means isHard true, row Raid26 checked, and m_raidId
	/// back at 27.
	/// </summary>
	public void OpenRaidWindowResponse()
	{
		if (m_raidWindow == null)
		{
			this.onSecretPartnerTask = false;
			return;
		}
		UnityEngine.Debug.Log("打开界面返回");
		UnityEngine.Debug.Log("打开副本界面  副本模板id为  ： " + m_raidId);
		if (this.onSecretPartnerTask)
		{
			m_raidId = 28;
			this.onSecretPartnerTask = false;
		}
		if (m_raidId % 2 == 0)
		{
			isHard = false;
		}
		else
		{
			isHard = true;
		}
		SelectRaid(m_raidId);
		// An even id opens the normal tab unless isToHard asks for hard, in which case
		// ClickHardButton raises it to the odd hard variant; an odd id always opens the hard tab.
		// The tab click refreshes rewards and counts again for the final id.
		if (m_raidId % 2 == 0)
		{
			if (isToHard)
			{
				ClickHardButton();
			}
			else
			{
				ClickNormalButton();
			}
		}
		else
		{
			ClickHardButton();
		}
		m_bossLastTime = 9999;
		UnityEngine.Debug.LogWarning("打开界面是否返回  ： " + isApplyResponse);
		isApplyResponse = true;
		UnityEngine.Debug.LogWarning("打开界面是否返回  ： " + isApplyResponse);
		// Drops chat messages kept from earlier so that showRaidChat starts empty for this window.
		PromptMessage.m_raidChatList.Clear();
	}

	/// <summary>
	/// Builds one checkbox row per even template id in the database, so each normal/hard pair gets
	/// a single row. Each row is named "Raid" plus the even id, the name SelectRaid later looks up.
	/// Rows follow the dictionary's key order and stack downward 100 units apart from y 237 (237,
	/// 137, 37 and so on). All rows share radioButtonRoot, so only one stays checked.
	/// </summary>
	private void CreateRaidList()
	{
		int num = 0;
		int sLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
		GameObject gameObject = m_raidWindow.transform.FindChild("Main/CheckButton_Raid").gameObject;
		foreach (int key in m_DataBase.instance.Keys)
		{
			if (key % 2 == 0)
			{
				int num2 = key;
				string sName = m_DataBase.instance[key].m_sName;
				int nLv = m_DataBase.instance[key].m_nLv;
				string text = string.Empty;
				GameObject resourceObject = LoadResources.GetResourceObject("Windows/Raid/Raid", MainScript.GetAnchor.transform);
				resourceObject.transform.parent = gameObject.transform;
				resourceObject.transform.localPosition = new Vector3(0f, 237 - num * 100, -1f);
				resourceObject.transform.name = "Raid" + key;
				resourceObject.GetComponent<UICheckbox>().startsChecked = false;
				// Rows above the player's level get grey text and sprites, but their collider and
				// checkbox stay enabled in both branches, so they remain clickable.
				if (sLevel >= nLv)
				{
					text = "[e0be61]";
					resourceObject.GetComponent<BoxCollider>().enabled = true;
					resourceObject.GetComponent<UICheckbox>().enabled = true;
					resourceObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnl_02";
					resourceObject.transform.FindChild("Checkmark").GetComponent<UISprite>().spriteName = "btnl_01";
				}
				else
				{
					text = "[969696]";
					resourceObject.GetComponent<BoxCollider>().enabled = true;
					resourceObject.GetComponent<UICheckbox>().enabled = true;
					resourceObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnl_03";
					resourceObject.transform.FindChild("Checkmark").GetComponent<UISprite>().spriteName = "btnl_03";
				}
				// The bracketed hex prefix is an NGUI colour tag applied to both labels, golden
				// for reachable rows and grey otherwise.
				resourceObject.transform.FindChild("Name").GetComponent<UILabel>().text = text + sName;
				resourceObject.transform.FindChild("Level").GetComponent<UILabel>().text = text + "Lv." + nLv;
				// index carries the even template id so that the row's click handler can pass it
				// back to SelectRaid.
				resourceObject.GetComponent<UIGameButtonMessage>().index = key;
				resourceObject.GetComponent<UICheckbox>().radioButtonRoot = gameObject.transform;
				num++;
			}
		}
	}

	/// <summary>
	/// Fills the four fixed icons on the main view from the first four reward ids, then rebuilds
	/// the team view's ItemList with one icon per reward. Those icons are spaced 100 units apart
	/// from x -200 (-200, -100, 0 and so on). Because the fixed slots read list[0] to list[3], the
	/// raid's reward string must yield at least four ids or the index throws. Sprite names are
	/// "icon_" plus the item id, and each icon's index keeps the id for the item-click handler.
	/// </summary>
	public void InitRewardList()
	{
		GameObject gameObject = Team.transform.FindChild("ItemList").gameObject;
		// Old icons are removed first. Destroy takes effect at the end of the frame, so childCount
		// stays unchanged while ClearRewardList loops.
		ClearRewardList(gameObject);
		List<int> list = caculateItemList();
		for (int i = 1; i <= 4; i++)
		{
			Main.transform.FindChild("Item" + i).GetComponent<UISprite>().spriteName = "icon_" + list[i - 1];
			Main.transform.FindChild("Item" + i).GetComponent<UIGameButtonMessage>().index = list[i - 1];
		}
		UnityEngine.Debug.LogWarning("设置奖励列表，列表长度为  ： " + list.Count);
		for (int i = 0; i < list.Count; i++)
		{
			GameObject resourceObject = LoadResources.GetResourceObject("Windows/Raid/ItemPrefab", MainScript.GetAnchor.transform);
			resourceObject.transform.name = "ItemPrefab" + i;
			resourceObject.transform.parent = gameObject.transform;
			resourceObject.GetComponent<UISprite>().spriteName = "icon_" + list[i];
			resourceObject.GetComponent<UISprite>().MakePixelPerfect();
			resourceObject.transform.localPosition = new Vector3(-200 + i * 100, 0f, -1f);
			resourceObject.GetComponent<UIGameButtonMessage>().index = list[i];
		}
	}

	/// <summary>
	/// Destroys children named ItemPrefab0 to ItemPrefabN-1, where N is the current child count.
	/// Every child must follow that contiguous naming, because a gap makes FindChild return null
	/// and the .gameObject access throw.
	/// </summary>
	public void ClearRewardList(GameObject parent)
	{
		if (parent.transform.childCount != 0)
		{
			for (int i = 0; i < parent.transform.childCount; i++)
			{
				GameObject gameObject = parent.transform.FindChild("ItemPrefab" + i).gameObject;
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Turns the current raid's m_sPropss string into item ids. It removes square brackets and
	/// braces, splits on the full-width comma '，' (not ','), parses each piece as an int, and keeps
	/// only values above 1000. For a cleaned string "1500，2，2001" the result is 1500 and 2001, and
	/// 2 is dropped. A piece that is not a number, including an empty one, makes int.Parse throw.
	/// </summary>
	public List<int> caculateItemList()
	{
		string text = m_DataBase.instance[m_raidId].m_sPropss;
		text = text.Replace("[", string.Empty);
		text = text.Replace("]", string.Empty);
		text = text.Replace("{", string.Empty);
		text = text.Replace("}", string.Empty);
		string[] array = text.Split('，');
		List<int> list = new List<int>();
		for (int i = 0; i < array.Length; i++)
		{
			int num = int.Parse(array[i]);
			if (num > 1000)
			{
				list.Add(num);
			}
		}
		return list;
	}

	/// <summary>
	/// Builds the tip text for an item id from the item table and shows it through the prompt
	/// handler, with level, effect and source lines. A sale price of 0 gets a red not-for-sale line
	/// instead of the price. The id must exist in m_DataBase.item.
	/// </summary>
	private void RaidItemClick(int id)
	{
		UnityEngine.Debug.Log("当前点击物品的id为  " + id);
		string strName = m_DataBase.item[id].m_strName;
		string strIcon = m_DataBase.item[id].m_strIcon;
		int nSalep = m_DataBase.item[id].m_nSalep;
		string text = string.Empty;
		if (nSalep == 0)
		{
			text = "[ff3232]不可出售";
		}
		else
		{
			text = "[-]出售价格：[ffe600]" + nSalep;
		}
		string tipsMsg = "[-]使用等级：[ffe600]" + m_DataBase.item[id].m_nUseLv + "\n[-]道具效果：[-]" + m_DataBase.item[id].m_strTips1 + "\n[-]道具获得：[-]" + m_DataBase.item[id].m_strTips2 + "\n" + text;
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(strName, strIcon, tipsMsg);
	}

	/// <summary>
	/// Resets the team and open flags and derives m_raidId again from the level. After
	/// CloseRaidPanel calls this, the next OpenRaidWindowRequest is accepted and starts from the
	/// level-based raid.
	/// </summary>
	public void InitPara()
	{
		isLeader = false;
		isApplyOpen = false;
		isCreateTeam = false;
		isApplyResponse = false;
		m_raidId = GetRaidWithLevel();
	}

	/// <summary>
	/// Destroys the window and clears the reference so that later handlers that test m_raidWindow
	/// skip their UI work. It then unloads unused assets, forces a collection and plays the close
	/// sound.
	/// </summary>
	public void CloseRaidPanel()
	{
		if (m_raidWindow != null)
		{
			UnityEngine.Object.Destroy(m_raidWindow);
			m_raidWindow = null;
		}
		InitPara();
		Resources.UnloadUnusedAssets();
		GC.Collect();
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1f);
	}

	/// <summary>
	/// Shows the normal tab by moving panels rather than deactivating them: the hidden one sits
	/// 2000 units up, so lookups under it still work. An odd id drops to its even partner (27
	/// becomes 26) and an even id stays, then rewards and remaining counts are refreshed for that
	/// id.
	/// </summary>
	public void ClickNormalButton()
	{
		Normal.transform.localPosition = new Vector3(0f, 0f, 0f);
		Hard.transform.localPosition = new Vector3(0f, 2000f, 0f);
		Main.transform.FindChild("CheckButton_Difficulty/Normal").GetComponent<UICheckbox>().isChecked = true;
		isHard = false;
		if (m_raidId % 2 != 0)
		{
			m_raidId--;
		}
		UnityEngine.Debug.Log("点击普通   当前副本的模板id为  ： " + m_raidId);
		InitRewardList();
		SetRiadCount();
	}

	/// <summary>
	/// Mirror of ClickNormalButton: an even id rises to its odd partner (26 becomes 27). Both tab
	/// methods keep isHard in agreement with the id's parity, which SelectRaid and SetRiadCount
	/// rely on.
	/// </summary>
	public void ClickHardButton()
	{
		Hard.transform.localPosition = new Vector3(0f, 0f, 0f);
		Normal.transform.localPosition = new Vector3(0f, 2000f, 0f);
		Main.transform.FindChild("CheckButton_Difficulty/Hard").GetComponent<UICheckbox>().isChecked = true;
		isHard = true;
		if (m_raidId % 2 == 0)
		{
			m_raidId++;
		}
		UnityEngine.Debug.Log("点击困难   当前副本的模板id为  ： " + m_raidId);
		InitRewardList();
		SetRiadCount();
	}

	/// <summary>
	/// Selects a raid row and loads its data. The id is rounded down to even because rows exist
	/// only for even ids, then raised back to odd if the hard tab is active: with isHard true, 28
	/// and 29 both check row Raid28 and leave m_raidId at 29. For rows past id 40 the list is
	/// scrolled by (template count / 2 − 6) × 90 units, so 18 templates give 3 × 90 = 270.
	/// </summary>
	public void SelectRaid(int id)
	{
		if (id % 2 != 0)
		{
			id--;
		}
		Main.transform.FindChild("CheckButton_Raid/Raid" + id).GetComponent<UICheckbox>().isChecked = true;
		if (id > 40)
		{
			int num = m_DataBase.instance.Count / 2 - 6;
			Main.transform.FindChild("CheckButton_Raid").GetComponent<UIDraggablePanel>().ResetPosition();
			Main.transform.FindChild("CheckButton_Raid").GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0f, num * 90));
		}
		if (isHard)
		{
			id++;
		}
		m_raidId = id;
		UnityEngine.Debug.Log("点击左侧按钮   副本的id为  ： " + m_raidId);
		// The minimap texture is loaded from Map/MimiMap plus the template's map name; a name with
		// no matching resource leaves the texture null.
		string sSmallmap = m_DataBase.instance[m_raidId].m_sSmallmap;
		UnityEngine.Debug.Log("小地图的名称为  ： " + sSmallmap);
		UITexture component = m_raidWindow.transform.Find("Main/MapTexture").GetComponent<UITexture>();
		component.material.mainTexture = Resources.Load("Map/MimiMap/" + sSmallmap, typeof(Texture2D)) as Texture2D;
		// Shifts the map texture by −0.1 on z on each call, and repeated selections add up.
		component.transform.localPosition += new Vector3(0f, 0f, -0.1f);
		Team.transform.FindChild("RaidName").GetComponent<UILabel>().text = m_DataBase.instance[m_raidId].m_sName;
		InitRewardList();
		SetRiadCount();
	}

	/// <summary>
	/// Looks for m_raidId in the server's raid list; a match counts the raid as open. The remaining
	/// count shown comes from the list's shared bHardCount or bNormalCount fields, not from the
	/// matched entry, and the start or create/join buttons are enabled. With no match the red
	/// locked label is shown and the buttons are disabled, so an empty list (bRaidLen 0) shows
	/// every raid as locked.
	/// </summary>
	public void SetRiadCount()
	{
		RaidListNode raidListNode = m_GameSocket.m_RaidMessage.m_RaidListNode;
		bool flag = false;
		UnityEngine.Debug.Log("设置副本次数  ，列表长度为  ： " + raidListNode.bRaidLen);
		for (int i = 0; i < raidListNode.bRaidLen; i++)
		{
			if (m_raidId == raidListNode.raidList[i].nRiadId)
			{
				if (isHard)
				{
					Hard.transform.FindChild("residue_value").GetComponent<UILabel>().text = raidListNode.bHardCount.ToString();
					Team.transform.FindChild("residue_value").GetComponent<UILabel>().text = raidListNode.bHardCount.ToString();
					UnityEngine.Debug.LogWarning("副本id为  ： " + m_raidId + "  剩余次数为  ： " + raidListNode.bHardCount);
					SetHardButtonState(true);
				}
				else
				{
					Normal.transform.FindChild("residue_value").GetComponent<UILabel>().text = raidListNode.bNormalCount.ToString();
					UnityEngine.Debug.LogWarning("副本id为  ： " + m_raidId + "  剩余次数为  ： " + raidListNode.bNormalCount);
					SetNormalButtonState(true);
				}
				flag = true;
			}
		}
		if (!flag)
		{
			if (isHard)
			{
				Hard.transform.FindChild("residue_value").GetComponent<UILabel>().text = "[ff3232]尚未解锁";
				Team.transform.FindChild("residue_value").GetComponent<UILabel>().text = "[ff3232]尚未解锁";
				SetHardButtonState(false);
			}
			else
			{
				Normal.transform.FindChild("residue_value").GetComponent<UILabel>().text = "[ff3232]尚未解锁";
				SetNormalButtonState(false);
			}
		}
	}

	/// <summary>
	/// Enables or greys both hard-mode buttons together. True turns the colliders on, sets the
	/// active sprite and plain labels, and colours the requirement text green. False disables the
	/// colliders, so clicks are ignored.
	/// </summary>
	public void SetHardButtonState(bool state)
	{
		GameObject gameObject = Hard.transform.FindChild("CreateButton").gameObject;
		GameObject gameObject2 = Hard.transform.FindChild("JoinButton").gameObject;
		if (state)
		{
			gameObject.GetComponent<BoxCollider>().enabled = true;
			gameObject.GetComponentInChildren<UISprite>().spriteName = "btn_01";
			gameObject.GetComponentInChildren<UILabel>().text = "[-]创建队伍";
			gameObject2.GetComponent<BoxCollider>().enabled = true;
			gameObject2.GetComponentInChildren<UISprite>().spriteName = "btn_01";
			gameObject2.GetComponentInChildren<UILabel>().text = "[-]快速加入";
			Hard.transform.FindChild("needCondition_value").GetComponent<UILabel>().text = "[32b432]通关普通难度";
		}
		else
		{
			gameObject.GetComponent<BoxCollider>().enabled = false;
			gameObject.GetComponentInChildren<UISprite>().spriteName = "btn_02";
			gameObject.GetComponentInChildren<UILabel>().text = "[969696]创建队伍";
			gameObject2.GetComponent<BoxCollider>().enabled = false;
			gameObject2.GetComponentInChildren<UISprite>().spriteName = "btn_02";
			gameObject2.GetComponentInChildren<UILabel>().text = "[969696]快速加入";
			Hard.transform.FindChild("needCondition_value").GetComponent<UILabel>().text = "[-]通关普通难度";
		}
	}

	/// <summary>
	/// Same switch for the single normal-mode start button.
	/// </summary>
	public void SetNormalButtonState(bool state)
	{
		GameObject gameObject = Normal.transform.FindChild("StartButton").gameObject;
		if (state)
		{
			gameObject.GetComponent<BoxCollider>().enabled = true;
			gameObject.GetComponentInChildren<UISprite>().spriteName = "btn_01";
			gameObject.GetComponentInChildren<UILabel>().text = "[-]进入副本";
		}
		else
		{
			gameObject.GetComponent<BoxCollider>().enabled = false;
			gameObject.GetComponentInChildren<UISprite>().spriteName = "btn_02";
			gameObject.GetComponentInChildren<UILabel>().text = "[969696]进入副本";
		}
	}

	/// <summary>
	/// Handles the unlock notice by casting the node and logging the raid id; it changes no UI.
	/// </summary>
	public void RiadOpen_Event(CmdNode cmdNode)
	{
		UnityEngine.Debug.Log("副本解锁事件！！");
		RaidOpenNode raidOpenNode = cmdNode as RaidOpenNode;
		int nRiadId = raidOpenNode.nRiadId;
		UnityEngine.Debug.LogWarning("副本id为 ： " + nRiadId);
	}

	/// <summary>
	/// Checks the player's level against the current template's required level before a solo entry.
	/// Level 40 against a 45 requirement shows a floating tip and sends nothing; otherwise the
	/// enter request goes out.
	/// </summary>
	public void EnterRaid_Event()
	{
		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int sLevel = roleInfoNode.sLevel;
		int nLv = m_DataBase.instance[m_raidId].m_nLv;
		if (sLevel < nLv)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("等级不足无法进入副本", new Vector3(0f, 0f, -1f));
		}
		else
		{
			RaidEnterRequest();
		}
	}

	/// <summary>
	/// Team entry sends the enter request directly, without the level check.
	/// </summary>
	public void TeamEnter_Event()
	{
		RaidEnterRequest();
	}

	/// <summary>
	/// Sends the current template id as a short, so the id must fit in 16 bits.
	/// </summary>
	public void RaidEnterRequest()
	{
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 29, 1);
		UnityEngine.Debug.LogWarning("副本id为  ： " + (short)m_raidId);
		m_GameSocket.m_SendCache.WriteShort((short)m_raidId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	/// <summary>
	/// Team start countdown. Each pass waits one second, decrements and starts a new copy of itself
	/// by name, so StopTeamEnter's StopCoroutine with the same string can cancel it. Starting at 5
	/// it ticks 5, 4, 3, 2, 1, and the pass that sees 0 sends the enter request about five seconds
	/// after the start.
	/// </summary>
	public IEnumerator TeamEnterCountDown()
	{
		if (m_enterCountDown > 0)
		{
			UnityEngine.Debug.LogWarning("多人副本开启倒计时 ： " + m_enterCountDown);
			yield return new WaitForSeconds(1f);
			m_enterCountDown--;
			StartCoroutine("TeamEnterCountDown");
		}
		else
		{
			m_enterCountDown = 0;
			RaidEnterRequest();
		}
	}

	/// <summary>
	/// Stops the named countdown and restores 5, so the next start counts the full five seconds.
	/// </summary>
	public void StopTeamEnter()
	{
		StopCoroutine("TeamEnterCountDown");
		m_enterCountDown = 5;
	}

	/// <summary>
	/// Builds the boss head panel once the main interface exists, checking again every 0.5 s in a
	/// new coroutine until it does. The raid's m_nBoss string has its square brackets stripped and
	/// must then parse as a single int monster id; an unknown raid or monster id only logs. The
	/// panel is created once under M_MiddleRight, and the field references gathered here are what
	/// UpdateBossPanel, SetBossLastTime and SoloBossPanel write to.
	/// </summary>
	public IEnumerator CreateBossPanel(int raidId)
	{
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow == null)
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(CreateBossPanel(raidId));
			yield break;
		}
		if (!m_DataBase.instance.ContainsKey(raidId))
		{
			UnityEngine.Debug.Log("副本id  不存在！");
		}
		else
		{
			if (m_BossHeadWindow == null)
			{
				m_BossHeadWindow = LoadResources.GetResourceObject("Windows/Raid/BossHeadPanel", MainScript.GetAnchor.transform);
				mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
				m_BossHeadWindow.transform.parent = mainPanel.transform.FindChild("M_MiddleRight");
				m_BossHeadWindow.transform.localPosition = new Vector3(-280f, 0f, -1f);
			}
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
			string text = m_DataBase.instance[raidId].m_nBoss;
			text = text.Replace("[", string.Empty);
			text = text.Replace("]", string.Empty);
			UnityEngine.Debug.Log("初始化boss信息   当前的副本id为  ： " + raidId + "  bossid为  ： " + text);
			int num = int.Parse(text);
			if (!m_DataBase.monster.ContainsKey(num))
			{
				UnityEngine.Debug.Log("boss id  不存在！");
			}
			else
			{
				BOSSHead = m_BossHeadWindow.transform.FindChild("BOSSHead").gameObject;
				BOSSLevel = m_BossHeadWindow.transform.FindChild("BOSSLevel").gameObject;
				BOSSName = m_BossHeadWindow.transform.FindChild("BOSSName").gameObject;
				LastTimeValue = m_BossHeadWindow.transform.FindChild("LastTimeValue").gameObject;
				Current_BloodValue0 = m_BossHeadWindow.transform.FindChild("Current_BloodValue0").gameObject;
				Current_BloodValue1 = m_BossHeadWindow.transform.FindChild("Current_BloodValue1").gameObject;
				Current_BloodValue2 = m_BossHeadWindow.transform.FindChild("Current_BloodValue2").gameObject;
				Current_BloodValue3 = m_BossHeadWindow.transform.FindChild("Current_BloodValue3").gameObject;
				BOSSHead.GetComponent<UISprite>().spriteName = m_DataBase.monster[num].m_strHead;
				BOSSHead.GetComponent<UISprite>().MakePixelPerfect();
				BOSSLevel.GetComponent<UILabel>().text = m_DataBase.monster[num].m_nLevel.ToString();
				BOSSName.GetComponent<UILabel>().text = m_DataBase.monster[num].m_strName;
			}
		}
	}

	/// <summary>
	/// Applies a boss update. It moves the panel to x -730, stores the remaining time and restarts
	/// the one-second timer by name, so only one ticking chain runs. A remaining time of 0 starts
	/// BossTimeEnd.
	/// </summary>
	public void UpdateBossPanel(CmdNode cmdNode)
	{
		UnityEngine.Debug.LogWarning("更新boss信息");
		if (m_BossHeadWindow != null)
		{
			m_BossHeadWindow.transform.localPosition = new Vector3(-730f, 0f, -1f);
		}
		RaidBossInfoNode raidBossInfoNode = cmdNode as RaidBossInfoNode;
		int nAllBlood = raidBossInfoNode.nAllBlood;
		int nNowBlood = raidBossInfoNode.nNowBlood;
		int nLastTime = raidBossInfoNode.nLastTime;
		UnityEngine.Debug.LogWarning("总血量 ： " + nAllBlood + "  当前血量 ： " + nNowBlood + "  剩余时间  ： " + nLastTime);
		m_bossLastTime = nLastTime;
		if (nLastTime == 0)
		{
			StartCoroutine(BossTimeEnd());
		}
		StopCoroutine("SetBossLastTime");
		StartCoroutine("SetBossLastTime");
		// The four bars each stand for a quarter of the total. Bar i is full when current blood
		// exceeds (i + 1) / 4 of the total; otherwise it gets what is left of its own quarter.
		// With total 1000 and current 600, bars 0 and 1 are full and bar 2 gets (600 − 500) / 250
		// = 0.4. The loop stops when the panel is gone.
		for (int i = 0; m_BossHeadWindow != null && i < 4; i++)
		{
			UIFilledSprite component = m_BossHeadWindow.transform.FindChild("Current_BloodValue" + i).GetComponent<UIFilledSprite>();
			if ((float)nNowBlood > 0.25f * (float)(i + 1) * (float)nAllBlood)
			{
				component.fillAmount = 1f;
			}
			else
			{
				component.fillAmount = ((float)nNowBlood - 0.25f * (float)i * (float)nAllBlood) / ((float)nAllBlood * 0.25f);
			}
		}
	}

	/// <summary>
	/// Decrements first, so the label shows one less than the server value straight away, then
	/// waits a second and starts itself again by name. At 0 or below it pins the value to 0 and
	/// ends the chain. The label is written only while the boss panel exists, but the count keeps
	/// running without it.
	/// </summary>
	public IEnumerator SetBossLastTime()
	{
		m_bossLastTime--;
		if (m_bossLastTime <= 0)
		{
			m_bossLastTime = 0;
		}
		else
		{
			if (m_BossHeadWindow != null)
			{
				LastTimeValue.GetComponent<UILabel>().text = m_bossLastTime.ToString();
			}
			yield return new WaitForSeconds(1f);
			StartCoroutine("SetBossLastTime");
		}
	}

	/// <summary>
	/// Polls every 0.2 s until the battle state clears. It then closes any revive window, creates
	/// the time-end panel once, and writes the boss name into it, parsed from m_nBoss the same way
	/// as in CreateBossPanel. That monster id must exist in m_DataBase.monster.
	/// </summary>
	public IEnumerator BossTimeEnd()
	{
		if (!BattleHandle.m_bBattleState)
		{
			UnityEngine.Debug.LogWarning("时间结束，展示黑幕，点击退出副本");
			CloseResurgenceWindow();
			if (m_BossTimeEndWindow == null)
			{
				m_BossTimeEndWindow = LoadResources.GetResourceObject("Windows/Raid/BossTimeEndPanel", MainScript.GetAnchor.transform);
				m_BossTimeEndWindow.transform.localPosition = new Vector3(0f, 0f, -10f);
			}
			string text = m_DataBase.instance[m_raidId].m_nBoss;
			text = text.Replace("[", string.Empty);
			text = text.Replace("]", string.Empty);
			int num = int.Parse(text);
			m_BossTimeEndWindow.transform.FindChild("Name").GetComponent<UILabel>().text = m_DataBase.monster[num].m_strName;
			yield break;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(BossTimeEnd());
	}

	/// <summary>
	/// Waits for the boss panel to exist, retrying every 0.2 s. It then moves the panel to x -730,
	/// hides the time value and replaces the time caption with the boss-appeared text.
	/// </summary>
	public IEnumerator SoloBossPanel()
	{
		UnityEngine.Debug.LogWarning("单人boss出现");
		if (m_BossHeadWindow != null)
		{
			m_BossHeadWindow.transform.localPosition = new Vector3(-730f, 0f, -1f);
			LastTimeValue.SetActive(false);
			m_BossHeadWindow.transform.FindChild("LastTimeDes").GetComponent<UILabel>().text = "BOSS已出现";
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(SoloBossPanel());
		}
	}

	/// <summary>
	/// Stops the named timer chain, destroys the panel and clears its reference. It then frees
	/// assets and moves the main interface icons back in, the reverse of CreateBossPanel's
	/// MoveOutIcon.
	/// </summary>
	public void DeleteBossPanel()
	{
		StopCoroutine("SetBossLastTime");
		if (m_BossHeadWindow != null)
		{
			UnityEngine.Object.Destroy(m_BossHeadWindow);
			m_BossHeadWindow = null;
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveInIcon();
	}

	/// <summary>
	/// Requests a new team for the current template id, sent as an int; the reply comes back as
	/// team sub-command 0 into CreateTeamResponse.
	/// </summary>
	public void CreateTeam_Event()
	{
		UnityEngine.Debug.Log("点击了创建队伍按钮");
		UnityEngine.Debug.Log("当前副本的模板id为 ： " + m_raidId);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 28, 0);
		m_GameSocket.m_SendCache.WriteInt(m_raidId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	/// <summary>
	/// Only result 1 acts, switching to the team view; results 0 and 2 to 4 are logged, and any
	/// other value is ignored.
	/// </summary>
	public void CreateTeamResponse(CmdNode cmdNode)
	{
		CreateTeamNode createTeamNode = cmdNode as CreateTeamNode;
		UnityEngine.Debug.Log("创建队伍返回  状态为  ： " + createTeamNode.bResult);
		switch (createTeamNode.bResult)
		{
		case 0:
			UnityEngine.Debug.Log("创建队伍失败(未知错误)");
			break;
		case 1:
			CreateTeamSucess();
			UnityEngine.Debug.Log("创建队伍成功");
			break;
		case 2:
			UnityEngine.Debug.Log("玩家已经在队伍中");
			break;
		case 3:
			UnityEngine.Debug.Log("副本id错误(尚未解锁))");
			break;
		case 4:
			UnityEngine.Debug.Log("该副本可挑战次数已用完");
			break;
		}
	}

	/// <summary>
	/// Switches the window to the team view by moving Main, Normal and Hard 2000 units up and Team
	/// to the origin; the single yield lets callers wait on it.
	/// </summary>
	public IEnumerator TeamInterface()
	{
		Main.transform.localPosition = new Vector3(0f, 2000f, 0f);
		Normal.transform.localPosition = new Vector3(0f, 2000f, 0f);
		Hard.transform.localPosition = new Vector3(0f, 2000f, 0f);
		Team.transform.localPosition = new Vector3(0f, 0f, 0f);
		yield return null;
	}

	/// <summary>
	/// After a team is made, shows the team view and sets the response and team flags that
	/// SetTeamPanel checks, then removes old chat lines.
	/// </summary>
	public void CreateTeamSucess()
	{
		StartCoroutine(TeamInterface());
		isApplyResponse = true;
		isCreateTeam = true;
		InitChatPanel();
	}

	/// <summary>
	/// Rebuilds the team view from a team list. It first closes the settlement and revive windows,
	/// and does nothing more while a battle is running. If the window has not answered and no team
	/// is known, it adds this component to the anchor when missing, opens the raid window and
	/// retries with the same node after 0.2 s, until isApplyResponse or isCreateTeam is set.
	/// </summary>
	public IEnumerator SetTeamPanel(CmdNode cmdNode)
	{
		if (m_accountWindow != null)
		{
			CloseAccount_Event();
		}
		if (m_resurgenceWindow != null)
		{
			CloseResurgenceWindow();
		}
		if (!BattleHandle.m_bBattleState)
		{
			// The current raid follows the static scene id, so later requests use that id.
			m_raidId = m_sceneId;
			UnityEngine.Debug.LogWarning("收到队员信息   此时是否返回  ： " + isApplyResponse + "   isCreateTeam  ：  " + isCreateTeam);
			if ((isApplyResponse && MainScript.GetAnchor.GetComponent<UIGameRaidHandle>() != null) || isCreateTeam)
			{
				TeamListNode node = cmdNode as TeamListNode;
				RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
				yield return StartCoroutine(TeamInterface());
				int roleId = roleInfoNode.nRoleID;
				UnityEngine.Debug.Log("自己的id为  ： " + roleId);
				int leaderId = node.nLeaderId;
				int lockLen = node.bLockLen;
				int teamLen = node.teamLen;
				UnityEngine.Debug.Log("刷新队伍面板   锁定个数为  ： " + lockLen + "   队友个数为  ： " + teamLen);
				UnityEngine.Debug.Log("队长id为  ： " + leaderId);
				// The local player is leader when the ids match: the leader gets the start button
				// and the others get the prepare button. isLeader must be settled before
				// InitTeammate runs, because it decides whether lock buttons show.
				if (roleId == leaderId)
				{
					isLeader = true;
					Team.transform.FindChild("StartButton").gameObject.SetActive(true);
					Team.transform.FindChild("PrepareButton").gameObject.SetActive(false);
				}
				else
				{
					isLeader = false;
					Team.transform.FindChild("StartButton").gameObject.SetActive(false);
					Team.transform.FindChild("PrepareButton").gameObject.SetActive(true);
				}
				UnityEngine.Debug.Log("刷新队伍之前先先删除所有的模型，并初始化每个角色的控件");
				// The order matters: all four slots are reset first, then teammates are placed at
				// the slot given by their bIndex (1 to 4, matching Role1 to Role4), and locks are
				// applied last. A locked slot therefore ends up showing only its lock icon.
				yield return StartCoroutine(InitTeammate());
				int i = 0;
				while (i < teamLen)
				{
					TeammateNode teamNode = node.teammateList[i];
					int index = teamNode.bIndex;
					StartCoroutine(setTeammate(index, teamNode, leaderId));
					i++;
				}
				int j = 0;
				while (j < lockLen)
				{
					int index = node.lockList[j].bIndex;
					SetLock(index);
					j++;
				}
				JudgePrepare();
			}
			else
			{
				if (MainScript.GetAnchor.GetComponent<UIGameRaidHandle>() == null)
				{
					MainScript.GetAnchor.AddComponent<UIGameRaidHandle>();
				}
				OpenRaidWindowRequest();
				yield return new WaitForSeconds(0.2f);
				StartCoroutine(SetTeamPanel(cmdNode));
			}
		}
	}

	/// <summary>
	/// Counts ready teammates in the socket's stored team list, not in the node passed to
	/// SetTeamPanel. For the leader only, it enables start when every member is ready: 3 members
	/// with 3 ready turns it on, while 2 ready leaves it greyed and its collider off.
	/// </summary>
	public void JudgePrepare()
	{
		TeamListNode teamListNode = m_GameSocket.m_RaidMessage.m_TeamListNode;
		int teamLen = teamListNode.teamLen;
		int num = 0;
		for (int i = 0; i < teamLen; i++)
		{
			if (teamListNode.teammateList[i].bPrepare == 1)
			{
				num++;
			}
		}
		UnityEngine.Debug.LogWarning("准备人数变更  人数为： " + num);
		if (isLeader)
		{
			if (num == teamLen)
			{
				Team.transform.FindChild("StartButton").GetComponentInChildren<UISprite>().spriteName = "btn_01";
				Team.transform.FindChild("StartButton").GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				Team.transform.FindChild("StartButton").GetComponentInChildren<UISprite>().spriteName = "btn_02";
				Team.transform.FindChild("StartButton").GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Resets Role1 to Role4 to the empty state. It destroys any model named raidRole, shows the
	/// invite button and the empty marker, hides the other parts, and shows lock buttons only to
	/// the leader. The 0.1 s wait at the end lets those destroyed models go before callers that
	/// yield on this coroutine add new ones with the same name.
	/// </summary>
	public IEnumerator InitTeammate()
	{
		int i = 1;
		while (i <= 4)
		{
			GameObject currentRole = Team.transform.FindChild("Role" + i).gameObject;
			if (currentRole.transform.FindChild("raidRole") != null)
			{
				UnityEngine.Debug.LogWarning("角色" + i + " 下有模型！");
				UnityEngine.Object.Destroy(currentRole.transform.FindChild("raidRole").gameObject);
			}
			currentRole.transform.FindChild("InviteButton").gameObject.SetActive(true);
			currentRole.transform.FindChild("KickButton").gameObject.SetActive(false);
			currentRole.transform.FindChild("Leader").gameObject.SetActive(false);
			if (isLeader)
			{
				currentRole.transform.FindChild("LockButton").gameObject.SetActive(true);
			}
			else
			{
				currentRole.transform.FindChild("LockButton").gameObject.SetActive(false);
			}
			currentRole.transform.FindChild("RoleMessage").gameObject.SetActive(false);
			currentRole.transform.FindChild("LockIcon").gameObject.SetActive(false);
			currentRole.transform.FindChild("Name").gameObject.SetActive(false);
			currentRole.transform.FindChild("Level").gameObject.SetActive(false);
			currentRole.transform.FindChild("none").gameObject.SetActive(true);
			currentRole.transform.FindChild("Prepare").gameObject.SetActive(false);
			i++;
		}
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Destroys the character model in each slot when the window exists. ReceiveData calls it
	/// before SetTeamPanel, so stale models do not stay while that coroutine waits or retries.
	/// </summary>
	public void ClearAllModel()
	{
		if (m_raidWindow != null)
		{
			for (int i = 1; i <= 4; i++)
			{
				GameObject gameObject = Team.transform.FindChild("Role" + i).gameObject;
				if (gameObject.transform.FindChild("raidRole") != null)
				{
					UnityEngine.Object.Destroy(gameObject.transform.FindChild("raidRole").gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Requests another player's details by id, sent as an int.
	/// </summary>
	public void ShowOtherPlayer(int id)
	{
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 13, 30);
		m_GameSocket.m_SendCache.WriteInt(id);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}

	/// <summary>
	/// Fills one slot from a teammate record. The leader mark goes on the leader; the kick button
	/// shows only when a leader views someone else; the local non-leader gets the prepare text and
	/// index; everyone else gets a details button carrying their id. The model comes from the cloth
	/// id and profession. It is named raidRole so that InitTeammate and ClearAllModel can find and
	/// destroy it, then gets layer 8 on its direct children, its weapon, and a looping idle clip.
	/// </summary>
	public IEnumerator setTeammate(int index, TeammateNode teamNode, int leaderId)
	{
		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		UnityEngine.Debug.Log("当前设置的队员位置为  ： " + index);
		GameObject role = Team.transform.FindChild("Role" + index).gameObject;
		role.transform.FindChild("none").gameObject.SetActive(false);
		role.transform.FindChild("LockButton").gameObject.SetActive(false);
		role.transform.FindChild("InviteButton").gameObject.SetActive(false);
		role.transform.FindChild("LockIcon").gameObject.SetActive(false);
		role.transform.FindChild("Name").gameObject.SetActive(true);
		role.transform.FindChild("Level").gameObject.SetActive(true);
		if (leaderId == teamNode.nId)
		{
			role.transform.FindChild("Leader").gameObject.SetActive(true);
			role.transform.FindChild("KickButton").gameObject.SetActive(false);
		}
		else
		{
			role.transform.FindChild("Leader").gameObject.SetActive(false);
			if (isLeader)
			{
				role.transform.FindChild("KickButton").gameObject.SetActive(true);
			}
			else
			{
				role.transform.FindChild("KickButton").gameObject.SetActive(false);
				role.transform.FindChild("LockButton").gameObject.SetActive(false);
			}
		}
		if (roleInfoNode.nRoleID == teamNode.nId)
		{
			role.transform.FindChild("RoleMessage").gameObject.SetActive(false);
			if (!isLeader)
			{
				// The prepare button's index holds the state the next click sends: a player who is
				// not ready gets index 1, and a ready player gets index 0.
				if (teamNode.bPrepare == 0)
				{
					Team.transform.FindChild("PrepareButton").GetComponentInChildren<UILabel>().text = "准备";
					Team.transform.FindChild("PrepareButton").GetComponent<UIGameButtonMessage>().index = 1;
				}
				else
				{
					Team.transform.FindChild("PrepareButton").GetComponentInChildren<UILabel>().text = "撤销";
					Team.transform.FindChild("PrepareButton").GetComponent<UIGameButtonMessage>().index = 0;
				}
			}
		}
		else
		{
			role.transform.FindChild("RoleMessage").gameObject.SetActive(true);
			role.transform.FindChild("RoleMessage").GetComponent<UIGameButtonMessage>().index = teamNode.nId;
		}
		if (teamNode.bPrepare == 0)
		{
			role.transform.FindChild("Prepare").gameObject.SetActive(false);
		}
		else
		{
			role.transform.FindChild("Prepare").gameObject.SetActive(true);
		}
		int clothId = teamNode.nClothId;
		string strModel = MainScript.GetAnchor.GetComponent<RolePropertyHandle>().modelPath(clothId, teamNode.profession);
		GameObject roleModel = LoadResources.GetResourceObject(strModel, role.transform, new Vector3(0f, -90f, -50f), new Vector3(320f, 320f, 320f), new Vector3(0f, 180f, 0f));
		roleModel.tag = "raidRole";
		roleModel.transform.name = "raidRole";
		for (int i = 0; i < roleModel.transform.childCount; i++)
		{
			roleModel.transform.GetChild(i).gameObject.layer = 8;
		}
		int nWeapon = teamNode.nWeapon;
		GameRoleInfoHandle.LoadWeapon(teamNode.profession, nWeapon, roleModel, 8);
		PlayerShowQueued(roleModel, "ATK1", "WAIT");
		role.transform.FindChild("Name").GetComponent<UILabel>().text = teamNode.sName;
		role.transform.FindChild("Level").GetComponent<UILabel>().text = "Lv.[ffe600]" + teamNode.level;
		yield return null;
	}

	/// <summary>
	/// Maps careers 1 to 4 to fixed weapon ids; any other value returns 0.
	/// </summary>
	public int CheckWeapon(short career)
	{
		int result = 0;
		switch (career)
		{
		case 1:
			result = 110009;
			break;
		case 2:
			result = 120009;
			break;
		case 3:
			result = 130009;
			break;
		case 4:
			result = 140009;
			break;
		}
		return result;
	}

	/// <summary>
	/// Starts action2 looping on the model's Animation component; the clip must exist on it, or the
	/// indexer yields null and setting wrapMode throws.
	/// </summary>
	private void PlayerShowQueued(GameObject model, string action1, string action2)
	{
		Animation component = model.GetComponent<Animation>();
		component.Play(action2);
		component[action2].wrapMode = WrapMode.Loop;
	}

	/// <summary>
	/// Shows a slot as locked: every part is hidden except the lock icon.
	/// </summary>
	public void SetLock(int index)
	{
		UnityEngine.Debug.Log("当前设置位置为 : " + index);
		GameObject gameObject = Team.transform.FindChild("Role" + index).gameObject;
		gameObject.transform.FindChild("none").gameObject.SetActive(false);
		gameObject.transform.FindChild("LockButton").gameObject.SetActive(false);
		gameObject.transform.FindChild("InviteButton").gameObject.SetActive(false);
		gameObject.transform.FindChild("Name").gameObject.SetActive(false);
		gameObject.transform.FindChild("Level").gameObject.SetActive(false);
		gameObject.transform.FindChild("Leader").gameObject.SetActive(false);
		gameObject.transform.FindChild("KickButton").gameObject.SetActive(false);
		gameObject.transform.FindChild("RoleMessage").gameObject.SetActive(false);
		gameObject.transform.FindChild("LockIcon").gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns one slot to the empty state the way InitTeammate does, but it leaves the Prepare
	/// mark and any model in place.
	/// </summary>
	public void SetUnlock(int index)
	{
		UnityEngine.Debug.Log("当前设置位置为 : " + index);
		GameObject gameObject = Team.transform.FindChild("Role" + index).gameObject;
		gameObject.transform.FindChild("InviteButton").gameObject.SetActive(true);
		gameObject.transform.FindChild("KickButton").gameObject.SetActive(false);
		gameObject.transform.FindChild("Leader").gameObject.SetActive(false);
		if (isLeader)
		{
			gameObject.transform.FindChild("LockButton").gameObject.SetActive(true);
		}
		else
		{
			gameObject.transform.FindChild("LockButton").gameObject.SetActive(false);
		}
		gameObject.transform.FindChild("LockIcon").gameObject.SetActive(false);
		gameObject.transform.FindChild("Name").gameObject.SetActive(false);
		gameObject.transform.FindChild("Level").gameObject.SetActive(false);
		gameObject.transform.FindChild("none").gameObject.SetActive(true);
		gameObject.transform.FindChild("RoleMessage").gameObject.SetActive(false);
	}

	/// <summary>
	/// Sends the new ready state as one byte and updates the button straight away, without waiting
	/// for the server. After sending 1 the label switches to cancel with index 0; after sending 0
	/// it goes back to ready with index 1.
	/// </summary>
	public void Prepare_Event(int state)
	{
		UnityEngine.Debug.Log("点击了准备按钮！");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 0), 28, 16);
		m_GameSocket.m_SendCache.WriteByte((byte)state);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
		if (state == 0)
		{
			Team.transform.FindChild("PrepareButton").GetComponentInChildren<UILabel>().text = "准备";
			Team.transform.FindChild("PrepareButton").GetComponent<UIGameButtonMessage>().index = 1;
		}
		else
		{
			Team.transform.FindChild("PrepareButton").GetComponentInChildren<UILabel>().text = "撤销";
			Team.transform.FindChild("PrepareButton").GetComponent<UIGameButtonMessage>().index = 0;
		}
	}

	/// <summary>
	/// Writes the ready flag into the socket's stored team list for the member whose bIndex equals
	/// the slot index. It shows or hides that slot's Prepare mark, then re-evaluates the leader's
	/// start button. An index with no member changes no record but still toggles the slot's mark.
	/// </summary>
	public void SetPrepareState(CmdNode cmdNode)
	{
		PrepareNode prepareNode = cmdNode as PrepareNode;
		TeamListNode teamListNode = m_GameSocket.m_RaidMessage.m_TeamListNode;
		int state = prepareNode.state;
		int index = prepareNode.index;
		int teamLen = teamListNode.teamLen;
		UnityEngine.Debug.Log("设置准备状态  state为(0未准备  1准备) ： " + state + "   index 为 ： " + index);
		for (int i = 0; i < teamLen; i++)
		{
			if (index == teamListNode.teammateList[i].bIndex)
			{
				teamListNode.teammateList[i].bPrepare = (byte)state;
			}
		}
		GameObject gameObject = Team.transform.FindChild("Role" + index).gameObject;
		if (state == 0)
		{
			gameObject.transform.FindChild("Prepare").gameObject.SetActive(false);
		}
		else
		{
			gameObject.transform.FindChild("Prepare").gameObject.SetActive(true);
		}
		JudgePrepare();
	}

	/// <summary>
	/// Asks the server to put the player in any open team for the current template id; the reply is
	/// team sub-command 1.
	/// </summary>
	public void FastFindTeam_Event()
	{
		UnityEngine.Debug.Log("点击了快速加入按钮");
		UnityEngine.Debug.Log("当前副本的模板id为 ： " + m_raidId);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 28, 1);
		m_GameSocket.m_SendCache.WriteInt(m_raidId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	/// <summary>
	/// Only result 1 acts, switching to the team view; results 0 and 2 to 8 are logged, and other
	/// values are ignored.
	/// </summary>
	public void FastEnterTeamReturn(CmdNode cmdNode)
	{
		FastEnterNode fastEnterNode = cmdNode as FastEnterNode;
		int bResult = fastEnterNode.bResult;
		switch (bResult)
		{
		case 0:
			UnityEngine.Debug.Log("加入队伍失败");
			break;
		case 1:
			UnityEngine.Debug.Log("成功加入队伍");
			FastEnterTeamSucess();
			break;
		case 2:
			UnityEngine.Debug.Log("队伍不存在");
			break;
		case 3:
			UnityEngine.Debug.Log("队伍已在副本中");
			break;
		case 4:
			UnityEngine.Debug.Log("玩家尚未开启该副本");
			break;
		case 5:
			UnityEngine.Debug.Log("队伍人数已满");
			break;
		case 6:
			UnityEngine.Debug.Log("今日可挑战次数已用完");
			break;
		case 7:
			UnityEngine.Debug.Log("玩家已经在队伍中");
			break;
		case 8:
			UnityEngine.Debug.Log("当前没有空闲队伍");
			break;
		}
	}

	/// <summary>
	/// Same effect as CreateTeamSucess. The chat lines are cleared before the flags are set, which
	/// does not matter because InitChatPanel reads neither flag.
	/// </summary>
	public void FastEnterTeamSucess()
	{
		StartCoroutine(TeamInterface());
		InitChatPanel();
		isApplyResponse = true;
		isCreateTeam = true;
	}

	/// <summary>
	/// Destroys Chatprefab0 to ChatprefabN-1 under Chat/Content, relying on showRaidChat's
	/// contiguous naming. It does nothing when the window is closed.
	/// </summary>
	public void InitChatPanel()
	{
		if (m_raidWindow != null)
		{
			GameObject gameObject = Team.transform.FindChild("Chat/Content").gameObject;
			int childCount = gameObject.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				GameObject gameObject2 = gameObject.transform.FindChild("Chatprefab" + i).gameObject;
				UnityEngine.Object.Destroy(gameObject2);
			}
		}
	}

	/// <summary>
	/// Takes the input label text and trims only trailing spaces, so a message of only spaces
	/// becomes empty and gets the floating tip, while leading spaces are kept. Otherwise it clears
	/// the input, filters the text through ConversionState.GetValidWords and sends the result.
	/// </summary>
	public void RaidChat_Event()
	{
		UILabel component = Team.transform.FindChild("Chat/Input/Label").GetComponent<UILabel>();
		string text = component.text;
		text = text.TrimEnd(' ');
		if (text.Length == 0)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("输入内容不能为空", new Vector3(0f, 0f, -0.1f));
		}
		else
		{
			component.text = string.Empty;
			text = ConversionState.GetValidWords(text);
			SendRaidChatMsg(text);
		}
	}

	/// <summary>
	/// The length written is the UTF-8 byte count, not the character count: "abc" gives 3, while
	/// three common CJK characters give 9. The header size passed to BeginWrite adds 14 to that
	/// count. The count is cast to short, so a message must stay under 32768 bytes.
	/// </summary>
	public void SendRaidChatMsg(string msg)
	{
		short byteCount = (short)System.Text.Encoding.UTF8.GetByteCount(msg);
		UnityEngine.Debug.Log("发送数据:[" + msg + "] 长度:" + byteCount);
		m_GameSocket.m_SendCache.BeginWrite(byteCount + 14, 11, 3);
		m_GameSocket.m_SendCache.WriteString(msg, byteCount);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("发送成功");
	}

	/// <summary>
	/// Lays out every stored chat message under Chat/Content. It reuses Chatprefab objects by
	/// position and instantiates the prefab loaded in Start when one is missing. Each message sits
	/// 40 units below the previous one, plus 40 for each extra wrapped line of the previous label.
	/// The first starts at y 310 − 40 = 270, and if it wraps to two lines the second goes to 310 −
	/// 120 = 190.
	/// </summary>
	public void showRaidChat()
	{
		UnityEngine.Debug.LogWarning("开始显示聊天信息");
		if (m_raidWindow == null)
		{
			return;
		}
		GameObject gameObject = Team.transform.FindChild("Chat/Content").gameObject;
		if (gameObject == null)
		{
			return;
		}
		string text = string.Empty;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		RaidChatInfoNode[] array = PromptMessage.m_raidChatList.ToArray();
		UnityEngine.Debug.LogWarning("副本聊天信息长度为  ： " + array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			RaidChatInfoNode raidChatInfoNode = array[i];
			GameObject gameObject2;
			if (gameObject.transform.FindChild("Chatprefab" + num) == null)
			{
				gameObject2 = (UnityEngine.Object.Instantiate(m_chatItem) as GameObject);
			}
			else
			{
				gameObject2 = gameObject.transform.FindChild("Chatprefab" + num).gameObject;
			}
			UnityEngine.Debug.LogWarning("第 [" + i + "] 条信息为  ： " + raidChatInfoNode.strMsg);
			for (int j = 0; j < gameObject2.transform.childCount; j++)
			{
				gameObject2.transform.GetChild(j).gameObject.layer = 8;
			}
			gameObject2.transform.name = "Chatprefab" + num;
			gameObject2.transform.parent = gameObject.transform;
			Transform transform = gameObject.transform.FindChild("Chatprefab" + (num - 1));
			num2 += 40;
			text = "[00dfff]" + raidChatInfoNode.strName + ":[-]" + raidChatInfoNode.strMsg;
			gameObject2.GetComponent<UILabel>().text = text;
			int num5 = 1;
			int num6 = 1;
			if (transform != null)
			{
				string processedText = transform.GetComponent<UILabel>().processedText;
				UnityEngine.Debug.LogWarning("上一条信息为Chatprefab" + (num - 1) + "  ： " + processedText);
				for (int k = 0; k < processedText.Length; k++)
				{
					if (processedText[k] == '\n')
					{
						num5++;
					}
				}
				UnityEngine.Debug.LogWarning("上一句的聊天的行数  ： " + num5);
				num2 += 40 * (num5 - 1);
			}
			gameObject2.transform.localPosition = new Vector3(-118f, (float)(310 - num2), -2f);
			gameObject2.transform.localScale = new Vector3(25f, 25f, 1f);
			string processedText2 = gameObject2.GetComponent<UILabel>().processedText;
			for (int l = 0; l < processedText2.Length; l++)
			{
				if (processedText2[l] == '\n')
				{
					num6++;
				}
			}
			num4 += 40 * num6;
			UnityEngine.Debug.LogWarning("当前的聊天的行数  ： " + num6);
			// The collider grows 1.58 per line of this message and is centred half its height
			// down, so a three-line message gets a height of 4.74 centred at −2.37.
			gameObject2.GetComponent<BoxCollider>().size = new Vector3(11.5f, 1.58f * (float)num6, 0f);
			gameObject2.GetComponent<BoxCollider>().center = new Vector3(5.75f, (0f - 1.58f * (float)num6) / 2f, 1f);
			num++;
			num3 += num6;
		}
		// Once the total exceeds 11 lines, the list is reset and scrolled by 40 per line minus
		// 460: 13 lines give 520 − 460 = 60.
		if (num3 > 11)
		{
			int y = num4 - 460;
			gameObject.GetComponent<UIDraggablePanel>().ResetPosition();
			gameObject.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0f, y));
		}
	}

	/// <summary>
	/// Returns the window from the team view after leaving or being removed. It clears the leader
	/// and team flags, resets the slots, shows Main and the Hard panel (Normal stays hidden), and
	/// scrolls the chat back. Each UI step is guarded by the window check, but InitChatPanel and
	/// the stored chat list clear run even when the window is closed.
	/// </summary>
	public void TeamBack_Event()
	{
		UnityEngine.Debug.LogWarning("处理退队的数据");
		isLeader = false;
		isCreateTeam = false;
		if (m_raidWindow != null)
		{
			StartCoroutine(InitTeammate());
		}
		if (m_raidWindow != null)
		{
			Main.transform.localPosition = new Vector3(0f, 0f, 0f);
			Normal.transform.localPosition = new Vector3(0f, 2000f, 0f);
			Hard.transform.localPosition = new Vector3(0f, 0f, 0f);
			Team.transform.localPosition = new Vector3(0f, 2000f, 0f);
		}
		if (m_raidWindow != null)
		{
			GameObject gameObject = Team.transform.FindChild("Chat/Content").gameObject;
			gameObject.GetComponent<UIDraggablePanel>().ResetPosition();
			gameObject.transform.localPosition = Vector3.zero;
		}
		InitChatPanel();
		PromptMessage.m_raidChatList.Clear();
	}

	/// <summary>
	/// Opens the invite panel, showing the release button and its description only to the leader,
	/// and asks the server for invitable friends; the reply is team sub-command 7 into
	/// FriendListResponse.
	/// </summary>
	public void FriendInviteRequest()
	{
		Invite.SetActive(true);
		if (isLeader)
		{
			Invite.transform.FindChild("ReleaseButton").gameObject.SetActive(true);
			Invite.transform.FindChild("des").gameObject.SetActive(true);
		}
		else
		{
			Invite.transform.FindChild("ReleaseButton").gameObject.SetActive(false);
			Invite.transform.FindChild("des").gameObject.SetActive(false);
		}
		UnityEngine.Debug.Log("申请好友列表");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 28, 7);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	public void CloseFriendList()
	{
		GameObject gameObject = Invite.transform.FindChild("FriendList").gameObject;
		ClearFriendList(gameObject);
		Invite.SetActive(false);
	}

	/// <summary>
	/// Sets the release button from the cooldown, but only when the button is showing, then builds
	/// the rows from the socket's stored friend list.
	/// </summary>
	public void FriendListResponse()
	{
		UnityEngine.Debug.Log("申请好友列表返回！");
		FriendInviteListNode friendInviteListNode = m_GameSocket.m_RaidMessage.m_FriendInviteListNode;
		Transform transform = Invite.transform.FindChild("ReleaseButton");
		if (transform.gameObject.activeSelf)
		{
			if (m_chatColdDown > 0)
			{
				StartCoroutine(setRecruitButtonState(false));
			}
			else
			{
				StartCoroutine(setRecruitButtonState(true));
			}
		}
		CreatInviteFriendList(friendInviteListNode);
	}

	/// <summary>
	/// Creates one row per friend, spaced 70 units apart from y 100 (100, 30, −40 and so on). The
	/// row's position goes into UIGameButtonMessage and every GameButtonTwo on it. FriendClick uses
	/// that number to index the same stored list, so the rows match only while that list is
	/// unchanged.
	/// </summary>
	public void CreatInviteFriendList(FriendInviteListNode node)
	{
		int friendLen = node.friendLen;
		UnityEngine.Debug.Log("符合条件的好友个数 ： " + friendLen);
		GameObject gameObject = Resources.Load("Windows/Raid/FriendPrefab") as GameObject;
		GameObject gameObject2 = Invite.transform.FindChild("FriendList").gameObject;
		for (int i = 0; i < friendLen; i++)
		{
			GameObject gameObject3 = UnityEngine.Object.Instantiate(gameObject) as GameObject;
			gameObject3.transform.name = "FriendPrefab" + i;
			gameObject3.transform.FindChild("name").GetComponent<UILabel>().text = node.friendInviteList[i].name;
			gameObject3.transform.parent = gameObject2.transform;
			gameObject3.transform.localPosition = new Vector3(0f, 100 - i * 70, 0f);
			gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject3.GetComponent<UIGameButtonMessage>().index = i;
			GameButtonTwo[] components = gameObject3.GetComponents<GameButtonTwo>();
			for (int j = 0; j < components.Length; j++)
			{
				components[j].index = i;
			}
		}
	}

	/// <summary>
	/// Same contiguous-name rule as ClearRewardList, using FriendPrefab0 to FriendPrefabN-1.
	/// </summary>
	public void ClearFriendList(GameObject parent)
	{
		int childCount = parent.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			GameObject gameObject = parent.transform.FindChild("FriendPrefab" + i).gameObject;
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public void selectCurrentFriend(int index)
	{
		Invite.transform.FindChild("FriendList/FriendPrefab" + index + "/select").gameObject.SetActive(true);
	}

	public void unselectCurrentFriend(int index)
	{
		Invite.transform.FindChild("FriendList/FriendPrefab" + index + "/select").gameObject.SetActive(false);
	}

	/// <summary>
	/// Looks up the friend id by row index, switches the row's select mark off and its invited
	/// state on, and sends the invitation; the reply is team sub-command 2.
	/// </summary>
	public void FriendClick(int index)
	{
		FriendInviteListNode friendInviteListNode = m_GameSocket.m_RaidMessage.m_FriendInviteListNode;
		UnityEngine.Debug.Log("点击的好友index为  ： " + index);
		int nId = friendInviteListNode.friendInviteList[index].nId;
		UnityEngine.Debug.Log("点击的好友id为  : " + nId);
		Invite.transform.FindChild("FriendList/FriendPrefab" + index + "/select").gameObject.SetActive(false);
		Invite.transform.FindChild("FriendList/FriendPrefab" + index + "/state").gameObject.SetActive(true);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 28, 2);
		m_GameSocket.m_SendCache.WriteInt(nId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	public void InviteFriendResponse(CmdNode cmdNode)
	{
		InviteNode inviteNode = cmdNode as InviteNode;
		int bResult = inviteNode.bResult;
		switch (bResult)
		{
		case 0:
			UnityEngine.Debug.Log("邀请好友失败");
			break;
		case 1:
			UnityEngine.Debug.Log("邀请好友成功");
			InviteFriendSucess();
			break;
		case 2:
			UnityEngine.Debug.Log("好友不在线");
			break;
		case 3:
			UnityEngine.Debug.Log("玩家没有组队");
			break;
		case 4:
			UnityEngine.Debug.Log("队伍人数已满");
			break;
		case 5:
			UnityEngine.Debug.Log("该好友已组队");
			break;
		case 6:
			UnityEngine.Debug.Log("该好友已经邀请过");
			break;
		}
	}

	public void InviteFriendSucess()
	{
		UnityEngine.Debug.Log("邀请好友成功！");
	}

	/// <summary>
	/// Queues an incoming invitation and shows the invite bubble. The list and the bubble object
	/// are set up on the first invitation, so the main interface window must exist at that moment.
	/// </summary>
	public void GetInvite_Event(CmdNode cmdNode)
	{
		GetInviteNode getInviteNode = cmdNode as GetInviteNode;
		if (m_inviteList == null)
		{
			m_inviteList = new ArrayList();
			inviteObj = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform.FindChild("Middle/MainPanel_inviteIcon").gameObject;
		}
		m_inviteList.Add(getInviteNode);
		inviteObj.SetActive(true);
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();
	}

	/// <summary>
	/// Shows the next queued invitation unless the player is in a state that blocks teaming. The
	/// checks run in order and the first match returns. The auto-play check only stops auto-play,
	/// while each map and idle check shows a tip and closes any join panel.
	/// </summary>
	public void ClickInviteObj()
	{
		GameObject mainGameObj = MainScript.GetAnchor;
		if (mainGameObj.GetComponent<UITask>().autoPlayYizhanFlag)
		{
			mainGameObj.GetComponent<UITask>().stopAutoPlayYiZhanTips();
			return;
		}
		if (mainGameObj.GetComponent<UIHuntingHandle>().IsHuntingMap())
		{
			mainGameObj.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("大逃杀地图无法组队", new Vector3(0f, 0f, -1f));
			CloseJoinPanel();
			return;
		}
		if (mainGameObj.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap())
		{
			mainGameObj.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("黑白决中无法组队", new Vector3(0f, 0f, -1f));
			CloseJoinPanel();
			return;
		}
		if (mainGameObj.GetComponent<UIOnline>().ifrun)
		{
			mainGameObj.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("挂机中无法组队", new Vector3(0f, 0f, -1f));
			CloseJoinPanel();
			return;
		}
		NianShouHandle component = mainGameObj.GetComponent<NianShouHandle>();
		if (component.IsNianshouMap() && component.IsDistanceOK() && component.IsLevelOK())
		{
			mainGameObj.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("打年兽中无法组队", new Vector3(0f, 0f, -1f));
			CloseJoinPanel();
			return;
		}
		if (mainGameObj.GetComponent<GuildbossHandle>().isInGuild())
		{
			mainGameObj.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("门派驻地无法组队", new Vector3(0f, 0f, -1f));
			CloseJoinPanel();
			return;
		}
		if (mainGameObj.GetComponent<UISchoolFightHandle>().IsSchoolFightMap())
		{
			mainGameObj.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("门派战无法组队", new Vector3(0f, 0f, -1f));
			CloseJoinPanel();
			return;
		}
		// An invitation for a raid id missing from the database returns here and stays at the head
		// of the queue. A shown one is removed, and the bubble hides when the queue empties.
		if (0 < m_inviteList.Count)
		{
			m_currentInviteNode = (GetInviteNode)m_inviteList[0];
			string sName = m_currentInviteNode.sName;
			int nTeamId = m_currentInviteNode.nTeamId;
			int nRaidId = m_currentInviteNode.nRaidId;
			if (!m_DataBase.instance.ContainsKey(nRaidId))
			{
				return;
			}
			UnityEngine.Debug.Log("队伍id为  ： " + nTeamId + "  邀请人姓名  ：  " + sName + "  副本模板id  ：  " + nRaidId);
			string info = "你的好友[ffe600]" + sName + "[-]邀请你加入副本[ffe600]" + m_DataBase.instance[nRaidId].m_sName;
			ShowJoinChoosePanel(info);
			m_inviteList.RemoveAt(0);
			if (m_inviteList.Count == 0)
			{
				inviteObj.SetActive(false);
				MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();
			}
		}
	}

	/// <summary>
	/// Creates the join panel once and reuses it, updating only its text on later calls.
	/// </summary>
	public void ShowJoinChoosePanel(string info)
	{
		if (m_joinChooseWindow == null)
		{
			m_joinChooseWindow = LoadResources.GetResourceObject("Windows/Raid/JoinPanel", MainScript.GetAnchor.transform);
			m_joinChooseWindow.transform.localPosition = new Vector3(0f, 0f, -20f);
			MainScript.SetCurOpenUI(m_joinChooseWindow);
		}
		m_joinChooseWindow.transform.Find("ChooseTipPanel_Label").GetComponent<UILabel>().text = info;
	}

	/// <summary>
	/// Sends the answer (1 to join, 0 to decline) together with the team id of the invitation last
	/// shown, then closes the panel.
	/// </summary>
	public void JoinEvent(int index)
	{
		UnityEngine.Debug.Log("选择是否加入（是1否0）  ： " + index);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 1), 28, 3);
		m_GameSocket.m_SendCache.WriteInt(m_currentInviteNode.nTeamId);
		m_GameSocket.m_SendCache.WriteByte((byte)index);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
		CloseJoinPanel();
	}

	public void CloseJoinPanel()
	{
		if (m_joinChooseWindow != null)
		{
			UnityEngine.Object.Destroy(m_joinChooseWindow);
			m_joinChooseWindow = null;
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Only result 1 is passed on to JoinSucess, which only logs.
	/// </summary>
	public void JoinResponse(CmdNode cmdNode)
	{
		JoinTeamNode joinTeamNode = cmdNode as JoinTeamNode;
		int bResult = joinTeamNode.bResult;
		int nRaidId = joinTeamNode.nRaidId;
		if (bResult == 1)
		{
			JoinSucess(nRaidId);
		}
	}

	public void JoinSucess(int raidId)
	{
		UnityEngine.Debug.Log("同意之后，成功加入队伍，开始打开面板");
		UnityEngine.Debug.Log("同意加入队伍，副本的模板id为  ： " + raidId);
	}

	/// <summary>
	/// Finds the member id for a slot in the stored team list. If no member has that slot, the id
	/// stays 0 and 0 is sent.
	/// </summary>
	public void KickOut_Event(int index)
	{
		UnityEngine.Debug.Log("被踢的人的位置为  ： " + index);
		TeamListNode teamListNode = m_GameSocket.m_RaidMessage.m_TeamListNode;
		int num = 0;
		for (int i = 0; i < teamListNode.teamLen; i++)
		{
			if (teamListNode.teammateList[i].bIndex == index)
			{
				num = teamListNode.teammateList[i].nId;
				UnityEngine.Debug.Log("被T人的id为  ： " + num);
			}
		}
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 28, 4);
		m_GameSocket.m_SendCache.WriteInt(num);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	public void KickOutResponse(CmdNode cmdNode)
	{
		KickNode kickNode = cmdNode as KickNode;
		int bResult = kickNode.bResult;
		switch (bResult)
		{
		case 0:
			UnityEngine.Debug.Log("踢出失败");
			break;
		case 1:
			UnityEngine.Debug.Log("踢出成功");
			KickOutSucess();
			break;
		case 2:
			UnityEngine.Debug.Log("你不是队长");
			break;
		case 3:
			UnityEngine.Debug.Log("你不能踢出自己");
			break;
		}
	}

	public void KickOutSucess()
	{
		UnityEngine.Debug.Log("踢出队员成功！");
	}

	/// <summary>
	/// Being removed from the team resets the window the same way as leaving it.
	/// </summary>
	public void OutTeam_Event()
	{
		UnityEngine.Debug.Log("你已经被踢出队伍  ，造孽！");
		TeamBack_Event();
	}

	/// <summary>
	/// Posts a recruit message, starts the 15 s cooldown chain by name and greys the release button
	/// straight away.
	/// </summary>
	public void Recruit_Event()
	{
		UnityEngine.Debug.Log("点击招募队友！");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 28, 6);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
		m_chatColdDown = 15;
		StartCoroutine("RaidSetTime");
		StartCoroutine(setRecruitButtonState(false));
	}

	/// <summary>
	/// Decrements before checking, so starting from 15 the first pass shows 14 and the button comes
	/// back after about 14 seconds. Each pass refreshes the countdown text and starts the next pass
	/// by name.
	/// </summary>
	private IEnumerator RaidSetTime()
	{
		m_chatColdDown--;
		UnityEngine.Debug.LogWarning("发布倒计时  ： " + m_chatColdDown);
		if (m_chatColdDown <= 0)
		{
			m_chatColdDown = 0;
			UnityEngine.Debug.LogWarning("发布倒计时已经结束！！");
			StartCoroutine(setRecruitButtonState(true));
			yield break;
		}
		StartCoroutine(setRecruitButtonState(false));
		yield return new WaitForSeconds(1f);
		StartCoroutine("RaidSetTime");
	}

	/// <summary>
	/// Leaves the button untouched when the invite panel is missing, has no release button or is
	/// hidden, so ticks while the panel is closed change nothing. FriendListResponse applies the
	/// state again when the panel opens.
	/// </summary>
	public IEnumerator setRecruitButtonState(bool state)
	{
		if (Invite == null)
		{
			yield break;
		}
		Transform recruitButton = Invite.transform.FindChild("ReleaseButton");
		if (!(recruitButton == null) && Invite.activeSelf)
		{
			BoxCollider btnCollider = recruitButton.GetComponent<BoxCollider>();
			UILabel btnLabel = recruitButton.GetComponentInChildren<UILabel>();
			UISprite btnSprite = recruitButton.GetComponentInChildren<UISprite>();
			if (state)
			{
				btnCollider.enabled = true;
				btnSprite.spriteName = "btns_01";
				btnLabel.text = "[e0be61]发  布[-]";
			}
			else
			{
				btnCollider.enabled = false;
				btnSprite.spriteName = "btns_02";
				btnLabel.text = "[b3b3b3]发  布(" + m_chatColdDown + ")[-]";
			}
			yield return null;
		}
	}

	/// <summary>
	/// Joins a recruited team by its id unless auto-play is running, in which case it only stops
	/// auto-play; the reply is team sub-command 15.
	/// </summary>
	public void RecruitEnter_Event(int teamId)
	{
		UnityEngine.Debug.Log("通过招募  快速加入队伍");
		if (MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
		{
			MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
			return;
		}
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 28, 15);
		m_GameSocket.m_SendCache.WriteInt(teamId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	/// <summary>
	/// Only result 1 acts: it closes the chat window through UIGameChatHandle. Results 0 and 2 to 8
	/// are only logged.
	/// </summary>
	public void RecruitEnterResponse(CmdNode cmdNode)
	{
		RecruitEnterNode recruitEnterNode = cmdNode as RecruitEnterNode;
		int bResult = recruitEnterNode.bResult;
		switch (bResult)
		{
		case 0:
			UnityEngine.Debug.Log("加入队伍失败");
			break;
		case 1:
			UnityEngine.Debug.Log("成功加入队伍");
			RecruitEnterSucess(recruitEnterNode.teamId);
			break;
		case 2:
			UnityEngine.Debug.Log("队伍不存在");
			break;
		case 3:
			UnityEngine.Debug.Log("队伍已在副本中");
			break;
		case 4:
			UnityEngine.Debug.Log("玩家尚未开启该副本");
			break;
		case 5:
			UnityEngine.Debug.Log("队伍人数已满");
			break;
		case 6:
			UnityEngine.Debug.Log("今日可挑战次数已用完");
			break;
		case 7:
			UnityEngine.Debug.Log("玩家已经在队伍中");
			break;
		case 8:
			UnityEngine.Debug.Log("当前没有空闲队伍");
			break;
		}
	}

	public void RecruitEnterSucess(int raidId)
	{
		UnityEngine.Debug.Log("招募快速加入成功");
		MainScript.GetAnchor.GetComponent<UIGameChatHandle>().Chat_Close_Event();
	}

	/// <summary>
	/// The leader asks to lock a slot, sent as one byte. The slot view changes only when
	/// sub-command 10 arrives and SetLockList runs.
	/// </summary>
	public void LockPlace(int index)
	{
		UnityEngine.Debug.Log("请求锁定的位置为  ： " + index);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 0), 28, 8);
		m_GameSocket.m_SendCache.WriteByte((byte)index);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	public void LockPlaceResponse(CmdNode cmdNode)
	{
		LockNode lockNode = cmdNode as LockNode;
		int bResult = lockNode.bResult;
		switch (bResult)
		{
		case 0:
			UnityEngine.Debug.Log("锁定位置失败");
			break;
		case 1:
			UnityEngine.Debug.Log("锁定位置成功");
			LockPlaceSucess();
			break;
		case 2:
			UnityEngine.Debug.Log("玩家没有组队");
			break;
		case 3:
			UnityEngine.Debug.Log("玩家不是队长");
			break;
		}
	}

	public void LockPlaceSucess()
	{
		UnityEngine.Debug.Log("锁定位置成功");
	}

	/// <summary>
	/// Applies one slot's lock state a frame later: 1 locks the slot, and any other value unlocks
	/// it.
	/// </summary>
	public IEnumerator SetLockList(CmdNode cmdNode)
	{
		LockListNode node = cmdNode as LockListNode;
		int index = node.bIndex;
		int state = node.bState;
		UnityEngine.Debug.Log("刷新锁定位置列表  位置为 ： " + index + "  状态为(1锁定  0解锁)  ： " + state);
		yield return null;
		if (state == 1)
		{
			SetLock(index);
		}
		else
		{
			SetUnlock(index);
		}
	}

	/// <summary>
	/// Same as LockPlace with the unlock command; the view again changes only through SetLockList.
	/// </summary>
	public void UnLockPlace(int index)
	{
		UnityEngine.Debug.Log("请求解锁的位置为  ： " + index);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 0), 28, 9);
		m_GameSocket.m_SendCache.WriteByte((byte)index);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	public void UnLockPlaceResponse(CmdNode cmdNode)
	{
		UnLockNode unLockNode = cmdNode as UnLockNode;
		int bResult = unLockNode.bResult;
		switch (bResult)
		{
		case 0:
			UnityEngine.Debug.Log("解锁位置失败");
			break;
		case 1:
			UnityEngine.Debug.Log("解锁位置成功");
			UnLockPlaceSucess();
			break;
		case 2:
			UnityEngine.Debug.Log("玩家没有组队");
			break;
		case 3:
			UnityEngine.Debug.Log("玩家不是队长");
			break;
		}
	}

	public void UnLockPlaceSucess()
	{
		UnityEngine.Debug.Log("解锁位置成功");
	}

	/// <summary>
	/// Sends leave-team with the stored team id and resets the view straight away without waiting;
	/// ExitTeamResponse resets it again on success.
	/// </summary>
	public void CloseTeamPanel()
	{
		TeamListNode teamListNode = m_GameSocket.m_RaidMessage.m_TeamListNode;
		int nTeamId = teamListNode.nTeamId;
		UnityEngine.Debug.Log("退出队伍，当前的队伍id为  ： " + nTeamId);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 28, 11);
		m_GameSocket.m_SendCache.WriteInt(nTeamId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
		TeamBack_Event();
	}

	public void ExitTeamResponse(CmdNode cmdNode)
	{
		ExitTeamNode exitTeamNode = cmdNode as ExitTeamNode;
		int bResult = exitTeamNode.bResult;
		switch (bResult)
		{
		case 0:
			UnityEngine.Debug.Log("退出队伍失败(没有队伍)");
			break;
		case 1:
			UnityEngine.Debug.Log("退出队伍成功");
			ExitTeamSucess();
			break;
		}
	}

	public void ExitTeamSucess()
	{
		TeamBack_Event();
	}

	public void DismissTeam_Event()
	{
		TeamBack_Event();
	}

	/// <summary>
	/// Decrements first and then shows the value, so starting from 45 the label reads 44; each
	/// later pass follows one second after the last. At 0 it closes the settlement panel.
	/// </summary>
	public IEnumerator SetRewardLastTime()
	{
		m_rewardTime--;
		if (m_rewardTime <= 0)
		{
			m_rewardTime = 0;
			CloseAccount_Event();
		}
		else
		{
			setRewardGetTime();
			yield return new WaitForSeconds(1f);
			StartCoroutine(SetRewardLastTime());
		}
	}

	public void setRewardGetTime()
	{
		if (m_accountWindow == null)
		{
			return;
		}
		UILabel component = m_accountWindow.transform.FindChild("ColdDown/LastTime").GetComponent<UILabel>();
		component.text = m_rewardTime.ToString();
	}

	/// <summary>
	/// Shows the settlement panel once the battle ends, checking every 0.2 s. Difficulty comes from
	/// the parity of the result's raid id. The hard version shows each teammate's head and name
	/// (mate1 to mateN) and a taller background.
	/// </summary>
	public IEnumerator Account_Event()
	{
		if (!BattleHandle.m_bBattleState)
		{
			MainScript.CloseUI();
			// BossBloodEnd_Event writes to the boss panel, so the panel must still exist at this
			// point.
			BossBloodEnd_Event();
			RaidScoreNode scoreNode = m_GameSocket.m_RaidMessage.m_RaidScoreNode;
			int raidId = scoreNode.nRiadId;
			UnityEngine.Debug.LogWarning("结算面板   副本的模板id为  ： " + raidId);
			if (raidId % 2 == 0)
			{
				isHard = false;
			}
			else
			{
				isHard = true;
			}
			if (m_accountWindow == null)
			{
				m_accountWindow = LoadResources.GetResourceObject("Windows/Raid/AccountPanel", MainScript.GetAnchor.transform);
				m_accountWindow.transform.localPosition = new Vector3(0f, 0f, -2f);
				// The window is created and initialised once; a reused window keeps what it showed
				// before.
				yield return StartCoroutine(InitAccountPanel());
			}
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ChooseTipWindow_No();
			GameObject Teammate = m_accountWindow.transform.FindChild("Teammate").gameObject;
			if (!isHard)
			{
				UnityEngine.Debug.LogWarning("普通难度通关");
				Teammate.SetActive(false);
				m_accountWindow.transform.FindChild("bg/bg").transform.localScale = new Vector3(970f, 385f, 1f);
			}
			else
			{
				UnityEngine.Debug.LogWarning("困难难度通关");
				Teammate.SetActive(true);
				m_accountWindow.transform.FindChild("bg/bg").transform.localScale = new Vector3(970f, 529f, 1f);
				int teamLen = scoreNode.bCount;
				UnityEngine.Debug.LogWarning("队友列表长度为  ： " + teamLen);
				int i = 0;
				while (i < teamLen)
				{
					GameObject currentTeammate = Teammate.transform.FindChild("mate" + (i + 1)).gameObject;
					currentTeammate.SetActive(true);
					string name = scoreNode.m_AccountList[i].name;
					currentTeammate.GetComponent<BoxCollider>().enabled = true;
					GameObject obj = currentTeammate.transform.FindChild("head").gameObject;
					obj.GetComponent<UISprite>().spriteName = "head" + scoreNode.m_AccountList[i].sCarrer + "001";
					obj.GetComponent<UISprite>().MakePixelPerfect();
					UnityEngine.Debug.LogWarning("队友id为  ： " + scoreNode.m_AccountList[i].nId);
					currentTeammate.GetComponent<UIGameButtonMessage>().index = scoreNode.m_AccountList[i].nId;
					Teammate.transform.FindChild("name" + (i + 1)).GetComponent<UILabel>().text = name;
					i++;
				}
			}
			// A raid id missing from the database ends here, after the teammates are drawn but
			// before the grade and experience.
			int score = scoreNode.bGrade;
			if (!m_DataBase.instance.ContainsKey(raidId))
			{
				yield break;
			}
			int exp = m_DataBase.instance[raidId].m_nExp;
			UnityEngine.Debug.Log("原始exp为 ： " + exp);
			string sScore = string.Empty;
			// Experience scales by grade: 1.5, 1.25, 1 and 0.75 for grades 1 to 4 (s, a, b, c), so
			// a base of 1000 at grade 2 gives 1250. Other grades keep the base and leave the
			// sprite name empty. Grade 1 expects twice the member count in revealed cards.
			switch (score)
			{
			case 1:
				sScore = "s";
				exp = (int)((float)exp * 1.5f);
				break;
			case 2:
				sScore = "a";
				exp = (int)((float)exp * 1.25f);
				break;
			case 3:
				sScore = "b";
				exp = (int)((float)exp * 1f);
				break;
			case 4:
				sScore = "c";
				exp = (int)((float)exp * 0.75f);
				break;
			}
			UnityEngine.Debug.Log("通关的等级为  : " + sScore);
			if (score == 1)
			{
				m_rewardAllCount = 2 * scoreNode.bCount;
			}
			else
			{
				m_rewardAllCount = scoreNode.bCount;
			}
			GameObject Score = m_accountWindow.transform.FindChild("Score").gameObject;
			Score.GetComponentInChildren<UISprite>().spriteName = sScore;
			Score.GetComponentInChildren<UISprite>().MakePixelPerfect();
			Score.GetComponentInChildren<UISprite>().enabled = true;
			// A TweenScale is added for a 0.7 s shrink from 3× to 1×, then removed after 1.2 s so
			// the next settlement can add a fresh one.
			Score.AddComponent<TweenScale>();
			Score.GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
			Score.GetComponent<TweenScale>().style = UITweener.Style.Once;
			Score.GetComponent<TweenScale>().duration = 0.7f;
			Score.GetComponent<TweenScale>().from = new Vector3(3f, 3f, 3f);
			Score.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
			Score.GetComponent<TweenScale>().Play(true);
			UnityEngine.Debug.Log("获得经验  :  " + exp);
			StartCoroutine(setExp(exp));
			yield return new WaitForSeconds(1.2f);
			UnityEngine.Object.Destroy(Score.GetComponent<TweenScale>());
			yield break;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(Account_Event());
	}

	/// <summary>
	/// Empties all four bars; the boss panel must exist when this runs.
	/// </summary>
	public void BossBloodEnd_Event()
	{
		UnityEngine.Debug.Log("副本通关！boss血量掉光");
		for (int i = 0; i < 4; i++)
		{
			UIFilledSprite component = m_BossHeadWindow.transform.FindChild("Current_BloodValue" + i).GetComponent<UIFilledSprite>();
			component.fillAmount = 0f;
		}
	}

	/// <summary>
	/// Counts the label up through 0, 1000 and so on to 9000 in 0.1 s steps, about one second, then
	/// shows the real value; if the panel is gone when it starts, nothing happens.
	/// </summary>
	public IEnumerator setExp(int exp)
	{
		if (!(m_accountWindow == null))
		{
			GameObject Exp = m_accountWindow.transform.FindChild("Exp").gameObject;
			UILabel label = Exp.transform.FindChild("value").GetComponent<UILabel>();
			int i = 0;
			while (i < 10)
			{
				label.text = (i * 1000).ToString();
				yield return new WaitForSeconds(0.1f);
				i++;
			}
			label.text = exp.ToString();
		}
	}

	public IEnumerator InitAccountPanel()
	{
		m_accountWindow.transform.FindChild("Exp/value").GetComponent<UILabel>().text = string.Empty;
		m_accountWindow.transform.FindChild("Score").GetComponentInChildren<UISprite>().enabled = false;
		yield return null;
	}

	/// <summary>
	/// Finds the teammate's name by id in the stored result and sends a friend request; an id not
	/// in the list sends an empty name.
	/// </summary>
	public void ClickApplyFriend(int id)
	{
		RaidScoreNode raidScoreNode = m_GameSocket.m_RaidMessage.m_RaidScoreNode;
		string text = string.Empty;
		for (int i = 0; i < raidScoreNode.bCount; i++)
		{
			if (id == raidScoreNode.m_AccountList[i].nId)
			{
				text = raidScoreNode.m_AccountList[i].name;
				UnityEngine.Debug.Log("申请好友的id为  ： " + id + "  昵称为  ： " + text);
			}
		}
		MainScript.GetAnchor.GetComponent<UIHaoYouHandle>().ApplyHaoYou_Request(id, text);
	}

	/// <summary>
	/// Sends the chosen card position as one byte; the reply is scene sub-command 7.
	/// </summary>
	public void ClickCard_Event(int index)
	{
		UnityEngine.Debug.Log("点击的翻牌index为  ： " + index);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 0), 29, 7);
		m_GameSocket.m_SendCache.WriteByte((byte)index);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	public void ClickCardResponse(CmdNode cmdNode)
	{
		ClickCardNode clickCardNode = cmdNode as ClickCardNode;
		int bResult = clickCardNode.bResult;
		UnityEngine.Debug.LogWarning("翻牌的状态为  ： " + bResult);
		if (bResult == 1)
		{
			ClickCardSucess();
		}
	}

	public void ClickCardSucess()
	{
		UnityEngine.Debug.Log("翻牌成功");
	}

	/// <summary>
	/// Reveals one reward card. It waits in 0.2 s steps until the settlement panel exists, counts
	/// the reveal, plays the card effect and sound, and after 1.2 s writes the icon, name and
	/// count. Positions 1 to 4 belong to the Select group and higher ones to Other. When the last
	/// expected card arrives with 6 or more seconds left, the timer drops to 6, so the panel closes
	/// about six seconds later.
	/// </summary>
	public IEnumerator ShowCardMessage(CmdNode cmdNode)
	{
		if (!(m_accountWindow == null))
		{
			GameObject Other = m_accountWindow.transform.FindChild("Other").gameObject;
			GameObject Select = m_accountWindow.transform.FindChild("Select").gameObject;
			GameObject Teammate = m_accountWindow.transform.FindChild("Teammate").gameObject;
			PassRewardNode node = cmdNode as PassRewardNode;
			int index = node.bIndex;
			string name = node.name;
			int goodId = node.nId;
			int count = node.bCount;
			UnityEngine.Debug.Log("奖励位置 ： " + index + "  昵称 ： " + name + "  物品id为  ： " + goodId);
			RaidScoreNode scoreNode = m_GameSocket.m_RaidMessage.m_RaidScoreNode;
			m_rewardCount++;
			if (m_rewardCount == m_rewardAllCount && m_rewardTime >= 6)
			{
				m_rewardTime = 6;
			}
			if (index <= 4)
			{
				Select.transform.FindChild("Item" + index + "/effect").gameObject.SetActiveRecursively(true);
			}
			else
			{
				Other.transform.FindChild("Item" + index + "/effect").gameObject.SetActiveRecursively(true);
			}
			MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50011", false, 1f);
			yield return new WaitForSeconds(1.2f);
			if (index <= 4)
			{
				Select.transform.FindChild("Item" + index + "/Icon").GetComponent<UISprite>().spriteName = "icon_" + goodId;
				Select.transform.FindChild("Item" + index + "/Label").GetComponent<UILabel>().text = name;
				Select.transform.FindChild("Item" + index + "/count").GetComponent<UILabel>().text = count.ToString();
			}
			else
			{
				Other.transform.FindChild("Item" + index + "/Icon").GetComponent<UISprite>().spriteName = "icon_" + goodId;
				Other.transform.FindChild("Item" + index + "/Label").GetComponent<UILabel>().text = name;
				Other.transform.FindChild("Item" + index + "/count").GetComponent<UILabel>().text = count.ToString();
			}
			yield break;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(ShowCardMessage(cmdNode));
	}

	/// <summary>
	/// Resets the reward counters, destroys the panel and frees assets; SetRewardLastTime calls
	/// this when its countdown reaches 0.
	/// </summary>
	public void CloseAccount_Event()
	{
		UnityEngine.Debug.Log("关闭结算界面");
		StopCoroutine("SetRewardLastTime");
		m_rewardAllCount = 0;
		m_rewardCount = 0;
		if (m_accountWindow != null)
		{
			UnityEngine.Object.Destroy(m_accountWindow);
			m_accountWindow = null;
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Outside battle only, asks for confirmation; the prompt handler is given the method name
	/// OutTheRaid_Event for the yes answer.
	/// </summary>
	public void AffirmOutTheRaid()
	{
		if (!BattleHandle.m_bBattleState)
		{
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否确定退出副本", "OutTheRaid_Event", false);
		}
	}

	/// <summary>
	/// Sends leave-raid and closes the time-end panel, if one is open, without waiting for the
	/// reply.
	/// </summary>
	public void OutTheRaid_Event()
	{
		UnityEngine.Debug.Log("退出副本");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 29, 2);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
		CloseBossTimeEnd();
	}

	public void CloseBossTimeEnd()
	{
		if (m_BossTimeEndWindow != null)
		{
			UnityEngine.Object.Destroy(m_BossTimeEndWindow);
			m_BossTimeEndWindow = null;
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// When boss time is at most 1, the player is only flagged dead through the role cached in
	/// Start, with no animation or revive window. Otherwise it refreshes the cached role, plays the
	/// death animation once and opens the revive window if none is open.
	/// </summary>
	public void BattleFail_Event()
	{
		if (m_bossLastTime <= 1)
		{
			mine.GetComponent<Role>().isDead = true;
			return;
		}
		mine = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
		mine.GetComponent<Role>().isDead = true;
		mine.GetComponent<Role>().Play("DEAD", WrapMode.Once);
		if (m_resurgenceWindow == null)
		{
			m_resurgenceWindow = LoadResources.GetResourceObject("Windows/Raid/ResurgencePanel", MainScript.GetAnchor.transform);
			m_resurgenceWindow.transform.localPosition = new Vector3(0f, 0f, -20f);
			MainScript.SetCurOpenUI(m_resurgenceWindow);
		}
	}

	public void CloseResurgenceWindow()
	{
		if (m_resurgenceWindow != null)
		{
			UnityEngine.Object.Destroy(m_resurgenceWindow);
			m_resurgenceWindow = null;
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}

	/// <summary>
	/// Sends the choice (1 to revive, 0 to decline). Declining after a failed raid writes the
	/// first-charge popup message once and clears isFailRaid. The window closes either way.
	/// </summary>
	public void Resurgence_Event(int index)
	{
		UnityEngine.Debug.Log("是否复活   1为同意复活 ！ ： " + index);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0, 0), 29, 5);
		m_GameSocket.m_SendCache.WriteByte((byte)index);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
		if (index == 0 && isFailRaid)
		{
			MainScript.m_GameSocket.m_beginMsg.m_firstChargePopup.Write();
			isFailRaid = false;
		}
		CloseResurgenceWindow();
	}

	/// <summary>
	/// Result 1 runs the revive. The failed-raid popup is written whatever the result, as long as
	/// isFailRaid is still set.
	/// </summary>
	public void ResurgenceResponse(CmdNode cmdNode)
	{
		ResurgenceNode resurgenceNode = cmdNode as ResurgenceNode;
		int bResult = resurgenceNode.bResult;
		if (bResult == 1)
		{
			ResurgenceSucess();
		}
		if (isFailRaid)
		{
			MainScript.m_GameSocket.m_beginMsg.m_firstChargePopup.Write();
			isFailRaid = false;
		}
	}

	/// <summary>
	/// Restores the riding animation when a horse child exists, or the idle loop otherwise, and
	/// resets the previous position. isDead stays true while SetProtectTime runs from 3, so the
	/// revived role stays flagged dead for about three seconds.
	/// </summary>
	public void ResurgenceSucess()
	{
		UnityEngine.Debug.Log("信春哥成功");
		Transform transform = mine.transform.FindChild("horse");
		Role component = mine.GetComponent<Role>();
		if (transform != null)
		{
			transform.gameObject.SetActive(true);
			component.Play("RIDE1", WrapMode.Loop);
			Animation component2 = transform.GetComponent<Animation>();
			component2.Play("RIDE1");
			component2["RIDE1"].wrapMode = WrapMode.Loop;
		}
		else
		{
			component.Play("WAIT", WrapMode.Loop);
		}
		component.isDead = true;
		MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ResetPrevPos();
		m_protectTime = 3;
		StartCoroutine(SetProtectTime());
	}

	/// <summary>
	/// Starting from 3, the role stays dead-flagged through three one-second waits and is cleared
	/// on the pass that sees 0.
	/// </summary>
	public IEnumerator SetProtectTime()
	{
		if (m_protectTime <= 0)
		{
			m_protectTime = 0;
			mine.GetComponent<Role>().isDead = false;
		}
		else
		{
			mine.GetComponent<Role>().isDead = true;
			yield return new WaitForSeconds(1f);
			m_protectTime--;
			StartCoroutine(SetProtectTime());
		}
	}

	/// <summary>
	/// Updates every MonsterAI under SceneRoot whose id matches, so duplicates all change. State 0
	/// hides the state logo and sets Idle; any other value shows it and sets Fight. Both branches
	/// play the WAIT loop.
	/// </summary>
	public void SetRaidMonsterState(CmdNode cmdNode)
	{
		MonsterStateNode monsterStateNode = cmdNode as MonsterStateNode;
		int nMonsterId = monsterStateNode.nMonsterId;
		int bState = monsterStateNode.bState;
		log.Debug("改变怪物状态  怪物id为  ： " + nMonsterId + "  状态为(0:Idle, 1:战斗中)  ： " + bState);
		GameObject gameObject = GameObject.Find("SceneRoot");
		MonsterAI[] componentsInChildren = gameObject.GetComponentsInChildren<MonsterAI>();
		MonsterAI[] array = componentsInChildren;
		foreach (MonsterAI monsterAI in array)
		{
			if (monsterAI.MonsterId != nMonsterId)
			{
				continue;
			}
			if (bState == 0)
			{
				monsterAI.gameObject.transform.FindChild("shadow(Clone)/MonsterStateLogo").gameObject.SetActive(false);
				monsterAI.gameObject.GetComponent<Role>().Play("WAIT", WrapMode.Loop);
				monsterAI.state = MonsterAI.State.Idle;
			}
			else
			{
				monsterAI.gameObject.transform.FindChild("shadow(Clone)/MonsterStateLogo").gameObject.SetActive(true);
				monsterAI.gameObject.GetComponent<Role>().Play("WAIT", WrapMode.Loop);
				monsterAI.state = MonsterAI.State.Fight;
			}
		}
	}

	/// <summary>
	/// Sends the clicked box id as an int.
	/// </summary>
	public void ClickRaidBox_Event(int boxId)
	{
		UnityEngine.Debug.Log("boxID:" + boxId);
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 29, 10);
		m_GameSocket.m_SendCache.WriteInt(boxId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		UnityEngine.Debug.Log("数据发送成功");
	}

	/// <summary>
	/// Runs on both pause and resume, and whenever the raid window is open it leaves the team. Only
	/// on resume does being in battle or in the listed special maps send the player back to login,
	/// and ladder mode destroys its role.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		log.Debug("按下Home键:" + paused);
		if (m_raidWindow != null)
		{
			CloseTeamPanel();
		}
		if (!paused)
		{
			if (BattleHandle.m_bBattleState || MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap() || MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap())
			{
				if (MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>() != null)
				{
					MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>().CloseView();
				}
				MainScript.GetInstance.ReturnLoginUI(1);
			}
			if (Tianti_UITiantiHandle.instance.isTianti || Tianti_UITiantiHandle.instance.isTiantiBattle)
			{
				MainScript.GetAnchor.GetComponent<BattleHandle>().DestroyTiantiRole();
			}
		}
	}

	/// <summary>
	/// Routes team replies by sub-command. 11 is accepted and ignored, and unknown values are
	/// logged. For 5, models are cleared first because SetTeamPanel may wait or retry before it
	/// redraws.
	/// </summary>
	public void ReceiveData(CmdNode cmdNode)
	{
		switch (cmdNode.subCmd)
		{
		case 0:
			CreateTeamResponse(cmdNode);
			break;
		case 1:
			FastEnterTeamReturn(cmdNode);
			break;
		case 2:
			InviteFriendResponse(cmdNode);
			break;
		case 13:
			GetInvite_Event(cmdNode);
			break;
		case 3:
			JoinResponse(cmdNode);
			break;
		case 4:
			KickOutResponse(cmdNode);
			break;
		case 5:
			ClearAllModel();
			StartCoroutine(SetTeamPanel(cmdNode));
			break;
		case 14:
			OutTeam_Event();
			break;
		case 8:
			LockPlaceResponse(cmdNode);
			break;
		case 9:
			UnLockPlaceResponse(cmdNode);
			break;
		case 10:
			StartCoroutine(SetLockList(cmdNode));
			break;
		case 11:
			break;
		case 12:
			DismissTeam_Event();
			break;
		case 7:
			FriendListResponse();
			break;
		case 15:
			RecruitEnterResponse(cmdNode);
			break;
		case 17:
			SetPrepareState(cmdNode);
			break;
		default:
			log.Error("error raid cmd:" + cmdNode.cmd);
			break;
		}
	}

	/// <summary>
	/// Routes in-raid replies. For 6, the 45 s timer starts beside the settlement coroutine; when
	/// the panel is not created yet, for example during battle, setRewardGetTime skips the label on
	/// those passes.
	/// </summary>
	public void ReceiveSceneData(CmdNode cmdNode)
	{
		switch (cmdNode.subCmd)
		{
		case 4:
			RiadOpen_Event(cmdNode);
			break;
		case 6:
			StartCoroutine(Account_Event());
			m_rewardTime = 45;
			StartCoroutine(SetRewardLastTime());
			break;
		case 8:
			StartCoroutine(ShowCardMessage(cmdNode));
			break;
		case 7:
			ClickCardResponse(cmdNode);
			break;
		case 5:
			ResurgenceResponse(cmdNode);
			break;
		case 9:
			UpdateBossPanel(cmdNode);
			break;
		case 3:
			OpenRaidWindowResponse();
			break;
		default:
			log.Error("error raid scene cmd:" + cmdNode.cmd);
			break;
		}
	}
}
