/*
 * Holds one item row, with each public field bound by ColumnMapping to a named column. Most
 * columns are ints for type, levels, rank, binding, buy and sale prices and time. Others are
 * strings for attributes, refine, mixup data, tips, models, name and icon. One column, propertyc,
 * is read into a Vector3 member whose field name is literally name, separate from the string
 * m_strName.
 */
using System;
using UnityEngine;

/// <summary>
/// 物品的基础配置类
/// One row of the item table; marked Serializable so Unity can serialize rows alongside other data.
/// </summary>
[Serializable]
public class BaseItemTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("type")]
    public int m_nType;

    [ColumnMapping("subtype")]
    public int m_nSubType;

    /// <summary>
    /// valuelv also appears in refine rows as m_nValuelv.
    /// </summary>
    [ColumnMapping("valuelv")]
    public int m_nValueLv;

    [ColumnMapping("uselv")]
    public int m_nUseLv;

    /// <summary>
    /// The relv column here shares its name with the key of recoefficient rows and the refine level
    /// of refine rows.
    /// </summary>
    [ColumnMapping("relv")]
    public int m_nRelv;

    [ColumnMapping("rank")]
    public int m_nRank;

    [ColumnMapping("mwrap")]
    public int m_nMwrap;

    [ColumnMapping("av")]
    public int m_nAv;

    [ColumnMapping("gbuff")]
    public int m_nGbuff;

    [ColumnMapping("gsourt")]
    public int m_nGsourt;

    [ColumnMapping("gsour")]
    public int m_nGsour;

    [ColumnMapping("gpartner")]
    public int m_nGetPartner;

    [ColumnMapping("getg")]
    public string m_strGetG;

    [ColumnMapping("cmodel")]
    public string m_strChangeModel;

    /// <summary>
    /// The column is eqbinding while the field is spelled m_nEqbingding, so a search for one will
    /// not find the other.
    /// </summary>
    [ColumnMapping("eqbinding")]
    public int m_nEqbingding;

    [ColumnMapping("buy")]
    public int m_nBuy;

    [ColumnMapping("discount")]
    public int m_nDiscount;

    [ColumnMapping("buyp")]
    public int m_nBuyp;

    [ColumnMapping("sale")]
    public int m_nSale;

    [ColumnMapping("salep")]
    public int m_nSalep;

    /// <summary>
    /// attribute, refine, mixup and mixupnumber stay as unparsed strings.
    /// </summary>
    [ColumnMapping("attribute")]
    public string m_strAttribute;

    [ColumnMapping("refine")]
    public string m_strRefine;

    [ColumnMapping("mixup")]
    public string m_strMixup;

    [ColumnMapping("mixupnumber")]
    public string m_strMixupNumber;

    [ColumnMapping("tips1")]
    public string m_strTips1;

    [ColumnMapping("tips2")]
    public string m_strTips2;

    [ColumnMapping("wmodel")]
    public string m_strWmodel;

    /// <summary>
    /// The name column fills m_strName. The member called name is a Vector3 read from propertyc.
    /// </summary>
    [ColumnMapping("name")]
    public string m_strName;

    [ColumnMapping("icon")]
    public string m_strIcon;

    [ColumnMapping("time")]
    public int m_nTime;

    [ColumnMapping("mountmodel")]
    public int m_nMountmodel;

    ///<summary>物品光线位置[propertyc]</summary>
    [ColumnMapping ("propertyc")]
    public Vector3 name;
}
