/// <summary>
/// Holds one Prohyesy row of id, exp and alt ints.
/// </summary>
public class BaseProhyesyTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("exp")]
    public int m_nExp;

    [ColumnMapping("alt")]
    public int m_nAlt;
}
