/// <summary>
/// 货币类型, the numbers MoneyInfoNode reads and names in its resource map
/// </summary>
public enum MoneyType
{
    MT_GOLD = 1,        //元宝
    MT_COIN = 2,        //银两
    MT_CULTURE = 3,     //修为
    MT_EXPERIENCE = 4,  //历练
    MT_TOKEN = 5,       //江湖令
    MT_PRACTICE = 6,    //阅历
    MT_BLOODSTONE = 7,  //血玉
    MT_REPUTATION = 8,  //声望
    MT_BW = 10,         //黑白令
}
