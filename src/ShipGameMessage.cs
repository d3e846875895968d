/*
 * Decodes the ship-task replies from the socket's receive cache into one shared ShipInfoType.
 * OnMessage routes on the sub code to a handler. The handler reads the reply's fields in a fixed
 * order, copies some or all of them into shipInfo, and then calls ReceiveTest.LockDataMethod with
 * a CmdNode of 35 and the same sub code. m_GameSocket must be assigned from outside before the
 * first message, because the constructor only creates shipInfo.
 */
using UnityEngine;


public class ShipGameMessage 
{
	
	public GameSocket m_GameSocket;
	/// <summary>
	/// The handlers only update this object in place, so any field a reply does not carry keeps its
	/// value from the latest earlier read.
	/// </summary>
	public ShipInfoType shipInfo;
	
	public ShipGameMessage()
	{
		shipInfo = new ShipInfoType ();

	}
	public void OnMessage (int nSub)
	{	
		 Debug.Log("ShipGameMessage:"+nSub);

		// Sub codes outside 1 to 6 match no case and are ignored without reading the cache.
		switch (nSub)
		{
		case 1:
			ShipInfo_Event ();
			break;
		case 2:
			ShipHeShen_Event ();
			break;
		case 3:
			ShipRun_Event ();
			break;
		case 4:
			ShipFastRun_Event ();
			break;
		case 5:
			ShipReashTime_Event ();
			break;
		case 6:
			ShipFinish_Event();
			break;
		}
	}
	
	
	//打开漕运任务界面返回
	private void ShipInfo_Event()
	{
		Debug.Log("ShipInfo_Event  ");
		
		if (m_GameSocket == null) 
		{
			Debug.LogError ("m_GameSocket is null");
		}

		shipInfo.Read (m_GameSocket.m_RecvCache);

		ReceiveTest.LockDataMethod (new CmdNode (35, 1));
	}
	
//	祭拜河神返回
	void ShipHeShen_Event()
	{
		Debug.Log("ShipHeShen_Event  ");
		
		if (m_GameSocket == null) 
		{
			Debug.LogError ("m_GameSocket is null");
		}
		
		// All three values are read whatever the result, which keeps the cache aligned. Only
		// ifBaiJi depends on the result being 0; the count and silver are stored either way.
		byte result = m_GameSocket.m_RecvCache.ReadByte();
		short jibaiNum = m_GameSocket.m_RecvCache.ReadShort();
		int addSilver = m_GameSocket.m_RecvCache.ReadInt();
		
		if(result==0)
		{
			shipInfo.ifBaiJi = 1;
		}
		
		shipInfo.nJiBaiCount = jibaiNum;
		shipInfo.addSilver = addSilver;
        Debug.Log("result" + result + "jibaiNum" + jibaiNum + "addSilver" + addSilver);
	
		
		ReceiveTest.LockDataMethod (new CmdNode (35, 2));
	}
	
	//开始漕运返回
	void ShipRun_Event()
	{
        Debug.Log("ShipRun_Event  ");
      
		
		if (m_GameSocket == null) 
		{
			Debug.LogError ("m_GameSocket is null");
		}
		
		int result = m_GameSocket.m_RecvCache.ReadByte();

		int surTime = m_GameSocket.m_RecvCache.ReadInt();
		short ifRun = m_GameSocket.m_RecvCache.ReadShort();
		short count = m_GameSocket.m_RecvCache.ReadShort();
		
        Debug.Log("result:" + result + "surTime" + surTime + "ifRun" + ifRun + "count" + count);
		// All four fields are always consumed, but shipInfo changes only when the result is zero.
		if(result==0)
		{
			shipInfo.surTime = surTime;
			shipInfo.ifRun = ifRun;
			shipInfo.count = count;
		}
		ReceiveTest.LockDataMethod (new CmdNode (35, 3));
	
	}

//	完成漕运返回(消耗元宝)
	
	void ShipFastRun_Event()
	{
        Debug.Log("ShipFastRun_Event  ");
     
		
		if (m_GameSocket == null) 
		{
			Debug.LogError ("m_GameSocket is null");
		}

		byte result = m_GameSocket.m_RecvCache.ReadByte();

		
		// When the result is nonzero, nothing past the result byte is read, so the other fields
		// exist only on success. ifRun is set to 0 here rather than read from the reply.
		if(result==0)
		{
			short count = m_GameSocket.m_RecvCache.ReadShort();
			short ifRun = 0;
			byte rewMultiple = m_GameSocket.m_RecvCache.ReadByte();
			int rewSilver = m_GameSocket.m_RecvCache.ReadInt();
			int rewExp = m_GameSocket.m_RecvCache.ReadInt();
			
            Debug.Log("result:" + result + "ifRun " + ifRun + "rewMultiple:" + rewMultiple + "rewSilver:" + rewSilver + "rewExp:" + rewExp);
			
			
			shipInfo.count = count;
			shipInfo.ifRun = ifRun;
			shipInfo.rewMultiple = rewMultiple;
			shipInfo.rewSilver = rewSilver;
			shipInfo.rewExp = rewExp;

			
		}
		ReceiveTest.LockDataMethod (new CmdNode (35, 4));

	}
	

//	刷新倍数返回
	
	void ShipReashTime_Event()
	{
      
        Debug.Log("ShipReashTime_Event  ");
		
		if (m_GameSocket == null) 
		{
			Debug.LogError ("m_GameSocket is null");
		}
		
		byte count = m_GameSocket.m_RecvCache.ReadByte();
		int rewExp = m_GameSocket.m_RecvCache.ReadInt();
		int rewSilver = m_GameSocket.m_RecvCache.ReadInt();
		int addExp = m_GameSocket.m_RecvCache.ReadInt();
		
        Debug.Log("count:" + count + "rewExp:" + rewExp + "rewSilver:" + rewSilver + "addExp:" + addExp);
	
		// The byte is stored as rewMultiple and widened to short.
		shipInfo.rewMultiple = count;
		shipInfo.rewExp = rewExp;
		shipInfo.rewSilver = rewSilver;
		shipInfo.addExp = addExp;
		
		// Only a value of 6 is followed by a list. For example, with 6 and a list count of 2, two
		// groups of length, name and career follow. Any other value leaves tingzhang and
		// tingzhangNum as they were.
		if(count == 6)
		{
			short tingzhangNum = m_GameSocket.m_RecvCache.ReadShort();
            Debug.Log("tingzhangNum:" + tingzhangNum);
		
			shipInfo.tingzhangNum = tingzhangNum;
			shipInfo.tingzhang = new ShipInfoType.TingZhang[tingzhangNum];
			for(int i = 0;i<tingzhangNum;i++)
			{
				shipInfo.tingzhang[i] = new ShipInfoType.TingZhang();
				short len = m_GameSocket.m_RecvCache.ReadShort();
                Debug.Log("len" + len);
				shipInfo.tingzhang[i].name = m_GameSocket.m_RecvCache.ReadString(len);
				shipInfo.tingzhang[i].career = m_GameSocket.m_RecvCache.ReadShort();
                Debug.Log(" name" + shipInfo.tingzhang[i].name + "career" + shipInfo.tingzhang[i].career);
			}

		}
		ReceiveTest.LockDataMethod (new CmdNode (35, 5));

	}

//	完成漕运返回(自然完成)
	
	void ShipFinish_Event()
	{

        Debug.Log("ShipFinish_Event  ");
		
		if (m_GameSocket == null) 
		{
			Debug.LogError ("m_GameSocket is null");
		}
		
	
			
		// This reply carries only this short.
		short ifRun = m_GameSocket.m_RecvCache.ReadShort();
		shipInfo.ifRun = ifRun;
        Debug.Log(ifRun);

		ReceiveTest.LockDataMethod (new CmdNode (35, 6));	
	}
	
	
}
