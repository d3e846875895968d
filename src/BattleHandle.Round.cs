/*
 * Plays back one battle round, round by round, from messages the socket layer has already stored
 * in m_battleMessage. BattleRound looks up the round's start node and info node by round number
 * and picks which of play and other attacks. It then replays each attack entry in order through
 * one of five paths: last blow, partner, combo (m_sSpecial 1), set move (m_sSpecial 2) or plain
 * attack. Each path copies the server's HP and MP numbers onto the roles, starts damage, effect
 * and buff coroutines, and waits out animation lengths so the next entry starts after this one.
 * While a round's data is missing, the method polls by restarting itself every 0.1 s; once the
 * battle has ended it hands off to PlayBattleEnd. The fields m_nRound, m_nCurRound, comboCount,
 * m_bTheLastBattle and the roles' slot numbers carry state between entries and between rounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleHandle : MonoBehaviour
{
    /// <summary>
    /// Each retry below starts a fresh coroutine and then ends this one with yield break rather
    /// than looping. A caller that yields on the first BattleRound therefore sees it finish before
    /// the round has actually played.
    /// </summary>
    IEnumerator BattleRound(int nRound)
    {
        // This runs on every entry into the method, including each 0.1 s retry.
        HideHorse(playerMine);
        // Ends holding the last key the enumeration yields, or zero if the dictionary is empty.
        // The code treats that key as the newest round start received; for example, keys 1, 2, 3
        // give 3, so m_nRound becomes 4.
        int BattleStartcount = 0;
        foreach(int key in MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.Keys)
        {
            BattleStartcount = key;
        }
        // m_nRound is one past the newest received start node, so m_nRound - 1 is the newest round
        // the server has announced.
        m_nRound = BattleStartcount + 1;
        // Start nodes and info nodes sit in two separate dictionaries and are checked separately.
        // This flag only says whether the attack list for nRound is present.
        bool bHaveRound = MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode.ContainsKey(nRound);
        log.Debug("nRound:" + nRound + " m_nRound-1:" + (m_nRound-1)+ " haveRound:"+bHaveRound);
        // This is the end-of-battle exit. The battle is flagged over, the requested round is at or
        // past the newest announced one, and it has no attack list. Example: with keys 1 to 5,
        // m_nRound is 6, so nRound 5 takes the buff-death path and nRound 6 takes the other one.
        if (m_bEndBattle && nRound >= m_nRound - 1 && !bHaveRound)
        {
            log.Warn("游戏结束2:" + other.m_PlayerBattleInfo.m_CurHp);

            // The newest round was announced but carries no attacks, so the death is played as a
            // buff death before the end sequence.
            if (nRound == m_nRound - 1)
            {
                log.Error("buff死亡");
                StartBuffDeath(nRound);

                StartCoroutine(PlayBattleEnd(false));
            }
            else
            { 
                log.Error("不知名的情况死亡" + "round:" + nRound + " m_nRound-1:" + (m_nRound - 1));
                StartCoroutine(PlayBattleEnd(false));
            }
            // Leaving here skips the m_nCurRound increment and isRoundStart at the bottom, so no
            // further round is started from this path.
            yield break;
        }

        // The requested round is beyond every announced start node. The method waits 0.1 s and
        // retries with the same nRound, polling until the start node arrives or the end-of-battle
        // check above fires.
        if (nRound >= m_nRound)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(BattleRound(nRound));
            yield break;
        }


        // The round is announced, but its attack list has not arrived. It is either skipped or
        // waited for, depending on what else is present.
        if ( !MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode.ContainsKey(nRound))
        {
            log.Warn("========找不到nRound" + nRound);
            // If the next round's start node already exists, this round is treated as empty and
            // skipped by advancing both the local nRound and m_nCurRound.
            if (MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.ContainsKey(nRound + 1))
            {
                log.Warn("++++++++有下个回合开头信息");
                nRound++;
                m_nCurRound += 1;
            }
            else if (nRound < m_nRound - 1)
            {
                // This is an older round than the newest announced one, so it is skipped in the
                // same way.
                nRound++;
                m_nCurRound += 1;
            }
            else
            {
                // This is the newest round with no attack list yet; nothing advances, and the
                // retry waits for the data.
                log.Warn("再轮一次");
                log.Warn("m_dicBattleStartNode中的个数  ： " + MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode.Count);
            }
            yield return new WaitForSeconds(0.1f);
            // The retry is keyed on m_nCurRound, so the local nRound increments above do not carry
            // over; only the field increments do.
            StartCoroutine(BattleRound(m_nCurRound));
            yield break;
        }

        // Both reads use the indexer, so each dictionary must hold nRound at this point.
        BattleInfoNode node = MainScript.m_GameSocket.m_battleMessage.m_ListBattleRoundStartNode[nRound];
        BattleRoundStartNode roundStartNode = MainScript.m_GameSocket.m_battleMessage.m_dicBattleStartNode[nRound];

        Role atk;
        Role def;

        // The attacker is play only when the start node's m_atkId equals play.m_nID; any other id
        // makes other the attacker. m_CurRightandLeft records the side for every UI call in this
        // round: right when the player attacks.
        if (roundStartNode.m_atkId == play.m_nID)
        {
           atk = play;
           def = other;

            m_CurRightandLeft = RightandLeft.right;
         }
            
        else
        {
           atk = other;
           def = play;

            m_CurRightandLeft = RightandLeft.left;
        }

        
        // DealWithRoundInfo returns a delay, and the whole delay elapses before the first attack
        // entry plays.
        float timeDeal = DealWithRoundInfo(atk, nRound);

        yield return new WaitForSeconds(timeDeal);

        // len counts the attack entries. Zero skips both the entry loop and MoveAfter and goes
        // straight to advancing the round.
        int len = node.m_BattleInfo.Length;
        if (atk == play)
        {
            // Partner cooldowns update once per round, and only on rounds where the player
            // attacks, before any entry plays.
            m_gBattleUI.GetComponent<UIBattleHandle>().UpdatePartnerCD();
        }

        log.Debug("============攻击次数==========="+len);
        if (len > 0)
        {
            for (int i = 0; i < len; i++)
            {
                // For each entry, the buffs listed by the server are split into ones the side
                // already shows (found in playBuff or otherBuff) and new ones. Example: with
                // playBuff {3,7} and player attacker buffs {7,9}, atkFirstBuff gets {7} and
                // atkAddBuff gets {9}.
                List<int> atkFirstBuff = new List<int>();

                List<int> defFirstBuff = new List<int>();

                List<int> atkAddBuff = new List<int>();

                List<int> defAddBuff = new List<int>();

                // This is the entry's own array. Later code reads and passes on that same array, not
                // a copy.
                int[] m_nAtkHaveBuff = node.m_BattleInfo[i].m_nAtkHaveBuff;

                List<int> atkBuff;
                List<int> defBuff;

                // atkBuff and defBuff point at the shared lists themselves; these loops only read
                // them.
                if (atk == play)
                {
                    atkBuff = playBuff;
                    defBuff = otherBuff;
                }
                else
                {
                    atkBuff = otherBuff;
                    defBuff = playBuff;
                }

                // The order of each side's split lists follows the order of the server's array.
                for (int buffLen = 0; buffLen < m_nAtkHaveBuff.Length; buffLen++)
                {
                    int buffId = m_nAtkHaveBuff[buffLen];
                    if (atkBuff.Contains(buffId))
                    {
                        atkFirstBuff.Add(buffId);
                    }
                    else
                    {
                        atkAddBuff.Add(buffId);
                    }
                }


                int[] m_nDefHaveBuff = node.m_BattleInfo[i].m_nDefHaveBuff;
                for (int buffLen = 0; buffLen < m_nDefHaveBuff.Length; buffLen++)
                {
                    int buffId = m_nDefHaveBuff[buffLen];
                    if (defBuff.Contains(buffId))
                    {
                        defFirstBuff.Add(buffId);
                    }
                    else
                    {
                        defAddBuff.Add(buffId);
                    }

                    // This logs only the defender's buff ids, one line per id.
                    Debug.Log("+++++buff id:"+buffId);
                }

                // The "already had" arrays drive CreateBuffEffect immediately, while the "added"
                // arrays wait for CreateActBuffEffect at the hit time.
                int[] atkHaveBuff = atkFirstBuff.ToArray();
                int[] defHaveBuff = defFirstBuff.ToArray();

                int[] atkAddBuffArray = atkAddBuff.ToArray();
                int[] defAddBuffArray = defAddBuff.ToArray();

                


                // Existing buffs are redrawn before the attack animation starts.
                CreateBuffEffect(atk, atkHaveBuff, def, defHaveBuff, true);

                // These defaults describe a landed ordinary hit; the three flags below override
                // them in order.
                TargetAction tar = TargetAction.m_Batk;
                HamageType nHamageType = HamageType.ORDINAY;

                log.Debug("命中：" + node.m_BattleInfo[i].m_sHit + "格挡：" + node.m_BattleInfo[i].m_sBlock + "暴击：" + node.m_BattleInfo[i].m_sCrit);

                // Only the hit flag changes tar. The block and crit flags change only the damage
                // type.
                if (node.m_BattleInfo[i].m_sHit == 0)//闪避
                {
                    tar = TargetAction.m_Dodge;
                    nHamageType = HamageType.DODGE;
                }

                // Crit is checked after block, so an entry flagged with both shows CRIT. A dodge
                // with m_sCrit 1 keeps tar as m_Dodge but shows CRIT.
                if (node.m_BattleInfo[i].m_sBlock == 1)//格挡
                {
                    nHamageType = HamageType.BLOCK;
                }

                if (node.m_BattleInfo[i].m_sCrit == 1)//暴击
                {
                    nHamageType = HamageType.CRIT;
                }

                if (node.m_BattleInfo[i].m_sSpecial != 2 && node.m_BattleInfo[i].m_nParentID == 0)//一次攻击结束后技能名已经hid了
                {
                    // The round skill banner is shown only for entries that are neither set moves
                    // (m_sSpecial 2) nor partner attacks.
                    m_gBattleUI.GetComponent<UIBattleHandle>().RoundUIEffect(node.m_BattleInfo[i].m_nUserSkill,m_CurRightandLeft,nRound);
                }

                log.Debug("node.m_BattleInfo[i].m_nUserSkill:" + node.m_BattleInfo[i].m_nUserSkill);
                // The skill template is fetched per entry. Its m_strUsemo names the attack clip,
                // and later code falls back to "ATK1" whenever the attacker has no clip by that
                // name.
                BaseSkillTemplate skill = MainScript.GetDataBase.GetSkill(node.m_BattleInfo[i].m_nUserSkill);
       
                string sTk = skill.m_strUsemo;
                
               

                // comboCount is a field, so a run of m_sSpecial 1 entries keeps counting across
                // entries and rounds. The first entry of any other kind resets it and hides the
                // combo display.
                if (node.m_BattleInfo[i].m_sSpecial != 1 && comboCount > 0)
                {
                    comboFlag = false;
                    comboCount = 0;
                    m_gBattleUI.GetComponent<UIBattleHandle>().HideCombo();
                }

                CountMaxRound();//最大回合数

                // The last blow is the final entry of the newest round once the battle is flagged
                // over. Example: with m_nRound 6, nRound 5 and len 3, it is entry i == 2.
                if (m_bEndBattle && nRound >= m_nRound - 1 && i == len - 1)//游戏结束
                {
                    // This logs the defender's HP as it would be after this hit's m_nHamage.
                    log.Warn("=====最后一击===:" + atk + (def.m_PlayerBattleInfo.m_CurHp-node.m_BattleInfo[i].m_nHamage));



                    if (node.m_BattleInfo[i].m_nParentID != 0)//伙伴攻击
                    {
                        yield return StartCoroutine(PartnerHandle(atk, def, i, node, skill, nHamageType, sTk, nRound));
                    }
                    else
                    {
                        // The approach movement and the pre-hit HP display each return a delay,
                        // and the method waits them out one after the other before naming the
                        // skill.
                        float time1 = MovesBefore(atk, def, nRound);
                        yield return new WaitForSeconds(time1);

                        float BeforeHpTime=BeforeHPHandle(atk, nRound); yield return new WaitForSeconds(BeforeHpTime);

                        // A player's set move gets its sound and the full skill show, and the show
                        // is awaited. Every other finishing hit just gets the skill name label.
                        if (node.m_BattleInfo[i].m_sSpecial == 2 && atk.m_type == RoleType.PLAY)//连带与套招在pk中显示，其余效果在pk之前显示
                        {
                            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_"+skill.m_nId, false, 1f);
                            yield return StartCoroutine(m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillShow1( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum));
                        }
                        else
                        {
                            m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillName( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum,def.m_PlayerBattleInfo.m_PosNum);
                        }
                        m_bIsLastBattle = true;


                        //动作时间
                        float nTime = (atk.m_Animation.GetClip(sTk) != null) ? atk.m_Animation[sTk].length : (atk.m_Animation["ATK1"].length);

                        //伤害数值
                        float atkHpValue = node.m_BattleInfo[i].m_nAtkHp - atk.m_PlayerBattleInfo.m_CurHp;

                        if (atkHpValue != 0)
                        {
                            StartCoroutine(Hamage((int)atkHpValue, atk.m_type, HamageType.ORDINAY, nTime / 2.0f + 0.2f, (HamgeHitType)((atkHpValue > 0) ? 0 : 1), false));
                        }

                        // On the finishing blow, the defender's HP is set to zero outright instead
                        // of subtracting m_nHamage, so the bar ratios passed below show it empty.
                        def.m_PlayerBattleInfo.m_CurHp = 0;
                        atk.m_PlayerBattleInfo.m_CurHp = node.m_BattleInfo[i].m_nAtkHp;
                        atk.m_PlayerBattleInfo.m_CurMp = node.m_BattleInfo[i].m_nAtkMp;

                        float atkSped = 1.0f;
                        // This is the same clip fallback as the timing line above, stored for
                        // SetLastBlow.
                        string clipName = (atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1";

                        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect(skill.m_strUseSound,false, atkSped);

                        // m_nBlood is in milliseconds; 600 becomes 0.6 s. It sets when the damage
                        // numbers and death appear.
                        float deathTime = skill.m_nBlood / 1000.0f;

                        // The speed handed to SetLastBlow is the DEAD clip length over the attack
                        // clip length, times atkSped. For example, a 2 s DEAD clip against a 1 s
                        // attack gives 2.
                        if (def.m_Animation["DEAD"]!=null && atk.m_Animation[clipName] != null)
                        {
                            StartCoroutine(SetLastBlow(atk,def, clipName, atkSped, def.m_Animation["DEAD"].length / atk.m_Animation[clipName].length * atkSped, deathTime));
                        }
                        else
                        {
                            log.Error("模型动画出错"+clipName);
                        }


                        StartCoroutine(UserSkill(atk,def,skill,0, atkSped,0));
                        // The four bar ratios are computed after the HP and MP writes above, so
                        // they reflect this hit. If MaxHp or MaxMp is zero, float division gives
                        // infinity or NaN instead of throwing.
                        StartCoroutine(HamageAndMpHpChange(node.m_BattleInfo[i].m_nHamage,atk.m_type,nHamageType,HamgeHitType.Minus,true, (float)play.m_PlayerBattleInfo.m_CurHp / (float)play.m_PlayerBattleInfo.m_MaxHp, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp, (float)other.m_PlayerBattleInfo.m_CurHp / (float)other.m_PlayerBattleInfo.m_MaxHp, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp, nRound,deathTime));

                        // atkSped is 1 here, so this waits exactly the attack clip length before
                        // the end sequence starts.
                        yield return new WaitForSeconds(nTime / atkSped);
                    }


                   
                    // m_bTheLastBattle is a field and is not cleared in this method, so it remains
                    // set after this coroutine ends.
                    m_bTheLastBattle = true;
                    m_bIsLastBattle = false;
                    StartCoroutine(PlayBattleEnd(false));
                    // This exit also skips m_nCurRound++ and isRoundStart, so PlayBattleEnd takes
                    // over from here.
                    yield break;
                }

                //伙伴攻击
                if (node.m_BattleInfo[i].m_nParentID != 0)
                {

                    // The partner path shifts the fighters, flies the partner in next to the
                    // defender, plays its skill, and sends it back out.
                    int partnerId = node.m_BattleInfo[i].m_nParentID;

                    log.Warn("node.m_BattleInfo[i].m_nParentID" + node.m_BattleInfo[i].m_nParentID);
                    int n = 0;
                    GameObject partnerObject;
                    GameObject _effect;
                    if (atk.m_type == RoleType.PLAY)
                    {
                        // This is the player's side. It initialises the partner UI and finds the
                        // partner slot whose GameObject name equals the partner id as text. If no
                        // name matches, n stays 0 and slot 0 is used.
                        m_gBattleUI.GetComponent<UIBattleHandle>().PartnerInit(node.m_BattleInfo[i].m_nParentID);

                        log.Error("玩家出击伙伴"+node.m_BattleInfo[i].m_nParentID+"m_PlayParent[0]"+ m_PlayParent[ 0].name+"skill"+skill.m_nId+ "=============");
                        for (int len2 = 0; len2 < m_PlayParent.Length; len2++)
                        {
                            if (node.m_BattleInfo[i].m_nParentID.ToString() == m_PlayParent[len2].name)
                            {
                                n = len2;
                                break;
                            }
                        }

                        partnerObject = m_PlayParent[n];
                        _effect = m_PlayPartner_EntryEffect[n];

                        // The player's partner is marked as fighting here and put into cooldown
                        // once the attack is over.
                        m_PartnerStateControl[n].SetState(PartnerStateControl.PartnerState.FIGHT);

                    }
                    else
                    {
                        // This is the enemy side, with the same name lookup and the same fallback
                        // to slot 0. The enemy side has no partner state control.
                        for (int len2 = 0; len2 < m_OtherParent.Length; len2++)
                        {
                            if (node.m_BattleInfo[i].m_nParentID.ToString() == m_OtherParent[len2].name)
                            {
                                n = len2;
                                break;
                            }
                        }

                        partnerObject = m_OtherParent[n];
                        _effect = m_OtherPartner_EntryEffect[n];
                    }

                    // The partner becomes visible, and its entry effect stays off until the fly-in
                    // starts.
                    partnerObject.SetActive(true);
                    _effect.SetActive(false);

                   

                    float time1 = 0f;

                    

                    // When the two roles stand on different layers, the attacker first runs
                    // MovesBefore. In both cases the pre-hit HP display is awaited.
                    if (atk.m_PlayerBattleInfo.m_Layer != def.m_PlayerBattleInfo.m_Layer) //1/路，2/夜
                    {
                        time1 = MovesBefore(atk, def, nRound);
                        yield return new WaitForSeconds(time1);
                        float BeforeHpTime=BeforeHPHandle(atk, nRound); yield return new WaitForSeconds(BeforeHpTime);
                    }
                    else 
                    {
                        float BeforeHpTime = BeforeHPHandle(atk, nRound); yield return new WaitForSeconds(BeforeHpTime);
                    }
  
                    // The layer picks the position table, with layer 1 reading m_vBattleRolePos1
                    // and any other value reading m_vBattleRolePos2; every slot index used below
                    // must exist in that table.
                    int layer = atk.m_PlayerBattleInfo.m_Layer;


                    int Numpos = atk.m_PlayerBattleInfo.m_PosNum;

                    Vector3 pos1 = Vector3.zero;

                    Vector3 pos2 = Vector3.zero;

                    // parentDic is never changed in this method, so the parentDic checks below
                    // always pass and each ±parentDic move shifts a role by two slots.
                    int parentDic = 2; //防止被攻击方自己的前进方向出错，两个同边的攻击方，不可能两次都给出错误的方向。所以给0或2；

                    Role moveRole1 = null;
                    Role moveRole2 = null;

                    // NumCount is the attacker's slot minus the defender's. Only when they are
                    // adjacent or equal do the roles shuffle, to free the slot next to the
                    // defender that the partner flies into.
                    int NumCount = Numpos - def.m_PlayerBattleInfo.m_PosNum;


                    //论2 或 3（5）路，上下两路可以直接替换，而中间那个，因为要往两边挪，所以要分情况讨论了。然后问题是。每个技能都有2路。但是，只有1路的时候不一定是往后挪，往前挪的话要根据对手的位置。到最后我只得分只判断 两个位置相邻的情况。其余的都统一先放一个不存在的位置给临时站。
                    if (Mathf.Abs(NumCount) <= 1)
                    {
                      
                        // Attacker above defender. Example: atk 2 and def 1 send def to 0 and atk
                        // to 3, leaving slot 1 (def + 1) free for the partner. With atk 1, atk
                        // jumps to 3 and slot 1 is left free; with atk 3, def drops from 2 to 0,
                        // which also leaves slot 1 free.
                        if (NumCount > 0)//我往前挪，对手往后挪。
                        {
                            if (Numpos == 1)
                            {
                                atk.m_PlayerBattleInfo.m_PosNum += parentDic;
                                moveRole1 = atk;
                                if (layer == 1)
                                {
                                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                                else
                                {
                                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                            }
                            else if (Numpos == 2)
                            {
                                if (parentDic == 2)
                                {
                                    // Any new slot number written here persists on the role's
                                    // m_PlayerBattleInfo after the attack.
                                    def.m_PlayerBattleInfo.m_PosNum--;
                                    moveRole2 = def;
                                    if (layer == 1)
                                    {
                                        pos2 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                                    }
                                    else
                                    {
                                        pos2 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                                    }
                                }

                                atk.m_PlayerBattleInfo.m_PosNum ++;
                                moveRole1 = atk;


                                if (layer == 1)
                                {
                                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                                else
                                {
                                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                            }
                            else if (Numpos == 3)
                            {
                                def.m_PlayerBattleInfo.m_PosNum -= parentDic;

                                moveRole1 = def;

                                if (layer == 1)
                                {
                                    pos1 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                                }
                                else
                                {
                                    pos1 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                                }
                            }
                        }
                        else //我往后挪，对手往前挪。外加防护机制

                            if (Numpos == 0)
                            {
                                // With the attacker in slot 0, the defender moves up two. Example:
                                // def 1 goes to 3, and the partner targets def - 1 = 2. Attacker
                                // slots outside 0 to 2 in this branch move nobody.
                                def.m_PlayerBattleInfo.m_PosNum += parentDic;
                                moveRole1 = def;
                                if (layer == 1)
                                {
                                    pos1 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                                }
                                else
                                {
                                    pos1 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                                }
                            }
                            else if (Numpos == 1)
                            {
                                if (parentDic == 2)
                                {
                                    // Attacker at 1: the defender steps up and the attacker steps
                                    // down. Example: def 2 becomes 3 and atk becomes 0, freeing
                                    // slot 2 for the partner.
                                    def.m_PlayerBattleInfo.m_PosNum++;
                                    moveRole2 = def;
                                    if (layer == 1)
                                    {
                                        pos2 = m_vBattleRolePos1[def.m_PlayerBattleInfo.m_PosNum];
                                    }
                                    else
                                    {
                                        pos2 = m_vBattleRolePos2[def.m_PlayerBattleInfo.m_PosNum];
                                    }
                                }

                                atk.m_PlayerBattleInfo.m_PosNum --;
                                moveRole1 = atk;
                                if (layer == 1)
                                {
                                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                                else
                                {
                                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                            }
                            else if (Numpos == 2)
                            {
                               
                                // Attacker at 2: it drops two slots to 0. Example: with def 3, the
                                // partner targets slot 2, which the attacker just left.
                                atk.m_PlayerBattleInfo.m_PosNum -= parentDic;
                                moveRole1 = atk;
                                if (layer == 1)
                                {
                                    pos1 = m_vBattleRolePos1[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                                else
                                {
                                    pos1 = m_vBattleRolePos2[atk.m_PlayerBattleInfo.m_PosNum];
                                }
                            }
                    }
                    //五路，（上面有几，这里不存在忽然多出1路的情况），如果都在边上或者只在前边或者只在后边都变化。只有他们距离差1，且我在中间。
                    if (moveRole1 != null)
                    {
                        // Each moved role crossfades to ASHOW1 and slides to its new slot over
                        // that clip's length. Monsters skip ChangeAction.
                        moveRole1.PlayAnimationActionCrossFade("ASHOW1", WrapMode.Once);
                        if (moveRole1.m_type != RoleType.MONSTER)
                        {
                            ChangeAction(moveRole1, "ASHOW1");
                        }
                        bool ifShadow = moveRole1.GetComponent<MActionPlayer>().PlayShowAction("ASHOW1",pos1 ,moveRole1.m_Animation["ASHOW1"].length);
                    }

                    if (moveRole2 != null)
                    {
                        moveRole2.PlayAnimationActionCrossFade("ASHOW1", WrapMode.Once);
                        if (moveRole2.m_type != RoleType.MONSTER)
                        {
                            ChangeAction(moveRole2, "ASHOW1");
                        }
                        bool ifShadow = moveRole2.GetComponent<MActionPlayer>().PlayShowAction("ASHOW1", pos2, moveRole2.m_Animation["ASHOW1"].length);
                    }




                    



                    // This short pause lets the shuffle get under way before the partner's sound
                    // and entry.
                    yield return new WaitForSeconds(0.4f);
                    MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_"+partnerId);



                    // The partner is scaled 250, with the z scale negated when the attacker is in
                    // the higher slot, which mirrors it. The sign of z is read again when the
                    // skill effect is placed.
                    partnerObject.transform.localScale = new Vector3(250f,250f,(NumCount > 0)? -250f:250f);

                    float time = partnerObject.animation["MOVE1"].length;

                    // The partner's destination is the slot beside the defender: def + 1 when
                    // NumCount > 0, otherwise def - 1, matching the slot the shuffle above
                    // emptied.
                    Vector3 m_PlayParentPos = layer == 1 ? m_vBattleRolePos1[NumCount > 0 ? def.m_PlayerBattleInfo.m_PosNum + 1 : def.m_PlayerBattleInfo.m_PosNum - 1] : m_vBattleRolePos2[NumCount > 0 ? def.m_PlayerBattleInfo.m_PosNum + 1 : def.m_PlayerBattleInfo.m_PosNum - 1];

                    Vector3 pos = Vector3.zero;

                    // The partner starts at mid-height on the left screen edge when NumCount < 0,
                    // and on the right edge otherwise, including when NumCount is 0.
                    pos = (NumCount < 0) ? new Vector3(0,Screen.height*0.5f,0) : new Vector3(Screen.width,Screen.height*0.5f,0);

                    Vector3 targetPos = Camera.mainCamera.ScreenToWorldPoint(pos);

                    partnerObject.transform.localPosition = targetPos;

                    // The fly-in borrows the motion curve from a loaded prefab; if the load fails,
                    // MActionPlayer keeps whatever curve it already had.
                    GameObject obj = Resources.Load("ActionModel/partner_BSHOW1") as GameObject;
                    if (obj == null)
                    {
                        log.Error("ActionModel/partner_ASHOW1找不到");
                    }
                    else
                    {
                        //取结果动画的shuxing
                        partnerObject.GetComponent<MActionPlayer>().m_aCurve = obj.GetComponent<MActionCurveAnimaction>();
                    }
                    // The partner moves and plays MOVE1 over that clip's length with the entry
                    // effect on, and the effect is turned off when the wait ends.
                    partnerObject.GetComponent<MActionPlayer>().PlayShowAction("MOVE1",m_PlayParentPos,time);
                    partnerObject.animation.Play("MOVE1");
                    _effect.SetActive(true);
                    yield return new WaitForSeconds(time);

                    _effect.SetActive(false);

                    //技能动话
                    m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillName(m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill, atk.m_PlayerBattleInfo.m_PosNum, def.m_PlayerBattleInfo.m_PosNum, true);

                    // This looks up the partner's flying effect by matching GameObject name to
                    // m_strFlyEff. The first null slot in the effect array ends the search.
                    if (skill != null)
                    {
                        if (atk.m_type == RoleType.PLAY)
                        {
                            for (int len1 = 0; len1 < m_PlayEffect.Length; len1++)
                            {
                                log.Debug("p:" + len1 + "len" + m_PlayEffect.Length);
                                
                                if (m_PlayEffect[len1] == null)
                                {
                                    log.Error("找不到该技能");
                                    break;
                                }

                                if (skill.m_strFlyEff == m_PlayEffect[len1].name)
                                {
                                    Transform PlayEffect = m_PlayEffect[len1].transform;

                                    // The matched effect is moved under the partner slot at its
                                    // origin. When the partner is mirrored, the effect is turned
                                    // 180° with a negative z scale; otherwise it is turned back to
                                    // 0° with a positive z scale. It then starts after m_nEfft
                                    // milliseconds.
                                    PlayEffect.parent = (m_PlayParent[n].transform);
                                    PlayEffect.localPosition = new Vector3(0, 0, 0);
                                    if (partnerObject.transform.localScale.z < 0)
                                    {
                                        PlayEffect.localRotation = Quaternion.Euler(0, 180f, 0);
                                        PlayEffect.localScale = new Vector3(PlayEffect.localScale.x, PlayEffect.localScale.y, (-Mathf.Abs(PlayEffect.localScale.z)));
                                    }
                                    else
                                    {
                                        PlayEffect.localRotation = Quaternion.Euler(0, 0, 0);
                                        PlayEffect.localScale = new Vector3(PlayEffect.localScale.x, PlayEffect.localScale.y, (Mathf.Abs(PlayEffect.localScale.z)));
                                    }
                                    StartCoroutine(UserSkill(m_PlayEffect[len1].GetComponent<EffectHandler>(), skill.m_nEfft / 1000.0f));
                                }
                            }
                        }
                        else
                        {
                            log.Warn("敌人身上伙伴技能" + skill.m_strFlyEff);
                            for (int len1 = 0; len1 < m_OtherEffect.Length; len1++)
                            {
                                if (m_OtherEffect[len1] == null)
                                {
                                    log.Error("敌人身上找不到改伙伴技能");
                                    break;
                                }

                                if (skill.m_strFlyEff == m_OtherEffect[len1].name)
                                {
                                    log.Warn("找到技能了");
                                    Transform otherEffect = m_OtherEffect[len1].transform;
                                    
                                    // The enemy side uses the same reparenting and mirroring,
                                    // under m_OtherParent[n].
                                    otherEffect.parent = (m_OtherParent[n].transform);
                                    otherEffect.localPosition = new Vector3(0, 0, 0);
                                    if (partnerObject.transform.localScale.z < 0)
                                    {
                                        otherEffect.localRotation = Quaternion.Euler(0, 180f, 0);
                                        otherEffect.localScale = new Vector3(otherEffect.localScale.x, otherEffect.localScale.y, (-Mathf.Abs(otherEffect.localScale.z)));
                                    }
                                    else
                                    {
                                        otherEffect.localRotation = Quaternion.Euler(0, 0, 0);
                                        otherEffect.localScale = new Vector3(otherEffect.localScale.x, otherEffect.localScale.y, (Mathf.Abs(otherEffect.localScale.z)));
                                    }
                                    StartCoroutine(UserSkill(m_OtherEffect[len1].GetComponent<EffectHandler>(), skill.m_nEfft / 1000.0f));

                                }
                            }

                        }
                    }


                    // The partner's numbers use the skill's m_nBlood time, and the attacker's HP
                    // change pops 0.2 s after that.
                    float nTime =  skill.m_nBlood/1000.0f;
                    log.Error("伙伴 飘血时间 : "+nTime);
                    float atkHpValue = node.m_BattleInfo[i].m_nAtkHp - atk.m_PlayerBattleInfo.m_CurHp;
                    if (atkHpValue != 0)
                    {
                        log.Error("伙伴吸血");
                        StartCoroutine(Hamage((int)atkHpValue, atk.m_type, HamageType.ORDINAY, nTime + 0.2f, (HamgeHitType)((atkHpValue > 0) ? 0 : 1), false));
                    }
                    
                    // Unlike the finishing blow, the defender's HP is reduced by m_nHamage here.
                    // The attacker's HP is also stored back into the round start node.
                    def.m_PlayerBattleInfo.m_CurHp -= node.m_BattleInfo[i].m_nHamage;
                    atk.m_PlayerBattleInfo.m_CurHp = node.m_BattleInfo[i].m_nAtkHp;
                    roundStartNode.m_nHp = atk.m_PlayerBattleInfo.m_CurHp;
                    atk.m_PlayerBattleInfo.m_CurMp = node.m_BattleInfo[i].m_nAtkMp;
                    StartCoroutine(HamageAndMpHpChange(node.m_BattleInfo[i].m_nHamage, atk.m_type, nHamageType, HamgeHitType.Minus, true, (float)play.m_PlayerBattleInfo.m_CurHp / (float)play.m_PlayerBattleInfo.m_MaxHp, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp, (float)other.m_PlayerBattleInfo.m_CurHp / (float)other.m_PlayerBattleInfo.m_MaxHp, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp, nRound,nTime));
                   

                    // New buffs appear at the damage time. UpdateBuffLogo always gets the player's
                    // buff array first, so the arrays swap when the enemy attacks.
                    StartCoroutine(CreateActBuffEffect(atk, atkAddBuffArray, def, defAddBuffArray, nTime));
                    if (atk == play)
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nAtkHaveBuff, m_nDefHaveBuff,nTime);
                    }
                    else
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nDefHaveBuff, m_nAtkHaveBuff,nTime);
                    }

                    // The clip name is chosen by checking the attacker's Animation, and then that
                    // name is played on the partner's Animation.
                    partnerObject.GetComponent<Animation>().Play((atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1");
                    float time2 = partnerObject.GetComponent<Animation>()[(atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1"].length;
               
                    // time3 is the skill hit time in seconds minus the hitTime field. Example:
                    // m_nHittime 500, hitTime 0.1 and a 1.2 s clip mean a 0.4 s wait, the
                    // defender's hit clip, then 0.8 s more.
                    float time3 = skill.m_nHittime / 1000.0f - hitTime;
                    yield return new WaitForSeconds(time3);
                    def.PlayAnimationActionCrossFade(skill.m_sHitmo);
                    yield return new WaitForSeconds(time2-time3);

                    // For the exit, the partner plays BATK with the ASHOW1 curve and slides back
                    // toward its entry point, 100 units further left on the player's side.
                    partnerObject.animation.Play("BATK");
                    obj = Resources.Load("ActionModel/partner_ASHOW1") as GameObject;
                    if (obj == null)
                    {
                        log.Error("ActionModel/partner_ASHOW1找不到");
                    }
                    else
                    {
                        //取结果动画的shuxing
                        partnerObject.GetComponent<MActionPlayer>().m_aCurve = obj.GetComponent<MActionCurveAnimaction>();
                    }

                    if (atk.m_type == RoleType.PLAY)
                    {
                        partnerObject.GetComponent<MActionPlayer>().PlayShowAction("BATK", targetPos - new Vector3(100, 0, 0), partnerObject.GetComponent<Animation>()["BATK"].length);
                    }
                    else
                    {
                        partnerObject.GetComponent<MActionPlayer>().PlayShowAction("BATK", targetPos, partnerObject.GetComponent<Animation>()["BATK"].length);
                    }

                    // ResetPartner gets the BATK length and a flag that is true when NumCount <=
                    // 0, the same case in which the partner was not mirrored.
                    StartCoroutine(ResetPartner(partnerObject, partnerObject.GetComponent<Animation>()["BATK"].length, (NumCount > 0) ? false : true));

                    if (atk.m_type == RoleType.PLAY)
                    {
                        m_PartnerStateControl[n].SetState(PartnerStateControl.PartnerState.COLDDOWN);
                    }
                    log.Error("伙伴完");


                	
                }
                else if (node.m_BattleInfo[i].m_sSpecial == 1)
                {

                    //is first combo then render
                    if (!comboFlag)
                    {
                        comboFlag = true;
                    }
                    comboCount++;
                    m_gBattleUI.GetComponent<UIBattleHandle>().ComboShow(comboCount);




                    if (node.m_BattleInfo[i].m_sSpecial == 2 && atk.m_type == RoleType.PLAY)//连带与套招在pk中显示，其余效果在pk之前显示
                    {
                        yield return StartCoroutine(m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillShow1( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum));
                    }
                    else
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillName( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum,def.m_PlayerBattleInfo.m_PosNum);
                    }

                    //伤害数值
                    float atkHpValue = node.m_BattleInfo[i].m_nAtkHp - atk.m_PlayerBattleInfo.m_CurHp;
                    // Combo hits do not walk in first. Their numbers and new buffs land at the
                    // skill's m_nBlood time.
                    float nTime = skill.m_nBlood / 1000.0f;
                    if (atkHpValue != 0)
                    {
                        StartCoroutine(Hamage((int)atkHpValue, atk.m_type, HamageType.ORDINAY, nTime + 0.2f, (HamgeHitType)((atkHpValue > 0) ? 0 : 1), false));
                    }

                    log.Debug("============连带=========");

                    def.m_PlayerBattleInfo.m_CurHp -= node.m_BattleInfo[i].m_nHamage;
                    atk.m_PlayerBattleInfo.m_CurHp = node.m_BattleInfo[i].m_nAtkHp;
                    atk.m_PlayerBattleInfo.m_CurMp = node.m_BattleInfo[i].m_nAtkMp;
                    StartCoroutine(HamageAndMpHpChange(node.m_BattleInfo[i].m_nHamage, atk.m_type, nHamageType, HamgeHitType.Minus, true, (float)play.m_PlayerBattleInfo.m_CurHp / (float)play.m_PlayerBattleInfo.m_MaxHp, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp, (float)other.m_PlayerBattleInfo.m_CurHp / (float)other.m_PlayerBattleInfo.m_MaxHp, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp, nRound,nTime));
                   
                    MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect(skill.m_strUseSound);

                    string skillStk = (atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1";
                    atk.PlayAnimationActionCrossFade(skillStk, WrapMode.Once);
                    // DoubleShadow is given the length of the clip being played.
                    DoubleShadow(atk,atk.m_Animation.GetClip(skillStk).length);
                    StartCoroutine(UserSkill(atk,def,skill,nTime, 1f,0f));        //播放技能特效   

                    StartCoroutine(CreateActBuffEffect(atk, atkAddBuffArray, def, defAddBuffArray, nTime));
                    if (atk == play)
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nAtkHaveBuff, m_nDefHaveBuff, nTime);
                    }
                    else
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nDefHaveBuff, m_nAtkHaveBuff, nTime);
                    }

                    // ifRight is true when the attacker stands to the right of the defender in
                    // local x.
                    bool ifRight = atk.transform.localPosition.x > def.transform.localPosition.x ? true : false;
                    StartCoroutine(DoNotHide(sTk, atk.gameObject, skill.m_nHittime / 1000.0f, ifRight/*attack right/left player or enemy*/));

                    // A landed hit makes the defender react at the damage time, while a dodge
                    // reacts at the skill hit time.
                    if (tar == TargetAction.m_Batk)
                    {
                        StartCoroutine(PlayDefAction(def, tar, skill.m_sHitmo, nTime));
                    }
                    else
                    {
                        StartCoroutine(PlayDefAction(def, tar, skill.m_sHitmo, skill.m_nHittime / 1000.0f));
                    }
                    // The next entry waits for the attack clip plus 0.1 s.
                    yield return new WaitForSeconds((atk.m_Animation[(atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1"].length + 0.1f));

                }
                else if (node.m_BattleInfo[i].m_sSpecial == 2)
                {

                    // For a set move, any attacker that is not a monster gets the sound and the
                    // full skill show, and the show is awaited before the numbers.
                    if (node.m_BattleInfo[i].m_sSpecial == 2 && atk.m_type != RoleType.MONSTER)//连带与套招在pk中显示，其余效果在pk之前显示
                    {
                        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_"+skill.m_nId);
                        yield return StartCoroutine(m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillShow1( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum));
                    }
                    else
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillName( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum,def.m_PlayerBattleInfo.m_PosNum);
                    }


                    float atkHpValue = node.m_BattleInfo[i].m_nAtkHp - atk.m_PlayerBattleInfo.m_CurHp;

                    float nTime = skill.m_nHittime / 1000.0f;

                    float nBloodTime = skill.m_nBlood/1000.0f;
                    
                    if (atkHpValue != 0)
                    {
                        StartCoroutine(Hamage((int)atkHpValue, atk.m_type, HamageType.ORDINAY, nBloodTime + 0.2f , (HamgeHitType)((atkHpValue > 0) ? 0 : 1), false));

                    }

                    log.Debug("==========套招===========");

                    def.m_PlayerBattleInfo.m_CurHp -= node.m_BattleInfo[i].m_nHamage;
                    atk.m_PlayerBattleInfo.m_CurHp = node.m_BattleInfo[i].m_nAtkHp;
                    atk.m_PlayerBattleInfo.m_CurMp = node.m_BattleInfo[i].m_nAtkMp;
                    StartCoroutine(HamageAndMpHpChange(node.m_BattleInfo[i].m_nHamage, atk.m_type, nHamageType, HamgeHitType.Minus, true, (float)play.m_PlayerBattleInfo.m_CurHp / (float)play.m_PlayerBattleInfo.m_MaxHp, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp, (float)other.m_PlayerBattleInfo.m_CurHp / (float)other.m_PlayerBattleInfo.m_MaxHp, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp, nRound, nBloodTime));
                    MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect(skill.m_strUseSound);

                    string skillStk = (atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1";
                    atk.PlayAnimationActionCrossFade((atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1", WrapMode.Once);

                    log.Debug("(float)skill.m_nHittime/1000.0f:" + skill.m_nHittime / 1000.0f);

                    StartCoroutine(UserSkill(atk, def, skill, skill.m_nBlood / 1000.0f, 1f, 0f));        //播放技能特效 
                    StartCoroutine(CreateActBuffEffect(atk, atkAddBuffArray, def, defAddBuffArray, nBloodTime));
                    if (atk == play)
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nAtkHaveBuff, m_nDefHaveBuff, nBloodTime);
                    }
                    else
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nDefHaveBuff, m_nAtkHaveBuff, nBloodTime);
                    }
                    float defActionTime = nTime;
                    if (tar == TargetAction.m_Batk)
                    {
                        defActionTime = nBloodTime;
                    }

                    StartCoroutine(PlayDefAction(def, tar, skill.m_sHitmo, defActionTime));


                    yield return new WaitForSeconds((atk.m_Animation[(atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1"].length + 0.1f));
                }
                else
                {
                    // A plain attack is the only non-finishing kind that runs MovesBefore, so the
                    // attacker approaches on every such entry.
                    log.Debug("node.m_BattleInfo[i].m_nUserSkill:" + node.m_BattleInfo[i].m_nUserSkill);
                    float time1 = MovesBefore(atk, def, nRound);
                    yield return new WaitForSeconds(time1);

                    float BeforeHpTime = BeforeHPHandle(atk, nRound); yield return new WaitForSeconds(BeforeHpTime);

                    if (node.m_BattleInfo[i].m_sSpecial == 2 && atk.m_type == RoleType.PLAY)//连带与套招在pk中显示，其余效果在pk之前显示
                    {
                        yield return StartCoroutine(m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillShow1( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum));
                    }
                    else
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().SetSkillName( m_CurRightandLeft, node.m_BattleInfo[i].m_nUserSkill,atk.m_PlayerBattleInfo.m_PosNum,def.m_PlayerBattleInfo.m_PosNum);
                    }

                    //伤害数值
                    float atkHpValue = node.m_BattleInfo[i].m_nAtkHp - atk.m_PlayerBattleInfo.m_CurHp;

                    float nTime = skill.m_nBlood / 1000.0f;
                    if (atkHpValue != 0)
                    {
                        StartCoroutine(Hamage((int)atkHpValue, atk.m_type, HamageType.ORDINAY, nTime + 0.2f, (HamgeHitType)((atkHpValue > 0) ? 0 : 1), false));

                    }
                    // The same HP and MP bookkeeping as the other paths: subtract damage from the
                    // defender, then take the server's values for the attacker.
                    def.m_PlayerBattleInfo.m_CurHp -= node.m_BattleInfo[i].m_nHamage;
                    atk.m_PlayerBattleInfo.m_CurHp = node.m_BattleInfo[i].m_nAtkHp;
                    atk.m_PlayerBattleInfo.m_CurMp = node.m_BattleInfo[i].m_nAtkMp;

                    StartCoroutine(HamageAndMpHpChange(node.m_BattleInfo[i].m_nHamage, atk.m_type, nHamageType, HamgeHitType.Minus, true, (float)play.m_PlayerBattleInfo.m_CurHp / (float)play.m_PlayerBattleInfo.m_MaxHp, (float)play.m_PlayerBattleInfo.m_CurMp / (float)play.m_PlayerBattleInfo.m_MaxMp, (float)other.m_PlayerBattleInfo.m_CurHp / (float)other.m_PlayerBattleInfo.m_MaxHp, (float)other.m_PlayerBattleInfo.m_CurMp / (float)other.m_PlayerBattleInfo.m_MaxMp, nRound,nTime));

                    MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect(skill.m_strUseSound);

                    string skillStk = (atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1";
                    atk.PlayAnimationActionCrossFade((atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1", WrapMode.Once);
                    StartCoroutine(UserSkill(atk,def,skill,nTime, 1f,0f));        //播放技能特效    

                    if (tar == TargetAction.m_Batk)
                    {
                        StartCoroutine(PlayDefAction(def, tar, skill.m_sHitmo, skill.m_nBlood / 1000.0f));
                    }
                    else
                    {
                        StartCoroutine(PlayDefAction(def, tar, skill.m_sHitmo, skill.m_nHittime/1000.0f));
                    }

                    StartCoroutine(CreateActBuffEffect(atk, atkAddBuffArray, def, defAddBuffArray, nTime));
                    if (atk == play)
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nAtkHaveBuff, m_nDefHaveBuff, nTime);
                    }
                    else
                    {
                        m_gBattleUI.GetComponent<UIBattleHandle>().UpdateBuffLogo(m_nDefHaveBuff, m_nAtkHaveBuff, nTime);
                    }

                    bool ifRight = atk.transform.localPosition.x > def.transform.localPosition.x ? true : false;
                    StartCoroutine(DoNotHide(sTk, atk.gameObject, skill.m_nHittime / 1000.0f, ifRight/*attack right/left player or enemy*/));
                    // Unlike combo and set moves, there is no extra 0.1 s after the clip here.
                    yield return new WaitForSeconds(atk.m_Animation[(atk.m_Animation.GetClip(sTk) != null) ? sTk : "ATK1"].length);
                }

                // This runs after every entry that does not end the battle, using the server's
                // unsplit buff arrays for both sides.
                UpdateDoubleBuffList(atk, m_nAtkHaveBuff, m_nDefHaveBuff); 
            }

            // After the last entry, unless the last-blow field is set, the attacker returns using
            // the last entry's skill and the node's m_ifFly flag. Only half of the returned time
            // is waited, and that half is kept in jumpTime.
            if (!m_bTheLastBattle)
            {
                float time2 = MoveAfter(node.m_BattleInfo[node.m_BattleInfo.Length - 1].m_nUserSkill, atk, def,node.m_ifFly);
                jumpTime = time2 / 2.0f;
                yield return new WaitForSeconds(jumpTime);
            }
            
        }

        // The round counter advances only when a round plays through to here. All early exits
        // above leave it unchanged.
        m_nCurRound++;
        DoTrainBattle(); //指引弹窗
        // isRoundStart is set only at the end of a round that played through.
        isRoundStart = true;
        yield break;
    }

}
