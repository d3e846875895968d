/// <summary>
/// Keyed by the "rank" column, which fills m_nId, paired with an integer coefficient.
/// </summary>
public class BaseCoefficientTemplate
{
    [ColumnMappingAttribute(new string[] { "rank" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "coefficient" })]
    public int m_nCoefficient;

}
