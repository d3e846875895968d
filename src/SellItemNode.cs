/*
 * Holds a sell reply: state, sale type, price and slot, read as short, short, int and short in
 * that order.
 */
using UnityEngine;
/// <summary>
/// 出售道具
/// </summary>
public class SellItemNode : CmdNode
{
    public short sState;    //出售状态
    public short sType;     //出售类型（道具/装备）
    public int nPrice;      //获得价格
    public short sPos;      //出售物品位置
    public SellItemNode()
        : base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.SELL_ITEM)
    {
        sState = 0;
        sType = 0;
        nPrice = 0;
        // A slot of -1 marks no slot, both at construction and after Clear.
        sPos = -1;
    }

    public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sType = cache.ReadShort();
        nPrice = cache.ReadInt();
        sPos = cache.ReadShort();
    }
    public void Clear()
    {
        sState = 0;
        sType = 0;
        nPrice = 0;
        sPos = -1;
    }
}
