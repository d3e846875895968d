/// <summary>
/// 福利模块的子命令、消息长度类型和活动样式
/// </summary>
public class WelfareMoudle
{
    /// <summary>
    /// An activity's sStyle divided by SPLIT_NUM gives its welStyle; styles 40-49 are the reward
    /// activities, as in the begin-server window.
    /// </summary>
    public const int SPLIT_NUM = 10;

    /// <summary>
    /// Payload passed to GetByteLenght as its count of shorts: none or one short.
    /// </summary>
    public enum ByteLenType
    {
        None = 0,
        H = 1,
    }

    public enum welMod
    {
        ShareEveryday = 22,                                               //每日分享
        InviteInit = (int)GAMEMESSAGE.FESTIVAL_MSG.INVITECODE,            //邀请码
        InviteSet = (int)GAMEMESSAGE.FESTIVAL_MSG.USEINVITECODE,          //填写邀请码
        GetInviteList = (int)GAMEMESSAGE.FESTIVAL_MSG.OPENINVITEPANEL,    //邀请列表
        GetInviteReward = (int)GAMEMESSAGE.FESTIVAL_MSG.GETINVITEITEM,    //领取邀请奖励
    }

    public enum welStyle
    {
        Template = 1,       //文字模板
        TextShow = 2,       //文字和图片
        TextureShow = 3,    //图片
        Award = 4,          //大侠奖励
    }
}
