/*
 * Ties a gem id from the "gemid" column to a gem count, a value level and raw property-add text.
 * [Serializable] lets serializers include instances.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseGemAddTemplate
{
    [ColumnMappingAttribute(new string[] { "gemid" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "gemnumber" })]
    public int m_nGemNumber;

    [ColumnMappingAttribute(new string[] { "valuelv" })]
    public int m_nValueLv;

    [ColumnMappingAttribute(new string[] { "propertyadd" })]
    public string m_strPropertyAdd;
}
