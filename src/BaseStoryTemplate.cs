/*
 * Holds one serializable story row: a storyid and step with speaker name, head, side and talk
 * text.
 */
using System;

[Serializable]
public class BaseStoryTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("storyid")]
    public int m_nStoryID;

    [ColumnMapping("step")]
    public int m_nStep;

    [ColumnMapping("name")]
    public string m_strName;
    
    [ColumnMapping("head")]
    public string m_strHead;
    
    [ColumnMapping("side")]
    public int m_nSide;

    /// <summary>
    /// m_nNpcID is a string despite its m_n prefix.
    /// </summary>
    [ColumnMapping("npcid")]
    public string m_nNpcID;

    [ColumnMapping("talk")]
    public string m_strTalk;
}
