/*
 * Parses the partner list reply, which is a count followed by that many PartnerNode records, and
 * answers whether a given template id is among them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartnerInfoNode : CmdNode
{
    public short sPartnerNum;
    public List<PartnerNode> arrPartner;

    public PartnerInfoNode():base(24,0)
	{
        sPartnerNum = 0;
        arrPartner = new List<PartnerNode>();
	}
	
	public void Read(Cache	cache)
	{
        sPartnerNum = cache.ReadShort();
        // A count of zero or less returns before the list is cleared, so arrPartner keeps the
        // previous entries while sPartnerNum no longer counts them.
        if (sPartnerNum <= 0)
        {
            Debug.Log("没有伙伴");
            return;
        }
        Debug.Log("伙伴数量:" + sPartnerNum);
        arrPartner.Clear();
        for (short i = 0; i < sPartnerNum; ++i)
        {
            PartnerNode partner = new PartnerNode();
            partner.Read(cache);
            arrPartner.Add(partner);
        }
	}

    public bool ContainsPartner(int nTemplateID)
    {
        // The loop is bounded by sPartnerNum rather than arrPartner.Count, so after a zero count
        // it returns false without looking at the old entries.
        for (short i = 0; i < sPartnerNum; ++i)
        {
            if (nTemplateID == arrPartner[i].nTemplateID)
            {
                return true;
            }
        }
        return false;
    }
}
