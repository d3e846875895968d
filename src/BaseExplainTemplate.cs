
/// <summary>
/// Holds a title and content text for one id, from the columns "ID", "tital" and "content" as
/// spelled.
/// </summary>
public class BaseExplainTemplate
{
    [ColumnMappingAttribute(new string[] { "ID" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "tital" })]
    public string m_sTital;

    [ColumnMappingAttribute(new string[] { "content" })]
    public string m_sContent;
}
