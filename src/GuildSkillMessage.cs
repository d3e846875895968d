/*
 * Parses guild skill replies from the socket's receive cache by sub-command, 8 for the list and 9
 * for an upgrade result, and hands each parsed node to ReceiveTest.LockDataMethod. m_GameSocket
 * must be assigned before OnMessage runs, because both events read its m_RecvCache. Each event
 * parses into a new node rather than into the fields built by the constructor.
 */
using UnityEngine;

public class GuildSkillMessage
{
	public GameSocket m_GameSocket;

	public GuildSkillNode m_GuildSkillNode;

	public GuildSkillUpNode m_GuildSkillUpNode;

	public GuildSkillMessage()
	{
		m_GuildSkillNode = new GuildSkillNode();
		m_GuildSkillUpNode = new GuildSkillUpNode();
	}

	public void OnMessage(int nSub)
	{
		Debug.Log("GuildSkillMessage 门派技能 :" + nSub);
		switch (nSub)
		{
		case 8:
			GuildSkillList_Event();
			break;
		case 9:
			GuildSkillUp_Event();
			break;
		}
	}

	public void GuildSkillList_Event()
	{
		Debug.Log("GuildSkillList_Event");
		GuildSkillNode record = new GuildSkillNode();
		record.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(record);
	}

	public void GuildSkillUp_Event()
	{
		Debug.Log("GuildSkillUp_Event");
		GuildSkillUpNode record = new GuildSkillUpNode();
		record.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(record);
	}
}
