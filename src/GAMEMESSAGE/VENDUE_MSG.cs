/*
 * Codes vendue messages 1 to 7, declared out of order: isTimeToRefresh is 3 and PayPublicMaterial
 * is 2.
 */
namespace GAMEMESSAGE {
    public enum VENDUE_MSG {
        GetVendueList   = 1,
        isTimeToRefresh = 3,
        PayPublicMaterial   = 2,
        PayFixedMaterial    = 4,
        RefreshPVL          = 5,
        RefreshFVL          = 6,
        VendueState         = 7
    }
}
