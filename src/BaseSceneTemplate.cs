/*
 * Holds one serializable scene row bound through ColumnMapping: resource id, type, long and wide
 * sizes, music, a point as three separate ints, and NPC and pid lists kept as strings.
 */
using System;

[Serializable]
public class BaseSceneTemplate
{
	[ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("resourceid")]
    public int m_nresourceid;

    [ColumnMapping("name")]
    public string m_strName;

    /// <summary>
    /// m_type and m_nresourceid break the naming pattern of the other fields.
    /// </summary>
    [ColumnMapping("type")]
    public int m_type;

    [ColumnMapping("long")]
    public int m_nLong;

    [ColumnMapping("wide")]
    public int m_nWide;

    [ColumnMapping("music")]
    public string m_strMusic;

    /// <summary>
    /// x, y and z are three int columns, not one Vector3 as in other rows.
    /// </summary>
    [ColumnMapping("x")]
    public int m_nX;

    [ColumnMapping("y")]
    public int m_nY;

    [ColumnMapping("z")]
    public int m_nZ;

    [ColumnMapping("bid")]
    public int m_nBid;

    /// <summary>
    /// npcid and pid are strings, not single ints.
    /// </summary>
    [ColumnMapping("npcid")]
    public string m_strNpcID;

    [ColumnMapping("mapnpc")]
    public string m_strMapNpc;//地图行走NPC

    [ColumnMapping("pid")]
    public string m_sPid;

    [ColumnMapping("weather")]
    public int m_nWeather;
}
