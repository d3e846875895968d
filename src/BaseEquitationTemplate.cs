/// <summary>
/// Holds one row with the name, icon and text as strings and the type, level, train, lucky, sub and
/// value columns as integers. Each field binds to the column named in its attribute.
/// </summary>
public class BaseEquitationTemplate
{
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    [ColumnMappingAttribute(new string[] { "name" })]
    public string m_sName;

    [ColumnMappingAttribute(new string[] { "icon" })]
    public string m_sIcon;

    [ColumnMappingAttribute(new string[] { "type" })]
    public int m_nType;

    /// <summary>
    /// The level goes into m_vLv, whose v prefix differs from its neighbours.
    /// </summary>
    [ColumnMappingAttribute(new string[] { "lv" })]
    public int m_vLv;

    [ColumnMappingAttribute(new string[] { "train" })]
    public int m_nTrain;

    [ColumnMappingAttribute(new string[] { "lucky" })]
    public int m_nLucky;

    [ColumnMappingAttribute(new string[] { "sub" })]
    public int m_nSub;

    [ColumnMappingAttribute(new string[] { "value" })]
    public int m_nValue;

    [ColumnMappingAttribute(new string[] { "text" })]
    public string m_sText;
}
