/// <summary>
/// Holds one box row: an id, the "Activity" column (capitalised in its attribute), six integer
/// amounts and two item columns. Despite the m_n prefix, m_nItem1 and m_nItem2 are strings holding
/// the raw item text.
/// </summary>
public class BaseDailyBox
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;
    [ColumnMappingAttribute(new string[] { "Activity" })]
    public int m_nActivity;
    [ColumnMappingAttribute(new string[] { "gold" })]
    public int m_nGold;
    [ColumnMappingAttribute(new string[] { "silver" })]
    public int m_nSilver;
    [ColumnMappingAttribute(new string[] { "culture" })]
    public int m_nCulture;
    [ColumnMappingAttribute(new string[] { "experience" })]
    public int m_nExperience;
    [ColumnMappingAttribute(new string[] { "token" })]
    public int m_nToken;
    [ColumnMappingAttribute(new string[] { "practice" })]
    public int m_nPractice;
    [ColumnMappingAttribute(new string[] { "item1" })]
    public string m_nItem1;
    [ColumnMappingAttribute(new string[] { "item2" })]
    public string m_nItem2;
}
