/// <summary>
/// 奖励串里表示货币的类型值, as in "[100，-1]"
/// </summary>
public enum ItemIndex
{
    ITEM_GOLD = -1,     //元宝
    ITEM_SILVER = -2,   //银两
    ITEM_EXP = -3,      //经验
}
