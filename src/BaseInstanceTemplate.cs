/*
 * Holds one instance row read through ColumnMapping columns, combining entry and return placement,
 * level, player count and time limits with several string columns. Four columns (place, newplace,
 * rplace, boxplace) are typed Vector3, so whatever fills them must produce a vector rather than a
 * number or text. The remaining columns are ints or strings exactly as declared.
 */
using UnityEngine;

public class BaseInstanceTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("name")]
    public string m_sName;

    [ColumnMapping("difficulty")]
    public string m_sDifficulty;

    [ColumnMapping("smallmap")]
    public string m_sSmallmap;

    [ColumnMapping("map")]
    public int m_nMap;

    /// <summary>
    /// Vector3 columns: place and newplace on map m_nMap, and rplace paired with the rmap id in
    /// m_nRmap.
    /// </summary>
    [ColumnMapping("place")]
    public Vector3 m_vPlace;

    [ColumnMapping("newplace")]
    public Vector3 m_vNewplace;

    [ColumnMapping("rmap")]
    public int m_nRmap;

    [ColumnMapping("rplace")]
    public Vector3 m_vRplace;

    [ColumnMapping("lv")]
    public int m_nLv;

    [ColumnMapping("people")]
    public int m_nPeople;

    [ColumnMapping("time")]
    public int m_nTime;

    [ColumnMapping("monster")]
    public string m_sMonster;

    /// <summary>
    /// Declared as a string despite its m_n prefix, unlike the int boss column in monster rows.
    /// </summary>
    [ColumnMapping("boss")]
    public string m_nBoss;

    [ColumnMapping("box")]
    public string m_sBox;

    [ColumnMapping("boxplace")]
    public Vector3 m_vBoxplace;

    [ColumnMapping("exp")]
    public int m_nExp;

    [ColumnMapping("rtime")]
    public string m_sRtime;

    [ColumnMapping("round")]
    public string m_sRound;

    [ColumnMapping("modulus")]
    public string m_sModulus;

    /// <summary>
    /// Four parallel string columns, propss, propsa, propsb and propsc, kept as raw text.
    /// </summary>
    [ColumnMapping("propss")]
    public string m_sPropss;

    [ColumnMapping("propsa")]
    public string m_sPropsa;

    [ColumnMapping("propsb")]
    public string m_sPropsb;

    [ColumnMapping("propsc")]
    public string m_sPropsc;
}
