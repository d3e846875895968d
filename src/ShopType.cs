/// <summary>
/// 商城类型（1.金币 2：黑白令 3:帮派贡献）
/// </summary>
public enum ShopType
{
    GOLD_SHOP = 1,
    BW_SHOP = 2,
    School_SHOP = 3,
}
