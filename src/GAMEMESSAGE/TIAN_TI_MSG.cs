namespace GAMEMESSAGE{
    public enum TIAN_TI_MSG{
        /// <summary>
        /// Grouped in bands: 0 to 4 for flow, 10 to 17 for setup, 18 to 21 for gems, 30 to 35 for
        /// matching and results. New codes go into the band they belong to.
        /// </summary>
        START   = 0,//开始计时赛
        ENTER   = 1,//进入
        STEP    = 2,//报名参加
        QUIT    = 3,//退出天梯
        BATTLE  = 4,//开始进入战斗
        SELECT_ROLE         = 10,//选择角色
        SELECT_SKILL        = 11,//选择心法
        CONFIRM_SKILL       = 12,//确认心法
        ADJUST_SKILL_ORDER  = 13,//心法调序
        SKILL_LIST          = 14,//心法列表
        SELECT_PARTNER      = 15,//选择伙伴
        CONFIRM_PARTNER     = 16,//确认伙伴
        PARTNER_LIST        = 17,//伙伴列表

        INLAY_GEM 		= 18, // 镶嵌宝石
        DISCHARGE_GEM   = 19, // 取下宝石
        GEM_LIST 		= 20, // 宝石列表
        DEFAULT_SETTING_GEM = 21, // 一键设置宝石

        MATCHING_INFO   = 30,//匹配信息
        MATCHING        = 31,//预配置
        BATTLE_RESULT   = 32,

        OVER_RESULT = 33, // 结算结果
        SCORE_REWARD = 34, // 积分奖励信息
        /// <summary>
        /// The trailing comma is allowed in C# enums; add new members after it.
        /// </summary>
        GET_SCORE_REWARD = 35, // 领取积分奖励
        }
}
