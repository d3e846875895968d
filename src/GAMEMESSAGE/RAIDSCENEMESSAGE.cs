/*
 * Numbers the secret-realm scene messages as consecutive codes 1 to 10. They run from entering and
 * leaving through scoring, card flips, rewards and boxes.
 */
namespace GAMEMESSAGE {
    public enum RAIDSCENEMESSAGE {
        ENTERRAID               = 1,    //进入秘境
        LEAVERAID               = 2,    //离开秘境
        RAIDLIST                = 3,    //秘境列表
        RAIDOPEN                = 4,    //秘境开启
        RESURGENCE              = 5,    //复活请求
        RAIDSCORE               = 6,    //秘境评分
        CLICKCARD               = 7,    //翻开卡牌
        PASSREWARD              = 8,    //通关奖励
        BOSSINFO                = 9,    //Boss信息
        GETBOX                  = 10,   //领取宝箱
        /// <summary>
        /// Sits at 100, clear of the 1 to 10 range.
        /// </summary>
        RaidScen_None           = 100
    };
}
