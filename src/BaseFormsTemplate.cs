/*
 * Describes one form with a name, a description and integer combat columns, each field bound to
 * the column named in its attribute. [Serializable] lets serializers include instances.
 */
using System;

[Serializable]
public class BaseFormsTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "name" })]
    public string m_strName;

    [ColumnMappingAttribute(new string[] { "manamax" })]
    public int m_nManaMax;

    [ColumnMappingAttribute(new string[] { "strikenum" })]
    public int m_nStrikeNum;

    /// <summary>
    /// Unlike the other stat columns, "hpmax" is kept as a string, so any code that uses it as a
    /// number has to parse it.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "hpmax" })]
    public string m_strHpMax;

    [ColumnMappingAttribute(new string[] { "toughnum" })]
    public int m_nToughNum;

    [ColumnMappingAttribute(new string[] { "attack" })]
    public int m_nAttack;

    [ColumnMappingAttribute(new string[] { "criticalnum" })]
    public int m_nCriticalNum;

    [ColumnMappingAttribute(new string[] { "defense" })]
    public int m_nDefense;

    [ColumnMappingAttribute(new string[] { "dodgenum" })]
    public int m_nDodgeNum;

    [ColumnMappingAttribute(new string[] { "hitnum" })]
    public int m_nHitNum;

    [ColumnMappingAttribute(new string[] { "parrynum" })]
    public int m_nParryNum;

    /// <summary>
    /// m_nDesc is a string despite its m_n prefix.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "des" })]
    public string m_nDesc;
}
