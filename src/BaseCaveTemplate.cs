/// <summary>
/// Holds an id, an integer probability and a position kept as unparsed text.
/// </summary>
public class BaseCaveTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "probability" })]
    public int m_nProbability;

    [ColumnMappingAttribute(new string[] { "pos" })]
    public string m_strPos;

}
