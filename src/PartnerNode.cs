/*
 * Holds one partner record read from the cache: two ids, state flags, quality, intimacy, five
 * attribute totals, five gained values, skill level, chivalry and inheritability. It also holds a
 * template reference that Read does not fill. Two static comparison methods, with the Comparison
 * signature for List.Sort, order partners either by template id or by battle state, and both treat
 * null as smaller than any partner.
 */
using UnityEngine;

//伙伴
public class PartnerNode : CmdNode
{
    public int nInstanceID; //伙伴实例ID
    public int nTemplateID; //伙伴模板ID
    public short sInvited; //结交状态
    public short sIsFight; //出战状态
    public short sQuality; //伙伴品质
    public short sIntimacy; //亲密度
    public short sTotalVitality; //总活力
    public short sTotalHealth; //总根骨
    public short sTotalStrong; //总力度
    public short sTotalStamina; //总体力
    public short sTotalDexterity; //总敏捷
    public short sGotVitality; //已获得活力
    public short sGotHealth; //已获得根骨
    public short sGotStrong; //已获得力度
    public short sGotStamina; //已获得体力
    public short sGotDexterity; //已获得敏捷
    public short sSkillLevel; //招式等级
    public short sChivalrous; //侠义值
    public short sInheritable; //是否可被传承
    //------
    public BasePartnerTemplate tpPartner;//伙伴模板
    
    public PartnerNode():base(24,1)
	{
        nInstanceID = 0;
        nTemplateID = 0;
        // sInvited is the only field that starts at -1 instead of 0; Read overwrites it with the
        // received value.
        sInvited = -1;
        sIsFight = 0;
        sQuality = 0;
        sIntimacy = 0;
        sTotalVitality = 0;
        sTotalHealth = 0;
        sTotalStrong = 0;
        sTotalStamina = 0;
        sTotalDexterity = 0;
        sGotVitality = 0;
        sGotHealth = 0;
        sGotStrong = 0;
        sGotStamina = 0;
        sGotDexterity = 0;
        sSkillLevel = 0;
        sChivalrous = 0;
        sInheritable = 0;

        tpPartner = null;
	}
	
	/// <summary>
	/// The layout is two ints followed by seventeen shorts in field declaration order, and a change
	/// to this order shifts every later field.
	/// </summary>
	public void Read(Cache	cache)
	{
        nInstanceID = cache.ReadInt();
        nTemplateID = cache.ReadInt();
        sInvited = cache.ReadShort();
        sIsFight = cache.ReadShort();
        sQuality = cache.ReadShort();
        sIntimacy = cache.ReadShort();
        sTotalVitality = cache.ReadShort();
        sTotalHealth = cache.ReadShort();
        sTotalStrong = cache.ReadShort();
        sTotalStamina = cache.ReadShort();
        sTotalDexterity = cache.ReadShort();
        sGotVitality = cache.ReadShort();
        sGotHealth = cache.ReadShort();
        sGotStrong = cache.ReadShort();
        sGotStamina = cache.ReadShort();
        sGotDexterity = cache.ReadShort();
        sSkillLevel = cache.ReadShort();
        sChivalrous = cache.ReadShort();
        sInheritable = cache.ReadShort();
        Debug.Log("partner instID:" + nInstanceID + " tid:" + nTemplateID);
	}

    /// <summary>
    /// Nulls sort first and two nulls compare equal; for example, a null p1 with a non-null p2
    /// returns -1.
    /// </summary>
    public static int CompareByID(PartnerNode p1,PartnerNode p2)
    {
        if (p1 == null)
        {
            if (p2 == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (p2 == null)
            {
                return 1;
            }
            else
            {
                // Orders non-null partners by their template's m_nId, ascending.
                int result = p1.tpPartner.m_nId.CompareTo(p2.tpPartner.m_nId);
                return result;
            }
        }
    }

    public static int CompareByFight(PartnerNode p1,PartnerNode p2)
    {
        if (p1 == null)
        {
            if (p2 == null)
            {
                return 0;
            }
            return -1;
        }
        if (p2 == null)
        {
            return 1;
        }
        // Orders partners by sIsFight ascending, so a node with 0 comes before one with 1.
        int ret = p1.sIsFight.CompareTo(p2.sIsFight);
        return ret;
    }
}
