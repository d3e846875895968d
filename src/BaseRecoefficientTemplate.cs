/// <summary>
/// Holds one row keyed by the relv column in m_nId, with its rcoefficient int.
/// </summary>
public class BaseRecoefficientTemplate
{
    [ColumnMapping("relv")]
    public int m_nId;

    [ColumnMapping("rcoefficient")]
    public int m_nRecoefficient;  
}
