/*
 * Describes one buff: an integer id and location, plus an effect id and an icon kept as strings.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseBuffTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "effid" })]
    public string m_strEffId;

    [ColumnMappingAttribute(new string[] { "icon" })]
    public string m_strIcon;

    [ColumnMappingAttribute(new string[] { "location" })]
    public int m_nLocation;
}
