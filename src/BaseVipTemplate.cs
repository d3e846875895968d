/*
 * Row type for a VIP table, keyed by the viplv column. It holds int allowance columns, six picture
 * and description pairs, and a hot string. Each ColumnMapping attribute names its column.
 */
using UnityEngine;

public class BaseVipTemplate
{
    /// <summary>
    /// The viplv column fills m_nId.
    /// </summary>
    [ColumnMapping("viplv")]
    public int m_nId = default(int);
    [ColumnMapping("gold")]
    public int m_nGold = default(int);
    [ColumnMapping("goldhouse")]
    public int m_nGoldHouse = default(int);
    [ColumnMapping("battle")]
    public int m_nBattle = default(int);
    [ColumnMapping("fly")]
    public int m_nFly = default(int);
    [ColumnMapping("challenge")]
    public int m_nChallenge = default(int);
    [ColumnMapping("refresh")]
    public int m_nRefresh = default(int);
    [ColumnMapping("cave")]
    public int m_nCave = default(int);
    [ColumnMapping("knife")]
    public int m_nKnife = default(int);

    /// <summary>
    /// Six pairs follow, numbered 1 to 6. Each pair is a picture string and a description string,
    /// both null until set.
    /// </summary>
    [ColumnMapping("picture1")]
    public string m_strPic1 = default(string);
    [ColumnMapping("des1")]
    public string m_strDes1 = default(string);


    [ColumnMapping("picture2")]
    public string m_strPic2 = default(string);
    [ColumnMapping("des2")]
    public string m_strDes2 = default(string);


    [ColumnMapping("picture3")]
    public string m_strPic3 = default(string);
    [ColumnMapping("des3")]
    public string m_strDes3 = default(string);


    [ColumnMapping("picture4")]
    public string m_strPic4 = default(string);
    [ColumnMapping("des4")]
    public string m_strDes4 = default(string);

    [ColumnMapping("picture5")]
    public string m_strPic5 = default(string);
    [ColumnMapping("des5")]
    public string m_strDes5 = default(string);

    [ColumnMapping("picture6")]
    public string m_strPic6 = default(string);
    [ColumnMapping("des6")]
    public string m_strDes6 = default(string);

    [ColumnMapping("hot")]
    public string m_strHot = default(string);

    /// <summary>
    /// The against column fills m_nToyNum.
    /// </summary>
    [ColumnMapping("against")]
    public int m_nToyNum = default(int);

    /// <summary>
    /// The auctions column fills m_auctions, an int that starts at 0.
    /// </summary>
    [ColumnMapping("auctions")]
    public int m_auctions = default (int);
}
