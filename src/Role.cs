/*
 * Drives a scene character's animation and movement through a per-frame dispatch: Update sends a
 * message named after m_sCurState plus "_Update", so the handler that matches the clip last
 * started by Play or a CrossFade overload runs every frame. Those play methods write m_sCurState
 * only after confirming the clip exists, which keeps the dispatch in step with the playing clip.
 * MOVE1_Update walks the m_Path waypoints toward m_vTargetPos and, on arrival, idles the role and
 * runs any pending map-transfer, click or task action through components on MainScript.GetAnchor.
 * Battle handlers wait for their clip to stop, then switch to a looping AWAIT, or to WAIT after a
 * win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Script.Lib.Log;

/// <summary>
/// 角色类
/// </summary>
public class Role : ScenceObject
{
    /// <summary>
    /// One logger shared by every Role instance, since the field is static.
    /// </summary>
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(Role));
    /// <summary>
    /// Used as the Slerp fraction each frame, so every frame closes 30% of the remaining angle: 90°
    /// left becomes 63°, then 44.1°. The turn rate therefore depends on frame rate, not on time.
    /// </summary>
    public const float rotateSpeed = 0.3f;

    /// <summary>
    /// Copied into MonsterAI.MonsterId when CheckAI attaches that component.
    /// </summary>
    public int id;
    /// <summary>
    /// Waypoints still to visit, front first. MOVE1_Update takes entry 0 as the next target only
    /// once the role is within 6 units of the current one.
    /// </summary>
    public List<Vector2> m_Path = new List<Vector2>();
    /// <summary>
    /// Current movement goal in local space. MOVE1_Update replaces x and y from each waypoint and
    /// keeps z.
    /// </summary>
    public Vector3 m_vTargetPos = Vector3.zero;
    /// <summary>
    /// Set back to true when the path runs out in MOVE1_Update.
    /// </summary>
    public bool monsterFindState = true;   //怪物移动
    public bool isDead = false;
    /// <summary>
    /// When false, ATK1_Update and BATK21_Update through BATK43_Update leave the finished clip in
    /// place instead of switching to AWAIT. Start sets it back to true.
    /// </summary>
    public bool PlayAnination = true;

    void Start()
    {
        // The name label is optional: if the child path is absent, the label step is skipped. In
        // battle the text is cleared; otherwise it shows m_sName.
        Transform tsf = transform.FindChild("shadow(Clone)/name");

        if (tsf != null)
        {
            UILabel lb = tsf.GetComponent<UILabel>();
            if (m_state == RoleState.BATTLE)
            {
                lb.text = string.Empty;
            }
            else
            {
                lb.text = m_sName;
            }
        }

        tsf = transform.FindChild("shadow(Clone)/schoolName");
        if (tsf != null)
        {
            UILabel lb = tsf.GetComponent<UILabel>();
            // The school label stays blank both in battle and when the role has no school name, so
            // no empty title is shown.
            if (m_state == RoleState.BATTLE || string.IsNullOrEmpty(m_schoolName))
            {
                lb.text = string.Empty;
            }
            else
            {
                lb.text = m_schoolName;
            }
        }

        PlayAnination = true;
    }

    /// <summary>
    /// Adds MonsterAI to monster roles on certain maps only. Scene IDs above 1000 are reduced by
    /// integer division, e.g. 2500012 / 100000 = 25, which falls in 24..33, so a monster there gets
    /// the AI. The GetComponent check stops a second copy from being added.
    /// </summary>
    private void CheckAI()
    {
        SwitchSceneNode mapInfo = MainScript.m_GameSocket.m_sceneMessage.m_switchSceneNode;
        int ID = mapInfo.nSceneID;
        if (ID > 1000)
            ID = ID / 100000;

        bool loadMonsterAI = ((ID >= 24 && ID <= 33) || (ID >= 40 && ID <= 45));
        bool loadTaskMonsterAI = (ID == 17);

        if (loadMonsterAI || loadTaskMonsterAI)
        {
            if (m_type == RoleType.MONSTER && gameObject.GetComponent<MonsterAI>() == null)
            {
                gameObject.AddComponent<MonsterAI>();
                gameObject.GetComponent<MonsterAI>().MonsterId = id;
            }
        }
    }

    /// <summary>
    /// 播放指定的动画
    /// </summary>
    /// <param name="name">动画的名称</param>
    public void PlayAnimationActionCrossFade(string name)
    {
        // A missing Animation logs an error. A missing clip returns silently and leaves
        // m_sCurState unchanged, so Update keeps dispatching the previous state's handler.
        if (m_Animation == null)
        {
            log.Error(transform.name + ":play animation is null==" + name);
            return;
        }

        if (m_Animation.GetClip(name) == null)
        {
            return;
        }

        // m_sCurState is the key Update uses to choose the per-frame handler, so it changes only
        // when a clip is really started.
        m_sCurState = name;
        m_Animation.CrossFade(name);
    }

    public void PlayAnimationActionCrossFade(string name, WrapMode wrap)
    {
        if (m_Animation == null)
        {
            log.Error(":play animation is null==" + name);
            return;
        }

        if (m_Animation.GetClip(name) == null)
        {
            return;
        }

        this.m_sCurState = name;
        m_Animation.CrossFade(name);
        // The wrap mode is applied to that clip's state after the cross-fade begins, so it
        // controls how the clip ends or repeats.
        m_Animation[name].wrapMode = wrap;
    }

    /// <summary>
    /// Freezes the current clip by setting its speed to 0; a positive time defers the freeze
    /// through a coroutine. Nothing here restores the speed. The indexer on m_sCurState needs that
    /// name to be an existing clip.
    /// </summary>
    public void StopAnimation(float time = 0.0f)
    {
        if (m_Animation == null)
        {
            log.Error(transform.name + ":play animation is null==" + name);
            return;
        }

        if (time > 0)
        {
            StartCoroutine(StopAnimationHandle(time));
        }
        else
        { 
            m_Animation[m_sCurState].speed = 0;
        }
    }

    /// <summary>
    /// The clip frozen is whatever m_sCurState names when the wait ends, not when StopAnimation was
    /// called. WaitForSeconds counts scaled game time.
    /// </summary>
    IEnumerator StopAnimationHandle(float time)
    {
        yield return new WaitForSeconds(time);
        log.Error("111111111111111111111111111111111");
        m_Animation[m_sCurState].speed = 0;
    }

    public override void PlayAnimationActionCrossFade(string name, WrapMode wrap, float time)
    {
        if (m_Animation == null)
        {
            log.Error(transform.name + ":play animation is null==" + name);
            return;
        }

        if (m_Animation.GetClip(name) == null)
        {
            return;
        }

        m_sCurState = name;
        // The second argument is the fade length in seconds, where the overloads without it use
        // the Animation default.
        m_Animation.CrossFade(name, time);
        m_Animation[name].wrapMode = wrap;
    }

    public override void PlayAnimationActionCrossFade(string name, float time)
    {
        if (m_Animation == null)
        {
            log.Error(transform.name + ":play animation is null==" + name);
            return;
        }

        if (m_Animation.GetClip(name) == null)
        {
            return;
        }

        m_sCurState = name;
        m_Animation.CrossFade(name, time);
    }

    /// <summary>
    /// 让角色播放指定的动画
    /// </summary>
    /// <param name="name">动画名称</param>
    /// <param name="wrap">动画播放方法</param>
    public override void Play(string name, WrapMode wrap)
    {
        // Unlike the CrossFade overloads, Play switches to the clip at once without blending.
        // Every state handler below returns to idle through this method.
        if (m_Animation == null)
        {
            log.Error(transform.name + ":play animation is null==" + name);
            return;
        }

        if (m_Animation.GetClip(name) == null)
        {
            return;
        }

        m_sCurState = name;
        m_Animation.Play(name);
        m_Animation[name].wrapMode = wrap;
    }

    /// <summary>
    /// Yields nothing and ends at once.
    /// </summary>
    public override IEnumerator PlayAnimationSpeed()
    {
        yield break;
    }

    /// <summary>
    /// SendMessage reaches every component on this GameObject that has a method of that name.
    /// DontRequireReceiver means states without a handler are ignored. Example: m_sCurState "ATK3"
    /// runs ATK3_Update each frame until it calls Play("AWAIT"), after which AWAIT_Update runs
    /// instead.
    /// </summary>
    private void Update()
    {
        //必须向何时播放完毕的动画发送消息
        SendMessage(m_sCurState + "_Update",SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The looping idle needs no per-frame work.
    /// </summary>
    public override void WAIT_Update()
    {

    }
    public override void RIDE1_Update()
    {
    }
    /// <summary>
    /// Riding state 2 moves exactly like walking.
    /// </summary>
    public override void RIDE2_Update()
    {
        MOVE1_Update();
    }

    /// <summary>
    /// Two phases: while more than 6 units from m_vTargetPos, the role steps and turns toward it.
    /// Within 6 units it either takes the next waypoint or, when the path is empty, finishes the
    /// walk. The 6-unit margin stops the role from jittering around an exact point.
    /// </summary>
    public override void MOVE1_Update()
    {
        // The horse child is optional; when it is absent the role is on foot, and idling uses WAIT
        // instead of RIDE1.
        Transform ride = transform.FindChild("horse");
        if (Vector3.Distance(this.transform.localPosition, this.m_vTargetPos) > 6.0f)
        {
            // MoveTowards never overshoots. With m_nSpeed 200 at 0.02 s per frame, the role
            // advances 4 units per frame.
            transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, this.m_vTargetPos, Time.deltaTime * this.m_nSpeed);
            // Turning is skipped when x and y already match exactly, which keeps Atan2 away from a
            // zero vector.
            if (!m_vTargetPos.x.Equals(transform.localPosition.x) || !m_vTargetPos.y.Equals(transform.localPosition.y))
            {
                
                // Heading in degrees measured from +x in the XY plane. A target straight along +y
                // gives 90°, so the Euler Y below is -90 + 90 = 0; a target along +x gives 0°, so
                // Y becomes 90.
                float rotate = (Mathf.Atan2((m_vTargetPos.y - transform.localPosition.y), (m_vTargetPos.x - transform.localPosition.x))) / 3.1415927f * 180.0f;
                Quaternion rotation = Quaternion.Euler(new Vector3(0.0f, -rotate + 90, 0.0f));
                // The mount, if present, turns by the same fraction so it stays aligned with the
                // rider.
                this.m_Animation.transform.localRotation = Quaternion.Slerp(this.m_Animation.transform.localRotation, rotation, rotateSpeed);

                if (ride != null)
                {
                    ride.localRotation = Quaternion.Slerp(ride.localRotation, rotation, rotateSpeed);
                }
            }

            // For a live player still moving, a set battle flag forces the idle clip every frame;
            // otherwise the scene camera is updated every frame to follow.
            if (m_type == RoleType.PLAY && m_state == RoleState.LIVE)
            {
                if (BattleHandle.m_bBattleState == true)
                {
                    //战斗
                    if (ride != null)
                    {
                        Animation _ride = ride.GetComponent<Animation>();
                        _ride.Play("RIDE1");
                        _ride["RIDE1"].wrapMode = WrapMode.Loop;

                        Play("RIDE1", WrapMode.Loop);
                    }
                    else
                    {
                        Play("WAIT", WrapMode.Loop);
                    }
                }
                else
                {
                    ConversionState.setSceneCamera();
                }
            }
        }
        else
        {
            // On arrival a player first checks for a map-transfer point, and that check takes
            // priority over waypoints, clicks and tasks.
            if (m_type == RoleType.PLAY)
            {
                int mapId = isConversionMap();

                if (mapId != -1)
                {
                    // After asking for the scene switch, the role idles and its previous position
                    // is reset, and the return skips all waypoint and task handling this frame.
                    MainScript.GetAnchor.GetComponent<GameSceneHandle>().SendSwitchScene(mapId);

                    if (ride != null)
                    {
                        Animation _ride = ride.GetComponent<Animation>();
                        _ride.Play("RIDE1");
                        _ride["RIDE1"].wrapMode = WrapMode.Loop;

                        Play("RIDE1", WrapMode.Loop);
                    }
                    else
                    {
                        Play("WAIT", WrapMode.Loop);
                    }

                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ResetPrevPos();
                    return;
                }
            }

            if (m_state == RoleState.LIVE)
            {
                // m_Pos is synced only at arrival points, not during each step.
                m_Pos = transform.localPosition;

                // An empty path means the walk is over: idle the role and run any action waiting
                // for arrival.
                if (m_Path.Count <= 0)
                {
                    if (ride != null)
                    {
                        Animation _ride = ride.GetComponent<Animation>();
                        _ride.Play("RIDE1");
                        _ride["RIDE1"].wrapMode = WrapMode.Loop;

                        Play("RIDE1", WrapMode.Loop);
                    }
                    else
                    {
                        Play("WAIT", WrapMode.Loop);
                    }

                    //设置状态为不寻路
                    monsterFindState = true;

                    // Only the role whose m_nID matches the local player's role ID turns off the
                    // move effect.
                    if (MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID == m_nID)
                    {
                        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().DisableMoveEffect();
                    }

                    if (m_type == RoleType.PLAY)
                    {
                        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ResetPrevPos();

                        // A pending NPC or monster click takes precedence over task travel once
                        // the walk ends.
                        GameRoleInfoHandle.ClickType _vClickType = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickType;
                        log.Warn("ClickType" + _vClickType);
                        if (_vClickType != GameRoleInfoHandle.ClickType.NONE)
                        {
                            int _clickId = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickId;
                            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().HideClickEffect();
                            switch (_vClickType)
                            {
                                case GameRoleInfoHandle.ClickType.NPC:
                                    MainScript.GetAnchor.GetComponent<UITask>().ClickMapNpc(_clickId);
                                    break;
                                case GameRoleInfoHandle.ClickType.MONSTER:
                                    MainScript.GetAnchor.GetComponent<UITask>().ClickMapMonster(_clickId);
                                    break;
                            }
                            _vClickType = GameRoleInfoHandle.ClickType.NONE;
                        }
                        else
                        {
                            //参考任务处理，完成任务目标点后考虑衔接下面两个协议
                            int ff = MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger;
                            // ff picks the arrival action below; values 0 and 4 stop here.
                            if (ff == 0)              //无任务                                
                            {
                                return;
                            }
                            else if (ff == 4)
                                return;

                            int mapid = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
                            // Except in mode 3, the task's map must equal the current scene ID, so
                            // a role reaching a spot on the wrong map does nothing.
                            if (ff != 3 && mapid != MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindMapId)
                                return;
                            Vector3 cc = MainScript.GetAnchor.GetComponent<UITask>().m_nTaskPosition;
                            // The role must be within 200 units of the task position, measured in
                            // x and y only; z is ignored.
                            if (Mathf.Abs(Vector2.Distance(cc, this.transform.localPosition)) < 200.0f)
                            {
                                if (ff == 1)
                                {
                                    //发送点击NPC协议
                                    log.Warn("m_nTaskObjectId" + MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId);
                                    MainScript.GetAnchor.GetComponent<UITask>().ClickMapNpc(MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId);
                                }
                                else if (ff == 2)
                                {
                                    //发送点击怪物协议
                                    MainScript.GetAnchor.GetComponent<UITask>().ClickMapMonster(MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId);
                                }
                                else if (ff == 3)
                                {
                                    TaskManageNode data = MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindNode;
                                    MainScript.GetAnchor.GetComponent<TaskHandle>().SendComplete(data.nid, data.nTarType, 0);
                                }
                                else if (ff == 5)
                                { 
                                    //采集物
                                    MainScript.GetAnchor.GetComponent<UITask>().ClickMapNpc(MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId);
                                }
                                else if (ff == 6)
                                { 
                                    //采集动物
                                    MainScript.GetAnchor.GetComponent<UITask>().ClickMapMonster(MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId);
                                }

                                // Cleared after any mode that reaches this point, including 3,
                                // where the value is not used.
                                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId = 0;
                            }

                        }
                    }
                    //结束寻路
                    return;
                }
                else
                {                    
                    // Example: with path [(10,20),(30,40)], the target becomes (10,20,z) and the
                    // path shrinks to [(30,40)]. Next frame the role walks again until within 6
                    // units.
                    m_vTargetPos = new Vector3(m_Path[0].x, m_Path[0].y, m_vTargetPos.z);
                    m_Path.Remove(m_Path[0]);
                }
            }
            else if (m_state == RoleState.BATTLE)
            {
                // A role whose walk ends while in battle just idles, with no task or click
                // handling.
                if (ride != null)
                {
                    Animation _ride = ride.GetComponent<Animation>();
                    _ride.Play("RIDE1");
                    _ride["RIDE1"].wrapMode = WrapMode.Loop;

                    Play("RIDE1", WrapMode.Loop);
                }
                else
                {
                    Play("WAIT", WrapMode.Loop);
                }
            }
        }
    }

    /// <summary>
    /// Once BSHOW1 stops playing, the role switches to a looping AWAIT, and Play changes
    /// m_sCurState so AWAIT_Update runs from the next frame. If the AWAIT clip is missing, Play
    /// returns early and this check repeats every frame.
    /// </summary>
    public override void BSHOW1_Update()
    {
        //等待展示1（我方）
        if (m_Animation.IsPlaying("BSHOW1"))
        {
            return;
        }
        log.Debug("ActionIndex.m_Await:");
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BSHOW2_Update()
    {
        //等待展示2（敌方）

        if (m_Animation.IsPlaying("BSHOW2"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ASHOW1_Update()
    {
        //出场展示1（我方）

        if (m_Animation.IsPlaying("ASHOW1"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ASHOW2_Update()
    {
        //出场展示2（敌方）

        if (m_Animation.IsPlaying("ASHOW2"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    /// <summary>
    /// Besides the clip check, PlayAnination can hold the role on the finished attack frame,
    /// because the handler keeps running and never switches to AWAIT while the flag is false.
    /// </summary>
    public override void ATK1_Update()
    {
        //普通攻击
        if (m_Animation.IsPlaying("ATK1"))
        {
            return;
        }
       
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK2_Update()
    {
        //超巅峰

        if (m_Animation.IsPlaying("ATK2"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK3_Update()
    {
        //一招鲜
        if (m_Animation.IsPlaying("ATK3"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK4_Update()
    {
        //多人协作
        if (m_Animation.IsPlaying("ATK4"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK5_Update()
    {
        //庖丁解牛
        if (m_Animation.IsPlaying("ATK5"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK6_Update()//移动攻击
    {
        //移动攻击
        if (m_Animation.IsPlaying("ATK6"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK7_Update()//旋风腿
    {
        //旋风腿
        if (m_Animation.IsPlaying("ATK7"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK8_Update()//掠阵
    {
        //掠阵
        if (m_Animation.IsPlaying("ATK8"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void ATK9_Update()//怪物
    {
        //怪物
        if (m_Animation.IsPlaying("ATK9"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK_Update()//怪物
    {
        //怪物
        if (m_Animation.IsPlaying("BATK"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    /// <summary>
    /// Does nothing either way; the looping AWAIT clip stays until another play call replaces it.
    /// </summary>
    public override void AWAIT_Update()//待机
    {        
        if (m_Animation.IsPlaying("AWAIT"))
        {
            return;
        }
    }

    /// <summary>
    /// No fallback: the role stays on the last DEAD frame until another play call changes the
    /// state.
    /// </summary>
    public override void DEAD_Update()
    {
        if (m_Animation.IsPlaying("DEAD"))
        {
            return;
        }
    }

    public override void BEGIN1_Update()//战前伙伴对话
    {
        if (m_Animation.IsPlaying("BEGIN1"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BEGIN2_Update()//战斗开始
    {
        if (m_Animation.IsPlaying("BEGIN2"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BEGIN3_Update()//战斗前欢呼
    {
        if (m_Animation.IsPlaying("BEGIN3"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

    /// <summary>
    /// Win handlers, WIN1 through WIN3, return to WAIT, the out-of-battle idle, instead of AWAIT.
    /// </summary>
    public override void WIN1_Update()//战斗胜利
    {
        if (m_Animation.IsPlaying("WIN1"))
        {
            return;
        }
        Play("WAIT", WrapMode.Loop);
    }

    public override void WIN2_Update()//掠阵庆功
    {
        if (m_Animation.IsPlaying("WIN2"))
        {
            return;
        }
        Play("WAIT", WrapMode.Loop);
    }

    public override void WIN3_Update()//最佳角色
    {
        if (m_Animation.IsPlaying("WIN3"))
        {
            return;
        }
        Play("WAIT", WrapMode.Loop);
    }

    public override void DODGE_Update()//闪避
    {
        if (m_Animation.IsPlaying("DODGE"))
        {
            return;
        }
        Play("AWAIT", WrapMode.Loop);
    }

	/// <summary>
	/// BATK1 through BATK20 follow the same rule with no PlayAnination gate: return to AWAIT as
	/// soon as the clip stops.
	/// </summary>
	public override void BATK1_Update()
    {
		if (m_Animation.IsPlaying("BATK1"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK2_Update()
    {
		if (m_Animation.IsPlaying("BATK2"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK3_Update()
    {
		if (m_Animation.IsPlaying("BATK3"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK4_Update()
    {
		if (m_Animation.IsPlaying("BATK4"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK5_Update()
    {
		if (m_Animation.IsPlaying("BATK5"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}


	public override void BATK6_Update()
    {
		if (m_Animation.IsPlaying("BATK6"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK7_Update()
    {
		if (m_Animation.IsPlaying("BATK7"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK8_Update()
    {
		if (m_Animation.IsPlaying("BATK8"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK9_Update()
    {
		if (m_Animation.IsPlaying("BATK9"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK10_Update()
    {
		if (m_Animation.IsPlaying("BATK10"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK11_Update()
    {
		if (m_Animation.IsPlaying("BATK11"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK12_Update()
    {
		if (m_Animation.IsPlaying("BATK12"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK13_Update()
    {
		if (m_Animation.IsPlaying("BATK13"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK14_Update()
    {
		if (m_Animation.IsPlaying("BATK14"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK15_Update()
    {
		if (m_Animation.IsPlaying("BATK15"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK16_Update()
    {
		if (m_Animation.IsPlaying("BATK16"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK17_Update()
    {
		if (m_Animation.IsPlaying("BATK17"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK18_Update()
    {
		if (m_Animation.IsPlaying("BATK18"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK19_Update()
    {
		if (m_Animation.IsPlaying("BATK19"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

	public override void BATK20_Update()
    {
		if (m_Animation.IsPlaying("BATK20"))
        {
            return;
        }
		Play("AWAIT", WrapMode.Loop);
	}

    /// <summary>
    /// From BATK21 on, the PlayAnination gate is added, as in ATK1_Update.
    /// </summary>
    public override void BATK21_Update() {
        if (m_Animation.IsPlaying("BATK21")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK22_Update() {
        if (m_Animation.IsPlaying("BATK22")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK23_Update() {
        if (m_Animation.IsPlaying("BATK23")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK24_Update() {
        if (m_Animation.IsPlaying("BATK24")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK25_Update() {
        if (m_Animation.IsPlaying("BATK25")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK26_Update() {
        if (m_Animation.IsPlaying("BATK26")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK27_Update() {
        if (m_Animation.IsPlaying("BATK27")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK28_Update() {
        if (m_Animation.IsPlaying("BATK28")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK29_Update() {
        if (m_Animation.IsPlaying("BATK29")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK30_Update() {
        if (m_Animation.IsPlaying("BATK30")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK31_Update() {
        if (m_Animation.IsPlaying("BATK31")) {
            return;
        }
        if (!PlayAnination)
            return;

        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK32_Update() {
        if (m_Animation.IsPlaying("BATK32")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK33_Update() {
        if (m_Animation.IsPlaying("BATK33")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK34_Update() {
        if (m_Animation.IsPlaying("BATK34")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK35_Update() {
        if (m_Animation.IsPlaying("BATK35")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK36_Update() {
        if (m_Animation.IsPlaying("BATK36")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK37_Update() {
        if (m_Animation.IsPlaying("BATK37")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK38_Update() {
        if (m_Animation.IsPlaying("BATK38")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK39_Update() {
        if (m_Animation.IsPlaying("BATK39")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK40_Update() {
        if (m_Animation.IsPlaying("BATK40")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK41_Update() {
        if (m_Animation.IsPlaying("BATK41")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK42_Update() {
        if (m_Animation.IsPlaying("BATK42")) {
            return;
        }
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
    }

    public override void BATK43_Update()
	{
		if (m_Animation.IsPlaying("BATK43"))
		{
			return;
		}
        if (!PlayAnination)
            return;
        Play("AWAIT", WrapMode.Loop);
	}



	/// <summary>
	/// Resolves the current scene ID, turns that scene's m_sPid into position IDs and returns the
	/// m_nId of the first position within 100 units of the role, or -1 if none match or the list is
	/// null. Example: if positions [7, 9] lie 250 and 60 units away, it returns position 9's m_nId.
	/// </summary>
	private int isConversionMap(){       
		int mapId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
		
		int[] conMaps = ConversionState.StringToConIntGround(MainScript.GetDataBase.scene[mapId].m_sPid);
		if(conMaps == null){
			return -1;  
		}
		for(int i=0; i < conMaps.Length; i ++){			
			BasePositionTemplate bp = MainScript.GetDataBase.position[conMaps[i]];
			// Converting to Vector2 drops z, so only x and y count toward the 100-unit radius.
			if( Vector2.Distance(this.transform.localPosition,bp.m_vPosition) < 100.0f){
				return bp.m_nId;
			}
		}
		return -1;
	}

    /// <summary>
    /// Plays a clip once, freezes it halfway for 0.5 s, then resumes it. With a 2 s clip it freezes
    /// at about 1 s, resumes at 1.5 s and ends near 2.5 s. The length is read before playing, so
    /// the clip name must exist in m_Animation.
    /// </summary>
    public IEnumerator SetPlayLastStraw(string strName)
    {
        float time = m_Animation[strName].length;
        PlayAnimationActionCrossFade(strName, WrapMode.Once);
        log.Debug(time + "time");
        yield return new WaitForSeconds(time / 2);
        m_Animation[strName].speed = 0;
        yield return new WaitForSeconds(0.5f);
        m_Animation[strName].speed = 1;
        yield break;
    }
}
