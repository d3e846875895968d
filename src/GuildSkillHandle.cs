/*
 * Shows the guild skill panel and upgrades its skills over the game socket. OpenGuildSkillWindow
 * sends a list request, and ReceiveData passes the sub-command 8 reply to InitGuildSkill.
 * InitGuildSkill builds one row per returned skill, and SetSkillMessage fills each row from the
 * school skill table and the guild building level. UpgradeGuildSkill sends a skill id and keeps it
 * in currentId. The sub-command 9 reply then uses that stored id to find and refresh the row whose
 * object name matches.
 */
using UnityEngine;

public class GuildSkillHandle : MonoBehaviour
{
	private GameSocket m_GameSocket;

	private DataBase m_DataBase;

	public GameObject m_GuildSkillWindow;

	private GameObject m_GuildSkillPrefab;

	/// <summary>
	/// Id of the most recent upgrade request. UpgradeGuildSkillResponse reads only bResult from the
	/// reply and finds the row through this field, so a second request sent before the first reply
	/// replaces it.
	/// </summary>
	private int currentId;

	/// <summary>
	/// Caches the socket, the database and the row prefab. OpenGuildSkillWindow and InitGuildSkill
	/// dereference these, so they depend on Start having run.
	/// </summary>
	private void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase = MainScript.GetDataBase;
		m_GuildSkillPrefab = Resources.Load("Windows/GuildSkill/GuildSkillPrefab") as GameObject;
	}

	/// <summary>
	/// The panel is created only when absent. The list request, which has an empty body, is sent on
	/// every call. Its reply arrives later as sub-command 8.
	/// </summary>
	public void OpenGuildSkillWindow()
	{
		if (m_GuildSkillWindow == null)
		{
			m_GuildSkillWindow = LoadResources.GetResourceObject("Windows/GuildSkill/GuildSkillPanel", MainScript.GetAnchor.transform);
			m_GuildSkillWindow.transform.localPosition = new Vector3(0f, 0f, -50f);
		}
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 21, 8);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		Debug.Log("数据发送成功");
	}

	public void CloseGuildSkillWindow()
	{
		if (m_GuildSkillWindow != null)
		{
			Object.Destroy(m_GuildSkillWindow);
			// Clearing the reference makes the next OpenGuildSkillWindow load a fresh panel.
			m_GuildSkillWindow = null;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void InitGuildSkill(CmdNode cmdNode)
	{
		GuildSkillNode guildSkillNode = (GuildSkillNode)cmdNode;
		int bLen = guildSkillNode.bLen;
		Debug.Log("len : " + bLen);
		// This needs the panel to exist already, so the list reply is expected only after
		// OpenGuildSkillWindow has run.
		GameObject gameObject = m_GuildSkillWindow.transform.FindChild("GuildSkillContent").gameObject;
		for (int i = 0; i < bLen; i++)
		{
			int nId = guildSkillNode.guildSkillList[i].nId;
			Debug.Log("guildSkillId : " + nId);
			// Id 0 is kept because it marks a skill not learned yet. Ids unknown to the school skill
			// table are skipped, but their row slot i is still reserved, leaving a gap.
			if (m_DataBase.schoolSkill.ContainsKey(nId) || nId == 0)
			{
				GameObject gameObject2 = Object.Instantiate(m_GuildSkillPrefab) as GameObject;
				gameObject2.transform.parent = gameObject.transform;
				// Rows step down 120 units from y = 150. For example, i = 0 gives 150 and i = 2
				// gives -90.
				gameObject2.transform.localPosition = new Vector3(0f, -120 * i + 150, -10f);
				gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
				// The one-based slot number is passed on so that SetSkillMessage can derive the
				// first-level id of an unlearned skill.
				int index = i + 1;
				SetSkillMessage(gameObject2, nId, index);
			}
		}
	}

	/// <summary>
	/// Returns the building level stored at index 5, or -1 when the school info or its list is
	/// missing or has fewer than six entries.
	/// </summary>
	public int GetGuildBuildingLv()
	{
		MySchoolInfo mySchoolInfo = m_GameSocket.m_SchoolMessage.m_MySchoolInfo;
		int result = 0;
		if (mySchoolInfo != null && mySchoolInfo.buildingLvList != null && mySchoolInfo.buildingLvList.Count > 5)
		{
			result = mySchoolInfo.buildingLvList[5];
			return result;
		}
		return -1;
	}

	/// <summary>
	/// Picks the id to display: the next learnable level of the skill. It sets num to that level,
	/// and num decides whether the upgrade button is enabled.
	/// </summary>
	public void SetSkillMessage(GameObject obj, int id, int index)
	{
		int guildBuildingLv = GetGuildBuildingLv();
		int num = 0;
		Debug.Log("当前建筑等级为  ： " + guildBuildingLv);
		if (id == 0)
		{
			// Unlearned skill: the first-level id is slot × 10000 + 1, so slot 2 gives 20001.
			id = index * 10000 + 1;
			num = m_DataBase.schoolSkill[id].m_nSkilllv;
			Debug.Log("当前技能的等级为  ： 0");
			Debug.Log("可以升级为  ： " + num);
		}
		else
		{
			num = m_DataBase.schoolSkill[id].m_nSkilllv;
			Debug.Log("当前技能的等级为  ： " + num);
			if (num <= 10)
			{
				// Higher levels use consecutive ids. A skill at id 20003 with level 3 shows 20004
				// when the table has it.
				id++;
				if (m_DataBase.schoolSkill.ContainsKey(id))
				{
					num = m_DataBase.schoolSkill[id].m_nSkilllv;
					Debug.Log("可以升级为  ： " + num);
				}
				else
				{
					// With no next entry, the row stays on the current id and num is set to 11.
					// The button then stays disabled unless the building level is at least 11.
					id--;
					num = 11;
					Debug.Log("无法继续升级  ： " + num);
				}
			}
		}
		Debug.Log("帮会技能id为(当前可以学习的)  ： " + id);
		// The row is named by its id so that UpgradeGuildSkillResponse can find it later.
		obj.transform.name = id.ToString();
		obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = m_DataBase.schoolSkill[id].m_sIcon;
		obj.transform.FindChild("BuffName").GetComponent<UILabel>().text = m_DataBase.schoolSkill[id].m_Name;
		obj.transform.FindChild("BuffLevel").GetComponent<UILabel>().text = "LV." + m_DataBase.schoolSkill[id].m_nSkilllv.ToString();
		obj.transform.FindChild("BuffDes").GetComponent<UILabel>().text = m_DataBase.schoolSkill[id].m_sText;
		obj.transform.FindChild("UpValue").GetComponent<UILabel>().text = m_DataBase.schoolSkill[id].m_nCost.ToString();
		GameObject gameObject = obj.transform.FindChild("UpgradeButton").gameObject;
		// Stores the displayed id on the button component.
		gameObject.GetComponent<UIGameButtonMessage>().index = id;
		// The button is enabled when the target level is no higher than the building level. For
		// example, a target of 3 with building level 5 enables it with the "btns_01" sprite.
		if (num <= guildBuildingLv)
		{
			gameObject.GetComponent<BoxCollider>().enabled = true;
			gameObject.GetComponentInChildren<UISprite>().spriteName = "btns_01";
			gameObject.GetComponentInChildren<UILabel>().text = "[e0be61]升 级";
		}
		else if (num > guildBuildingLv || num == 10)
		{
			gameObject.GetComponent<BoxCollider>().enabled = false;
			gameObject.GetComponentInChildren<UISprite>().spriteName = "btns_02";
			gameObject.GetComponentInChildren<UILabel>().text = "[969696]升 级";
		}
	}

	/// <summary>
	/// Writes the skill id as the request body. The id is recorded after sending for the reply
	/// handler to use.
	/// </summary>
	public void UpgradeGuildSkill(int id)
	{
		Debug.Log("点击了升级帮会技能");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 21, 9);
		m_GameSocket.m_SendCache.WriteInt(id);
		Debug.Log("当前升级的技能id为 ： " + id);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		Debug.Log("数据发送成功");
		currentId = id;
	}

	/// <summary>
	/// On success, matching rows are refreshed in place. On failure, codes 0 to 4 are logged, and
	/// only 3 and 4 show a floating tip.
	/// </summary>
	public void UpgradeGuildSkillResponse(CmdNode cmdNode)
	{
		Debug.Log("门派技能升级返回！当前的技能为 ： " + currentId);
		GuildSkillUpNode guildSkillUpNode = (GuildSkillUpNode)cmdNode;
		int bResult = guildSkillUpNode.bResult;
		if (bResult == 1)
		{
			// Unity's bool conversion on an object is false once it has been destroyed, so a
			// closed panel is not touched.
			if ((bool)m_GuildSkillWindow)
			{
				GameObject gameObject = m_GuildSkillWindow.transform.FindChild("GuildSkillContent").gameObject;
				for (int i = 0; i < gameObject.transform.childCount; i++)
				{
					GameObject gameObject2 = gameObject.transform.GetChild(i).gameObject;
					if (gameObject2.transform.name == currentId.ToString())
					{
						// Slot 0 is passed because currentId is a real skill id here, so the
						// slot-based id branch is not needed.
						SetSkillMessage(gameObject2, currentId, 0);
					}
				}
			}
			return;
		}
		switch (bResult)
		{
		case 0:
			Debug.Log("学习失败(技能id错误)");
			break;
		case 2:
			Debug.Log("没有门派");
			break;
		case 3:
			Debug.Log("贡献不足");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("贡献不足", new Vector3(0f, 0f, -1f));
			break;
		case 4:
			Debug.Log("技能等级已达到演武堂等级的上限");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("技能等级已达到演武堂等级的上限", new Vector3(0f, 0f, -1f));
			break;
		}
	}

	/// <summary>
	/// Routes a reply by sub-command: 8 builds the list and 9 handles an upgrade result. Other
	/// values are ignored.
	/// </summary>
	public void ReceiveData(CmdNode cmdNode)
	{
		switch (cmdNode.subCmd)
		{
		case 8:
			InitGuildSkill(cmdNode);
			break;
		case 9:
			UpgradeGuildSkillResponse(cmdNode);
			break;
		}
	}
}
