/// <summary>
/// Holds an event id, its name and its reward text, bound to the columns "everntid", "eventame" and
/// "reward" exactly as spelled.
/// </summary>
public class BaseCaveRewardTemplate
{
    [ColumnMappingAttribute(new string[] { "everntid" })]
    public int m_nEverntid;

    [ColumnMappingAttribute(new string[] { "eventame" })]
    public string m_nEventame;

    [ColumnMappingAttribute(new string[] { "reward" })]
    public string m_strReward;
}
