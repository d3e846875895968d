using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Token: 0x020014F6 RID: 5366
public class PromptMessage
{
	// Token: 0x0600E1BD RID: 57789 RVA: 0x00957E54 File Offset: 0x00956054
	public PromptMessage()
	{
		this.m_systemPromptNode = new SystemPromptNode();
		// The history queues are static and shared by every instance; they are created only once
		// so a new instance keeps the chat already received.
		if (PromptMessage.m_worldChatList == null)
		{
			PromptMessage.m_worldChatList = new Queue<ChatInfoNode>();
		}
		if (PromptMessage.m_raidChatList == null)
		{
			PromptMessage.m_raidChatList = new Queue<RaidChatInfoNode>();
		}
		if (PromptMessage.m_schoolChatList == null)
		{
			PromptMessage.m_schoolChatList = new Queue<ChatInfoNode>();
		}
		if (PromptMessage.messageQueue == null)
		{
			PromptMessage.messageQueue = new Queue<SystemPromptNode>();
		}
	}

	// Token: 0x0600E1BE RID: 57790 RVA: 0x00957EC3 File Offset: 0x009560C3
	public void OnMessage(int nSub)
	{
		// Sub-command codes of main command 11; unknown codes are ignored and their payload is not
		// read from the receive cache.
		switch (nSub)
		{
		case 1:
			this.WorldChat_Event();
			break;
		case 2:
			this.MenpaiChat_Event();
			break;
		case 11:
			this.GM_CMD_Event();
			break;
		case 3:
			this.RaidChat_Event();
			break;
		case 90:
			this.ShowPromptMessage_Event();
			break;
		}
	}

	// Token: 0x0600E1BF RID: 57791 RVA: 0x00957EFC File Offset: 0x009560FC
	public void ShowPromptMessage_Event()
	{
		SystemPromptNode systemPromptNode = new SystemPromptNode();
		systemPromptNode.Read(this.m_GameSocket.m_RecvCache);
		int nMsgID = systemPromptNode.nMsgID;
		Debug.Log("系统提示id为  ： " + nMsgID);
		// This one message id is shown as a floating bag notice instead of going through the
		// dispatcher; every other id is passed on.
		if (nMsgID == 22002)
		{
			string item = "出售成功";
			UIGameBagHandle.FloatQueue.Enqueue(item);
		}
		else
		{
			ReceiveTest.LockDataMethod(systemPromptNode);
			Debug.Log("系统提示插入队列完成");
		}
	}

	// Token: 0x0600E1C0 RID: 57792 RVA: 0x00957F70 File Offset: 0x00956170
	private void WorldChat_Event()
	{
		ChatInfoNode chatInfoNode = new ChatInfoNode();
		chatInfoNode.Read(this.m_GameSocket.m_RecvCache);
		// Only messages with result 0 are kept or dispatched; others are read and dropped.
		if (chatInfoNode.sResult == 0)
		{
			// Drop the oldest before adding so the history never exceeds MAX_CHAT_INFO entries; at
			// MAX_CHAT_INFO the count stays there.
			if (PromptMessage.m_worldChatList.Count >= MAX_CHAT_INFO)
			{
				PromptMessage.m_worldChatList.Dequeue();
			}
			Debug.Log("接受数据长度:" + chatInfoNode.strMsg.Length);
			Debug.Log(chatInfoNode.strName + "说:" + chatInfoNode.strMsg);
			PromptMessage.m_worldChatList.Enqueue(chatInfoNode);
			ReceiveTest.LockDataMethod(chatInfoNode);
		}
	}

	// Token: 0x0600E1C1 RID: 57793 RVA: 0x00958008 File Offset: 0x00956208
	private void RaidChat_Event()
	{
		Debug.LogWarning("RaidChat_Event");
		RaidChatInfoNode raidChatInfoNode = new RaidChatInfoNode();
		raidChatInfoNode.Read(this.m_GameSocket.m_RecvCache);
		if (raidChatInfoNode.sResult == 0)
		{
			// Raid history holds at most MAX_RAID_CHAT_INFO entries.
			if (PromptMessage.m_raidChatList.Count >= MAX_RAID_CHAT_INFO)
			{
				PromptMessage.m_raidChatList.Dequeue();
			}
			PromptMessage.m_raidChatList.Enqueue(raidChatInfoNode);
			ReceiveTest.LockDataMethod(raidChatInfoNode);
		}
	}

	// Token: 0x0600E1C2 RID: 57794 RVA: 0x00958074 File Offset: 0x00956274
	private void MenpaiChat_Event()
	{
		ChatInfoNode chatInfoNode = new ChatInfoNode();
		// Sets the sub-command to 2 before dispatch so the node is routed as this channel rather
		// than as world chat.
		chatInfoNode.SetCmd(11, 2);
		chatInfoNode.Read(this.m_GameSocket.m_RecvCache);
		if (chatInfoNode.sResult == 0)
		{
			if (PromptMessage.m_schoolChatList.Count >= MAX_CHAT_INFO)
			{
				PromptMessage.m_schoolChatList.Dequeue();
			}
			// The result is overwritten with 3 after the 0 check, marking the entry for readers
			// that share the world history with it.
			chatInfoNode.sResult = 3;
			Debug.Log("接受数据长度:" + chatInfoNode.strMsg.Length);
			Debug.Log(chatInfoNode.strName + "说:" + chatInfoNode.strMsg);
			PromptMessage.m_schoolChatList.Enqueue(chatInfoNode);
			// The same node object is placed in both the school and world histories, so a change
			// to one entry shows in both.
			if (PromptMessage.m_worldChatList.Count >= MAX_CHAT_INFO)
			{
				PromptMessage.m_worldChatList.Dequeue();
			}
			PromptMessage.m_worldChatList.Enqueue(chatInfoNode);
			ReceiveTest.LockDataMethod(chatInfoNode);
		}
	}

	// Token: 0x0600E1C3 RID: 57795 RVA: 0x00958130 File Offset: 0x00956330
	private void GM_CMD_Event()
	{
		// The GM reply is only a status short; it is read to consume it from the cache and logged.
		short num = this.m_GameSocket.m_RecvCache.ReadShort();
		Debug.Log("GM命令返回结果:" + num);
	}

	// Token: 0x0600E1C4 RID: 57796 RVA: 0x00958160 File Offset: 0x00956360
	public static void ClearMessage()
	{
		// Assumes the constructor has run at least once; before that the static queues are null.
		PromptMessage.m_worldChatList.Clear();
		PromptMessage.m_raidChatList.Clear();
		PromptMessage.m_schoolChatList.Clear();
		PromptMessage.messageQueue.Clear();
	}

	// Token: 0x0400C890 RID: 51344
	public const int MAX_CHAT_INFO = 20;

	// Token: 0x0400C891 RID: 51345
	private const int MAX_RAID_CHAT_INFO = 15;

	// Token: 0x0400C892 RID: 51346
	public static Queue<ChatInfoNode> m_worldChatList = null;

	// Token: 0x0400C893 RID: 51347
	public static Queue<RaidChatInfoNode> m_raidChatList;

	// Token: 0x0400C894 RID: 51348
	public static Queue<ChatInfoNode> m_schoolChatList;

	// Token: 0x0400C895 RID: 51349
	public SystemPromptNode m_systemPromptNode;

	// Token: 0x0400C896 RID: 51350
	public static Queue<SystemPromptNode> messageQueue;

	// Token: 0x0400C897 RID: 51351
	public GameSocket m_GameSocket;
}
