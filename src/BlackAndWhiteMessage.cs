/// <summary>
/// Decodes server messages of group 23 for the black-and-white battle activity. OnMessage picks a
/// handler by sub-code. That handler reads fields in a fixed order from m_GameSocket.m_RecvCache
/// into the shared m_bwInfo, m_bwSettle or m_DailyOn objects. It then passes a CmdNode tagged (23,
/// sub-code) to ReceiveTest.LockDataMethod so other code can react. The constructor does not set
/// m_GameSocket, so it must be assigned before any message arrives. The file also defines the state
/// holder, the per-player record, the settlement record and the timed-play notice that these
/// handlers fill.
/// </summary>
public class BlackAndWhiteMessage
{
	public GameSocket m_GameSocket;
	/// <summary>
	/// Long-lived holders: handlers overwrite their fields in place, so readers see the latest
	/// value from each message received so far.
	/// </summary>
	public BlackAndWhiteType m_bwInfo;
	public BlackAndWhiteSettle m_bwSettle;
	public DailyOnNode m_DailyOn;
	public BlackAndWhiteMessage()
	{
		m_bwInfo = new BlackAndWhiteType();
		m_bwSettle = new BlackAndWhiteSettle();
		m_DailyOn = new DailyOnNode();
	}
	
	public void OnMessage(int nSub)
	{
		UnityEngine.Debug.Log("BlackAndWhiteMessage:"+nSub);
		// Sub-codes with no case, such as 5, 6 or 12, are only logged and produce no notice.
		switch(nSub)
		{
		    case 0:
				BlackAndWhiteReadyTime_Event();
				break;
		    case 1:
				BlackAndWhiteInto_Event();
				break;
		    case 2:
				BlackAndWhiteStart_Event();
				break;
			case 3:
				BlackAndWhiteState_Event ();
				break;
			case 4:
				BlackAndWhiteXuanZhan_Event ();
				break;
			case 7:
				BlackAndWhitePlayerNum_Event();
				break;
			case 8:
				BlackAndWhiteJifen_Event ();
				break;
			case 9:
				BlackAndWhiteEnd_Event ();
				break;
			case 10:
				BlackAndWhiteWin_Event ();
				break;
			case 11:
				BlackAndWhiteLink_Event ();
				break;
			case 13:
				BlackAndWhiteSellet_Event ();
				break;
			case 20:
				DailyOn_Event();
				break;
		}
	}
	
	private void BlackAndWhiteReadyTime_Event()
	{	
		short readyTime = m_GameSocket.m_RecvCache.ReadShort();
		UnityEngine.Debug.Log("readyTime"+readyTime);
		// surTime holds this pre-entry countdown and also the battle timer from sub-code 2; the
		// short is widened to int.
		m_bwInfo.surTime = readyTime;
		ReceiveTest.LockDataMethod(new CmdNode(23, 0));
	}
	
	private void BlackAndWhiteInto_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteInto_Event  参与活动");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		short result = m_GameSocket.m_RecvCache.ReadShort();
		UnityEngine.Debug.Log("result:"+result);
		// ground and color follow only when result is 1. On any other result they are not read and
		// the earlier values stay, but the notice is still dispatched.
		if (result == 1)//1:成功
		{
			short ground = m_GameSocket.m_RecvCache.ReadShort ();
			short color = m_GameSocket.m_RecvCache.ReadShort ();
			m_bwInfo.ground = ground;
			m_bwInfo.color = color;
			UnityEngine.Debug.Log("ground:"+ground+"color:"+color);
		}
		ReceiveTest.LockDataMethod(new CmdNode(23, 1));
	}
	
	/// <summary>
	/// 黑白绝开始
	/// </summary>
	private void BlackAndWhiteStart_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteInto_Event  参与活动");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		short time = m_GameSocket.m_RecvCache.ReadShort();
		m_bwInfo.surTime = time;
		// Sets the battle phase (2) from the state field's documented values; sub-code 11 can
		// later overwrite it with the server's value.
		m_bwInfo.state = 2;
		UnityEngine.Debug.Log("surTime:"+time);
		ReceiveTest.LockDataMethod(new CmdNode(23, 2));
	}
	
	private void BlackAndWhiteState_Event()
	{
		UnityEngine.Debug.LogError("黑白决改变状态  ");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		// Sub-codes 3 and 10 carry the same two shorts and write the same two fields, myWin and
		// doubleWin.
		short winNum = m_GameSocket.m_RecvCache.ReadShort();
		short doubleWinNum = m_GameSocket.m_RecvCache.ReadShort();
		m_bwInfo.myWin = winNum;
		m_bwInfo.doubleWin = doubleWinNum;
		UnityEngine.Debug.Log("winNum"+winNum+"doubleWinNum"+doubleWinNum);
		ReceiveTest.LockDataMethod(new CmdNode(23, 3));
	}
	
	private void BlackAndWhiteXuanZhan_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteXuanZhan_Event  连胜宣战");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		// ReadXuanZhan replaces playerEnemy with a new array sized from the message, so the
		// previous list is dropped.
		m_bwInfo.ReadXuanZhan(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(new CmdNode(23, 4));
	}
	
	private void BlackAndWhitePlayerNum_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteXuanZhan_Event  阵营人数");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		short blackNum = m_GameSocket.m_RecvCache.ReadShort ();
		short whiteNum = m_GameSocket.m_RecvCache.ReadShort ();
		UnityEngine.Debug.Log("blackPlayerNum"+blackNum);
		UnityEngine.Debug.Log("whitePlayerNum"+whiteNum);
		m_bwInfo.blackNum = blackNum;
		m_bwInfo.whiteNum = whiteNum;
		ReceiveTest.LockDataMethod(new CmdNode(23, 7));
	}
	
	private void BlackAndWhiteJifen_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteJifen_Event  阵营积分");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		// Sub-code 9 carries this same two-int layout and stores the scores the same way.
		int blackJifen = m_GameSocket.m_RecvCache.ReadInt ();
		int whiteJifen = m_GameSocket.m_RecvCache.ReadInt ();
		m_bwInfo.blackJifen = blackJifen;
		m_bwInfo.whiteJifen = whiteJifen;
		UnityEngine.Debug.Log("blackJifen"+blackJifen+"whiteJifen"+whiteJifen);
		ReceiveTest.LockDataMethod(new CmdNode(23, 8));
	}
	private void BlackAndWhiteEnd_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteJifen_Event  黑白决结束");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		int blackJifen = m_GameSocket.m_RecvCache.ReadInt ();
		int whiteJifen = m_GameSocket.m_RecvCache.ReadInt ();
		m_bwInfo.blackJifen = blackJifen;
		m_bwInfo.whiteJifen = whiteJifen;
		UnityEngine.Debug.Log("score black:"+blackJifen+"white:"+whiteJifen);
		ReceiveTest.LockDataMethod(new CmdNode(23, 9));
	}
	private void BlackAndWhiteWin_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteJifen_Event  黑白决胜场");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		short win = m_GameSocket.m_RecvCache.ReadShort ();
		short doubleWin = m_GameSocket.m_RecvCache.ReadShort ();
		m_bwInfo.myWin = win;
		m_bwInfo.doubleWin = doubleWin;
		UnityEngine.Debug.Log("win:"+win+"doubleWin:"+doubleWin);
		ReceiveTest.LockDataMethod(new CmdNode(23, 10));
	}
	private void BlackAndWhiteLink_Event()
	{
		UnityEngine.Debug.LogWarning("黑白决重连黑白决重连黑白决重连黑白决重连黑白决重连黑白决重连黑白决重连黑白决重连");
		UnityEngine.Debug.Log("BlackAndWhiteLink_Event  黑白决重连");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		// Reconnect snapshot: nine fields are read in order (two shorts, two ints, three shorts,
		// two bytes). Each read consumes the next field, so the order must match the message
		// exactly. Each value then replaces the matching m_bwInfo field.
		short win = m_GameSocket.m_RecvCache.ReadShort ();
		short doubleWin = m_GameSocket.m_RecvCache.ReadShort ();
		int blackJifen = m_GameSocket.m_RecvCache.ReadInt ();
		int whiteJifen = m_GameSocket.m_RecvCache.ReadInt ();
		short blackNum = m_GameSocket.m_RecvCache.ReadShort ();
		short whiteNum = m_GameSocket.m_RecvCache.ReadShort ();
		short surTime = m_GameSocket.m_RecvCache.ReadShort();
		byte state = m_GameSocket.m_RecvCache.ReadByte();
		byte color = m_GameSocket.m_RecvCache.ReadByte();
		m_bwInfo.myWin = win;
		m_bwInfo.doubleWin = doubleWin;
		m_bwInfo.blackJifen = blackJifen;
		m_bwInfo.whiteJifen = whiteJifen;
		m_bwInfo.blackNum = blackNum;
		m_bwInfo.whiteNum = whiteNum;
		m_bwInfo.surTime = surTime;
		// state and color arrive as bytes here but as shorts in sub-code 1, so their widths on the
		// wire differ by message.
		m_bwInfo.state = state;
		m_bwInfo.color = color;
		UnityEngine.Debug.Log("win"+win+"doubleWin"+doubleWin+"blackJifen:"+blackJifen+"whiteJifen:"+whiteJifen+"blackPlayerNum:"+blackNum+"whitePlayerNum:"+whiteNum+"surTime:"+surTime+"state:"+state+"color:"+color);
		ReceiveTest.LockDataMethod(new CmdNode(23, 11));
	}
	private void BlackAndWhiteSellet_Event()
	{
		UnityEngine.Debug.Log("BlackAndWhiteSellet_Event  黑白决结算");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		// Reads the same four fields in the same order as BlackAndWhiteSettle.Read, writing them
		// onto m_bwSettle one at a time.
		byte win = m_GameSocket.m_RecvCache.ReadByte ();
		int yueli = m_GameSocket.m_RecvCache.ReadInt ();
		int yinliang = m_GameSocket.m_RecvCache.ReadInt ();
		int heibai = m_GameSocket.m_RecvCache.ReadInt ();
		m_bwSettle.win = win;
		m_bwSettle.yueli = yueli;
		m_bwSettle.yinliang = yinliang;
		m_bwSettle.heibai = heibai;
		UnityEngine.Debug.LogWarning("win"+win+"yueli"+yueli+"yinliang"+yinliang+"heibai"+heibai );
		ReceiveTest.LockDataMethod(new CmdNode(23, 13));
	}
	
	private void DailyOn_Event()
	{
		UnityEngine.Debug.LogWarning("限时玩法开启！！");
		// The notice is dispatched whatever type and state values were read.
		m_DailyOn.Read(m_GameSocket.m_RecvCache);
		UnityEngine.Debug.LogWarning("界面显示按钮！");
		ReceiveTest.LockDataMethod(new CmdNode(23, 20));
	}
}

/// <summary>
/// Client-side state for the activity, filled piece by piece by the handlers above; any field a
/// message does not cover keeps its previous value.
/// </summary>
public class BlackAndWhiteType
{
	/// <summary>
	/// 战场
	/// </summary>
	public short ground;
	/// <summary>
	/// 阵营   0:白方   1:黑方
	/// </summary>
	public short color;
	/// <summary>
	/// 黑白决状态   1：报名   2：战斗
	/// </summary>
	public short state;
	/// <summary>
	/// 黑白决进战场倒计时
	/// </summary>
	public int surTime;
	/// <summary>
	/// 白方玩家
	/// </summary>
	public player[] playerWhite;
	/// <summary>
	/// 黑方玩家
	/// </summary>
	public player[] playerBlack;
	/// <summary>
	/// 等待玩家
	/// </summary>
	public player[] playerEnemy;
	/// <summary>
	/// 白方玩家数量
	/// </summary>
	public short whiteNum;
	/// <summary>
	/// 黑方玩家数量
	/// </summary>
	public short blackNum;
	/// <summary>
	/// 白方积分
	/// </summary>
	public int whiteJifen;
	/// <summary>
	/// 黑方积分
	/// </summary>
	public int blackJifen;
	/// <summary>
	/// 玩家胜场
	/// </summary>
	public short myWin;
	/// <summary>
	/// 玩家连胜
	/// </summary>
	public short doubleWin;
	
	/// <summary>
	/// Reads a count, then that many records of id, name, career and level. Because player is a
	/// struct, writing playerEnemy[i] fields changes the array element directly. A count of 0 gives
	/// an empty array; a negative count makes the array allocation throw.
	/// </summary>
	public void ReadXuanZhan(Cache cache)
	{
		short enemyNum = cache.ReadShort ();
		playerEnemy = new player[enemyNum];
		for (int i = 0; i < enemyNum; i++)
		{
			playerEnemy[i].playerId = cache.ReadInt ();
			playerEnemy[i].playName = cache.ReadString ();
			playerEnemy[i].playCareer = cache.ReadByte ();
			playerEnemy[i].playLevel = cache.ReadShort ();
		}
	}
	
	/// <summary>
	/// Fills playerEnemy with five identical fixed records without reading any cache.
	/// </summary>
	public void ReadXuanZhanTest()
	{
		short enemyNum = 5;
		playerEnemy = new player[enemyNum];
		for (int i = 0; i < enemyNum; i++)
		{
			playerEnemy[i].playerId = 1000;
			playerEnemy[i].playName = "ssss";
			playerEnemy[i].playCareer = 1;
			playerEnemy[i].playLevel = 50;
		}
	}
	/// <summary>
	/// 等待列表中
	/// </summary>
	public struct player
	{
		/// <summary>
		/// 玩家id
		/// </summary>
		public int playerId;
		/// <summary>
		/// 玩家名字
		/// </summary>
		public string playName;
		/// <summary>
		/// 类型 0:武将  1:剑客  2:刀客  3:邪神
		/// </summary>
		public byte playCareer;
		/// <summary>
		/// 等级
		/// </summary>
		public short playLevel;
	}
}

public class BlackAndWhiteSettle:CmdNode
{
	/// <summary>
	/// 阵营胜利  0:胜利   1:失败 
	/// </summary>
	public byte win;
	public int yueli;
	public int yinliang;
	public int heibai;
	public BlackAndWhiteSettle():base(23,13)
	{
		// 0xff marks that no settlement has been read yet, since the documented values are 0 and
		// 1.
		win = 0xff;
		yueli = 0;
		yinliang = 0;
		heibai = 0;
	}
	
	public void Read(Cache cache)
	{
		win = cache.ReadByte ();
		yueli = cache.ReadInt ();
		yinliang = cache.ReadInt ();
		heibai = cache.ReadInt ();
	}
}

public class DailyOnNode:CmdNode
{
	public short type;
	public short state;
	/// <summary>
	/// Tagged (23, 20), the same tag DailyOn_Event dispatches; Read takes type then state as two
	/// shorts.
	/// </summary>
	public DailyOnNode():base(23,20)
	{
		type = 0;
		state = 0;
	}
	
	public void Read(Cache cache)
	{
		type = cache.ReadShort ();
		state = cache.ReadShort ();
	}
}
