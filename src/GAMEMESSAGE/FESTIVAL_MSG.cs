using UnityEngine;

namespace GAMEMESSAGE
{
    //节日活动(主命令32)
    public enum FESTIVAL_MSG
    {
        /// <summary>
        /// Subcommands of main command 32 (M_PROTOCOLS.CtoL_HOLIDAY_ACTIVITY). C_PROTOCOLS casts
        /// from START_SMASH_EGG and SMASH_ONE_EGG, so renumbering these changes the request numbers
        /// too. Numbers such as 8 and 14 are not defined here.
        /// </summary>
        START_SMASH_EGG         = 1,    //开始砸蛋
        SMASH_ONE_EGG           = 2,    //砸一个蛋
        SMASH_EGG_END           = 3,    //砸蛋结束
        CHRISTMAS_INFO          = 4,    //累计消费信息
        CHRISTMAS_REWARD        = 5,    //累计消费领奖
        CHRISTMAS_PUSH          = 6,    //累计消费推送
        ISGET_CHRISTMAS_REWARD  = 7,    //是否已领奖
        REWARDSTATE             = 9,    //节日奖励状态
        GET_REWARD              = 10,   //领取节日奖励(NPC)
        SPRING_PUSH             = 11,   //春节奖励推送
        SPRING_GETREWARD        = 12,   //春节领奖
        SPRING_END              = 13,   //春节活动结束
        ACTIVE_ALLINFO          = 15,   //消费活动信息
        ACTIVE_GETITEM          = 16,   //消费活动领奖
        INVITECODE              = 17,   //邀请码
        USEINVITECODE           = 18,   //使用邀请码
        OPENINVITEPANEL         = 19,   //邀请界面初始化
        GETINVITEITEM           = 20,   //领取邀请奖励
        EXINVITEITEM            = 21,   //可领邀请奖励
        RANKINGLIST             = 23,   //开服排行榜
        RANKINGREWORD           = 24,   //排行榜奖励
        RANKINGREWORDCOUNT      = 25    //排行榜可领奖励
    }
}
