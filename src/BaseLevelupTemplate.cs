/*
 * Holds one level row in which the lv column is the key, stored in m_nId beside its exp value;
 * marked Serializable.
 */
using System;

[Serializable]
public class BaseLevelupTemplate
{
    [ColumnMapping("lv")]
    public int m_nId;

    [ColumnMapping("exp")]
    public int m_nExp;
}
