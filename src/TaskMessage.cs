/*
 * Routes incoming task sub-commands to handlers. Each handler decodes the payload from
 * m_GameSocket.m_RecvCache, updates the shared TaskContainer where needed, and passes a CmdNode to
 * ReceiveTest.LockDataMethod. m_GameSocket must be assigned before OnMessage runs, since every
 * handler reads through it. Handlers that only change container state send a bare CmdNode(30, sub)
 * as the signal; the others send the decoded node itself.
 */
using Assets.Script.Lib.Log;
using UnityEngine;


public class TaskMessage
{
	/// <summary>
	/// Set together with battleType when a completion arrives during battle, in place of the usual
	/// notification.
	/// </summary>
	public bool battleComplete;

	public QUESTTYPE battleType;

	public TaskInfoNode m_taskInfoNode;

	public GameSocket m_GameSocket;

	public bool ifFastFinish;

	public TaskMessage()
	{
		this.m_taskInfoNode = new TaskInfoNode();
	}

	public void OnMessage(int nSub)
	{
		Debug.Log("TaskMessage:" + nSub);
		// Sub-commands without a case, such as 1, 2 or 5, are ignored.
		switch (nSub)
		{
		case 0:
			this.TaskInfo_Event();
			break;
		case 3:
			this.TaskAccept_Event();
			break;
		case 4:
			this.TaskSunmit_Event();
			break;
		case 6:
			this.TaskComplete_Event();
			break;
		case 12:
			this.WantedInfo_Event();
			break;
		case 13:
			this.WantedRefresh_Event();
			break;
		case 14:
			this.Wantedfail_Event();
			break;
		case 15:
			this.ThuggerAnswer_Event();
			break;
		case 16:
			this.DailyInfo_Event();
			break;
		case 17:
			this.DailyUpdate_Event();
			break;
		case 18:
			this.DailySubmit_Event();
			break;
		case 19:
			this.SecretPartnerTaskInfo_Event();
			break;
		case 20:
			this.SecretPartnerTaskComplete_Event();
			break;
		case 21:
			this.SecretPartnerTaskReward_Event();
			break;
		}
	}

	private void TaskInfo_Event()
	{
		Debug.Log("任务信息30000");
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		this.m_GameSocket.taskCon.LoadTask(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(new CmdNode(30, 0));
	}

	private void TaskAccept_Event()
	{
		Debug.Log("TaskAccept_Event  ++++++收到接受任务+++++++++");
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		AcceptTaskNode acceptTaskNode = new AcceptTaskNode();
		acceptTaskNode.Read(this.m_GameSocket.m_RecvCache);
		Debug.Log("任务接取响应: " + acceptTaskNode.sResult);
		// A nonzero result returns before any slot changes and without notifying, so a failure
		// shows only in the log.
		if (acceptTaskNode.sResult != 0)
		{
			Debug.LogError("任务接取失败+" + acceptTaskNode.sResult);
			return;
		}
		// The slot is type minus one. Set copies the accept fields, and the state is then forced
		// to ACCEPTED whatever the server sent.
		this.m_GameSocket.taskCon.taskList[(int)acceptTaskNode.nType - 1].Set(acceptTaskNode);
		if (acceptTaskNode.nType == QUESTTYPE.THUGGERY)
		{
			// Slot 3 is the same slot that ThuggerAnswer_Event fills with the monster list.
			this.m_GameSocket.taskCon.taskList[3].surTime = acceptTaskNode.surTime;
		}
		this.m_GameSocket.taskCon.taskList[(int)acceptTaskNode.nType - 1].nState = QUESTSTATUS.ACCEPTED;
		ReceiveTest.LockDataMethod(acceptTaskNode);
	}

	private void TaskComplete_Event()
	{
		Debug.Log("TaskComplete_Event 完成任务");
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		TaskCompleteNode taskCompleteNode = new TaskCompleteNode();
		taskCompleteNode.Read(this.m_GameSocket.m_RecvCache);
		// A sub quest with this id takes precedence; otherwise the main slot for the reply's type
		// is used.
		TaskManageNode taskManageNode = this.m_GameSocket.taskCon.GetSubTask(taskCompleteNode.id);
		if (taskManageNode == null)
		{
			taskManageNode = this.m_GameSocket.taskCon.taskList[(int)taskCompleteNode.type - 1];
		}
		Debug.Log(string.Concat(new object[]
		{
			"id:",
			taskCompleteNode.id,
			"type:",
			taskCompleteNode.type,
			"taskState:",
			taskCompleteNode.taskState
		}));
		// In battle, the server's state is stored as sent and no notification is made. Outside
		// battle, the state becomes COMPLETED regardless of the reply's taskState.
		if (BattleHandle.m_bBattleState)
		{
			Debug.Log("######战斗状态完成任务#####");
			this.battleComplete = true;
			this.battleType = taskCompleteNode.type;
			taskManageNode.nState = taskCompleteNode.taskState;
			return;
		}
		taskManageNode.nState = QUESTSTATUS.COMPLETED;
		ReceiveTest.LockDataMethod(taskCompleteNode);
	}

	private void TaskSunmit_Event()
	{
		Debug.Log("++++++++++++提交任务++++++++");
		Debug.Log("TaskSunmit_Event  提交任务");
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		SubmitTaskNode submitTaskNode = new SubmitTaskNode();
		submitTaskNode.Read(this.m_GameSocket.m_RecvCache);
		Debug.Log("result" + submitTaskNode.bResult);
		// Only a zero result is forwarded; errors are logged and dropped.
		if (submitTaskNode.bResult != 0)
		{
			Debug.LogError("完成任务错误" + submitTaskNode.bResult);
		}
		else
		{
			Debug.Log(string.Concat(new object[]
			{
				" result",
				submitTaskNode,
				"id",
				submitTaskNode.id,
				"type",
				submitTaskNode.type
			}));
			ReceiveTest.LockDataMethod(submitTaskNode);
		}
	}

	private void WantedInfo_Event()
	{
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		this.m_GameSocket.taskCon.LoadWentedInfo(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(new CmdNode(30, 12));
	}

	private void WantedRefresh_Event()
	{
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		this.m_GameSocket.taskCon.LoadWentedInfo(this.m_GameSocket.m_RecvCache);
		// The data is stored either way, but a refresh notifies only when the first wanted entry
		// has a nonzero id.
		if (this.m_GameSocket.taskCon.wantedInfo[0].id != 0)
		{
			ReceiveTest.LockDataMethod(new CmdNode(30, 13));
		}
	}

	private void Wantedfail_Event()
	{
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		// The reply is a single result byte. The signal is sent even when that byte is nonzero.
		byte b = this.m_GameSocket.m_RecvCache.ReadByte();
		if (b != 0)
		{
			Debug.LogError("放弃任务出错");
		}
		Debug.Log("result" + b);
		ReceiveTest.LockDataMethod(new CmdNode(30, 14));
	}

	private void ThuggerAnswer_Event()
	{
		if (this.m_GameSocket == null)
		{
			Debug.LogError("m_GameSocket is null");
		}
		// Reads a short count and that many int ids, then replaces slot 3's monster count and
		// array with them.
		short num = this.m_GameSocket.m_RecvCache.ReadShort();
		Debug.Log("monsterNum:" + num);
		int[] array = new int[(int)num];
		for (int i = 0; i < (int)num; i++)
		{
			array[i] = this.m_GameSocket.m_RecvCache.ReadInt();
			Debug.Log(string.Concat(new object[]
			{
				"monster",
				i,
				":",
				array[i]
			}));
		}
		this.m_GameSocket.taskCon.taskList[3].monsterNum = num;
		this.m_GameSocket.taskCon.taskList[3].monsterId = array;
		// Raises both the ThuggerAnswer message state and the data signal.
		ReceiveTest.LockMsgMethod(ReceiveState.ThuggerAnswer);
		ReceiveTest.LockDataMethod(new CmdNode(30, 15));
	}

	private void DailyInfo_Event()
	{
		Debug.Log("日常任务信息30016");
		this.m_GameSocket.taskCon.dailyTask.Read(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(new CmdNode(30, 16));
	}

	private void DailyUpdate_Event()
	{
		Debug.Log("DailyUpdate_Event");
		TaskDailyNode taskDailyNode = new TaskDailyNode();
		// The update is only decoded and forwarded; it is not merged into dailyTask here.
		taskDailyNode.Read(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(taskDailyNode);
	}

	private void DailySubmit_Event()
	{
		Debug.Log("DailySubmit_Event");
		TaskDailySubmit taskDailySubmit = new TaskDailySubmit();
		taskDailySubmit.Read(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(taskDailySubmit);
	}

	private void SecretPartnerTaskInfo_Event()
	{
		Debug.Log("SecretPartnerTaskInfo_Event");
		SecretPartnerTaskInfo secretPartnerTaskInfo = new SecretPartnerTaskInfo();
		secretPartnerTaskInfo.Read(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(secretPartnerTaskInfo);
	}

	private void SecretPartnerTaskComplete_Event()
	{
		Debug.Log("SecretPartnerTaskComplete_Event");
		SecretPartnerTaskComplete secretPartnerTaskComplete = new SecretPartnerTaskComplete();
		secretPartnerTaskComplete.Read(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(secretPartnerTaskComplete);
	}

	private void SecretPartnerTaskReward_Event()
	{
		Debug.Log("SecretPartnerTaskReward_Event");
		SecretPartnerTaskReward secretPartnerTaskReward = new SecretPartnerTaskReward();
		secretPartnerTaskReward.Read(this.m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(secretPartnerTaskReward);
	}
}
