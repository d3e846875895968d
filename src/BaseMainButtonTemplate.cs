/// <summary>
/// Holds one row keyed by the taskid column in m_nId, with buttond in m_sButtom and buttonu in
/// m_sTop.
/// </summary>
public class BaseMainButtonTemplate
{
    [ColumnMapping("taskid")]
    public int m_nId;

    [ColumnMapping("buttond")]
    public string m_sButtom;

    [ColumnMapping("buttonu")]
    public string m_sTop;
}
