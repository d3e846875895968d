/// <summary>
/// Holds one Soma row keyed by the somalv column, with an item, its icon, max level, nature and a
/// reward string.
/// </summary>
public class BaseSomaTemplate
{
    /// <summary>
    /// The first column is somalv rather than id.
    /// </summary>
    [ColumnMapping("somalv")]
    public int m_nSomalv;

    [ColumnMapping("name")]
    public string m_sName;

    [ColumnMapping("equitation")]
    public int m_nEquitation;

    [ColumnMapping("item")]
    public int m_nItem;

    [ColumnMapping("itemicon")]
    public string m_sItemIcon;

    [ColumnMapping("maxlv")]
    public int m_nMaxlv;

    [ColumnMapping("nature")]
    public int m_nNature;

    [ColumnMapping("reward")]
    public string m_sReward;
}
