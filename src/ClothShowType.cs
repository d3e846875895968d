/// <summary>
/// 时装列表的筛选方式
/// </summary>
public enum ClothShowType
{
    All = 0,        //全部
    ISHAVE = 1,     //已拥有
    DONHAVE = 2,    //未拥有
}
