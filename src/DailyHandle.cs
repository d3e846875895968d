/*
 * Sends daily-activity requests in group 33, whose replies DailyMessage decodes under the same
 * sub-codes 1 to 4. Each method writes the header, payload and EndWrite on the socket's shared
 * send cache, then sends. All of them rely on Start having copied MainScript.m_GameSocket.
 */
using UnityEngine;

public class DailyHandle : MonoBehaviour
{
	public GameSocket m_GameSocket;
	
	private void Start()
	{
		m_GameSocket = MainScript.m_GameSocket;
	}
	
	/// <summary>
	/// 获取日常活动信息
	/// </summary>
	public void SendOpenDaily()
	{
		Debug.Log("发送打开日常活动界面信息");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1),33,1);
		// The role id is taken from the current role info at send time, not passed in by the
		// caller.
		m_GameSocket.m_SendCache.WriteInt(m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	/// <summary>
	/// 领取每日奖励
	/// </summary>
	/// <param name='index'>
	/// 0:活力 1:宝石 2:江湖历练 3:富贵
	/// </param>
	public void SendGetRew(int index)
	{
		Debug.Log("发送领取日常奖励信息");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,0),33,2);
		// The index goes out as a short, so values beyond short range are truncated by the cast;
		// the documented values are 0 to 3.
		m_GameSocket.m_SendCache.WriteShort((short)index);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	
	public void SendDailyUp(int dailyId,short count)
	{
		Debug.Log("发送修改活动完成次数");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1,2),33,3);
		m_GameSocket.m_SendCache.WriteInt(m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);
		m_GameSocket.m_SendCache.WriteInt(dailyId);
		m_GameSocket.m_SendCache.WriteShort(count);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
	/// <summary>
	/// 开启活动请求
	/// </summary>
	public void SendDailyOpenActive(int dailyId)
	{
		Debug.Log("开启活动请求");
		m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(2),33,4);
		m_GameSocket.m_SendCache.WriteInt(m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID);
		m_GameSocket.m_SendCache.WriteInt(dailyId);
		m_GameSocket.m_SendCache.EndWrite();
		m_GameSocket.Send();
	}
}
