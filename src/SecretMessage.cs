/*
 * Dispatches secret-order packets by sub-type. Each handler builds a fresh node and hands the node
 * object itself to ReceiveTest.LockDataMethod, rather than posting a ReceiveState. The new-secret
 * notice reads nothing from the cache; its node carries only the command and sub-type codes.
 */
using UnityEngine;

/// <summary>
/// Secret message.
/// </summary>
#region SecretMessage
public class SecretMessage
{
	public GameSocket m_GameSocket;
	public SecretMessage ()
	{
	}
	
	public void OnMessage(int nSub)
	{
		Debug.Log("SecretMessage 江湖密令 :"+nSub);
		switch (nSub) 
		{
		case (int)em_Subscibe_type.em_Subscibe_Open:
			OpenSecret_Event();
			break;
		case (int)em_Subscibe_type.em_Subscibe_Get:
			GetSecret_Event();
			break;
        case (int)em_Subscibe_type.em_Subscibe_NEW_SECRET:
            NewSecret_Event();
            break;
		}
	}
	
	public void OpenSecret_Event()
	{
        Debug.Log("OpenSecret_Event");
        SecretNode node = new SecretNode();
		node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(node);
	}
	
	public void GetSecret_Event()
	{
		Debug.Log("GetSecret_Event");
		SecretGetNode node=new SecretGetNode();
		node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(node);
	}

    /// <summary>
    /// 有新江湖密令时启动导航
    /// </summary>
    public void NewSecret_Event()
    {
        Debug.Log("GetSecret_Event");
        NewSecretNode node = new NewSecretNode();
        ReceiveTest.LockDataMethod(node);
    }
}
#endregion
