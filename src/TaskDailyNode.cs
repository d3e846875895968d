/*
 * Holds the daily-task list. TaskDailyInfo reads a short count followed by that many TaskDailyNode
 * records and sorts them by bType, and TaskDailySubmit decodes the submit reply. TaskDailyNode is
 * also its own comparer, so a throwaway instance is passed to List.Sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskDailyNode : CmdNode, IComparer<TaskDailyNode>
{
	public int nId;

	public byte bType;

	public int nCurCount;

	public int nAllCount;

	public TaskDailyNode() : base(30, 17)
	{
		this.nId = 0;
		this.bType = 255;
		this.nCurCount = 0;
		this.nAllCount = 0;
	}

	public void Read(Cache cache)
	{
		this.nId = cache.ReadInt();
		this.bType = cache.ReadByte();
		this.nCurCount = cache.ReadInt();
		this.nAllCount = cache.ReadInt();
	}

	public bool CanFinish()
	{
		// A task counts as done only when progress exactly equals a nonzero goal: 3 of 3 is true,
		// 0 of 0 is false, and 4 of 3 is false because only equality counts.
		return this.nCurCount == this.nAllCount && this.nAllCount != 0;
	}

	public void Set(TaskDailyNode node)
	{
		if (node == null)
		{
			return;
		}
		this.nId = node.nId;
		this.bType = node.bType;
		this.nCurCount = node.nCurCount;
		this.nAllCount = node.nAllCount;
	}

	public int Compare(TaskDailyNode node1, TaskDailyNode node2)
	{
		// Orders by bType ascending. List.Sort is not stable, so nodes with equal types may come
		// out in any order.
		return node1.bType.CompareTo(node2.bType);
	}
}

public class TaskDailyInfo : CmdNode
{
	public short sNum;

	public List<TaskDailyNode> dailyList;

	public TaskDailyInfo() : base(30, 16)
	{
		this.sNum = 0;
		this.dailyList = new List<TaskDailyNode>();
	}

	public void Read(Cache cache)
	{
		this.sNum = cache.ReadShort();
		// The list is cleared first, so a count of 0 leaves it empty.
		this.dailyList.Clear();
		for (int i = 0; i < (int)this.sNum; i++)
		{
			TaskDailyNode taskDailyNode = new TaskDailyNode();
			taskDailyNode.Read(cache);
			this.dailyList.Add(taskDailyNode);
		}
		if (this.dailyList.Count > 1)
		{
			this.dailyList.Sort(new TaskDailyNode());
		}
	}

	public TaskDailyNode GetTaskDailyNode(int nTaskIndex)
	{
		if (nTaskIndex < 0 || nTaskIndex >= this.dailyList.Count)
		{
			return null;
		}
		return this.dailyList[nTaskIndex];
	}

	public void UpdateInfo(TaskDailyNode node)
	{
		for (int i = 0; i < this.dailyList.Count; i++)
		{
			if (this.dailyList[i].nId == node.nId)
			{
				// Copies the fields into the existing node rather than replacing it. Only the
				// first node with a matching nId is updated, and an unknown nId changes nothing.
				this.dailyList[i].Set(node);
				break;
			}
		}
	}
}

public class TaskDailySubmit : CmdNode
{
	public byte bResult;

	public int nId;

	public TaskDailySubmit() : base(30, 18)
	{
		this.Clear();
	}

	public void Read(Cache cache)
	{
		this.bResult = cache.ReadByte();
		this.nId = cache.ReadInt();
		Debug.Log(string.Concat(new object[]
		{
			"daily submit:",
			this.bResult,
			" id:",
			this.nId
		}));
	}

	public void Clear()
	{
		this.bResult = 255;
		this.nId = 0;
	}
}
