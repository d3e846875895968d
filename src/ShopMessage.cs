/*
 * Dispatches shop-related network sub-messages. OnMessage picks a handler by sub-code. Each
 * handler parses the reply from the receive cache of m_GameSocket into one of three reusable
 * nodes, then calls ReceiveTest.LockMsgMethod with the matching ReceiveState. The nodes are
 * created once in the constructor and overwritten on every read, so readers only ever see the
 * latest reply. m_GameSocket must be assigned before any message arrives, because each handler
 * dereferences it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMessage
{
    public GameSocket m_GameSocket = null;
    public ShopBuyInfoNode m_shopBuyInfoNode;
    public ShopBuyInfoNode m_bwShopBuyInfoNode;
    public ShopItemInfo m_shopItemInfoNode;

    public ShopMessage()
    {
        m_shopBuyInfoNode = new ShopBuyInfoNode();
        m_bwShopBuyInfoNode = new ShopBuyInfoNode();
        m_shopItemInfoNode = new ShopItemInfo();
    }

    public void OnMessage(int nSub)
    {
        // Unknown sub-codes are only logged, and no node is changed.
        switch(nSub)
        {
            case (int)EShopNet.SHOP_BUY_MSG:
                {
                    BuyShopItem_Event();
                }
                break;
            case (int)EShopNet.SHOP_BW_BUY_MSG:
                {
                    BuyBWShopItem_Event();
                }
                break;
            case (int)EShopNet.SHOP_ITEM_INFO_MSG:
                {
                    ShopItemInfo_Event();
                }
                break;
            default:
                Debug.Log("购买商城道具协议错误:" + nSub);
                break;
        }
    }

    private void BuyShopItem_Event()
    {
        m_shopBuyInfoNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.BuyShopItem);
    }

    private void BuyBWShopItem_Event()
    {
        Debug.Log("BuyBWShopItem_Event");
        m_bwShopBuyInfoNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.BuyBWShopItem);
    }

    private void ShopItemInfo_Event()
    {
        Debug.Log("ShopItemInfo_Event");
        m_shopItemInfoNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.ShopItemInfo);
    }
}

public class ShopBuyInfoNode
{
    public short sResult;

    public ShopBuyInfoNode()
    {
        sResult = 0;
    }

    /// <summary>
    /// The buy reply carries a single short result code, which replaces the previous one.
    /// </summary>
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        Debug.Log("商城购买道具结果:" + sResult);
    }
}

public class ShopItemInfo
{
    public short sLen;
    public List<ItemInfo> itemList;

    public ShopItemInfo()
    {
        sLen = 0;
        itemList = new List<ItemInfo>();
    }

    /// <summary>
    /// Reads a short count, then that many item records in order; for example, a count of 2 reads
    /// two records. The list is cleared first, so a count of zero or less leaves it empty.
    /// </summary>
    public void Read(Cache cache)
    {
        sLen = cache.ReadShort();
        Debug.Log("shop item len:" + sLen);
        itemList.Clear();
        
        for (short index = 0; index < sLen; index++)
        {
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.Read(cache);
            itemList.Add(itemInfo);
        }
    }
    
    public class ItemInfo
    {
        public int nTemplateID;
        public byte bDiscount;
        public short sPrice;
        public string strName;

        public ItemInfo()
        {
            nTemplateID = 0;
            bDiscount = 0;
            sPrice = 0;
            strName = string.Empty;
        }

        /// <summary>
        /// The read order must match the wire layout: an int template id, a byte discount, a short
        /// price, then a string name.
        /// </summary>
        public void Read(Cache cache)
        {
            nTemplateID = cache.ReadInt();
            bDiscount = cache.ReadByte();
            sPrice = cache.ReadShort();
            strName = cache.ReadString();
        }
    }
}
