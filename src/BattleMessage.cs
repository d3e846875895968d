/*
 * Decodes battle sub-messages from the game socket's receive cache into reusable node fields,
 * dispatching on the sub-command number in OnMessage. When either BattleTrain training flag is
 * set, the request, round-start, round and result nodes are not read from the socket; round data
 * instead comes from BattleTrain queues, which are refilled on demand. Each round message is
 * copied into a dictionary keyed by round number, so earlier rounds survive the next overwrite of
 * the shared node. m_GameSocket must be assigned before OnMessage, since the handlers read from
 * its receive cache.
 */
using System.Collections.Generic;
using Assets.Script.Lib.Log;
using UnityEngine;

#region // ------------- BattleMessage成员 -------------

public class BattleMessage     // 战斗通讯模块
{
    public BattleRequestNode m_BattleRequestNode;
    public BattleFailNode m_BattleFailNode;
    public BattleRoundStartNode m_BattleRoundStartNode;
    public BattleInfoNode m_BattleInfoNode;
    public BattleEndNode m_BattleEndNode;
    public BattlePartnerNode m_BattleParentNode;
    public ImmediatelyBattleEndNode m_ImmediatelyBattleEndNode;
    public PartnerAutoNode partnerAutoNode;  

    public GameSocket m_GameSocket;
    public int[] m_BuffList;
    //------------------------------------------------------------------
    private Logger log = LoggerFactory.GetInstance().GetLogger(typeof(BattleMessage));
    /// <summary>
    /// Holds a copy of each round's BattleInfoNode, keyed by round number; only the first message
    /// for a round is kept.
    /// </summary>
    public Dictionary<int, BattleInfoNode> m_ListBattleRoundStartNode = new Dictionary<int, BattleInfoNode>();
    public Dictionary<int, BattleRoundStartNode> m_dicBattleStartNode = new Dictionary<int, BattleRoundStartNode>();

    /// <summary>
    /// Every node is created once here and refilled in place by each message, which is why the
    /// round handlers store copies.
    /// </summary>
    public BattleMessage()
    {
        m_BattleRequestNode = new BattleRequestNode();
        m_BattleFailNode = new BattleFailNode();
        m_BattleRoundStartNode = new BattleRoundStartNode();
        m_BattleInfoNode = new BattleInfoNode();
        m_BattleEndNode = new BattleEndNode();
        m_BattleParentNode = new BattlePartnerNode();
        m_ImmediatelyBattleEndNode = new ImmediatelyBattleEndNode();
        partnerAutoNode = new PartnerAutoNode();
    }


    /// <summary>
    /// Sub-commands without a case, such as 9, are ignored with no log.
    /// </summary>
    public void OnMessage(int nSub)
    {
        switch (nSub)
        {
            case 1:     // 战斗数据初始化
                BattleInitation();
                break;
            case 2:          // 开始战斗失败
                BattleFail();
                break;
            case 3:   // 出手方战斗数据
                BattleRound();
                break;
            case 4:          // 被击方战斗数据
                BattleInfo();
                break;
            case 5:        // 战斗结算
                BattleResult();
                break;
            case 6:       // 战斗中宠物出手方
                BattlePartner();
                break;
            case 7:       // 立即终止战斗
                ImmediatelyBattleEnd();
                break;
            case 8:           // 世界boss赋给玩家的buff列表
                Battle_Buff_List();
                break;
            case 10:          // 宠物付自动战斗开关
                Battle_Partner_Auto();
                break;
        }
    }

    void BattleInitation()
    {
        // When offline, the message is dropped before any read or hand-off.
        if (!UIGameMainInterfaceHandle.m_IsOnLine)
        {
            return;
        }
		// In training, the request node keeps whatever was Set into it elsewhere and is handed on
		// unchanged.
		if (!BattleTrain.bTrainBattle1 && !BattleTrain.bTrainBattle2)
		{
			m_BattleRequestNode.Read(m_GameSocket.m_RecvCache);
		}
		ReceiveTest.LockDataMethod(m_BattleRequestNode);
	}

    void BattleFail()
    {
		m_BattleFailNode.Read(m_GameSocket.m_RecvCache);	
    }
	
    void BattleRound()
    {
		if (!BattleTrain.bTrainBattle1 && !BattleTrain.bTrainBattle2)
		{
			m_BattleRoundStartNode.Read(m_GameSocket.m_RecvCache);
		}
		else
		{
			// The queue for the active training mode is refilled only when it is empty. If it is
			// still empty afterwards, the node keeps the previous round's data, which then lands
			// in the duplicate-round branch below.
			if (MainScript.GetAnchor.GetComponent<BattleTrain>().m_startQuene.Count == 0)
			{
				if (BattleTrain.bTrainBattle1)
				{
					MainScript.GetAnchor.GetComponent<BattleTrain>().GetBattleStart1();
				}
				else if (BattleTrain.bTrainBattle2)
				{
					MainScript.GetAnchor.GetComponent<BattleTrain>().GetBattleStart2();
				}
			}
			if (MainScript.GetAnchor.GetComponent<BattleTrain>().m_startQuene.Count > 0)
			{
				m_BattleRoundStartNode.Set(MainScript.GetAnchor.GetComponent<BattleTrain>().m_startQuene.Dequeue());
			}
		}
		
        // A copy is stored because m_BattleRoundStartNode is overwritten by the next message;
        // storing the field itself would make every entry the same object.
        BattleRoundStartNode node = new BattleRoundStartNode(m_BattleRoundStartNode);
        log.Debug("开始回合:" + node.m_sRound);
        log.Debug("出手方的HP值更新:" + node.m_nHp);
        // For example, two messages for round 3 keep the first one and only log the second.
        if (!m_dicBattleStartNode.ContainsKey(node.m_sRound))
        {
            m_dicBattleStartNode.Add(node.m_sRound, node);
        }
        else
        {
            log.Debug("m_dicBattleStartNode已存在回合数:" + node.m_sRound);
        }
        if (m_dicBattleStartNode == null)
        {
            log.Debug("回合信息m_dicBattleStartNode = null");
        }
        // The round is handed on only while BattleHandle.m_bBattleState is false; otherwise it is
        // just stored.
        if (BattleHandle.m_bBattleState == false)
        {
            ReceiveTest.LockDataMethod(node);
        }

    }

    void BattleInfo()
    {
		if (!BattleTrain.bTrainBattle1 && !BattleTrain.bTrainBattle2)
		{
			m_BattleInfoNode.Read(m_GameSocket.m_RecvCache);
		}
		else
		{
			if (MainScript.GetAnchor.GetComponent<BattleTrain>().m_roundQuene.Count == 0)
			{
				if (BattleTrain.bTrainBattle1)
				{
					MainScript.GetAnchor.GetComponent<BattleTrain>().GetBattleRound1();
				}
				else if (BattleTrain.bTrainBattle2)
				{
					MainScript.GetAnchor.GetComponent<BattleTrain>().GetBattleRound2();
				}
			}
			if (MainScript.GetAnchor.GetComponent<BattleTrain>().m_roundQuene.Count > 0)
			{
				BattleInfoNode roundNode = MainScript.GetAnchor.GetComponent<BattleTrain>().m_roundQuene.Dequeue();
				log.Debug("attackID:" + roundNode.m_nAttackID);
				m_BattleInfoNode.Set(roundNode);
			}
		}
        // As in BattleRound, the copy protects the stored entry from the next Read or Set; a
        // second message for a round already stored is logged and dropped.
        BattleInfoNode node = new BattleInfoNode(m_BattleInfoNode);
        log.Debug("当前回合数:" + m_BattleInfoNode.m_sRound+" 攻击者ID:"+m_BattleInfoNode.m_nAttackID);
        if (!m_ListBattleRoundStartNode.ContainsKey(node.m_sRound))
        {
            m_ListBattleRoundStartNode.Add(node.m_sRound, node);
        }
        else
        {
            log.Debug("m_ListBattleRoundStartNode已存在回合:" + node.m_sRound);
        }
        if (m_ListBattleRoundStartNode == null)
        {
            log.Error("m_ListBattleRoundStartNode = null");
        }

    }

    void BattleResult()
    {
		if (!BattleTrain.bTrainBattle1 && !BattleTrain.bTrainBattle2)
		{
			m_BattleEndNode.Read(m_GameSocket.m_RecvCache);
		}

        // The end flag is set before the node is handed on.
        BattleHandle.m_bEndBattle = true;
        ReceiveTest.LockDataMethod(m_BattleEndNode);
    }

    void BattlePartner()
    {
        m_BattleParentNode.Read(m_GameSocket.m_RecvCache);
        log.Debug("BattleParent");
    }

    void ImmediatelyBattleEnd()
    {
        m_ImmediatelyBattleEndNode.Read(m_GameSocket.m_RecvCache);
        log.Debug("ImmediatelyBattleEnd");
    }

    void Battle_Buff_List()
    {
        log.Debug("世界bossBUFF列表");
        // A one-byte count is followed by that many ints. The array is replaced each time, so a
        // count of 0 leaves an empty list.
        int listcount = m_GameSocket.m_RecvCache.ReadByte();
        m_BuffList = new int[listcount];
        for (int i = 0; i < listcount; i++)
        {
            m_BuffList[i] = m_GameSocket.m_RecvCache.ReadInt();
            log.Debug("第" + i + "个buff:" + m_BuffList[i]);
        }
        ReceiveTest.LockDataMethod(new CmdNode(20, 8));

    }

    void Battle_Partner_Auto()
    {
        partnerAutoNode.Read(m_GameSocket.m_RecvCache);
    }
}

#endregion
