/*
 * Holds one serializable player row keyed by id, with career and level followed by five stat ints
 * bound through ColumnMapping.
 */
using System;

[Serializable]
public class BasePlayerTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("career")]
    public int m_nCareer;

    [ColumnMapping("level")]
    public int m_nLevel;

    /// <summary>
    /// These stat columns share their names with the partner row's stats.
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
}
