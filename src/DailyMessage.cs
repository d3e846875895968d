/*
 * Decodes group 33 replies for daily activities and the Huangjinwu feature. OnMessage picks a
 * handler by sub-code; each handler reads from m_GameSocket.m_RecvCache into a node and passes a
 * node to ReceiveTest.LockDataMethod. dailyinfo and m_huangjinwuData persist across messages and
 * are updated in place. Activity-open and Huangjinwu-use replies get a fresh node each time. The
 * caller must assign m_GameSocket before messages arrive.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class DailyMessage
{
	public GameSocket m_GameSocket;
	/// <summary>
	/// 日常活动信息
	/// </summary>
	public DailyInfoNode dailyinfo;
	/// <summary>
	/// 黄金屋信息
	/// </summary>
	public HuangjinwuData m_huangjinwuData;
	/// <summary>
	/// 游戏内提示信息
	/// </summary>
	public Tips tips;
	public DailyMessage()
	{
		dailyinfo = new DailyInfoNode();
		m_huangjinwuData = new HuangjinwuData ();
		tips = new Tips();
	}
	
	public void OnMessage(int nSub)
	{
		UnityEngine.Debug.Log("DailyMessage:"+nSub);
		// Sub-codes without a case are only logged.
		switch(nSub)
		{
		   case 1:
	    		DailyInfo_Event();
				break;
		   case 2:
	    		DailyGetRew_Event();
				break;
		    case 3:
				DailyUp_Event();
				break;
		    case 4:
				DailyOpen_Event();
				break;
			case 20:
				HuangjinwuData_Event ();
			break;
			case 21:
				HuangjinwuUse_Event ();
			break;
		}
	}
	

	

	/// <summary>
	/// 获取每日任务消息
	/// </summary>
	private void DailyInfo_Event()
	{
		UnityEngine.Debug.Log("DailyInfo_Event  获取任务信息");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		dailyinfo.Read(m_GameSocket.m_RecvCache);
		// Passes the persistent dailyinfo itself, so any later read into it changes the same
		// object receivers were given.
		ReceiveTest.LockDataMethod(dailyinfo);
	}
	/// <summary>
	/// 领取活动奖励
	/// </summary>
	private void DailyGetRew_Event()
	{
		UnityEngine.Debug.Log("DailyGetRew_Event  获取任务信息");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		// GetRew refreshes only the four reward flags; the activity list from sub-code 1 is kept.
		dailyinfo.GetRew(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(new CmdNode(33,2));
	}
	
	private void DailyUp_Event()
	{
		UnityEngine.Debug.Log("DailyUp_Event  获取任务信息");
		if (m_GameSocket == null)
		{
			UnityEngine.Debug.LogError("m_GameSocket is null");
		}
		
		// The result byte is only logged; the dispatched node carries no payload.
		byte result = m_GameSocket.m_RecvCache.ReadByte();
		ReceiveTest.LockDataMethod(new CmdNode(33,3));
		UnityEngine.Debug.Log("result"+result);
	}
	
	private void DailyOpen_Event()
	{
		UnityEngine.Debug.Log("开启新发玩法");
		NewDailyInfo node = new NewDailyInfo();
		node.Read(m_GameSocket.m_RecvCache);
		// Only a result of 0 is dispatched; any other result is dropped without a notice.
		if (node.bResult == 0)
		{
			ReceiveTest.LockDataMethod(node);
		}
	}
	
	//黄金屋数据
	private void HuangjinwuData_Event()
	{
		UnityEngine.Debug.Log("黄金屋数据请求");
		m_huangjinwuData.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod (m_huangjinwuData);
	}
	/// <summary>
	/// 使用黄金屋次数
	/// </summary>
	private void HuangjinwuUse_Event()
	{
		UnityEngine.Debug.Log("黄金屋使用");
		HuangjinwuUse node = new HuangjinwuUse();
		node.Read (m_GameSocket.m_RecvCache);
		// The shared Huangjinwu data is updated only on result 0, but the reply node is dispatched
		// either way and carries sResult.
		if (node.sResult == 0) 
		{
			m_huangjinwuData.Set(node.data);
		}
		ReceiveTest.LockDataMethod(node);
	}
	
}

public class DailyInfoNode:CmdNode
{
	public short activePin;
	public short gemRew;
	public short jianghuRew;
	public byte canRew;
	public short rewNum;
	public short dailyLen;
	/// <summary>
	/// Always four entries, filled by both Read and GetRew from four consecutive bytes.
	/// </summary>
	public byte[] rewList = new byte[4];
	public DailyInfoNode():base(33,1)
	{
		activePin = 0;
		gemRew = 0;
		jianghuRew = 0;
		canRew = 0;
		rewNum = 0;
		dailyLen = 0;
	}
	
	[StructLayout(LayoutKind.Sequential)]
	public struct DailyInfo
	{
		public short id;
		public short finishNum;
		public short maxNum;
		public byte  state;
	}
	public DailyInfo[] dailyInfo;
	
	public void Read(Cache cache)
	{
		activePin = cache.ReadShort();
		dailyLen = cache.ReadShort();
		// A length of 0 gives an empty list and goes straight to the reward bytes.
		dailyInfo = new DailyInfo[dailyLen];
		
		UnityEngine.Debug.Log("activePin"+activePin+"gemRew"+gemRew+"jianghuRew"+jianghuRew+"canRew"+canRew+"rewNumdailyLen"+dailyLen);
		for (int i = 0; i < dailyLen; i++) 
		{
			dailyInfo[i].id = cache.ReadShort();
			dailyInfo[i].finishNum = cache.ReadShort();
			dailyInfo[i].maxNum = cache.ReadShort();
			dailyInfo[i].state = cache.ReadByte();
			// A finished entry is forced to state 1. For example, finishNum 3 with maxNum 3 gives
			// state 1 whatever was received, while maxNum 0 keeps the received state.
			if(dailyInfo[i].finishNum >= dailyInfo[i].maxNum && dailyInfo[i].maxNum != 0)
			{
				dailyInfo[i].state = 1;
			}
			UnityEngine.Debug.Log ("ID" + dailyInfo [i].id + "finishNum" + dailyInfo [i].finishNum + "maxNum" + dailyInfo [i].maxNum+"state:"+dailyInfo[i].state);
		}
		for (int i = 0; i < 4; i++) {
			rewList [i] = cache.ReadByte ();
			UnityEngine.Debug.Log ("rewList" + i + "-----" + rewList [i]);
		}
	}
	
	public void GetRew(Cache cache)
	{
		for (int i = 0; i < 4; i++) 
		{
			rewList[i] = cache.ReadByte();
			UnityEngine.Debug.Log("rewList"+i+"-----"+rewList[i]);
		}
		UnityEngine.Debug.Log("gemRew"+gemRew+"jianghuRew"+jianghuRew+"canRew"+canRew+"rewNum"+rewNum);
	}
	

	
	/// <summary>
	/// Overload with no cache that fills 13 fixed entries, each at 2 of 2 with state 1; rewList is
	/// left untouched.
	/// </summary>
	public void Read()
	{
		activePin = 1;
		gemRew = 1;
		jianghuRew = 1;
		canRew = 1;
		rewNum = 1;
		dailyLen = 13;
		dailyInfo = new DailyInfo[dailyLen];
		
		UnityEngine.Debug.Log("activePin"+activePin+"gemRew"+gemRew+"jianghuRew"+jianghuRew+"canRew"+canRew+"rewNumdailyLen"+dailyLen);
		for (int i = 0; i < dailyLen; i++) 
		{
			dailyInfo[i].id = (short)(i + 1);
			dailyInfo[i].finishNum = 2;
			dailyInfo[i].maxNum = 2;
			dailyInfo[i].state = 1;
		UnityEngine.Debug.Log("ID" + dailyInfo [i].id + "finishNum" + dailyInfo [i].finishNum + "maxNum" + dailyInfo [i].maxNum);
		}
	}
}
/// <summary>
/// 开启新发玩法
/// </summary>
public class NewDailyInfo:CmdNode
{
	public byte bResult;
	public int dailyID;
	public NewDailyInfo():base(33,4)
	{
		// 0xff means nothing has been read yet; DailyOpen_Event dispatches the node only when this
		// becomes 0.
		bResult = 0xff;
		dailyID = 0;
	}
	
	public void Read(Cache cache)
	{
		bResult = cache.ReadByte();
		dailyID = cache.ReadInt();
	}
}
/// <summary>
/// 黄金屋数据
/// </summary>
public class HuangjinwuData:CmdNode
{
	public short sCurCount;
	public short sMaxCount;
	public short sGoldConsume;
	public int nSilverAcquire;
	public HuangjinwuData():base(33,20)
	{
		sCurCount = 0;
		sMaxCount = 0;
		sGoldConsume = 0;
		nSilverAcquire = 0;
	}
	
	public void Read(Cache cache)
	{
		sCurCount = cache.ReadShort ();
		sMaxCount = cache.ReadShort ();
		sGoldConsume = cache.ReadShort ();
		nSilverAcquire = cache.ReadInt ();
		UnityEngine.Debug.Log ("黄金屋当前已使用次数"+sCurCount+" max:"+sMaxCount+" 消耗元宝数:"+sGoldConsume +" 可获得银币数:"+nSilverAcquire);
	}
	
	public void Set(HuangjinwuData data)
	{
		// Copies values rather than swapping the reference, so m_huangjinwuData stays the same
		// object for anyone holding it.
		this.sCurCount = data.sCurCount;
		this.sMaxCount = data.sMaxCount;
		this.sGoldConsume = data.sGoldConsume;
		this.nSilverAcquire = data.nSilverAcquire;
		UnityEngine.Debug.Log ("黄金屋设置:"+sGoldConsume);
	}
}

public class HuangjinwuUse:CmdNode
{
	public short sResult = -1;
	public HuangjinwuData data;
	public HuangjinwuUse():base(33,21)
	{
		// Leaves sResult at 0 until Read runs.
		sResult = (short)0;
		data = new HuangjinwuData();
	}
	
	public void Read(Cache cache)
	{
		sResult = cache.ReadShort ();
		// The embedded record follows the result short directly, in the same order
		// HuangjinwuData.Read expects.
		data.Read (cache);
	}
}
/// <summary>
/// 游戏内提示
/// </summary>
public class Tips
{
	public enum TipsType
	{
		FloatTip = 0,
		GoldLack = 1,
	}
	
	public TipsType tipsType;
	public string tipsStr;
	public Tips()
	{
		
		
	}
}
