/*
 * Holds world-boss, active-boss and m_nianshouInfo state and decodes incoming command-26 replies
 * into it. OnMessage dispatches on the sub-command. Each handler reads its payload from
 * m_GameSocket.m_RecvCache in wire order, then passes ReceiveTest.LockDataMethod either a
 * CmdNode(26, sub) or the filled node. The constructor does not set m_GameSocket, so it must be
 * assigned before any message arrives.
 */
using UnityEngine;


	public class WorldBossMessage{
		
		public WorldBossType worldBossInfo;
		public WorldBossSettle worldBossSettle;
		public ActiveBossInfo m_activeBossInfo;
		public NianShouInfo m_nianshouInfo;
		public GameSocket m_GameSocket;

		
		public WorldBossMessage() {
			
			worldBossInfo = new WorldBossType();
			
			worldBossSettle = new WorldBossSettle();
			
			m_activeBossInfo = new ActiveBossInfo();
			
			m_nianshouInfo = new NianShouInfo();

			
		}
		
		public void OnMessage( int nSub ){
			Debug.Log("WorldBossMessage:"+nSub);

			// Sub-commands 6, 9 and 13 have no case here and fall to the error log, like any
			// unknown id.
			switch (nSub) {
			case 1:
				WorldBossInto_Event();
				break;
			case 2:
				WorldBossInfo_Event();
				break;
				
			case 3:
				WorldBossPlayInfo_Event();
				break;
			case 4:
				WorldBossSettle();
				break;
			case 5:
				WorldBossReadyEvent();
				break;
			case 7:
				
				WorldBossBonusesEvent();
				break;
			case 8:
				
				ActiveBossInfoEvent();
				break;
			case 10:
				
				ActiveBossOverEvent();
				break;
			case 11:
				NianshouInfo_Event();
				break;
			case 12:
				NianshouAttack_Event();
				break;
			case 14:
				NianshouWrath_Event();
				break;
				
			case 15:
				NianshouGetBox_Event();
				break;
				
			default:
				Debug.LogError( "wrong id:" + nSub );
				break;
			}
		}
		
		
		private void WorldBossInto_Event(){
			Debug.Log("HuaSHanInfo_Event  世界BOSS进入");
		
			if(m_GameSocket == null) Debug.LogError("m_GameSocket is null");

			// The single byte becomes worldBossInfo.buffBuy, and nothing is forwarded to
			// ReceiveTest for this sub-command.
			byte result = m_GameSocket.m_RecvCache.ReadByte();
			
			Debug.LogWarning("世界BOSS购买次数+" + result);
			
			worldBossInfo.buffBuy = result;
			
		}
		
		private void WorldBossInfo_Event(){
			Debug.Log("世界BOSS排名和BOSS信息");
			
			worldBossInfo.ReadInfo( m_GameSocket.m_RecvCache );
			
			ReceiveTest.LockDataMethod( new CmdNode( 26 ,2 ) );
		}
		
		private void WorldBossPlayInfo_Event(){
		
			Debug.Log("获得玩家信息");
			
			worldBossInfo.ReadPlayInfo( m_GameSocket.m_RecvCache );
			
			ReceiveTest.LockDataMethod( new CmdNode(26,3) );
		}

		
		private void WorldBossSettle(){
			Debug.Log("WorldBossSettle 世界BOSS结算");

			worldBossSettle.Read(m_GameSocket.m_RecvCache);
			
			
			ReceiveTest.LockDataMethod( new CmdNode(26,4) );
		}
		
		private void WorldBossReadyEvent(){
			Debug.Log("世界BOSS准备阶段倒计时");
			if(m_GameSocket == null) Debug.LogError("m_GameSocket is null");
			// The countdown seconds go into nLeftTime, the same field ReadInfo fills.
			int left = m_GameSocket.m_RecvCache.ReadInt();
			worldBossInfo.nLeftTime = left;
			
			Debug.Log("nLeftTime:" + left);

			
			ReceiveTest.LockDataMethod( new CmdNode( 26, 5 ) );
		}


		private void WorldBossBonusesEvent(){
			
			Debug.Log("世界BOSS全属性加成");
			
			
			
			if(m_GameSocket == null) {
				Debug.LogError("m_GameSocket is null");
				return;
			}
			
			
			WorldBossBonusesNode node = new WorldBossBonusesNode();
			
			node.Read(m_GameSocket.m_RecvCache);
			
			
			// Results 3 and 2 each fill the shared daily tips, and only result 0 copies bBuffTime
			// into buffBuy. The node is forwarded whatever the result.
			if(node.bResult == 3)
			{
				m_GameSocket.m_dailyMessage.tips.tipsType = Tips.TipsType.FloatTip;
				m_GameSocket.m_dailyMessage.tips.tipsStr = "活动已结束";
			}
			if(node.bResult == 2)
			{
				m_GameSocket.m_dailyMessage.tips.tipsType = Tips.TipsType.GoldLack;
				m_GameSocket.m_dailyMessage.tips.tipsStr = "元宝不足";
			}
			if(node.bResult == 0)
			{
				worldBossInfo.buffBuy = node.bBuffTime;
			}

			ReceiveTest.LockDataMethod(node);
			
			Debug.LogWarning("world boss bounses result" + node.bResult + " buffTime:" + node.bBuffTime );
		}


		private void ActiveBossInfoEvent(){
			m_activeBossInfo.Read(m_GameSocket.m_RecvCache);
			ReceiveTest.LockDataMethod(new CmdNode(26, 8));
		}


		private void ActiveBossOverEvent(){
			// Sub-commands 10 and 14 carry no payload and only forward a CmdNode.
			ReceiveTest.LockDataMethod(new CmdNode(26, 10));
		}
		private void NianshouInfo_Event(){
			m_nianshouInfo.Read(m_GameSocket.m_RecvCache);
			ReceiveTest.LockDataMethod(m_nianshouInfo);
		}
		private void NianshouAttack_Event(){
			NianShouAttack node = new NianShouAttack();
			node.Read(m_GameSocket.m_RecvCache);
			ReceiveTest.LockDataMethod(node);
		}
		
		private void NianshouWrath_Event(){
			ReceiveTest.LockDataMethod(new CmdNode(26, 14));
		}
		private void NianshouGetBox_Event(){

			byte bResult = m_GameSocket.m_RecvCache.ReadByte();
			// A nonzero result is read from the cache but not forwarded.
			if (bResult == 0)
            {

                ReceiveTest.LockDataMethod(new CmdNode(26, 15));
            }
		}
}
