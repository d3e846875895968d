/*
 * Decodes server replies for gem and equipment operations, choosing a decoder by a sub-command
 * number. OnMessage maps that number to a handler. The handler has a node read its fields, in a
 * fixed order, from m_GameSocket's receive cache, then passes the node to
 * ReceiveTest.LockDataMethod. The transfer, compose, strengthen, refining and init nodes are built
 * once and reused, so each reply overwrites the last one's values. Dress and inlay replies get a
 * new node per message.
 */
using UnityEngine;

public class StrengthenMessage
{
	//宝石转换 
	public GemTransNode m_gemTransNode;
	//宝石合成  
	public GemComposeNode m_gemComposeNode;	
	//宝石镶嵌 or装备强化  
	public EquipStrengthenNode m_equipStrengthenNode;
	//装备精炼
	public EquipRefiningNode m_equipRefiningNode;
	//装备初始化
	public EquipInitNode m_equipInitNode;
	//套接字
	public GameSocket m_GameSocket;
	
	/// <summary>
	/// Only the five reusable nodes are created here. m_GameSocket stays null until assigned from
	/// outside, and every handler reads m_GameSocket.m_RecvCache, so it must be set before
	/// OnMessage runs.
	/// </summary>
	public StrengthenMessage()
	{
		m_gemTransNode=new GemTransNode();
		m_gemComposeNode=new GemComposeNode();
		m_equipStrengthenNode=new EquipStrengthenNode();
		m_equipRefiningNode=new EquipRefiningNode();
		m_equipInitNode=new EquipInitNode();
		
	}
	// 消息处理 
	public void OnMessage(int nSub)
	{
		Debug.Log("SkillMessage:"+nSub);
		switch(nSub)
        {
		    case 10:
            { GemTrans_Event();}break;
			case 11:
            { GemCompose_Event();}break;
			case 30:
            { EquipDress_Event();}break;
			case 31:
            { EquipStrengthen_Event();}break;
			case 32:
            { EquipRefining_Event();}break;
			case 29:
            { EquipInit_Event();}break;
			case 34:
            { EquipInlay_Event();}break;
			
		}
	}
	
	public void GemTrans_Event()
	{
		Debug.Log("GemTrans_Event");
		// Reading overwrites the shared m_gemTransNode in place, so whatever LockDataMethod
		// received on an earlier call now holds the new values.
		m_gemTransNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(m_gemTransNode);
	}
	
	public void GemCompose_Event()
	{
		Debug.Log("GemCompose_Event");
		m_gemComposeNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(m_gemComposeNode);
	}
	
	public void EquipDress_Event()
	{
		Debug.Log("EquipDress_Event");
		// A new node per reply means a node already passed on keeps its own data when the next
		// dress reply arrives.
		EquipDressNode equipDressNode=new EquipDressNode();
		equipDressNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(equipDressNode);
		Debug.Log("开始处理新装备！！！");
		
	}
	
	
	
	
	public void EquipStrengthen_Event()
	{
		Debug.Log("EquipStrengthen_Event");
		m_equipStrengthenNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(m_equipStrengthenNode);
	}
	
	public void EquipRefining_Event()
	{
		Debug.Log("EquipRefining_Event");
		m_equipRefiningNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(m_equipRefiningNode);
	}
	
	public void EquipInit_Event()
	{
		Debug.Log("EquipInit_Event");
		m_equipInitNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(m_equipInitNode);
	}
	
	public void EquipInlay_Event()
	{
		Debug.Log("EquipInlay_Event");
		EquipInlayNode equipInlayNode=new EquipInlayNode();
		equipInlayNode.Read(m_GameSocket.m_RecvCache);
		ReceiveTest.LockDataMethod(equipInlayNode);
	}
	
}

//宝石转换
public class GemTransNode:CmdNode
{
    public short sState;//是否成功,0成功，1失败
    public int sGemId;//获得的宝石ID
	/// <summary>
	/// 16 is the first base argument for every node in this file; 10 is the sub-command OnMessage
	/// routes here. sState starts at -1 so an unread node differs from 0 (success) and 1 (failure).
	/// </summary>
	public GemTransNode():base(16,10)
    {
        sState = -1;
        sGemId = 0; 
    }
	
	/// <summary>
	/// Fields come off the cache in wire order, a short then an int. Swapping these lines would
	/// misread the reply.
	/// </summary>
	public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sGemId = cache.ReadInt();
    }
}

//宝石合成
public class GemComposeNode : CmdNode
{
    public short sState;//是否成功,0成功，1失败
    public int sOneId;//宝石1
    public int sTwoId;//宝石2
    public short sFaildNum;//失败个数
    public short sOneNum;//获得的宝石1个数
    public short sTwoNum;//获得的宝石2个数
    public GemComposeNode()
		: base(16, 11)
    {
        sState = -1;
        sOneId = 0;
        sTwoId = 0;
        sFaildNum = 0;
        sOneNum = 0;
        sTwoNum = 0;
    }

    /// <summary>
    /// Wire order is a short state, two int gem ids, then three shorts: failures, count of gem 1
    /// and count of gem 2.
    /// </summary>
    public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sOneId = cache.ReadInt();
        sTwoId = cache.ReadInt();
        sFaildNum = cache.ReadShort();
        sOneNum = cache.ReadShort();
        sTwoNum = cache.ReadShort();

    }
}


//装备
public class EquipDressNode:CmdNode
{
	
    public short sState;//是否成功
    public int sId;//装备ID
    public short sIndex;//装备部位
	
	public EquipDressNode():base(16,30)
    {
        sState = 0;
        sId = 0;
        sIndex = 0;
    }
	
	/// <summary>
	/// Unlike EquipInlayNode, the id here is read between the two shorts.
	/// </summary>
	public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sId = cache.ReadInt();
        sIndex = cache.ReadShort();
    }
}

//装备强化
public class EquipStrengthenNode : CmdNode
{
    public short sState;//是否成功
    public int sEquipId;//装备ID
   
    public short sRank;//装备强化后改变的Rank等级
    public short sRelv;//装备强化后改变的Relv等级
    public EquipStrengthenNode()
		: base(16, 31)
    {
        sState = 0;
        sEquipId = 0;
        sRank = 0;
        sRelv = 0;
    }
	
	public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sEquipId = cache.ReadInt();
        sRank = cache.ReadShort();
        sRelv = cache.ReadShort();
    }
}

//装备精炼
public class EquipRefiningNode : CmdNode
{
    public short sState;//是否成功
    public int sEquipId;//装备ID
   
    public short sRank;//装备强化后改变的Rank等级
    public short sRelv;//装备强化后改变的Relv等级
	
	public short sOneNum;//资质1
    public short sTwoNum;//资质2
    public short sThreeNum;//资质3
	
	/// <summary>
	/// No fields are initialised here, so until Read runs they hold C# defaults of 0. A 0 sState
	/// can't be told apart from a read success.
	/// </summary>
	public EquipRefiningNode()
        : base(16, 32)
    {

    }
	
	public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sEquipId = cache.ReadInt();
        sRank = cache.ReadShort();
        sRelv = cache.ReadShort();
		sOneNum= cache.ReadShort();
		sTwoNum = cache.ReadShort();
		sThreeNum = cache.ReadShort();
    }
}

//装备初始化
public class EquipInitNode : CmdNode
{
    public short sLen;
    public EquipLenList[] equipList;

    public EquipInitNode()
        : base(16, 29)
    {
        sLen = 0;
        
    }

    /// <summary>
    /// A short count comes first, then that many fixed-layout records. For example, sLen 2 reads 16
    /// ints and 14 shorts after it. sLen 0 gives an empty array and no further reads. A negative
    /// value makes the array allocation throw an OverflowException.
    /// </summary>
    public void Read(Cache cache)
    {
        sLen = cache.ReadShort();
		Debug.Log("初始化  read的时候  长度为 ： "+sLen);
        // The array is replaced on each Read, not appended to.
        equipList = new EquipLenList[sLen];
        for (int i = 0; i < sLen; i++)
        {
            // Because EquipLenList is a struct, equipList[i].field assigns straight into the array
            // element. A local copy would need writing back.
            equipList[i] = new EquipLenList();
            equipList[i].sEquipId = cache.ReadInt();
            equipList[i].sEquipIndex = cache.ReadShort();
            equipList[i].sRank = cache.ReadShort();
            equipList[i].sRelv = cache.ReadShort();
            // All four gem ids are read whatever this count says.
            equipList[i].sGemNum = cache.ReadShort();
            equipList[i].sGemOneId = cache.ReadInt();
            equipList[i].sGemTwoId = cache.ReadInt();
            equipList[i].sGemThreeId = cache.ReadInt();
            equipList[i].sGemFourId = cache.ReadInt();
            equipList[i].sOneId = cache.ReadInt();
            equipList[i].sOneNum = cache.ReadShort();
            equipList[i].sTwoId = cache.ReadInt();
            equipList[i].sTwoNum= cache.ReadShort();
            equipList[i].sThreeId= cache.ReadInt();
            equipList[i].sThreeNum = cache.ReadShort();
        }
    }

    //长度数据
    public struct EquipLenList
    {
        public int sEquipId;
        public short sEquipIndex;
        public short sRank;
        public short sRelv;
        public short sGemNum;//如果有镶嵌宝石数量
        public int sGemOneId;//宝石1
        public int sGemTwoId;//宝石2
        public int sGemThreeId;//宝石3
        public int sGemFourId;//宝石4
        public int sOneId;//资质1
        public short sOneNum;
        public int sTwoId;//资质2
        public short sTwoNum;
        public int sThreeId;//资质3
        public short sThreeNum;
    }
}



/// <summary>
/// Has the same leading fields as EquipLenList but lacks the third aptitude pair. It is a plain
/// class with no Read, so it never reads from the cache itself.
/// </summary>
public class EquipInfoNode
{
    public int sEquipId;
    public short sEquipIndex;
    public short sRank;
    public short sRelv;
    public short sGemNum;//如果有镶嵌宝石数量
    public int sGemOneId;//宝石1
    public int sGemTwoId;//宝石2
    public int sGemThreeId;//宝石3
    public int sGemFourId;//宝石4
    public int sOneId;
    public short sOneNum;
    public int sTwoId;
    public short sTwoNum;
}

//装备镶嵌
public class EquipInlayNode : CmdNode
{
    public short sState;//是否成功
    public short sOperation;//操作
    public short sIndex;//部位
    public int sId;//装备ID
    public EquipInlayNode()
		: base(16, 34)
    {
        sState = 0;
        sOperation =0;
        sIndex = 0;
        sId = 0;
    }
	
	/// <summary>
	/// Three shorts come first, then the int id. This order differs from EquipDressNode's layout
	/// even though both carry an id and a slot.
	/// </summary>
	public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sOperation = cache.ReadShort();
        sIndex = cache.ReadShort();
        sId = cache.ReadInt();
    }
}
