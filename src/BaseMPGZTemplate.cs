/// <summary>
/// Holds one MPGZ row: an id with theme and content strings, bound through ColumnMapping.
/// </summary>
public class BaseMPGZTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("theme")]
    public string m_strTheme;

    [ColumnMapping("content")]
    public string m_strContent;
}
