/// <summary>
/// Pairs an id with the integer from the "add" column.
/// </summary>
public class BaseAddTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "add" })]
    public int m_nAdd;
}
