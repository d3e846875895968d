/*
 * Keeps the client's copy of the bag: its capacity, an item count and the item list. The list is
 * filled from a message and then changed in place by lookups and count updates. Every search walks
 * only the first sItemNum entries, so sItemNum must track itemArr.Count. The methods here and in
 * ItemMessage reset it after each add or removal.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 背包信息
/// </summary>
public class BagInfoNode : CmdNode
{
    public short sBagSize;      //背包长度
    public short sItemNum;      //实际有多少道具
    public List<ItemInfoNode> itemArr;//道具数组

    public BagInfoNode()
        : base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.BAG_INFO)
    {
        sBagSize = 0;
        sItemNum = 0;
        itemArr = new List<ItemInfoNode>();
    }

    public void ClearBag()
    {
        sItemNum = 0;
        itemArr.Clear();
    }

    public ItemInfoNode GetItemInfoByPos(short pos)
    {
        // Returns the first item whose slot equals pos, or null when no slot matches.
        for (short i = 0; i < sItemNum; i++)
        {
            if (itemArr[i].sPos == pos)
            {
                return itemArr[i];
            }
        }

        return null;
    }

    public ItemInfoNode GetItemInfoByTid(int templateID)
    {
        for (short i = 0; i < sItemNum; i++)
        {
            if (itemArr[i].nTemplateID == templateID)
            {
                return itemArr[i];
            }
        }

        return null;
    }

    public int GetItemNumByTid(int templateID)
    {
        int count = 0;
        for (short i = 0; i < sItemNum; i++)
        {
            if (itemArr[i].nTemplateID == templateID)
            {
                // Adds up stack sizes across every slot holding the template; stacks of 5 and 3
                // give 8.
                count += itemArr[i].sNum;
            }
        }
        return count;
    }

    /// <summary>
    /// 设置道具数量
    /// </summary>
    public bool SetItemNumByPos(short pos, short num)
    {
        for (short i = 0; i < sItemNum; i++)
        {
            // pos is cast to byte before the compare, so only its low byte is matched against the
            // slot.
            if (itemArr[i].sPos == (byte)pos)
            {
                itemArr[i].sNum = num;
                // A count of zero or below removes the slot entirely. Returning right after
                // RemoveAt keeps the loop from reading an index that has shifted.
                if (num <= 0)
                {
                    itemArr.RemoveAt(i);
                    sItemNum = (short)itemArr.Count;
                }
                return true;
            }
        }

        return false;
    }

    public List<ItemInfoNode> GetGemList()
    {
        List<ItemInfoNode> gemList = new List<ItemInfoNode>();
        for (short i = 0; i < sItemNum; i++)
        {
            if (itemArr[i].sType == (byte)ItemInfoNode.ITEM_TYPE.GEM)
            {
                gemList.Add(itemArr[i]);
            }
        }

        return gemList;
    }

    public void Read(Cache cache)
    {
        sBagSize = cache.ReadShort();

        ReadSortBag(cache);

    }

    public void ReadSortBag(Cache cache)
    {
        sItemNum = cache.ReadShort();
        // Returns before reading items when the count is zero or negative. Items are appended to
        // itemArr, so SortItem_Event calls ClearBag first to replace the contents.
        if (sItemNum <= 0)
        {
            Debug.Log("没有道具");
            return;
        }

        for (short i = 0; i < sItemNum; i++)
        {
            ItemInfoNode item = new ItemInfoNode();
            item.Read(cache);
            itemArr.Add(item);
        }
        Debug.Log("读取道具结束，个数:" + sItemNum);
    }

    public void RefreshLeftTime()
    {
        int iCount = itemArr.Count;
        for (int i = 0; i < iCount; ++i)
        {
            // Subtracts 30 from each remaining time above 30. A time of 30 or less is left as it
            // is instead of reaching zero.
            if (itemArr[i].nLeftTime > 30)
            {
                itemArr[i].nLeftTime -= 30;
            }
        }
    }
    public bool IsBagFull()
    {
        // A bag size of zero never counts as full.
        if (sBagSize != 0 && sBagSize == sItemNum)
            return true;
        return false;
    }
}
