/*
 * Holds one serializable skill form row: an id, name and skill list string.
 */
using System;

[Serializable]
public class BaseSkillFormsTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("name")]
    public string m_strName;

    [ColumnMapping("skilllist")]
    public string m_strSkillList;
}
