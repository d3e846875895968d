/*
 * Turns main-interface socket messages into queued nodes by sub-code: 0 reads two shorts into a
 * NewOperateNode, 1 reads two bytes into an ActivePushNode, and any other code is ignored. Each
 * handler reads from m_GameSocket's receive cache, enqueues the node, then signals ReceiveTest
 * with the matching state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainInterfaceMessage
{

	//新的操作
	public NewOperateNode m_operate;
	/// <summary>
	/// Not set by the constructor, so it must be assigned before OnMessage runs, or both handlers
	/// throw on the null.
	/// </summary>
	public GameSocket m_GameSocket;//游戏socket
	public Queue<NewOperateNode> m_OperateQueue;

	//活动推送
	public ActivePushNode activePushNode;
	public Queue<ActivePushNode> activePushQueue;

	public MainInterfaceMessage ()
	{
		m_operate=new NewOperateNode();
		m_OperateQueue=new Queue<NewOperateNode>();

		activePushNode=new ActivePushNode();
		activePushQueue=new Queue<ActivePushNode>();
	}

	public void OnMessage(int nSub)
	{
		Debug.Log("MainInterfaceMessage:"+nSub);
		///主界面
		switch (nSub) 
		{
		case 0:
		{
			NewOperate_Event();
		}
			break;
		case 1:
		{
			Activity_push();
		}
			break;
		default:
			break;
		}
	}

	///新的操作
	public void NewOperate_Event()
	{
		Debug.Log("NewOperate_Event");
		// A fresh node per message keeps entries already in the queue from being overwritten by
		// the next read.
		m_operate=new NewOperateNode();

		m_operate.Read(m_GameSocket.m_RecvCache);

		m_OperateQueue.Enqueue(m_operate);
		Debug.LogWarning("来了新操作，开始处理！");

		ReceiveTest.LockMsgMethod(ReceiveState.NewOperate);
	}

	///活动推送
	public void Activity_push()
	{
		activePushNode=new ActivePushNode();

		activePushNode.Read(m_GameSocket.m_RecvCache);

		activePushQueue.Enqueue(activePushNode);

		ReceiveTest.LockMsgMethod(ReceiveState.ActivePush);
	}

}

///新的操作的通知
public class NewOperateNode
{
	public short type;//操作的类型
	public short state;//操作的状态,0未开始,1开始,2结束
	public NewOperateNode()
	{
		
	}
	
	public void Read(Cache cache)
	{
		// Field order fixes the wire layout: type first, then state.
		type=cache.ReadShort();
		state=cache.ReadShort();
	}
	
}

/// <summary>
/// 活动推送
/// </summary>
public class ActivePushNode
{
	public byte daliyTips;//每日豪礼，0无，1有
	public byte rainTips;//天降豪礼，0无，1有

	public ActivePushNode()
	{
		
	}
	
	public void Read(Cache cache)
	{
		// Reads the daily flag before the rain flag.
		daliyTips=cache.ReadByte();
		rainTips=cache.ReadByte();

		Debug.LogWarning("daliyTips"+daliyTips+"rainTips"+rainTips);
	}
}
