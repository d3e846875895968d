namespace GAMEMESSAGE {
    public enum RAIDMESSAGE {
        /// <summary>
        /// Values are not in declaration order: GETINVITE is 13 and OUTTEAM is 14. New codes must
        /// avoid every value in use, not just follow the last line.
        /// </summary>
        CREATETEAM      = 0,    //创建秘境队伍
        FASTENTER       = 1,    //快速进入秘境
        INVITE          = 2,    //邀请好友
        GETINVITE       = 13,    //查看受邀列表
        JOINTEAM        = 3,    //加入秘境小队
        KICK            = 4,    //踢出秘境小队
        /// <summary>
        /// OUTTEAM and EXITTEAM are separate codes; the server tells them apart by value, so
        /// neither can be merged into the other.
        /// </summary>
        OUTTEAM         = 14,    //退出秘境小队
        TEAMLIST        = 5,    //请求队伍列表
        RECRUIT         = 6,    //搜索小队
        FRIENDINVITELIST= 7,    //好友邀请列表
        LOCK            = 8,    //加入黑名单
        UNLOCK          = 9,    //移除黑名单
        LOCKLIST        = 10,   //黑名单列表
        EXITTEAM        = 11,   //退出小队
        DISMISSTEAM     = 12,   //解散小队
        RECRUITENTER    = 15,   //直接加入小队
        PREPARE         = 16,   // 开始战斗
        CHANGEPREPARESTATE = 17, // 更新准备状态
        Raid_None       = 100
    };
}
