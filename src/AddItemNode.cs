/*
 * Decodes an item-added message, a short count followed by that many item records, and checks
 * whether the one added item has template ID 60003.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 增加道具
/// </summary>
public class AddItemNode : CmdNode
{
    public short sNum;//增加数量    
    public List<ItemInfoNode> itemArr;//增加的道具数组
    public AddItemNode() : base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.ADD_ITEM)
    {
        sNum = 0;
        itemArr = new List<ItemInfoNode>();
    }

    public void Read(Cache cache)
    {
        sNum = cache.ReadShort();
        // When the count is zero or negative, no records are read and the previous list stays as
        // it was.
        if (sNum > 0)
        {
            itemArr.Clear();
            for (int i = 0; i < sNum; i++)
            {
                ItemInfoNode item = new ItemInfoNode();
                item.Read(cache);
                itemArr.Add(item);
            }
        }
    }


    /// <summary>
    /// 判断是否为打孔剂
    /// </summary>
    public bool IsHoleMaker()
    {
        // itemArr[0] is only read when the count is exactly one.
        if (sNum == 1 && itemArr[0].nTemplateID == 60003)//是打孔剂
        {
            return true;
        }

        return false;
         
    }
}
