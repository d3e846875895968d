/*
 * Holds one serializable NPC row bound through ColumnMapping, covering identity, scene and
 * placement, model, action, head, message, option and a linked monster id.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseNpcTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("name")]
    public string m_strName;

    [ColumnMapping("type")]
    public int m_nType;

    [ColumnMapping("npctype")]
    public int m_nNpcType;

    /// <summary>
    /// The column is spelled sence while the field is m_nScene.
    /// </summary>
    [ColumnMapping("sence")]
    public int m_nScene;

    [ColumnMapping("coordinate")]
    public Vector3 m_vCoordinate;

    [ColumnMapping("face")]
    public Vector3 m_vFace;

    [ColumnMapping("model")]
    public string m_strModel;

    [ColumnMapping("action")]
    public string m_strAction;

    [ColumnMapping("head")]
    public string m_strHead;

    [ColumnMapping("msg")]
    public string m_strMsg;

    /// <summary>
    /// m_nOption holds a string despite its m_n prefix.
    /// </summary>
    [ColumnMapping("option")]
    public string m_nOption;

    /// <summary>
    /// monsterid is a plain int with no check against monster rows here.
    /// </summary>
    [ColumnMapping("monsterid")]
    public int m_nMonsterID;
}
