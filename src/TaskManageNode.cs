/*
 * Keeps the client's view of quests. TaskManageNode holds one quest's server state plus its
 * looked-up template and rewards. TaskContainer owns seven fixed main-quest slots, a list of sub
 * quests, four wanted entries and the daily list. LoadTask refills the slots by copying each
 * record into the existing slot object, so outside references to a slot stay valid across reloads.
 * Removal differs by list: sub quests are taken out, while daily ones are only marked with an nId
 * of -1.
 */
using Assets.Script.Lib.Log;
using System;
using System.Collections.Generic;
using UnityEngine;


public class TaskReward
{
	public int m_nExperrew;

	public int m_nGoldrew;

	public int m_nSilverrew;

	public int m_nCulturerew;

	public int m_nExperiencerew;

	public int m_nTokenrew;

	public int m_nXueYu;

	public int m_practice;

	public TaskReward()
	{
	}

	/// <summary>
	/// Takes a value snapshot of the template's reward figures, with the template's m_nPractice
	/// stored in m_practice.
	/// </summary>
	public void read(BaseTaskTemplate baseTask)
	{
		this.m_nExperrew = baseTask.m_nExperrew;
		this.m_nGoldrew = baseTask.m_nGoldrew;
		this.m_nSilverrew = baseTask.m_nSilverrew;
		this.m_nCulturerew = baseTask.m_nCulturerew;
		this.m_nExperiencerew = baseTask.m_nExperiencerew;
		this.m_nTokenrew = baseTask.m_nTokenrew;
		this.m_practice = baseTask.m_nPractice;
	}
}

public class TaskManageNode : IComparer<TaskManageNode>
{
	public int nid;

	public QUESTTYPE nType;

	public QUESTSTATUS nState;

	public byte taskCount;

	public byte taskColor;

	public int surTime;

	public int anhaoNpc;

	public short monsterNum;

	public int[] monsterId;

	public QUESTTARGETTYPE nTarType;

	public BaseTaskTemplate baseTask;

	public TaskReward taskReward;

	public TaskManageNode()
	{
		// Clear runs before the reward and template objects exist. It touches only nid, state and
		// target type, so it does not need them.
		this.Clear();
		this.taskReward = new TaskReward();
		this.baseTask = new BaseTaskTemplate();
	}

	/// <summary>
	/// Full record layout: int id, short type, short state, byte count, byte color, int time, int
	/// NPC, short monster count, then that many int monster ids.
	/// </summary>
	public void Read(Cache cache)
	{
		this.nid = cache.ReadInt();
		this.nType = (QUESTTYPE)cache.ReadShort();
		this.nState = (QUESTSTATUS)cache.ReadShort();
		this.taskCount = cache.ReadByte();
		this.taskColor = cache.ReadByte();
		this.surTime = cache.ReadInt();
		this.anhaoNpc = cache.ReadInt();
		this.monsterNum = cache.ReadShort();
		Debug.Log(string.Concat(new object[]
		{
			"task id:",
			this.nid,
			"type:",
			this.nType,
			"state:",
			this.nState
		}));
		// A new array sized to monsterNum is allocated on each read. A count of 0 gives an empty
		// array.
		this.monsterId = new int[(int)this.monsterNum];
		for (int i = 0; i < (int)this.monsterNum; i++)
		{
			this.monsterId[i] = cache.ReadInt();
		}
	}

	/// <summary>
	/// Reads the same leading fields as Read but no monster list. monsterNum is forced to 0 and
	/// monsterId keeps its previous value.
	/// </summary>
	public void AcceptRead(Cache cache)
	{
		this.nid = cache.ReadInt();
		this.nType = (QUESTTYPE)cache.ReadShort();
		this.nState = (QUESTSTATUS)cache.ReadShort();
		this.taskCount = cache.ReadByte();
		this.taskColor = cache.ReadByte();
		this.surTime = cache.ReadInt();
		this.anhaoNpc = cache.ReadInt();
		Debug.Log(string.Concat(new object[]
		{
			"id:",
			this.nid,
			"type:",
			this.nType,
			"state:",
			this.nState,
			"taskCount:",
			this.taskCount,
			"taskColor:",
			this.taskColor,
			"surTime:",
			this.surTime,
			"anhaoNpc:",
			this.anhaoNpc
		}));
		this.monsterNum = 0;
	}

	public void ReadTemplate()
	{
		// Ids of 0 or below are skipped. If the lookup fails, baseTask keeps whatever GetTask
		// returned and an error is logged, except for the int.MaxValue id that LoadTask places in
		// an empty first slot.
		if (this.nid <= 0)
		{
			return;
		}
		this.baseTask = MainScript.GetDataBase.GetTask(this.nid);
		if (this.baseTask == null)
		{
			if (this.nid != 2147483647)
			{
				Debug.LogError("找不到该配置表ID：" + this.nid);
			}
			return;
		}
		// The target type is derived first, then the rewards are copied; both happen only after a
		// successful lookup.
		this.CheckQuestTargeType();
		this.taskReward.read(this.baseTask);
	}

	public void ReadRew()
	{
		if (this.nType == QUESTTYPE.WANTED)
		{
		}
	}

	/// <summary>
	/// Copies the accept reply into this node. monsterId is left alone because the reply carries no
	/// monster list.
	/// </summary>
	public void Set(AcceptTaskNode Node)
	{
		this.nid = Node.nid;
		this.nType = Node.nType;
		this.nState = Node.nState;
		this.taskCount = Node.taskCount;
		this.taskColor = Node.taskColor;
		this.surTime = Node.surTime;
		this.anhaoNpc = Node.anhaoNpc;
		this.monsterNum = Node.monsterNum;
	}

	public void Set(TaskManageNode Node)
	{
		this.nid = Node.nid;
		this.nType = Node.nType;
		this.nState = Node.nState;
		this.taskCount = Node.taskCount;
		this.taskColor = Node.taskColor;
		this.surTime = Node.surTime;
		this.anhaoNpc = Node.anhaoNpc;
		this.monsterNum = Node.monsterNum;
		// Assigns the array reference, so both nodes share one monsterId array afterward.
		this.monsterId = Node.monsterId;
	}

	public void CheckQuestTargeType()
	{
		// The first nonzero parameter wins, in this order: Parone gives DIALOG, Partwo gives
		// KILL_MONSTER, Parthree gives COLLECT_ITEM, and all three zero gives MOVE. For example,
		// Parone 0 and Partwo 5 gives KILL_MONSTER.
		if (this.baseTask.m_nParone != 0)
		{
			this.nTarType = QUESTTARGETTYPE.DIALOG;
		}
		else if (this.baseTask.m_nPartwo != 0)
		{
			this.nTarType = QUESTTARGETTYPE.KILL_MONSTER;
		}
		else if (this.baseTask.m_nParthree != 0)
		{
			this.nTarType = QUESTTARGETTYPE.COLLECT_ITEM;
		}
		else
		{
			this.nTarType = QUESTTARGETTYPE.MOVE;
		}
	}

	public void Clear()
	{
		// Resets only id, state and target type. Type, counts, timers, monster data and template
		// keep their last values.
		this.nid = 0;
		this.nState = QUESTSTATUS.NONE;
		this.nTarType = QUESTTARGETTYPE.NONE;
	}

	public int Compare(TaskManageNode t1, TaskManageNode t2)
	{
		// Sorts by nid ascending; LoadTask uses this to order the sub-quest list.
		return t1.nid.CompareTo(t2.nid);
	}

	public bool IsNpcInTask(int npcId)
	{
		// An NPC matches in three cases: it gives the quest while the quest can be accepted; it is
		// the Parone dialog target while the quest is accepted with target type DIALOG; or it
		// takes the hand-in once the quest is completed. baseTask is read in each case.
		return (this.nState == QUESTSTATUS.CAN_ACCEPT && this.baseTask.m_nGetnpc == npcId) || (this.nState == QUESTSTATUS.ACCEPTED && this.nTarType == QUESTTARGETTYPE.DIALOG && this.baseTask.m_nParone == npcId) || (this.nState == QUESTSTATUS.COMPLETED && npcId == this.baseTask.m_nSubmitnpc);
	}
}

public class TaskContainer
{
	/// <summary>
	/// Seven main slots, indexed by quest type minus one.
	/// </summary>
	public TaskManageNode[] taskList;

	public List<TaskManageNode> subTaskList;

	/// <summary>
	/// This is an array of structs, so the four entries exist zeroed from the start and
	/// LoadWentedInfo writes them in place.
	/// </summary>
	public TaskContainer.WentedInfo[] wantedInfo = new TaskContainer.WentedInfo[4];

	public TaskDailyInfo dailyTask;

	public int nWantedSurResTime;

	public short nWantedResCount;

	public byte nWantedCount;

	public int nWantedSurTime;

	public Dictionary<int, Role> TaskNpcDic = new Dictionary<int, Role>();

	public Dictionary<int, Role> TaskMonster = new Dictionary<int, Role>();

	public Dictionary<int, Role> ActivityNpcDic = new Dictionary<int, Role>();

	public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(TaskContainer));

	public TaskContainer()
	{
		this.taskList = new TaskManageNode[7];
		for (int i = 0; i < 7; i++)
		{
			this.taskList[i] = new TaskManageNode();
		}
		this.subTaskList = new List<TaskManageNode>();
		this.dailyTask = new TaskDailyInfo();
	}

	public void LoadTask(Cache cache)
	{
		this.Clear();
		int num = (int)cache.ReadShort();
		Debug.Log("task count" + num);
		for (int i = 0; i < num; i++)
		{
			TaskManageNode taskManageNode = new TaskManageNode();
			taskManageNode.Read(cache);
			// Sub quests go to the list. Type 0 is logged and dropped. Any other type is copied
			// into slot type minus one, so type 1 lands in slot 0.
			if (taskManageNode.nType == QUESTTYPE.SUB)
			{
				this.subTaskList.Add(taskManageNode);
			}
			else if (taskManageNode.nType == (QUESTTYPE)0)
			{
				TaskContainer.log.Error("接收到空任务类型", new object[0]);
			}
			else
			{
				this.taskList[(int)taskManageNode.nType - 1].Set(taskManageNode);
			}
		}
		// If no record filled slot 0, its id becomes int.MaxValue with state NONE. ReadTemplate
		// recognises that id and does not log an error when no template exists for it.
		if (this.taskList[0].nid == 0)
		{
			this.taskList[0].nid = 2147483647;
			this.taskList[0].nState = QUESTSTATUS.NONE;
		}
		if (this.subTaskList.Count > 1)
		{
			this.subTaskList.Sort(new TaskManageNode());
		}
	}

	public void LoadWentedInfo(Cache cache)
	{
		// The wire groups fields by kind: four ids, then four colors, then four states. These are
		// followed by the remaining time, refresh time, refresh count and count.
		for (int i = 0; i < 4; i++)
		{
			this.wantedInfo[i].id = cache.ReadInt();
		}
		for (int j = 0; j < 4; j++)
		{
			this.wantedInfo[j].color = (cache.ReadByte());
		}
		for (int k = 0; k < 4; k++)
		{
			this.wantedInfo[k].state = cache.ReadByte();
		}
		for (int l = 0; l < 4; l++)
		{
			Debug.Log(string.Concat(new object[]
			{
				"======",
				l,
				"id:",
				this.wantedInfo[l].id,
				"color:",
				this.wantedInfo[l].color,
				"state:",
				this.wantedInfo[l].state
			}));
		}
		this.nWantedSurTime = cache.ReadInt();
		this.nWantedSurResTime = cache.ReadInt();
		this.nWantedResCount = cache.ReadShort();
		this.nWantedCount = cache.ReadByte();
		Debug.Log(string.Concat(new object[]
		{
			"nWantedSurTime",
			this.nWantedSurTime,
			"nWantedSurResTime:",
			this.nWantedSurResTime,
			"nWantedResCount:",
			this.nWantedResCount,
			"nWantedCount:",
			this.nWantedCount
		}));
	}

	public void LoadWentedInfoTest()
	{
		// Fills fixed values without reading the cache. nWantedSurTime and nWantedResCount keep
		// their current values.
		this.nWantedSurResTime = 0;
		this.nWantedCount = 1;
		for (int i = 0; i < 4; i++)
		{
			this.wantedInfo[i].id = 210006;
			this.wantedInfo[i].color = 1;
			this.wantedInfo[i].state = 0;
		}
	}

	public void Clear()
	{
		Debug.Log("初始化");
		// Resets the main slots in place and empties the sub list; daily and wanted data are not
		// changed.
		for (int i = 0; i < this.taskList.Length; i++)
		{
			this.taskList[i].Clear();
		}
		this.subTaskList.Clear();
	}

	public TaskManageNode GetSubTask(int taskId)
	{
		for (int i = 0; i < this.subTaskList.Count; i++)
		{
			if (this.subTaskList[i].nid == taskId)
			{
				return this.subTaskList[i];
			}
		}
		return null;
	}

	public int GetSubTaskIndex(int taskId)
	{
		for (int i = 0; i < this.subTaskList.Count; i++)
		{
			if (this.subTaskList[i].nid == taskId)
			{
				// Positions are offset by 100, so the third sub quest gives 102. -1 means not
				// found.
				return 100 + i;
			}
		}
		return -1;
	}

	public TaskManageNode NextSubTask()
	{
		// An empty list returns null.
		if (this.subTaskList.Count > 0)
		{
			return this.subTaskList[0];
		}
		return null;
	}

	public void RemoveSubTask(int taskId)
	{
		for (int i = 0; i < this.subTaskList.Count; i++)
		{
			if (this.subTaskList[i].nid == taskId)
			{
				// Removes only the first match, then breaks so the shifted list is not walked
				// further.
				this.subTaskList.Remove(this.subTaskList[i]);
				break;
			}
		}
	}

	public void RemoveDailyTask(int taskId)
	{
		Debug.Log("删除日常任务:" + taskId);
		for (int i = 0; i < this.dailyTask.dailyList.Count; i++)
		{
			if (this.dailyTask.dailyList[i].nId == taskId)
			{
				// The entry stays in the list with nId -1. Indexes from GetDailyTaskIndex keep
				// pointing at the same entries, and GetFirstDailyTask skips the marked one.
				this.dailyTask.dailyList[i].nId = -1;
				break;
			}
		}
	}

	public int GetDailyTaskIndex(int taskId)
	{
		Debug.Log("获取日常任务id下标:" + taskId);
		for (int i = 0; i < this.dailyTask.dailyList.Count; i++)
		{
			if (this.dailyTask.dailyList[i].nId == taskId)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first unremoved entry in list order whose bType is 8 when bWith8 is true, or
	/// anything but 8 otherwise. Returns null if none matches. The list is sorted by bType when
	/// read.
	/// </summary>
	public TaskDailyNode GetFirstDailyTask(bool bWith8)
	{
		for (int i = 0; i < this.dailyTask.dailyList.Count; i++)
		{
			if (this.dailyTask.dailyList[i].nId != -1)
			{
				if (bWith8)
				{
					if (this.dailyTask.dailyList[i].bType == 8)
					{
						return this.dailyTask.dailyList[i];
					}
				}
				else if (this.dailyTask.dailyList[i].bType != 8)
				{
					return this.dailyTask.dailyList[i];
				}
			}
		}
		return null;
	}

	public struct WentedInfo
	{
		public int id;

		public byte color;

		public byte state;
	}
}
