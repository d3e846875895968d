/*
 * Codes role messages in sparse bands: profile and appearance low, meditation 11 to 13, payment
 * and VIP 21 to 23, other players and renaming 30 to 31, fate 35 to 36.
 */
using UnityEngine;

namespace GAMEMESSAGE
{
    //200~299
    public enum ROLEMESSAGE
    {
        /// <summary>
        /// Zero is the C# enum default, so a default-initialised value reads as Role_None.
        /// </summary>
        Role_None       = 0,
        ROLEINFO        = 1,    //请求角色信息
        UPDATE_EXP      = 2,
        SET_SHOW_STATE  = 3,
        GET_SHOW_STATE  = 4,
        CLOTHES         = 6,
        BUYCLOTHES      = 7,
        WEARCLOTHES     = 8,
        HOOKINFO        = 11,   //打坐状态
        HOOKREFRESH     = 12,   //加速打坐
        HOOKREW         = 13,   //领取打坐奖励
        PAY_MONEY       = 21,
        VIP_PLAYER_INFO = 22,   //点击头像查看VIP玩家信息
        VIP_MY_INFO     = 23,   //查看自己的VIP信息
        OTHER_ROLE_INFO = 30,   //查看其他玩家的信息
        ROLE_RENAME     = 31,   //角色改名
        SOUL_INFO       = 35,   //缘分信息
        SOUL_UPGRADE      = 36   //进阶
    }
}
