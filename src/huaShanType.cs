/*
 * Stores the Huashan ranking state decoded from a server reply: the player's own rank, opposing
 * and top players, battle records, reward data and challenge counts. Read consumes the cache
 * strictly in wire order, with each list prefixed by a short count, and reverses the two player
 * lists after reading them. ReadTest fills the same fields with fixed sample values without
 * touching a cache.
 */
using UnityEngine;

public class HuaShanType
{
}

public class HuaShanNode
{
	//我方信息
	public struct HuaShanInfo   
	{ 
			public   int playerId;		//玩家id;	
			public  string name;			//玩家昵称;
			public   short level;			//玩家等级;
			public   short rank;			//排名;  					
			public   byte career;			//职业		
		public int   clothId;   //外形
		public int  weaponId;  //武器
	}

	//战报记录
	public struct BattleRecord    
	{ 
		    public  int playerId;		//玩家id;	
			public string name;			//玩家昵称;
			public byte career;			//职业			
			public int time;			//战斗时间;
		    public byte result;			//战斗结果;
		    public byte warType;		//挑战or复仇;
		    public short warBefore;		//战前排名;
		    public short warAfter;		//战后排名;
	}
	
	/// <summary>
	/// Read fills this from an int that comes after both player lists.
	/// </summary>
	public int rank;		//排名	
		
	public short emenyPlayerLen; //敌方人数
	public HuaShanInfo[] emenyPlayer;	//敌方详细信息

	public short topPlayerLen;  //前三甲人数
	public HuaShanInfo[] topPlayer;  //前三甲

	public int serverTime;  //服务器时间

	public short recordLen; //战斗记录人数
	public BattleRecord[] batRecord;   //战斗记录

	//领取奖励
	public byte  ifRew; //是否领取过
    /// <summary>
    /// Set by Read and also updated by HuaShanMessage after a reward reply.
    /// </summary>
    public int rewTime;   //领取倒计时
	public int expRew;   //领取经验值
	public int culRew;   //领取铜币
	public int sliverRew;   //领取银
		
	/// <summary>
	/// Both Read and the add-count reply store a short here.
	/// </summary>
	public int surTime;   //剩余次数
	public short addTime;   //新加次数

   public short rewRank;   //领取奖励的排名

	/// <summary>
	/// Fields are read one after another with no markers, so any mismatch in order or width with
	/// the sender shifts every later read.
	/// </summary>
	public void Read (Cache cache)
	{    
		emenyPlayerLen=cache.ReadShort ();    //	敌方人数
		UnityEngine.Debug.Log ("emenyPlayerLen" + emenyPlayerLen);
		// A negative count from the stream makes this allocation throw OverflowException; zero
		// gives an empty array and skips both loops.
		emenyPlayer=new HuaShanInfo[emenyPlayerLen];
		for (int i=0; i<emenyPlayerLen; i++) 
		{
			emenyPlayer[i]=new HuaShanInfo();
			// Each entry is int id, string name, short level, short rank, byte career, int cloth
			// id and int weapon id, in that order; the top players below use the same layout.
			emenyPlayer [i].playerId = cache.ReadInt ();
			emenyPlayer [i].name = cache.ReadString ();
			emenyPlayer [i].level = cache.ReadShort ();
			emenyPlayer [i].rank = cache.ReadShort ();
			emenyPlayer [i].career = cache.ReadByte ();
			//形象
			emenyPlayer [i].clothId = cache.ReadInt ();
			emenyPlayer [i].weaponId = cache.ReadInt ();
			UnityEngine.Debug.LogWarning("emenyPlayer[i].clothId "+i+":"+emenyPlayer [i].clothId);
			UnityEngine.Debug.LogWarning(" emenyPlayer[i].weaponId "+i+":"+emenyPlayer [i].weaponId);
			UnityEngine.Debug.Log ("playerId" + emenyPlayer [i].playerId
			                       + "name" + emenyPlayer [i].name
			                       + "level" + emenyPlayer [i].level
			                       + "rank" + emenyPlayer [i].rank
			                       + "career" + emenyPlayer [i].career);
		}

		//reverse
		HuaShanInfo[]  temp1 = new HuaShanInfo[emenyPlayerLen];
		// Reverses into a new array: with three entries A, B, C, index 0 takes emenyPlayer[2], so
		// the result is C, B, A. Battle records are not reversed.
		for (int i = 0; i < emenyPlayerLen; i++) {
			temp1[i] = emenyPlayer[emenyPlayerLen - 1 - i];
		}
		emenyPlayer = temp1;



		topPlayerLen=cache.ReadShort ();   //前三甲人数
		UnityEngine.Debug.Log ("topPlayerLen" + topPlayerLen);
		topPlayer=new HuaShanInfo[topPlayerLen];
	
		for (int i=0; i<topPlayerLen; i++)
		{   
			topPlayer[i]=new HuaShanInfo();
			topPlayer[i].playerId = cache.ReadInt ();
			topPlayer[i].name = cache.ReadString ();
			topPlayer[i].level = cache.ReadShort ();
			topPlayer[i].rank = cache.ReadShort ();
			topPlayer[i].career = cache.ReadByte ();
			topPlayer[i].clothId = cache.ReadInt ();
			topPlayer[i].weaponId = cache.ReadInt ();
			UnityEngine.Debug.Log (topPlayer[i].rank);
			UnityEngine.Debug.Log ("playerId" + topPlayer[i].playerId
			                       + "name" + topPlayer[i].name
			                       + "level" + topPlayer[i].level
			                       + "rank" + topPlayer[i].rank
			                       + "career" + topPlayer[i].career);
		}
		//reverse
		temp1 = new HuaShanInfo[topPlayerLen];
		// Same reversal for the top players, with temp1 pointing at a fresh array.
		for (int i = 0; i < topPlayerLen; i++) {
			temp1[i] = topPlayer[topPlayerLen - 1 - i];
		}
		topPlayer = temp1;
      //排名
		rank= cache.ReadInt ();   //第几名
        serverTime= cache.ReadInt ();
		//战报人数

        recordLen=cache.ReadShort ();
		UnityEngine.Debug.Log ("recordLen:" + recordLen);
		// Each record is int id, string name, int time, byte result, byte war type, and two shorts
		// for the rank before and after, with no career byte.
		batRecord=new BattleRecord[recordLen];
		for (int i=0; i<recordLen; i++)
		{   
			batRecord[i]=new BattleRecord();
			batRecord[i].playerId = cache.ReadInt ();
			batRecord[i].name = cache.ReadString ();
			batRecord [i].time = cache.ReadInt ();
			batRecord[i].result=cache.ReadByte ();
			batRecord[i].warType=cache.ReadByte ();
			batRecord[i].warBefore = cache.ReadShort ();
			batRecord[i].warAfter = cache.ReadShort ();
			UnityEngine.Debug.Log ("playerId" + batRecord[i].playerId
			                       + "name" + batRecord[i].name
			                       + "career" + batRecord[i].career
			                       + "time" + batRecord[i].time
			                       + "result" + batRecord[i].result
			                       + "warType" + batRecord[i].warType
				                   + ".warBefore" + batRecord[i].warBefore
				                   + ".warAfter" + batRecord[i].warAfter);
		}
		// The reward and count fields follow the records: a byte, four ints and two shorts, then
		// rewRank as a final short.
		ifRew=cache.ReadByte ();   
		rewTime=cache.ReadInt ();     //领取时间
		expRew=cache.ReadInt ();
		culRew=cache.ReadInt ();
		sliverRew=cache.ReadInt ();
		surTime=cache.ReadShort ();
		addTime=cache.ReadShort ();

		UnityEngine.Debug.Log ("ifRew" + ifRew
		                       + "rewTime" + rewTime
		                       + "expRew" + expRew
		                       + "culRew" + culRew
		                       + "sliverRew" + sliverRew
		                       + "surTime" + surTime
		                       + "addTime" + addTime);

      rewRank=cache.ReadShort ();
		UnityEngine.Debug.Log ("rewRank" + rewRank);
	}

	//test
	public void ReadTest ()
	{
		// Fixed sample of five opponents, three top players and four records, with identical
		// entries in each list.
		emenyPlayerLen = 5;
		UnityEngine.Debug.Log ("emenyPlayerLen" + emenyPlayerLen);
		emenyPlayer=new HuaShanInfo[emenyPlayerLen];
		for (int i=0; i<emenyPlayer.Length; i++) {
			emenyPlayer[i]=new HuaShanInfo();
			emenyPlayer [i].playerId = 1;
			emenyPlayer [i].name = "aa";
			emenyPlayer [i].level = 10;
			emenyPlayer [i].rank = 1;
			emenyPlayer [i].career = 2;
			UnityEngine.Debug.Log ("playerId" + emenyPlayer [i].playerId
			                       + "name" + emenyPlayer [i].name
			                       + "level" + emenyPlayer [i].level
			                       + "rank" + emenyPlayer [i].rank
			                       + "career" + emenyPlayer [i].career);
		}
	
		topPlayerLen = 3;
		UnityEngine.Debug.Log ("topPlayerLen" + topPlayerLen);
		topPlayer=new HuaShanInfo[topPlayerLen];
	
		for (int i=0; i<topPlayer.Length; i++) {   
			topPlayer[i]=new HuaShanInfo();
			topPlayer [i].playerId = 22;
			topPlayer [i].name = "sssw";
			topPlayer [i].level = 14;
			topPlayer [i].rank = 1;
			topPlayer [i].career = 1;
			UnityEngine.Debug.Log ("playerId" + topPlayer [i].playerId
			                       + "name" + topPlayer [i].name
			                       + "level" + topPlayer [i].level
			                       + "rank" + topPlayer [i].rank
			                       + "career" + topPlayer [i].career);
		}

	
		recordLen = 4;
		batRecord=new BattleRecord[recordLen];
		for (int i=0; i<batRecord.Length; i++) {   
			batRecord[i]=new BattleRecord();
			batRecord[i].playerId = 1;
			batRecord[i].name = "三等份";
			batRecord[i].career = 1;
			batRecord[i].time = 23;
			batRecord[i].result = 1;
			batRecord[i].warType = 1;
			batRecord[i].warBefore = 1;
			batRecord[i].warAfter = 3;
			UnityEngine.Debug.Log ("playerId" + batRecord[i].playerId
			                       + "name" + batRecord[i].name
			                       + "career" + batRecord[i].career
			                       + "time" + batRecord[i].time
			                       + "result" + batRecord[i].result
			                       + "warType" + batRecord[i].warType
			                       + ".warBefore" + batRecord[i].warBefore
				                      + ".warAfter" + batRecord[i].warAfter);
		}
		// Reward and count sample values; sliverRew, addTime, rewRank, rank and serverTime keep
		// whatever they held before, and the sample players' clothId and weaponId stay 0.
		ifRew = 0;
		rewTime = 10000;
		expRew = 500;
		culRew = 600;
		surTime = 12;

		UnityEngine.Debug.Log ("ifRew" + ifRew
		                       + "rewTime" + rewTime
		                       + "expRew" + expRew
		                       + "culRew" + culRew
		                       + "surTime" + surTime);

	}


}
