/*
 * Parses the sub-id 2 reply, which is a result short followed by the partner instance id.
 */
using UnityEngine;

//邀请伙伴
public class PartnerInvitedNode : CmdNode
{
    //sResult 2 正常 5 伙伴出走
    public short sResult; //邀请伙伴结果
    public int nInstanceID; //伙伴实例ID
    public PartnerInvitedNode()
        : base(24, 2)
    {
        sResult = 0;
        nInstanceID = 0;
    }

    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        nInstanceID = cache.ReadInt();
        Debug.Log("邀请伙伴id:" + nInstanceID + " 状态:" + sResult);
    }
}
