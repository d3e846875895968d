/*
 * Builds and sends the Huashan requests: open data, battle, rank reward and extra challenge
 * attempts. Each uses main type 59 with sub codes 1, 2, 3 and 7, the same codes
 * HuaShanMessage.OnMessage dispatches on. m_GameSocket is taken from MainScript in Start, which
 * must run before any send.
 */
using UnityEngine;

public class HuaShanHandle : MonoBehaviour
{
		public GameSocket m_GameSocket;
	
		// Use this for initialization
		void Start ()
		{
				m_GameSocket = MainScript.m_GameSocket;
		}
	
		//   请求信息
		public void SendOpenHuaShan ()   
		{      
		
				Debug.Log ("加载华山论剑数据请求"); 
				m_GameSocket.m_SendCache.BeginWrite (
				m_GameSocket.GetByteLenght(0), 
		                           59,
		                           1
			);  												//信息前两字节表示包大小和类型
				m_GameSocket.m_SendCache.EndWrite ();
				m_GameSocket.Send ();
		}
	


		//   战斗请求
		public void SendHuaShanBattle (short Rank)
		{
				Debug.Log ("战斗的排名为：" + Rank);
				Debug.Log ("华山论剑战斗请求"); 
				// GetByteLenght gets (1, 0) in the two requests that append a short, and (0) in
				// those with no payload.
				m_GameSocket.m_SendCache.BeginWrite (
				m_GameSocket.GetByteLenght(1, 0),
		                           59,
		                           2
			);  										                                        
				m_GameSocket.m_SendCache.WriteShort (Rank);
				m_GameSocket.m_SendCache.EndWrite ();
				m_GameSocket.Send ();
		}
	
		//   排名奖励
		public void SendHuaShanRew ()
		{
				Debug.Log ("领取排名奖励请求"); 
				m_GameSocket.m_SendCache.BeginWrite (
				m_GameSocket.GetByteLenght(0),
		                           59,
		                           3
			);  										
				m_GameSocket.m_SendCache.EndWrite ();
				m_GameSocket.Send ();
		}

		//  增加挑战次数
		public void SendHuaShanAddTime (short time)
		{
				Debug.Log ("增加挑战次数");
				m_GameSocket.m_SendCache.BeginWrite (
					m_GameSocket.GetByteLenght(1, 0),
		                           59,
		                           7
			);  	
			
                m_GameSocket.m_SendCache.WriteShort(time);
				m_GameSocket.m_SendCache.EndWrite ();
				m_GameSocket.Send ();
		}
}
