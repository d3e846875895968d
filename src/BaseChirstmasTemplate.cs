
/// <summary>
/// Binds the "id" column to m_functionId and the "item" column to raw text.
/// </summary>
public class BaseChirstmasTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_functionId;

    [ColumnMappingAttribute(new string[] { "item" })]
    public string m_items;
}
