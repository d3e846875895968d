/*
 * Holds one message text keyed by id, plus seven integer columns named system, gang, notice, note,
 * feedback, msgbox and mail. [Serializable] lets serializers include instances.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseCueTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "msg" })]
    public string m_strMsg;

    [ColumnMappingAttribute(new string[] { "system" })]
    public int m_nSystem;

    [ColumnMappingAttribute(new string[] { "gang" })]
    public int m_nGang;

    [ColumnMappingAttribute(new string[] { "notice" })]
    public int m_nNotice;

    [ColumnMappingAttribute(new string[] { "note" })]
    public int m_nNote;

    [ColumnMappingAttribute(new string[] { "feedback" })]
    public int m_nFeedback;

    [ColumnMappingAttribute(new string[] { "msgbox" })]
    public int m_nMsgBox;

    [ColumnMappingAttribute(new string[] { "mail" })]
    public int m_nMail;
}
