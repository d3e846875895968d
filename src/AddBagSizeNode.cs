/*
 * Holds the server's reply to a bag-size increase: a status followed by the new bag size, both
 * read as shorts in that order.
 */
using UnityEngine;
/// <summary>
/// 背包大小
/// </summary>
public class AddBagSizeNode : CmdNode
{
    public short sState;    //增加背包大小返回状态
    public short sBagSize;  //增加后的背包大小
    public AddBagSizeNode():base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.ADD_BAG_SIZE)
    {
        sState = 0;
        sBagSize = 0;
    }
  
    public void Read(Cache cache)
    {
        sState = cache.ReadShort();
        sBagSize = cache.ReadShort();
    }
}
