/*
 * Holds one serializable school skill row: name and level plus eleven stat ints (mana, strike, HP,
 * tough, attack, critical, defense, dodge, hit, parry), each bound through ColumnMapping.
 */
using System;

[Serializable]
public class BaseSchoolSkillTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("name")]
    public string m_strName;

    [ColumnMapping("level")]
    public int m_nLevel;

    /// <summary>
    /// All stat columns are ints ending in max or num, or named plainly.
    /// </summary>
    [ColumnMapping("manamax")]
    public int m_nManaMax;

    [ColumnMapping("strikenum")]
    public int m_nStrikeNum;

    [ColumnMapping("hpmax")]
    public int m_nHpMax;

    [ColumnMapping("toughnum")]
    public int m_nToughNum;

    [ColumnMapping("attack")]
    public int m_nAttack;

    [ColumnMapping("criticalnum")]
    public int m_nCriticalNum;

    [ColumnMapping("defense")]
    public int m_nDefense;

    [ColumnMapping("dodgenum")]
    public int m_nDodgeNum;

    [ColumnMapping("hitnum")]
    public int m_nHitNum;

    [ColumnMapping("parrynum")]
    public int m_nParryNum;
}
