/*
 * Sends hero road requests over the shared game socket and reacts to the replies by refreshing the
 * welfare UI or showing prompts. Each Send method writes a header and any payload into
 * m_SendCache, then calls Send. ReceiveData picks a handler from the ReceiveState value, and the
 * buy and reward handlers read result bytes from the nodes of m_GameSocket.m_heroRoadMsg. Start
 * must run before any Send call, because it sets m_GameSocket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroRoadHandle : MonoBehaviour

{
		GameSocket m_GameSocket;

		// Use this for initialization
		void Start ()
		{
				// Copied once from MainScript; every other method here dereferences it without a
				// check.
				m_GameSocket = MainScript.m_GameSocket;
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		void UpdateHeroRoadInfo ()
		{
				MainScript.GetAnchor.GetComponent<UIGameWelfareHandle> ().UpdateHeroRoad ();
		}

		void UpdateHeroRoadBuy ()
		{
				byte result = m_GameSocket.m_heroRoadMsg.m_buyNode.bResult;
				// The node goes back to its 255 marker before branching, so the early returns
				// below still leave it cleared.
				m_GameSocket.m_heroRoadMsg.m_buyNode.Clear ();
				string str = "购买成功";
				if (result == 0) {
						Debug.Log ("UpdateHeroRoadBuy");
						MainScript.GetAnchor.GetComponent<UIGameWelfareHandle> ().UpdateHeroRoad ();
				} else if (result == 1) {
						//没有找到数据
						str = "数据错误";
				} else if (result == 2) {
						//不满足vip等级
						MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ()
								.ShowChooseTipWindow ("需要达到VIP3，是否跳转至VIP界面?", "JumpToVip_Event", false);
						return;
				} else if (result == 3) {
						//没有钻石
						MainScript.GetAnchor.GetComponent<ChosePayHandle> ().openPayChoseView ();
						return;
				} else if (result == 4) {
						//玩家已购买
						str = "已购买";
				}

				// Reached for results 0, 1 and 4, and for any value outside 0 to 4, which keeps
				// the initial text.
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowFloatingTipWindow (str, new Vector3 (0f, 0f, -1f));
		}

		//vip不够时跳转
		void JumpToVip_Event ()
		{
				MainScript.GetAnchor.GetComponent<UIGameVipHandle> ().OpenVipWindowReq ();
		}

		void UpdateHeroRoadGetReward ()
		{
				if (m_GameSocket.m_heroRoadMsg.m_rewardNode.bResult == 0) {
						MainScript.GetAnchor.GetComponent<UIGameWelfareHandle> ().UpdateHeroRoad ();
				} else {
						MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ()
								.ShowFloatingTipWindow ("领取失败", new Vector3 (0f, 0f, -1f));
						m_GameSocket.m_heroRoadMsg.m_rewardNode.Clear ();
				}
		}

		IEnumerator UpdateHeroRoadPush ()
		{
				Debug.Log ("UpdateHeroRoadPush");
				// Push replies can arrive before the welfare window exists, so this polls every
				// 0.1 seconds until its static instance is set.
				while (UIGameWelfareHandle.instance == null) {
						yield return new WaitForSeconds (0.1f);
				}
				UIGameWelfareHandle.instance.HeroRoadHasReward ();
				yield return null;
		}

		public void SendGetHeroRoadInfo ()
		{
				m_GameSocket.m_SendCache.BeginWrite (12, 48, (int)HeroRoadType.HeroRoadInfo);
				m_GameSocket.m_SendCache.EndWrite ();
				m_GameSocket.Send ();
		}

		public void SendHeroRoadBuy ()
		{
				m_GameSocket.m_SendCache.BeginWrite (12, 48, (int)HeroRoadType.HeroRoadBuy);
				m_GameSocket.m_SendCache.EndWrite ();
				m_GameSocket.Send ();
		}

		public void SendHeroRoadGetReward (short sLevel)
		{
				Debug.Log ("SendHeroRoadGetReward:" + sLevel);
				// The first argument is 14 here rather than 12, two more, matching the one short
				// this request appends.
				m_GameSocket.m_SendCache.BeginWrite (14, 48, (int)HeroRoadType.HeroRoadGetReward);
				m_GameSocket.m_SendCache.WriteShort (sLevel);
				m_GameSocket.m_SendCache.EndWrite ();
				m_GameSocket.Send ();
		}

		public void ReceiveData (ReceiveState type)
		{
				switch (type) {
				case ReceiveState.HeroRoadInfo:
						UpdateHeroRoadInfo ();
						break;
				case ReceiveState.HeroRoadBuy:
						UpdateHeroRoadBuy ();
						break;
				case ReceiveState.HeroRoadGetReward:
						UpdateHeroRoadGetReward ();
						break;
				case ReceiveState.HeroRoadPush:
						StartCoroutine (UpdateHeroRoadPush ());
						break;
				default:
						break;
				}
		}
}
