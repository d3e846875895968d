/*
 * Drives the opening of a battle and the per-turn staging of roles and partners. A coroutine plays
 * the screen transition and turns on the battle buttons. BeginShow starts the intro clips for the
 * two roles. BattleStep slides the side that moves first into its slot and raises isRoundStart.
 * StartBuffDeath settles a battle that ends on a damage-over-time death. PartnerHandle runs one
 * partner assist: it rearranges role slots, flies the partner in, applies the server HP/MP values
 * and effects, then sends it back. These methods share the play/other roles, the slot index
 * m_PosNum in each role's m_PlayerBattleInfo, and the battle UI object.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Lib.Log;
using System.Collections.Generic;
public partial class BattleHandle :MonoBehaviour
{
    /// <summary>
    /// Coroutine for the opening transition. It grows the blank-screen panel over one second, then
    /// re-enables the end-battle collider and parks the panel out of view. It then starts role
    /// loading and flashes the second panel. The fast-battle button is enabled only at the end,
    /// about two seconds after the call.
    /// </summary>
    private IEnumerator BattleStartEffect()
    {
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50021", false, 1);
        // FindChild paths are relative to the battle UI root; a missing child makes the following
        // member access throw.
        Transform blank = m_gBattleUI.transform.FindChild("B_Middle/BattlePanelBlankScreen");
        // A fresh TweenScale is added here and configured on the following lines. Going from
        // Vector3.one to (4000, 3000, 1) over one second blows the panel up across the screen.
        TweenScale tw = blank.gameObject.AddComponent<TweenScale>();
        Transform bacou = m_gBattleUI.transform.FindChild("B_Middle/BattlePanelBacou");
        bacou.active = false;
        tw.enabled = true;
        tw.from = Vector3.one;
        tw.to = new Vector3(4000, 3000, 1);
        tw.duration = 1;
        // Waits out the one-second tween before the panel is reset.
        yield return new WaitForSeconds(1);
        m_gBattleUI.transform.FindChild("B_ButtomRight/EndBattle").GetComponent<BoxCollider>().enabled = true;
        // Restoring scale and moving the panel to x = -2000 hides it by position instead of
        // deactivating it.
        blank.localScale = Vector3.one;
        blank.localPosition = new Vector3(-2000, 0, 0);
        // ReturnLoadBattleRole runs as its own coroutine; this one does not wait for it to finish.
        StartCoroutine(ReturnLoadBattleRole());
        yield return new WaitForSeconds(0.5f);
        bacou.active = true;
        // This tween grows from 1 to 400 in 0.2 s. The 0.5 s wait after it holds the enlarged
        // panel for roughly 0.3 s before hiding it again.
        TweenScale tw1 = bacou.gameObject.AddComponent<TweenScale>();
        tw1.enabled = true;
        tw1.from = Vector3.one;
        tw1.to = new Vector3(400, 400, 1);
        tw1.duration = 0.2f;
        yield return new WaitForSeconds(0.5f);
        bacou.active = false;
        m_gBattleUI.GetComponent<UIBattleHandle>().EnableFastBattleBtn(true);
    }

    /// <summary>
    /// 展示技能
    /// </summary>
    private void BeginShow(BattleRequestNode node)
    {
        // GetPlayerShowStr turns the numeric show value into a clip name for the player role.
        string action = GetPlayerShowStr(node.m_nShow);
        play.Play(action, WrapMode.Once);
        // m_sRivalType picks how the rival's clip is found. With 1, it is looked up in m_Action,
        // falling back to a looping "AWAIT". With 2, it uses the same mapping as the player. Any
        // other value leaves the rival's animation untouched.
        if (node.m_sRivalType == 1)
        {
            if (m_Action.ContainsKey(node.m_nRivalShow))
            {
                other.Play(m_Action[node.m_nRivalShow], WrapMode.Once);
            }
            else
            {
                other.Play("AWAIT", WrapMode.Loop);
            }
        }
        else if (node.m_sRivalType == 2)
        {
             action = GetPlayerShowStr(node.m_nRivalShow);
            other.Play(action, WrapMode.Once);
        }
    }
     /// <summary>
    /// 处理战斗
    /// </summary>
    /// <returns></returns>
    private	IEnumerator BattleStep(BattleRequestNode node)
    {
        // Fixed two-second pause before the first mover enters.
        yield  return new WaitForSeconds(2);
        int id = 0;
         log.Debug("出手顺序:" + node.m_sOrder);
        Role step ;
        Vector3 vPos;
        if (node.m_sOrder == 1)//玩家先出手
        {
            // For the player side the first skill id comes from m_nMoveID[0]; for the rival it
            // comes from m_nRivalMoveID[0].
            step = play;
            vPos = m_vBattleRolePos1[2];
            id = node.m_nMoveID[0];
        }
        else
        {
            step = other;
            vPos = m_vBattleRolePos1[1];
            id = node.m_nRivalMoveID[0];
        }
        BaseSkillTemplate skill = MainScript.GetDataBase.GetSkill(id);
        // GetNumPos is given 3 for the player side and 0 for the rival, plus the current slot. Its
        // result becomes the target slot, written back to m_PosNum only after the move has
        // started.
        int num = GetNumPos(node.m_sOrder == 1 ? 3 : 0, step.m_PlayerBattleInfo.m_PosNum);
        float m_time = 0;
         log.Debug("skill.m_nBeShow:" + skill.m_nBeShow);
        // A skill m_nBeShow of "0" means the default "BSHOW1"; any other value is used directly as
        // the show clip name.
        string m_nBeShow = (skill.m_nBeShow == "0" ? "BSHOW1" : skill.m_nBeShow);
        // The crossfade and the move duration both come from "BSHOW1", whatever name m_nBeShow
        // resolved to.
        step.PlayAnimationActionCrossFade("BSHOW1", WrapMode.Once);
        float time = step.m_Animation["BSHOW1"].length;
        Vector3 pos = Vector3.zero;
		// Non-monster roles get their motion curve from a Resources path built from m_nJob. For
		// example, m_nJob 3 gives "ActionModel/role3001_BSHOW1". If the asset is missing, an error
		// is logged and the previously assigned curve stays.
		if(step.m_type!= RoleType.MONSTER)
		{
			GameObject o  = Resources.Load("ActionModel/role" + step.m_nJob+ "001_BSHOW1") as GameObject;
			if(o == null)
			{
				log.Error ("path:ActionModel/role" + step.m_nJob+ "001_BSHOW1" );
			}
			else
			{
				step.GetComponent<MActionPlayer>().m_aCurve = o.GetComponent<MActionCurveAnimaction>();
			}
		}


        // PlayShowAction moves the role to m_vBattleRolePos1[num] over the BSHOW1 clip length.
        bool ifShadow = step.GetComponent<MActionPlayer>().PlayShowAction(m_nBeShow, m_vBattleRolePos1[num], time);
        step.m_PlayerBattleInfo.m_PosNum = num;

        // Waits the clip length plus 0.2 s so the slide finishes before the round opens.
        m_time = time + .2f;
         log.Debug("+++start battle");
        yield return new WaitForSeconds(m_time);
        // In the training battle the handler feeds itself SHOWBATTLE and then BATTLE_ROUND_END, in
        // that order.
        if (BattleTrain.bTrainBattle1)
        {
            m_GameSocket.m_battleMessage.OnMessage((int)ACTION_TYPE.SHOWBATTLE);
            m_GameSocket.m_battleMessage.OnMessage((int)ACTION_TYPE.BATTLE_ROUND_END);
        }
        // isRoundStart is raised only after the entrance wait, so round processing follows the
        // entrance.
        isRoundStart = true;
         log.Debug("+++回合开始");

    }
   

    private void StartBuffDeath(int allRound)
    {
        // Both nodes are read from the battle message handler as they stand when this runs.
        BattleRoundStartNode sc_heart = m_GameSocket.m_battleMessage.m_BattleRoundStartNode;
        BattleEndNode sc_die = m_GameSocket.m_battleMessage.m_BattleEndNode;
        log.Warn("buff 死");
        int winid = sc_die.m_nWinID;
        int myroleid = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
        Role win, lose;
        // The winner is decided by comparing the end node's win id with the local role id; any
        // mismatch makes the player the loser.
        if(winid == myroleid){
            win = play;
            lose = other;
            log.Warn("buff 死1");
        }
        else
        {
            win = other;
            lose = play;
            log.Warn("buff 死2");
        }
        PlayerBattleInfo loseInfo =  lose.m_PlayerBattleInfo;
        PlayerBattleInfo winInfo =  win.m_PlayerBattleInfo;

		// The death sequence starts only if "DEAD" is not already playing, so a running death clip
		// is not restarted.
		if(!lose.m_Animation.IsPlaying("DEAD"))
			StartCoroutine(SetLastBlow(win,lose,("DEAD"),0,0,0));
        
        // The loser's remaining HP is shown as POISON damage, with no delay.
        StartCoroutine(Hamage(loseInfo.m_CurHp ,lose.m_type,HamageType.POISON,0,HamgeHitType.Minus,false));

    }
    
    //伙伴处理
    IEnumerator PartnerHandle(Role atk,Role def,int i,BattleInfoNode node,BaseSkillTemplate skill,HamageType nHamageType,string sTk,int nRound)
    {
		// Plays one partner assist for entry i of the node. The partner flies in from the screen
		// edge to the slot beside the defender. Its skill effect and damage are applied there, and
		// it then flies back and is reset.
		int partnerId = node.m_BattleInfo[i].m_nParentID;
		log.Warn("node.m_BattleInfo[i].m_nParentID"+node.m_BattleInfo[i].m_nParentID);

        // n stays 0 when no partner object's name equals the partner id, so the first slot is
        // used. An id of 1203 matches the object named "1203".
        int n = 0;
        GameObject o;
        GameObject _effect;
        if (atk.m_type == RoleType.PLAY)
        {
            // Only the player side calls PartnerInit and sets the partner state to FIGHT; it is
            // set to COLDDOWN at the end.
            m_gBattleUI.GetComponent<UIBattleHandle>().PartnerInit(node.m_BattleInfo[i].m_nParentID);
            log.Warn("玩家出击伙伴" + node.m_BattleInfo[i].m_nParentID + "m_PlayParent[0]" + m_PlayParent[0].name + "skill"+ skill.m_nId + "=============");
            for (int k = 0; k < m_PlayParent.Length; k++)
            {
                if (node.m_BattleInfo[i].m_nParentID.ToString() == m_PlayParent[k].name)
                {
                    n = k;
                    break;
                }
            }
            o = m_PlayParent[n];
            _effect = m_PlayPartner_EntryEffect[n];
            m_PartnerStateControl[n].SetState(PartnerStateControl.PartnerState.FIGHT);
        }
        else
        {
            for (int k = 0; k < m_OtherParent.Length; k++)
            {
                if (node.m_BattleInfo[i].m_nParentID.ToString()== m_OtherParent[k].name)
                {
                    n = k;
                    break;
                }
            }
            o = m_OtherParent[n];
            _effect = m_OtherPartner_EntryEffect[n];
        }

		// The partner is shown while its entry effect stays hidden until the fly-in starts.
		o.SetActive(true);
        _effect.SetActive(false);
		float time1 =0;
        // When the rows differ, MovesBefore runs and is awaited, then BeforeHPHandle. On the same
        // row only BeforeHPHandle runs.
        if (atk.m_PlayerBattleInfo.m_Layer != def.m_PlayerBattleInfo.m_Layer)//前后排不一样，先移动.黑屏
        {
            time1 = MovesBefore(atk, def, nRound);
            yield return new WaitForSeconds(time1);
            float BeforeHpTime = BeforeHPHandle(atk, nRound);
			yield return new WaitForSeconds(BeforeHpTime);
		}
		else
		{
			float BeforeHpTime = BeforeHPHandle(atk, nRound);
			yield return new WaitForSeconds(BeforeHpTime);
		}
        //技能名字显示
        if (node.m_BattleInfo[i].m_sSpecial==2&&atk.m_type == RoleType.PLAY)
        {
          yield return  StartCoroutine(m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillShow1(m_CurRightandLeft,node.m_BattleInfo[i].m_nUserSkill, atk.m_PlayerBattleInfo.m_PosNum));
        }
        else
        {
            m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillName(m_CurRightandLeft,node.m_BattleInfo[i].m_nUserSkill, atk.m_PlayerBattleInfo.m_PosNum, def.m_PlayerBattleInfo.m_PosNum,false);//设置法术名字
        }
        

        int layer = atk.m_PlayerBattleInfo.m_Layer;
        int Numpos = atk.m_PlayerBattleInfo.m_PosNum;
        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = Vector3.zero;
        int parentDic = 2;
        Role moveRole1 = null;
        Role moveRole2 = null;
		
        // NumCount is the attacker's slot minus the defender's. A gap over 1 is treated as an area
        // skill, and nobody moves. A positive gap takes the left branch; zero or negative takes
        // the right one. Both rows are chosen by the attacker's layer.
        int NumCount = Numpos - def.m_PlayerBattleInfo.m_PosNum;
        if (Mathf.Abs(NumCount) > 1)
        {
            //技能为aoe时，个数大于1
        }
        else if (NumCount > 0)//向左
        {
            // Left branch worked cases. Attacker 1 with defender 0 moves the attacker to 3.
            // Attacker 2 with defender 1 gives defender 0 and attacker 3. Attacker 3 with defender
            // 2 moves the defender to 0. Each ends with the attacker at 3 and the defender at 0.
            if (Numpos == 1)
            {
                atk.m_PlayerBattleInfo.m_PosNum = atk.m_PlayerBattleInfo.m_PosNum + parentDic;
                moveRole1 = atk;
                if (layer == 1)////从1排
                {
                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                }
                else//从2排
                {
                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                }
            }
            else if (Numpos == 2)
            {
                if (parentDic == 2)
                {
                    def.m_PlayerBattleInfo.m_PosNum--;
                    moveRole2 = def;//如果是敌人
                    if (layer == 1)////从1排
                    {
                        pos2 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                    }
                    else//从2排
                    {
                        pos2 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                    }
                }
                atk.m_PlayerBattleInfo.m_PosNum++;
                moveRole1 = atk;
                if (layer == 1)////从1排
                {
                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                }
                else//从2排
                {
                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                }
            }
            else if (Numpos == 3)
            {
                def.m_PlayerBattleInfo.m_PosNum = def.m_PlayerBattleInfo.m_PosNum - parentDic;
                moveRole1 = def;


                if (layer == 1)////从1排
                {
                    pos1 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                }
                else//从2排
                {
                    pos1 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                }
            }
        }
        else  //向右
        {
            // Right branch worked cases. Attacker 0 with defender 1 moves the defender to 3.
            // Attacker 1 with defender 2 gives defender 3 and attacker 0. Attacker 2 with defender
            // 3 moves the attacker to 0.
            if (Numpos == 0)
            {
                def.m_PlayerBattleInfo.m_PosNum = def.m_PlayerBattleInfo.m_PosNum + parentDic;
                moveRole1 = def;
                if (layer == 1)////从1排
                {
                    pos1 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                }
                else//从2排
                {
                    pos1 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                }
            }
            else if (Numpos == 1)
            {
                if (parentDic == 2)
                {
                    def.m_PlayerBattleInfo.m_PosNum++;
                    moveRole2 = def;
                    if (layer == 1)////从1排
                    {
                        pos2 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                    }
                    else//从2排
                    {
                        pos2 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                    }
                }

                atk.m_PlayerBattleInfo.m_PosNum--;
                moveRole1 = atk;
                if (layer == 1)////从1排
                {
                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                }
                else//从2排
                {
                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                }
            }
            else if (Numpos == 2)
            {
                atk.m_PlayerBattleInfo.m_PosNum = atk.m_PlayerBattleInfo.m_PosNum - parentDic;
                moveRole1 = atk;
                if (layer == 1)////从1排
                {
                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                }
                else//从2排
                {
                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                }
            }
        }

        //执行动作
        if (moveRole1 != null)
        {
            // Each moved role crossfades "BSHOW1", and non-monsters also switch curve via
            // ChangeAction. The slide itself plays "ASHOW1" to the new slot over that clip's
            // length.
            moveRole1.PlayAnimationActionCrossFade("BSHOW1", WrapMode.Once);
            if (moveRole1.m_type != RoleType.MONSTER)
            {
                ChangeAction(moveRole1, "BSHOW1");
            }

            bool ifShadow = moveRole1.GetComponent<MActionPlayer>().PlayShowAction("ASHOW1", pos1, moveRole1.m_Animation["ASHOW1"].length);
        }

        if (moveRole2 != null)
        {
            moveRole2.PlayAnimationActionCrossFade("BSHOW1", WrapMode.Once);
            if (moveRole2.m_type != RoleType.MONSTER)
            {
                ChangeAction(moveRole2, "BSHOW1");
            }

            bool ifShadow = moveRole2.GetComponent<MActionPlayer>().PlayShowAction("ASHOW1", pos2, moveRole2.m_Animation["ASHOW1"].length);
        }
        // The partner sound is keyed by partner id, e.g. "sound_1203", and plays 0.4 s after the
        // slides begin.
        yield return new WaitForSeconds(0.4f);
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_" + partnerId, false, 1);

        // A negative z scale, used when NumCount is positive, mirrors the partner. The same sign
        // later orients the skill effect.
        o.transform.localScale = new Vector3(250, 250, (NumCount > 0 ? -250: 250));
        float time = o.animation["MOVE1"].length;


		// The landing slot sits beside the defender: its slot plus 1 when NumCount is positive,
		// minus 1 otherwise. After the left-branch moves, that is slot 1, the gap next to the
		// defender at 0.
		Vector3 m_PlayParentPos = layer == 1 ? m_vBattleRolePos1[NumCount > 0 ? def.m_PlayerBattleInfo.m_PosNum + 1 : def.m_PlayerBattleInfo.m_PosNum - 1] : m_vBattleRolePos2[NumCount > 0 ? def.m_PlayerBattleInfo.m_PosNum + 1 : def.m_PlayerBattleInfo.m_PosNum - 1];
		Vector3 pos = new Vector3(0,Screen.height *0.5f,0);
		// The partner starts at the left screen edge when NumCount is negative, otherwise at the
		// right edge, at mid height. The same point is reused as the return target.
		pos = (NumCount < 0 ) ? new Vector3(0,Screen.height * 0.5f ,0) : new Vector3(Screen.width,Screen.height * 0.5f,0);
		Vector3 targetPos = Camera.mainCamera.ScreenToWorldPoint(pos);

        o.transform.localPosition = targetPos;
		// A missing curve asset only logs; the partner keeps whatever curve it already had.
		GameObject obj  = Resources.Load("ActionModel/partner_BSHOW1") as GameObject;
		if(obj == null)
		{
			log.Error ("ActionModel/partner_ASHOW1找不到");
		}
		else
		{
			o.GetComponent<MActionPlayer>().m_aCurve = obj.GetComponent<MActionCurveAnimaction>();
		}

		o.GetComponent<MActionPlayer>().PlayShowAction("MOVE1", m_PlayParentPos, time);

		o.animation.Play("MOVE1");
        _effect.SetActive(true);

        // The entry effect stays visible for the whole MOVE1 clip.
        yield return new WaitForSeconds(time);
        _effect.SetActive(false);
		// The defender's HP drops by the node's damage, while the attacker's HP and MP are
		// overwritten with the server's values rather than computed.
		def.m_PlayerBattleInfo.m_CurHp = def.m_PlayerBattleInfo.m_CurHp - node.m_BattleInfo[i].m_nHamage;
		atk.m_PlayerBattleInfo.m_CurHp =node.m_BattleInfo[i].m_nAtkHp;
		atk.m_PlayerBattleInfo.m_CurMp =node.m_BattleInfo[i].m_nAtkMp;
       

        // m_nBlood is in milliseconds; 1500 gives a 1.5 s delay for the damage number and bar
        // update.
        float nTime = (float) skill.m_nBlood/1000;
        if (skill != null)
        {
            if (atk.m_type == RoleType.PLAY)
            {
                // The effect list is matched by name against m_strFlyEff, and a null entry stops
                // the search. Each match is reparented under partner slot n, centred and turned
                // 180° when the partner is mirrored. Every match starts its own UserSkill.
                for (int k = 0; k < m_PlayEffect.Length; k++)
                {
                    log.Debug("p:" + k + "len" + m_PlayEffect.Length);
                    if (m_PlayEffect[k] == null)
                    {
                        log.Error("找不到该技能");
                        break;
                    }
                    if (skill.m_strFlyEff == m_PlayEffect[k].name)
                    {
                        //我方技能
                        Transform PlayEffect = m_PlayEffect[k].transform;
						PlayEffect.parent = m_PlayParent[n].transform;
                        PlayEffect.localPosition = Vector3.zero;

                        if (o.transform.localScale.z < 0)
                        {
                            PlayEffect.localRotation = Quaternion.Euler(0, 180, 0);
                            PlayEffect.localScale = new Vector3(PlayEffect.localScale.x, PlayEffect.localScale.y, -Mathf.Abs(PlayEffect.localScale.z));
                        }
                        else
                        {
                            PlayEffect.localRotation = Quaternion.Euler(0, 0, 0);
                            PlayEffect.localScale = new Vector3(PlayEffect.localScale.x, PlayEffect.localScale.y, Mathf.Abs(PlayEffect.localScale.z));
                        }
                        // m_nEfft is also milliseconds, converted to seconds for UserSkill.
                        StartCoroutine(UserSkill(m_PlayEffect[k].GetComponent<EffectHandler>(), skill.m_nEfft / 1000f));
                    }
                }
            }
            else//敌方技能
            {
                log.Warn("敌人身上伙伴技能" + skill.m_strFlyEff);
                for (int k = 0; k < m_OtherEffect.Length; k++)
                {
                    if (m_OtherEffect[k] == null)
                    {
                        log.Error("敌人身上找不到改伙伴技能");
                        break;
                    }
                    if (skill.m_strFlyEff == m_OtherEffect[k].name)
                    {
                        log.Warn("找到技能了");
                        Transform otherEffect = m_OtherEffect[k].transform;
						otherEffect.parent = m_OtherParent[n].transform;
                        otherEffect.localPosition = Vector3.zero;
                        if (o.transform.localScale.z < 0)
                        {
                            otherEffect.localRotation = Quaternion.Euler(0, 180, 0);
                            otherEffect.localScale = new Vector3(otherEffect.localScale.x, otherEffect.localScale.y, -Mathf.Abs(otherEffect.localScale.z));

                        }
                        else
                        {
                            otherEffect.localRotation = Quaternion.Euler(0, 0, 0);
                            otherEffect.localScale = new Vector3(otherEffect.localScale.x, otherEffect.localScale.y, Mathf.Abs(otherEffect.localScale.z));

                        }
                        StartCoroutine(UserSkill(m_OtherEffect[k].GetComponent<EffectHandler>(), skill.m_nEfft / 1000f));
                    }
                }
            }
        }
        // The damage display and the HP/MP bar change share the same m_nBlood delay. The bars are
        // fractions of max, e.g. 300 of 1200 HP gives 0.25.
        StartCoroutine(Hamage(node.m_BattleInfo[i].m_nHamage,atk.m_type,nHamageType,nTime,HamgeHitType.Minus,true));
        m_gBattleUI.GetComponent<UIBattleHandle>().MpHpChange((float)play.m_PlayerBattleInfo.m_CurHp / (float)play.m_PlayerBattleInfo.m_MaxHp, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp,
            (float)other.m_PlayerBattleInfo.m_CurHp / (float)other.m_PlayerBattleInfo.m_MaxHp, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp,
            nRound, nTime, false);
        // The partner plays sTk only if the attacker's own animation has a clip of that name, else
        // "ATK1". The length is read from the partner's own clip.
        o.GetComponent<Animation>().Play(atk.m_Animation.GetClip(sTk) != null ? sTk : "ATK1");
        float time2 = o.GetComponent<Animation>()[atk.m_Animation.GetClip(sTk) != null ? sTk : "ATK1"].length;
        // m_nHittime (ms) places the defender's hit reaction inside the clip. For a 1.2 s clip and
        // 400 ms, the hit lands at 0.4 s and the remaining 0.8 s is waited.
        float time3 = skill.m_nHittime / 1000f;
        yield return new WaitForSeconds(time3);
        def.PlayAnimationActionCrossFade(skill.m_sHitmo);
        def.PlayAnination = false;
        yield return new WaitForSeconds(time2 - time3);

        // The return uses the BATK clip and the partner_ASHOW1 curve back toward the starting edge
        // point. For the player side that point is shifted 100 units along x.
        o.animation.Play("BATK");
		 obj  = Resources.Load("ActionModel/partner_ASHOW1") as GameObject;
		if(obj == null)
		{
			log.Error ("ActionModel/partner_ASHOW1找不到");
		}
		else
		{
			o.GetComponent<MActionPlayer>().m_aCurve = obj.GetComponent<MActionCurveAnimaction>();
		}


		if(atk.m_type == RoleType.PLAY ){
            o.GetComponent<MActionPlayer>().PlayShowAction("BATK", targetPos-new Vector3(100,0, 0), o.GetComponent<Animation>()["BATK"].length);
        }
        else
            o.GetComponent<MActionPlayer>().PlayShowAction("BATK", targetPos, o.GetComponent<Animation>()["BATK"].length);

        // ResetPartner runs after the BATK length, with true when NumCount is zero or negative.
        // This coroutine ends without waiting for it.
        StartCoroutine(ResetPartner(o, o.GetComponent<Animation>()["BATK"].length, NumCount > 0 ? false : true));
        if (atk.m_type == RoleType.PLAY)
        {
            m_PartnerStateControl[n].SetState(PartnerStateControl.PartnerState.COLDDOWN);
        }
    }


    public void CountMaxRound()
    {
        // m_nRound becomes one past the key visited last in m_dicBattleStartNode's enumeration.
        // Keys 0, 1, 2 enumerated in that order give 3, and an empty dictionary gives 1.
        int i = 0;
        foreach (int key in MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.Keys)
        {
            i = key;
        }

        m_nRound = i + 1;
    }

   
}
