/*
 * Stages the visible side of a turn-based battle between the player role `play` and its opponent
 * `other`. Roles are walked between two layers of stand slots before and after skills, with
 * animation-curve prefabs swapped in first and the walk timed to the clip length. The scene
 * camera's orthographic size is eased through coroutines that share the `bStopMoveEffect` flag, so
 * one zoom can cut off another. Round data from the battle message drives HP changes, buff icons
 * and buff effects. Shadow wrappers, shadow highlights, weapons and scene clean-up on entering or
 * leaving battle round it out.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.Script.Lib.Log;
using System.Collections.Generic;

public partial class BattleHandle : MonoBehaviour
{
    //MOVES_BEFORE为技能前的移动动画
    //处理移动的时候，根据精灵的朝向，配置移动的长度和方向
    //返回值为移动的时间
    private float MovesBefore(Role atk, Role def, int nRound)
    {
        float time = 0;
        // An attacker already on the defender's layer and within one slot of it does not walk, and
        // the method returns zero. For example, slots 2 and 3 on the same layer give |2-3| = 1.
        if (atk != null && atk.m_PlayerBattleInfo.m_Layer == def.m_PlayerBattleInfo.m_Layer &&
                    System.Math.Abs(atk.m_PlayerBattleInfo.m_PosNum - def.m_PlayerBattleInfo.m_PosNum) <= 1)
        {
            return time;
        }
        // The destination slot comes from GetNumPos and is later used as an index into the
        // defender layer's position array, so it must be a valid index there.
        int num = GetNumPos(def.m_PlayerBattleInfo.m_PosNum, atk.m_PlayerBattleInfo.m_PosNum);
        log.Debug(num + "num:" + def.m_PlayerBattleInfo.m_PosNum);
        // The destination is the spot the attacker already holds, so there is nothing to animate.
        if (num == atk.m_PlayerBattleInfo.m_PosNum && atk.m_PlayerBattleInfo.m_Layer == def.m_PlayerBattleInfo.m_Layer)
        {
            return time;
        }
        // A move within one layer uses BSHOW1, and a change of layer uses BSHOW2 whichever layer
        // the attacker leaves.
        string curve = "BSHOW1";
        if (atk.m_PlayerBattleInfo.m_Layer != def.m_PlayerBattleInfo.m_Layer)
        {
            if (atk.m_PlayerBattleInfo.m_Layer == 1)
            {
                curve = "BSHOW2";
            }
            else
            {
                curve = "BSHOW2";
            }
        }
        //输入曲线类型
        if (atk.m_type != RoleType.MONSTER)
        {
            // Non-monster roles load a per-job prefab; job 3 with BSHOW2 loads
            // "ActionModel/role3001_BSHOW2". If the load fails, only an error is logged and the
            // role keeps its previous curve component.
            GameObject item = Resources.Load("ActionModel/" + "role" + atk.m_nJob + "001_" + curve) as GameObject;
            if (item == null)
            {
                log.Error("path:ActionModel/" + "role" + atk.m_nJob + "001_" + curve);
            }
            else
            {
                atk.GetComponent<MActionPlayer>().m_aCurve = item.GetComponent<MActionCurveAnimaction>();
            }
        }
        else
        {
            // Monsters use one shared prefab chosen by direction and also replace the clip name:
            // leaving layer 1 gives monster_SHOWUP with BSHOW1, and every other case gives
            // monster_SHOWDOWN with ASHOW1.
            string monster = string.Empty;
            if (atk.m_PlayerBattleInfo.m_Layer == def.m_PlayerBattleInfo.m_Layer)
            {
                monster = "monster_SHOWDOWN";
                curve = "ASHOW1";
            }
            else if (atk.m_PlayerBattleInfo.m_Layer == 1)
            {
                monster = "monster_SHOWUP";
                curve = "BSHOW1";
            }
            else
            {
                monster = "monster_SHOWDOWN";
                curve = "ASHOW1";
            }
            GameObject item = Resources.Load("ActionModel/" + monster) as GameObject;
            if (item == null)
            {
                log.Error("path:ActionModel/" + monster);
            }
            else
            {
                atk.GetComponent<MActionPlayer>().m_aCurve = item.GetComponent<MActionCurveAnimaction>();
            }
        }
        // The clip's length is both the walk duration given to PlayShowAction and the value
        // returned, so callers can wait exactly as long as the walk.
        atk.PlayAnimationActionCrossFade(curve, WrapMode.Once);
        time = atk.m_Animation[curve].length;
        log.Debug("num:" + num);
        //选择要去的站位方位
        bool bWalk = atk.GetComponent<MActionPlayer>().PlayShowAction(string.Empty,
            def.m_PlayerBattleInfo.m_Layer == 1 ? this.m_vBattleRolePos1[num] : this.m_vBattleRolePos2[num], time);

        // The layer is saved before the role's info is overwritten below, so the camera check can
        // still tell whether the attacker crossed into layer 1.
        int before_layer = atk.m_PlayerBattleInfo.m_Layer;

        //当怪物走到第一排站位的时候就改变相机的拉伸值
        if (def.m_PlayerBattleInfo.m_Layer == 1)
        {
            if (before_layer != def.m_PlayerBattleInfo.m_Layer)
            {
                // Setting the flag makes any running SetCameraMoveEffect or SceneCameraHandle exit
                // at its next check. SetCameraMax then clears the flag after 0.1 s and starts its
                // own zoom toward m_MaxSize.
                bStopMoveEffect = true;
                StartCoroutine(this.SetCameraMax(time));
            }
        }
        // The stored slot and layer are updated before RoleRota starts, because RoleRota compares
        // the two roles' slots to pick their facing.
        atk.m_PlayerBattleInfo.m_PosNum = num;
        atk.m_PlayerBattleInfo.m_Layer = def.m_PlayerBattleInfo.m_Layer;
        //行走中，角色调整方向
        StartCoroutine(this.RoleRota(atk.m_type == RoleType.PLAY ? true : false));
        return time;
    }

    /// <summary>
    /// Swaps a role's curve component outside a move, using the same "role{job}001_{curve}" path
    /// scheme. A missing prefab is only logged.
    /// </summary>
    public void ChangeAction(Role role, string Curve)
    {
        GameObject item = Resources.Load("ActionModel/" + "role" + role.m_nJob + "001_" + Curve) as GameObject;
        if (item == null)
        {
            log.Error("path:ActionModel/" + "role" + role.m_nJob + "001_" + Curve);
        }
        else
        {
            role.GetComponent<MActionPlayer>().m_aCurve = item.GetComponent<MActionCurveAnimaction>();
        }
    }


    /// <summary>
    /// Keeps a shadow highlight on for the given time, then removes it through StopShadow.
    /// </summary>
    IEnumerator PlayshadowWait(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        StopShadow(obj);
    }

    //处理玩家双色光圈
    public void DoubleShadow(Role atk, float time)
    {
        // The attacker is matched by reference against `play`. Any other attacker is treated as
        // the opponent and needs both its model and frame, otherwise the method logs and shows
        // nothing.
        if (atk == play)
        {
            playShadow(frameObj.playerFrame, playModelRole.gameObject, materialType.player);
            StartCoroutine(PlayshadowWait(playModelRole.gameObject, time));
        }
        else
        {
            if (otherModelRole == null || frameObj.ohterFrame == null)
            {
                log.Error("找不到重要的组建");
                return;
            }
            playShadow(frameObj.ohterFrame, otherModelRole.gameObject, materialType.other);
            StartCoroutine(PlayshadowWait(otherModelRole.gameObject, time));
        }
    }

    /// <summary>
    /// Like DoubleShadow, but for a partner object, with a separate frame and material per side.
    /// </summary>
    public void PartnerShadow(Role atk, GameObject partner, float time)
    {
        if (atk == play)
        {
            playShadow(frameObj.playerPartnerFrame, partner, materialType.playerPartner);
            StartCoroutine(PlayshadowWait(partner, time));
        }
        else
        {
            playShadow(frameObj.otherPartnerFrame, partner, materialType.otherPartner);
            StartCoroutine(PlayshadowWait(partner, time));
        }
    }

    //伙伴光圈的如顶替了以前的光圈
    public bool ifPartnerShadow(int partnerId)
    {
        // An unknown partner id gives false. Otherwise only templates with quality 3 or above give
        // true, so quality 2 is false and 4 is true.
        bool bReturn = false;
        if (!MainScript.GetDataBase.partner.ContainsKey(partnerId))
        {
            bReturn = false;
            return bReturn;
        }
        BasePartnerTemplate partner = MainScript.GetDataBase.partner[partnerId];
        if (partner.m_nQuality >= 3)
        {
            bReturn = true;
        }
        return bReturn;
    }
    //技能后移动，范围性的TEMP已处理
    private float MoveAfter(int skillID, Role atk, Role def, int ifFlyu)
    {
        // The skill template is read here but only shows up in the debug log. A move happens only
        // when ifFlyu is 1, and every other value returns 0 with no change.
        BaseSkillTemplate skill = MainScript.GetDataBase.GetSkill(skillID);
        float time = 0;
        bool isdisp = false;
        if (ifFlyu == 1) isdisp = true;

        if (isdisp)
        {
            //移动后返回坐标信息
            int layer = RandomLayer();
            // Both the new layer and the new slot are random; the slot is derived from the
            // defender's slot.
            int num = RandomPos(def.m_PlayerBattleInfo.m_PosNum);
            Vector3 pos = Vector3.zero;
            // If the random spot equals the attacker's current spot, no animation runs and the
            // time is 0.
            if (atk.m_PlayerBattleInfo.m_Layer == layer && atk.m_PlayerBattleInfo.m_PosNum == num)
            {
                return 0;
            }
            // A layer other than 1 or 2 leaves pos at Vector3.zero.
            switch (layer)
            {
                case 1:
                    pos = this.m_vBattleRolePos1[num];
                    break;
                case 2:
                    pos = this.m_vBattleRolePos2[num];
                    break;
            }
            log.Debug(pos + "atk.m_PlayerBattleInfo.m_Layer:" + atk.m_PlayerBattleInfo.m_Layer +
                "atk.m_PlayerBattleInfo.m_PosNum:" + atk.m_PlayerBattleInfo.m_PosNum + "skill.m_nAfShow:" + skill.m_nAfShow);
            string curve = "BSHOW1";
            if (atk.m_PlayerBattleInfo.m_Layer != layer)
            {
                if (atk.m_PlayerBattleInfo.m_Layer == 1)
                {
                    curve = "BSHOW2";
                }
                else
                {
                    curve = "BSHOW2";
                }
            }
            else
            {
                // Within one layer, ASHOW1 replaces BSHOW1 when the attacker is left of the
                // defender and the new slot index is lower, or right of it and the new index is
                // higher. For example, at slot 2 left of the defender with num 1, the clip is
                // ASHOW1.
                int t_num = atk.m_PlayerBattleInfo.m_PosNum;
                if (atk.transform.localPosition.x < def.transform.localPosition.x)
                {
                    if (num < t_num)
                        curve = "ASHOW1";
                }
                else
                {
                    if (num > t_num)
                        curve = "ASHOW1";
                }
            }
            //输入曲线类型
            if (atk.m_type != RoleType.MONSTER)
            {
                GameObject item = Resources.Load("ActionModel/" + "role" + atk.m_nJob + "001_" + curve) as GameObject;
                if (item == null)
                {
                    log.Error("path:ActionModel/" + "role" + atk.m_nJob + "001_" + curve);
                }
                else
                {
                    atk.GetComponent<MActionPlayer>().m_aCurve = item.GetComponent<MActionCurveAnimaction>();
                }
            }
            else
            {
                string monster = string.Empty;
                // The monster choice mirrors MovesBefore but compares against the random layer
                // rather than the defender's layer.
                if (atk.m_PlayerBattleInfo.m_Layer == layer)
                {
                    monster = "monster_SHOWDOWN";
                    curve = "ASHOW1";
                }
                else if (atk.m_PlayerBattleInfo.m_Layer == 1)
                {
                    monster = "monster_SHOWUP";
                    curve = "BSHOW1";
                }
                else
                {
                    monster = "monster_SHOWDOWN";
                    curve = "ASHOW1";
                }
                GameObject item = Resources.Load("ActionModel/" + monster) as GameObject;
                if (item == null)
                {
                    log.Error("path:ActionModel/" + monster);
                }
                else
                {
                    atk.GetComponent<MActionPlayer>().m_aCurve = item.GetComponent<MActionCurveAnimaction>();
                }
            }
            atk.PlayAnimationActionCrossFade(curve, WrapMode.Once);
            time = atk.m_Animation[curve].length;
            // Unlike MovesBefore, this passes the clip name into PlayShowAction.
            bool bWalk = atk.GetComponent<MActionPlayer>().PlayShowAction(curve, pos, time);
            // The camera pans only when the attacker lands on a layer other than the defender's.
            // Landing on layer 1 pans from camera point 2 to point 0, and landing on layer 2 pans
            // the other way, each over the walk time. SceneCameraHandle then adds a zoom out and
            // back in.
            if (layer != def.m_PlayerBattleInfo.m_Layer)
            {
                if (layer == 1)
                {
                    ConversionState.setSceneCamera(m_posScenceCameraBattle[2], m_posScenceCameraBattle[0], time);
                }
                else if (layer == 2)
                {
                    ConversionState.setSceneCamera(m_posScenceCameraBattle[0], m_posScenceCameraBattle[2], time);
                }
                StartCoroutine(SceneCameraHandle(time));
            }
            // The new spot is stored before RoleRota, which reads it.
            atk.m_PlayerBattleInfo.m_PosNum = num;
            atk.m_PlayerBattleInfo.m_Layer = layer;

            StartCoroutine(this.RoleRota(atk.m_type == RoleType.PLAY ? true : false));
        }
        return time;
    }


    //游戏镜头动。
    IEnumerator SceneCameraHandle(float time)
    {
        // This does nothing once bStopMoveEffect is set, so a layer move from MovesBefore
        // overrides this zoom.
        if (bStopMoveEffect)
        {
            yield break;
        }
        float currentSize = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_SceneCamera.orthographicSize;
        // With time 1.0, the camera zooms toward m_MaxSize over 0.6 s, waits until 0.7 s, and then
        // zooms toward m_MinSize over 0.7 s. The starting size is read again before each zoom.
        StartCoroutine(SetCameraMoveEffect(currentSize, m_MaxSize, time - 0.4f));
        yield return new WaitForSeconds(time - 0.3f);
        if (bStopMoveEffect)
        {
            yield break;
        }
        currentSize = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_SceneCamera.orthographicSize;
        StartCoroutine(SetCameraMoveEffect(currentSize, m_MinSize, time - 0.3f));
    }

    IEnumerator SetCameraMax(float time)
    {
        // The 0.1 s wait gives running zoom loops a chance to see the flag and exit before it is
        // cleared for this zoom.
        yield return new WaitForSeconds(0.1f);
        bStopMoveEffect = false;
        float currentSize = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_SceneCamera.orthographicSize;
        StartCoroutine(SetCameraMoveEffect(currentSize, m_MaxSize, time - 0.4f));
    }

    //原战斗中，角色最后一发动画，总在攻击动作后面又插入了攻击动作，主要是由于动作跳动不够平滑造成错觉
    //现方案是用挥动武器的最后一个动作，或者播放death动作的前两个动作（n - 1="BATK" ， n - 2="NA1atk"）
    IEnumerator SetLastBlow(Role atk, Role def, string strName, float atkSpeed, float defSpeed, float deathTime = 0)
    {
        // Plays the attacker's final clip at once and the defender's DEAD clip after deathTime
        // seconds, so the death can be lined up with the end of the blow.
        float time1 = atk.m_Animation[strName].length;
        atk.PlayAnimationActionCrossFade(strName);
        yield return new WaitForSeconds(deathTime);
        def.PlayAnimationActionCrossFade("DEAD");
    }

    IEnumerator RoleRota(bool isPlayer)
    {
        log.Debug("play.m_PlayerBattleInfo.m_PosNum:" + play.m_PlayerBattleInfo.m_PosNum + "other.m_PlayerBattleInfo.m_PosNum:" + other.m_PlayerBattleInfo.m_PosNum);
        // When the player's slot index is above the opponent's, the player gets a negative x
        // scale, the opponent a negative z scale, and both shadows (-1,1,1). Otherwise all signs
        // are made positive. Each role needs a child named "shadow(Clone)", which is created under
        // SetRoleShadow's wrapper.
        if (play.m_PlayerBattleInfo.m_PosNum > other.m_PlayerBattleInfo.m_PosNum)
        {
            //玩家角色在站位0号位，反转
            if (isPlayer) //是玩家行动，反转往后走的甲方，然后等反转结束后，反转另外一边
            {
                play.transform.localScale = new Vector3(-Mathf.Abs(play.transform.localScale.x), play.transform.localScale.y, play.transform.localScale.z);
                play.transform.FindChild("shadow(Clone)").localScale = new Vector3(-1, 1, 1);
                yield return new WaitForSeconds(0.3f); //非正常判断下，延迟出现
                other.transform.localScale = new Vector3(other.transform.localScale.x, other.transform.localScale.y, -Mathf.Abs(other.transform.localScale.z));
                other.transform.FindChild("shadow(Clone)").localScale = new Vector3(-1, 1, 1);
            }
            else // 反转往后走的乙方，然后等反转结束后，反转另外一边
            {
                other.transform.localScale = new Vector3(other.transform.localScale.x, other.transform.localScale.y, -Mathf.Abs(other.transform.localScale.z));
                other.transform.FindChild("shadow(Clone)").localScale = new Vector3(-1, 1, 1);
                yield return new WaitForSeconds(0.3f);//非正常判断下，延迟出现
                play.transform.localScale = new Vector3(-Mathf.Abs(play.transform.localScale.x), play.transform.localScale.y, play.transform.localScale.z);
                play.transform.FindChild("shadow(Clone)").localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            //玩家角色在 站位1，2，3号位，设置角色的局部坐标
            if (isPlayer)
            {
                play.transform.localScale = new Vector3(Mathf.Abs(play.transform.localScale.x), play.transform.localScale.y, play.transform.localScale.z);
                play.transform.FindChild("shadow(Clone)").localScale = new Vector3(1, 1, 1);
                yield return new WaitForSeconds(0.3f);//非正常判断下，延迟出现
                other.transform.localScale = new Vector3(other.transform.localScale.x, other.transform.localScale.y, Mathf.Abs(other.transform.localScale.z));
                other.transform.FindChild("shadow(Clone)").localScale = new Vector3(1, 1, 1);

            }
            else
            {
                other.transform.localScale = new Vector3(other.transform.localScale.x, other.transform.localScale.y, Mathf.Abs(other.transform.localScale.z));
                other.transform.FindChild("shadow(Clone)").localScale = new Vector3(1, 1, 1);
                yield return new WaitForSeconds(0.3f);//非正常判断下，延迟出现
                play.transform.localScale = new Vector3(Mathf.Abs(play.transform.localScale.x), play.transform.localScale.y, play.transform.localScale.z);
                play.transform.FindChild("shadow(Clone)").localScale = new Vector3(1, 1, 1);

            }
        }
    }

    float BeforeHPHandle(Role atk, int nRound)
    {
        float time = 0;
        float playerHp = -1;
        float playerMp = -1;
        float otherHp = -1;
        float otherMp = -1;
        // The round must exist in m_dicBattleStartNode, because this indexes it without a check.
        BattleRoundStartNode t_node = MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode[nRound];
        if (atk.m_type == RoleType.PLAY)
        {
            // Only the acting side's HP and MP fractions are computed; the other side's values
            // stay at -1 when passed to MpHpChange.
            playerHp = (float)t_node.m_nHp / (float)atk.m_PlayerBattleInfo.m_MaxHp;
            playerMp = (float)t_node.m_nMp / (float)atk.m_PlayerBattleInfo.m_MaxMp;
        }
        else
        {
            otherHp = (float)t_node.m_nHp / (float)atk.m_PlayerBattleInfo.m_MaxHp;
            otherMp = (float)t_node.m_nMp / (float)atk.m_PlayerBattleInfo.m_MaxMp;
        }
        // A negative difference is damage and a positive one is healing. For example, node HP 800
        // against current 1000 gives -200: a Small number with hit type 1, then the BATK clip.
        // +150 gives a Cure number with hit type 0 and no clip.
        int value = t_node.m_nHp - atk.m_PlayerBattleInfo.m_CurHp;

        log.Error("round:" + nRound + " node.m_nHp:" + t_node.m_nHp + " atk.m_CurHp:" + atk.m_PlayerBattleInfo.m_CurHp + " value:" + value);

        if (value != 0)
        {
            //开始飘伤害数字， 设定HP值
            atk.m_PlayerBattleInfo.m_CurHp = t_node.m_nHp;
            HamageType type = value < 0 ? HamageType.Small : HamageType.Cure;
            StartCoroutine(Hamage(value, atk.m_type, type, time, (HamgeHitType)(value < 0 ? 1 : 0), false));
            m_gBattleUI.GetComponent<UIBattleHandle>().MpHpChange(playerHp, playerMp, otherHp, otherMp, -1, 0, false);

            if (value < 0)
            {
                //进入战斗状态动作（完全置空的情况下，播放IDEL）
                if (atk.m_sCurState == "BATK") //如果正在跳动动作
                {
                    atk.m_Animation.Stop();
                }
                atk.PlayAnimationActionCrossFade("BATK", WrapMode.Once);
                // The returned time is the BATK length for damage and 0 otherwise, so the caller
                // can wait out the hit reaction.
                time += atk.m_Animation["BATK"].length;
            }
        }
        return time;
    }


    float DealWithRoundInfo(Role atk, int nRound)
    {
        if (nRound != -1)
        {
            // Two round indices map to one shown round: 0 and 1 show 1, and 2 and 3 show 2.
            this.m_gBattleUI.GetComponent<UIBattleHandle>().SetRound((nRound / 2) + 1);
        }
        float time = 0;
        if (!MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.ContainsKey(nRound))
        {
            return time;
        }
        BattleRoundStartNode t_node = MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode[nRound];
        // The acting side's buff icons come from this round's node, and the other side keeps its
        // stored list (otherBuff or playBuff).
        if (atk == play)
        {
            int[] defbuff = otherBuff.ToArray();
            m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(t_node.m_sBuffList, defbuff);
        }
        else
        {
            int[] playbuff = playBuff.ToArray();
            m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(playbuff, t_node.m_sBuffList);
        }
        if (!MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode.ContainsKey(nRound))
        {
            return time;
        }
        // `time` is never changed, so every path returns 0. The later checks only log a null
        // battle-info array.
        BattleInfoNode t_battleInfonode = MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode[nRound];
        if (t_battleInfonode.m_BattleInfo == null)
        {
            log.Error("battleInfonode.m_BattleInfo =null");
            return time;
        }
        if (t_battleInfonode.m_BattleInfo.Length <= 0)
        {
            return time;
        }
        return time;
    }

    //对于被打的一方，最后一发到来之后不播放action，等特效结束后再播放
    //被攻击动作添加时间，和特效同步播放
    IEnumerator PlayDefAction(Role def, TargetAction action, string actionName, float time)
    {
        // Waits so the defender's reaction starts in step with the effect. A TargetAction other
        // than the three cases plays nothing.
        log.Debug("action:"+action+"actionName:"+actionName);
        yield return new WaitForSeconds(time);
        switch (action)
        {
            case TargetAction.m_Batk:
                def.PlayAnimationActionCrossFade(actionName, WrapMode.Once);
                break;
            case TargetAction.m_Dodge:
                def.PlayAnimationActionCrossFade("DODGE", WrapMode.Once);
                break;
            case TargetAction.m_Stun:
                def.PlayAnimationActionCrossFade("STUN", WrapMode.Once);
                break;
        }
    }

    GameObject SetRoleShadow(GameObject obj, int id, bool ifBoss = false, bool ifPlayer = false)
    {
        // Wraps the role in a new root object under "SceneRoot" that takes the role's name, and
        // renames the role itself "Role". Other code relies on that name when it looks up "Role/"
        // plus a weapon path. The local position and rotation are copied while the wrapper is at
        // the scene root, and assigning the parent keeps the world pose.
        GameObject BasePlayerObj = new GameObject();
        BasePlayerObj.name = obj.name;
        BasePlayerObj.transform.localPosition = obj.transform.localPosition;
        BasePlayerObj.transform.localRotation = obj.transform.localRotation;
        BasePlayerObj.transform.parent = GameObject.Find("SceneRoot").transform;
        obj.name = "Role";
        obj.transform.parent = BasePlayerObj.transform;
        GameObject shadow = LoadResources.GetResourceObject("Effects/shadow", BasePlayerObj.transform);
        // The shadow prefab's "name" child is raised for non-player roles: 216 for normal ones and
        // 255 for bosses, or 280 for the four listed ids.
        if (!ifPlayer)
        {
            if (ifBoss)
            {
                shadow.transform.FindChild("name").localPosition = new Vector3(0, 255, 0);
                if (id == 1054001 || id == 1054002 || id == 1058002 || id == 1058003)
                {
                    shadow.transform.FindChild("name").localPosition = new Vector3(0, 280, 0);
                }
            }
            else
            {
                shadow.transform.FindChild("name").localPosition = new Vector3(0, 216, 0);
            }
        }

        return BasePlayerObj;
    }
    IEnumerator InitEffect()
    {
        // Effects are enabled for half a second and then disabled and hidden. Null entries, left by
        // a failed load, are skipped.
        if (m_PlayEffect != null)
        {
            for (int i = 0; i < m_PlayEffect.Length; i++)
            {
                if (m_PlayEffect[i] != null)
                {
                    m_PlayEffect[i].GetComponent<EffectHandler>().enabled = true;
                }
            }
        }
        if (m_OtherEffect != null)
        {
            for (int i = 0; i < m_OtherEffect.Length; i++)
            {
                if (m_OtherEffect[i] != null)
                {
                    m_OtherEffect[i].GetComponent<EffectHandler>().enabled = true;
                }
            }
        }
        yield return new WaitForSeconds(0.5f);
        if (m_PlayEffect != null)
        {
            for (int i = 0; i < m_PlayEffect.Length; i++)
            {
                if (m_PlayEffect[i] != null)
                {
                    m_PlayEffect[i].GetComponent<EffectHandler>().enabled = false;
                    m_PlayEffect[i].SetActive(false);
                }
            }
        }
        if (m_OtherEffect != null)
        {
            for (int i = 0; i < m_OtherEffect.Length; i++)
            {
                if (m_OtherEffect[i] != null)
                {
                    m_OtherEffect[i].GetComponent<EffectHandler>().enabled = false;
                    m_OtherEffect[i].SetActive(false);
                }
            }
        }
    }
    //========================================================批量创建解决方案
    void CreateBuffEffect(Role atk, int[] nAtkHaveBuff, Role def, int[] nDefHaveBuff, bool ifRemove = false)
    {
        //清空 buff特效
        if (ifRemove)
        {
            // When ifRemove is set, earlier buff effects are cleared first so that buffs do not
            // stack.
            RemoveBuffEffect();
        }
        if (nAtkHaveBuff != null)
            for (int i = 0; i < nAtkHaveBuff.Length; i++)
            {
                // Ids that are missing from the buff table are logged and skipped, and the rest of
                // the list still runs.
                if (!MainScript.GetDataBase.buff.ContainsKey(nAtkHaveBuff[i]))
                {
                    log.Error("buff not contains:" + nAtkHaveBuff[i]);
                    continue;
                }
                BaseBuffTemplate t_node = MainScript.GetDataBase.buff[nAtkHaveBuff[i]];
                Transform effect = atk.transform.FindChild(t_node.m_strEffId);
                // An effect id of "0" means the buff has no visual.
                if (t_node.m_strEffId != "0")
                {
                    Transform parent = atk.transform;
                    // Location 1 attaches the effect to the weapon bone under "Role/". Job 4 also
                    // gets a second copy on the second weapon bone, and both copies use the fixed
                    // small scale.
                    if (t_node.m_nLocation == 1)
                    {
                        parent = atk.transform.FindChild("Role/" + GameRoleInfoHandle.m_weapon1Path);
                        if (atk.m_nJob == 4)
                        {
                            Transform parent2 = atk.transform.FindChild("Role/" + GameRoleInfoHandle.m_weapon2Path);
                            GameObject weapon2 = LoadResources.GetResourceObject("Effects/" + t_node.m_strEffId, parent2, Vector3.zero, Vector3.one, new Vector3(0, 90, 0));
                            weapon2.transform.localScale = new Vector3(0.0045454544f, 0.0045454544f, 0.0045454544f);
                            m_BuffEffect.Add(weapon2);
                        }
                    }
                    effect = LoadResources.GetResourceObject("Effects/" + t_node.m_strEffId, parent, Vector3.zero, Vector3.one, new Vector3(0, 90, 0)).transform;
                    if (t_node.m_nLocation == 1)
                    {
                        effect.localScale = new Vector3(0.0045454544f, 0.0045454544f, 0.0045454544f);
                    }
                    // Each instance is named after its effect id and recorded in m_BuffEffect,
                    // which is what RemoveBuffEffect clears.
                    effect.name = t_node.m_strEffId;
                    m_BuffEffect.Add(effect.gameObject);
                }
            }

        // A null defender list stops after the attacker's effects, while a null attacker list only
        // skips that part.
        if (nDefHaveBuff == null)
        {
            return;
        }
        for (int i = 0; i < nDefHaveBuff.Length; i++)
        {
            if (!MainScript.GetDataBase.buff.ContainsKey(nDefHaveBuff[i]))
            {
                log.Warn("nDefHaveBuff not contains:" + nDefHaveBuff[i]);
                continue;
            }
            BaseBuffTemplate t_node = MainScript.GetDataBase.buff[nDefHaveBuff[i]];
            if (t_node == null)
            {
                continue;
            }
            Transform effect = def.transform.FindChild(t_node.m_strEffId);
            if (t_node.m_strEffId != "0")
            {
                Transform parent = def.transform;
                if (t_node.m_nLocation == 1)
                {
                    parent = def.transform.FindChild("Role/" + GameRoleInfoHandle.m_weapon1Path);
                    if (def.m_nJob == 4)
                    {
                        Transform parent2 = def.transform.FindChild("Role/" + GameRoleInfoHandle.m_weapon2Path);
                        GameObject weapon2 = LoadResources.GetResourceObject("Effects/" + t_node.m_strEffId, parent2, Vector3.zero, Vector3.one, new Vector3(0, 90, 0));
                        weapon2.transform.localScale = new Vector3(0.0045454544f, 0.0045454544f, 0.0045454544f);
                        m_BuffEffect.Add(weapon2);
                    }
                }
                effect = LoadResources.GetResourceObject("Effects/" + t_node.m_strEffId, parent, Vector3.zero, Vector3.one, new Vector3(0, 90, 0)).transform;
                if (t_node.m_nLocation == 1)
                {
                    effect.localScale = new Vector3(0.0045454544f, 0.0045454544f, 0.0045454544f);
                }
                effect.name = t_node.m_strEffId;
                m_BuffEffect.Add(effect.gameObject);
            }
        }
    }

    /// <summary>
    /// Delays buff effects by `time` seconds and adds them without clearing the existing ones.
    /// </summary>
    public IEnumerator CreateActBuffEffect(Role atk, int[] nAtkHaveBuff, Role def, int[] nDefHaveBuff, float time)
    {
        yield return new WaitForSeconds(time);
        this.CreateBuffEffect(atk, nAtkHaveBuff, def, nDefHaveBuff);
    }

    public void PlayHpUpEffect(int playFlag)
    {
        Transform roleTransform;
        // A playFlag of 1 selects the player and any other value selects the opponent.
        if (playFlag == 1)
        {
            roleTransform = play.transform;
        }
        else
        {
            roleTransform = other.transform;
        }

        GameObject hpEffect = LoadResources.GetResourceObject("Effects/effect_50008", roleTransform);
        if (hpEffect != null)
        {
            hpEffect.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            hpEffect.name = "effect_50008";
            // The handler is marked looping but left disabled, and the object is destroyed 1.5 s
            // after creation whatever state it is in.
            hpEffect.GetComponent<EffectHandler>().isLoop = true;
            hpEffect.GetComponent<EffectHandler>().enabled = false;
            GameObject.Destroy(hpEffect, 1.5f);

        }
    }

    /// <summary>
    /// 竞技场加载武器
    /// </summary>
    /// <param name="weaponID"></param>
    void LoadWeapon(int job, int weaponID, GameObject o)
    {
        // A weapon id of 0 means no weapon. An id missing from the refine table is only logged,
        // and no model is attached.
        if (weaponID == 0)
        {
            log.Debug("没有武器");
            return;
        }

        if (!MainScript.GetDataBase.refine.ContainsKey(weaponID))
        {
            log.Debug("配置表错误，武器id:" + weaponID);
            return;
        }

        BaseRefineTemplate t_refineData = MainScript.GetDataBase.refine[weaponID];
        string path = "Model/" + t_refineData.m_strModel;
        // Job 4 carries the model on both weapon bones, rotated (270,0,0). Other jobs carry one
        // copy rotated (0,0,90). The bone paths are relative to `o`, with no "Role/" prefix.
        if (job == 4)
        {
            GameObject weapon1 = LoadResources.GetResourceObject(path, o.transform.FindChild(GameRoleInfoHandle.m_weapon1Path), Vector3.zero, Vector3.one, Vector3.zero);
            weapon1.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
            GameObject weapon2 = LoadResources.GetResourceObject(path, o.transform.FindChild(GameRoleInfoHandle.m_weapon2Path), Vector3.zero, Vector3.one, Vector3.zero);
            weapon2.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
        }
        else
        {
            GameObject weapon1 = LoadResources.GetResourceObject(path, o.transform.FindChild(GameRoleInfoHandle.m_weapon1Path), Vector3.zero, Vector3.one, Vector3.zero);
            weapon1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
    }


    IEnumerator SetCameraMoveEffect(float size1, float size2, float ntime)
    {
        if (bStopMoveEffect)
        {
            yield break;
        }
        // Snaps to size1 and then takes 50 equal steps toward size2. For 5 to 8 over 0.6 s, that
        // is +0.06 every 0.012 s. The stop flag is checked before each step, so a stopped zoom
        // leaves the size partway.
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_SceneCamera.orthographicSize = size1;
        float change = size2 - size1;
        for (int i = 0; i < 50; i++)
        {
            if (bStopMoveEffect)
            {
                yield break;
            }
            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_SceneCamera.orthographicSize += change / 50;
            yield return new WaitForSeconds(ntime / 50);
        }
    }



    //========================================================战斗内单使用方法

    //发送立刻战斗结束
    private void BattleClick_EndBattle_Event()
    {
        log.Debug("发送立刻战斗结束");
        // The send cache is opened with three header values and sent with no body.
        MainScript.m_GameSocket.m_SendCache.BeginWrite(12, 20, 7);
        MainScript.m_GameSocket.Send();
    }


    //战斗中情况贴图使用材质
    void ClearBattleScenc()
    {
        if (m_BattleMapList != null)
        {
            // Every map entry must be non-null, because each renderer's material is reached
            // without a check.
            for (int i = 0; i < m_BattleMapList.Length; i++)
            {
                m_BattleMapList[i].renderer.material.mainTexture = null;
            }
        }
    }

    void IntoBattle_ClearScencInfo()
    {
        // On entering battle, the scene's textures, NPC list and teleporters are cleared through
        // the anchor's handlers.
        MainScript.GetAnchor.GetComponent<GameSceneHandle>().ClearIntoBattle_Texture();
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().RemoveNPCList();
        MainScript.GetAnchor.GetComponent<GameSceneHandle>().ClearTeleporterList();
    }


    //退出战斗重新加载信息
    void ExitBattle_LoadScencInfo()
    {
        //重置镜头位置
        MainScript.GetAnchor.GetComponent<GameSceneHandle>().Battle_Scenc_Event();
        // The camera is reset first, and then NPCs are reloaded by a coroutine that runs on this
        // component.
        StartCoroutine(MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().LoadNpc());
    }

}
