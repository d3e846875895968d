/*
 * Sends world-boss requests: each method frames one command-26 packet in m_SendCache between
 * BeginWrite and EndWrite and then calls Send. BeginWrite and EndWrite must stay paired and in
 * this order.
 */
using UnityEngine;

public class WorldBossHandle : MonoBehaviour {
	public GameSocket m_GameSocket;
	void Start () {
	
		//获得socket
		m_GameSocket = MainScript.m_GameSocket;
	
	
	}
	


	public void SendWorldBossInto(int bossId)
	{

		
		Debug.Log("进入世界BOSS请求");
		
		// Sub-command 1 carries one int, the boss id, and the length argument 1 matches that
		// single value; sub-commands 6 and 7 pass 0 and carry no body.
		m_GameSocket.m_SendCache.BeginWrite( m_GameSocket.GetByteLenght( 1 ), 26, 1 );
		m_GameSocket.m_SendCache.WriteInt( bossId );
		m_GameSocket.m_SendCache.EndWrite();

		m_GameSocket.Send ();

		
	}
	
	
	
	public void SendWorldBossBattleEnd()
	{
		Debug.Log("世界BOSS战斗结束");
		
		m_GameSocket.m_SendCache.BeginWrite( m_GameSocket.GetByteLenght( 0 ), 26, 6 );
		m_GameSocket.m_SendCache.EndWrite(); 
		
		m_GameSocket.Send ();
	}


	
	public void SendWorldBossBonuses()
	{
		Debug.Log("世界boss全属性加成");
		
		m_GameSocket.m_SendCache.BeginWrite( m_GameSocket.GetByteLenght( 0 ), 26, 7 );
		m_GameSocket.m_SendCache.EndWrite(); 
		
		m_GameSocket.Send ();
	}
	//是否当前在worldboss地图
	public bool IsWorldBossMap(){
		// Returns false until Start has cached the socket.
		if(m_GameSocket != null && m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID == (int)GameSceneID.MT_WORLD_BOSS){
			return true;
		}
		return false;
	}
}
