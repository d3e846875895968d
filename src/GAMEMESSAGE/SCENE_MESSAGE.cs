/*
 * Codes scene messages for movement, entering and leaving, scene switches, monsters, boxes and
 * appearance changes. Scene_None is 0, the enum default.
 */
using UnityEngine;

namespace GAMEMESSAGE
{
    //101~199
    public enum SCENE_MESSAGE
    {
        Scene_None = 0,
        PLAYER_MOVE = 1,          //移动
        LOAD_SCENE = 2,           //获得场景内所有信息
        PLAYER_ENTER = 3,         //Player进入场景
        PLAYER_LEAVE = 4,         //Player离开场景
        SWITCH_SCENE = 5,            //转场景+
        PLAYER_LOCATE = 6,        //改变Player坐标
        MONSTER_INFO = 7,         //monter信息
        MONSTER_REMOVE = 8,      //移除怪物
        /// <summary>
        /// Declared out of order: 11 sits between 8 and 9, so declaration order differs from value
        /// order.
        /// </summary>
        SCENCE_OTHERUSER = 11,
        MONSTER_STATE = 9,
        PLAYER_CHANGE_CLOTH = 10,    //改变外形
        ADD_BOX = 12,
        DEL_BOX = 13,
        PLYAER_CHAGE_SCHOOL = 14,   //玩家场景里改变门派
        TITLE_CHANGE = 15,
        HORSE_CHANGE = 16           //改变坐骑
    }
}
