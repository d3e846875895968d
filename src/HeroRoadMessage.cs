/// <summary>
/// Decodes hero road replies from m_GameSocket.m_RecvCache into three long-lived nodes, chosen by
/// sub type, then hands the matching ReceiveState to ReceiveTest.LockMsgMethod. The constructor
/// creates the nodes once, and each Read refills them in place, so readers always see the latest
/// reply through these fields. m_GameSocket must be assigned before OnMessage runs.
/// </summary>
public class HeroRoadMessage
{
		public HeroRoadInfo m_infoNode;
		public HeroRoadBuy m_buyNode;
		public HeroRoadGetReward m_rewardNode;
		public GameSocket m_GameSocket;

		public HeroRoadMessage ()
		{
				m_infoNode = new HeroRoadInfo ();
				m_buyNode = new HeroRoadBuy ();
				m_rewardNode = new HeroRoadGetReward ();
		}

		public void OnMessage (int nSub)
		{
				switch (nSub) {
				case (int)HeroRoadType.HeroRoadInfo:
						HeroRoadInfo_Event ();
						break;
				case (int)HeroRoadType.HeroRoadBuy:
						HeroRoadBuy_Event ();
						break;
				case (int)HeroRoadType.HeroRoadGetReward:
						HeroRoadGetReward_Event ();
						break;
				case (int)HeroRoadType.HeroRoadPush:
						HeroRoadPush_Event ();
						break;
				default:
						break;
				}
		}

		void HeroRoadInfo_Event ()
		{
				UnityEngine.Debug.Log ("HeroRoadInfo_Event");
				m_infoNode.Read (m_GameSocket.m_RecvCache);
				ReceiveTest.LockMsgMethod (ReceiveState.HeroRoadInfo);
		}

		void HeroRoadBuy_Event ()
		{
				UnityEngine.Debug.Log ("HeroRoadBuy_Event");
				m_buyNode.Read (m_GameSocket.m_RecvCache);
				ReceiveTest.LockMsgMethod (ReceiveState.HeroRoadBuy);
		}

		void HeroRoadGetReward_Event ()
		{
				UnityEngine.Debug.Log ("HeroRoadGetReward_Event");
				m_rewardNode.Read (m_GameSocket.m_RecvCache);
				// The rewarded state is set on the cached info list before the UI is signalled, so
				// a refresh after a successful claim already shows that level as rewarded.
				if (m_rewardNode.bResult == 0) {
						m_infoNode.SetRewarded (m_rewardNode.sLevel);
				}
				ReceiveTest.LockMsgMethod (ReceiveState.HeroRoadGetReward);
		}

		void HeroRoadPush_Event ()
		{
				UnityEngine.Debug.Log ("HeroRoadPush_Event");
				ReceiveTest.LockMsgMethod (ReceiveState.HeroRoadPush);
		}
}
