/*
 * Parses the sub-id 8 reply, which holds a result short followed by the partner instance id.
 */
using UnityEngine;

public class PartnerBattleNode : CmdNode
{
    public short sResult;
    public int nInstanceID;

    public PartnerBattleNode()
        : base(24,8)
    {
        sResult = -1;
        nInstanceID = 0;
    }

    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        nInstanceID = cache.ReadInt();
        Debug.Log("伙伴出战结果:" + sResult);
    }
}
