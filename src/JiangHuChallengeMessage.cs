/*
 * Routes incoming JiangHu challenge packets by sub-type to a handler that fills one of four node
 * objects from the socket's receive cache. The init, challenge and reset handlers then post a
 * ReceiveState through ReceiveTest.LockMsgMethod so waiting code can pick up the node. The
 * first-kill handler only reads and logs. m_GameSocket is not set here and must be assigned before
 * OnMessage runs.
 */
using UnityEngine;

/// <summary>
/// JiangHuChallenge message.
/// </summary>
#region JiangHuChallengeMessage
public class JiangHuChallengeMessage
{
	/// <summary>
	/// The four nodes are created once and overwritten by every matching packet, so readers see
	/// only the latest values.
	/// </summary>
	public JiangHuInitNode m_JiangHuInitNode;
	public JiangHuResetNode m_JiangHuRestNode;
	public JiangHuChallengeNode m_JiangHuChallengeNode;
	public JiangHuFbNode m_JiangHuFbNode;
	public GameSocket m_GameSocket;
	public JiangHuChallengeMessage()
	{
		m_JiangHuInitNode = new JiangHuInitNode ();
		m_JiangHuRestNode = new JiangHuResetNode ();
		m_JiangHuChallengeNode = new JiangHuChallengeNode ();
		m_JiangHuFbNode = new JiangHuFbNode ();
	}
	
	public void OnMessage(int nSub)
	{
		Debug.Log("HoleAdventureMessage:"+nSub);
		// Sub-types not listed here are ignored, and nothing is read from the cache.
		switch (nSub) 
		{
			case (int)em_JiangHuChallenge_Type.em_JiangHu_Init:
				Jhinit_Event ();
				break;

			case (int)em_JiangHuChallenge_Type.em_JiangHu_Reset:
				
				Jhreset_Event ();
				break;

			case (int)em_JiangHuChallenge_Type.em_JiangHu_Challenge:
				Jhchallenge_Event ();
				break;
		case (int)em_JiangHuChallenge_Type.em_JiangHu_Fb:
			JhFb_Event();
			break;
		}
	}
	public void Jhinit_Event()
	{
		Debug.Log("Jhinit_Event");
		m_JiangHuInitNode .Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.JhOpen);
	}

	public void Jhchallenge_Event()
	{
		Debug.Log("Jhchallenge_Event");
		m_JiangHuChallengeNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.JhResponse);

	}
    public void Jhreset_Event()
    {
        Debug.Log("Jhreset_Event");
        m_JiangHuRestNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.Jhreset);
    }
	public void JhFb_Event()
	{
		Debug.Log("JhFb_Event");
		// No ReceiveState is posted for this reply, so the filled m_JiangHuFbNode is its only
		// result.
		m_JiangHuFbNode.Read (m_GameSocket.m_RecvCache);
		Debug.Log("产生新的首杀！！！！！");
		
	}
}
#endregion
