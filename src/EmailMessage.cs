/*
 * Parses the mail sub-messages of the game protocol. OnMessage maps a sub-code to one handler,
 * which reads the matching reply node from the socket's receive cache and then calls
 * ReceiveTest.LockMsgMethod with a ReceiveState. The node classes each read a fixed layout from a
 * Cache. The mail list nests mail entries, each holding resource and item attachment lists
 * prefixed by short counts. DeleteNode also writes the id of a mail to delete. The nodes are
 * created in the constructor and refilled in place on each reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EmailMessage
{				
	public MailMessageNode     m_mailMessage;  
	public AccessoryNode       m_accessory;
	public MoneyNode           m_money;
	public MailNode            m_mail;
	public DeleteNode          m_delete;
	public MailNewPrompt       m_mailNew;
	public MailExtractNode     m_mailExtract;
	public MailReadNode        m_mailRead;
	public MailAllExtractNode  m_mailAllExtract;
	/// <summary>
	/// The constructor does not set this, so it must be assigned before OnMessage, since every
	/// handler reads m_GameSocket.m_RecvCache.
	/// </summary>
	public GameSocket    	   m_GameSocket;	
	
    public EmailMessage()
    {
		m_mailMessage 	 = new MailMessageNode();
		m_accessory   	 = new AccessoryNode();
		m_money       	 = new MoneyNode();
		m_delete      	 = new DeleteNode();
		m_mailNew     	 = new MailNewPrompt();
		m_mail        	 = new MailNode();
		m_mailRead    	 = new MailReadNode();
		m_mailExtract    = new MailExtractNode();
		m_mailAllExtract = new MailAllExtractNode();

    }
	
	public void OnMessage(int nSub)
	{
		Debug.Log("EmailMessage:" + nSub);
		
		// Sub-codes not listed here are ignored.
		switch(nSub)
		{
            case (int)SUB_T_GC_EMAIL_T.SUB_GC_GETEMAIL_OK:
			EmailInit_Event();
			break;     
			
			case (int)SUB_T_GC_EMAIL_T.SUB_GC_DELEMAIL_OK:
			EmailDel_Event();
			break;     
			
			case (int)SUB_T_GC_EMAIL_T.SUB_GC_NEWMAIL_OK:
			EmailGet_Event();
			break;     
			
			case (int)SUB_T_GC_EMAIL_T.SUB_GC_EXTRACT:
			EmailExtract_Event();
			break;    
			
			case (int)SUB_T_GC_EMAIL_T.SUB_GC_READEMAIL_OK:
			EmailRead_Event();
			break;
			
			case (int)SUB_T_GC_EMAIL_T.SUB_GC_ONCEGET:
			EmailAllExtract_Event();
			break;
		}
		
	}
	
	public void EmailInit_Event()
    {
		Debug.Log("EmailInit_Event");
		m_mail.Read(m_GameSocket.m_RecvCache);
		// Each handler reads the payload first and then passes its ReceiveState to
		// ReceiveTest.LockMsgMethod, so the node is filled before that call.
		ReceiveTest.LockMsgMethod(ReceiveState.EmailInit);
	}
	
	public void EmailDel_Event()
    {
		Debug.Log("EmailDel_Event");
		m_delete.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.EmailDel);
	}
	
	public void EmailGet_Event()
	{
		
		Debug.Log("EmailGet_Event");
		m_mailNew.Read(m_GameSocket.m_RecvCache);
		
		Debug.Log("来了新邮件，开始处理！");
		ReceiveTest.LockMsgMethod(ReceiveState.NewGetEmail);
	}
	
	public void EmailExtract_Event()
	{
		Debug.Log("EmailExtract_Event");
		m_mailExtract.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.EmailExtract);
	}
	
	public void EmailRead_Event()
	{
		Debug.Log("EmailRead_Event");
		m_mailRead.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.EmailRead);
	}
	
	public void EmailAllExtract_Event()
	{
		Debug.Log("EmailAllExtract_Event");
		m_mailAllExtract.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockMsgMethod(ReceiveState.EmailAllExtract);
	}
}

//邮件消息节点
public class MailMessageNode : IComparer<MailMessageNode> {
	
	public int nId;                             //邮件的id
	public short sRstate;                       //是否读过邮件(1 - 未读 2 - 已读)
	public short sAstate;                       //是否领取过邮件(0 - 没有附件1 - 未领取2 - 已领取)
	public short nTime;                         //邮件剩余时间(单位：天)
	public string mName;                        //邮件的发件人
	public string mTitle;                       //邮件的主题
	public string mContent;                     //邮件的内容
	public short sResLen;                       //资源附件列表长度
	public short sItemLen;                      //道具附件列表长度
	public List<MoneyNode> moneyList;           //资源列表
	public List<AccessoryNode> itemList;        //道具列表
		
    public MailMessageNode()
    {
		moneyList = new List<MoneyNode>();
		itemList  = new List<AccessoryNode>();
    }
	
	//读取邮件消息节点信息
	public void Read(Cache cache)
    {		
		// Wire order is an int id, three shorts (read state, attach state, days left), three
		// strings, then the resource list and the item list; it must match the sender's layout
		// field for field.
		nId        = cache.ReadInt();	
		Debug.Log("邮件的id为  ： " + nId);
		sRstate    = cache.ReadShort();	
		Debug.Log("是否读过邮件(1 - 未读 2 - 已读)  ： " + sRstate);
		sAstate    = cache.ReadShort();
		Debug.Log("是否领取过邮件(0 - 没有附件1 - 未领取2 - 已领取)  ： " + sAstate);
		nTime      = cache.ReadShort();
		Debug.Log("邮件的剩余天数为  ： " + nTime);
		mName      = cache.ReadString();
		Debug.Log("邮件的发件人为  ： " + mName);
		mTitle     = cache.ReadString();
		Debug.Log("邮件的主题为  ： " + mTitle);
		mContent   = cache.ReadString();
		Debug.Log("邮件的内容为  ： " + mContent);
		ReadResList(cache);
		ReadItemList(cache);
    }
		
	//读取邮件资源附件信息
	public void ReadResList(Cache cache)
	{		
		// Each resource entry is a short type followed by an int amount; a count of 0 or less
		// reads nothing more.
		sResLen  = cache.ReadShort();		
		Debug.Log("资源列表长度为： " + sResLen);
		
		if(sResLen <= 0)
		{
			Debug.Log("没有资源附件");
			return;
		}
		
		// Entries are appended, so a node read twice also keeps the entries from the first read.
		for (int i = 0; i < sResLen; i++) {
			
			MoneyNode mMoney = new MoneyNode();
			mMoney.Read(cache);
			moneyList.Add(mMoney);
			
			Debug.Log("资源类型:" + moneyList[i].sId + " 资源数量:" + moneyList[i].nNum);
		}
	}
	
	//读取邮件道具附件信息
	public void ReadItemList(Cache cache)
	{		
		// Each item entry is an int id followed by a short count, the reverse of the resource
		// entry layout.
		sItemLen = cache.ReadShort();
		Debug.Log("道具列表长度为： " + sItemLen);
		
		if(sItemLen <= 0)
		{
			Debug.Log("没有道具附件");
			return;
		}
		
		for (int i = 0; i < sItemLen; i++) {
			
			AccessoryNode mItemNode = new AccessoryNode();
			mItemNode.Read(cache);
			itemList.Add(mItemNode);
			
			Debug.Log("道具id:" + itemList[i].nId + " 道具数量:" + itemList[i].sNum);
		}
	}
	
		
	public int Compare(MailMessageNode x, MailMessageNode y)
	{
		// Sorts highest id first: Compare(3, 7) returns 7.CompareTo(3) = 1, so the mail with id 7
		// comes before id 3.
		return y.nId.CompareTo(x.nId);
	}
}

//邮件资源附件节点
public class MoneyNode
{
	public short sId;         //附件资源对应的序列号 
	public int   nNum;        //邮件附件资源个数
	
	public MoneyNode(){}
	 
	//读取邮件资源附件信息
	public void Read(Cache cache)
	{
		sId = cache.ReadShort();
		nNum    = cache.ReadInt();
	}
}

//邮件道具附件节点
public class AccessoryNode
{
	public int 	 nId;         //附件道具对应的序列号 
	public short sNum;        //邮件附件的个数
	
	public AccessoryNode(){}
	 
	//读取邮件道具附件信息
	public void Read(Cache cache)
	{
		nId = cache.ReadInt();
		sNum    = cache.ReadShort();
	}
}

//邮件列表
public class MailNode
{
	public short sMailNum;                        //邮件个数
	public List<MailMessageNode> mailList;        //邮件数组
	
	public MailNode()
    {
		mailList = new List<MailMessageNode> ();
    }
	
	//读取邮件信息
	public void Read(Cache cache)
	{
		ReadMailList(cache);	
	}
	
	//读取邮件列表信息
	public void ReadMailList(Cache cache)
	{
		// The list is appended to, not replaced, so Clear must run before a re-read or earlier
		// mails stay in mailList.
		sMailNum    = cache.ReadShort();
		Debug.Log("邮件个数   sMailNum  ： " + sMailNum );
			
		if(sMailNum <= 0)
		{
			Debug.Log("没有邮件");
			return;
		}
		
		for (int i = 0; i < sMailNum; i++) {
			MailMessageNode node = new MailMessageNode();
			node.Read(cache);
			mailList.Add (node);
		}
	}
	
	//清空邮件消息
	public void Clear()
	{
		// Only the list is emptied; sMailNum keeps the last count read.
		mailList.Clear ();
	}
}

//邮件删除
public class DeleteNode  
{
	public int  nId;
	public short sState;   //发送删除邮件的回应（1 - 成功 2 - 失败）
	
	//写入删除邮件的id
	public void Write(Cache cache)
	{
		// Only the id is written; the same object later holds the reply state in sState.
		cache.WriteInt(nId);
		Debug.Log("删除邮件的id  ：  " + nId );
	}
	
	//读取删除邮件的回应
	public void Read(Cache cache)
	{
		sState = cache.ReadShort();
	}
	
}

//来了新邮件
public class MailNewPrompt
{	
	public short sState;     //是否有新邮件（ 1 - 有 2 - 无 ）
	
	//读取是否来了新邮件的标识
	public void Read(Cache cache)
	{
		sState = cache.ReadShort();
	} 	
}

//邮件提取附件
public class MailExtractNode
{
	public short sState;     //提取邮件附件的标识（ 1 - 成功 2 - 失败 ）
	public int   nId;        //提取邮件附件的邮件id
	
	//读取提取邮件附件的回应
	public void Read(Cache cache)
	{
		sState = cache.ReadShort();
		nId    = cache.ReadInt();
	} 	
}

//邮件阅读
public class MailReadNode
{
	public short sState;     //阅读邮件的标识（ 1 - 成功 2 - 失败 ）
	public int   nId;        //阅读邮件的id	
		
	//读取阅读邮件的回应
	public void Read(Cache cache)
	{
		sState = cache.ReadShort();
		nId    = cache.ReadInt();
	} 	
}

//邮件一键提取
public class MailAllExtractNode
{
	public short sState;     //提取邮件附件的标识（ 1 - 成功 2 - 失败 ）
	public MailAllExtractNode()
	{
		// -1 marks that no reply has been read yet, apart from the 1 and 2 reply codes.
		sState = -1; 
	}
	//读取是否提取了所有的新邮件的标识
	public void Read(Cache cache)
	{
		sState = cache.ReadShort();
	} 	
}
