/*
 * Describes one shop entry whose columns are named differently from its fields: "goodsid" fills
 * m_nId, "bwtoken" fills the price, and "prelv" and "selllv" fill the two levels.
 */
using UnityEngine;

public class BaseBWShopTemplate
{
    [ColumnMappingAttribute(new string[] { "goodsid" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "itemid" })]
    public int m_nItemId;

    [ColumnMappingAttribute(new string[] { "bwtoken" })]
    public int m_nBWPrice;

    [ColumnMappingAttribute(new string[] { "prelv" })]
    public int m_nPreviewLv;

    [ColumnMappingAttribute(new string[] { "selllv" })]
    public int m_nBuyLv;
}
