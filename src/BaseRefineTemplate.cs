/*
 * Holds one serializable refine row with name, icon and model strings and two level ints.
 */
using System;

[Serializable]
public class BaseRefineTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("name")]
    public string m_strName;

    /// <summary>
    /// The relv column goes to m_nRefineLevel.
    /// </summary>
    [ColumnMapping("relv")]
    public int m_nRefineLevel;

    [ColumnMapping("icon")]
    public string m_strIcon;

    [ColumnMapping("model")]
    public string m_strModel;

    [ColumnMapping("valuelv")]
    public int m_nValuelv;
}
