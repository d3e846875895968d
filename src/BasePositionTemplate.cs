/*
 * Holds one serializable position row: a map id, name and Vector3 position linked to a target id
 * and target Vector3.
 */
using System;
using UnityEngine;

[Serializable]
public class BasePositionTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("mapid")]
    public int m_nMapID;

    [ColumnMapping("mapname")]
    public string m_strMapName;

    [ColumnMapping("position")]
    public Vector3 m_vPosition;

    /// <summary>
    /// The column is toId with a capital I, mapped to m_nTargetID.
    /// </summary>
    [ColumnMapping("toId")]
    public int m_nTargetID;

    [ColumnMapping("toposition")]
    public Vector3 m_vTargetPosition;
}
