/*
 * Describes one outfit with integer VIP, priority, purchase and career columns and a name and
 * model kept as text. [Serializable] lets serializers include instances.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseClothesTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_id;

    [ColumnMappingAttribute(new string[] { "name" })]
    public string m_name;

    [ColumnMappingAttribute(new string[] { "vip" })]
    public int m_vip;

    [ColumnMappingAttribute(new string[] { "prior" })]
    public int m_prior;

    [ColumnMappingAttribute(new string[] { "buy" })]
    public int m_buy;

    [ColumnMappingAttribute(new string[] { "buyp" })]
    public int m_buyp;

    /// <summary>
    /// The purchase items stay in the unparsed "buyprops" text, separate from the integer "buy" and
    /// "buyp" columns.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "buyprops" })]
    public string m_buyprops;

    [ColumnMappingAttribute(new string[] { "career" })]
    public int m_career;

    [ColumnMappingAttribute(new string[] { "model" })]
    public string m_model;
}
