/// <summary>
/// Holds one row that mixes reward amounts and item entries, each field bound to the column named
/// in its ColumnMappingAttribute. Gold, silver, culture, token and the other amounts are integers,
/// while the five item columns stay as raw strings. The row also carries a partner id and the
/// integer "topup", "value" and "exp" columns.
/// </summary>
public class BaseBeginTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "name" })]
    public string m_strName;

    [ColumnMappingAttribute(new string[] { "type" })]
    public int m_nType;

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

    [ColumnMappingAttribute(new string[] { "bloodjade" })]
    public int m_nBloodJade;

    [ColumnMappingAttribute(new string[] { "practice" })]
    public int m_nPractice;

    /// <summary>
    /// The items are five separate string columns rather than a list, so a sixth item needs its own
    /// field and attribute.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "item1" })]
    public string m_strItem1;

    [ColumnMappingAttribute(new string[] { "item2" })]
    public string m_strItem2;

    [ColumnMappingAttribute(new string[] { "item3" })]
    public string m_strItem3;

    [ColumnMappingAttribute(new string[] { "item4" })]
    public string m_strItem4;

    [ColumnMappingAttribute(new string[] { "item5" })]
    public string m_strItem5;

    [ColumnMappingAttribute(new string[] { "partner" })]
    public int m_nPartnerID;

    [ColumnMappingAttribute(new string[] { "topup" })]
    public int m_nTopup;

    [ColumnMappingAttribute(new string[] { "value" })]
    public int m_nValue;

    [ColumnMappingAttribute(new string[] { "exp" })]
    public int m_nExp;
}
