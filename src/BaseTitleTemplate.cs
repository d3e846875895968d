/*
 * Row type for a title table: a name, tips and a picture, plus int stat and reputation columns.
 * Each ColumnMapping attribute names its column.
 */
using UnityEngine;

public class BaseTitleTemplate
{
    [ColumnMapping("id")]
    public int m_nId = default(int);
    [ColumnMapping("name")]
    public string m_strName = default(string);
    /// <summary>
    /// The valuelv column fills m_nValueLevel.
    /// </summary>
    [ColumnMapping("valuelv")]
    public int m_nValueLevel = default(int);
    [ColumnMapping("tips")]
    public string m_strTips = default(string);
    /// <summary>
    /// The ten stat columns from hpmax to toughnum are all ints that start at 0 until set.
    /// </summary>
    [ColumnMapping("hpmax")]
    public int m_nHpMax = default(int);
    [ColumnMapping("manamax")]
    public int m_nManaMax = default(int);
    [ColumnMapping("attack")]
    public int m_nAttack = default(int);
    [ColumnMapping("defense")]
    public int m_nDefense = default(int);
    [ColumnMapping("hitnum")]
    public int m_nHitNum = default(int);
    [ColumnMapping("dodgenum")]
    public int m_nDodgeNum = default(int);
    [ColumnMapping("criticalnum")]
    public int m_nCriticalNum = default(int);
    [ColumnMapping("parrynum")]
    public int m_nParryNum = default(int);
    [ColumnMapping("strikenum")]
    public int m_nStrikeNum = default(int);
    [ColumnMapping("toughnum")]
    public int m_nToughNum = default(int);
    [ColumnMapping("reputation")]
    public int m_nReputation = default(int);
    /// <summary>
    /// The nextid and time columns are plain ints, with no checks on them here.
    /// </summary>
    [ColumnMapping("nextid")]
    public int m_nNextId = default(int);
    [ColumnMapping("time")]
    public int m_nTime = default(int);
    [ColumnMapping("picture")]
    public string m_strPicture = default(string);
}
