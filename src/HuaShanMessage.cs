/// <summary>
/// Decodes replies for the Huashan feature from m_GameSocket.m_RecvCache, selected by sub code 1,
/// 2, 3 or 7, and keeps the results in one shared HuaShanNode. Info replies refill the node through
/// its Read, while reward and add-count replies patch single fields of it. Every handler except the
/// battle one then passes its ReceiveState to ReceiveTest.LockMsgMethod.
/// </summary>
public class HuaShanMessage
{
		public GameSocket m_GameSocket;
	
		//  获得华山任务信息
		
		public HuaShanNode huaShanInfo;

		public HuaShanMessage ()
		{
				huaShanInfo = new HuaShanNode ();
		}

		public void OnMessage (int nSub)
		{
				UnityEngine.Debug.Log ("HuaShanMessage:" + nSub);
				switch (nSub) {
				case 1:   
						HuaSHanInfo_Event ();
						break;
		
				case 2:   //华山论剑战斗应答
						HuaSHanBattle_Event ();
						break;
			
				case 3:   //华山论剑领取奖励应答
						HuaShanRew_Event ();
						break;
						
				case 7:   //增加挑战次数
						HuaShanAddTime_Event ();
						break;
						      
				default:
						break;
				}
		}
		//    获得华山论剑信息
	
		void HuaSHanInfo_Event ()          //获取任务信息
		{
				UnityEngine.Debug.Log ("HuaSHanInfo_Event  获取任务信息");
				if (m_GameSocket == null) {
						UnityEngine.Debug.LogError ("m_GameSocket is null");
				}
				huaShanInfo.Read (m_GameSocket.m_RecvCache);
				ReceiveTest.LockMsgMethod (ReceiveState.HuaSHanInfo);
		}
	
		void HuaSHanBattle_Event ()    		//挑战应答
		{
				UnityEngine.Debug.Log ("HuaSHanBattle_Event  挑战响应");
				if (m_GameSocket == null) {
						UnityEngine.Debug.LogError ("m_GameSocket is null");
				}
				// The battle result is read and logged but not stored.
				byte result = m_GameSocket.m_RecvCache.ReadByte ();
				UnityEngine.Debug.Log ("result:" + result);
		
		}
			
		//    华山论剑领取奖励
		void HuaShanRew_Event ()          
		{
				UnityEngine.Debug.Log ("HuaSHanRew_Event  华山论剑领取奖励");
				if (m_GameSocket == null) {
						UnityEngine.Debug.LogError ("m_GameSocket is null");
				}
				byte result = m_GameSocket.m_RecvCache.ReadByte ();
				UnityEngine.Debug.Log ("result:" + result);
				if (result==0)
				{
					huaShanInfo.ifRew = 1;
				}
				// Read whatever the result, so the cache position stays in step with the reply
				// layout.
				int rewTime= m_GameSocket.m_RecvCache.ReadInt ();  //下次领取时间
                huaShanInfo.rewTime = rewTime;
				UnityEngine.Debug.Log ("rewTime" + rewTime);
				ReceiveTest.LockMsgMethod (ReceiveState.HuaShanRew);
		}
		
		//增加挑战次数
		void  HuaShanAddTime_Event()
		{
				UnityEngine.Debug.Log ("HuaShanAddTime_Event  华山论剑增加次数");
				if (m_GameSocket == null) {
						UnityEngine.Debug.LogError ("m_GameSocket is null");
				}
				byte result = m_GameSocket.m_RecvCache.ReadByte ();
		       short surTime=m_GameSocket.m_RecvCache.ReadShort ();
		       short addTime=m_GameSocket.m_RecvCache.ReadShort ();

                UnityEngine.Debug.Log ("result:" + result+"surTime"+surTime+"addTime"+ addTime);
				// All three values are read first for the same reason; the counts change only on
				// result 0, and the short surTime widens into the int field.
				if(result==0)
				{
			  huaShanInfo.surTime=surTime;
              huaShanInfo.addTime=addTime;
				}
		ReceiveTest.LockMsgMethod (ReceiveState.HuaShanAddTime);
		
		}
		
		
}
