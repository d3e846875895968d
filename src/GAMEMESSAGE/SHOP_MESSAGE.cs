/*
 * Codes shop messages 0 to 2, with Shop_None set apart at 100.
 */
namespace GAMEMESSAGE {
    public enum SHOP_MESSAGE {
        BUY_ITEM    = 0,
        BW_ITEM     = 1,
        ITEM_INFO   = 2,
        Shop_None   = 100
    };
}
