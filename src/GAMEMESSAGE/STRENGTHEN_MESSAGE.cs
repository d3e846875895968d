/*
 * Codes gem and equipment messages in two bands, 10 to 11 and 29 to 34, skipping 33;
 * Strengthen_None is 0.
 */
namespace GAMEMESSAGE {
    public enum STRENGTHEN_MESSAGE {
        GEM_TRANS           = 10,
        GEM_COMPOSE         = 11,
        EQUIP_INIT          = 29,
        EQUIP_DRESS         = 30,
        EQUIP_STRENGTHEN    = 31,
        EQUIP_REFINING      = 32,
        EQUIP_INLAY         = 34,
        Strengthen_None     = 0
    };
}
