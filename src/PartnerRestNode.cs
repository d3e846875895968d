/*
 * Parses the sub-id 9 reply, which carries only a partner instance id.
 */
using UnityEngine;

public class PartnerRestNode : CmdNode
{
    public int nInstanceID;
    public PartnerRestNode()
        : base(24,9)
    {
        nInstanceID = 0;
    }

    public void Read(Cache cache)
    {
        nInstanceID = cache.ReadInt();
        Debug.Log("伙伴休息:" + nInstanceID);
    }
}
