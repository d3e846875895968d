using UnityEngine;

/// <summary>
/// 主命令与登录服/心法子命令
/// </summary>
public enum Command
{
    /// <summary>
    /// Main and subcommand numbers share this enum, so values repeat (LOGIN_COMMAND_VERIFY and
    /// MAGIC_COMMAND_GETINFO are both 1). Enum.ToString on a repeated value can return either name,
    /// and one switch cannot list two members of equal value.
    /// </summary>
    MAIN_COMMAND_LOGIN                  = 10,   //登录
    MAIN_COMMAND_MAGICHANDLE            = 39,   //心法

    LOGIN_COMMAND_VERIFY                = 1,    //用户登录验证
    LOGIN_COMMAND_GAMESERVERS           = 2,    //服务器列表
    LOGIN_COMMAND_CREATEROLE            = 3,    //创建角色
    LOGIN_COMMAND_CHOOSESERVER          = 4,    //选择服务器(进入游戏服)
    LOGIN_COMMAND_BREAKLINELOGIN        = 5,    //断线重连登录
    LOGIN_COMMAND_LOGOFFNOTIFICATION    = 7,    //下线通知
    LOGIN_COMMAND_VERIFYVERSION         = 21,   //版本验证
    LOGIN_COMMAND_ANC                   = 30,   //更新公告

    /// <summary>
    /// SocketCmd in ProtocolEnums is cast from these, so renumbering them changes it too.
    /// </summary>
    MAGIC_COMMAND_GETINFO               = 1,    //心法信息
    MAGIC_COMMAND_XINFAOPERATE          = 2,    //心法操作
    MAGIC_COMMAND_HUIGENOPERATE         = 3,    //慧根操作
    MAGIC_COMMAND_PHYSIQUE              = 4     //炼体
}

/// <summary>
/// 登录(主命令10)返回的子命令, 与 LoginMessage 的分支一致
/// </summary>
public enum LoginSubCmd
{
    /// <summary>
    /// Numbers 1 to 4, 7, 21 and 30 match the LOGIN_COMMAND_ values; 5 is sent as
    /// LOGIN_COMMAND_BREAKLINELOGIN but named K_Time here.
    /// </summary>
    K_Login             = 1,    //登录验证
    K_LoginConnect      = 2,    //10002 服务器列表
    K_CreateRole        = 3,    //创建角色
    K_ChooseServer      = 4,    //10004 进入游戏服
    K_Time              = 5,
    K_HeartBeat         = 6,    //心跳
    K_MAINTENANCE_INFO  = 7,    //下线通知(维护)
    K_UserVersionVerify = 21,   //版本验证
    K_ServiceException  = 30    //更新公告
}

/// <summary>
/// 角色协议的主命令(命令ID=13)
/// </summary>
public static class ProtoDef
{
    /// <summary>
    /// Used as the dispatch case in GameSocket.Dispose and as GameSocket.ROLE_GET_REQUEST;
    /// CmdFirst.SmHook repeats the value.
    /// </summary>
    public const int roleprotocol = 13;
}

/// <summary>
/// 角色协议(主命令13)的子命令, 同 GAMEMESSAGE.ROLEMESSAGE
/// </summary>
public static class RoleProtoCmd
{
    public const int S_RoleInfoEcho             = 1;    //角色信息
    public const int S_UpGradeRep               = 2;    //修为升级
    public const int C_SetShowStateRequest      = 3;    //设置开场秀
    public const int C_GetShowStateRequest      = 4;    //开场秀状态
    public const int GetClothesRecponse         = 6;    //时装
    public const int BuyClothesRecponse         = 7;    //购买时装
    public const int WearClothesRecponse        = 8;    //穿时装
    /// <summary>
    /// 11 to 13 are the hook replies; CmdSecond.SmHookRefreshmultiple and SmHookGetrewards repeat
    /// 12 and 13.
    /// </summary>
    public const int getHookInfoResult          = 11;   //打坐状态
    public const int resetHookSpeedResult       = 12;   //加速打坐
    public const int receiveHookRewardResult    = 13;   //领取打坐奖励
    public const int C_PayMoneyNO               = 21;   //充值订单
    public const int GetPlayerInfoRecponse      = 22;   //点击头像查看VIP玩家信息
    public const int GetVipInfoResponse         = 23;   //查看自己的VIP信息
    public const int PlayerInfo                 = 30;   //查看其他玩家的信息
    public const int S_NewNameReq               = 31;   //角色改名
    public const int S_SoulQueryRep             = 35;   //缘分信息
    public const int S_SoulUpgradeRep           = 36;   //进阶
}
