/*
 * Sends the online idle request: a header for the online-handle command, one short flag, then the
 * send. Start must run first so that m_GameSocket is cached.
 */
using UnityEngine;

public class OnlineHandle : MonoBehaviour 
{
    public GameSocket m_GameSocket;
	void Start()
	{
        m_GameSocket=MainScript.m_GameSocket;
	}
    public void SendOnlineHandle(short flag)
	{
		Debug.Log("发送在线挂机操作请求");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), (int)en_Command_Code.ICON_CMD_ONLINE, (int)em_Online_Type.em_Online_Handle);
        MainScript.m_GameSocket.m_SendCache.WriteShort(flag);
		m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
	}
}
