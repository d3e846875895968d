/*
 * Drives the client side of the task module. Outgoing requests are serialized onto the shared
 * socket's send cache. ReceiveData sends each incoming task sub-command to a handler, and the
 * handlers keep the scene's task NPCs and monsters in step with task state. State is shared
 * through m_GameSocket.taskCon: taskList is indexed by quest type minus one, subTaskList holds
 * side quests, and TaskNpcDic and TaskMonster cache spawned Role objects by template id. Every
 * send runs BeginWrite with a size from GetByteLenght, then typed writes, EndWrite and Send, in
 * that order. Spawning goes through AddAndDeleteNPC and AddAndDeleteMonster; their delete paths
 * only hide cached objects, and within this class only DeleteAllTaskNpcAndMonster destroys them.
 */
using UnityEngine;
using System.Collections;

using Assets.Script.Lib.Log;

public class TaskHandle : MonoBehaviour
{
    /// <summary>
    /// Shared logger for every instance of this component.
    /// </summary>
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(TaskHandle));
    
    /// <summary>
    /// Copied from MainScript.m_GameSocket in Start. Every send and every read of taskCon goes
    /// through it, so no handler can run before Start.
    /// </summary>
    public GameSocket m_GameSocket;
    /// <summary>
    /// Transform of the "SceneRoot" object. Spawned NPC and monster parents are placed under it,
    /// and ShowTaskHeadLogo and DeleteTaskNpc look up NPCs by their id string as its direct
    /// children.
    /// </summary>
    private Transform m_transfrom;

    /// <summary>
    /// Unity calls this once before the first frame. If no object named SceneRoot exists,
    /// GameObject.Find returns null and reading transform throws, leaving both fields unset.
    /// </summary>
    private void Start()
    {
        m_transfrom = GameObject.Find("SceneRoot").transform;
        m_GameSocket = MainScript.m_GameSocket;
    }

    /// <summary>
    /// [504]=>504
    /// </summary>
    public string stringHandle(string str)
    {
        // Removes every '[' and ']' anywhere in the string, not only at the ends, so "a[1]b"
        // becomes "a1b".
        string temp =  str.Replace("[", string.Empty).Replace("]", string.Empty);
        return temp;
    }

    /// <summary>
    /// 发送接任务信息
    /// </summary>
    public void SendTaskInfo()
    {
        log.Debug("发送接收任务信息");
        // The request has no payload, so GetByteLenght(0) sizes an empty body and EndWrite follows
        // BeginWrite directly.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_INFO);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 接收任务信息
    /// </summary>
    public void TaskInfoResponse()
    {
        // Each fixed slot, and then each side quest, is asked to ReadTemplate before the UI and
        // spawn steps below read their baseTask fields.
        int m_allTaskNum = m_GameSocket.taskCon.taskList.Length;
        for (int i = 0; i < m_allTaskNum; i++)
        {
            m_GameSocket.taskCon.taskList[i].ReadTemplate();
        }
        m_allTaskNum = m_GameSocket.taskCon.subTaskList.Count;
        for (int i = 0; i < m_allTaskNum; i++)
        {
            m_GameSocket.taskCon.subTaskList[i].ReadTemplate();
        }
        //加载通缉任务时间
        if (m_GameSocket.taskCon.taskList[2].nState == QUESTSTATUS.ACCEPTED)
        {
            // Slot 2 is the one the wanted-task code uses elsewhere. Its remaining time is copied
            // to the UI only while that task is accepted, so the UI countdown starts from the
            // server value.
            MainScript.GetAnchor.GetComponent<UITask>().surWantedTime = m_GameSocket.taskCon.taskList[2].surTime;
        }
        //初始化主界面任务条
        MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
        //加载地图上的NPC或怪物
        LoadTaskNpcAndMonster();
    }

    /// <summary>
    /// 发送 接受任务请求
    /// </summary>
    /// <param name="id">发送任务ID</param>
    /// <param name="type">任务类型</param>
    public void SendAcceptTask(int id,QUESTTYPE type)
    {
        log.Debug("发送接受任务信息");
        // The payload is the int id followed by the type as a short, which matches the (1, 1)
        // counts passed to GetByteLenght. The server reads the fields in this order, so swapping
        // the two writes would corrupt the message.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_ACCEPT);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.WriteShort((short)type);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 随机获取循环任务
    /// </summary>
    public void AcceptCYCTask()
    {
        // The integer overload of Random.Range excludes its upper bound, so the id is drawn from
        // 220001 to 220040 inclusive, 40 possible ids.
        int m_cycTaskId = Random.Range(220001, 220041);
        log.Debug("随机的循环任务ID为" + m_cycTaskId);
        SendAcceptTask(m_cycTaskId, QUESTTYPE.CYCLE);
    }

    /// <summary>
    /// 接收密函任务
    /// </summary>
    public void AcceptThuggeryTask()
    {
        // With the upper bound excluded, the id falls between 230001 and 230020 inclusive, 20
        // possible ids.
        int m_thuggeryTaskId = Random.Range(230001, 230021);
        log.Debug("随机的密函任务ID为" + m_thuggeryTaskId);
        SendAcceptTask(m_thuggeryTaskId, QUESTTYPE.THUGGERY);
    }

    /// <summary>
    /// 发送完成任务
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="type"></param>
    /// <param name="targetId"></param>
    public void SendComplete(int taskId, QUESTTARGETTYPE type ,int targetId)
    {
        log.Debug("发送完成任务消息:" + taskId + " type:" + type);
        // Each target type picks its own command and its own payload size. BeginWrite runs inside
        // the branch, while EndWrite and Send run after the switch for every branch.
        switch (type)
        {
            case QUESTTARGETTYPE.DIALOG://对话
                // Dialog completion sends two ints, the task id and then the talked-to target id,
                // which matches GetByteLenght(2).
                m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2),
                (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_COMPLETE_DIALOG);
                m_GameSocket.m_SendCache.WriteInt(taskId);
                m_GameSocket.m_SendCache.WriteInt(targetId);
                break;
            case QUESTTARGETTYPE.MOVE://行走
                // Move completion carries only the task id; the target id argument is not written.
                m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_COMPLETE_MOVE);
                m_GameSocket.m_SendCache.WriteInt(taskId);
                break;
            case QUESTTARGETTYPE.COLLECT_ITEM://采集
                // Collect completion has the same two-int layout as dialog (task id, then target
                // id) but uses a different command.
                m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2),
               (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_COMPLETE_COLLECT);
                m_GameSocket.m_SendCache.WriteInt(taskId);
                m_GameSocket.m_SendCache.WriteInt(targetId);
                break;
            default:
                log.Error("error task type:" + type);
                break;
        }
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 接收完成任务响应
    /// </summary>
    private void TaskCompleteResponse()
    {
        // The result short is read first. The remaining fields are read only on success, so on
        // failure the receive cache is left after the result.
        int result = m_GameSocket.m_RecvCache.ReadShort();
        log.Debug("完成任务响应: " + result);
        if (result == (int)ErrorCodeType.Error_Sucess)
        {
            // Fields are read in wire order: int id, short type, short state. The id is only
            // logged.
            int id = m_GameSocket.m_RecvCache.ReadInt();
            QUESTTYPE type = (QUESTTYPE)m_GameSocket.m_RecvCache.ReadShort();
            QUESTSTATUS questState = (QUESTSTATUS)m_GameSocket.m_RecvCache.ReadShort();
            // The new state is stored in the fixed slot for the type, for example type 1 goes to
            // taskList[0], without checking that the slot holds this id.
            m_GameSocket.taskCon.taskList[(int)type - 1].nState = questState;
            log.Debug("id:" + id + "type:" + type);
        }
    }

    /// <summary>
    /// 发送 提交任务请求
    /// </summary>
    /// <param name="id">请求提交任务ID</param>
    public void SendSumbitTask(int id,QUESTTYPE taskType)
    {
        log.Debug("发送提交完成信息");
        // The payload matches SendAcceptTask (int id, then the type as a short) but uses the
        // commit command.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_COMMIT);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.WriteShort((short)taskType);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 服务端发送提交任务结果
    /// </summary>
    public void TaskSumbitResponse(QUESTTYPE taskType ,int m_taskId)
    {
        // A missing template ends processing. An id of int.MaxValue is treated as "all tasks done"
        // and only logged; any other unknown id is logged as an error.
        BaseTaskTemplate m_baseTask = MainScript.GetDataBase.GetTask(m_taskId);
        if (m_baseTask == null)
        {
            if (m_taskId == int.MaxValue)
            {
                log.Debug("所有任务都已完成");
            }
            else
            {
                log.Error("任务信息错误");
            }
            return;
        }

        // Main and side quests reuse their existing node and move it on to the follow-up id
        // m_nBid. Every other type clears its fixed slot further down.
        TaskManageNode tempTask = null;
        if (taskType == QUESTTYPE.MAIN || taskType == QUESTTYPE.SUB)
        {
            // The main slot is checked by id first. Otherwise the id is looked up among the side
            // quests, and a miss returns with no change.
            if (m_GameSocket.taskCon.taskList[0].nid == m_taskId)
            {
                tempTask = m_GameSocket.taskCon.taskList[0];
            }
            else
            {
                tempTask = m_GameSocket.taskCon.GetSubTask(m_taskId);
            }
            if (tempTask == null)
            {
                log.Debug("task error id:" + m_taskId);
                return;
            }

            //删除交任务NPC
            AddAndDeleteNPC(QUESTSTATUS.COMPLETED, m_baseTask.m_nSubmitnpc, 1);

            //提交后播放剧情
            if (m_baseTask.m_nStoryPront2 == 1 && MainScript.GetDataBase.story.ContainsKey(m_baseTask.m_nStoryNum2))
            {
                // When the submit story flag is 1 and the story exists, the node moves to the
                // follow-up and the story plays. This branch returns early, so the guide and
                // auto-pathing steps below never run after a story.
                tempTask.nid = m_baseTask.m_nBid;
                tempTask.nState = QUESTSTATUS.CAN_ACCEPT;
                // If the follow-up has no template, the node keeps the follow-up id but is marked
                // FINISH, and only the quest bar is refreshed.
                if (MainScript.GetDataBase.GetTask(m_baseTask.m_nBid) == null)
                {
                    tempTask.nState = QUESTSTATUS.FINISH;
                    MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
                    log.Error("找不到该后续任务：" + m_baseTask.m_nBid);
                    return;
                }
                // The template is re-read for the new nid before its get-NPC is shown with the
                // accept logo.
                tempTask.ReadTemplate();
                AddAndDeleteNPC(QUESTSTATUS.CAN_ACCEPT, tempTask.baseTask.m_nGetnpc, 0);
                MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
                MainScript.GetAnchor.GetComponent<UITask>().StoryView(m_baseTask.m_nStoryNum2);
                return;
            }

            // Without a follow-up, the main slot is cleared in place but a side quest is removed
            // from the list entirely, then the bar and NPC window are updated together.
            if (MainScript.GetDataBase.GetTask(m_baseTask.m_nBid) == null)
            {
                if (taskType == QUESTTYPE.MAIN)
                {
                    tempTask.Clear();
                }
                else
                {
                    m_GameSocket.taskCon.RemoveSubTask(m_taskId);
                }
                MainScript.GetAnchor.GetComponent<UITask>().UpdateQuestBarAndNpcWindow();
                log.Error("找不到该后续任务");
                return;
            }

            //切换到后续任务
            tempTask.nid = m_baseTask.m_nBid;
            // The follow-up starts as CAN_ACCEPT. ReadTemplate must run before baseTask.m_nGetnpc
            // is read on the next line.
            tempTask.nState = QUESTSTATUS.CAN_ACCEPT;
            tempTask.ReadTemplate();
            AddAndDeleteNPC(QUESTSTATUS.CAN_ACCEPT, tempTask.baseTask.m_nGetnpc, 0);
            MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();

            //新手指引
            int teachId = m_baseTask.m_nTeachid;
            // A guide id of 0 means the finished task has no tutorial attached.
            log.Warn("新手指引  任务id为 ： " + m_taskId + "指引id为 ： " + teachId);
            if (teachId != 0)
            {
                // A configured guide takes over: task pathing is cleared, movement stops, and a
                // guide is added only if none is attached yet. The return skips auto-pathing
                // whether or not a new guide was added.
                if (MainScript.GetDataBase.teach.ContainsKey(teachId))
                {
                    log.Warn("新手指引  任务id为 ： " + m_taskId + "指引id为 ： " + teachId);
                    MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = 0;
                    MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
                    log.Warn("新手指引   任务id为 ： " + m_taskId + "指引id为 ： " + teachId);
                    // The guide is created only when absent, so a guide already running is left
                    // alone; a new guide whose condition fails is closed at once.
                    if (MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>() == null)
                    {
                        UIGameNoviceGuide guide = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
                        if (guide.CheckCondition(teachId))
                        {
                            guide.ExcuteGuide(teachId);
                        }
                        else
                        {
                            guide.CloseView();
                        }
                    }
                    return;
                }
                else
                {
                    // An unknown guide id falls through to the pathing steps below, as if no guide
                    // were set.
                    log.Error("配置表找不到新手指引");
                }
            }

            //没有接任务NPC，直接寻路
            if (tempTask.baseTask.m_nGetnpc == 0)
            {
                // The follow-up has no get-NPC, so the player is sent straight toward its target.
                log.Warn("开始寻路");
                log.Debug("Quest_OperateBt_Evetn 1");
                // Main uses index 1, and a sub task uses its side-quest index (100 and up), found by
                // the follow-up id that the node now holds.
                int questIndex = taskType == QUESTTYPE.MAIN ? 1 : m_GameSocket.taskCon.GetSubTaskIndex(tempTask.nid);
                // GetSubTaskIndex returns -1 when the id is not in the side-quest list; in that
                // case pathing is skipped but the bar is still refreshed.
                if (questIndex != -1)
                {
                    MainScript.GetAnchor.GetComponent<UITask>().Quest_OperateBt_Evetn(questIndex);
                }
                MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
                return;
            }

            // The follow-up has a get-NPC, and that NPC's dialog opens only if the NPC window is
            // already showing.
            GameObject npcWindow = MainScript.GetAnchor.GetComponent<UITask>().m_NpcWindow;
            if (npcWindow != null && npcWindow.activeSelf)
            {
                log.Warn("打开NPC");
                MainScript.GetAnchor.GetComponent<UITask>().ClickMapNpc(tempTask.baseTask.m_nGetnpc);
            }
            return;
        }

        // Slot index is the type minus one. A slot holding a different id means this submit is
        // stale, and nothing is changed.
        TaskManageNode m_taskNode = m_GameSocket.taskCon.taskList[(int)taskType - 1];
        if (m_taskNode.nid != m_taskId)
        {
            log.Error("提交任务处理出错");
            return; 
        }
        tempTask = new TaskManageNode();//模块表只有基础信息，需要创建新的数据
        tempTask.nid = m_taskId;
        tempTask.ReadTemplate();
        // taskCount is copied before Clear, because the counters below decide refreshing from it
        // after the slot is wiped.
        tempTask.taskCount = m_taskNode.taskCount;
        m_taskNode.Clear();//原有任务信息不需要了

        if (taskType == QUESTTYPE.CYCLE)
        {
            // On fast finish the target is hidden by target type: dialog uses m_nParone, collect
            // m_nParthree, kill m_nPartwo. Monsters are always removed in the next step.
            if (m_GameSocket.m_taskMessage.ifFastFinish)//是否快速提交
            {
                if (tempTask.nTarType == QUESTTARGETTYPE.DIALOG)
                {
                    AddAndDeleteNPC(tempTask.nState, tempTask.baseTask.m_nParone, 1);
                }
                else if (tempTask.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
                {
                    AddAndDeleteNPC(tempTask.nState, tempTask.baseTask.m_nParthree, 1);
                }
                else if (tempTask.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
                {
                    AddAndDeleteMonster(tempTask.baseTask.m_nPartwo, 1);
                }
            }

            if (tempTask.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
            {
                // Kill targets are hidden whether or not the task was fast-finished. A second hide
                // of the same cached monster only sets it inactive again.
                AddAndDeleteMonster(tempTask.baseTask.m_nPartwo, 1);
            }

            GameObject TaskWindowObj = MainScript.GetAnchor.GetComponent<UITask>().m_QuestWindow;
            if (TaskWindowObj != null)
            {
                if (TaskWindowObj.activeSelf)
                {
                    // When the cycle window is open and the copied count is at least 19, the cycle
                    // panel data is hidden; at 18 it stays.
                    if (tempTask.taskCount >= 19)
                    {
                        MainScript.GetAnchor.GetComponent<UITask>().HideCycQuestData();
                    }
                }
            }
        }
        else if (taskType == QUESTTYPE.WANTED)
        {
            log.Warn("通缉任务删除怪物");
            // Wanted tasks always remove their monster target m_nPartwo, whatever the target type.
            AddAndDeleteMonster(tempTask.baseTask.m_nPartwo, 1);
        }
        else if (taskType == QUESTTYPE.THUGGERY)
        {
            log.Warn("通缉任务删除怪物");
            // Thuggery tasks remove their m_nPartwo monster in the same way as wanted tasks.
            AddAndDeleteMonster(tempTask.baseTask.m_nPartwo, 1);
        }
        else if ((int)taskType >= (int)QUESTTYPE.CLICKBOX && tempTask.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
        {
            // Types at or above CLICKBOX remove a monster only when their target type is kill.
            AddAndDeleteMonster(tempTask.baseTask.m_nPartwo, 1);
        }

        // Types at or above CLICKBOX refresh the bar only once the count reaches 199, and then
        // also stop auto play. Cycle tasks refresh from 19. Every other type always refreshes. For
        // example, a cycle count of 5 skips the refresh and 19 triggers it.
        bool flagRefresh = true;
        if ((int)taskType >= (int)QUESTTYPE.CLICKBOX)
        {
            if (tempTask.taskCount < 199)
            {
                flagRefresh = false;
            }
            else
            {
                MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhan();
            }
        }
        else if (taskType == QUESTTYPE.CYCLE)
        {
            if (tempTask.taskCount < 19)
            {
                flagRefresh = false;
            }
        }

        if (flagRefresh)
        {
            MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
        }
        else
        {
            log.Warn("不需要刷新面板");
        }
    }



      #region 副本仙路任务

    /// <summary>
    /// 发送 请求直接完成任务
    /// </summary>
    /// <param name="id">直接完成任务ID</param>
    public void FastSumbitTask(int id, QUESTTYPE taskType)
    {
        log.Debug("发送快速提交任务信息");
        // The payload is only the int id, sized by GetByteLenght(1); the type is not written.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1),
            (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_FASTCOMMIT);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    #endregion

    #region 密函任务

    /// <summary>
    /// 发送密函任务答题结果
    /// </summary>
    public void SendThugAnswer(int id, short result)
    {
        log.Debug("发送密函答题信息");
        // Sends the int task id, then the answer as a short.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_THUG_ANSWER);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.WriteShort(result);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    #endregion


    /// <summary>
    /// 加载没有完成的任务对应的目标NPC 与 怪物
    /// </summary>

    public void LoadTaskNpcAndMonster()
    {
        // Runs as a coroutine so that the 1.5 second wait inside does not stall the frame.
        StartCoroutine(LoadTaskNpcAndMonsterWait());
    }

    IEnumerator LoadTaskNpcAndMonsterWait()
    {
        // Every cached task NPC and monster is destroyed first, then 1.5 seconds pass before
        // targets are rebuilt from the current task state.
        DeleteAllTaskNpcAndMonster();
        yield return new WaitForSeconds(1.5f);

        // Only accepted fixed-slot tasks spawn targets. Thuggery is skipped here because its
        // single NPC or boss is handled after the loops, and only when it belongs to this map.
        for (int i = 0; i < m_GameSocket.taskCon.taskList.Length; i++)
        {
            TaskManageNode taskNode = m_GameSocket.taskCon.taskList[i];

            if (taskNode.nState != QUESTSTATUS.ACCEPTED)
            {
                continue;
            }


            if (taskNode.nType == QUESTTYPE.THUGGERY)
            {
                continue;
            }

            // Target mapping: dialog shows the m_nParone NPC, collect shows the m_nParthree NPC,
            // and kill spawns the m_nPartwo monster. Other target types spawn nothing.
            if (taskNode.nTarType == QUESTTARGETTYPE.DIALOG)
            {
                AddAndDeleteNPC(taskNode.nState,taskNode.baseTask.m_nParone, 0);
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
            {
                AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParthree, 0);
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
            {
                AddAndDeleteMonster(taskNode.baseTask.m_nPartwo, 0);
            }
        }


        // Accepted side quests use the same target mapping, with no type filter.
        for (int i = 0; i < m_GameSocket.taskCon.subTaskList.Count; i++)
        {
            TaskManageNode taskNode = m_GameSocket.taskCon.subTaskList[i];

            if (taskNode.nState != QUESTSTATUS.ACCEPTED)
            {
                continue;
            }

            log.Debug("task target type:" + taskNode.nTarType);
            if (taskNode.nTarType == QUESTTARGETTYPE.DIALOG)
            {
                AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParone, 0);
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
            {
                AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParthree, 0);
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
            {
                AddAndDeleteMonster(taskNode.baseTask.m_nPartwo, 0);
            }
        }

        // Get and submit NPCs for the main task are handled apart from targets, because they
        // depend on CAN_ACCEPT or COMPLETED rather than ACCEPTED.
        MainTaskNpcAddAndDelete();

        //密函任务只是创建1个NPC
        TaskManageNode thuggeryTask = m_GameSocket.taskCon.taskList[3];
        // Slot 3 is the thuggery slot. Its NPC is looked up directly by m_nParone and compared
        // with the current scene id before anything is shown.
        if (thuggeryTask.nState == QUESTSTATUS.ACCEPTED)
        {
            //判断该NPC是否在该地图
            BaseNpcTemplate npc = MainScript.GetDataBase.npc[thuggeryTask.baseTask.m_nParone];
            if (npc.m_nScene == (MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode)))
            {
                ThuggeryQuestModelManage(thuggeryTask);
            }
            else
            {
                log.Debug("密函任务BOSS不再该地图");
            }
        }

    }

    /// <summary>
    /// 主线任务的NPC处理
    /// </summary>
    public void MainTaskNpcAddAndDelete()
    {
        // Only slot 0 is checked. ACCEPTED and other states add nothing here.
        TaskManageNode mainTaskNode = m_GameSocket.taskCon.taskList[0];

        if (mainTaskNode.nState == QUESTSTATUS.CAN_ACCEPT)//对话接任务
        {
            //等级不够不处理
            if (mainTaskNode.baseTask.m_nTasklevel > m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel)
            {
                return;
            }
            AddAndDeleteNPC(mainTaskNode.nState, mainTaskNode.baseTask.m_nGetnpc, 0);
        }
        else if (mainTaskNode.nState == QUESTSTATUS.COMPLETED)//对话交任务
        {
            // A completed main task shows its submit NPC, which ShowTaskHeadLogo marks with the
            // COMPLETED sprite.
            AddAndDeleteNPC(mainTaskNode.nState, mainTaskNode.baseTask.m_nSubmitnpc, 0);
        }
    }

    /// <summary>
    /// 根据密函任务类型显示NPC还是BOSS
    /// </summary>
    /// <param name="thuggeryQuestNode"></param>
    private void ThuggeryQuestModelManage(TaskManageNode thuggeryQuestNode)
    {
        // A positive monsterNum spawns each of monsterId[0] to monsterId[monsterNum - 1]. Zero or
        // less shows the m_nParone NPC instead.
        if (thuggeryQuestNode.monsterNum > 0)//试炼类型刷怪
        {
            for (int i = 0; i < thuggeryQuestNode.monsterNum; i++)
            {
                AddAndDeleteMonster(thuggeryQuestNode.monsterId[i], 0);
            }
        }
        else//知情阁类型刷NPC
        {
            AddAndDeleteNPC(thuggeryQuestNode.nState, thuggeryQuestNode.baseTask.m_nParone, 0);
        }
    }

    /// <summary>
    /// 密函任务情景应答后需要处理
    /// </summary>
    public void ThuggeryAnswerLater()
    {
        // After an answer, the thuggery NPC is hidden and every listed monster is spawned, in that
        // order.
        TaskManageNode thuggeryQuestNode = m_GameSocket.taskCon.taskList[3];
        //删除NPC，将BOSS添加到界面中
        AddAndDeleteNPC(thuggeryQuestNode.nState, thuggeryQuestNode.baseTask.m_nParone, 1);
        for (int i = 0; i < thuggeryQuestNode.monsterNum; i++)
        {
            AddAndDeleteMonster(thuggeryQuestNode.monsterId[i], 0);
        }

        //地图上只有1个BOSS,自动点击,打开怪物信息
        if (thuggeryQuestNode.monsterNum == 1)
        {
            // Exactly one monster triggers an automatic click on it, which opens its info. With
            // two or more, nothing is clicked.
            MainScript.GetAnchor.GetComponent<UITask>().ClickMapMonster(thuggeryQuestNode.monsterId[0]);
        }
    }

    #region 日常任务

    /// <summary>
    /// 日常任务信息
    /// </summary>
    private void ProcDailyInfo()
    {
        // Only logs; this command changes no task state.
        log.Debug("TaskDailyInfo： ProcDailyInfo  日常任务信息");
    }

    /// <summary>
    /// 日常任务列表更新
    /// </summary>
    private void ProcDailyUpdate(CmdNode cmdNode)
    {
        // The node is cast with as, so a node of another type arrives at UpdateInfo as null.
        TaskDailyNode cmd = cmdNode as TaskDailyNode;
        m_GameSocket.taskCon.dailyTask.UpdateInfo(cmd);//更新数据
    }

    /// <summary>
    /// 发送 提交日常任务
    /// </summary>
    public void SendSubmitTaskDaily(int nId)
    {
        log.Debug("发送 提交日常任务");
        // The payload is the daily task id as one int.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_DAILY_SUBMIT);
        m_GameSocket.m_SendCache.WriteInt(nId);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 提交日常任务结果
    /// </summary>
    private void ProcDailySubmit(CmdNode cmdNode)
    {
        // bResult 1 removes the task and its UI row, and 0 shows a failure tip. Any other value
        // only reaches the final Clear.
        TaskDailySubmit cmd = cmdNode as TaskDailySubmit;
        if (cmd.bResult == 1)//完成
        {
            // The index is looked up before RemoveDailyTask so the row at that position can be
            // removed from the UI. An index of -1 skips both UI calls.
            int index = m_GameSocket.taskCon.GetDailyTaskIndex(cmd.nId);
            m_GameSocket.taskCon.RemoveDailyTask(cmd.nId);
            log.Debug("ProcDailyUpdate success:" + cmd.nId + " index:" + index);
            if (index != -1)
            {
                MainScript.GetAnchor.GetComponent<UITask>().RemoveDailyTaskItem(index);
                MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
            }
        }
        else if (cmd.bResult == 0)//失败
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("完成任务失败", new Vector3(0, 0, -1));
        }
        // Clear runs for every result, after the fields have been used.
        cmd.Clear();
    }

    #endregion


    /// <summary>
    /// 删除仙路世界任务中的怪物
    /// </summary>
    public void ThuggeryDelete()
    {
            // Removes the front monster of the thuggery list.
            TaskManageNode thuggeryTask = m_GameSocket.taskCon.taskList[3];

            // With nothing left to remove, only the battle source reset at the end runs.
            if (thuggeryTask.monsterNum > 0)
            {
                // Worked example: ids [a, b, c] with count 3 become count 2, monster a is hidden,
                // and a new array [b, c] replaces the old one.
                MainScript.m_GameSocket.taskCon.taskList[3].monsterNum--;
                AddAndDeleteMonster(MainScript.m_GameSocket.taskCon.taskList[3].monsterId[0], 1);

                // When the count reaches 0, the old array is kept as it is; readers rely on
                // monsterNum, not on the array length.
                if (MainScript.m_GameSocket.taskCon.taskList[3].monsterNum > 0)
                {
                    int[] tem = new int[MainScript.m_GameSocket.taskCon.taskList[3].monsterNum];

                    for (int i = 0; i < tem.Length; i++)
                    {
                        //删除第一个怪物id，并平移
                        tem[i] = MainScript.m_GameSocket.taskCon.taskList[3].monsterId[i + 1];
                    }
                    MainScript.m_GameSocket.taskCon.taskList[3].monsterId = tem;


                }
            }

            // Runs whether or not a monster was removed.
            MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.NONE;
    }

    /// <summary>
    /// 接受任务监听，刷、删目标
    /// </summary>
    /// <param name="taskType"></param>
    public void AcceptTargetHandle(QUESTTYPE taskType)
    {
        // Uses the fixed slot for the type, so side quests are not reached through this method.
        TaskManageNode taskNode = m_GameSocket.taskCon.taskList[(int)taskType - 1];
        // A thuggery task shows only its m_nParone NPC and returns, so its monsters are not
        // spawned on accept.
        if (taskNode.nType == QUESTTYPE.THUGGERY)
        {
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParone, 0);
            return;
        }
        if (taskType == QUESTTYPE.MAIN)//删除接主线任务npc
        {
            // Accepting the main task hides the NPC it was taken from before the target is shown.
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nGetnpc, 1);
        }
        if (taskNode.nTarType == QUESTTARGETTYPE.DIALOG)
        {
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParone, 0);
        }
        else if (taskNode.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
        {
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParthree, 0);
        }
        else if (taskNode.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
        {
            AddAndDeleteMonster(taskNode.baseTask.m_nPartwo, 0);
        }
    }

    /// <summary>
    /// 删除任务目标
    /// </summary>
    /// <param name="TaskId">任务ID</param>
    public void DeleteTaskTarget(int TaskId)
    {
        // A throwaway node is built from the id, so the targets of a task that is not held locally
        // can still be found from its template and hidden.
        TaskManageNode taskNode = new TaskManageNode();
        taskNode.nid = TaskId;
        taskNode.ReadTemplate();

        if (taskNode.nTarType == QUESTTARGETTYPE.DIALOG)
        {
            log.Debug("删除对话NPC");
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParone, 1);
        }
        else if (taskNode.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
        {
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParthree, 1);
        }
        else if (taskNode.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
        {
            AddAndDeleteMonster(taskNode.baseTask.m_nPartwo, 1);
        }
    }

    /// <summary>
    /// 完成任务监听，刷、删目标
    /// </summary>
    /// <param name="taskType"></param>
    /// <param name="taskId"></param>
    public void CompleteTargetHandle(QUESTTYPE taskType ,int taskId = 0)
    {
        // The side-quest list is searched first. The default taskId of 0 usually misses there and
        // falls back to the fixed slot for the type.
        TaskManageNode taskNode = m_GameSocket.taskCon.GetSubTask(taskId);
        if (taskNode == null)
        {
            taskNode = m_GameSocket.taskCon.taskList[(int)taskType - 1];
        }

        // The completed target is hidden using the same parameter mapping as spawning.
        if (taskNode.nTarType == QUESTTARGETTYPE.DIALOG)
        {
            log.Debug("删除对话NPC");
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParone, 1);
        }
        else if (taskNode.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
        {
            AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nParthree, 1);
            // A main collect task paths straight back through quest index 1.
            if (taskNode.nType == QUESTTYPE.MAIN)
            {
                //寻路快速提交主线任务
                log.Debug("Quest_OperateBt_Evetn 2");
                MainScript.GetAnchor.GetComponent<UITask>().Quest_OperateBt_Evetn(1);
            }
            if (taskNode.nType == QUESTTYPE.SUB)
            {
                //寻路快速提交副任务
                int subTaskIndex = m_GameSocket.taskCon.GetSubTaskIndex(taskId);//目标子任务列表索引
                // Side quests path through their side-quest list index for this id.
                MainScript.GetAnchor.GetComponent<UITask>().Quest_OperateBt_Evetn(subTaskIndex);
            }
        }
        else if (taskNode.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
        {
            AddAndDeleteMonster(taskNode.baseTask.m_nPartwo, 1);
        }

        // Main and side quests then show a non-zero submit NPC. The quest either plays the first
        // story, when m_nStoryPront1 is 1, or auto-paths to submit.
        if (taskType == QUESTTYPE.MAIN || taskType == QUESTTYPE.SUB)
        {
            if (taskNode.baseTask.m_nSubmitnpc != 0)
            {
                AddAndDeleteNPC(taskNode.nState, taskNode.baseTask.m_nSubmitnpc, 0);
            }
            if (taskNode.baseTask.m_nStoryPront1 == 1)
            {
                // A flagged story missing from the story table ends the method, so neither the
                // story nor pathing runs.
                if (!MainScript.GetDataBase.story.ContainsKey(taskNode.baseTask.m_nStoryNum1))
                {
                    return;
                }
                MainScript.GetAnchor.GetComponent<UITask>().StoryView(taskNode.baseTask.m_nStoryNum1);
            }
            else
            {
                //寻路快速提交任务
                log.Debug("Quest_OperateBt_Evetn 3");
                // Main uses index 1; a side quest uses its list index, and -1 means not found, so
                // pathing is skipped.
                int subTaskIndex = taskType == QUESTTYPE.MAIN ? 1 : m_GameSocket.taskCon.GetSubTaskIndex(taskId);//目标子任务列表索引
                if (subTaskIndex != -1)
                {
                    MainScript.GetAnchor.GetComponent<UITask>().Quest_OperateBt_Evetn(subTaskIndex);
                }
            }
        }
    }

    /// <summary>
    /// 添加或删除Npc
    /// </summary>
    /// <param name="taskState"></param>
    /// <param name="NpcId">NPC模板ID</param>
    /// <param name="type">0：添加；1：删除</param>
    public void AddAndDeleteNPC(QUESTSTATUS taskState, int NpcId, int type)
    {
        // An id of 0 marks "no NPC" in templates and is ignored for both adding and deleting.
        if (NpcId == 0)
        { 
            log.Debug("改NPC的ID为0，不需要处理");
            return;
        }
        // Only 0 means add; any other value deletes.
        if (type == 0)
        {
            AddTaskNpc(taskState, NpcId);
        }
        else
        {
            DeleteTaskNpc(NpcId);
        }
    }

    /// <summary>
    /// 刷怪
    /// </summary>
    /// <param name="monsterId">怪物ID</param>
    /// <param name="type">0：新增；1：删除</param>
    public void AddAndDeleteMonster(int monsterId, int type)
    {
        // Only 0 means add; any other value hides. Unlike the NPC path there is no zero-id check
        // here.
        if (type == 0)
        {
            AddTaskMonster(monsterId);
        }
        else
        {
            DeleteTaskmonster(monsterId);
        }
    }

    /// <summary>
    /// 添加任务目标NPC
    /// </summary>
    public void AddTaskNpc(QUESTSTATUS taskState, int npcId)
    {
        // An id missing from the NPC table is only logged.
        if (!MainScript.GetDataBase.npc.ContainsKey(npcId))
        {
            log.Debug("配置表找不到该NPC");
            return;
        }
        BaseNpcTemplate npc = MainScript.GetDataBase.npc[npcId];

        // NPCs of another scene are skipped. The current scene id comes from SetSceneId with the
        // role info.
        if (npc.m_nScene != (MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode)))
        {
            log.Debug(npc.m_strName + "不在该场景");
            return;
        }

        // NPCs of m_nType 0 are not spawned or cached here; only the head logo is set on the
        // existing scene child named by the id.
        if (npc.m_nType == 0)
        {
            ShowTaskHeadLogo(taskState, npcId);

            log.Debug(npc.m_strName + "不是隐藏NPC");
            return;
        }

        // A cached NPC is reactivated and its idle loop restarted, not loaded again.
        if (m_GameSocket.taskCon.TaskNpcDic.ContainsKey(npcId))
        {
            log.Debug("已经创建该NPC，直接显示");

            Role npcRole = m_GameSocket.taskCon.TaskNpcDic[npcId];
            npcRole.gameObject.SetActive(true);//激活NPC

            ShowTaskHeadLogo(taskState, npcId);
            npcRole.Play("WAIT", WrapMode.Loop);//待机动画
            return;
        }

        // The model is loaded under SceneRoot at the template coordinate and facing, with a
        // uniform scale of 220.
        GameObject resObj = LoadResources.GetResourceObject("Model/" + npc.m_strModel, m_transfrom, npc.m_vCoordinate,
                                                            new Vector3(220, 220, 220),npc.m_vFace);
        if (resObj == null)
        {
            log.Debug("npc is null:" + npc.m_strModel + "npc id" + npc.m_nId);
            return;
        }

        // Wraps the model in a parent that also holds the shadow object. An m_nNpcType of 1
        // selects the layout with name and logo moved.
        resObj = SetRoleShadow(resObj,npc.m_nNpcType == 1 ? true : false);
        resObj.transform.FindChild("Role").localEulerAngles = npc.m_vFace;      //设置朝向
        // The parent is tilted 330 on X, and the shadow is given -330 so the two rotations cancel
        // for the shadow.
        resObj.transform.localEulerAngles = new Vector3(330, 0f, 0f);          //设置角度与大小
        resObj.transform.FindChild("shadow(Clone)").localEulerAngles = new Vector3(-330, 0, 0);

        if (npc.m_nNpcType == 1)
        {
            // For NPC type 1 the shadow sprite is lowered to y -55.
            resObj.transform.FindChild("shadow(Clone)/shadow").localPosition = new Vector3(0, -55, 0);
        }

        // The parent is named by the id, which is how ShowTaskHeadLogo and DeleteTaskNpc find it
        // under SceneRoot.
        resObj.name = npcId.ToString();
        Role roleObj = resObj.AddComponent<Role>();
        roleObj.m_type = RoleType.NPC;
        roleObj.id = npcId;
        roleObj.m_sName = "[ffe600]" + npc.m_strName;
        roleObj.m_Animation = resObj.transform.FindChild("Role").GetComponent<Animation>();
        // NPC type 1 gets no idle animation at creation.
        if (npc.m_nNpcType != 1)
        {
            roleObj.Play("WAIT", WrapMode.Loop);//待机动画
        }
        // The collider size and Role layer are shared with AddTaskMonster.
        BoxCollider coll = (BoxCollider)resObj.AddComponent("BoxCollider");
        coll.center = new Vector3(10, 67, 4);
        coll.size = new Vector3(170, 145, 170);
        resObj.layer = (int)LayerNumber.Role;
        // The logo is set after the parent has been renamed to the id, because ShowTaskHeadLogo
        // looks it up by that name.
        ShowTaskHeadLogo(taskState, npcId);
        // The ContainsKey return above means each NPC id is cached once, so later adds only
        // reactivate it.
        m_GameSocket.taskCon.TaskNpcDic.Add(npcId, roleObj);

    }

    /// <summary>
    /// 显示NPC头顶信息
    /// </summary>
    /// <param name="npcId"></param>
    public void ShowTaskHeadLogo(QUESTSTATUS taskState ,int npcId)
    {
        log.Debug("npcId:" + npcId);
        // A missing child with this id name is logged as an error and nothing changes.
        if (m_transfrom.FindChild("" + npcId) == null)
        {
            log.Error("找不到NPC");
            return;
        }

        GameObject resObj = m_transfrom.FindChild("" + npcId).gameObject;
        log.Debug(resObj.name);
        Transform spTransform = resObj.transform.FindChild("shadow(Clone)/logo");
        // Found logos are always activated. CAN_ACCEPT and COMPLETED choose a sprite, and any
        // other state keeps the sprite it already had.
        if (spTransform != null)
        {
            spTransform.gameObject.SetActive(true);
            if (taskState == QUESTSTATUS.CAN_ACCEPT)//NPC在头顶上加"！"
            {
                spTransform.GetComponent<UISprite>().spriteName = "mask_exm";
            }
            else if (taskState == QUESTSTATUS.COMPLETED)//NPC在头顶上加"?"
            {
                spTransform.GetComponent<UISprite>().spriteName = "yel_que";
            }
        }
    }

    /// <summary>
    /// 删除任务目标NPC
    /// </summary>
    public void DeleteTaskNpc(int npcId)
    {
        log.Debug("deleteNpc:" + npcId);
        // The NPC is read from the table by id without a ContainsKey check, unlike AddTaskNpc.
        BaseNpcTemplate npc = MainScript.GetDataBase.npc[npcId];
        // For NPCs of m_nType 0 only the head logo is hidden; the NPC stays in the scene.
        if (npc.m_nType == 0)//不需要删除NPC
        {
            log.Debug("不需要删除该NPC");
            Transform roleObj = m_transfrom.Find("" + npcId);
            if (roleObj == null)
            {
                log.Error("删除NPC出错");
                return;
            }
            log.Debug(roleObj.name);
            Transform spTransform = roleObj.transform.FindChild("shadow(Clone)/logo");
            if (spTransform != null)
            {
                spTransform.gameObject.active = false;
            }
        }
        else//需要删除NPC
        {
            // Spawned NPCs are only deactivated, so the cached Role can be reused by AddTaskNpc.
            // Ids not in the cache are ignored.
            if (m_GameSocket.taskCon.TaskNpcDic.ContainsKey(npcId))
            {
                //父窗口有引用管理 将npc进行隐藏而不销毁
                m_GameSocket.taskCon.TaskNpcDic[npcId].gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 添加 怪物
    /// </summary>
    /// <param name="monsterId">怪物模板ID</param>
    public void AddTaskMonster(int monsterId)
    {
        log.Debug("添加怪物");
        // Unknown monster ids are logged as errors and skipped.
        if (!MainScript.GetDataBase.monster.ContainsKey(monsterId))
        {
            log.Error("配置表找不到该怪物");
            return;
        }
        BaseMonsterTemplate monster = MainScript.GetDataBase.monster[monsterId];

        // Monsters of another map return without logging.
        if (monster.m_nMapID != (MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode)))
        {
            return;
        }

        // A cached monster is reactivated and set back to its idle loop instead of being loaded
        // again.
        if (m_GameSocket.taskCon.TaskMonster.ContainsKey(monsterId))
        {
            Role monsterRole = m_GameSocket.taskCon.TaskMonster[monsterId];
            monsterRole.gameObject.SetActive(true);//激活怪物
            monsterRole.Play("WAIT", WrapMode.Loop);//待机动画
            log.Debug("该怪物已经创建，直接显示");
            return;
        }


        GameObject resObj = LoadResources.GetResourceObject("Model/" + monster.m_strModel, m_transfrom, monster.m_vCoordinate,
                                                            new Vector3(220, 220, 220), monster.m_vFace);

        if (resObj == null)
        {
            log.Debug("npc is null:" + monster.m_strModel + "npc id" + monster.m_nId);
            return;
        }
        // Monsters always use the shadow layout without the type 1 offsets.
        resObj = SetRoleShadow(resObj);
        resObj.transform.FindChild("Role").localEulerAngles = monster.m_vFace;      //设置朝向
        resObj.transform.localEulerAngles = new Vector3(330, 0f, 0f);          //设置角度与大小
        resObj.transform.FindChild("shadow(Clone)").localEulerAngles = new Vector3(-330, 0, 0);

        Role roleObj = resObj.AddComponent<Role>();
        roleObj.m_type = RoleType.MONSTER;
        roleObj.id = monsterId;
        roleObj.m_sName = monster.m_strName;
        roleObj.m_Animation = resObj.transform.FindChild("Role").GetComponent<Animation>();
        roleObj.Play("WAIT", WrapMode.Loop);//待机动画
        BoxCollider coll = (BoxCollider)resObj.AddComponent("BoxCollider");
        coll.center = new Vector3(10, 67, 4);
        coll.size = new Vector3(170, 145, 170);
        resObj.layer = (int)LayerNumber.Role;
        log.Debug("添加怪物成功");
        roleObj.gameObject.SetActive(true);
        // The drop icon offset is based on the name length minus 8. A 12-character name gives 4
        // and a 6-character name gives -2.
        int length = monster.m_strName.Length - 8;
        MonsterDropLogo(length,resObj, monster);

        // The monster is cached only after it has been fully built, so a model that fails to load
        // is never cached.
        m_GameSocket.taskCon.TaskMonster.Add(monsterId, roleObj);
    }

    /// <summary>
    /// 显示怪物头顶掉落信息
    /// </summary>
    /// <param name="length"></param>
    /// <param name="obj"></param>
    /// <param name="monster"></param>
    public void MonsterDropLogo(float length, GameObject obj ,BaseMonsterTemplate monster )
    {
        // Only monsters with gold above 0 show the gold icon.
        if (monster.m_nGold > 0)
        {
            Transform spGold = obj.transform.FindChild("shadow(Clone)/dropLogo");
            spGold.active = true;
            spGold.GetComponent<UISprite>().spriteName = "icn_gold";
            log.Warn("length" + length);
            // length is a float, so the division keeps fractions. With length 5 the shift is
            // 2.5*28+28 = 98 to the left; with 4 it is 84; with -2 it is 0.
            spGold.localPosition -= new Vector3( (((length/2)*28) + 28), 0, 0);
        }
    }

    /// <summary>
    /// 删除 怪物
    /// </summary>
    /// <param name="monsterId">模板ID</param>
    public void DeleteTaskmonster( int monsterId)
    {
        // Only cached monsters are affected; the object is hidden, not destroyed.
        if (m_GameSocket.taskCon.TaskMonster.ContainsKey(monsterId))
        {
            //父窗口有引用管理 将怪进行隐藏而不销毁
            m_GameSocket.taskCon.TaskMonster[monsterId].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 删除地图上的所有任务npc与 怪物
    /// </summary>
    public void DeleteAllTaskNpcAndMonster()
    {
        // Cached NPCs and monsters are destroyed at once and the dictionaries cleared, so later
        // adds load fresh models. NPCs of m_nType 0 are never in the cache and stay.
        foreach (Role item in m_GameSocket.taskCon.TaskNpcDic.Values)
        {
            DestroyImmediate(item.gameObject);
        }
        m_GameSocket.taskCon.TaskNpcDic.Clear();

        foreach (Role item in m_GameSocket.taskCon.TaskMonster.Values)
        {
            DestroyImmediate(item.gameObject);
        }
        m_GameSocket.taskCon.TaskMonster.Clear();

        MainScript.GetAnchor.GetComponent<UITask>().ClearStoryNpc();

        // Unused assets are unloaded after the destroys, so the released models can be freed.
        LoadResources.UnloadUnusedAssets();
    }

    GameObject SetRoleShadow(GameObject obj)
    {
        // Creates an empty parent that takes the model's old name, local position and rotation,
        // then places it under SceneRoot.
        GameObject father = new GameObject();
        father.name = obj.name;
        father.transform.localPosition = obj.transform.localPosition;
        father.transform.localRotation = obj.transform.localRotation;
        father.transform.parent = m_transfrom.transform;
        // The model is renamed "Role" and moved under the parent; callers look up the "Role" and
        // "shadow(Clone)" children by these names.
        obj.name = "Role";
        obj.transform.parent = father.transform;
        LoadResources.GetResourceObject("Effects/shadow", father.transform);

        return father;
    }

    /// <summary>
    /// Same wrapping as the overload above, but keeps the loaded shadow so that it can be adjusted.
    /// </summary>
    GameObject SetRoleShadow(GameObject obj, bool isPlant)
    {
        GameObject father = new GameObject();
        father.name = obj.name;
        father.transform.localPosition = obj.transform.localPosition;
        father.transform.localRotation = obj.transform.localRotation;
        father.transform.parent = m_transfrom.transform;
        obj.name = "Role";
        obj.transform.parent = father.transform;
        GameObject shadow = LoadResources.GetResourceObject("Effects/shadow", father.transform);
        // For plant NPCs the name label is raised to y 80 and the logo to y 150 inside the shadow
        // object.
        if (isPlant)
        {
            shadow.transform.FindChild("name").localPosition = new Vector3(0f, 80f, 0f);
            shadow.transform.FindChild("logo").localPosition = new Vector3(0f, 150f, 0f);
        }
        return father;
    }

    /// <summary>
    /// 切换场景后检查是否有找任务
    /// </summary>
    public void ChageSceneTaskFind()
    {
        // The loading panel is closed first. Any pending task pathing is then resumed according to
        // m_nTaskFindTarger.
        MainScript.GetAnchor.GetComponent<GameSceneHandle>().CloseLoadingPanel();
        if (MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger != 0)
        {
            // Any non-zero value below 4 resumes pathing for the stored task node.
            if (MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger < 4)
            {

                TaskManageNode tempTask = MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindNode;
                
                QUESTTYPE taskType = tempTask.nType;
                // For non-side quests the quest type value itself is the index. Side quests need
                // their list index, and a missing one aborts the method before the scene name is
                // shown.
                int taskIndex = (int)taskType;
                if (taskType == QUESTTYPE.SUB)
                {
                    int subTaskIndex = m_GameSocket.taskCon.GetSubTaskIndex(tempTask.nid);//目标子任务列表索引
                    if (subTaskIndex == -1)
                    {
                        log.Error("subTaskIndex error!");
                        return;
                    }
                    taskIndex = subTaskIndex;
                }
                log.Debug("Quest_OperateBt_Evetn 4");
                MainScript.GetAnchor.GetComponent<UITask>().Quest_OperateBt_Evetn(taskIndex);
            }
            else if (MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger == 5)
            {
                // A value of 5 resumes walking to the stored NPC id.
                MainScript.GetAnchor.GetComponent<UITask>().FindNpc(MainScript.GetAnchor.GetComponent<UITask>().m_nTaskObjectId);
            }
            else
            {
                // Values 4, 6 and above resume pathing to a stored map and position.
                int nMapIdTemp = MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindMapId;
                Vector3 vPoint = MainScript.GetAnchor.GetComponent<UITask>().m_nTaskPosition;
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(nMapIdTemp, vPoint, false, 0, 0, 0);

                int nMapIdCur = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode);
                if (nMapIdTemp == nMapIdCur)
                {
                    // If the role is already on the target map, the pathing value is reset to 0
                    // unless it is 6, and the click marker is cleared.
                    MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger = MainScript.GetAnchor.GetComponent<UITask>().m_nTaskFindTarger == 6 ? 6 : 0;
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickType = GameRoleInfoHandle.ClickType.NONE;
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().HideClickEffect();
                }
            }
        }
        // The scene name is shown on every scene change except the first load.
        if (!MainScript.GetAnchor.GetComponent<GameSceneHandle>().isFirstLoading)
        {
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowSceneName();
        }
    }

    #region 通缉任务

    /// <summary>
    /// 发送通缉任务界面数据请求
    /// </summary>
    public void SendWantedInfo()
    {
        log.Debug("发送打开通辑界面");
        // The request has no payload; the reply arrives as TASK_WANTED_INFO and is handled by
        // ShowWantedData.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_WANTED_INFO);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 发送通缉任务面板刷新请求
    /// </summary>
    public void SendWantedRefresh()
    {
        // Set before the request is sent, so the wanted UI holds still until the refresh reply
        // arrives.
        MainScript.GetAnchor.GetComponent<UITask>().freezeWantedMove = true;
        //刷新成功不需要再询问
        if (UIGamePromptHandle.m_ChooseTipWindow_checked)
        {
            // A ticked prompt checkbox turns off the collect-refresh tip from then on.
            MainScript.GetAnchor.GetComponent<UITask>().showRefreshCollectTip = false;
        }
        // The checkbox flag is reset on every call, whether or not it was ticked.
        UIGamePromptHandle.m_ChooseTipWindow_checked = false;

        log.Debug("刷新通辑面板请求");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_WANTED_REFRESH);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();

    }

    /// <summary>
    /// 发送通缉任务的放弃任务请求
    /// </summary>
    public void SendWantedfail(int id)
    {
        log.Error("放弃通辑任务请求");
        // The payload is the task id as one int.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), (int)ModuleID.TASK, (int)SelftaskModuleCommand.TASK_WANTED_FAIL);
        m_GameSocket.m_SendCache.WriteInt(id);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    #endregion


    /// <summary>
    /// 任务信息处理
    /// </summary>
    public void TaskInfoHandle()
    {
        // Forwards to TaskInfoResponse.
        TaskInfoResponse();
    }

    /// <summary>
    /// 任务接受处理
    /// </summary>
    public void TaskAcceptHandle(CmdNode cmdNode)
    {
        // The accepted type picks the fixed slot. Its template is read before the bar and target
        // spawning use it.
        AcceptTaskNode m_node = cmdNode as AcceptTaskNode;
        log.Warn("接受任务:" + m_node.nid);

        QUESTTYPE taskType = m_node.nType;
        m_GameSocket.taskCon.taskList[(int)taskType - 1].ReadTemplate();
        MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
        // The target handler is reached through the anchor's TaskHandle component.
        MainScript.GetAnchor.GetComponent<TaskHandle>().AcceptTargetHandle(taskType);

        //跳转下个任务
        if (taskType == QUESTTYPE.MAIN)//如果是NPC对话，自动关闭NPC窗口
        {
            if (MainScript.GetAnchor.GetComponent<UITask>().m_NpcWindow != null)
            {
                // The NPC window is closed only when it exists; main pathing then starts through
                // quest index 1.
                MainScript.GetAnchor.GetComponent<UITask>().Npc_CloseBt_Event(0);
            }
            //寻路快速接受主线任务
            log.Debug("Quest_OperateBt_Evetn 5");
            MainScript.GetAnchor.GetComponent<UITask>().Quest_OperateBt_Evetn(1);
        }
        else if (taskType == QUESTTYPE.WANTED)
        {
            // Closes the wanted window before the countdown is copied from slot 2 and pathing
            // starts through index 3.
            MainScript.GetAnchor.GetComponent<UITask>().Wanted_CloseBt_Event(0);

            log.Debug("++++剩余时间：" + MainScript.m_GameSocket.taskCon.taskList[2].surTime);

            MainScript.GetAnchor.GetComponent<UITask>().surWantedTime = MainScript.m_GameSocket.taskCon.taskList[2].surTime;

            //寻路通缉任务
            log.Debug("Quest_OperateBt_Evetn 6");
            MainScript.GetAnchor.GetComponent<UITask>().Quest_OperateBt_Evetn(3);
        }
        else if (taskType == QUESTTYPE.THUGGERY)//激活密函任务面板
        {
            // Thuggery opens its start panel instead of pathing.
            MainScript.GetAnchor.GetComponent<UITask>().OpenThuggeryStartPanel();
        }
        else if (taskType == QUESTTYPE.CYCLE)//重新显示循环任务面板
        {
            GameObject TaskWindowObj = MainScript.GetAnchor.GetComponent<UITask>().m_QuestWindow;
            if (TaskWindowObj != null)
            {
                // The cycle data is shown again only while the quest window is active.
                if (TaskWindowObj.active)
                {
                    MainScript.GetAnchor.GetComponent<UITask>().ShowAccpetCycQuestData();
                }
            }

            // A count of 0 in the cycle slot opens the task window on page 1.
            int liveness = MainScript.m_GameSocket.taskCon.taskList[(int)QUESTTYPE.CYCLE - 1].taskCount;
            if (liveness == 0)
            {
                MainScript.GetAnchor.GetComponent<UITask>().Open_TaskWindow(1);
            }
        }else if(taskType == QUESTTYPE.YIZHANG)
        {
        }
    }

    /// <summary>
    /// 接收并处理任务完成答复
    /// </summary>
    /// <param name="cmdNode"></param>
    public void TaskCompleteHandle(CmdNode cmdNode)
    {
        // The side-quest list is checked first, and the fixed slot for the type is used on a miss.
        TaskCompleteNode m_node = cmdNode as TaskCompleteNode;
        
        QUESTTYPE questType = m_node.type;
        int taskId = m_node.id;

        TaskManageNode m_NodeTemp = m_GameSocket.taskCon.GetSubTask(taskId);
        if (m_NodeTemp == null)
        {
            m_NodeTemp = m_GameSocket.taskCon.taskList[(int)questType - 1];
        }

        // If the local node holds another id, the targets of the server's id are hidden and the
        // local task is left as it is.
        if (m_NodeTemp != null && m_NodeTemp.nid != taskId)
        {
            //删除错误的任务目标

            DeleteTaskTarget(taskId);


            log.Error("完成任务出错：" + taskId + "身上任务：" + m_NodeTemp.nid);
            return;
        }
        MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
        MainScript.GetAnchor.GetComponent<TaskHandle>().CompleteTargetHandle(questType ,taskId);
    }

    /// <summary>
    /// 接收任务提交
    /// </summary>
    /// <param name="cmdNode"></param>
    public void TaskSumbitHandle(CmdNode cmdNode)
    {
        // Side quests are looked up by id in their list; every other type uses its fixed slot.
        SubmitTaskNode m_node = cmdNode as SubmitTaskNode;
        QUESTTYPE taskType = m_node.type;
        int TaskId = m_node.id;
        TaskManageNode m_NodeTemp = null;
        if (taskType != QUESTTYPE.SUB)
        {
            m_NodeTemp = m_GameSocket.taskCon.taskList[(int)taskType - 1];
        }
        else
        {
            m_NodeTemp = m_GameSocket.taskCon.GetSubTask(TaskId);
        }
        if (m_NodeTemp == null)
        {
            log.Error("TaskSumbitHandle error: task cannot find!");
            return;
        }
        // An id mismatch hides the targets of the server's id and returns without submitting.
        if (m_NodeTemp.nid != TaskId)
        {
            //删除错误的任务目标

            DeleteTaskTarget(TaskId);

            log.Error("提交任务出错" + TaskId + "身上任务:" + m_NodeTemp.nid);

            return;
        }

        // taskButtonHandle is set only after a matching submit has been processed.
        MainScript.GetAnchor.GetComponent<TaskHandle>().TaskSumbitResponse(taskType , m_node.id);
        MainScript.GetAnchor.GetComponent<UITask>().taskButtonHandle = true;

    }

    /// <summary>
    /// 接收任务模块消息
    /// </summary>
    public void ReceiveData(CmdNode cmdNode)
    {
        // Dispatches on sub-command. Ids with no case fall to default and are ignored.
        switch (cmdNode.subCmd)
        {
            case (int)SelftaskModuleCommand.TASK_INFO:
                //一次性加载所有任务信息
                TaskInfoHandle();
                break;

            case (int)SelftaskModuleCommand.TASK_ACCEPT:
                TaskAcceptHandle(cmdNode);
                break;

            case (int)SelftaskModuleCommand.TASK_COMPLETE_DIALOG:
            case (int)SelftaskModuleCommand.TASK_COMPLETE_MOVE:
            case (int)SelftaskModuleCommand.TASK_COMPLETE_COLLECT:
                // All three completion commands share one handler; the type carried in the node
                // tells them apart.
                TaskCompleteHandle(cmdNode);
                break;

            case (int)SelftaskModuleCommand.TASK_COMMIT:
                //接受任务提交
                TaskSumbitHandle(cmdNode);
                break;

            //通缉任务
            //界面消息
            case (int)SelftaskModuleCommand.TASK_WANTED_INFO:
                // Both wanted info and refresh redraw the wanted data; refresh also shows the
                // result bar.
                MainScript.GetAnchor.GetComponent<UITask>().ShowWantedData();
                break;
            case (int)SelftaskModuleCommand.TASK_WANTED_REFRESH:
                MainScript.GetAnchor.GetComponent<UITask>().ShowWantedData();
                MainScript.GetAnchor.GetComponent<UITask>().ShowWantedBarResultStart();//刷新状态下显示通辑面板
                break;
            case (int)SelftaskModuleCommand.TASK_WANTED_FAIL:
                 // The monster id is read from slot 2 before the slot is cleared a few steps
                 // below.
                 int monsterId = MainScript.m_GameSocket.taskCon.taskList[2].baseTask.m_nPartwo;
                AddAndDeleteMonster(monsterId, 1);
                int index = MainScript.GetAnchor.GetComponent<UITask>().wantedFailIndex;
                // The wanted entry at the UI's stored failure index gets state 3 before the slot
                // is cleared.
                MainScript.m_GameSocket.taskCon.wantedInfo[index].state = 3;
                MainScript.m_GameSocket.taskCon.taskList[2].Clear();//原有任务信息不需要了
                GameObject WantedWindow = MainScript.GetAnchor.GetComponent<UITask>().m_WantedWindow;
                if (WantedWindow != null)
                {
                    // The wanted window is redrawn only if it exists and is active.
                    if (WantedWindow.active)
                    {
                        MainScript.GetAnchor.GetComponent<UITask>().ShowWantedData();
                    }
                }
                MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().StopMove();
                MainScript.GetAnchor.GetComponent<UITask>().ShowMainPanelQuestBar();
                log.Debug("放弃通缉任务信息请求===Execute");
                break;

            case (int)SelftaskModuleCommand.TASK_THUG_ANSWER:
                // The answer reply hides the thuggery NPC and spawns its monsters.
                ThuggeryAnswerLater();
                break;

            //日常任务协议
            case (int)SelftaskModuleCommand.TASK_DAILY_INFO:
                // Daily info, update and submit are routed to their handlers with the node where
                // needed.
                ProcDailyInfo();
                break;
            case (int)SelftaskModuleCommand.TASK_DAILY_UPDATE:
                ProcDailyUpdate(cmdNode);
                break;
            case (int)SelftaskModuleCommand.TASK_DAILY_SUBMIT:
                ProcDailySubmit(cmdNode);
                break;

            default:
                break;
        }
    }
}
