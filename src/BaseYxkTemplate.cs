/*
 * Row type pairing an int ID column with a content string.
 */
using UnityEngine;

public class BaseYxkTemplate
{
    [ColumnMapping("ID")]
    public int m_nId = default(int);
    [ColumnMapping("content")]
    public string m_nContent = default(string);
}
