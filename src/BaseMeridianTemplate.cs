/*
 * Holds one serializable meridian row with type, level, cost, time, attribute and number ints,
 * bound through ColumnMapping.
 */
using System;

[Serializable]
public class BaseMeridianTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("type")]
    public int m_nType;

    /// <summary>
    /// m_nName holds a string despite its m_n prefix.
    /// </summary>
    [ColumnMapping("name")]
    public string m_nName;

    [ColumnMapping("level")]
    public int m_nLevel;

    [ColumnMapping("cost")]
    public int m_nCost;

    [ColumnMapping("time")]
    public int m_nTime;

    [ColumnMapping("attribute")]
    public int m_nAttribute;

    [ColumnMapping("number")]
    public int m_nNumber;
}
