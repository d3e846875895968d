/*
 * Keyed by the "time" column, which fills m_nId, alongside integer price and note columns.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseBossBuffTemplate
{
    [ColumnMappingAttribute(new string[] { "time" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "price" })]
    public int m_nPrice;

    [ColumnMappingAttribute(new string[] { "note" })]
    public int m_nNote;
}
