/*
 * Three consecutive codes, 0 to 2; OPEN, as 0, is also the enum default.
 */
namespace GAMEMESSAGE {
    public enum SECRETMESSAGE {
        OPEN    = 0,
        GET     = 1,
        New     = 2
    }
}
