
/// <summary>
/// Binds an explanation id to its title and content text, from the columns "ID", "tital" and
/// "content".
/// </summary>
public class BaseFunctionExplainTemplate
{
    [ColumnMappingAttribute(new string[] { "ID" })]
    public int m_ExplainId;

    [ColumnMappingAttribute(new string[] { "tital" })]
    public string m_titleDes;

    [ColumnMappingAttribute(new string[] { "content" })]
    public string m_contDes;
}
