/// <summary>
/// 门派boss和门派战的服务器子命令
/// </summary>
public enum GuildBossConstant
{
    /// <summary>
    /// These numbers are matched on the wire, not by name; 1 to 5 are the boss fight and 6 to 19
    /// the guild war, so renumbering breaks agreement with the server.
    /// </summary>
    S_GUILD_BOSS_OPEN = 1,          //门派boss开启
    S_GUILD_BOSS_PREPARE = 2,       //门派boss准备
    S_GUILD_BOSS_MESSAGE = 3,       //门派boss信息
    S_GUILD_BOSS_MY = 4,            //自己的信息
    S_GUILD_BOSS_ACCOUNT = 5,       //结算
    S_GUILD_DEVELOP_INFO = 6,       //发展信息
    S_GUILD_CHALLENGE_INFO = 7,     //挑战信息
    S_GUILD_SHOW_MEMBER = 8,        //成员
    S_GUILD_SET_MEMBER = 9,         //设置成员
    S_GUILD_COUNT_DOWN = 10,        //倒计时
    S_GUILD_ENTER_FLAG = 11,        //进入旗阵
    S_GUILD_LEAVE_FLAG = 12,        //离开旗阵
    S_GUILD_ATTACK_FLAG = 13,       //攻击旗帜
    S_GUILD_COLLECT_WEAPON = 14,    //采集武器
    S_GUILD_RES_INFO = 15,          //资源信息
    S_GUILD_PERSONAL_INFO = 16,     //个人信息
    S_GUILD_SCHOOL_FIGHT_END = 17,  //门派战结束
    S_GUILD_FLAG_DOWN = 18,         //旗帜倒下
    S_GUILD_CANCEL_COLLECT = 19,    //取消采集
}
