/*
 * Drives the guild boss UI from server replies that ReceiveData dispatches: the open result, the
 * prepare, active or ended status, live boss health and damage ranks, the player's own damage, and
 * the final account. The reply data is read from nodes on m_GameSocket.m_GuildBossMessage rather
 * than passed in. Several coroutines poll until the main interface window exists or battle ends,
 * restarting themselves. Both countdowns restart themselves by name once per second, which lets
 * StopCoroutine with that name halt them. The head and rank windows sit under the main panel, and
 * DeleteAllGuildBossUI destroys them together.
 */
using System.Collections;
using UnityEngine;

public class GuildbossHandle : MonoBehaviour
{
	private GameSocket m_GameSocket;

	private DataBase m_DataBase;

	private GameObject m_GuildBossHeadWindow;

	private GameObject mainPanel;

	private GameObject m_GuildBossRankWindow;

	private GameObject m_GuildBossAccountWindow;

	/// <summary>
	/// Filled in by CreateGuildBossHead. GuildUpdateBossPanel and the countdowns write to these
	/// whenever the head window exists.
	/// </summary>
	public GameObject GuildBOSSHead;

	public GameObject GuildBOSSLevel;

	public GameObject GuildBOSSName;

	public GameObject GuildLastTimeValue;

	public GameObject GuildBossRankInfo;

	public GameObject GuildBossMyInfo;

	/// <summary>
	/// Seconds left in the active phase. It is set by GuildUpdateBossPanel and counted down by
	/// SetGuildBossLastTime.
	/// </summary>
	private int m_GuildBossLastTime;

	/// <summary>
	/// Seconds left in the prepare phase, counted down by GuildBossPrepareSetTime.
	/// </summary>
	private int m_GuildBossPrepareTime;

	public bool m_IsInGuild;

	/// <summary>
	/// True while the rank window is slid out of view. MoveGuildBossRank toggles it, and
	/// CreateGuildBossHead resets it to false.
	/// </summary>
	public bool isHide;

	private void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
		m_DataBase = MainScript.GetDataBase;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each result code is logged. Codes 3 and 5 show no tip, and values outside 0 to 6 do nothing.
	/// </summary>
	public void GuildBossOpenResponse()
	{
		GuildBossOpenNode guildBossOpenNode = m_GameSocket.m_GuildBossMessage.m_GuildBossOpenNode;
		switch (guildBossOpenNode.bResult)
		{
		case 0:
			Debug.Log("数据错误");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("数据错误", new Vector3(0f, 0f, -1f));
			break;
		case 1:
			Debug.Log("boss开启成功");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("开启成功", new Vector3(0f, 0f, -1f));
			break;
		case 2:
			Debug.Log("玩家没有加入门派");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("玩家没有加入门派", new Vector3(0f, 0f, -1f));
			break;
		case 3:
			Debug.Log("没有权限开启活动");
			break;
		case 4:
			Debug.Log("今日次数已用完");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("今日次数已用完", new Vector3(0f, 0f, -1f));
			break;
		case 5:
			Debug.Log("门派资金不足");
			break;
		case 6:
			Debug.Log("门派boss已经开启");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("门派boss已经开启", new Vector3(0f, 0f, -1f));
			break;
		}
	}

	public IEnumerator GuildBossPrepareResponse()
	{
		Debug.LogWarning("门派boss   准备阶段返回");
		// Until the main window exists, the branch below waits 0.2 s and starts a fresh copy of
		// this coroutine, so the status is applied only once the main UI is up.
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
		{
			GuildBossPrepareNode gbNode = m_GameSocket.m_GuildBossMessage.m_GuildBossPrepareNode;
			int status = gbNode.bResult;
			int time = gbNode.sTime;
			Debug.Log("准备  status ： " + status + "  time : " + time);
			// Status 0 hides the top button and destroys the head and rank windows. Status 1 shows
			// the button, starts the prepare countdown and creates the head only when isInGuild
			// holds. Status 2 only shows the button. Other values do nothing.
			if (status == 0)
			{
				HideGuildBoss_Event();
				DeleteAllGuildBossUI();
				yield break;
			}
			if (status == 1)
			{
				GuildBossBegin_Event();
				m_GuildBossPrepareTime = m_GameSocket.m_GuildBossMessage.m_GuildBossPrepareNode.sTime;
				// Started by name so that ClearGuildBossStatus can stop it with
				// StopCoroutine("GuildBossPrepareSetTime").
				StartCoroutine("GuildBossPrepareSetTime");
				if (isInGuild())
				{
					StartCoroutine(CreateGuildBossHead());
				}
				yield break;
			}
			if (status == 2)
			{
				GuildBossBegin_Event();
				yield break;
			}
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(GuildBossPrepareResponse());
		}
	}

	/// <summary>
	/// True only when SetSceneId, given the current role info, returns 17.
	/// </summary>
	public bool isInGuild()
	{
		RoleInfoNode roleInfoNode = m_GameSocket.m_roleMessage.m_roleInfoNode;
		int num = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(roleInfoNode);
		if (num == 17)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each run decrements the counter, shows it, writes it back into the prepare node, waits one
	/// second and restarts by name. Starting from 3, the label shows 2, 1 and 0, and the run that
	/// finds 0 ends the loop.
	/// </summary>
	private IEnumerator GuildBossPrepareSetTime()
	{
		if (m_GuildBossPrepareTime <= 0)
		{
			m_GuildBossPrepareTime = 0;
			yield break;
		}
		Debug.LogWarning("准备倒计时  ： " + m_GuildBossPrepareTime);
		m_GuildBossPrepareTime--;
		m_GameSocket.m_GuildBossMessage.m_GuildBossPrepareNode.sTime = (short)m_GuildBossPrepareTime;
		if (GuildLastTimeValue != null)
		{
			GuildLastTimeValue.GetComponent<UILabel>().text = m_GuildBossPrepareTime.ToString();
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine("GuildBossPrepareSetTime");
	}

	/// <summary>
	/// Shows the top-right boss button by its scene path, then re-lays out the top buttons. This is
	/// skipped while the main window is absent.
	/// </summary>
	public void GuildBossBegin_Event()
	{
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
		{
			MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_9").active = true;
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
		}
	}

	/// <summary>
	/// Mirror of GuildBossBegin_Event: it hides the same button and re-lays out the top buttons.
	/// </summary>
	public void HideGuildBoss_Event()
	{
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
		{
			MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_9").active = false;
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
		}
	}

	/// <summary>
	/// Refuses when the boss building level is 3 or lower, which includes -1 for missing info. The
	/// cost is 500 + (level − 1) × 250, so level 4 costs 1250 and level 6 costs 1750. The confirm
	/// window names OpenGuildBossRequest as its action.
	/// </summary>
	public void SendOpenGuildBoss()
	{
		int guildBuildingBossLv = GetGuildBuildingBossLv();
		Debug.Log("开启帮派boss  boss等级为 ： " + guildBuildingBossLv);
		if (guildBuildingBossLv <= 3)
		{
			Debug.Log("试炼堂等级不足，无法开启门派boss");
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("试炼堂等级不足4级，无法开启boss", new Vector3(0f, 0f, -1f));
			return;
		}
		int num = 500 + (guildBuildingBossLv - 1) * 250;
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("开启门派BOSS需要消耗资金：\n[ffe600]" + num, "OpenGuildBossRequest", false);
	}

	/// <summary>
	/// Sends the open request with an empty body. Its result comes back through
	/// GuildBossOpenResponse.
	/// </summary>
	private void OpenGuildBossRequest()
	{
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 46, 0);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		Debug.Log("数据发送成功");
	}

	public int GetGuildBuildingBossLv()
	{
		MySchoolInfo mySchoolInfo = m_GameSocket.m_SchoolMessage.m_MySchoolInfo;
		int result = 0;
		// Requires at least five entries, since index 4 is read; a shorter list
		// reports -1.
		if (mySchoolInfo != null && mySchoolInfo.buildingLvList != null && mySchoolInfo.buildingLvList.Count > 4)
		{
			// Requires at least five entries, since index 4 is read; a shorter list reports -1.
			result = mySchoolInfo.buildingLvList[4];
			return result;
		}
		return -1;
	}

	/// <summary>
	/// Joining sends no boss packet here. It only asks SchoolMainPanelHandle to request entry into
	/// the school scene.
	/// </summary>
	public void SendJoinGuildBoss()
	{
		Debug.Log("发送参加帮会boss的协议");
		MainScript.GetAnchor.GetComponent<SchoolMainPanelHandle>().questIntoSchoolScene();
	}

	public IEnumerator CreateGuildBossHead()
	{
		// Polls every 0.5 s until the main window exists. The head window is then created once and
		// parented under M_MiddleRight.
		if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
		{
			if (m_GuildBossHeadWindow == null)
			{
				m_GuildBossHeadWindow = LoadResources.GetResourceObject("Windows/GuildBoss/GuildBossHeadPanel", MainScript.GetAnchor.transform);
				mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
				m_GuildBossHeadWindow.transform.parent = mainPanel.transform.FindChild("M_MiddleRight");
				m_GuildBossHeadWindow.transform.localPosition = new Vector3(-730f, 0f, -1f);
			}
			isHide = false;
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
			// The rank window is created before the monster check, so it appears even when that
			// lookup fails.
			CreateGuildBossRank();
			// Fixed monster key for the boss. GuildUpdateBossPanel reads the same key, so the two
			// must agree.
			int num = 1058001;
			if (!m_DataBase.monster.ContainsKey(num))
			{
				Debug.Log("boss id  不存在！");
				yield break;
			}
			GuildBOSSHead = m_GuildBossHeadWindow.transform.FindChild("BOSSHead").gameObject;
			GuildBOSSLevel = m_GuildBossHeadWindow.transform.FindChild("BOSSLevel").gameObject;
			GuildBOSSName = m_GuildBossHeadWindow.transform.FindChild("BOSSName").gameObject;
			GuildLastTimeValue = m_GuildBossHeadWindow.transform.FindChild("LastTimeValue").gameObject;
			GuildBossPrepareNode gbNode = m_GameSocket.m_GuildBossMessage.m_GuildBossPrepareNode;
			int status = gbNode.bResult;
			Debug.LogWarning("创建boss头像  状态为(0 - 结束 1 - 准备阶段 2 - 活动阶段)  ： " + status);
			// During preparation, placeholders hide the boss's head, level and name. Any other
			// status shows the table entry.
			if (status == 1)
			{
				m_GuildBossHeadWindow.transform.FindChild("LastTimeDes").GetComponent<UILabel>().text = "准备阶段:";
				GuildBOSSHead.GetComponent<UISprite>().spriteName = "head_blank";
				GuildBOSSLevel.GetComponent<UILabel>().text = "?";
				GuildBOSSName.GetComponent<UILabel>().text = "????";
			}
			else
			{
				m_GuildBossHeadWindow.transform.FindChild("LastTimeDes").GetComponent<UILabel>().text = "剩余时间:";
				GuildBOSSHead.GetComponent<UISprite>().spriteName = m_DataBase.monster[num].m_strHead;
				GuildBOSSLevel.GetComponent<UILabel>().text = m_DataBase.monster[num].m_nLevel.ToString();
				GuildBOSSName.GetComponent<UILabel>().text = m_DataBase.monster[num].m_strName;
			}
			GuildBOSSHead.GetComponent<UISprite>().MakePixelPerfect();
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(CreateGuildBossHead());
		}
	}

	/// <summary>
	/// Creates the rank window once under M_TopLeft. Every call clears the four labels, so ranks
	/// from an earlier run are not shown.
	/// </summary>
	public void CreateGuildBossRank()
	{
		if (m_GuildBossRankWindow == null)
		{
			m_GuildBossRankWindow = LoadResources.GetResourceObject("Windows/GuildBoss/GuildBossRank", MainScript.GetAnchor.transform);
			mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
			m_GuildBossRankWindow.transform.parent = mainPanel.transform.FindChild("M_TopLeft");
			m_GuildBossRankWindow.transform.localPosition = new Vector3(-467f, -454f, -1f);
		}
		GuildBossRankInfo = m_GuildBossRankWindow.transform.FindChild("GuildBossCurrentPlayinfo").gameObject;
		GuildBossMyInfo = m_GuildBossRankWindow.transform.FindChild("My").gameObject;
		GuildBossMyInfo.transform.FindChild("MyName").GetComponent<UILabel>().text = string.Empty;
		GuildBossMyInfo.transform.FindChild("MyValue").GetComponent<UILabel>().text = string.Empty;
		GuildBossRankInfo.transform.FindChild("pelyerInfo").GetComponent<UILabel>().text = string.Empty;
		GuildBossRankInfo.transform.FindChild("percent").GetComponent<UILabel>().text = string.Empty;
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().MoveOutIcon();
	}

	/// <summary>
	/// Toggles the rank window between x = -467 and x = -716 and mirrors the arrow sprite by
	/// negating its x scale. The rank window must already exist.
	/// </summary>
	public void MoveGuildBossRank()
	{
		GameObject gameObject = m_GuildBossRankWindow.transform.FindChild("BG/Sprite (bu_zoom)").gameObject;
		if (isHide)
		{
			m_GuildBossRankWindow.transform.localPosition = new Vector3(-467f, -454f, -1f);
			gameObject.transform.localScale = new Vector3(20f, 37f, 1f);
			isHide = false;
		}
		else
		{
			m_GuildBossRankWindow.transform.localPosition = new Vector3(-716f, -454f, -1f);
			gameObject.transform.localScale = new Vector3(-20f, 37f, 1f);
			isHide = true;
		}
	}

	/// <summary>
	/// Destroys the head and rank windows and clears their references so that later calls recreate
	/// them. The account window is left alone.
	/// </summary>
	public void DeleteAllGuildBossUI()
	{
		if (m_GuildBossHeadWindow != null)
		{
			Object.Destroy(m_GuildBossHeadWindow);
			m_GuildBossHeadWindow = null;
		}
		if (m_GuildBossRankWindow != null)
		{
			Object.Destroy(m_GuildBossRankWindow);
			m_GuildBossRankWindow = null;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Resets the prepare node and stops both countdowns by name. The windows are not destroyed.
	/// </summary>
	public void ClearGuildBossStatus()
	{
		m_GameSocket.m_GuildBossMessage.m_GuildBossPrepareNode.Clear();
		StopCoroutine("SetGuildBossLastTime");
		StopCoroutine("GuildBossPrepareSetTime");
	}

	/// <summary>
	/// Sends the battle-end request with an empty body.
	/// </summary>
	public void SendGuildBossBattleEnd()
	{
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 46, 5);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
		Debug.Log("数据发送成功");
	}

	public void CheckGuildBossStatus()
	{
		GuildBossPrepareNode guildBossPrepareNode = m_GameSocket.m_GuildBossMessage.m_GuildBossPrepareNode;
		int bResult = guildBossPrepareNode.bResult;
		Debug.Log("进入门派驻地，当前boss状态为（0 - 结束 1 - 准备阶段 2 - 活动阶段）  ：  " + bResult);
		// Any non-zero status, prepare or active, rebuilds the head and rank windows.
		if (bResult != 0)
		{
			StartCoroutine(CreateGuildBossHead());
		}
	}

	public void GuildUpdateBossPanel()
	{
		Debug.LogWarning("更新boss信息");
		if (m_GuildBossHeadWindow != null)
		{
			// Moves the head window back to its default spot.
			m_GuildBossHeadWindow.transform.localPosition = new Vector3(-730f, 0f, -1f);
		}
		GuildBossMessageNode guildBossMessageNode = m_GameSocket.m_GuildBossMessage.m_GuildBossMessageNode;
		int nAllBlood = guildBossMessageNode.nAllBlood;
		int nNowBlood = guildBossMessageNode.nNowBlood;
		int nLastTime = guildBossMessageNode.nLastTime;
		Debug.LogWarning("总血量 ： " + nAllBlood + "  当前血量 ： " + nNowBlood + "  剩余时间  ： " + nLastTime);
		m_GuildBossLastTime = nLastTime;
		// Zeroing the prepare time makes the next tick of a running prepare countdown end it.
		// Stopping before starting keeps a single last-time countdown running.
		m_GuildBossPrepareTime = 0;
		StopCoroutine("SetGuildBossLastTime");
		StartCoroutine("SetGuildBossLastTime");
		int key = 1058001;
		if (m_GuildBossHeadWindow != null)
		{
			m_GuildBossHeadWindow.transform.FindChild("LastTimeDes").GetComponent<UILabel>().text = "剩余时间:";
			GuildBOSSHead.GetComponent<UISprite>().spriteName = m_DataBase.monster[key].m_strHead;
			GuildBOSSLevel.GetComponent<UILabel>().text = m_DataBase.monster[key].m_nLevel.ToString();
			GuildBOSSName.GetComponent<UILabel>().text = m_DataBase.monster[key].m_strName;
			// Four bars each cover a quarter of total health. With a total of 1000 and a current
			// value of 600, bars 0 and 1 are full and bar 2 gets (600 − 500) / 250 = 0.4.
			for (int i = 0; i < 4; i++)
			{
				UIFilledSprite component = m_GuildBossHeadWindow.transform.FindChild("Current_BloodValue" + i).GetComponent<UIFilledSprite>();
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
		if (m_GuildBossRankWindow != null)
		{
			string text = string.Empty;
			string text2 = string.Empty;
			// Names and percentages go into two labels, one line per entry, so their lines stay
			// aligned. Share is damage / total, floored at 0.0001 so it shows at least "0.01%".
			// For example, 37 of 1000 shows "3.70%".
			for (int j = 0; j < guildBossMessageNode.bLen; j++)
			{
				text = text + (j + 1) + "  " + guildBossMessageNode.dpsList[j].name + "\n";
				float num = (float)guildBossMessageNode.dpsList[j].nDamage / (float)nAllBlood;
				if ((double)num < 0.0001)
				{
					num = 0.0001f;
				}
				text2 = text2 + (num * 100f).ToString("0.00") + "%\n";
			}
			GuildBossRankInfo.transform.FindChild("pelyerInfo").GetComponent<UILabel>().text = text;
			GuildBossRankInfo.transform.FindChild("percent").GetComponent<UILabel>().text = text2;
		}
	}

	/// <summary>
	/// Same self-restarting countdown as the prepare timer. It does not write back to any node.
	/// </summary>
	public IEnumerator SetGuildBossLastTime()
	{
		if (m_GuildBossLastTime <= 0)
		{
			m_GuildBossLastTime = 0;
			yield break;
		}
		m_GuildBossLastTime--;
		if (GuildLastTimeValue != null)
		{
			GuildLastTimeValue.GetComponent<UILabel>().text = m_GuildBossLastTime.ToString();
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine("SetGuildBossLastTime");
	}

	/// <summary>
	/// Does nothing without the rank window. The total health comes from the latest boss message
	/// node. When own damage is 0, MyValue keeps its previous text, which CreateGuildBossRank
	/// clears.
	/// </summary>
	public void UpdateMyMessage()
	{
		if (!(m_GuildBossRankWindow != null))
		{
			return;
		}
		GuildBossMyNode guildBossMyNode = m_GameSocket.m_GuildBossMessage.m_GuildBossMyNode;
		GuildBossMessageNode guildBossMessageNode = m_GameSocket.m_GuildBossMessage.m_GuildBossMessageNode;
		int nAllBlood = guildBossMessageNode.nAllBlood;
		GuildBossMyInfo.transform.FindChild("MyName").GetComponent<UILabel>().text = m_GameSocket.m_roleMessage.m_roleInfoNode.sRoleName;
		if (guildBossMyNode.nDamage != 0)
		{
			float num = (float)guildBossMyNode.nDamage / (float)nAllBlood;
			if ((double)num < 0.0001)
			{
				num = 0.0001f;
			}
			GuildBossMyInfo.transform.FindChild("MyValue").GetComponent<UILabel>().text = (num * 100f).ToString("0.00") + "%";
		}
	}

	/// <summary>
	/// While battle is active, it waits 0.2 s and starts a fresh copy of itself. Afterwards it
	/// removes the head and rank windows, shows the account window once in front at z = -400, and
	/// hides the last-hit row when lastHit is 0.
	/// </summary>
	public IEnumerator GuildBossAccountResponse()
	{
		if (!BattleHandle.m_bBattleState)
		{
			DeleteAllGuildBossUI();
			if (m_GuildBossAccountWindow == null)
			{
				m_GuildBossAccountWindow = LoadResources.GetResourceObject("Windows/GuildBoss/GuildBossAccount", MainScript.GetAnchor.transform);
				m_GuildBossAccountWindow.transform.localPosition = new Vector3(0f, 0f, -400f);
			}
			GuildBossAccountNode gbaNode = m_GameSocket.m_GuildBossMessage.m_GuildBossAccountNode;
			int silver = gbaNode.nSilver;
			int lastHit = gbaNode.nLastHit;
			Debug.LogWarning("门派boss结算 silver : " + silver + "   lastHit : " + lastHit);
			m_GuildBossAccountWindow.transform.FindChild("Silver/Value").GetComponent<UILabel>().text = silver.ToString();
			if (lastHit == 0)
			{
				m_GuildBossAccountWindow.transform.FindChild("LastHit").gameObject.SetActive(false);
			}
			else
			{
				m_GuildBossAccountWindow.transform.FindChild("LastHit").gameObject.SetActive(true);
				m_GuildBossAccountWindow.transform.FindChild("LastHit/Value").GetComponent<UILabel>().text = lastHit.ToString();
			}
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(GuildBossAccountResponse());
		}
	}

	/// <summary>
	/// Destroys the account window and clears its reference, then unloads unused assets and runs
	/// garbage collection.
	/// </summary>
	public void GuildBossAccount_Close_Event()
	{
		if (m_GuildBossAccountWindow != null)
		{
			Object.Destroy(m_GuildBossAccountWindow);
			m_GuildBossAccountWindow = null;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// The prepare and account replies start coroutines because their handlers may wait. The other
	/// replies are handled at once.
	/// </summary>
	public void ReceiveData(ReceiveState state)
	{
		switch (state)
		{
		case ReceiveState.GuildBossOpen:
			GuildBossOpenResponse();
			break;
		case ReceiveState.GuildBossPrepare:
			StartCoroutine(GuildBossPrepareResponse());
			break;
		case ReceiveState.GuildBossMessage:
			GuildUpdateBossPanel();
			break;
		case ReceiveState.GuildBossMy:
			UpdateMyMessage();
			break;
		case ReceiveState.GuildBossAccount:
			StartCoroutine(GuildBossAccountResponse());
			break;
		}
	}
}
