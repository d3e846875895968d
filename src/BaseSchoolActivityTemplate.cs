/// <summary>
/// Holds one school activity row of id with tital and content strings.
/// </summary>
public class BaseSchoolActivityTemplate
{
    [ColumnMapping("id")]
    public int m_id;

    [ColumnMapping("tital")]
    public string m_tital;

    [ColumnMapping("content")]
    public string m_content;
}
