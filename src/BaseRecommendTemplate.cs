/// <summary>
/// Holds one row pairing an id with a point int.
/// </summary>
public class BaseRecommendTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("point")]
    public int m_nPoint;
}
