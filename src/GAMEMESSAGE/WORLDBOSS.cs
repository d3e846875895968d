using UnityEngine;

namespace GAMEMESSAGE{
    //1300~1399    预留 100个    据说后续还有后续还有很多留出空间
    public enum WORLDBOSS{
        /// <summary>
        /// Contiguous from 1 to 15, with the sentinel at 100 leaving room for more boss codes.
        /// </summary>
        WORLDBOSSINTO  =1,//进入世界boss
        WORLDBOSSINFO  =2,//boss信息
        WORLDBOSSPLAYERINFO =3,//玩家排序信息
        WORLDBOSSSETTLE =4,//结算
        WORLDBOSSREADTIME =5,//发送倒计时
        WORLDBOSSBATTLEEND=6,//战斗结束
        WORLD_BOSS_ALL_BONUSES = 7,         //世界BOSS累计奖励
        /// <summary>
        /// Codes 8 to 10 share one feature, and 11 to 15 form a second group.
        /// </summary>
        ACTIVE_BOSS_INFO = 8,                 //攻城略地
        ACTIVE_BOSS_REWARD = 9,             //攻城略地
        ACTIVE_BOSS_OVER = 10,                 //攻城略地
        NIANSHOU_INFO = 11,                    //年兽信息
        NIANSHOU_ATTACK = 12,               //年兽攻击
        NIANSHOU_BIG_BOX = 13,                //年兽大宝箱
        NIANSHOU_WRATH = 14,                //年兽暴怒
        NIANSHOU_GET_BOX = 15,                //年兽领取宝箱
        WorldBoss_None = 100
    }
}
