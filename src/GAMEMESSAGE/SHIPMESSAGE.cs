/*
 * Codes ship messages 1 to 6; Ship_None sits at 100, and 0 names no member.
 */
namespace GAMEMESSAGE {
    public enum SHIPMESSAGE {
        SHIPINFO        = 1,
        SHIPHESHEN      = 2,
        SHIPRUN         = 3,
        SHIPFASTRUN     = 4,
        SHIPREASHTIME   = 5,
        SHIPFINISH      = 6,
        Ship_None       = 100
    };
}
