/*
 * Builds and sends the ship-task requests over the shared GameSocket. Start copies the socket from
 * MainScript. After that, each Send method writes one request into the socket's send cache with
 * main code 35 and its own sub code, adds the current role ID as the only payload, closes the
 * write and sends. Sub codes 1 to 5 match cases that ShipGameMessage.OnMessage dispatches on.
 */
using UnityEngine;
using System.IO.Ports;

public  class  ShipGameHandle :MonoBehaviour
{	
	/// <summary>
	/// This field stays null until Start runs, so calling any Send method earlier fails when it
	/// reaches the send cache.
	/// </summary>
	private GameSocket m_GameSocket;
	
	void Start () 
	{
		m_GameSocket = MainScript.m_GameSocket;
	}
	
	//发送打开漕运任务界面信息
	public void SendOpenShip ()
	{
		Debug.Log ("发送打开漕运任务界面信息");
		// BeginWrite, WriteInt and EndWrite must run in this order before Send; the five methods
		// differ only in the sub code.
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 35, 1);
		m_GameSocket.m_SendCache.WriteInt (m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);	
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
		
//	发送开始漕运请求
	public void SendShipRun()
	{
		Debug.Log("发送开始漕运请求");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 35, 3);
		m_GameSocket.m_SendCache.WriteInt (m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);	
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
	
//	发送祭拜河神请求
	public void SendHeShen()
	{
		Debug.Log("发送祭拜河神请求");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 35, 2);
		m_GameSocket.m_SendCache.WriteInt (m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);	
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
	
//	发送花费元宝 完成漕运请求
	
	public void SendShipFinishRun()
	{
		Debug.Log("发送花费元宝完成漕运请求");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 35, 4);
		m_GameSocket.m_SendCache.WriteInt (m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);	
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
	
//	刷新倍数请求
	
	public void SendShipRaeshTime()
	{
		Debug.Log("发送刷新倍数请求");
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 35, 5);
		m_GameSocket.m_SendCache.WriteInt (m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);	
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
	}
		
}
