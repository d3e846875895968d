/*
 * Describes one daily entry. Level, rank, count, start and end times, button type, "down" and four
 * type columns are integers, while the icon, name, "num", time description and music stay as text.
 * Each field binds to the column named in its attribute, and [Serializable] lets serializers
 * include instances.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseDailyTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "lv" })]
    public int m_nLv;

    [ColumnMappingAttribute(new string[] { "rank" })]
    public int m_nRank;

    /// <summary>
    /// m_nIcon, like m_nTimeDes below, is a string despite the m_n prefix.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "icon" })]
    public string m_nIcon;

    [ColumnMappingAttribute(new string[] { "name" })]
    public string m_strName;

    /// <summary>
    /// The "num" column is kept as a string, not a number.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "num" })]
    public string m_strNum;

    [ColumnMappingAttribute(new string[] { "count" })]
    public int m_nCount;

    [ColumnMappingAttribute(new string[] { "time_b" })]
    public int m_nTimeB;

    [ColumnMappingAttribute(new string[] { "time_e" })]
    public int m_nTimeE;

    [ColumnMappingAttribute(new string[] { "time_des" })]
    public string m_nTimeDes;

    [ColumnMappingAttribute(new string[] { "buttontype" })]
    public int m_nButtontype;

    [ColumnMappingAttribute(new string[] { "down" })]
    public int m_nDown;

    [ColumnMappingAttribute(new string[] { "type1" })]
    public int m_nType1;

    [ColumnMappingAttribute(new string[] { "type2" })]
    public int m_nType2;

    [ColumnMappingAttribute(new string[] { "type3" })]
    public int m_nType3;

    [ColumnMappingAttribute(new string[] { "type4" })]
    public int m_nType4;

    [ColumnMappingAttribute(new string[] { "music" })]
    public string m_strMusic;
}
