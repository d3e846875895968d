/*
 * Describes one bag item and reads it from a message in a fixed field order. It also serves as a
 * comparer that orders items by template ID.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Lib.Log;
using System.Collections.Generic;

public class ItemInfoNode : IComparer<ItemInfoNode>
{
    /// <summary>
    /// Codes start at 1, and sType stores them as a byte.
    /// </summary>
    public enum ITEM_TYPE
    {
        WEAPON = 1,//武器
        EQUIP,//橙装
        BOOK,//书籍（技能书）
        GEM,//宝石
        USE_ITEM,//消耗品（包括货币）
        SHOP_ITEM//特殊物品（不显示）
    }

    public int nInstanceID;		// 装备在服务器的实例ID 
    public int nTemplateID;		// 装备的模板ID
    public byte sType;			// 装备的类型ID
    public short sNum;			// 装备数量，如果是消耗品
    public byte sPos;			// 所在包裹位置，0-100
    public int nLeftTime;
    public string strName;		// 名字

    /// <summary>
    /// Shared static logger; MoneyInfoNode also writes its errors through it.
    /// </summary>
    public static Assets.Script.Lib.Log.Logger log = LoggerFactory.GetInstance().GetLogger(typeof(ItemInfoNode));

    public ItemInfoNode()
    {
        nInstanceID = 0;
        nTemplateID = 0;
        sType = 0;
        sNum = 0;
        sPos = 0;
        nLeftTime = 0;
        strName = string.Empty;
    }

    /// <summary>
    /// Reads int, int, byte, short, byte, int, then string. This order must match the message
    /// layout, or every later field is misread.
    /// </summary>
    public void Read(Cache cache)
    {
        nInstanceID = cache.ReadInt();
        nTemplateID = cache.ReadInt();
        sType = cache.ReadByte();
        sNum = cache.ReadShort();
        sPos = cache.ReadByte();
        nLeftTime = cache.ReadInt();
        strName = cache.ReadString();
    }

    public int Compare(ItemInfoNode x, ItemInfoNode y)
    {
        // Compares template IDs only, so items of the same template are treated as equal whatever
        // their slot or count.
        return x.nTemplateID.CompareTo(y.nTemplateID);
    }
}
