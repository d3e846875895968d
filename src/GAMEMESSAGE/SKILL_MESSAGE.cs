/*
 * Codes move and guild-skill messages as consecutive values 0 to 9, with Move_None set apart at
 * 100.
 */
namespace GAMEMESSAGE {
    public enum SKILL_MESSAGE {
        MOVE_LEARN      = 0,
        MOVE_UPGRADE    = 1,
        MOVE_LIST       = 2,
        MOVE_EQUIP      = 3,
        MOVE_NEW        = 4,
        MOVEBAR_NEW     = 5,
        MOVE_DISCHARGE  = 6,
        MOVE_DRAG       = 7,
        GUILDSKILL_LIST = 8,
        GUILDSKILL_UP   = 9,
        Move_None       = 100
    };
}
