/// <summary>
/// Holds one school building row bound through ColumnMapping. It gives level, cost, cooldown,
/// limits and bonus ints plus name and text, keyed first by the number column.
/// </summary>
public class BaseSchoolBuildingTemplate
{
    /// <summary>
    /// number comes first, with buildingid as a separate column.
    /// </summary>
    [ColumnMapping("number")]
    public int m_number;

    [ColumnMapping("name")]
    public string m_name;

    [ColumnMapping("buildingid")]
    public int m_buildingid;

    [ColumnMapping("lv")]
    public int m_lv;

    [ColumnMapping("cost")]
    public int m_cost;

    [ColumnMapping("colddown")]
    public int m_colddown;

    [ColumnMapping("limit")]
    public int m_limit;

    /// <summary>
    /// schoollv is the only field here without the m_ prefix.
    /// </summary>
    [ColumnMapping("schoollv")]
    public int schoollv;


    [ColumnMapping("maxpepole")]
    public int m_maxpepole;


    [ColumnMapping("surprise")]
    public int m_surprise;

    [ColumnMapping("subexp")]
    public int m_subexp;

    [ColumnMapping("subyl")]
    public int m_subyl;

    [ColumnMapping("box")]
    public int m_box;

    [ColumnMapping("shoplv")]
    public int m_shoplv;

    [ColumnMapping("bosshp")]
    public int m_bosshp;

    [ColumnMapping("skilllv")]
    public int m_skilllv;

    [ColumnMapping("text")]
    public string m_text;
}
