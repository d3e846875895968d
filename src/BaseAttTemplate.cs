/// <summary>
/// Pairs an id with the text of its "attribute" column, kept unparsed.
/// </summary>
public class BaseAttTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "attribute" })]
    public string m_strAttribute;
}
