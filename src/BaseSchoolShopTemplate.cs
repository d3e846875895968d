/// <summary>
/// Holds one school shop row: goodsid in m_goodId with cost, level and buy limit ints.
/// </summary>
public class BaseSchoolShopTemplate
{
    [ColumnMapping("id")]
    public int m_id;

    [ColumnMapping("goodsid")]
    public int m_goodId;

    [ColumnMapping("cost")]
    public int m_cost;

    [ColumnMapping("pvlv")]
    public int m_pvlv;

    [ColumnMapping("buylv")]
    public int m_buylv;

    [ColumnMapping("buylimite")]
    public int m_buylimite;
}
