/// <summary>
/// 商城请求的道具列表种类
/// </summary>
public enum ItemList
{
    GOLD = 1,   //元宝商城
    BW = 2,     //黑白令商城
}
