/// <summary>
/// Holds one row of Huigen data, with id, type, name, level, position, upgrud and a cost, each
/// bound to a column by ColumnMapping.
/// </summary>
public class BaseHuigenTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("type")]
    public int m_nType;

    [ColumnMapping("name")]
    public string m_strName;

    /// <summary>
    /// The lv column lands in m_nLevel.
    /// </summary>
    [ColumnMapping("lv")]
    public int m_nLevel;

    [ColumnMapping("pos")]
    public int m_nPos;

    [ColumnMapping("upgrud")]
    public int m_nUpgrud;

    [ColumnMapping("cashcost")]
    public int m_nCostSilver; // 需要消耗的银两
}
