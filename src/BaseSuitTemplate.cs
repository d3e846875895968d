/*
 * Holds one serializable suit row: suitid in m_nId, master in m_nGemNumber, valuelv and a
 * propertyadd string.
 */
using System;

[Serializable]
public class BaseSuitTemplate
{
    [ColumnMapping("suitid")]
    public int m_nId;

    [ColumnMapping("master")]
    public int m_nGemNumber;

    [ColumnMapping("valuelv")]
    public int m_nValueLv;

    [ColumnMapping("propertyadd")]
    public string m_strPropertyAdd;
}
