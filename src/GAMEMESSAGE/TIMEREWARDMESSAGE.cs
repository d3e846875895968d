/*
 * Three consecutive time-reward codes, 1 to 3; 0 names no member.
 */
namespace GAMEMESSAGE {
    public enum TIMEREWARDMESSAGE {
        SHOWTIMEREWARD      = 1,
        GETTIMEREWARD       = 2,
        TIMEREWARDSTATE     = 3
    }
}
