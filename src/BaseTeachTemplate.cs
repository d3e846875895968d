/*
 * Row type for a table keyed by teachid and step. Int columns default to 0 and text columns to
 * null.
 */
using UnityEngine;

public class BaseTeachTemplate
{
    [ColumnMapping("id")]
    public int m_nId = default(int);
    [ColumnMapping("teachid")]
    public int m_nTeachId = default(int);
    [ColumnMapping("step")]
    public int m_nStep = default(int);
    [ColumnMapping("type")]
    public int m_nType = default(int);
    [ColumnMapping("arrd")]
    public int m_nArrd = default(int);
    [ColumnMapping("arrp")]
    public string m_sArrp = default(string);
    /// <summary>
    /// The attribute's column name, not the field name, sets the link, so arrw fills m_sInfo.
    /// </summary>
    [ColumnMapping("arrw")]
    public string m_sInfo = default(string);
    [ColumnMapping("click")]
    public string m_sComponent = default(string);
    [ColumnMapping("open")]
    public int m_nOpen = default(int);
    [ColumnMapping("way")]
    public string m_sMethod = default(string);
    [ColumnMapping("parameter")]
    public string m_sParameter = default(string);
    /// <summary>
    /// The time column is stored as text, so any numeric use needs parsing.
    /// </summary>
    [ColumnMapping("time")]
    public string m_nTime = default(string);
}
