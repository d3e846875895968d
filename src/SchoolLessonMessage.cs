/*
 * Decodes incoming school-lesson messages by sub-type into one long-lived payload object per
 * sub-type, then reports each update by passing a ReceiveState to ReceiveTest.LockMsgMethod. Each
 * payload class reads its fields from the receive cache in a fixed order that must match the
 * message layout. Buff messages work differently: each one gets a fresh SchoolLessonBuff that is
 * queued, so UISchoolLesson can dequeue them one per display update. m_GameSocket is not set here
 * and must be assigned before OnMessage runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SchoolLessonMessage  {
	
	public GameSocket m_GameSocket;
	
	
	public SchoolLessonOpen schoolLessonOpen;
	
	public SchoolLessonTime schoolLessonTime;
	
	public SchoolLessonBuff schoolLessonBuff;
	
	//用QUEUE存放BUFF
	public Queue<SchoolLessonBuff> schoolLessonBuffQueue;
	
	public SchoolLessonBox schoolLessonBox;
	
	public SchoolLessonJingxiang schoolLessonJingxiang;
	
	public SchoolLessonState schoolLessonState;
	
	
	public SchoolLessonMessage()
	{                
		schoolLessonBuffQueue = new Queue<SchoolLessonBuff>();
		
		schoolLessonOpen = new SchoolLessonOpen();
		
		schoolLessonTime = new SchoolLessonTime();
		
		schoolLessonBox = new SchoolLessonBox();
		
		schoolLessonJingxiang = new SchoolLessonJingxiang();
		
		schoolLessonState = new SchoolLessonState();
	}
	
	
	
	/// <summary>
	/// Sub-types not listed, such as 1, fall through the switch and no bytes are read for them.
	/// </summary>
	public void OnMessage(int nSub)
	{
		Debug.Log("SchoolLessonMessage:" + nSub);
		switch(nSub)
		{
				
			case 0:
				schoolLessonOpen.result = m_GameSocket.m_RecvCache.ReadByte();
				Debug.Log(" schoolLessonOpen.result" + schoolLessonOpen.result);
				break;
				
				
			case 2:
				schoolLessonTime.ReadInfo(m_GameSocket.m_RecvCache);
				Debug.Log(" surtime" + schoolLessonTime.surTime);
				
				// UISchoolLesson.SetSurTime copies surTime from here, so the value has to be read
				// before this signal is raised.
				ReceiveTest.LockMsgMethod(ReceiveState.SchoolLessonSurTime);
				break;
				
			case 3:
			
				// Creating a new object for each message keeps queued buffs independent; reusing
				// one instance would make every queue entry the same object.
				schoolLessonBuff = new SchoolLessonBuff();
				schoolLessonBuff.ReadInfo(m_GameSocket.m_RecvCache);
				schoolLessonBuffQueue.Enqueue(schoolLessonBuff);
			
				ReceiveTest.LockMsgMethod(ReceiveState.SchoolLessonBuff);
				Debug.LogError("得到BUFF");
				break;
				
			case 4:
				
				schoolLessonBox.result = m_GameSocket.m_RecvCache.ReadByte();
				Debug.Log(" schoolLessonBox.result " + schoolLessonBox.result );
				
				//领取成功
				if(schoolLessonBox.result == 1)
				{
					// Only a result of 1 raises the SchoolLessonBox state; any other result just
					// updates the field.
					ReceiveTest.LockMsgMethod(ReceiveState.SchoolLessonBox);
				}
				break;
				
			case 5:
				schoolLessonJingxiang.ReadInfo(m_GameSocket.m_RecvCache);
				ReceiveTest.LockMsgMethod(ReceiveState.SchoolLessonImage);
				
				break;
				
			case 6:
				// The end message has no payload, so only the signal is raised.
				ReceiveTest.LockMsgMethod(ReceiveState.SchoolLessonEnd);
				
					
				break;
			
				
				
			case 7:
				schoolLessonState.ReadInfo(m_GameSocket.m_RecvCache);
				ReceiveTest.LockMsgMethod(ReceiveState.SchoolLessonState);
				
				break;
				
		}
	}
}



/// <summary>
/// 1养心课开启
/// </summary>
public class SchoolLessonOpen
{
		
	public byte result;
	
	public void ReadInfo(Cache cache)
	{
		result = cache.ReadByte();
	}
}


/// <summary>
/// 2,养心课倒计时
/// </summary>
public class SchoolLessonTime
{
	public int surTime;
	
	public void ReadInfo(Cache cache)
	{
		surTime = cache.ReadInt();
	}
}

/// <summary>
/// 3,养心课浴场buff
/// </summary>
public class SchoolLessonBuff
{
	public short playerLen;
	
	public int[] playerId ;
	
	public void ReadInfo(Cache cache)
	{
		// A short count comes first, then that many ints; a count of 0 gives an empty array.
		playerLen = cache.ReadShort();
		
		Debug.Log("playerLen" + playerLen);
		playerId = new int[playerLen];
		
		for (int i = 0; i < playerLen; i++) {
			
			playerId[i] = cache.ReadInt();
			
			Debug.Log("playerId"+i+":"+playerId);
		}
			
	}
	
}



/// <summary>
/// 4,领取结果
/// </summary>
public class SchoolLessonBox 
{
	public byte result;	
		
	public void ReadInfo(Cache cache)
	{
		result = cache.ReadByte();
	}
}


/// <summary>
/// 5， 镜像
/// </summary>
public class SchoolLessonJingxiang
{
	public string name;
	public byte career;
	public int weaponId;
	public int clotheId;				
	
	public void ReadInfo(Cache cache)
	{
		// The order name, career, weaponId, clotheId must match the message layout.
		name = cache.ReadString(); 
		career = cache.ReadByte(); 
		weaponId = cache.ReadInt(); 
		clotheId = cache.ReadInt(); 
		
		Debug.Log("name:"+name + "career:"+career + "weaponId:"+ weaponId + "clotheId:" + clotheId);
	}
	
	/// <summary>
	/// Fills the same fields with fixed values and reads no cache.
	/// </summary>
	public void ReadTest()
	{
		name = "sdsdfsdf"; 
		career = 1; 
		weaponId = 1002; 
		clotheId = 1003; 
		Debug.Log("name:"+name + "career:"+career + "weaponId:"+ weaponId + "clotheId:" + clotheId);
	}
}



/// <summary>
/// 7， 养心课状态 0开启中  1未开启
/// </summary>
public class SchoolLessonState 
{
	public byte state;
	
	public void ReadInfo(Cache cache)
	{
		state = cache.ReadByte();
	
		Debug.LogWarning("state" + state);
	}
}
