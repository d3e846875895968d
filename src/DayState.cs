/// <summary>
/// 日常玩法的入口编号, as UIGameDailyHandle.Day_EnterBt_Event switches on them
/// </summary>
public enum DayState
{
    Jianghu = 6,    //江湖
}
