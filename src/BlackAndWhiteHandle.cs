/*
 * Sends the client's requests for the black-and-white battle activity. Each Send method writes a
 * header with group 23 and its own sub-code, adds an optional payload, then calls EndWrite and
 * Send on the socket's shared send cache. The socket is copied from MainScript in Start, so any
 * send made before Start has run finds m_GameSocket unset. Group 23 is the same group carried by
 * the receive-side nodes in BlackAndWhiteMessage.
 */
using UnityEngine;

public class BlackAndWhiteHandle : MonoBehaviour
{
	public GameSocket m_GameSocket;
	
	private void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
	}
	
	public void SendBlackAndWhiteInto()
	{
		Debug.Log("发送进入黑白决请求");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),23,1);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	public void SendBlackAndWhiteChange(short flag)
	{
		Debug.Log("黑白决改变出战状态请求 flag:"+flag);
		// The flag goes out as a single short right after the header.
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,0),23,3);
		m_GameSocket.m_SendCache.WriteShort(flag);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	public void SendBlackAndWhiteXuanzhan(int id)
	{
		Debug.Log("发送黑白决挑战请求");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1),23,5);
		m_GameSocket.m_SendCache.WriteInt(id);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	public void SendBlackAndWhiteExit()
	{
		Debug.Log("退出活动");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),23,6);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	public void SendBlackAndWhiteBattleEnd()
	{
		Debug.Log(">>>>>>发送黑白决战斗结束");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0),23,12);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	/// <summary>
	/// 是否是黑白绝的场景
	/// </summary>
	public bool IsBlackAndWhiteMap()
	{
		// Returns true only when the current scene id is 20, 21 or 22; before Start has set the
		// socket it always returns false.
		if (m_GameSocket != null)
		{
			int mapID = m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID;
			if (
		     mapID == 20
			||   mapID == 21
			||   mapID == 22)
			{
				return true;
			}
		}
		
		return false;
	}
}
