/// <summary>
/// Holds one secret row with type, times and cost and gain ints, plus award, icon and description
/// strings.
/// </summary>
public class BaseSecretTemplate
{
    [ColumnMapping("id")]
	public int m_nId;

    [ColumnMapping("type")]
	public int m_nType;

    [ColumnMapping("times")]
	public int m_nTimes;

    [ColumnMapping("silver")]
	public int m_nSilver;

    [ColumnMapping("bw_token")]
	public int m_nBw_token;

    [ColumnMapping("practice")]
	public int m_nPractice;

    [ColumnMapping("culture")]
	public int m_nCulture;

    /// <summary>
    /// m_nAward, m_nIcon and m_nDes are strings despite their m_n prefix.
    /// </summary>
    [ColumnMapping("award")]
	public string m_nAward;

    [ColumnMapping("icon")]
    public string m_nIcon;

    [ColumnMapping("des")]
	public string m_nDes;
}
