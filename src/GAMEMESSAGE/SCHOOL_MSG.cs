namespace GAMEMESSAGE{
    //400~599 預留200
    public enum SCHOOL_MSG
    {
        /// <summary>
        /// Codes are contiguous from 1 to 29, with the sentinel at 100. A new code goes at 30 so
        /// the sentinel stays above all real codes.
        /// </summary>
        LOOK_SCHOOL_LIST = 1,          //查看帮派列表
        APPLY_INTO_SCHOOL =  2,      //申请加入帮派
        CANCEL_APPLY_SCHOOL = 3,     //取消申请帮派
        CREATE_NEW_SCHOOL = 4,      //创建帮派
        QUEST_SCHOOL_INFO = 5,       //获取门派详细信息
        QUEST_SCHOOL_MEMBER = 6,     //获取门派成员信息
        LOOK_APPLY_LIST = 7,          //查看申请列表
        OK_APPLY = 8,               //同意申请
        REFUSE_APPLY = 9,           //拒绝申请
        EXIT_SCHOOL = 10,           //退出门派
        KICK_OUT = 11,              //踢出门派
        /// <summary>
        /// Sent down by the server to this player, not requested. It fires only on a forced rejoin
        /// after being invited back.
        /// </summary>
        SUCEED_INTO_SCHOOL = 12,  //成功加入门派//下发协议(本人,只有被邀请回门派的强制入门派才会触发)
        BE_KICK_OUT_SCHOOL = 13,  //你被逐出帮派
        LOOK_POSITIONS = 14,         //查看职位
        POSITION_MEMBER_LIST = 15,    //查看有这个职位的玩家列表
        SET_POSITION = 16,            //分配职位
        CHANGE_POSITION_NAME = 17,    //修改职位名字
        /// <summary>
        /// Also sent down with team info whenever there is a notice; on receipt the client leaves
        /// the notice screen.
        /// </summary>
        CHANGE_SCHOOL_NOTICE = 18,    //修改门派公告//下发(团队信息,有公告信息的时候下发,收到此退出公告界面)
        DONATE_MOMEY = 19,           //贡献金钱
        UPGRADE_BUILDING = 20,       //升级建筑
        CLEAR_BUILDING_CD = 21,      //清除建筑cd
        SCHOOL_SHOP_BUG = 22,       //门派商店购买
        ACCUSE_MASTER = 23,       //弹劾掌门
        CHANGE_SHOW_SCHOOL = 24,       //改变显示门派
        GOTO_SCHOOL_SCENE = 25,    //进入门派场景
        WORSHIP_OPEN = 26,         //膜拜开启
        WORSHIP_START = 27,        //开始膜拜
        WORSHIP_GET = 28,          //膜拜领取
        GUILD_RENAME = 29,         //帮派改名
        School_None = 100
    }
}
