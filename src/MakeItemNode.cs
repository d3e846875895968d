/*
 * Holds the one-byte result of an item-making reply.
 */
using UnityEngine;

/// <summary>
/// 合成道具
/// </summary>
public class MakeItemNode : CmdNode
{
    public byte bResult;
    public MakeItemNode()
        : base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.MAKE_ITEM)
    {
        bResult = byte.MaxValue;
    }
    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
    }
}
