/*
 * Tears a battle down and prepares its visual assets. BattleClick_End_Event restores the field
 * scene, resets the battle flags and hands follow-up work to the mode that started the fight, then
 * starts the TaskBattleHandle and BattleEndMapHandle coroutines. CreateEffect instantiates every
 * fly and hit effect the battle can use under the play and other objects, named after their
 * resource, so the UserSkill coroutines can find them by name and play them. CreateParenter spawns
 * both sides' partner models hidden. The Remove methods destroy these objects again, and Update
 * starts one BattleRound coroutine each time m_bStartBattle and isRoundStart are both set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleHandle : MonoBehaviour
{
	/// <summary>
	/// Called when the battle is dismissed. The ladder branch here runs only when isTianti is true,
	/// and the one near the end only when it is false, so at most one of them destroys playerMine
	/// and sends the result.
	/// </summary>
	private void BattleClick_End_Event()
	{
		MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform.localPosition = new Vector3(0f, 0f, 10f);
		ClearAllBattleMemory();
		if (playerMine != null)
		{
			// The school name label under the shadow is shown again for the field view.
			playerMine.transform.FindChild("shadow(Clone)/schoolName").active = true;
		}
		if (Tianti_UITiantiHandle.instance.isTianti)
		{
			UnityEngine.Object.Destroy(playerMine);
			Tianti_UITiantiHandle.instance.SendResult();
		}
		isBattleing = false;
		if (m_gBattleUI != null)
		{
			m_gBattleUI.GetComponent<UIBattleHandle>().StopAllCoroutines();
		}
		// This stops every coroutine on this component, including a running BattleRound. The
		// coroutines this method starts afterwards are not affected, because they begin after this
		// call.
		StopAllCoroutines();
		// Once m_gBattleUI has been destroyed and nulled below, a repeated call skips the reset
		// and the per-mode dispatch but still runs the tail of the method.
		if (m_gBattleUI != null)
		{
			m_bBattleState = false;
			m_bEndBattle = false;
			BattleEndFlag = false;
			m_nCurRound = 0;
			MainScript.m_GameSocket.m_battleMessage.m_BattleEndNode.Clear();
			LoadResources.DestoryObject(m_gBattleUI);
			m_gBattleUI = null;
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_SceneCamera.orthographicSize = ConversionState.SCENE_CAMERA_SIZE;
			log.Debug("play.m_Pos : " + play.m_Pos);
			if (playerMine != null)
			{
				// Returns the model from its battle pose to the saved field position, unit scale,
				// the 330 degree tilt and the role scale of 220.
				playerMine.transform.localPosition = play.m_Pos;
				playerMine.transform.localScale = Vector3.one;
				playerMine.transform.localEulerAngles = new Vector3(330f, 0f, 0f);
				playerMine.transform.FindChild("Role").localScale = new Vector3(220f, 220f, 220f);
				playerMine.transform.FindChild("shadow(Clone)").localScale = new Vector3(1f, 1f, 1f);
				ShowHorse();
				play.m_state = RoleState.SCENCE;
			}
			else
			{
				log.Error("找不到playerMine");
			}
			log.Warn("m_BattleComeFormType:" + m_BattleComeFormType);
			// NONE, TASK, JIANGHUTIAOZHAN, HUASHANLUNJIAN, GUDONGQIYU, BLACKANDWHITE, HUNTING and
			// SCHOOL_FIGHT leave m_BattleComeFormType as it is. WORLDBOSS, RAID and GUILDBOSS
			// always reset it to NONE, and THUGGERYTASK resets it only on a loss.
			switch (m_BattleComeFormType)
			{
			case BattleComeFormType.NONE:
			case BattleComeFormType.TASK:
				// The popup is written only for a lost battle outside every ladder state.
				if (!Tianti_UITiantiHandle.instance.isTianti && !isBattleWin && !Tianti_UITiantiHandle.instance.isTiantiBattle)
				{
					MainScript.m_GameSocket.m_beginMsg.m_firstChargePopup.Write();
				}
				// Task completion is deferred to a coroutine, which waits half a second before it
				// reads the task message.
				StartCoroutine(TaskBattleHandle());
				break;
			case BattleComeFormType.JIANGHUTIAOZHAN:
				log.Warn("当前为江湖挑战战斗状态！！！");
				// The component is added on demand, so the call below always finds one.
				if (MainScript.GetAnchor.GetComponent<JiangHuChallengeHandle>() == null)
				{
					MainScript.GetAnchor.AddComponent<JiangHuChallengeHandle>();
				}
				MainScript.GetAnchor.GetComponent<JiangHuChallengeHandle>().AfterJiangHuChallengeBattle();
				break;
			case BattleComeFormType.THUGGERYTASK:
				if (!Tianti_UITiantiHandle.instance.isTianti && !isBattleWin && !Tianti_UITiantiHandle.instance.isTiantiBattle)
				{
					MainScript.m_GameSocket.m_beginMsg.m_firstChargePopup.Write();
				}
				if (isBattleWin)
				{
					MainScript.GetAnchor.GetComponent<TaskHandle>().ThuggeryDelete();
					log.Debug("当前为密函任务状态！！！");
				}
				else
				{
					m_BattleComeFormType = BattleComeFormType.NONE;
				}
				break;
			case BattleComeFormType.HUASHANLUNJIAN:
				MainScript.GetAnchor.GetComponent<UIHuaShan>().HuaShanAfterBattleHandle();
				break;
			case BattleComeFormType.GUDONGQIYU:
				MainScript.GetAnchor.GetComponent<HoleAdventureHandle>().AfterHoleBattle();
				break;
			case BattleComeFormType.WORLDBOSS:
				// On the world boss map, the saved position is replaced with a fixed point before
				// the player is placed again.
				if (MainScript.GetAnchor.GetComponent<WorldBossHandle>().IsWorldBossMap())
				{
					play.m_Pos = new Vector3(470f, 5291f, -2000f);
				}
				if (playerMine != null)
				{
					playerMine.transform.localPosition = play.m_Pos;
				}
				else
				{
					log.Error("找不到playerMine");
				}
				MainScript.GetAnchor.GetComponent<WorldBossHandle>().SendWorldBossBattleEnd();
				m_BattleComeFormType = BattleComeFormType.NONE;
				break;
			case BattleComeFormType.BLACKANDWHITE:
				if (isBattleWin)
				{
					MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().BattleEndWin();
				}
				else
				{
					log.Warn("输了");
					MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().BattleEndFail();
				}
				MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteBattleEnd();
				break;
			case BattleComeFormType.RAID:
				log.Warn("副本小怪战斗退出！ 是否打赢战斗  ： " + isBattleWin);
				if (!isBattleWin)
				{
					MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().BattleFail_Event();
					// The rival monster id indexes the monster table. A loss against an entry
					// whose m_nBoss is 1 also flags the raid as failed.
					if (MainScript.GetDataBase.monster[MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode.m_nRivalID].m_nBoss == 1)
					{
						MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().isFailRaid = true;
					}
				}
				m_BattleComeFormType = BattleComeFormType.NONE;
				break;
			case BattleComeFormType.HUNTING:
				log.Warn("大逃杀战斗结束！！！！！！！");
				MainScript.GetAnchor.GetComponent<UIHuntingHandle>().SendHuntingBattleEnd();
				break;
			case BattleComeFormType.SCHOOL_FIGHT:
				log.Warn("门派战 战斗结束！！！！！！！");
				MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().m_bFightCountDownEnd = true;
				MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().m_bSchoolFightFailed = false;
				break;
			case BattleComeFormType.GUILDBOSS:
				// The role's isDead flag is set to the opposite of isBattleWin before the end
				// message is sent.
				if (!isBattleWin)
				{
					MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.GetComponent<Role>().isDead = true;
				}
				else
				{
					MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine.GetComponent<Role>().isDead = false;
				}
				MainScript.GetAnchor.GetComponent<GuildbossHandle>().SendGuildBossBattleEnd();
				m_BattleComeFormType = BattleComeFormType.NONE;
				break;
			}
			ConversionState.setSceneCamera();
			// The scene id is taken from the role info and indexes the scene table, and that
			// scene's music is played with the looping flag set to true.
			int num = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
			BaseSceneTemplate baseSceneTemplate = MainScript.GetDataBase.scene[num];
			MainScript.GetAnchor.GetComponent<MusicManager>().Play(baseSceneTemplate.m_strMusic, true);
			if (MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>() != null)
			{
				MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>().CloseView();
			}
		}
		// This runs even when the battle UI was already gone, so the map button is locked on every
		// call.
		StartCoroutine(BattleEndMapHandle());
		// A pending scene switch takes precedence, so the locate position is used only when no
		// switch is pending.
		if (MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().battleChangeScene)
		{
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SwitchScene();
		}
		else if (MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().battleLocateFlag)
		{
			log.Error("战斗完成后定位");
			Vector3 pos = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().battleLocatePos;
			MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().LocateMe(pos);
		}
		if (Tianti_UITiantiHandle.instance.isTiantiBattle && !Tianti_UITiantiHandle.instance.isTianti)
		{
			UnityEngine.Object.Destroy(playerMine);
			Tianti_UITiantiHandle.instance.SendResult();
		}
		// Cleared on every path, so the next battle starts without the ladder flag.
		Tianti_UITiantiHandle.instance.isTiantiBattle = false;
	}

	/// <summary>
	/// Disables the collider on the top-right map label for three seconds. WaitForSeconds uses
	/// scaled time, so the delay stretches when Time.timeScale is below 1.
	/// </summary>
	private IEnumerator BattleEndMapHandle()
	{
		Transform mapButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/Map_Label");
		mapButton.GetComponent<BoxCollider>().enabled = false;
		yield return new WaitForSeconds(3f);
		mapButton.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Finishes quest bookkeeping after a battle. It does nothing unless battleComplete is set.
	/// Quest types other than MAIN and SUB only get their flags cleared. For MAIN and SUB it
	/// completes the target, marks the task node COMPLETED, refreshes the quest bar, then clears
	/// battleComplete and battleType.
	/// </summary>
	public IEnumerator TaskBattleHandle()
	{
		yield return new WaitForSeconds(0.5f);
		log.Debug("m_GameSocket.m_taskMessage.battleComplete:" + m_GameSocket.m_taskMessage.battleComplete);
		if (!m_GameSocket.m_taskMessage.battleComplete)
		{
			yield break;
		}
		QUESTTYPE battleType = m_GameSocket.m_taskMessage.battleType;
		log.Warn("battleType" + battleType);
		log.Debug("战斗结束后处理任务");
		if (battleType != QUESTTYPE.MAIN && battleType != QUESTTYPE.SUB)
		{
			log.Debug("循环任务不需要处理");
			m_GameSocket.m_taskMessage.battleComplete = false;
			m_GameSocket.m_taskMessage.battleType = QUESTTYPE.NONE;
			yield break;
		}
		int curTaskId = MainScript.GetAnchor.GetComponent<UITask>().curTaskId;
		if (battleType == QUESTTYPE.MAIN || battleType == QUESTTYPE.SUB)
		{
			MainScript.GetAnchor.GetComponent<TaskHandle>().CompleteTargetHandle(battleType, curTaskId);
		}
		TaskManageNode taskManageNode = m_GameSocket.taskCon.GetSubTask(curTaskId);
		if (taskManageNode == null)
		{
			// Fallback when curTaskId has no sub-task: the enum value minus one indexes taskList,
			// so a type whose value is 1 reads taskList[0].
			taskManageNode = m_GameSocket.taskCon.taskList[(int)m_GameSocket.m_taskMessage.battleType - 1];
		}
		taskManageNode.nState = QUESTSTATUS.COMPLETED;
		MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
		m_GameSocket.m_taskMessage.battleComplete = false;
		m_GameSocket.m_taskMessage.battleType = QUESTTYPE.NONE;
		log.Debug("m_BattleComeFormType  当前战斗状态为：  " + m_BattleComeFormType);
	}

	/// <summary>
	/// Percentage roll. Random.Range with int bounds excludes the maximum, so num is 0 to 99. For
	/// nTrigger 30, values 0 to 29 succeed, which is 30 chances in 100. A value of 100 or more
	/// always succeeds, and 0 returns false without rolling.
	/// </summary>
	private bool isTrigger(int nTrigger)
	{
		if (nTrigger == 0)
		{
			return false;
		}
		int num = UnityEngine.Random.Range(0, 100);
		if (num < nTrigger)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The integer maximum is exclusive, so this returns only 1 or 2.
	/// </summary>
	private int RandomLayer()
	{
		return UnityEngine.Random.Range(1, 3);
	}

	/// <summary>
	/// Picks a slot from 0 to 3 that differs from num. On a collision it shifts to a neighbour: 0
	/// becomes 1, 3 becomes 2, 1 becomes 0 and 2 becomes 1. As a result, colliding rolls land more
	/// often on those neighbours.
	/// </summary>
	private int RandomPos(int num)
	{
		int num2 = 0;
		num2 = UnityEngine.Random.Range(0, 4);
		if (num2 == num)
		{
			if (num2 == 0)
			{
				num2++;
			}
			else if (num2 == 3)
			{
				num2--;
			}
			else
			{
				num2--;
			}
		}
		return num2;
	}

	/// <summary>
	/// isRoundStart is cleared before the coroutine starts, so each round is launched once. The
	/// flag has to be set true again before the next round can begin.
	/// </summary>
	private void Update()
	{
		if (m_bStartBattle && isRoundStart)
		{
			log.Debug("+++++++++++cur round:" + m_nCurRound + "++++++++++");
			isRoundStart = false;
			StartCoroutine(BattleRound(m_nCurRound));
		}
	}

	/// <summary>
	/// Splits a number into its decimal digits: 305 gives [3, 0, 5]. A negative value's '-'
	/// character makes Convert.ToInt32 throw a FormatException.
	/// </summary>
	private int[] GetIntGroud(int nHamge)
	{
		int[] array = new int[nHamge.ToString().Length];
		int num = 0;
		string text = nHamge.ToString();
		foreach (char c in text)
		{
			array[num] = Convert.ToInt32(c.ToString());
			num++;
		}
		return array;
	}

	/// <summary>
	/// Adds MActionPlayer only on the first call and loads its curve from Resources under
	/// ActionModel, choosing the curve by type. Later calls reuse the existing player and only
	/// re-enable it, whatever type they pass. An unlisted type leaves the name empty and loads the
	/// path "ActionModel/".
	/// </summary>
	public void MotionCurve(GameObject o, MotionCurveActionType type)
	{
		MActionPlayer mActionPlayer = o.GetComponent<MActionPlayer>();
		if (mActionPlayer == null)
		{
			mActionPlayer = o.AddComponent<MActionPlayer>();
			string text = string.Empty;
			switch (type)
			{
			case MotionCurveActionType.Monster:
				text = "monster_SHOWUP";
				break;
			case MotionCurveActionType.Parent:
				text = "partner_BSHOW1";
				break;
			case MotionCurveActionType.Role:
				text = "role1001_BSHOW1";
				break;
			}
			GameObject gameObject = Resources.Load("ActionModel/" + text) as GameObject;
			mActionPlayer.m_aCurve = gameObject.GetComponent<MActionCurveAnimaction>();
		}
		mActionPlayer.enabled = true;
	}

	/// <summary>
	/// Returns the slot next to the defender on the side away from the attacker, kept within 0 to
	/// 3. For example, def 1 and atk 0 give 2; def 3 and atk 1 give 4, which is clamped to 2; def 0
	/// and atk 2 give -1, which becomes 1. When the two are equal, 0 gives 1, 3 gives 2, and
	/// anything else gives def minus 1.
	/// </summary>
	private int GetNumPos(int defPosNum, int atkPosNum)
	{
		int num = 0;
		if (atkPosNum < defPosNum)
		{
			defPosNum++;
			num = defPosNum;
			if (num > 3)
			{
				num = 2;
			}
			return num;
		}
		if (atkPosNum > defPosNum)
		{
			defPosNum--;
			num = defPosNum;
			if (num < 0)
			{
				num = 1;
			}
			return num;
		}
		if (defPosNum == 0)
		{
			return num = 1;
		}
		if (defPosNum == 3)
		{
			return num = 2;
		}
		defPosNum--;
		return defPosNum;
	}

	/// <summary>
	/// Collects unique effect names for the battle. list holds effects shown on the player's side:
	/// its own fly effects and the rival's hit effects. list2 holds effects shown on the rival's
	/// side. Each effect is instantiated once under play or other, depending on the list, and then
	/// InitEffect is started.
	/// </summary>
	private void CreateEffect()
	{
		BattleRequestNode m_BattleRequestNode = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
		List<string> list = new List<string>();
		List<string> list2 = new List<string>();
		List<int> list3 = new List<int>();
		List<int> list4 = new List<int>();
		for (int i = 0; i < m_BattleRequestNode.m_nMoveID.Length; i++)
		{
			if (MainScript.GetDataBase.GetSkill(m_BattleRequestNode.m_nMoveID[i]) == null)
			{
				// Move ids without a template become 0, so skill 0 must exist. Otherwise the
				// lookup below returns null and reading m_nForms throws.
				m_BattleRequestNode.m_nMoveID[i] = 0;
			}
			BaseSkillTemplate skill = MainScript.GetDataBase.GetSkill(m_BattleRequestNode.m_nMoveID[i]);
			// A nonzero m_nForms is the id of another skill whose effects are also preloaded.
			// list3 ensures each forms id is expanded only once.
			if (!list3.Contains(skill.m_nForms) && skill.m_nForms != 0)
			{
				list3.Add(skill.m_nForms);
				BaseSkillTemplate skill2 = MainScript.GetDataBase.GetSkill(skill.m_nForms);
				string m_strFlyEff = skill2.m_strFlyEff;
				string m_strHitEff = skill2.m_strHitEff;
				if (!list.Contains(m_strFlyEff))
				{
					list.Add(m_strFlyEff);
				}
				if (!list2.Contains(m_strHitEff))
				{
					list2.Add(m_strHitEff);
				}
			}
			if (!list.Contains(skill.m_strFlyEff))
			{
				list.Add(skill.m_strFlyEff);
			}
			if (!list2.Contains(skill.m_strHitEff))
			{
				list2.Add(skill.m_strHitEff);
			}
		}
		for (int j = 0; j < m_BattleRequestNode.m_nPartnerID.Length; j++)
		{
			BasePartnerTemplate basePartnerTemplate = MainScript.GetDataBase.partner[m_BattleRequestNode.m_nPartnerID[j]];
			// A partner whose skill group string yields null is skipped. Only the first skill of
			// each group contributes effects.
			int[] array = ConversionState.StringToConIntGround(basePartnerTemplate.m_strSkillGroup);
			if (array == null)
			{
				continue;
			}
			BaseSkillTemplate skill3 = MainScript.GetDataBase.GetSkill(array[0]);
			if (!list4.Contains(skill3.m_nForms) && skill3.m_nForms != 0)
			{
				list4.Add(skill3.m_nForms);
			}
			if (!list.Contains(skill3.m_strFlyEff))
			{
				list.Add(skill3.m_strFlyEff);
			}
			if (!list2.Contains(skill3.m_strHitEff))
			{
				list2.Add(skill3.m_strHitEff);
			}
		}
		for (int k = 0; k < m_BattleRequestNode.m_nRivalMoveID.Length; k++)
		{
			if (MainScript.GetDataBase.GetSkill(m_BattleRequestNode.m_nRivalMoveID[k]) == null)
			{
				continue;
			}
			BaseSkillTemplate skill4 = MainScript.GetDataBase.GetSkill(m_BattleRequestNode.m_nRivalMoveID[k]);
			if (!list4.Contains(skill4.m_nForms) && skill4.m_nForms != 0)
			{
				list4.Add(skill4.m_nForms);
				BaseSkillTemplate skill5 = MainScript.GetDataBase.GetSkill(skill4.m_nForms);
				string m_strFlyEff2 = skill5.m_strFlyEff;
				string m_strHitEff2 = skill5.m_strHitEff;
				if (!list2.Contains(m_strFlyEff2))
				{
					list2.Add(m_strFlyEff2);
				}
				if (!list.Contains(m_strHitEff2))
				{
					list.Add(m_strHitEff2);
				}
			}
			if (!list2.Contains(skill4.m_strFlyEff))
			{
				list2.Add(skill4.m_strFlyEff);
			}
			if (!list.Contains(skill4.m_strHitEff))
			{
				list.Add(skill4.m_strHitEff);
			}
		}
		for (int l = 0; l < m_BattleRequestNode.m_nRivalPartnerID.Length; l++)
		{
			BasePartnerTemplate basePartnerTemplate2 = MainScript.GetDataBase.partner[m_BattleRequestNode.m_nRivalPartnerID[l]];
			int[] array2 = ConversionState.StringToConIntGround(basePartnerTemplate2.m_strSkillGroup);
			if (array2 == null)
			{
				continue;
			}
			BaseSkillTemplate skill6 = MainScript.GetDataBase.GetSkill(array2[0]);
			if (!list2.Contains(skill6.m_strFlyEff))
			{
				list2.Add(skill6.m_strFlyEff);
			}
			if (!list.Contains(skill6.m_strHitEff))
			{
				list.Add(skill6.m_strHitEff);
			}
		}
		m_PlayEffect = new GameObject[list.Count];
		for (int m = 0; m < list.Count; m++)
		{
			// Each effect is parked 2000 units along local x with its handler disabled and looping
			// on. Its name is set to the effect string so that UserSkill's FindChild can locate
			// it. A failed load leaves a null slot in the array and is logged.
			m_PlayEffect[m] = LoadResources.GetResourceObject("Effects/" + list[m], play.transform);
			if (m_PlayEffect[m] != null)
			{
				m_PlayEffect[m].transform.eulerAngles = new Vector3(0f, 90f, 0f);
				m_PlayEffect[m].name = list[m];
				m_PlayEffect[m].GetComponent<EffectHandler>().isLoop = true;
				m_PlayEffect[m].GetComponent<EffectHandler>().transform.localPosition = new Vector3(2000f, 0f, 0f);
				m_PlayEffect[m].GetComponent<EffectHandler>().enabled = false;
			}
			else
			{
				log.Error("nListPlayEffect[i]:" + list[m]);
			}
		}
		m_OtherEffect = new GameObject[list2.Count];
		for (int n = 0; n < list2.Count; n++)
		{
			m_OtherEffect[n] = LoadResources.GetResourceObject("Effects/" + list2[n], other.transform);
			if (m_OtherEffect[n] == null)
			{
				continue;
			}
			m_OtherEffect[n].transform.eulerAngles = new Vector3(0f, 0f, 0f);
			// Rival-side effects are mirrored by the negative scale, turned 180 degrees and parked
			// 3000 units away, with their handlers disabled.
			m_OtherEffect[n].transform.localScale = new Vector3(-1f, 1f, -1f);
			m_OtherEffect[n].name = list2[n];
			m_OtherEffect[n].GetComponent<EffectHandler>().isLoop = true;
			m_OtherEffect[n].GetComponent<EffectHandler>().transform.localPosition = new Vector3(3000f, 0f, 0f);
			m_OtherEffect[n].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			m_OtherEffect[n].GetComponent<EffectHandler>().enabled = false;
		}
		StartCoroutine(InitEffect());
	}

	/// <summary>
	/// Destroys the battle frame and removes the BattleShadow component from the player model, then
	/// asks the loader to unload unused assets.
	/// </summary>
	private void RemoveFrame()
	{
		if (Frame != null)
		{
			UnityEngine.Object.Destroy(Frame);
		}
		if (playModelRole != null && playModelRole.GetComponent<BattleShadow>())
		{
			playModelRole.GetComponent<BattleShadow>().enabled = false;
			UnityEngine.Object.Destroy(playModelRole.GetComponent<BattleShadow>());
		}
		LoadResources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The arrays are nulled after their objects are destroyed, so a second call does nothing.
	/// </summary>
	private void RemoveAllEffect()
	{
		if (m_PlayEffect != null)
		{
			for (int i = 0; i < m_PlayEffect.Length; i++)
			{
				UnityEngine.Object.Destroy(m_PlayEffect[i]);
			}
			m_PlayEffect = null;
		}
		if (m_OtherEffect != null)
		{
			for (int j = 0; j < m_OtherEffect.Length; j++)
			{
				UnityEngine.Object.Destroy(m_OtherEffect[j]);
			}
			m_OtherEffect = null;
		}
	}

	/// <summary>
	/// Destroys every buff effect and empties the list, but keeps the list object for reuse.
	/// </summary>
	private void RemoveBuffEffect()
	{
		if (m_BuffEffect != null)
		{
			for (int i = 0; i < m_BuffEffect.Count; i++)
			{
				UnityEngine.Object.Destroy(m_BuffEffect[i]);
				m_BuffEffect[i] = null;
			}
			m_BuffEffect.Clear();
		}
	}

	/// <summary>
	/// Destroys the given objects and removes each one from m_BuffEffect. Passing m_BuffEffect
	/// itself would shrink the list while it is being indexed and skip every other entry.
	/// </summary>
	private void RemoveBuffEffect(List<GameObject> delete)
	{
		if (delete != null)
		{
			for (int i = 0; i < delete.Count; i++)
			{
				log.Debug("=================================delete[i]==========================" + delete[i].name);
				UnityEngine.Object.Destroy(delete[i]);
				m_BuffEffect.Remove(delete[i]);
			}
		}
	}

	/// <summary>
	/// Destroys both partner arrays but leaves the arrays in place. After this call their slots
	/// refer to destroyed objects.
	/// </summary>
	private void RemoveAllParent()
	{
		if (m_PlayParent != null)
		{
			for (int i = 0; i < m_PlayParent.Length; i++)
			{
				UnityEngine.Object.Destroy(m_PlayParent[i]);
			}
		}
		if (m_OtherParent != null)
		{
			for (int j = 0; j < m_OtherParent.Length; j++)
			{
				UnityEngine.Object.Destroy(m_OtherParent[j]);
			}
		}
	}

	private void RemoveWeather()
	{
		if (WeatherCamera != null)
		{
			UnityEngine.Object.Destroy(WeatherCamera);
		}
	}

	/// <summary>
	/// Plays a skill after delayTime. The fly effect is looked up by name under the attacker and
	/// the hit effect under the defender. In the PLAY branch, the hit effect must exist whenever
	/// the fly effect is found. Facing is chosen from the sign of the attacker's x scale there and
	/// of its z scale in the other branch. The hit effect is restarted after nTime, and the
	/// coroutine then waits for the fly effect's play time, or a fixed second in the other branch.
	/// </summary>
	private IEnumerator UserSkill(Role atk, Role def, BaseSkillTemplate skill, float nTime, float indexTime, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		log.Debug(skill.m_strFlyEff + "skill:" + skill.m_strHitEff);
		if (atk.m_type == RoleType.PLAY)
		{
			Transform flyEffect = atk.transform.FindChild(skill.m_strFlyEff);
			Transform hitEffect = def.transform.FindChild(skill.m_strHitEff);
			if (flyEffect != null)
			{
				flyEffect.gameObject.SetActiveRecursively(true);
				hitEffect.gameObject.SetActiveRecursively(true);
				flyEffect.GetComponent<EffectHandler>().enabled = false;
				flyEffect.GetComponent<EffectHandler>().isLoop = false;
				hitEffect.GetComponent<EffectHandler>().isLoop = false;
				if (atk.transform.localScale.x > 0f)
				{
					flyEffect.localScale = new Vector3(1f, 1f, 1f);
					flyEffect.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
				}
				else
				{
					flyEffect.localScale = new Vector3(1f, 1f, -1f);
					flyEffect.localRotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
				}
				flyEffect.localPosition = new Vector3(0f, 0f, 0f);
				hitEffect.localPosition = new Vector3(0f, 0f, 0f);
				flyEffect.GetComponent<EffectHandler>().enabled = true;
				yield return new WaitForSeconds(nTime);
				// Disabling and re-enabling the handler makes Unity call OnDisable and then
				// OnEnable, which restarts the hit effect even if it was already running.
				hitEffect.GetComponent<EffectHandler>().enabled = false;
				hitEffect.GetComponent<EffectHandler>().enabled = true;
				// play_time is multiplied by timeScale. At a timeScale of 2 with a play_time of 1,
				// the wait is 2 seconds of scaled time.
				yield return new WaitForSeconds(flyEffect.GetComponent<EffectHandler>().play_time * Time.timeScale);
			}
		}
		else
		{
			Transform flyEffect = atk.transform.FindChild(skill.m_strFlyEff);
			Transform hitEffect = def.transform.FindChild(skill.m_strHitEff);
			if (flyEffect != null)
			{
				flyEffect.gameObject.SetActiveRecursively(true);
				hitEffect.gameObject.SetActiveRecursively(true);
				flyEffect.GetComponent<EffectHandler>().enabled = false;
				flyEffect.GetComponent<EffectHandler>().isLoop = false;
				hitEffect.GetComponent<EffectHandler>().isLoop = false;
				flyEffect.localPosition = new Vector3(0f, 0f, 0f);
				if (atk.transform.localScale.z < 0f)
				{
					flyEffect.localScale = new Vector3(-1f, 1f, -1f);
					flyEffect.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else
				{
					flyEffect.localScale = new Vector3(-1f, 1f, 1f);
					flyEffect.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
				}
				flyEffect.GetComponent<EffectHandler>().enabled = true;
			}
			if (hitEffect != null)
			{
				// The hit effect is held disabled until nTime has passed, then reset to its
				// parent's origin and enabled.
				hitEffect.GetComponent<EffectHandler>().enabled = false;
				yield return new WaitForSeconds(nTime);
				hitEffect.localPosition = new Vector3(0f, 0f, 0f);
				hitEffect.GetComponent<EffectHandler>().enabled = true;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Plays one effect after the given delay by toggling its handler, keeps it on for play_time,
	/// then disables it.
	/// </summary>
	private IEnumerator UserSkill(EffectHandler eff, float time)
	{
		yield return new WaitForSeconds(time);
		eff.gameObject.SetActiveRecursively(true);
		eff.enabled = false;
		eff.enabled = true;
		yield return new WaitForSeconds(eff.play_time);
		eff.enabled = false;
	}

	/// <summary>
	/// Spawns both sides' partners under SceneRoot at m_PartnerPos with scale 250, hidden, each
	/// with a hidden entry effect child. m_gBattleUI must already exist, because each own partner's
	/// PartnerStateControl is bound to the label at PartnerItem&lt;i&gt;/StateLabel.
	/// </summary>
	private void CreateParenter(BattleRequestNode node)
	{
		m_PlayParent = new GameObject[node.m_nPartnerID.Length];
		m_PlayPartner_EntryEffect = new GameObject[node.m_nPartnerID.Length];
		m_PartnerStateControl = new PartnerStateControl[node.m_nPartnerID.Length];
		for (int i = 0; i < node.m_nPartnerID.Length; i++)
		{
			BasePartnerTemplate basePartnerTemplate = MainScript.GetDataBase.partner[node.m_nPartnerID[i]];
			string m_strEntry = basePartnerTemplate.m_strEntry;
			m_PlayParent[i] = LoadResources.GetResourceObject("Model/" + basePartnerTemplate.m_strModel, GameObject.Find("SceneRoot").transform, m_PartnerPos, new Vector3(250f, 250f, 250f), new Vector3(0f, 90f, 0f));
			GameObject gameObject = LoadResources.GetResourceObject("Effects/" + m_strEntry, m_PlayParent[i].transform);
			gameObject.SetActive(false);
			m_PlayPartner_EntryEffect[i] = gameObject;
			// Each object is named after its partner id, so id 1203 is named "1203".
			m_PlayParent[i].name = node.m_nPartnerID[i].ToString();
			m_PlayParent[i].transform.localPosition = m_PartnerPos;
			MotionCurve(m_PlayParent[i], MotionCurveActionType.Parent);
			m_PlayParent[i].SetActive(false);
			m_PartnerStateControl[i] = new PartnerStateControl(i, node.m_nPartnerID[i], PartnerStateControl.PartnerState.IDLE);
			m_PartnerStateControl[i]._transform = m_gBattleUI.transform.FindChild("B_MiddleRight/Parnter/PartnerItem" + i + "/StateLabel");
			// The static wait2Fight is bound only once, on the first call that finds it null.
			// PartnerStateControl.Partners is replaced on every call.
			if (PartnerStateControl.wait2Fight == null)
			{
				PartnerStateControl.wait2Fight = m_gBattleUI.transform.FindChild("B_MiddleRight/Wait2Fight");
			}
		}
		PartnerStateControl.Partners = m_PartnerStateControl;
		m_OtherParent = new GameObject[node.m_nRivalPartnerID.Length];
		m_OtherPartner_EntryEffect = new GameObject[node.m_nRivalPartnerID.Length];
		for (int j = 0; j < node.m_nRivalPartnerID.Length; j++)
		{
			BasePartnerTemplate basePartnerTemplate2 = MainScript.GetDataBase.partner[node.m_nRivalPartnerID[j]];
			string m_strEntry2 = basePartnerTemplate2.m_strEntry;
			m_OtherParent[j] = LoadResources.GetResourceObject("Model/" + basePartnerTemplate2.m_strModel, GameObject.Find("SceneRoot").transform, m_PartnerPos, new Vector3(250f, 250f, 250f), new Vector3(0f, 90f, 0f));
			GameObject gameObject2 = LoadResources.GetResourceObject("Effects/" + m_strEntry2, m_OtherParent[j].transform);
			gameObject2.SetActive(false);
			m_OtherPartner_EntryEffect[j] = gameObject2;
			m_OtherParent[j].name = node.m_nRivalPartnerID[j].ToString();
			m_OtherParent[j].transform.localPosition = m_PartnerPos;
			MotionCurve(m_OtherParent[j], MotionCurveActionType.Parent);
			m_OtherParent[j].SetActive(false);
		}
	}
}
