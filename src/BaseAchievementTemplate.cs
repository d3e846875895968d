/// <summary>
/// Holds one achievement definition, with each field bound to the column named in its
/// ColumnMappingAttribute rather than to its own name. Several bindings differ from the field
/// names. m_nSubType takes "sub" while m_strSubTypeName takes "subtype", and m_nMoneyType and
/// m_nMoneyNum take "gsourt" and "gsour". m_strItem keeps the item reward as unparsed text.
/// </summary>
public class BaseAchievementTemplate
{

    //成就ID
    [ColumnMappingAttribute(new string[] { "id" })]
    public int m_nId;

    //类型
    [ColumnMappingAttribute(new string[] { "type" })]
    public int m_nType;

    //类型名字
    [ColumnMappingAttribute(new string[] { "typename" })]
    public string m_strTypeName;

    //二级成就
    [ColumnMappingAttribute(new string[] { "sub" })]
    public int m_nSubType;

    //二级名字
    [ColumnMappingAttribute(new string[] { "subtype" })]
    public string m_strSubTypeName;

    //成就名字
    [ColumnMappingAttribute(new string[] { "name" })]
    public string m_strName;

    //描述
    [ColumnMappingAttribute(new string[] { "des" })]
    public string m_strDesc;

    //Icon
    [ColumnMappingAttribute(new string[] { "icon" })]
    public string m_strIcon;

    //成就条件类型
    [ColumnMappingAttribute(new string[] { "distype" })]
    public int m_nDisType;

    //成就条件数值
    [ColumnMappingAttribute(new string[] { "disnum" })]
    public int m_nDisNum;

    //成就点数
    [ColumnMappingAttribute(new string[] { "reputation" })]
    public int m_nReputation;

    //称号
    [ColumnMappingAttribute(new string[] { "title" })]
    public int m_nTitleID;

    //物品奖励（id,num）;
    [ColumnMappingAttribute(new string[] { "item" })]
    public string m_strItem;

    //奖励类型
    [ColumnMappingAttribute(new string[] { "gsourt" })]
    public int m_nMoneyType;

    //金币类型数值
    [ColumnMappingAttribute(new string[] { "gsour" })]
    public int m_nMoneyNum;
}
