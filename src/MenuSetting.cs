/// <summary>
/// 设置界面左侧按钮的下标
/// </summary>
public enum MenuSetting
{
    /// <summary>
    /// Values are the button positions from 0, so their order must follow the buttons.
    /// </summary>
    SYSTEM = 0,     //系统设置
    CONTACT = 1,    //联系方式
    PP = 2,         //游戏中心
    ANC = 3,        //更新公告
}
