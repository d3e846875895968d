/*
 * Runs a chain of partner tasks. The server's latest task state is shown in a main-screen button,
 * in a detail panel, and for tasks 102 to 104 in scene objects the player must reach. ReceiveData
 * stores the info, completion and reward replies in fields that the panel refresh, the button
 * handlers and the scene setup all read. The panel's single action button is bound by name to
 * either the execute or the reward handler, depending on the server's task state. For tasks 102 to
 * 104 the code sets taskState, listens for scene changes, and spawns or marks an NPC or monster
 * when the current scene matches the template. Other components then report progress through the
 * public Check methods. Start fills the instance, socket, database and scene root that later calls
 * rely on.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Lib.Log;

public class SecretPartnerHandle : MonoBehaviour {

    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(SecretPartnerHandle));

    /// <summary>
    /// Stays null until Start runs, and each Start overwrites it with the starting component.
    /// </summary>
    static SecretPartnerHandle _instance = null;
    public static SecretPartnerHandle instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Both are copied from MainScript in Start, so no send or template lookup works before Start.
    /// </summary>
    private DataBase m_DataBase;
    private GameSocket m_GameSocket;

    /// <summary>
    /// Holds the last 0x13 reply and stays null until the first one arrives. The refresh, the
    /// button handlers and the special-task logic all read taskId and taskState from it.
    /// </summary>
    private SecretPartnerTaskInfo _taskInfo;
    private SecretPartnerTaskComplete _taskComplete;
    private SecretPartnerTaskReward _taskReward;
    /// <summary>
    /// Template row for the current taskId, replaced on every 0x13 reply. Its m_Parthree, m_Parone
    /// and m_Partwo hold the target ids used by tasks 102, 103 and 104.
    /// </summary>
    private BaseSecretPartnerTaskTemplate _baseSecretTemplate;

    void Start()
    {
        _instance = this;
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;
        // InitData must run here so that _sceneRoot exists before any spawn or lookup in the
        // scene.
        InitData();
    }
    void Update()
    {

    }

    #region 通知GameSocket发送服务器信息
    //领取任务奖励
    public void SPH_GetReward_BtnEvent(int notuse)
    {
        // The request goes out only when task info is present. SetClickActive(false) moves the
        // background collider's centre to z -7, and GetRewardMsg moves it back to 0 when the reply
        // arrives.
        if (_taskInfo != null)
        {
            SendGetRewardMsg(_taskInfo.taskId);
            SetClickActive(false);
        }
        else
        {
            log.Error("当前神秘任务临时存储数据为空!!!");
        }
    }
    //执行任务
    public void SPH_ExecuteTask_BtnEvent(int notuse)
    {
        // Tasks 102 to 104 start pathfinding to the template target, and the other listed ids open
        // a UI window. An id not listed here does nothing.
        int taskId = _taskInfo.taskId;
        switch (taskId)
        {
            case MINID://每日聊天
                MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().Day_EnterBt_Event(10);
                break;
            //神秘伙伴任务接取4个，寻路接取
            case 102:
                // Task 102 walks to the NPC in m_Parthree, the same id _SpecialTaskHandle spawns
                // for this task.
                TaskFindWay(102, _baseSecretTemplate.m_Parthree);
                break;
            case 103:
                TaskFindWay(103, _baseSecretTemplate.m_Parone);
                break;
            case 104:
                TaskFindWay(104, _baseSecretTemplate.m_Partwo);
                break;
            //学校界面，并点击开始
            case 105:
                MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().OpenSchoolView(0);
                break;
            //每日神秘，开始
            case 106:
                MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_DayBt_Event(0);
                break;
            //战争信仰
            case 107:
                MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().Day_EnterBt_Event(4);
                break;
            //2vs2竞技场
            case 108:
                MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().Day_EnterBt_Event(8);
                break;
            //武将经验到100级
            case 109:
                MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_PartnerBt_Event();
                break;
            //扫荡3次
            case 110:
                // Set before the raid window opens so that other code can see the raid belongs to
                // this task.
                secretPartner_onRaidTask = true;
                MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().OpenRaidWindow(0);
                break;
        }
    }
    #endregion

    #region 界面处理
    /// <summary>
    /// First task id of the chain. The progress bar counts finished tasks as an offset from this
    /// value.
    /// </summary>
    private const int MINID = 101;
    /// <summary>
    /// Holds 0 or one of 102, 103, 104, and only SpecialTaskHandle assigns it. It gates the public
    /// Check methods and picks the branch in _SpecialTaskHandle.
    /// </summary>
    public int taskState = 0;//该状态机处理任务执行过程中的特殊情况
    /// <summary>
    /// True only while the panel exists: InstantiatePanel sets it and DestroyPanel clears it. A
    /// fresh 0x13 reply refreshes the panel only when it is true.
    /// </summary>
    public bool isOnfocus;
    //按钮状态
    public enum ButtonState
    { noaccept, accept, complete, over }
    private ButtonState buttonState = ButtonState.noaccept;
    [HideInInspector]
    public bool secretPartner_onRaidTask = false;//为了5次或3次扫荡可以正常接取

    /// <summary>
    /// These are cached from the panel when it opens and cleared when it closes. A null PanelTr is
    /// how the other methods know the panel is closed.
    /// </summary>
    private Transform PanelTr;
    private Transform ButtonTr;
    private Transform TaskProgressTr;
    private Transform CurrentTaskTr;

    public void SPH_CloseEvent_BtnEvent(int notuse)
    {
        if (PanelTr != null)
        {
            DestroyPanel();
        }
    }

    public void SPH_OpenEvent_BtnEvent(int notuse)
    {
        // While the online component reports ifrun, the click is passed to OnlineMove and the
        // panel is not opened.
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
        {
            MainScript.GetAnchor.GetComponent<UIOnline>().OnlineMove();
            return;
        }
        // The panel must exist before refreshing, because RefreshTaskPanel returns at once when
        // PanelTr is null.
        InstantiatePanel();
        RefreshTaskPanel();
    }
    #endregion

    #region 给外界的接口
    public bool CheckOnTask102(int npcId)
    {
        // Returns true only for that NPC id while task 102 is active; any other NPC or state gives
        // false.
        if (npcId == 1060347 && taskState == 102)
        {
            return true;
        }
        return false;
    }

    public void CheckComplete102()
    {
        // Completion goes out through the anchor's component. The spawned NPC is then hidden by
        // the name _SpecialTaskHandle gave it, the id plus "_SecretPartnerTask".
        MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().SendCompleteTaskInfor(102);
        GameObject.Find("SceneRoot").transform.FindChild("1060347_SecretPartnerTask").gameObject.SetActive(false);
    }

    public void CheckComplete103(int npcId)
    {
        // Task 103 uses an NPC that already exists under its plain id. Completion hides only the
        // head logo that _SpecialTaskHandle switched on, not the NPC itself.
        if (npcId == 1060321 && taskState == 103)
        {
            SendCompleteTaskInfor(103);
            _sceneRoot.FindChild("1060321/shadow(Clone)/logo").gameObject.SetActive(false);
        }
    }
    //BattleHandle接口
    public void CheckOnTask104(int monsterId)
    {
        //击中1050017
        if (monsterId == 1050017 && taskState == 104)
        {
            // A battle request starts only for that monster while taskState is 104, and 104 is
            // passed with it as the task id.
            log.Error("！！！！！！！神秘伙伴任务 104，开始打怪！！！！");
            //发送战斗记录和进入战斗协议
            MainScript.GetAnchor.GetComponent<BattleHandle>().SendBattleRequest(monsterId, 104);
        }
    }
    #endregion

    #region 发送数据报
    //请求任务信息
    private void SendTaskInforMsg()
    {
        // The three senders share this sequence: begin with a length, main command 0x1e and a sub
        // command, write the body, end, then send. The length argument matches the body, none here
        // and one task id in the other two. The sub command is the one ReceiveData switches on for
        // the reply.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 0x1e, 0x13);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();

        log.Warn("!!!!!!!发送获取伙伴任务！！！！！");
    }
    //请求领取任务奖励
    private void SendGetRewardMsg(int _taskId)
    {
        // Sub command 0x15 pairs with the reward reply case in ReceiveData.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 0x1e, 0x15);
        m_GameSocket.m_SendCache.WriteInt(_taskId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();

        log.Warn("!!!!!!!发送请求获取任务奖励！！！！！");
    }
    //请求完成任务
    public void SendCompleteTaskInfor(int _taskId)
    {
        // Sub command 0x14 pairs with the completion reply case. This method is public because the
        // Check methods also send it.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 0x1e, 0x14);
        m_GameSocket.m_SendCache.WriteInt(_taskId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();

        log.Warn("!!!!!!!发送请求完成任务！！！！！");
    }

    #endregion

    #region 接受数据报
    public void ReceiveData(CmdNode cmdNode)
    {
        log.Warn("!!!!!!!!!!!!!!收到伙伴任务信息： = " + cmdNode.mainCmd + " " + cmdNode.subCmd);
        // Replies are told apart only by sub command, and any other value is ignored. The "as"
        // casts leave a field null if the node is not of the expected type.
        switch (cmdNode.subCmd)
        {
            case 0x13:
                _taskInfo = cmdNode as SecretPartnerTaskInfo;
                // The template must be looked up before GetTaskInforMsg, because the refresh, the
                // button logic and the scene setup all read it.
                _baseSecretTemplate = m_DataBase.secPartnerTask[_taskInfo.taskId];

                log.Warn("!!!!!!!!!!伙伴任务：taskID = " + _taskInfo.taskId + ";taskstate = " + _taskInfo.taskState + ";completeCount = " + _taskInfo.completeCount + ";totalCount = " + _taskInfo.totalCount);
                GetTaskInforMsg();
                break;
            case 0x14:
                _taskComplete = cmdNode as SecretPartnerTaskComplete;
                GetCompleteMsg();
                break;
            case 0x15:
                _taskReward = cmdNode as SecretPartnerTaskReward;
                GetRewardMsg();
                break;
        }
    }
    /// <summary>
    /// 收到任务信息
    /// </summary>
    private void GetTaskInforMsg()
    {
        // The coroutine may finish frames later, while the special-task setup runs at once in this
        // call.
        StartCoroutine(RefreshMainPanel());
        SpecialTaskHandle();
        if (isOnfocus)
        {
            RefreshTaskPanel();
        }
    }
    /// <summary>
    /// 获得奖励返回
    /// </summary>
    private void GetRewardMsg()
    {
        SetClickActive(true);
        // A successful reward shows nothing here; only a failure shows a floating tip. Either way
        // the panel's clicks are restored first.
        if (_taskReward.bResult == 1)
        {
        }
        else
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("领取奖励失败！", new Vector3(0f, 0f, -1f));
        }
    }

    private void GetCompleteMsg()
    {
        // The task name comes from the template of the last 0x13 reply, not from the completion
        // message.
        string warn = _baseSecretTemplate.m_Taskname + (_taskComplete.bResult == 1 ? "任务完成成功！" : "任务完成失败！");
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(warn, new Vector3(0f, 0f, -1f));
    }
    #endregion

    #region 业务逻辑
    private void InitData()
    {
        isOnfocus = false;
        // Cached once. Every spawn, duplicate check and logo lookup in this class searches under
        // this transform.
        _sceneRoot = GameObject.Find("SceneRoot").transform;
    }
    //更新主界面按钮
    IEnumerator RefreshMainPanel()
    {
        // The button is hidden only when the task id equals the template's own id and the state is
        // 3 (over); otherwise it is shown.
        bool isShow = true;
        //隐藏按钮
        if (_taskInfo.taskId == _baseSecretTemplate.m_Id && _taskInfo.taskState == 3)
        {
            isShow = false;
        }
        Transform secretPartnerButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_7");
        // The reply can arrive before the main panel exists, so this polls every 0.1 s until the
        // button is found. It keeps waiting as long as the button is missing.
        while(secretPartnerButton == null)
        {
            yield return new WaitForSeconds(0.1f);
            secretPartnerButton = MainScript.GetAnchor.transform.Find("MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_7");
        }
        secretPartnerButton.gameObject.SetActive(isShow);
        // Runs after the visibility change so the other top buttons are laid out again around it.
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();
    }

    //显示界面，点击事件打开时调用，下同理
    private void InstantiatePanel()
    {
        // A panel that is already open is reused; only the child lookups below are repeated.
        if (PanelTr == null)
        {
            PanelTr = LoadResources.GetResourceObject("Windows/PartnerPanel/SecretPartnerPanel", MainScript.GetAnchor.transform).transform;
            MainScript.SetCurOpenUI(PanelTr.gameObject);
        }
        TaskProgressTr = PanelTr.FindChild("Infor/TaskInfor/TaskProgress/ProgressInfo");
        ButtonTr = PanelTr.FindChild("Infor/FuctionButton");
        CurrentTaskTr = PanelTr.FindChild("Infor/TaskInfor/CurrentTask");

        isOnfocus = true;
    }
    //销毁界面
    private void DestroyPanel()
    {
        // After destroying the panel, every cached reference and the focus flag are cleared so
        // later refreshes and click changes skip the panel.
        if (PanelTr) GameObject.DestroyObject(PanelTr.gameObject);
        PanelTr = null;
        ButtonTr = null;
        TaskProgressTr = null;
        CurrentTaskTr = null;
        isOnfocus = false;
    }
    //刷新任务信息界面
    private void RefreshTaskPanel()
    {
        if (PanelTr == null) return;
        //任务列表进度条
        UISlider taskProgressSlider = TaskProgressTr.GetComponent<UISlider>();
        // Finished tasks are taskId minus MINID, plus one when the current task is over. With
        // Count 10, task 103 in state 1 gives 2/10 = 0.2, and in state 3 gives 3/10 = 0.3. The
        // label below shows the same numbers.
        taskProgressSlider.sliderValue = (float)(((_taskInfo.taskState == 3) ? (_taskInfo.taskId + 1) : _taskInfo.taskId) - MINID) / (float)m_DataBase.secPartnerTask.Count;
        TaskProgressTr.FindChild("Progress").GetComponent<UILabel>().text = ((_taskInfo.taskState == 3) ? (_taskInfo.taskId + 1) : _taskInfo.taskId) - MINID + "/" + m_DataBase.secPartnerTask.Count;
        //当前任务信息
        UISprite taskTypeIcon = CurrentTaskTr.FindChild("TaskType/TaskTypeIcon").GetComponent<UISprite>();
        taskTypeIcon.spriteName = _baseSecretTemplate.m_Icon;
        CurrentTaskTr.FindChild("TaskInfor").GetComponent<UILabel>().text = _baseSecretTemplate.m_Des;
        // The progress count is capped at the total, so 5 of 3 shows as 3/3. The bracketed codes
        // are NGUI colour markup.
        CurrentTaskTr.FindChild("TaskType/Label").GetComponent<UILabel>().text =
            "当前任务进度：[E0BE61]" + ((_taskInfo.completeCount > _taskInfo.totalCount) ? _taskInfo.totalCount : _taskInfo.completeCount) + "/" + _taskInfo.totalCount + "[-]";
        Transform rewardIconTr = CurrentTaskTr.FindChild("RewardInfor/RewardIcon");
        // The icon comes from the item table by award id. That id is also stored on the button
        // message so a click can refer to the item.
        rewardIconTr.GetComponent<UISprite>().spriteName = m_DataBase.item[_baseSecretTemplate.m_AwardId].m_strIcon;
        rewardIconTr.GetComponent<UIGameButtonMessage>().index = _baseSecretTemplate.m_AwardId;
        CurrentTaskTr.FindChild("RewardInfor/RewardCount").GetComponent<UILabel>().text = _baseSecretTemplate.m_AwardCount.ToString();

        // This cast expects the server state to be 0 to 3, in enum order.
        SetButtonState((ButtonState)_taskInfo.taskState);
    }

    //设置按钮状态和逻辑
    private void SetButtonState(ButtonState state)
    {
        buttonState = state;
        int stateId = (int)state;
        // The other states get a highlighted label; over gets a grey "already claimed" label.
        ButtonTr.FindChild("Label").GetComponent<UILabel>().text = //根据状态显示按钮文本
            stateId == (int)ButtonState.noaccept ? "[E0BE61]未接取任务[-]" :
            stateId == (int)ButtonState.accept ? "[E0BE61]立即进行[-]" :
            stateId == (int)ButtonState.complete ? "[E0BE61]立即领取[-]" : "[969696]已经领取[-]";
        ButtonTr.FindChild("Btn").GetComponent<UISprite>().spriteName = stateId == (int)ButtonState.over ? "btn_02" : "btn_01";//设置按钮的状态变化

        // The button message calls the handler with this name. It is empty for noaccept and over,
        // so clicks do nothing then.
        ButtonTr.GetComponent<UIGameButtonMessage>().functionName =
            stateId == (int)ButtonState.noaccept ? string.Empty :
            stateId == (int)ButtonState.accept ? "SPH_ExecuteTask_BtnEvent" :
            stateId == (int)ButtonState.complete ? "SPH_GetReward_BtnEvent" : string.Empty;
        bool enabled = true;
        // The collider is disabled in noaccept and over, so only accept and complete can be
        // clicked.
        if (stateId == (int)ButtonState.noaccept
            || stateId == (int)ButtonState.over)
            enabled = false;
        ButtonTr.GetComponent<BoxCollider>().enabled = enabled;
    }
    void SetClickActive(bool active)
    {
        if (PanelTr == null) return;
        // Only the z of the background collider's centre changes, between 0 (active) and -7.
        BoxCollider bgCollider = PanelTr.FindChild("SpBlackBg").GetComponent<BoxCollider>();
        Vector3 center = bgCollider.center;
        center.Set(0, 0, active ? 0 : -7);
        bgCollider.center = center;
    }
    void OnGUI()
    {
    }

    #endregion

    /// <summary>
    /// _sceneRoot is set in InitData. taskTargetTr is the last NPC or monster this class spawned or
    /// marked.
    /// </summary>
    private Transform _sceneRoot;
    private Transform taskTargetTr;
    /// <summary>
    /// The 103 flag stops the logo being marked again in the same scene. The 104 flag records that
    /// a monster was spawned and may need hiding. hasAddEvent records the scene-change
    /// subscription.
    /// </summary>
    private bool hasExcuted103 = false;
    private bool hasExcuted104 = false;
    private bool hasAddEvent = false;

    #region 特殊任务处理
    /// <summary>
    /// The checks run in order: chain not reached yet, chain finished, task not in progress, then
    /// set the state for 102 to 104 and handle the current scene.
    /// </summary>
    private void SpecialTaskHandle()
    {
        //任务未开始
        if (_taskInfo.taskId < 102)
        {
            // Before 102 no task needs scene objects, so the state is cleared.
            taskState = 0;
            return;
        }
        //任务完成
        if (_taskInfo.taskId > 104 || (_taskInfo.taskId == 104 && _taskInfo.taskState == 2))
        {
            // Task 104 in state 2 (complete), or any later task, ends the special handling. The
            // state is cleared, a spawned monster is hidden, and the scene-change handler is
            // removed.
            taskState = 0;
            if (hasExcuted104)//若阻塞处理还未完成就完成了
            {
                if (taskTargetTr != null)
                {
                    taskTargetTr.gameObject.SetActive(false);
                }
                hasExcuted104 = false;
            }
            if (hasAddEvent == true)
            {
                GameSceneHandle.OnScenceChangedEvent -= _SpecialTaskHandle;
            }
            return;
        }
        //只有任务进行中才执行
        if (_taskInfo.taskState != 1)
        {
            // Only state 1 (accept) gets scene handling; any other state clears taskState.
            taskState = 0;
            return;
        }
        //挂载场景切换事件监听
        if (hasAddEvent == false)
        {
            // Subscribed once, so each later scene change calls _SpecialTaskHandle with the new
            // scene id.
            GameSceneHandle.OnScenceChangedEvent += _SpecialTaskHandle;
            hasAddEvent = true;
        }
        //进入相应的状态
        switch (_taskInfo.taskId)
        {
            case 102:
                //进入状态
                taskState = 102;
                break;
            case 103:
                //进入状态
                taskState = 103;
                break;
            case 104:
                //进入状态
                taskState = 104;
                break;
            default:
                taskState = 0;
                log.Error("!!!!!!!!!不是神秘伙伴的特殊任务 ，id = " + _taskInfo.taskId);
                break;
        }
        // The handler runs at once for the scene the role is in now, without waiting for a scene
        // change.
        _SpecialTaskHandle(MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode));
    }
    //1，场景加载
    //2，场景消息监听，因为现在所有东西都在主场景，所以把监听移到任务模块来
    //3,先检测NPC是否已经存在
    private void _SpecialTaskHandle(int currentScenceID)
    {
        // Each case first checks that the target belongs to the given scene, so a call for another
        // scene returns without changes.
        switch (taskState)
        {
            case 102:
                // Task 102 spawns its NPC from the template, since it is not part of the scene.
                BaseNpcTemplate tmpBaseNpc = MainScript.GetDataBase.npc[_baseSecretTemplate.m_Parthree];
                //检查该NPC是否在该场景
                if (tmpBaseNpc.m_nScene != currentScenceID)
                {
                    log.Warn("!!!!!!!!!!!!!" + tmpBaseNpc.m_strName + "不在该场景");
                    return;
                }
                // The NPC is spawned only once; its name is the existing-object check.
                if (_sceneRoot.FindChild(_baseSecretTemplate.m_Parthree.ToString() + "_SecretPartnerTask") != null)
                {
                    log.Warn("!!!!!!!!!!NPC已经存在！！！！");
                    return;
                }
                // The model is loaded under the scene root at the NPC's coordinate and facing,
                // with a scale of 220 on each axis.
                GameObject tNpc = LoadResources.GetResourceObject("Model/" + tmpBaseNpc.m_strModel, _sceneRoot, tmpBaseNpc.m_vCoordinate, new Vector3(220, 220, 220), tmpBaseNpc.m_vFace);
                if (tNpc == null)
                {
                    log.Warn("!!!!!!!!!!!!!!npc is null:" + tmpBaseNpc.m_strModel + "npc id" + tmpBaseNpc.m_nId);
                    return;
                }
                // NPC type 1 passes true, which raises the name and logo on the shadow.
                tNpc = SetRoleShadow(tNpc, tmpBaseNpc.m_nNpcType == 1 ? true : false);
                tNpc.transform.FindChild("Role").localEulerAngles = tmpBaseNpc.m_vFace;
                // The wrapper is tilted 330 on X, and the shadow gets -330 so its X tilt cancels
                // out.
                tNpc.transform.localEulerAngles = new Vector3(330, 0, 0);
                tNpc.transform.FindChild("shadow(Clone)").localEulerAngles = new Vector3(-330, 0, 0);
                if (tmpBaseNpc.m_nNpcType == 1)
                {
                    // Type 1 NPCs also have their shadow sprite moved down 55.
                    tNpc.transform.FindChild("shadow(Clone)/shadow").localPosition = new Vector3(0f, -55f, 0f);
                }
                // This name is what the duplicate check above and CheckComplete102 search for.
                tNpc.name = _baseSecretTemplate.m_Parthree.ToString() + "_SecretPartnerTask";

                Role _tRole = tNpc.AddComponent<Role>();
                _tRole.m_type = RoleType.NPC;
                _tRole.id = _baseSecretTemplate.m_Parthree;
                _tRole.m_sName = "[ffe600]" + tmpBaseNpc.m_strName;
                _tRole.m_Animation = tNpc.transform.FindChild("Role").GetComponent<Animation>();
                if (tmpBaseNpc.m_nNpcType != 1)
                {
                    _tRole.Play("WAIT", WrapMode.Loop);
                }
                // The collider and layer 18 are added by code here, with the same values used for
                // the 104 monster.
                BoxCollider boxCollider = tNpc.AddComponent("BoxCollider") as BoxCollider;
                boxCollider.center = new Vector3(10f, 67f, 4f);
                boxCollider.size = new Vector3(170f, 145, 170f);
                tNpc.layer = 18;
                this.taskTargetTr = tNpc.transform;
                // The NPC is registered with the task controller under its NPC id, then its head
                // logo is shown.
                m_GameSocket.taskCon.TaskNpcDic.Add(tmpBaseNpc.m_nId, _tRole);
                ShowTaskHeadLogo(QUESTSTATUS.CAN_ACCEPT, taskTargetTr.name, true);
                break;
            case 103:
                // Task 103 spawns nothing; it only marks an NPC that already sits under the scene
                // root by id.
                BaseNpcTemplate NpcBase = MainScript.GetDataBase.npc[_baseSecretTemplate.m_Parone];
                if (NpcBase.m_nScene != currentScenceID)
                {
                    log.Warn("!!!!!!!!!!!!!" + NpcBase.m_strName + "不在该场景");
                    // The flag is reset on leaving the NPC's scene, so the logo is marked again on
                    // return.
                    hasExcuted103 = false;
                    return;
                }
                if (hasExcuted103 == true)
                {
                    return;
                }
                // If the NPC is not loaded yet, nothing is marked and the flag stays false, so the
                // next call tries again.
                Transform tNpc2 = _sceneRoot.FindChild(NpcBase.m_nId.ToString());
                if (tNpc2 != null)
                {
                    this.taskTargetTr = tNpc2;
                    log.Warn("!!!!!!!!!!NPC已经存在！！！！");
                    ShowTaskHeadLogo(QUESTSTATUS.CAN_ACCEPT, taskTargetTr.name, true);
                    hasExcuted103 = true;
                    return;
                }
                break;
            case 104:
                // The monster id is checked against the table first; if it is missing, the task is
                // logged and skipped.
                if (!MainScript.GetDataBase.monster.ContainsKey(_baseSecretTemplate.m_Partwo))
                {
                    log.Error("!!!!!!!!!!!!!配置表找不到该怪物");
                    return;
                }
                BaseMonsterTemplate tmpBaseNpc2 = MainScript.GetDataBase.monster[_baseSecretTemplate.m_Partwo];
                //检查该Monster是否在该场景
                if (tmpBaseNpc2.m_nMapID != currentScenceID)
                {
                    log.Warn("!!!!!!!!!!!!!!!!!" + tmpBaseNpc2.m_strName + "不在该场景");
                    return;
                }
                if (_sceneRoot.FindChild(_baseSecretTemplate.m_Partwo.ToString() + "_SecretPartnerTask") != null)
                {
                    log.Warn("!!!!!!!!!!怪物已经存在！！！！");
                    return;
                }
                GameObject tNpc3 = LoadResources.GetResourceObject("Model/" + tmpBaseNpc2.m_strModel,
                    _sceneRoot, tmpBaseNpc2.m_vCoordinate, new Vector3(220, 220, 220), tmpBaseNpc2.m_vFace);
                if (tNpc3 == null)
                {
                    log.Error("!!!!!!!!!!!!!!!npc is null:" + tmpBaseNpc2.m_strModel + "npc id" + tmpBaseNpc2.m_nId);
                    return;
                }
                // The name is set before wrapping, because SetRoleShadow copies the model's name
                // onto the wrapper and renames the model to "Role".
                tNpc3.name = _baseSecretTemplate.m_Partwo.ToString() + "_SecretPartnerTask";
                tNpc3 = SetRoleShadow(tNpc3);
                tNpc3.transform.FindChild("Role").localEulerAngles = tmpBaseNpc2.m_vFace;
                tNpc3.transform.localEulerAngles = new Vector3(330, 0, 0);
                tNpc3.transform.FindChild("shadow(Clone)").localEulerAngles = new Vector3(-330, 0, 0);
                Role _tRole2 = tNpc3.AddComponent<Role>();
                _tRole2.m_type = RoleType.MONSTER;
                _tRole2.id = tmpBaseNpc2.m_nId;
                _tRole2.m_sName = tmpBaseNpc2.m_strName;
                _tRole2.m_Animation = tNpc3.transform.FindChild("Role").GetComponent<Animation>();
                _tRole2.Play("WAIT", WrapMode.Loop);
                BoxCollider boxCollider2 = tNpc3.AddComponent("BoxCollider") as BoxCollider;
                boxCollider2.center = new Vector3(10f, 67f, 4f);
                boxCollider2.size = new Vector3(170f, 145, 170f);
                tNpc3.layer = 18;
                log.Warn("!!!!!!!!!!!!!添加怪物成功");
                _tRole2.gameObject.SetActive(true);
                this.taskTargetTr = tNpc3.transform;
                // This lets the completion branch of SpecialTaskHandle hide the monster if the
                // task ends while it exists.
                hasExcuted104 = true;
                m_GameSocket.taskCon.TaskMonster.Add(tmpBaseNpc2.m_nId, _tRole2);
                ShowTaskHeadLogo(QUESTSTATUS.CAN_ACCEPT, taskTargetTr.name, true);
                break;
            default:
                log.Warn("其他state不做特殊处理，from SecretPartnerHandle.cs!");
                break;
        }
    }

    /// <summary>
    /// An empty parent is created with the model's name, position and rotation and attached under
    /// the scene root. The model becomes its child named "Role", and the shadow effect is loaded
    /// beside it. Callers look up "Role" and "shadow(Clone)" by these names.
    /// </summary>
    private GameObject SetRoleShadow(GameObject obj)
    {
        GameObject tmpObject = new GameObject();
        tmpObject.name = obj.name;
        tmpObject.transform.localPosition = obj.transform.localPosition;//Z和Y不变
        tmpObject.transform.localRotation = obj.transform.localRotation;//Y旋转不变
        tmpObject.transform.parent = _sceneRoot.transform;
        obj.name = "Role";
        obj.transform.parent = tmpObject.transform;

        LoadResources.GetResourceObject("Effects/shadow", tmpObject.transform);

        return tmpObject;
    }
    /// <summary>
    /// Works like the overload above. When isPlant is true, the shadow's name child is moved to
    /// height 80 and its logo to 150.
    /// </summary>
    private GameObject SetRoleShadow(GameObject obj, bool isPlant)
    {
        GameObject tmpObject = new GameObject();
        tmpObject.name = obj.name;
        tmpObject.transform.localPosition = obj.transform.localPosition;
        tmpObject.transform.localRotation = obj.transform.localRotation;
        tmpObject.transform.parent = _sceneRoot.transform;
        obj.name = "Role";
        obj.transform.parent = tmpObject.transform;

        GameObject shadowobj = LoadResources.GetResourceObject("Effects/shadow", tmpObject.transform);
        if (isPlant)
        {
            shadowobj.transform.FindChild("name").localPosition = new Vector3(0, 80, 0);
            shadowobj.transform.FindChild("logo").localPosition = new Vector3(0, 150, 0);
        }

        return tmpObject;
    }
    /// <summary>
    /// The NPC is searched by name only as a direct child path of the scene root. CAN_ACCEPT shows
    /// "mask_exm", COMPLETED shows "yel_que", and other states keep the current sprite. If the NPC
    /// is missing, an error is logged and nothing changes.
    /// </summary>
    private void ShowTaskHeadLogo(QUESTSTATUS taskState, string npcName, bool _show)
    {
        Transform npcTransform = _sceneRoot.FindChild(npcName);
        log.Warn("!!!!!!!!!!!头顶显示！的NPC name = " + npcName);
        if (npcTransform == null)
        {
            log.Error("!!!!!!!!!!找不到NPC");
            return;
        }
        GameObject npcObject = npcTransform.gameObject;

        Transform logoTransform = npcObject.transform.FindChild("shadow(Clone)/logo");
        if (logoTransform != null)
        {
            logoTransform.gameObject.SetActive(_show);
            if (taskState == QUESTSTATUS.CAN_ACCEPT)
            {
                logoTransform.GetComponent<UISprite>().spriteName = "mask_exm";
            }
            else if (taskState == QUESTSTATUS.COMPLETED)
            {
                logoTransform.GetComponent<UISprite>().spriteName = "yel_que";
            }
        }
    }

    /// <summary>
    /// 任务找路
    /// </summary>
    private void TaskFindWay(int taskId, int targetId)
    {
        // Any click-driven path is cancelled first. NPC targets (102, 103) set target kind 5 and
        // the monster target (104) sets 6. The walk point comes from ComputeModelPos, and the raw
        // coordinate is passed as well.
        BaseNpcTemplate _Npc;
        Vector3 _Coordinate = Vector3.zero;
        //点击之后停止找路
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickType = GameRoleInfoHandle.ClickType.NONE;
        switch (taskId)
        {
            case 102:
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 5;
                _Npc = MainScript.GetDataBase.npc[targetId];

                log.Warn("！！！！！！！！！！开始寻路：" + _Npc.m_strName);

                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId = _Npc.m_nId;
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindMapId = _Npc.m_nScene;
                _Coordinate = MainScript.GetAnchor.GetComponent<UITask>().ComputeModelPos(_Npc.m_vCoordinate, _Npc.m_vFace);
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskPosition = _Coordinate;
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(_Npc.m_nScene, _Coordinate, true, _Npc.m_vCoordinate.x, _Npc.m_vCoordinate.y, _Npc.m_vCoordinate.z);

                break;
            case 103:
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 5;
                _Npc = MainScript.GetDataBase.npc[targetId];

                log.Warn("！！！！！！！！！！开始寻路：" + _Npc.m_strName);

                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId = _Npc.m_nId;
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindMapId = _Npc.m_nScene;
                _Coordinate = MainScript.GetAnchor.GetComponent<UITask>().ComputeModelPos(_Npc.m_vCoordinate, _Npc.m_vFace);
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskPosition = _Coordinate;
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(_Npc.m_nScene, _Coordinate, true, _Npc.m_vCoordinate.x, _Npc.m_vCoordinate.y, _Npc.m_vCoordinate.z);

                break;
            case 104:
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 6;
                BaseMonsterTemplate _Moster = MainScript.GetDataBase.monster[targetId];

                log.Warn("！！！！！！！！！！开始寻路：" + _Moster.m_strName);

                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId = _Moster.m_nId;
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindMapId = _Moster.m_nMapID;
                _Coordinate = MainScript.GetAnchor.GetComponent<UITask>().ComputeModelPos(_Moster.m_vCoordinate, _Moster.m_vFace);
                MainScript.GetAnchor.GetComponent<UITask>().m_nTaskPosition = _Coordinate;
                Vector3 enemypos = _Moster.m_vCoordinate;
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(_Moster.m_nMapID, _Coordinate, true, enemypos.x, enemypos.y, enemypos.z);

                break;
            default:
                log.Error("!!!!!!!!!!未知的或者不支持的任务ID!!!!!!!!!!!!");
                break;
        }
    }
    #endregion
}
