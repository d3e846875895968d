/*
 * Holds the world boss's ranking list, blood, personal damage and remaining time. ReadInfo and
 * ReadPlayInfo fill them from a Cache, and ReadTest fills them with fixed sample values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldBossType {
	
	
	public int BossId = 1054001;

	//排行榜
	public List<RankNode> rankNodeList;
	//预留四个值
	public int nBossBloodMax;
	public int nBossBlood;
	public int nDamage;
	public int nSliver;
	
	//剩余时间
	public int nLeftTime;
	
	public int buffBuy;
	
	public WorldBossType(){
		
		
		nBossBloodMax = 10000000;
		
		nBossBlood = 0;
		
		
		nLeftTime = 0;
		
		nDamage = 0;
		
		nSliver = 0;
		
		buffBuy = 0;
		
		rankNodeList = new List<RankNode>();
		
	}
	
	
	
	public void ReadInfo(Cache cache){
		
		// Layout: a short count, then that many pairs of name string and damage int, then boss
		// blood, max blood and left time as ints; the reads must keep this order.
		short len = cache.ReadShort();
		
		rankNodeList.Clear();
		
		Debug.Log("len" + len);
		
		for(int i = 0; i < len; ++i){
			
			
			RankNode node = new RankNode();
			
			node.playerName = cache.ReadString();
			
			node.nDamage = cache.ReadInt();
			
			rankNodeList.Add(node);
			
			
			Debug.Log("playerName" + i + " " + node.playerName +
		
			
			"nDamage:" + node.nDamage);
			
		}
		
		// The list is reversed after reading, so its order is the reverse of the order received.
		if(rankNodeList.Count > 1)
		{
			rankNodeList.Reverse();
		}
		nBossBlood = cache.ReadInt();
		int o = cache.ReadInt();
		// A max of 0 or less keeps the previous value, which starts at 10000000.
		if(o > 0)
		{
			nBossBloodMax = o;
		}
		
		nLeftTime = cache.ReadInt();
		
		Debug.Log("nBossBlood:" + nBossBlood +
			
		
		"nBossBloodMax:" + nBossBloodMax 
		+ 
		
		"nLeftTime:" + nLeftTime);
		
		
	}
	
	public void ReadPlayInfo(Cache cache){
		
		
		// Only the player's own damage is read for this reply.
		nDamage = cache.ReadInt();
		
		Debug.Log("nDamage:" + nDamage);
	}
	
	
	
	
	
	
	
	public void ReadTest(){
		
		BossId = 1054001;
		
		rankNodeList.Clear();
		
		for(int i = 0; i < 5; ++i){
			
			
			RankNode node = new RankNode();
			
			node.nDamage = 0;
			node.playerName = "测试玩家" ; 
			
			
			rankNodeList.Add(node);
			
		}
		
		nBossBloodMax = 10000000;
		
		nBossBlood = 0;
		
		nDamage = 0;
		
		nSliver = 100000;

		nLeftTime = 70;
		
	}
	
	
	public class RankNode{
		
		public String playerName;
		
		public int nDamage;
		
		public RankNode(){
			playerName = String.Empty;
			
			nDamage = 0;
		}
		
	}
	
	
	
	
}
