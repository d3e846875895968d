/*
 * Dispatches online-idle replies. The handle reply sets two flags and the reward reply fills
 * onlineInfo; each then posts its ReceiveState through ReceiveTest.LockMsgMethod.
 */
using UnityEngine;

/// <summary>
/// Online message.
/// </summary>
#region OnlineMessage
public class OnlineMessage
{
	public GameSocket m_GameSocket;
	/// <summary>
	/// Reused for every reward reply, so it holds only the latest values.
	/// </summary>
	public OnlineType onlineInfo;
    public bool _openOrClose;
    public bool _result;
	public OnlineMessage ()
	{
		onlineInfo=new OnlineType();
		_openOrClose=false;
		_result=false;
	}
	
	public void OnMessage(int nSub)
	{
        Debug.Log("OnlineMessage:" + nSub);
		switch (nSub) 
		{
            case (int)em_Online_Type.em_Online_Handle:
                OnlineHandle_Event();
                break;
            case (int)em_Online_Type.em_Online_Reward:
                OnlineRew_Event();
                break;
		}
	}
	
    private void OnlineHandle_Event()
	{
		Debug.Log("OnlineInfo_Event  在线挂机处理");
		if(m_GameSocket==null)
		{
			Debug.LogError("m_GameSocket is null");	
		}
        // Each byte maps 0 to true and any other value to false, so bytes 0 then 1 give
        // _openOrClose true and _result false. The two reads must stay in this order.
        _openOrClose = m_GameSocket.m_RecvCache.ReadByte() == 0 ? true : false;
        _result = m_GameSocket.m_RecvCache.ReadByte() == 0 ? true : false;
        Debug.Log("离线挂机 _openORClose = " + _openOrClose + " result= " + _result);

        ReceiveTest.LockMsgMethod(ReceiveState.OnlineHandle);
	}
	
    private void OnlineRew_Event()
	{
		Debug.Log("OnlineRew_Event  更新在线挂机奖励");
		if(m_GameSocket==null)
		{
			Debug.LogError("m_GameSocket is null");	
		}
		onlineInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.OnlineRew);
    }
}
#endregion
