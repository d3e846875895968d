/*
 * Holds one serializable partner row, each public field bound by ColumnMapping to a named column.
 * It mixes skill id lists and text kept as strings with quality, intimacy, cost and stat ints. The
 * five stat columns vitality, health, strong, stamina and dexterity use the same names as in
 * player rows. Several fields are named differently from their columns, so look up the attribute
 * rather than the field name.
 */
using System;

[Serializable]
public class BasePartnerTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("normalid")]
    public string m_strNormalID;

    [ColumnMapping("pickid")]
    public string m_strPickID;

    /// <summary>
    /// pnrskill goes to m_strPartnerSkill; normalid and pickid are strings, not ints.
    /// </summary>
    [ColumnMapping("pnrskill")]
    public string m_strPartnerSkill;
    
    [ColumnMapping("name")]
    public string m_strName;

    [ColumnMapping("quality")]
    public int m_nQuality;

    [ColumnMapping("intimacy")]
    public int m_nIntimacy;

    [ColumnMapping("traitfront")]
    public string m_strTraitFront;

    [ColumnMapping("traitback")]
    public string m_strTraitBack;

    [ColumnMapping("getin")]
    public int m_nGetIn;

    [ColumnMapping("distance")]
    public int m_nDistance;

    [ColumnMapping("entry")]
    public string m_strEntry;

    [ColumnMapping("fight")]
    public string m_strFight;

    [ColumnMapping("htype")]
    public int m_nHType;

    [ColumnMapping("deblocking")]
    public string m_strDeblocking;

    [ColumnMapping("instructions")]
    public string m_strInstructions;

    /// <summary>
    /// ntoken, nsilver and factionn fill m_nNeedToken, m_nNeedSliver and m_nFactionNeed.
    /// </summary>
    [ColumnMapping("ntoken")]
    public int m_nNeedToken;

    [ColumnMapping("nsilver")]
    public int m_nNeedSliver;

    [ColumnMapping("factionn")]
    public int m_nFactionNeed;

    [ColumnMapping("chivalrous")]
    public string m_strChivalrous;

    /// <summary>
    /// Same five stat column names as BasePlayerTemplate.
    /// </summary>
    [ColumnMapping("vitality")]
    public int m_nVitality;
    
    [ColumnMapping("health")]
    public int m_nHealth;
    
    [ColumnMapping("strong")]
    public int m_nStrong;
    
    [ColumnMapping("stamina")]
    public int m_nStamina;
    
    [ColumnMapping("dexterity")]
    public int m_nDexterity;

    [ColumnMapping("skilllevel")]
    public int m_nSkillLevel;

    [ColumnMapping("skillgroup")]
    public string m_strSkillGroup;

    [ColumnMapping("model")]
    public string m_strModel;

    [ColumnMapping("cd")]
    public int m_nCD;

    /// <summary>
    /// The pheadid column fills m_strHead as a string.
    /// </summary>
    [ColumnMapping("pheadid")]
    public string m_strHead;
}
