/*
 * Gives names to the numbers of the game server's protocol. Each main command number sits alone in
 * its own small enum or static class, and the regions below hold the subcommands, each region
 * headed by its main command's number. A few members are cast from members of Command or
 * GAMEMESSAGE.FESTIVAL_MSG, so they take those enums' values. Several numbers appear under two
 * names, and both names must keep the same value.
 */
using UnityEngine;

// 游戏服协议的主命令与子命令. 数值取自发送方(BeginWrite)与接收方(ReceiveTest/各界面)的编号
// 及 GAMEMESSAGE 下的同名协议表; 代码里没有编号的主命令只在这里定一次.

#region 主命令
public static class CmdTable { public const int MOVE = 21; }                   //招式
/// <summary>
/// 27 is also CmdType.ACHIEVEMENT, so the achievement main command has two names that must stay
/// equal.
/// </summary>
public static class BaseCmd { public const int AchievementCmd = 27; }          //成就
/// <summary>
/// 15 equals CmdType.SCT_BAG_MESSAGE, the bag main command under another name.
/// </summary>
public enum CommandModule { CMD_MODULE_ITEM = 15 }                             //背包物品
public enum MODULECMD { CMD_RAID = 28 }                                        //秘境队伍
public enum MAIN_T { RAID_S_MESSAGE = 29 }                                     //秘境场景
public enum MESSAGE { CLIENT_WORLDBOSS = 26 }                                  //世界BOSS
public enum ModuleID { TASK = 30 }                                             //任务
public enum MsgID { BEGIN_INFO_INFO_MSG = 40 }                                 //开服活动
public enum M_PROTOCOLS { CtoL_HOLIDAY_ACTIVITY = 32 }                         //节日活动
/// <summary>
/// One enum carries two main commands, 41 and 43, and no member here uses 42.
/// </summary>
public enum en_Command_Code
{
    ICON_CMD_ONLINE     = 41,   //在线奖励
    ICON_CMD_SUBSCIBE   = 43    //江湖密令
}
public enum MessageHandle { JIANGHU = 31 }                                     //江湖挑战
public enum ModuleNumber { HOLEADVENTURE = 34 }                                //古洞奇遇

/// <summary>
/// These are int constants, so they can go where an int is expected with no cast. Three of them
/// repeat main numbers named above: 15 (bag), 27 (achievement) and 45 (the school region's number).
/// </summary>
public static class CmdType
{
    public const int SCT_BAG_MESSAGE    = 15;   //背包
    public const int Shop               = 17;   //商城
    public const int ACHIEVEMENT        = 27;   //成就
    public const int MSSchool           = 45;   //门派商店
}

/// <summary>
/// The main command 33 is nested here together with SubEvent_One, whose 20 and 21 are subcommands
/// under it.
/// </summary>
public static class AppProtocol
{
    public enum MsgLevelType { LEVEL_ONE = 33 }                                //日常(黄金屋)
    public enum SubEvent_One
    {
        CMD_HUANGJIN    = 20,
        CMD_USEHUANGJIN = 21
    }
}

public static class NetworkDefine
{
    public enum CMD_GC { CMD_CG_SCENE = 12 }                                   //场景
    //同 GAMEMESSAGE.SCENE_MESSAGE
    public enum SCENESUB
    {
        /// <summary>
        /// The values run from 1 to 16 with none skipped. Since they mirror
        /// GAMEMESSAGE.SCENE_MESSAGE, a number changed there must change here too.
        /// </summary>
        SC_PlayerMove                   = 1,
        L2CGC_LoadScene                 = 2,
        SC_PlayerEnter                  = 3,
        SC_PlayerLeave                  = 4,
        SC_SwitchScene                  = 5,
        SC_PlayerLocateNotify           = 6,
        SC_MonsterInfo                  = 7,
        SC_MonsterRemove                = 8,
        N2C_MonsterStateChangeNotfiy    = 9,
        SC_ChangeClothNotify            = 10,
        SC_LoadingOtherPlay             = 11,
        SC_HuntingAddBox                = 12,
        SC_HuntingDeleteBox             = 13,
        UpdatePlayer_School             = 14,
        SC_TitleChangeNotify            = 15,
        S2C_Horse_Change_Notify         = 16
    }
}
#endregion

#region 心法(39)
/// <summary>
/// Each value is the matching Command member cast to int, so this enum has no numbers of its own to
/// keep in step.
/// </summary>
public enum SocketCmd
{
    CMD_Magic_OPEN      = (int)Command.MAGIC_COMMAND_GETINFO,
    MAGIC_Xinfa_HANDLE  = (int)Command.MAGIC_COMMAND_XINFAOPERATE,
    Magic_HuiGen_HANDLE = (int)Command.MAGIC_COMMAND_HUIGENOPERATE,
    Magic_LianTi_HANDLE = (int)Command.MAGIC_COMMAND_PHYSIQUE
}
#endregion

#region 背包(15)
/// <summary>
/// SUB_BAGCMD carries the same numbers under other names: 0 to 7, then 12. No member of either enum
/// uses 8 to 11.
/// </summary>
public enum CommandID
{
    BAG_INFO        = 0,
    USE_ITEM        = 1,
    SELL_ITEM       = 2,
    SORT_BAG        = 3,
    ADD_BAG_SIZE    = 4,
    ADD_ITEM        = 5,
    DELETE_ITEM     = 6,
    UPDATE_MONEY    = 7,
    MAKE_ITEM       = 12    //协议号12
}

public enum SUB_BAGCMD
{
    SUB_BAG_INFO_REQ    = 0,
    SUB_BAG_USE         = 1,
    SUB_BAG_SELL        = 2,
    SUB_BAG_SORT        = 3,
    SUB_BAG_ADDBAGSIZE  = 4,
    SUB_BAG_ADDITEM     = 5,
    SUB_BAG_DELITEM     = 6,
    SUB_BAG_MONEY_REQ   = 7,
    SUB_BAG_MAKEITEM    = 12
}
#endregion

#region 强化(16)
/// <summary>
/// These subcommands are int constants rather than an enum. The numbers jump from 11 to 29, and no
/// constant uses 33.
/// </summary>
public static class EnHandleCode
{
    public const int HANDLE_STRENGTHENCHANGE    = 10;   //宝石转换
    public const int HANDLE_STRENGTHENCOMPOSE   = 11;   //宝石合成
    public const int HANDLE_EQUIP_INIT          = 29;   //装备信息
    public const int HANDLE_WEAR                = 30;   //穿装备
    public const int HANDLE_STRENGTHEN          = 31;   //强化
    public const int HANDLE_REFINE              = 32;   //精炼
    public const int HANDLE_STRENGTHENINLAY     = 34;   //镶嵌
}
#endregion

#region 邮件(18)
/// <summary>
/// The email replies are numbered 0 to 5 without gaps, from the list through to taking all
/// attachments at once.
/// </summary>
public enum SUB_T_GC_EMAIL_T
{
    SUB_GC_GETEMAIL_OK  = 0,    //邮件列表
    SUB_GC_DELEMAIL_OK  = 1,    //删除
    SUB_GC_NEWMAIL_OK   = 2,    //新邮件
    SUB_GC_EXTRACT      = 3,    //提取附件
    SUB_GC_READEMAIL_OK = 4,    //读邮件
    SUB_GC_ONCEGET      = 5     //一键提取
}
#endregion

#region 招式(21)
/// <summary>
/// The subcommands 0 to 7 belong under CmdTable.MOVE, which is 21.
/// </summary>
public enum MoveSubCmd
{
    Move_Learn      = 0,
    Move_Upgrade    = 1,
    Move_List       = 2,
    Equip_Move      = 3,
    New_Tree        = 4,
    New_Bar         = 5,
    Discharge_Move  = 6,
    Move_Drag       = 7
}
#endregion

#region 黑白决(23)
/// <summary>
/// These subcommands are ints under main 23. The numbers 5, 6 and 12 go unused, and 20 stands apart
/// from the rest.
/// </summary>
public static class DefineNetCmd
{
    public const int CMD_BLACKANDWHITE_SYN_GOTTIMEINFO  = 0;    //准备倒计时
    public const int CMD_BLACKANDWHITE_SYN_COLOR        = 1;    //进入(阵营颜色)
    public const int CMD_BLACKANDWHITE_STATE            = 2;    //开始
    public const int CMD_BLACKANDWHITE_SYN_MYWIN        = 3;    //胜场
    public const int CMD_BLACKANDWHITE_NOTICE_ENEMY     = 4;    //宣战
    public const int CMD_BLACKANDWHITE_SYN_GETMAPPLAYER = 7;    //人数
    public const int CMD_BLACKANDWHITE_SYN_STATE        = 8;    //积分
    public const int CMD_BLACKANDWHITE_DULIGAME_END     = 9;    //结束
    public const int CMD_BLACKANDWHITE_GET_MYINFO       = 10;   //我的战绩
    public const int CMD_BLACKANDWHITE_UPDATEALL        = 11;   //断线重连
    public const int CMD_BLACKANDWHITE_SYN_SETTIEL      = 13;   //结算
    public const int CMD_FIXED_DAILY_TIME_ON            = 20;   //定时活动开启
}

/// <summary>
/// 16 comes right after the daily activity numbers 11 to 15 given in the comment, so a new daily
/// activity cannot take 16.
/// </summary>
public enum ACTIVITY_DAILYON { Guild_Figh = 16 }                           //门派争霸(11~15 是日常活动的编号)
#endregion

#region 世界BOSS(26), 同 GAMEMESSAGE.WORLDBOSS
/// <summary>
/// Only the response numbers appear here. 1, 6, 9, 11 and 13 are left out, and WorldBossState uses
/// 12, 13 and 15 on the request side.
/// </summary>
public enum SUB_S_WorldBoss
{
    SUB_S_WORLDBOSS_ADDATTRIBUTE_RESPONSE       = 2,
    SUB_S_WORLDBOSS_FIGHT_RESPONSE              = 3,
    SUB_S_WORLDBOSS_SETTLE_RESPONSE             = 4,
    SUB_S_WORLDBOSS_READY_RESPONSE              = 5,
    SUB_S_WORLDBOSS_BONUSES_RESPONSE            = 7,
    SUB_S_WORLDBOSS_CHRISTMASBOSSINFO_RESPONSE  = 8,
    SUB_S_WORLDBOSS_HIDECHRISTMAS_RESPONSE      = 10,
    SUB_S_WORLDBOSS_DELIVERYWEAPON_RESPONSE     = 12,
    SUB_S_WORLDBOSS_NIANGWRATH_RESPONSE         = 14,
    SUB_S_WORLDBOSS_SEARCH_FAIL_RESPONSE        = 15
}
#endregion

#region 成就(27)
/// <summary>
/// Its numbers 1 to 4 are the same as AchievementSubCmd's, in the same order.
/// </summary>
public enum ACHIEVEMENT_SUBCMD
{
    ACHIEVEMENT_INFO        = 1,
    ACHIEVEMENT_EQUIP_TITLE = 2,
    ACHIEVEMENT_LEVEL_UP    = 3,
    ACHIEVEMENT_NEW         = 4
}

public enum AchievementSubCmd
{
    GetAllInfo      = 1,
    EquipTitle      = 2,
    UpgradeTitle    = 3,
    NewAchievePush  = 4
}
#endregion

#region 秘境(28, 29), 同 GAMEMESSAGE.RAIDMESSAGE / RAIDSCENEMESSAGE
/// <summary>
/// The numbers run 0 to 15, then jump to 17, and no member uses 16.
/// </summary>
public enum RAIDSUBCMD
{
    CREATE_TEAM         = 0,
    FAST_ENTER          = 1,
    INVITE              = 2,
    JOINT_EAM           = 3,
    KICK                = 4,
    TEAMLIST            = 5,
    RECRUIT             = 6,
    FRIEND_INVITELIST   = 7,
    LOCK                = 8,
    UNLOCK              = 9,
    LOCKLIST            = 10,
    EXIT_TEAM           = 11,
    DISMISS_TEAM        = 12,
    GET_INVITE          = 13,
    OUT_TEAM            = 14,
    RECRUIT_ENTER       = 15,
    CHANGE_PREPARE_STATE = 17
}

/// <summary>
/// These subcommands go under main 29 and start at 3 rather than 0.
/// </summary>
public enum RAIDSCENESUBCMD
{
    RAIDLIST    = 3,
    RAID_OPEN   = 4,
    RESURGENCE  = 5,
    SCORE_INFO  = 6,
    CLICK_CARD  = 7,
    PASS_REWARD = 8,
    BOSS_INFO   = 9
}

/// <summary>
/// DEFAULT is the only code named, and it is 0.
/// </summary>
public enum SUB_T_GC_RAID_ACTIVE { SUB_GC_GET_SUCCESS = 10 }                   //领取宝箱
public enum ERRORCODE { DEFAULT = 0 }
#endregion

#region 任务(30), 同 GAMEMESSAGE.TASKMESSAGE
/// <summary>
/// Numbers 1, 2, 5, 10 and 11 go unused. The wanted tasks take 12 to 14, the thug answer 15, and
/// the daily tasks 16 to 18.
/// </summary>
public enum SelftaskModuleCommand
{
    TASK_INFO               = 0,
    TASK_ACCEPT             = 3,
    TASK_COMMIT             = 4,
    TASK_COMPLETE_DIALOG    = 6,
    TASK_COMPLETE_MOVE      = 7,
    TASK_COMPLETE_COLLECT   = 8,
    TASK_FASTCOMMIT         = 9,
    TASK_WANTED_INFO        = 12,
    TASK_WANTED_REFRESH     = 13,
    TASK_WANTED_FAIL        = 14,
    TASK_THUG_ANSWER        = 15,
    TASK_DAILY_INFO         = 16,
    TASK_DAILY_UPDATE       = 17,
    TASK_DAILY_SUBMIT       = 18
}

/// <summary>
/// 0 is the only code named, and it marks success.
/// </summary>
public enum ErrorCodeType { Error_Sucess = 0 }
#endregion

#region 江湖挑战(31)
/// <summary>
/// Requests 1, 3 and 4 line up with em_JiangHuChallenge_Type's init, challenge and sweep. Reset,
/// which is 2, has no request here.
/// </summary>
public enum MessageJiangHu
{
    JIANGHUCHALLENGE_REQUEST        = 1,
    JIANGHUCHALLENGE_BATTLE_REQUEST = 3,
    JIANGHUCHALLENGE_WIPEOUT_REQUEST = 4
}

public enum em_JiangHuChallenge_Type
{
    em_JiangHu_Init         = 1,    //界面信息
    em_JiangHu_Reset        = 2,    //重置
    em_JiangHu_Challenge    = 3,    //挑战
    em_JiangHu_Fb           = 4     //扫荡
}
#endregion

#region 节日活动(32)
/// <summary>
/// Both values come from GAMEMESSAGE.FESTIVAL_MSG, so the egg smashing numbers are kept in that
/// enum.
/// </summary>
public enum C_PROTOCOLS
{
    CtoL_REQ_BEGIN_SMASH    = (int)GAMEMESSAGE.FESTIVAL_MSG.START_SMASH_EGG,
    CtoL_REQ_SMASH_ONE_EGG  = (int)GAMEMESSAGE.FESTIVAL_MSG.SMASH_ONE_EGG
}
#endregion

#region 古洞奇遇(34)
public enum DailyHoleAdventureSub
{
    DH_INIT         = 1,
    DH_THROW        = 2,
    DH_REMOVETIME   = 3,
    DH_TIMEEND      = 4,
    DH_RESET        = 5,
    DH_GETREWARD    = 6
}
#endregion

#region 商城(17), 同 GAMEMESSAGE.SHOP_MESSAGE
/// <summary>
/// EShopNet carries the same numbers 0 to 2 in the same order: buy, the black and white buy, then
/// info.
/// </summary>
public enum ShopCmd
{
    SHOPBUY     = 0,
    BWBUY       = 1,
    SHOPINFO    = 2
}

public enum EShopNet
{
    SHOP_BUY_MSG        = 0,
    SHOP_BW_BUY_MSG     = 1,
    SHOP_ITEM_INFO_MSG  = 2
}
#endregion

#region 登录奖励(37), 飞刀(38), 开服活动(40), 在线(41), 江湖密令(43)
/// <summary>
/// 1 loads the window and 2 claims the reward. LoginAwardErrorCode's 1 means the reward was already
/// claimed.
/// </summary>
public enum em_LoginReward_Type
{
    em_LoginReward_Init = 1,
    em_LoginReward_Get  = 2
}

public enum LoginAwardErrorCode { LA_ERROR_HAD_GET = 1 }                      //已经领取过

public enum em_KnifeMan_Type
{
    em_KnifeMan_OpenWindow  = 1,
    em_KnifeMan_StartGame   = 2,
    em_KnifeMan_GetReward   = 3,
    em_KnifeMan_Add_Count   = 4,
    em_KnifeMan_SaveDate    = 5,
    em_KnifeMan_Rank        = 6
}

/// <summary>
/// Main commands from two modules sit together here: 13 belongs to the role protocol and 40 to the
/// begin activity.
/// </summary>
public enum CmdFirst
{
    SmHook          = 13,   //打坐(角色协议)
    SmBeginReward   = 40    //开服活动
}

/// <summary>
/// 12 and 13 are subcommands under SmHook. 0, 4 and 7 go under SmBeginReward.
/// </summary>
public enum CmdSecond
{
    BeginAllInfo            = 0,
    TotalChargeGetAward     = 4,
    ExchangeActivationCode  = 7,
    SmHookRefreshmultiple   = 12,
    SmHookGetrewards        = 13
}

public enum BEGIN_INFO
{
    READ_BEGIN_INNFO            = 0,
    READ_REWARD_FIRST_CHARGE    = 1
}

/// <summary>
/// These are the three states of the first charge gift: 0 not charged, 1 claimable, 2 claimed.
/// </summary>
public enum FirstChargeRes
{
    orchid_FIXED_GIF_BACK   = 0,    //未充值
    orchid_FIXED_GIF_SHOW   = 1,    //可领取
    orchid_FIXED_GIF_HAVE   = 2     //已领取
}

public enum em_Online_Type
{
    em_Online_Handle    = 0,
    em_Online_Reward    = 1
}

//同 GAMEMESSAGE.SECRETMESSAGE
public enum em_Subscibe_type
{
    em_Subscibe_Open        = 0,
    em_Subscibe_Get         = 1,
    em_Subscibe_NEW_SECRET  = 2
}
#endregion

#region 门派(45), 同 GAMEMESSAGE.SCHOOL_MSG
/// <summary>
/// The numbers run 1 to 22, then 24, then 29. 23 and 25 to 28 go unused.
/// </summary>
public enum School_SubType
{
    Sub_School_ListReturn                   = 1,
    Sub_School_ApplyInReturn                = 2,
    Sub_School_ApplyCancelReturn            = 3,
    Sub_School_CreateReturn                 = 4,
    Sub_School_InfoReturn                   = 5,
    Sub_School_MemberListReturn             = 6,
    Sub_School_ApplyListReturn              = 7,
    Sub_School_OkApplyReturn                = 8,
    Sub_School_RefuseApplyReturn            = 9,
    Sub_School_EixtSchoolReturn             = 10,
    Sub_School_KickOutSchoolReturn          = 11,
    Sub_School_SucceedIntoSchool            = 12,
    Sub_School_BeKickOutSchool              = 13,
    Sub_School_LookPositionReturn           = 14,
    Sub_School_PositionMemberListReturn     = 15,
    Sub_School_SetPositionReturn            = 16,
    Sub_School_ChangePositionNameReturn     = 17,
    Sub_School_ChangePositionNoticeReturn   = 18,
    Sub_School_DonateMoneyReturn            = 19,
    Sub_School_UpgradeSchoolReturn          = 20,
    Sub_School_ClearCDReturn                = 21,
    Sub_School_SchoolShopBuyReturn          = 22,
    Sub_School_ShowSchoolReturn             = 24,
    Sub_School_GuildRenameEvent             = 29
}

/// <summary>
/// 22 matches Sub_School_SchoolShopBuyReturn, the school shop buy under main 45.
/// </summary>
public enum MSSchoolCmd { MySStoreBuyItem = 22 }
#endregion

#region 坐骑(47), 英雄之路(48)
/// <summary>
/// The numbers run 1 to 7, and expiry jumps to 10.
/// </summary>
public enum enMountMessage
{
    GetTrain            = 1,
    driveHorse_SendLsit = 2,
    GetHorse            = 3,
    UpGradeTrain        = 4,
    Drive_Horse_upgrade = 5,
    Select_Horse        = 6,
    Mount_GetReward     = 7,
    Mount_Expire        = 10
}

/// <summary>
/// These are the hero road subcommands under main 48, numbered 1 to 4.
/// </summary>
public enum HeroRoadType
{
    HeroRoadInfo        = 1,
    HeroRoadBuy         = 2,
    HeroRoadGetReward   = 3,
    HeroRoadPush        = 4
}
#endregion
