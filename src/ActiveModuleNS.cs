/// <summary>
/// 活动模块(消费活动)的子命令与消息长度类型
/// </summary>
public class ActiveModuleNS
{
    /// <summary>
    /// Payload passed to GetByteLenght as its count of shorts: none, one short, two shorts.
    /// </summary>
    public enum ByType
    {
        none = 0,
        s = 1,
        ss = 2,
    }

    public enum ActiveMod
    {
        totalCostInfo = (int)GAMEMESSAGE.FESTIVAL_MSG.CHRISTMAS_INFO,     //累计消费信息
        totalCostGet = (int)GAMEMESSAGE.FESTIVAL_MSG.CHRISTMAS_REWARD,    //领取累计消费奖励
        allinfo = (int)GAMEMESSAGE.FESTIVAL_MSG.ACTIVE_ALLINFO,           //所有消费活动信息
        getReward = (int)GAMEMESSAGE.FESTIVAL_MSG.ACTIVE_GETITEM,         //领取消费活动奖励
    }
}
