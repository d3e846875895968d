/// <summary>
/// Holds one guild skill row, each public field tied by ColumnMapping to a named column: ints for
/// level, needed skill, cost, nature and value, and strings for icon and text.
/// </summary>
public class BaseGuildSkillTemplate
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("name")]
    public string m_Name;

    [ColumnMapping("skilllv")]
    public int m_nSkilllv;

    [ColumnMapping("needskill")]
    public int m_nNeedskill;

    [ColumnMapping("cost")]
    public int m_nCost;

    [ColumnMapping("nature")]
    public int m_nNature;

    [ColumnMapping("value")]
    public int m_nValue;

    [ColumnMapping("icon")]
    public string m_sIcon;

    [ColumnMapping("text")]
    public string m_sText;
}
