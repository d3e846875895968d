/*
 * Receives guild draw replies: OnMessage picks a parser by sub code (26 for the open counts, 27
 * for the drawn prize ID, 28 for the collect result; others are ignored), reads the receive cache
 * into the matching node, then passes the matching state to ReceiveTest.LockMsgMethod. Each node
 * is created once and overwritten by every reply, so readers see only the latest values.
 */
using UnityEngine;

public class GuildWorshipMessage {

	/// <summary>
	/// Not set by the constructor; it must be assigned before the first message.
	/// </summary>
	public GameSocket m_GameSocket;

    public WorshipOpenNode m_WorshipOpenNode;
    public WorshipStartNode m_WorshipStartNode;
    public WorshipGetNode m_WorshipGetNode;

	public GuildWorshipMessage()
	{
        m_WorshipOpenNode = new WorshipOpenNode();
        m_WorshipStartNode = new WorshipStartNode();
        m_WorshipGetNode = new WorshipGetNode();
	}
	public void OnMessage(int nSub)
	{
        
		
		Debug.Log("GuildWorshipMessage 门派祭祖 :" + nSub);
		switch (nSub)
		{
            case 26:
				{
                    WorshipOpen_Event();
                    break;
				}
			case 27:
				{
                    WorshipStart_Event();
					break;
				}
			case 28:
				{
                    WorshipGet_Event();
					break;
				}


			
			default:
				break;
		}
	}


    public void WorshipOpen_Event()
    {
        Debug.Log("WorshipOpen_Event");
        m_WorshipOpenNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.WorshipOpen);
    }


    public void WorshipStart_Event()
    {
        Debug.Log("WorshipStart_Event");
        m_WorshipStartNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.WorshipStart);
    }

    public void WorshipGet_Event()
    {
        Debug.Log("WorshipGet_Event");
        m_WorshipGetNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.WorshipGet);
    }

 
}
