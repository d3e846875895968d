/*
 * Parses the sub-id 10 reply, which carries only a single result short.
 */
using UnityEngine;

public class PartnerMakeDrugNode : CmdNode
{
    public short sResult;

    public PartnerMakeDrugNode()
        : base(24, 10)
    {
        sResult = 0;
    }

    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        Debug.Log("侠义丹合成:" + sResult);
    }
}
