/*
 * Decodes a deletion message: a short count followed by that many PosInfo entries. Each entry
 * holds a slot and the count remaining there, read as two shorts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 删除道具
/// </summary>
public class DeleteItemNode : CmdNode
{

    public short sArrLen;                       //道具数组长度
    public List<PosInfo> posList; //道具和数量列表
    public DeleteItemNode()
        : base((int)CommandModule.CMD_MODULE_ITEM, (int)CommandID.DELETE_ITEM)
    {
        sArrLen = 0;
        posList = new List<PosInfo>();
    }

    public void Read(Cache cache)
    {
        sArrLen = cache.ReadShort();
        Debug.Log("删除个数:" + sArrLen);
        // A non-positive count only logs a warning. The list is still cleared, and the loop reads
        // nothing.
        if(sArrLen <= 0)
            Debug.LogWarning("未删除道具");

        posList.Clear();
        for (short i = 0; i < sArrLen; i++)
        {
            PosInfo info = new PosInfo();
            info.Read(cache);
            posList.Add(info);
        }
    }

    public class PosInfo
    {
        public short sPos;//位置
        /// <summary>
        /// ItemMessage removes the slot from the bag when this value is zero or less.
        /// </summary>
        public short sNum;//剩余数量
        public PosInfo()
        {
            sPos = 0;
            sNum = 0;

        }

        public void Read(Cache cache)
        {
            sPos = cache.ReadShort();
            sNum = cache.ReadShort();
        }
    }
}
