/// <summary>
/// Holds one secret partner task row from ColumnMapping columns, plus two award ints that no column
/// is named for.
/// </summary>
public class BaseSecretPartnerTaskTemplate
{
    [ColumnMapping("id")]
	public int m_Id;

    [ColumnMapping("type")]
	public int m_Type;

    [ColumnMapping("taskname")]
	public string m_Taskname;

    [ColumnMapping("aid")]
	public int m_aId;

    [ColumnMapping("bid")]
	public int m_bId;

    [ColumnMapping("des")]
	public string m_Des;

    [ColumnMapping("parone")]
	public int m_Parone;

    [ColumnMapping("partwo")]
	public int m_Partwo;

    [ColumnMapping("parthree")]
	public int m_Parthree;

    [ColumnMapping("times")]
	public int m_Times;

    /// <summary>
    /// award stays as a raw string.
    /// </summary>
    [ColumnMapping("award")]
	public string m_Award;

    [ColumnMapping("icon")]
    public string m_Icon;

    /// <summary>
    /// m_AwardId and m_AwardCount carry no ColumnMapping, so they stay 0 until other code assigns
    /// them.
    /// </summary>
    public int m_AwardId;
    public int m_AwardCount;
}
