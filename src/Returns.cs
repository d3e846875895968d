/// <summary>
/// 商城购买结果; 0 is the cleared state the shop window resets to, so no result uses it
/// </summary>
public enum Returns
{
    RETURN_SUCCESS_S = 1,       //购买成功
    RETURN_BW_NO_ENOUGH = 2,    //黑白令不足
}
