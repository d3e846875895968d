/*
 * Holds a use-item reply: a result code and then the slot used, each read as a short.
 */
using UnityEngine;
/// <summary>
/// 使用道具
/// </summary>
public class UseItemNode : CmdNode
{
    public short sResult;       //是否成功(-1=失败 //0=成功)
    public short sPos;          //使用的道具位置
    public UseItemNode():base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.USE_ITEM)
    {
        sResult = 0;
        // A slot of -1 means no slot; Clear restores this default.
        sPos = -1;
    }
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        sPos = cache.ReadShort();
    }
    public void Clear()
    {
        sResult = 0;
        sPos = -1;
    }
   
}
