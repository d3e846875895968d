using UnityEngine;

namespace GAMEMESSAGE {
    public enum PARTNER_MSG{
                /// <summary>
                /// Numbering starts at zero here, so GET_PARTNER_LIST is also the enum's default
                /// value.
                /// </summary>
                GET_PARTNER_LIST = 0,   //获得伙伴列表
                UNLOCK_PARTNER = 1,     //解锁伙伴
                INVITE_PARTNER = 2,     //招募伙伴
                INTIMACY_LEVELUP = 3,   //亲密度升级
                TRAIN_PARTNER = 4, //训练伙伴
                SAVE_PARTNER = 5,   //收藏伙伴
                INHERIT_PARTNER = 6,//生成伙伴匣子
                ACTIVE_SKILL = 7,   //激活技能 
                GOTO_BATTLE = 8,   //出战
                HAVE_REST = 9,   //休息
                MAKE_DRUG = 10,    //炼丹
                /// <summary>
                /// Sentinel sits at 100, leaving room below it for new partner codes.
                /// </summary>
                Partner_None = 100
        };
}
