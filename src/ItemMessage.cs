/*
 * Routes item-module sub-commands to handlers. Each handler decodes the payload from the socket's
 * receive cache, updates the shared bag or money state and passes the decoded node to
 * ReceiveTest.LockDataMethod. The bag, money, gain and queue nodes live as long as this object,
 * while most other replies are decoded into a fresh node per message. The constructor does not set
 * m_gameSocket, and every handler reads from its cache, so it must be assigned before the first
 * OnMessage call.
 */
using UnityEngine;
using Assets.Script.Lib.Log;

/// <summary>
/// 道具数据处理类(包括背包信息)
/// </summary>
public class ItemMessage
{
    public BagInfoNode m_bagInfoNode;
    public MoneyInfoNode m_moneyInfoNode;
    public ItemAddNumNode m_itemAddNumNode;
    public FloatingQueueNode m_floatingQueueNode;
    public GameSocket m_gameSocket;

    private Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(ItemMessage));
    public ItemMessage()
    {
        m_bagInfoNode = new BagInfoNode();
        m_moneyInfoNode = new MoneyInfoNode();
        m_itemAddNumNode = new ItemAddNumNode();
        m_floatingQueueNode = new FloatingQueueNode();
    }

    /// <summary>
    /// A sub-command ID with no case leaves the receive cache unread.
    /// </summary>
    public void OnMessage(int nSub)
    {
        switch (nSub)
        {
            case (int)CommandID.BAG_INFO:
                BagInfo_Event();
                break;
            case (int)CommandID.USE_ITEM:
                UseItem_Event();
                break;
            case (int)CommandID.SELL_ITEM:
                SellItem_Event();
                break;
            case (int)CommandID.ADD_ITEM:
                AddItem_Event();
                break;
            case (int)CommandID.ADD_BAG_SIZE:
                OpenBagSize_Event();
                break;
            case (int)CommandID.SORT_BAG:
                SortItem_Event();
                break;
            case (int)CommandID.DELETE_ITEM:
                DeleteItem_Event();
                break;
            case (int)CommandID.UPDATE_MONEY:
                UpdateMoney_Event();
                break;
            case (int)CommandID.MAKE_ITEM:
                MakeItem_Event();
                break;
        }
    }

    private void BagInfo_Event()
    {
        Debug.Log("背包信息");         
        // Read appends items to the current list, so this adds to whatever the bag already holds.
        m_bagInfoNode.Read(m_gameSocket.m_RecvCache);

        ReceiveTest.LockDataMethod(m_bagInfoNode);
    }

    private void UseItem_Event()
    {
        UseItemNode useItemNode = new UseItemNode();
        useItemNode.Read(m_gameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(useItemNode);
    }

    private void AddItem_Event()
    {
        AddItemNode addNode = new AddItemNode();
        addNode.Read(m_gameSocket.m_RecvCache);
        // Cleared for each message so the hash holds only this message's gains.
        m_itemAddNumNode.Clear();
        for (short i = 0; i < addNode.sNum; i++)
        {
            ItemInfoNode item = addNode.itemArr[i];
            // A matching slot means the record carries the new total for that slot, so the gain is
            // the new count minus the old one. With 3 in the bag and 7 incoming, the gain is 4.
            if (m_bagInfoNode.GetItemInfoByPos(item.sPos) != null)//如果原来存在道具
            {
                int itemInBag = m_bagInfoNode.GetItemInfoByPos(item.sPos).sNum;
                int itemAll = item.sNum;
                int itemMinus = itemAll - itemInBag;

                Debug.Log("itemAll  is  :  " + itemAll + "   itemInBag  is  :  " + itemInBag + "   itemMinus  is  :  " + itemMinus + "   itemId  is  : " + item.nTemplateID );

                // Gains are summed per template, so two slots of one template in a message add
                // into a single entry.
                if (!m_itemAddNumNode.itemAddHash.ContainsKey(item.nTemplateID))
                {
                    m_itemAddNumNode.itemAddHash.Add(item.nTemplateID, itemMinus);
                }
                else
                {
                    m_itemAddNumNode.itemAddHash[item.nTemplateID] = (int)m_itemAddNumNode.itemAddHash[item.nTemplateID] + itemMinus;
                }

                // Runs after the difference is taken, because it overwrites the count that the
                // difference is based on.
                m_bagInfoNode.SetItemNumByPos(item.sPos, item.sNum);
            }
            else//如果原来不存在道具
            {
                // A new slot adds its full count as the gain.
                if (!m_itemAddNumNode.itemAddHash.ContainsKey(item.nTemplateID))
                {
                    m_itemAddNumNode.itemAddHash.Add(item.nTemplateID, (int)item.sNum);
                }
                else
                {
                    m_itemAddNumNode.itemAddHash[item.nTemplateID] = (int)m_itemAddNumNode.itemAddHash[item.nTemplateID] + item.sNum;
                }

                Debug.Log("if new item   num  is   :  " + item.sNum + "     item pos is  : " + item.sPos);

                // The received record joins the bag, and sItemNum is resynced so later lookups see
                // it.
                m_bagInfoNode.itemArr.Add(item);
                m_bagInfoNode.sItemNum = (short)m_bagInfoNode.itemArr.Count;
            }
        }
        ReceiveTest.LockDataMethod(addNode);
        Debug.Log("来了新道具   浮动字显示！");
    }

    /// <summary>
    /// 整理背包
    /// </summary>
    private void SortItem_Event()
    {
        Debug.Log("-----------------整理背包");
        // The bag is emptied first because ReadSortBag appends. The notification that follows
        // carries only the module and command IDs.
        m_bagInfoNode.ClearBag();
        m_bagInfoNode.ReadSortBag(m_gameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(new CmdNode((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.SORT_BAG));
    }

    /// <summary>
    /// 售卖道具
    /// </summary>
    private void SellItem_Event()
    {
        Debug.Log("-----------------出售道具");
        SellItemNode sellNode = new SellItemNode();
        sellNode.Read(m_gameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(sellNode);
    }

    /// <summary>
    /// 增加背包格子
    /// </summary>
    private void OpenBagSize_Event()
    {
        Debug.Log("-----------------增加背包格子");
        AddBagSizeNode addBagNode = new AddBagSizeNode();
        addBagNode.Read(m_gameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(addBagNode);
    }

    /// <summary>
    /// 删除道具响应事件
    /// </summary>
    private void DeleteItem_Event()
    {
        Debug.Log("-----------------删除道具");
        DeleteItemNode deleteNode = new DeleteItemNode();
        deleteNode.Read(m_gameSocket.m_RecvCache);

        // For each entry, the inner loop finds the first bag item in that slot and sets its
        // remaining count. At zero or below the item is removed, and break stops the scan once the
        // removal has shifted the list.
        for (int i = 0; i < deleteNode.sArrLen; i++)
        {
            for (short j = 0; j < m_bagInfoNode.sItemNum; j++)
            {
                if (m_bagInfoNode.itemArr[j].sPos == deleteNode.posList[i].sPos)
                {
                    Debug.Log("删除道具：" + deleteNode.posList[i].sPos + " 剩余数量:" + deleteNode.posList[i].sNum);
                    m_bagInfoNode.itemArr[j].sNum = deleteNode.posList[i].sNum;
                    if (m_bagInfoNode.itemArr[j].sNum <= 0)
                    {
                        m_bagInfoNode.itemArr.RemoveAt(j);
                        m_bagInfoNode.sItemNum = (short)m_bagInfoNode.itemArr.Count;
                    }
                    break;
                }
            } 
        }

        ReceiveTest.LockDataMethod(deleteNode);
    }

    private void UpdateMoney_Event()
    {
        log.Debug("更新货币信息");
        // Read compares new amounts with the stored ones before overwriting them, which is why
        // this one money node is kept across messages.
        m_moneyInfoNode.Read(m_gameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_moneyInfoNode);
    }

    /// <summary>
    /// 合成道具响应事件
    /// </summary>
    private void MakeItem_Event()
    {
        MakeItemNode makeItemNode = new MakeItemNode();
        makeItemNode.Read(m_gameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(makeItemNode);

        // bResult stays at byte.MaxValue until Read replaces it.
        Debug.Log("合成道具结果:" + makeItemNode.bResult);
    }

}
