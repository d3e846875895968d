/*
 * Holds one row with a name and eleven integer columns, each field bound to the column its
 * ColumnMappingAttribute names. [Serializable] lets Unity and .NET serializers include instances.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseArtificeTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "name" })]
    public string m_strName;

    [ColumnMappingAttribute(new string[] { "grade" })]
    public int m_nGrade;

    [ColumnMappingAttribute(new string[] { "level" })]
    public int m_nLevel;

    /// <summary>
    /// The column name comes from the attribute string rather than the field name, for example
    /// "froms" for m_nFroms and "graps" for m_nGraps.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "froms" })]
    public int m_nFroms;

    [ColumnMappingAttribute(new string[] { "graps" })]
    public int m_nGraps;

    [ColumnMappingAttribute(new string[] { "order" })]
    public int m_nOrder;

    [ColumnMappingAttribute(new string[] { "practice" })]
    public int m_nPractice;

    [ColumnMappingAttribute(new string[] { "probability" })]
    public int m_nProbability;

    [ColumnMappingAttribute(new string[] { "upgrade" })]
    public int m_nUpgrade;

    [ColumnMappingAttribute(new string[] { "experience" })]
    public int m_nExperience;

    [ColumnMappingAttribute(new string[] { "changeid" })]
    public int m_nChangeID;
}
