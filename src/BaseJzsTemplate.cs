/// <summary>
/// Holds one Jzs row: an sid with quantity and probability ints, plus name, icon and tips strings,
/// bound through ColumnMapping.
/// </summary>
public class BaseJzsTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("sid")]
    public int m_nSid;

    [ColumnMapping("quantity")]
    public int m_nQuantity;

    [ColumnMapping("probability")]
    public int m_nProbability;

    [ColumnMapping("name")]
    public string m_sName;

    [ColumnMapping("icon")]
    public string m_sIcon;

    [ColumnMapping("tips")]
    public string m_sTips;
}
