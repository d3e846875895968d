/// <summary>
/// 任务状态
/// </summary>
public enum QUESTSTATUS
{
    /// <summary>
    /// Explicit numbers keep each status's value fixed even if the members are reordered.
    /// </summary>
    NONE = 0,
    CAN_ACCEPT = 1,     //可接
    ACCEPTED = 2,       //已接
    COMPLETED = 3,      //已完成,未提交
    FINISH = 4,         //已提交
}
