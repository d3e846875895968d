/*
 * Tracks currency amounts by type and, after the first update, queues a floating text for each
 * currency that rose. The constructor fills name and icon tables keyed by type number and seeds
 * each listed money type at zero. Read then overwrites the amounts. isFirst makes the first
 * snapshot produce no gain texts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 货币信息
/// </summary>
public class MoneyInfoNode : CmdNode
{
    public short sLen;                                  //货币类型种数

    public Dictionary<MoneyType, int> moneyMap;
    public Dictionary<MoneyType, int> moneyMinus;
    public Dictionary<int, string> resourceMap;
    public Dictionary<int, string> resourceIconMap;

    /// <summary>
    /// Starts true and is set false at the end of every Read.
    /// </summary>
    public bool isFirst = true;

    public MoneyInfoNode()
        : base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.UPDATE_MONEY)
    {
        sLen = 0;

        moneyMap = new Dictionary<MoneyType, int>();
        resourceMap = new Dictionary<int, string>();
        resourceIconMap = new Dictionary<int, string>();
        InitResourceIconMap();
        InitResourceMap();
        InitMoneyMap();
    }

    public void Read(Cache cache)
    {
        sLen = cache.ReadShort();

        for (short i = 0; i < sLen; i++)
        {
            short sMoneyType = cache.ReadShort();
            // An unknown type is logged, but its amount is still read and stored, which keeps the
            // cache aligned for the next entry.
            if (!moneyMap.ContainsKey((MoneyType)sMoneyType))
            {
                ItemInfoNode.log.Error("error moeny type:" + sMoneyType);
            }
            int MoneyMinus = 0;
            int readMoney = cache.ReadInt();//接受后台发送过来的money数量
            // Example: a stored 100 and a read 150 give a gain of 50, so the type's name plus " +
            // 50" is queued. Drops and unchanged amounts queue nothing.
            if (!isFirst && moneyMap.ContainsKey((MoneyType)sMoneyType))
            {
                //MoneyMinus是读取到的数量减去上一次的数量
                MoneyMinus = readMoney - moneyMap[(MoneyType)sMoneyType];
                if (MoneyMinus > 0)
                {
                //动态增加浮动字跳动
                    string str = resourceMap[sMoneyType] + " + " + MoneyMinus;

                    UIGameBagHandle.FloatQueue.Enqueue(str);
                }
            }
            // Stores the read amount even on the first pass, so it becomes the baseline for the
            // next comparison.
            moneyMap[(MoneyType)sMoneyType] = readMoney;
        }
        isFirst = false;
    }

    void InitResourceMap()
    {
        resourceMap.Add(1, "元宝");
        resourceMap.Add(2, "银两");
        resourceMap.Add(3, "修为");
        resourceMap.Add(4, "历练");
        resourceMap.Add(5, "江湖令");
        resourceMap.Add(6, "阅历");
        resourceMap.Add(7, "血玉");
        resourceMap.Add(8, "声望");
        resourceMap.Add(9, "经验");
        resourceMap.Add(10, "黑白令");
    }

    void InitResourceIconMap()
    {
        resourceIconMap.Add(1, "icn_gold");
        resourceIconMap.Add(2, "icn_silver");
        resourceIconMap.Add(3, "icn_cul");
        resourceIconMap.Add(4, "icn_pra");
        resourceIconMap.Add(5, "icon_60006");
        resourceIconMap.Add(6, "icn_yueli");
        resourceIconMap.Add(7, "icn_jade");
        resourceIconMap.Add(8, "icn_prestige");
        resourceIconMap.Add(10, "icn_bw");
    }

    void InitMoneyMap()
    {
        moneyMap.Add(MoneyType.MT_GOLD, 0);
        moneyMap.Add(MoneyType.MT_COIN, 0);
        moneyMap.Add(MoneyType.MT_CULTURE, 0);
        moneyMap.Add(MoneyType.MT_EXPERIENCE, 0);
        moneyMap.Add(MoneyType.MT_TOKEN, 0);
        moneyMap.Add(MoneyType.MT_PRACTICE, 0);
        moneyMap.Add(MoneyType.MT_BLOODSTONE, 0);
        moneyMap.Add(MoneyType.MT_REPUTATION, 0);
        moneyMap.Add(MoneyType.MT_BW, 0);
    }

    /// <summary>
    /// Also removes the seeded entries, and isFirst is not reset. A type is known again only once a
    /// later Read stores it.
    /// </summary>
    public void Clear()
    {
        sLen = 0;
        moneyMap.Clear();
    }
}
