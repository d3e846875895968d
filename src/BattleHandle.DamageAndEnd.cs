/*
 * Runs the end of a battle: training battles, damage numbers, the result screen and the exit
 * countdown. Most steps are coroutines on a timer, and they share state through the partial
 * class's fields and the battle message on MainScript. PlayBattleEnd guards itself with
 * BattleEndFlag, plays each role's end animation, and then starts BattleEnd. BattleEnd fills the
 * win or loss panel and its rewards, and then starts SettlementCountdown by name. FailTipsHandle
 * can stop that countdown by the same name, and BlackBattleEndHandle resets the flags for the
 * black-and-white battlefield.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Assets.Script.Lib.Log;

public partial class BattleHandle : MonoBehaviour
{
	/// <summary>
	/// Turns the BattleTrain queue into battle messages. In training battle 1, a queue of exactly
	/// one entry opens the guide and schedules EndBattleTrain1, and then returns before the
	/// training-battle-2 block. The guide component is added only when none exists, so a repeat
	/// call adds nothing. Any other queue count fires the start and single-round-start messages.
	/// </summary>
	private void DoTrainBattle()
	{	
		if (BattleTrain.bTrainBattle1)
		{
			if (MainScript.GetAnchor.GetComponent<BattleTrain>().m_startQuene.Count == 1)
			{
				if (MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>() == null)
				{
					UIGameNoviceGuide _UIGameNoviceGuide = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
					_UIGameNoviceGuide.InitGuideNode(4);
					StartCoroutine(EndBattleTrain1());
				}
				return;
			}
			else
			{
				m_GameSocket.m_battleMessage.OnMessage(MessageType.BATTLESTART);
				m_GameSocket.m_battleMessage.OnMessage(MessageType.BATTLESINGLEROUNDSTART);
			}
		}
		if (BattleTrain.bTrainBattle2)
		{
			m_GameSocket.m_battleMessage.OnMessage(MessageType.BATTLESTART);
			m_GameSocket.m_battleMessage.OnMessage(MessageType.BATTLESINGLEROUNDSTART);
			// An empty queue also closes the round, so the last queued step ends it.
			if (MainScript.GetAnchor.GetComponent<BattleTrain>().m_startQuene.Count == 0)
			{
				m_GameSocket.m_battleMessage.OnMessage(MessageType.BATTLEROUNDEND);
			}
		}
	}

	/// <summary>
	/// Waits 2 seconds, then acts on partner 0 for the player and closes the guide. Either step is
	/// skipped when the battle UI or the guide is gone.
	/// </summary>
	IEnumerator EndBattleTrain1()
	{
		yield return new WaitForSeconds(2f);
		if (m_gBattleUI)
		{
			m_gBattleUI.GetComponent<UIBattleHandle>().Click_Partner(0);
		}

		if (MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>())
		{
			MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>().CloseView();
		}
	}

	/// <summary>
	/// Plays a one-shot sound effect after a delay of time seconds.
	/// </summary>
	private IEnumerator playmusic(float time, string strMusic)
	{
		yield return new WaitForSeconds(time);
		MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect(strMusic, false, 1f);
		yield break;
	}

	//嘲讽动作
	public void taozhaoEffect(Role atk)
	{
		// Each side keeps one cached looping taunt effect, and any attacker that is not play uses
		// the other slot. The first call loads the effect and places it 50 by 105 local units from
		// the role. Later calls switch its EffectHandler off and on again rather than loading a
		// second copy.
		if (atk == play)
		{
			if (playTaozhao == null)
			{
				playTaozhao = LoadResources.GetResourceObject("Effects/effect_40072", atk.transform);
				playTaozhao.GetComponent<EffectHandler>().isLoop = true;
				playTaozhao.transform.parent = atk.transform;
				playTaozhao.transform.localPosition = new Vector3(50f, 105f, 0f);
			}
			else
			{
				playTaozhao.GetComponent<EffectHandler>().enabled = false;
				playTaozhao.GetComponent<EffectHandler>().enabled = true;
			}
		}
		else if (otherTaozhao == null)
		{
			otherTaozhao = LoadResources.GetResourceObject("Effects/effect_40072", atk.transform);
			otherTaozhao.GetComponent<EffectHandler>().isLoop = true;
			otherTaozhao.transform.parent = atk.transform;
			otherTaozhao.transform.localPosition = new Vector3(50f, 105f, 0f);
		}
		else
		{
			otherTaozhao.GetComponent<EffectHandler>().enabled = false;
			otherTaozhao.GetComponent<EffectHandler>().enabled = true;
		}
	}
	//刷新左右buff列表
	public void UpdateDoubleBuffList(Role atk, int[] m_nAtkHaveBuff, int[] m_nDefHaveBuff)
	{
		// The lists are rebuilt from the player's view, so playBuff always holds the player's
		// side. For example, when other attacks, the defender's buffs go to playBuff and the
		// attacker's go to otherBuff.
		playBuff.Clear();
		otherBuff.Clear();
		if (atk == play)
		{
			for (int i = 0; i < m_nAtkHaveBuff.Length; i++)
			{
				playBuff.Add(m_nAtkHaveBuff[i]);
			}
			for (int j = 0; j < m_nDefHaveBuff.Length; j++)
			{
				otherBuff.Add(m_nDefHaveBuff[j]);
			}
		}
		else
		{
			for (int k = 0; k < m_nDefHaveBuff.Length; k++)
			{
				playBuff.Add(m_nDefHaveBuff[k]);
			}
			for (int l = 0; l < m_nAtkHaveBuff.Length; l++)
			{
				otherBuff.Add(m_nAtkHaveBuff[l]);
			}
		}

	}

	/// <summary>
	/// Ends at once unless stk is ATK9, in which case it waits time seconds first.
	/// </summary>
	private IEnumerator DoNotHide(string stk, GameObject atk, float time, bool isRight)
	{
		if (stk.Equals("ATK9"))
		{
			yield return new WaitForSeconds(time);
		}
		yield break;
	}

	/// <summary>
	/// After the delay, shows the number as a Minus hit from the owner side with no extra delay,
	/// and moves both sides' HP and MP bars in the same frame.
	/// </summary>
	IEnumerator HamageAndMpHpChange(int nHamage, RoleType type, HamageType hamageType, HamgeHitType _type, bool isOwer, float nPlayCurHpValue, float nCurPlayMpValue, float nCurOtherHpValue, float nCurOtherMpValue, int round, float time, bool bFast = false)
	{
		yield return new WaitForSeconds(time);
		StartCoroutine(Hamage(nHamage, type, hamageType, 0f, HamgeHitType.Minus, true));
		m_gBattleUI.GetComponent<UIBattleHandle>().MpHpChange(nPlayCurHpValue, nCurPlayMpValue, nCurOtherHpValue, nCurOtherMpValue, round, 0f, false);
		yield break;
	}

	private IEnumerator hidePartner(GameObject obj, float time)
	{
		yield return new WaitForSeconds(time);
		obj.SetActiveRecursively(false);
		yield break;
	}

	private IEnumerator ResetPartner(GameObject obj, float time, bool ifright)
	{
		yield return new WaitForSeconds(time);
		// A true ifright uses m_PartnerPos, and false uses m_PartnerPosRight.
		obj.GetComponent<MActionPlayer>().PlayShowAction("BATK", ifright ? m_PartnerPos : m_PartnerPosRight, 0.5f);
		yield break;
	}
	//伤害数字
	private IEnumerator Hamage(int nHamage, RoleType type, HamageType hamageType, float time, HamgeHitType _type, bool isOwer)
	{
		yield return new WaitForSeconds(time);
		string stype = string.Empty;
		int count = 1;
		int nHamgeCount = 0;
		Vector3 vPos = Vector3.zero;
		string hamgeCo = string.Empty;
		// A heal (Add) is forced to the REPLY label, so it always shows the recover word, whatever
		// hamageType was passed.
		switch (_type)
		{
		case HamgeHitType.Add:
			hamgeCo = "nog_0";
			hamageType = HamageType.REPLY;
			break;
		case HamgeHitType.Minus:
			hamgeCo = "nor_0";
			break;
		}

		switch (hamageType)
		{
		case HamageType.CRIT:
			stype = "nocrit";
			break;
		case HamageType.BLOCK:
			stype = "noblock";
			break;
		case HamageType.DODGE:
			stype = "nododge";
			break;
		case HamageType.POISON:
			stype = "poisoning";
			break;
		case HamageType.REPLY:
			stype = "recover";
			break;
		}
		// When isOwer is set, the number appears at the opposite role's slot in m_vHamagePos.
		// Otherwise it appears at the named role's own slot. Both layer branches choose the same
		// way.
		switch (type)
		{
		case RoleType.PLAY:
			if (play.m_PlayerBattleInfo.m_Layer == 1)
			{
				if (isOwer)
				{
					vPos = m_vHamagePos[other.m_PlayerBattleInfo.m_PosNum];
				}
				else
				{
					vPos = m_vHamagePos[play.m_PlayerBattleInfo.m_PosNum];
				}
			}
			else if (isOwer)
			{
				vPos = m_vHamagePos[other.m_PlayerBattleInfo.m_PosNum];
			}
			else
			{
				vPos = m_vHamagePos[play.m_PlayerBattleInfo.m_PosNum];
			}
			if (_type == HamgeHitType.Add)
			{
				log.Warn("加血" + nHamage);
				PlayHpUpEffect(1);
			}
			break;
		default:
			if (other.m_PlayerBattleInfo.m_Layer == 1)
			{
				if (isOwer)
				{
					vPos = m_vHamagePos[play.m_PlayerBattleInfo.m_PosNum];
				}
				else
				{
					vPos = m_vHamagePos[other.m_PlayerBattleInfo.m_PosNum];
				}
			}
			else if (isOwer)
			{
				vPos = m_vHamagePos[play.m_PlayerBattleInfo.m_PosNum];
			}
			else
			{
				vPos = m_vHamagePos[other.m_PlayerBattleInfo.m_PosNum];
			}
			if (_type == HamgeHitType.Add)
			{
				log.Warn("加血" + nHamage);
				PlayHpUpEffect(2);
			}
			break;
		}
		// Clones the hidden Hamage template under the battle UI. The clone needs children Sprite1
		// to Sprite10 and TweenScale, TweenPosition and TweenAlpha components.
		Transform panent = m_gBattleUI.transform.FindChild("Hamage");
		GameObject gObject = UnityEngine.Object.Instantiate(panent.gameObject) as GameObject;
		gObject.transform.parent = m_gBattleUI.transform;
		gObject.transform.localPosition = vPos;
		gObject.transform.localScale = Vector3.one;
		// With a label, Sprite1 shows the word at 124 by 58 and count moves to 2, so the digits
		// start at Sprite2. Without a label, Sprite1 is sized as the first digit.
		if (stype != string.Empty)
		{
			gObject.transform.FindChild("Sprite1").GetComponent<UISprite>().spriteName = stype;
			gObject.transform.FindChild("Sprite1").localScale = new Vector3(124f, 58f, 1f);
			gObject.transform.FindChild("Sprite1").localPosition = new Vector3(0f, 0f, 0f);
			count++;
		}
		else
		{
			gObject.transform.FindChild("Sprite1").localScale = new Vector3(37f, 37f, 1f);
			gObject.transform.FindChild("Sprite1").localPosition = new Vector3(50f, 0f, 0f);
		}
		// Zero hides every slot from count through Sprite10. A dodge of 0 therefore shows only its
		// word, and an unlabelled 0 shows nothing.
		if (nHamage == 0)
		{
			while (count < 11)
			{
				gObject.transform.FindChild("Sprite" + count).GetComponent<UISprite>().enabled = false;
				count++;
			}
		}
		else
		{
			// Digits are written in the order GetIntGroud returns them, and each sprite name is
			// hamgeCo plus the digit. For example, three digits with a label fill Sprite2 to
			// Sprite4 and hide Sprite5 to Sprite10.
			int[] Hamge = GetIntGroud(Mathf.Abs(nHamage));
			log.Debug("stype:" + stype);
			if (stype != string.Empty)
			{
				for (int i = 0; i < Hamge.Length; i++)
				{
					gObject.transform.FindChild("Sprite" + (i + 2)).GetComponent<UISprite>().spriteName = hamgeCo + Hamge[nHamgeCount];
					nHamgeCount++;
				}
				for (int i = Hamge.Length + 2; i < 11; i++)
				{
					gObject.transform.FindChild("Sprite" + i).GetComponent<UISprite>().enabled = false;
				}
			}
			else
			{
				for (int i = 0; i < Hamge.Length; i++)
				{
					gObject.transform.FindChild("Sprite" + (i + 1)).GetComponent<UISprite>().spriteName = hamgeCo + Hamge[nHamgeCount];
					nHamgeCount++;
				}
				for (int i = Hamge.Length + 1; i < 11; i++)
				{
					gObject.transform.FindChild("Sprite" + i).GetComponent<UISprite>().enabled = false;
				}
			}
		}
		// A crit starts 40 units higher and grows from 0.3 to 1.5 scale over 0.3 seconds. Any
		// other hit rises 100 units over 0.4 seconds.
		if (hamageType == HamageType.CRIT)
		{
			gObject.transform.localPosition = new Vector3(vPos.x, vPos.y + 40f, 0f);
			TweenScale ts = gObject.transform.GetComponent<TweenScale>();
			ts.enabled = true;
			ts.duration = 0.3f;
			ts.from = new Vector3(0.3f, 0.3f, 0.3f);
			ts.to = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else
		{
			TweenPosition tw = gObject.transform.GetComponent<TweenPosition>();
			tw.enabled = true;
			tw.duration = 0.4f;
			tw.from = vPos;
			tw.to = new Vector3(tw.from.x, tw.from.y + 100f, 0f);
		}
		// After 0.4 seconds the number fades over 0.3 seconds, and it is destroyed 0.5 seconds
		// later, so it lives about 0.9 seconds after its start delay.
		yield return new WaitForSeconds(0.4f);
		TweenAlpha ta = gObject.transform.GetComponent<TweenAlpha>();
		ta.enabled = true;
		ta.from = 1f;
		ta.duration = 0.3f;
		ta.to = 0f;
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Destroy(gObject);
		yield break;
	}

	public void ImmediatelyBattleEnd()
	{
		// Stops only the coroutines running on UIBattleHandle. The fast path then also plays DEAD
		// on the losing role.
		m_gBattleUI.GetComponent<UIBattleHandle>().StopAllCoroutines();
		StartCoroutine(PlayBattleEnd(true));
	}

	public IEnumerator PlayBattleEnd(bool ifFast = false)
	{
		m_gBattleUI.GetComponent<UIBattleHandle>().HpMpChangeFlag = false;
		// Guards against running the end sequence twice; the forced end clears it first, as it
		// stops the sequence under way.
		if (!BattleEndFlag)
		{
			BattleEndFlag = true;
		}
		else
		{
			log.Error("已经做了处理。不在做处理");
			yield break;
		}

		float time = 0f;
		// Training battles copy BattleTrain's result into the shared end node, and BattleEnd later
		// reads that node again.
		BattleEndNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleEndNode;

		if (BattleTrain.bTrainBattle1 || BattleTrain.bTrainBattle2)
		{
			BattleEndNode trainEndNode = MainScript.GetAnchor.GetComponent<BattleTrain>().GetBattleEndNode();
			node.Set(trainEndNode);
		}
		int myID = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
		// A loss drops the player's HP bar to 0, and a win drops the opponent's. The other bars
		// keep their current ratio of Cur to Max.
		if (node.m_nWinID != myID)
		{
			log.Error("输了");
			m_gBattleUI.GetComponent<UIBattleHandle>().MpHpChange(0f, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp, (float)other.m_PlayerBattleInfo.m_CurHp / (float)other.m_PlayerBattleInfo.m_MaxHp, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp, m_nCurRound, 0f, false);
			string str = string.Empty;
			// Only win type 2 has the winner play a show action chosen by node.m_nShow. Otherwise
			// the winner plays WAIT.
			if (node.m_sWinType == 2)
			{
				str = GetPlayerShowStr(node.m_nShow);
			}
			else
			{
				str = "WAIT";
			}
			if (ifFast)
			{
				play.PlayAnimationActionCrossFade("DEAD", WrapMode.Once);
			}
			other.PlayAnimationActionCrossFade(str, WrapMode.Once);
			if (other.m_Animation.GetClip(str) != null)
			{
				time = other.m_Animation[str].length;
			}
		}
		else
		{
			log.Error("赢了");
			m_gBattleUI.GetComponent<UIBattleHandle>().MpHpChange((float)play.m_PlayerBattleInfo.m_CurHp / (float)play.m_PlayerBattleInfo.m_MaxHp, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp, 0f, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp, m_nCurRound, 0f, false);
			int winShowID = m_GameSocket.m_roleMessage.m_roleInfoNode.nWinShow;
			string strAction = GetPlayerShowStr(winShowID);
			// BEGIN1 is what GetPlayerShowStr returns for show 18 and for any unknown id, and here
			// it becomes WAIT.
			if (strAction == "BEGIN1")
			{
				strAction = "WAIT";
			}
			play.PlayAnimationActionCrossFade(strAction, WrapMode.Once);
			// As in the loss branch, the wait uses the clip length only when the clip exists.
			if (play.m_Animation.GetClip(strAction) != null)
			{
				time = play.m_Animation[strAction].length;
			}
			if (ifFast)
			{
				other.PlayAnimationActionCrossFade("DEAD", WrapMode.Once);
			}
		}
		string mus = string.Empty;
		// The music follows play.m_nID, while the win and loss branch above follows the role id
		// from role info.
		if (node.m_nWinID == play.m_nID)
		{
			mus = "music_10014";
		}
		else
		{
			mus = "music_10015";
		}
		MainScript.GetAnchor.GetComponent<MusicManager>().Play(mus, false);

		// When the clip is no longer than 2 seconds, the two waits add up to 2. For example, a
		// 1.2-second clip removes buffs at 1.2 seconds and starts BattleEnd at 2.0. A longer clip
		// gives a negative second wait, so BattleEnd follows the clip almost at once.
		yield return new WaitForSeconds(time);
		RemoveBuffEffect();
		yield return new WaitForSeconds(2f - time);
		StartCoroutine(BattleEnd(node));
		LoadResources.UnloadUnusedAssets();
	}

	private string GetPlayerShowStr(int showID)
	{
		// Show ids 18 to 23 map to BEGIN1 to BEGIN3 and WIN1 to WIN3, and any other id falls back
		// to BEGIN1.
		string str = "BEGIN1";
		if (showID == 18)
		{
			str = "BEGIN1";
		}
		else if (showID == 19)
		{
			str = "BEGIN2";
		}
		else if (showID == 20)
		{
			str = "BEGIN3";
		}
		else if (showID == 21)
		{
			str = "WIN1";
		}
		else if (showID == 22)
		{
			str = "WIN2";
		}
		else if (showID == 23)
		{
			str = "WIN3";
		}
		return str;
	}

	public void ClearAllBattleMemory()
	{
		ClearBattleScenc();
		RemoveAllEffect();
		RemoveAllParent();
		RemoveBuffEffect();
		RemoveFrame();
		if (otherRole != null)
		{
			LoadResources.DestoryObject(otherRole);
		}
		if (m_gBattleUI != null)
		{
			m_gBattleUI.GetComponent<UIBattleHandle>().ClearUIInfo();
		}
		// Empties the queued round-start and battle-start nodes, so the next battle does not
		// replay them.
		MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode.Clear();
		MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.Clear();
	}

	//战斗结束
	public IEnumerator BattleEnd(BattleEndNode node)
	{
		MainScript.GetAnchor.GetComponent<BattleTrain>().Clear();
		if (playerMine != null)
		{
			playerMine.transform.FindChild("shadow(Clone)/shadow").localRotation = Quaternion.Euler(30f, 0f, 0f);
		}
		m_gBattleUI.GetComponent<UIBattleHandle>().InitUIInfo();
		log.Debug("m_nCurRound:" + m_nCurRound + "m_nRound:" + m_nRound);
		m_bStartBattle = false;
		m_gBattleUI.GetComponent<UIBattleHandle>().PartnerInit(0);
		if (play != null && play.GetComponent<MActionPlayer>() != null)
		{
			play.GetComponent<MActionPlayer>().enabled = false;
		}
		if (other != null && other.GetComponent<MActionPlayer>() != null)
		{
			other.GetComponent<MActionPlayer>().enabled = false;
		}
		// The node argument is replaced by the shared end node, so the caller's value is not read.
		node = MainScript.m_GameSocket.m_battleMessage.m_BattleEndNode;
		log.Debug("winid:" + node.m_nWinID + " playid:" + play.m_nID);
		if (node.m_nWinID == play.m_nID)
		{
			m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing").gameObject.active = true;
			UISprite ui = m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing/BattlePanel_Clearing_WinIcon").GetComponent<UISprite>();
			isBattleWin = true;
			log.Debug("胜利");
			ui.spriteName = "wlw_01";
			if (node.m_Item.Length > 0)
			{
			}
			else
			{
				m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing/BattlePanel_Clearing_WinIcon_1").gameObject.SetActive(false);
			}
		}
		else
		{
			isBattleWin = false;
			m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing2").gameObject.active = true;
			UISprite ui = m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing2/BattlePanel_Clearing_WinIcon").GetComponent<UISprite>();
			ui.spriteName = "wlw_02";
			log.Debug("失败");
			m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing2/BattlePanel_Clearing_WinIcon_1").gameObject.SetActive(false);
			// The fail tips, which lead to FailTipsHandle, are shown only for ordinary battles
			// that are not a ladder battle. The listed battle types leave them as they are.
			if (m_BattleComeFormType != BattleComeFormType.BLACKANDWHITE && m_BattleComeFormType != BattleComeFormType.WORLDBOSS && m_BattleComeFormType != BattleComeFormType.RAID && m_BattleComeFormType != BattleComeFormType.HUNTING && m_BattleComeFormType != BattleComeFormType.GUILDBOSS && m_BattleComeFormType != BattleComeFormType.SCHOOL_FIGHT)
			{
				if (!Tianti_UITiantiHandle.instance.isTianti && !Tianti_UITiantiHandle.instance.isTiantiBattle)
				{
					m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing2/FailTips").gameObject.SetActive(true);
				}
				else
				{
					m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing2/FailTips").gameObject.SetActive(false);
				}
			}
			// The school-fight loss flag is set here, before SettlementCountdown reads it through
			// CountDownTime, and this gives the 10-second countdown.
			if (m_BattleComeFormType == BattleComeFormType.SCHOOL_FIGHT)
			{
				MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().m_bFightCountDownEnd = false;
				MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().m_bSchoolFightFailed = true;
				m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing2/Button").gameObject.SetActive(false);
			}
		}
		m_gBattleUI.GetComponent<UIBattleHandle>().ClearHpEnd(isBattleWin);
		if (m_BattleComeFormType == BattleComeFormType.SCHOOL_FIGHT)
		{
			MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().SendFightEnd();
		}
		if (node.m_Resource.Length > 0)
		{
			Transform t = m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing/Resource");
			string spriteName = string.Empty;
			int countX = 0;
			int countY = 0;
			bool isHaveResource = false;
			int ResourceCount = 0;
			log.Warn("node.m_Resource.Length:" + node.m_Resource.Length);
			// Entries with a count of 0 or less are skipped and do not take a grid slot.
			// ResourceCount gives a two-column layout, where even slots sit at x -170 and odd
			// slots at x 120. Slots 0 and 1 sit at y -40, and every later slot at y -100. For
			// example, three rewards land at (-170,-40), (120,-40) and (-170,-100).
			for (int i = 0; i < node.m_Resource.Length; i++)
			{
				string name = string.Empty;
				log.Debug("===奖励===" + node.m_Resource[i].m_nCount + "==类型==" + node.m_Resource[i].m_bType);
				if (node.m_Resource[i].m_nCount <= 0)
				{
					continue;
				}
				isHaveResource = true;
				countX = ResourceCount % 2;
				countY = ResourceCount / 2;
				switch (node.m_Resource[i].m_bType)
				{
				//元宝
				case 1:
					spriteName = "icn_gold";
					name = "[ffffff]元宝[-]";
					break;
				//银两
				case 2:
					spriteName = "icn_silver";
					name = "[ffffff]银两[-]";
					break;
				//修为
				case 3:
					spriteName = "icn_cul";
					name = "[ffffff]修为[-]";
					break;
				//历练
				case 4:
					spriteName = "icn_pra";
					name = "[ffffff]历练[-]";
					break;
				//江湖令
				case 5:
					spriteName = "icon_60006";
					name = "[ffffff]江湖令[-]";
					break;
				//阅历
				case 6:
					spriteName = "icn_yueli";
					name = "[ffffff]阅历[-]";
					break;
				//血玉
				case 7:
					spriteName = "icn_jade";
					name = "[ffffff]血玉[-]";
					break;
				//声望
				case 8:
					spriteName = "icn_prestige";
					name = "[ffffff]声望[-]";
					break;
				//经验
				case 9:
					spriteName = "icn_exp";
					name = "[ffffff]经验[-]";
					break;
				//黑白令
				case 10:
					spriteName = "icon_60006";
					name = "[ffffff]黑白令[-]";
					break;

				}
				// Each reward clones the Resource template beside it and sets its icon and its
				// coloured name followed by the count.
				GameObject o = UnityEngine.Object.Instantiate(t.gameObject) as GameObject;
				o.transform.parent = t.parent;
				o.transform.localScale = Vector3.one;
				o.transform.localPosition = new Vector3((float)((countX != 0) ? 120 : -170), (float)((countY != 0) ? -100 : -40), 0f);
				o.transform.FindChild("texture").GetComponent<UISprite>().spriteName = spriteName;
				o.transform.FindChild("count").GetComponent<UILabel>().text = name + node.m_Resource[i].m_nCount;
				ResourceCount++;
			}
			if (ResourceCount <= 0)
			{
				m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing/BattlePanel_Clearing_WinIcon_0").gameObject.SetActive(false);
			}
		}
		else
		{
			m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing/BattlePanel_Clearing_WinIcon_1").gameObject.SetActive(false);
		}
		// An exception from leaving the battle or starting the countdown is logged, and the
		// coroutine still ends normally.
		try
		{
			ExitBattle_LoadScencInfo();
			// Started by name so that StopCoroutine("SettlementCountdown") in FailTipsHandle can
			// stop it.
			StartCoroutine("SettlementCountdown");
		}
		catch (Exception e)
		{
			log.Error("battle end exception:" + e);
		}
		yield break;
	}

	private IEnumerator SettlementCountdown()
	{
		int leftTime = CountDownTime();
		// The loop runs leftTime+1 times, so the labels show 5 down to 0 with one second between
		// them. At 0 it fires BattleClick_End_Event only when m_bEndBattle is set. It stops early
		// if the battle UI or the win panel's label is gone.
		for (int i = 0; i <= leftTime; i++)
		{
			if (m_gBattleUI == null)
			{
				yield break;
			}
			Transform t = m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing/BattlePanellabelTime");
			Transform t1 = m_gBattleUI.transform.FindChild("B_Middle/BattlePanelClearing2/BattlePanellabelTime");
			if (t == null)
			{
				yield break;
			}
			t.GetComponent<UILabel>().text = (leftTime - i).ToString();
			t1.GetComponent<UILabel>().text = (leftTime - i).ToString();
			if (i == leftTime && m_bEndBattle)
			{
				BattleClick_End_Event();
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	private int CountDownTime()
	{
		// A failed school fight gets 10 seconds, and every other battle gets 5.
		bool SchoolFailed = MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().m_bSchoolFightFailed;
		if (m_BattleComeFormType == BattleComeFormType.SCHOOL_FIGHT && SchoolFailed)
		{
			return 10;
		}
		else
		{
			return 5;
		}
	}

	public void FailTipsHandle(int index)
	{
		// Stopping the countdown first keeps it from firing BattleClick_End_Event a second time.
		// The battle type is reset unless it is world boss or black-and-white. Index 0 to 3 then
		// opens the matching main-interface screen.
		StopCoroutine("SettlementCountdown");
		if (m_BattleComeFormType != BattleComeFormType.WORLDBOSS && m_BattleComeFormType != BattleComeFormType.BLACKANDWHITE)
		{
			m_BattleComeFormType = BattleComeFormType.NONE;
		}
		BattleClick_End_Event();
		switch (index)
		{
		//强化
		case 0:
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_StrengthenBt_Event(0);
			break;
		//改良
		case 1:
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_PartnerBt_Event();
			break;
		//技能
		case 2:
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_SkillBt_Event(0);
			break;
		//心法
		case 3:
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_MagicBt_Event();
			break;
		}
	}

	//黑白战场去战场结束界面
	public void BlackBattleEndHandle()
	{
		// Clears BattleEndFlag and the other battle flags, so a later PlayBattleEnd is not
		// rejected. The result is compared with the role id from role info, reported to both
		// black-and-white components, and the shared start, round and end nodes are cleared. The
		// battle type is set back to black-and-white last.
		m_bBattleState = false;
		m_bEndBattle = false;
		BattleEndFlag = false;
		m_nCurRound = 0;
		BattleEndNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleEndNode;
		int myID = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
		bool isWin = false;
		if (node.m_nWinID == myID)
		{
			isWin = true;
		}
		else
		{
			isWin = false;
		}
		if (isWin)
		{
			MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().BattleEndWin();
		}
		else
		{
			MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().BattleEndFail();
		}
		MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteBattleEnd();
		MainScript.m_GameSocket.m_battleMessage.m_BattleEndNode.Clear();
		MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.Clear();
		MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode.Clear();
		m_BattleComeFormType = BattleComeFormType.BLACKANDWHITE;
	}
}
