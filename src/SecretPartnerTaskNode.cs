/*
 * Decodes the three partner-task replies that TaskMessage dispatches for sub-commands 19, 20 and
 * 21. Each handler builds one of these classes fresh, reads its fields from the Cache in a fixed
 * order, logs them and passes it to ReceiveTest.LockDataMethod. The read order must therefore
 * match the wire layout exactly.
 */
using UnityEngine;



public class SecretPartnerTaskInfo : CmdNode
{
	public int taskId;

	public byte taskState;

	public int completeCount;

	public int totalCount;

	/// <summary>
	/// The second base argument, 19, is the sub-command that TaskMessage.OnMessage routes to this
	/// reader.
	/// </summary>
	public SecretPartnerTaskInfo() : base(30, 19)
	{
		this.taskId = 0;
		this.taskState = 0;
		this.completeCount = 0;
		this.totalCount = 0;
	}

	public void Read(Cache cache)
	{
		this.taskId = cache.ReadInt();
		this.taskState = cache.ReadByte();
		this.completeCount = cache.ReadInt();
		this.totalCount = cache.ReadInt();
		Debug.LogWarning(string.Concat(new object[]
		{
			"!!!!!!!!!!伙伴任务：taskID = ",
			this.taskId,
			";taskstate = ",
			this.taskState,
			";completeCount = ",
			this.completeCount,
			";totalCount = ",
			this.totalCount
		}));
	}
}

public class SecretPartnerTaskComplete : CmdNode
{
	public byte bResult;

	public int taskId;

	public byte errorCode;

	public SecretPartnerTaskComplete() : base(30, 20)
	{
		this.bResult = 0;
		this.taskId = 0;
		this.errorCode = 0;
	}

	public void Read(Cache cache)
	{
		this.bResult = cache.ReadByte();
		this.taskId = cache.ReadInt();
		// The error byte is on the wire only when bResult is 2. For any other result, errorCode
		// keeps the 0 set in the constructor.
		if (this.bResult == 2)
		{
			this.errorCode = cache.ReadByte();
		}
		Debug.LogWarning(string.Concat(new object[]
		{
			"!!!!!!!!!!完成伙伴任务：taskId = ",
			this.taskId,
			";bresult = ",
			this.bResult,
			";errorCode = ",
			this.errorCode
		}));
	}
}

public class SecretPartnerTaskReward : CmdNode
{
	public byte bResult;

	public int taskId;

	public byte errorCode;

	public SecretPartnerTaskReward() : base(30, 21)
	{
		this.bResult = 0;
		this.taskId = 0;
		this.errorCode = 0;
	}

	public void Read(Cache cache)
	{
		this.bResult = cache.ReadByte();
		this.taskId = cache.ReadInt();
		// Same layout as the completion reply: the trailing error byte follows only a bResult of
		// 2.
		if (this.bResult == 2)
		{
			this.errorCode = cache.ReadByte();
		}
		Debug.LogWarning(string.Concat(new object[]
		{
			"!!!!!!!!!!获得奖励伙伴任务：taskId = ",
			this.taskId,
			";bresult = ",
			this.bResult,
			";errorCode = ",
			this.errorCode
		}));
	}
}
