/*
 * Decodes the sub-commands of the server's MOVE command. OnMessage picks a handler by sub-command
 * id. Each handler fills a node by reading fields in a fixed order from the socket's receive
 * cache, then passes the node to ReceiveTest.LockDataMethod. Each node class binds itself to one
 * sub-command through its base constructor and only reads data. The order of reads in each Read
 * must match the wire layout, because the cache is consumed in sequence. The MoveListNode is kept
 * for the life of the object and cleared before each list read; the other handlers shown create a
 * new node per message.
 */
using System.Collections.Generic;

using UnityEngine;

public class MoveMessage
{
    /// <summary>
    /// Must be assigned before any message arrives, since every handler reads from its m_RecvCache.
    /// </summary>
    public GameSocket m_GameSocket;
    /// <summary>
    /// Created once in the constructor and refilled in place by each Move_List message, so any
    /// holder of this reference sees the newest list.
    /// </summary>
    public MoveListNode m_moveListNode;

    public MoveMessage()
    {
        m_moveListNode = new MoveListNode();
    }

    public void OnMessage(int nSub)
    {
        Debug.Log("MoveMessage 新招式 :" + nSub);

        // For a sub-command id not listed here, this method reads nothing from the cache.
        switch (nSub)
        {
            case (int)MoveSubCmd.Move_Learn: MoveLearn_Event(); break;
            case (int)MoveSubCmd.Move_Upgrade: MoveUpgrade_Event(); break;
            case (int)MoveSubCmd.Move_List: MoveList_Event(); break;
            case (int)MoveSubCmd.Equip_Move: EquipMove_Event(); break;
            case (int)MoveSubCmd.New_Tree: NewTree_Event(); break;
            case (int)MoveSubCmd.New_Bar: NewBar_Event(); break;
            case (int)MoveSubCmd.Discharge_Move: Discharge_Event(); break;
            case (int)MoveSubCmd.Move_Drag: MoveDrag_Event(); break;
        }
    }

    /// <summary>
    /// 招式学习
    /// </summary>
    public void MoveLearn_Event()
    {
        Debug.Log("MoveLearn_Event");
        MoveLearnNode m_node = new MoveLearnNode();
        m_node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_node);
    }

    /// <summary>
    /// 招式升级
    /// </summary>
    public void MoveUpgrade_Event()
    {
        Debug.Log("MoveUpgrade_Event");
        MoveUpgradeNode m_node = new MoveUpgradeNode();
        m_node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_node);
    }

    /// <summary>
    /// 获取招式套招列表
    /// </summary>
    public void MoveList_Event()
    {
        Debug.Log("MoveList_Event");
        // ReadTreeList only appends, so without this Clear a second list message would stack its
        // sets onto the first. barList needs no clearing because ReadBarList allocates a new array
        // each time.
        m_moveListNode.Clear();
        m_moveListNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_moveListNode);
    }


    /// <summary>
    /// 上招
    /// </summary>
    public void EquipMove_Event()
    {
        Debug.Log("EquipMove_Event");
        EquipMoveNode m_node = new EquipMoveNode();
        m_node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_node);
    }

    /// <summary>
    /// 新的Tree
    /// </summary>
    public void NewTree_Event()
    {
        Debug.Log("来了新技能");
        NewTreeNode m_node = new NewTreeNode();
        m_node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_node);
        Debug.Log("开始处理新技能");
    }

    /// <summary>
    /// 新的Bar
    /// </summary>
    public void NewBar_Event()
    {
        Debug.Log("解锁新的出招表");
        NewBarNode m_node = new NewBarNode();
        m_node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_node);
    }

    public void Discharge_Event()
    {
        Debug.Log("Discharge_Event");
        DischargeMoveNode m_node = new DischargeMoveNode();
        m_node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_node);
    }

    /// <summary>
    /// 拖拽招式
    /// </summary>
    public void MoveDrag_Event()
    {
        Debug.Log("MoveDrag_Event");
        MoveDragNode m_node = new MoveDragNode();
        m_node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_node);
    }
}

public class MoveLearnNode : CmdNode
{
    public short sState;
    public int nId;

    public MoveLearnNode() : base(CmdTable.MOVE, (byte)MoveSubCmd.Move_Learn)
    {
        // Starts at -1, the value the other nodes in this file comment as failure, until Read
        // overwrites it.
        sState = -1;
        nId = 0;
    }

    public void Read(Cache cache)
    {
        // Reads a short state and then an int id; this order must match the sender's layout.
        sState = cache.ReadShort();
        Debug.Log("sState   is   :  " + sState);
        nId = cache.ReadInt();
        Debug.Log("nId   is   :  " + nId);
    }
}

public class MoveUpgradeNode : CmdNode
{
    public short sState;   // 升级是否成功  0：成功  -1:失败
    public int nId;       //升级的id
    public short sPos;     //升级完在出招表的位置，如果不在出招表就传0

    public MoveUpgradeNode() : base(CmdTable.MOVE, (byte)MoveSubCmd.Move_Upgrade)
    {
        sState = -1;
        nId = 0;
        sPos = 0;
    }

    public void Read(Cache cache)
    {
        // Reads state, id and then bar position, in that order.
        sState = cache.ReadShort();
        Debug.Log("sState   is   :  " + sState);
        nId = cache.ReadInt();
        Debug.Log("升级的技能id为 ： " + nId);
        sPos = cache.ReadShort();
        Debug.Log("升级之后技能在出招表的位置（0不在出招表） : " + sPos);
    }
}

public class MoveListNode : CmdNode
{
    public short coverLen; //套招数
    public List<TreeListNode> treeList;  //招式的信息
    public short barLen; // 出招的数量
    public BarLenList[] barList;//出招的信息

    public MoveListNode() : base(CmdTable.MOVE, (byte)MoveSubCmd.Move_List)
    {
        coverLen = 0;
        barLen = 0;

        treeList = new List<TreeListNode>();
    }

    public void Read(Cache cache)
    {
        // The tree list is read before the bar list because both come one after the other from the
        // same cache.
        ReadTreeList(cache);
        ReadBarList(cache);
    }

    public void ReadTreeList(Cache cache)
    {
        coverLen = cache.ReadShort();
        Debug.Log("套招数 ： " + coverLen);

        // A count of zero or less reads no sets, but Read still goes on to read the bar list after
        // it.
        if (coverLen <= 0)
        {
            Debug.Log("套招数为0 ！！");
            return;
        }

        for (int i = 0; i < coverLen; i++)
        {
            TreeListNode m_node = new TreeListNode();
            m_node.Read(cache);
            treeList.Add(m_node);
        }
    }

    public void ReadBarList(Cache cache)
    {
        barLen = cache.ReadShort();
        // Each call replaces the array with one sized from the count. A count of 3 reads three
        // ints into entries 0 to 2, and a count of 0 gives an empty array.
        barList = new BarLenList[barLen];

        for (int i = 0; i < barLen; i++)
        {
            barList[i] = new BarLenList();
            barList[i].nId = cache.ReadInt();
            Debug.Log("出招栏  第 " + i + "个招式id为  ： " + barList[i].nId);
        }
    }

    /// <summary>
    /// Only the tree list is emptied; the counts and barList are overwritten by the next Read.
    /// </summary>
    public void Clear()
    {
        treeList.Clear();
    }


    // 出招协议的部分
    public struct BarLenList
    {
        public int nId;   //出招的id
    }
}

//套招的内容协议
public class TreeListNode
{
    public int nCoverId;  //套招的id
    public short sLen;//套招的招式数量
    public List<MoveMessageNode> moveMessageList;//套招招式数据

    public TreeListNode()
    {
        moveMessageList = new List<MoveMessageNode>();
    }

    /// <summary>
    /// Each set is an int id, a short count, then that many move records. A count of zero or less
    /// reads no records. Records are appended, and this node is new for each set in ReadTreeList.
    /// </summary>
    public void Read(Cache cache)
    {
        nCoverId = cache.ReadInt();
        Debug.Log("套招id为  ： " + nCoverId);
        sLen = cache.ReadShort();

        for (int i = 0; i < sLen; i++)
        {
            MoveMessageNode m_node = new MoveMessageNode(); //招式信息
            m_node.Read(cache);
            moveMessageList.Add(m_node);
        }
    }

}

//招式信息
public class MoveMessageNode
{
    public int nId;//招式id
    public short sLevel;//等级
    public short sPos;//出招栏的位置

    public void Read(Cache cache)
    {
        // Each move record is an int id, then a short level, then a short bar position.
        nId = cache.ReadInt();
        sLevel = cache.ReadShort();
        sPos = cache.ReadShort();
    }
}

//出招方式
public class EquipMoveNode : CmdNode
{
    public short sState;  // 上招是否成功  0：成功  -1:失败
    public short sBarIndex;  //出招的位置
    public int nMoveId;  //出招的id
    public short sDisLen;  //卸掉了某些招式
    public BarDisList[] disList;  //卸掉的招式的信息

    public EquipMoveNode() : base(CmdTable.MOVE, (byte)MoveSubCmd.Equip_Move)
    {
        sState = -1;
        sBarIndex = 0;
        nMoveId = 0;
        sDisLen = 0;
    }

    public void Read(Cache cache)
    {
        // Reads state, bar slot and move id, then a short count followed by that many unequipped
        // move ids. disList is reallocated on every Read, so a count of 0 yields an empty array.
        sState = cache.ReadShort();
        sBarIndex = cache.ReadShort();
        nMoveId = cache.ReadInt();
        sDisLen = cache.ReadShort();
        disList = new BarDisList[sDisLen];

        for (int i = 0; i < sDisLen; i++)
        {
            disList[i] = new BarDisList();
            disList[i].nDisId = cache.ReadInt();
        }
    }

    public struct BarDisList
    {
        public int nDisId;    //卸下来的招式的id
    }
}

//解锁新的Tree
public class NewTreeNode : CmdNode
{
    public int nId;    //解锁的套招的id

    public NewTreeNode() : base(CmdTable.MOVE, (byte)MoveSubCmd.New_Tree)
    {
        nId = 0;
    }

    public void Read(Cache cache)
    {
        nId = cache.ReadInt();
    }
}

//解锁新的出招栏
public class NewBarNode : CmdNode
{
    public short sIndex;  // 0为开启出招栏  1为开启出招区1 ， 2为开启出招区2

    public NewBarNode() : base(CmdTable.MOVE, (byte)MoveSubCmd.New_Bar)
    {
        sIndex = -1;
    }

    public void Read(Cache cache)
    {
        sIndex = cache.ReadShort();
    }

}

public class DischargeMoveNode : CmdNode
{
    public short sState;  // 0：成功  -1:失败
    public short sBarIndex;  //出招的位置
    public int nMoveId;  //出招的id

    public DischargeMoveNode() : base(CmdTable.MOVE, (byte)MoveSubCmd.Discharge_Move)
    {
        sState = -1;
        sBarIndex = 0;
        nMoveId = 0;
    }

    public void Read(Cache cache)
    {
        // Same first three fields in the same order as EquipMoveNode, with no list after them.
        sState = cache.ReadShort();
        sBarIndex = cache.ReadShort();
        nMoveId = cache.ReadInt();
    }

}
