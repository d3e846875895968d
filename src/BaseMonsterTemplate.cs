/*
 * Holds one serializable monster row bound column by column through ColumnMapping. It gives a map
 * id and three Vector3 columns for placement, model and head strings, combat and reward ints, and
 * skill and item lists kept as strings. The boss column is an int here, unlike the string boss
 * column in instance rows.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseMonsterTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    /// <summary>
    /// The map column goes to m_nMapID.
    /// </summary>
    [ColumnMapping("map")]
    public int m_nMapID;

    /// <summary>
    /// coordinate, face and move are all Vector3 columns.
    /// </summary>
    [ColumnMapping("coordinate")]
    public Vector3 m_vCoordinate;

    [ColumnMapping("face")]
    public Vector3 m_vFace;

    [ColumnMapping("move")]
    public Vector3 m_vMove;

    [ColumnMapping("type")]
    public int m_nType;

    [ColumnMapping("name")]
    public string m_strName;

    [ColumnMapping("model")]
    public string m_strModel;

    [ColumnMapping("level")]
    public int m_nLevel;

    [ColumnMapping("head")]
    public string m_strHead;

    [ColumnMapping("allhead")]
    public string m_strAllHead;

    [ColumnMapping("hptier")]
    public int m_nHptier;

    /// <summary>
    /// The column name SkillList is capitalised, unlike every other column in this row.
    /// </summary>
    [ColumnMapping("SkillList")]
    public string m_strSkillList;

    [ColumnMapping("exp")]
    public int m_nExp;

    [ColumnMapping("culture")]
    public int m_nCulture;

    [ColumnMapping("experience")]
    public int m_nExperience;

    [ColumnMapping("token")]
    public int m_nToken;

    [ColumnMapping("silver")]
    public int m_nSilver;

    [ColumnMapping("gold")]
    public int m_nGold;

    /// <summary>
    /// itemlist is stored as raw text.
    /// </summary>
    [ColumnMapping("itemlist")]
    public string m_strItemlist;

    [ColumnMapping("boss")]
    public int m_nBoss;
}
