/*
 * Runs the shop UI for three currencies: gold, BW and school contribution, with m_shopType shared
 * by every branch. OpenShopWindow loads the panel if needed, records the type and requests items.
 * For gold and BW that request goes to the server, whose reply reaches ReceiveData and then
 * UpdateShopItem. The school shop builds its list at once from the local database. UpdateShopItem
 * rebuilds m_shopList and ShowShopData lays it out as a two-column grid. A row's buy button opens
 * a popup; its count buttons check totals against the current balance, and confirming sends one of
 * three buy commands whose results return through ReceiveData.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameShopHandle : MonoBehaviour
{
    /// <summary>
    /// Upper bound for the popup count; increasing past it wraps back to 1, and wrapping below 1
    /// lands on it or on what the balance allows.
    /// </summary>
    private const int MAX_NUM = 99;      //最大可购买数量

    public GameSocket m_GameSocket;
    public GameObject m_shopWindow;     //商城界面
    public GameObject m_popShopWnd;     //购买界面

    /// <summary>
    /// Unit price after discount for the item in the popup; ShowPopupShopData sets it, and every
    /// count adjustment uses it.
    /// </summary>
    private int m_curPrice;                 //当前购买的价格
    private int m_shopType = 1;             //和商店对应 当前商城类型（1.金币 2：黑白令 3:帮派贡献）
		
    /// <summary>
    /// Replaced by each list builder. Row buttons hold positions in this list, so it has to stay
    /// the same between display and a buy click.
    /// </summary>
    private List<BaseItemTemplate> m_shopList;

    /// <summary>
    /// Spawned row objects; ShowShopData destroys and clears them before laying out new rows.
    /// </summary>
    private List<GameObject> m_itemObjList = new List<GameObject>();

    //*******************商城代码部分*********************************************
    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;
    }

    public void Main_ShopBt_Event(int index)
    {

    }

    /// <summary>
    /// 开启商城
    /// </summary>
    public void OpenShopWindow(int type)
    {
        // The panel is loaded once and reused; later calls only switch the type and refetch.
        if (null == m_shopWindow)
        {
            m_shopWindow = LoadResources.GetResourceObject("Windows/ShopPanel/ShopPanel", MainScript.GetAnchor.transform);
            m_shopWindow.transform.localPosition = Vector3.zero;
            MainScript.SetCurOpenUI(m_shopWindow);
        }
       
        // Stored before the request because the reply path and the school path read it to choose
        // the list builder and the icons.
        m_shopType = type;
        SendGethopItemInfo(m_shopType);
    }

    /// <summary>
    /// 更新商城道具列表
    /// </summary>
    public void UpdateShopItem()
    {
        // Chooses the list builder by m_shopType, then redraws.
        if (m_shopType == (int)ShopType.GOLD_SHOP)
        {
            GetSortedShopItemList();
        }
        else if (m_shopType == (int)ShopType.BW_SHOP)
        {
            GetSortedBWShopItemList();
        }
        else if (m_shopType == (int)ShopType.School_SHOP)
        {
            GetSchoolShopItemList();
        }

        ShowShopData();
    }

    public void Shop_CloseBt_Event()
    {
        // Destroys both windows so that the next open and the next buy click load them again, then
        // frees unused assets.
        Destroy(m_shopWindow);
        m_shopWindow = null;

        if (m_popShopWnd)
        {
            DestroyObject(m_popShopWnd);
            m_popShopWnd = null;
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect(); //垃圾回收

        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1f);
    }

    /// <summary>
    /// 被踢出门派
    /// </summary>
    public void BeKickOutSchoolHandle()
    {
        // Closes only if the school shop is open, because that list is gated by the school's
        // building level.
        if (m_shopWindow != null)
        {
            if (m_shopType == (int)ShopType.School_SHOP)
            {
                Shop_CloseBt_Event();
            }
        }
    }

    private void ShowShopData()
    {
        // Returns if the window was closed before the data arrived.
        if (m_shopWindow == null)
        {
            return;
        }

        int count = 0;

        // Rows are parented to this object, found by scene path. If it is absent, InstantiateItem
        // returns null and no rows are added.
        GameObject goPanel = GameObject.Find("ShopPanel/Move");

        foreach (GameObject old in m_itemObjList)
        {
            if (old != null)
            {
                Destroy(old);
            }
        }
        m_itemObjList.Clear();

        GameObject Coin = m_shopWindow.transform.FindChild("Bg/icn_gold").gameObject;
        if (Coin != null)
        {
            string strIcon = string.Empty;
            if (m_shopType == (int)ShopType.GOLD_SHOP)
            {
                strIcon = "icn_gold";
            }
            else if (m_shopType == (int)ShopType.BW_SHOP)
            {
                strIcon = "icn_bw";
            }
            else if (m_shopType == (int)ShopType.School_SHOP)
            {
                strIcon = "icn_cont";
            }

            Coin.GetComponent<UISprite>().spriteName = strIcon;
        }

        GameObject goName = m_shopWindow.transform.FindChild("Bg/Name").gameObject;
        if (goName != null)
        {
            // The title sprite name is built from the type number; type 2 gives shop_title_2.
            goName.GetComponent<UISprite>().spriteName = "shop_title_" + m_shopType;
            goName.GetComponent<UISprite>().MakePixelPerfect();
        }

        //显示道具列表
        foreach (BaseItemTemplate item in m_shopList)
        {
            Vector3 pos = Vector3.zero;

            // Two columns: even counts go left and odd counts go right, and each pair sits 165
            // units lower. Item 3 gets column 1 and row 1, which places it at (355, -165, 0).
            int index = count % 2 == 0 ? 0 : 1;

            pos = new Vector3(355 * index, -165 * (count / 2), 0);

            GameObject item1 = InstantiateItem(count, goPanel, pos, "Windows/ShopPanel/ShopPanelItem");
            if (item1 != null)
            {
                m_itemObjList.Add(item1);
                // The buy button stores the row index, which Shop_BuyStartBt_Event uses to look up
                // m_shopList.
                item1.transform.FindChild("BuyBt").GetComponent<UIGameButtonMessage>().index = count;
                ShowItemInfo(item1, item, item.m_nDiscount);
                // count grows only for rows that were created, so positions and button indexes
                // stay contiguous.
                count++;
            }
        }

        UpdateMoneyInfo();
    }

    /// <summary>
    /// 更新商城界面当前金钱
    /// </summary>
    public void UpdateMoneyInfo()
    {
        if (m_shopWindow == null)
        {
            return;
        }

        GameObject tempObj = m_shopWindow.transform.FindChild("GoldCount").gameObject;
        if (tempObj != null)
        {
            int moneyNum = GetShopMoney();
            tempObj.GetComponent<UILabel>().text = moneyNum.ToString();
        }
    }

    /// <summary>
    /// 获取服务器下发的商城道具列表并排序
    /// </summary>
    private void GetSortedShopItemList()
    {
        // Keeps each server item whose template exists in the item database and skips unknown ids.
        // It then puts discounted items ahead of full-price ones, each group in ascending template
        // id.
        m_shopList = new List<BaseItemTemplate>();

        ShopItemInfo m_node = m_GameSocket.m_shopMessage.m_shopItemInfoNode;

        int nCount = m_node.itemList.Count;
        for (int i = 0; i < nCount; i++)
        {
            int templateID = m_node.itemList[i].nTemplateID;

            if (MainScript.GetDataBase.item.ContainsKey(templateID))
            {
                BaseItemTemplate item = new BaseItemTemplate();
                // Copies the needed fields into the fresh object, so the server name, price and
                // discount written below leave the database entry untouched.
                BaseItemTemplate dbItem = MainScript.GetDataBase.item[templateID];
                item.m_nId = dbItem.m_nId;
                item.m_strIcon = dbItem.m_strIcon;
                item.m_nValueLv = dbItem.m_nValueLv;
                item.m_strTips1 = dbItem.m_strTips1;

                item.m_strName = m_node.itemList[i].strName;
                item.m_nBuyp = m_node.itemList[i].sPrice;
                item.m_nDiscount = m_node.itemList[i].bDiscount;
                m_shopList.Add(item);
            }
        }

        // If no items are known, the list stays empty and the sorting below is skipped.
        if (m_shopList.Count == 0)
        {
            Debug.LogError("商城道具数据错误");
            return;
        }

        List<BaseItemTemplate> list1 = new List<BaseItemTemplate>();
        List<BaseItemTemplate> list2 = new List<BaseItemTemplate>();
        foreach (BaseItemTemplate it in m_shopList)
        {
            // A discount of 100 means full price; any other value counts as discounted and goes
            // into the first group shown.
            if (it.m_nDiscount == 100)
            {
                list1.Add(it);
            }
            else
            {
                list2.Add(it);
            }
        }

        list1.Sort(CompareByTid);
        list2.Sort(CompareByTid);

        m_shopList.Clear();
        foreach (BaseItemTemplate it in list2)
        {
            m_shopList.Add(it);
        }

        foreach (BaseItemTemplate it in list1)
        {
            m_shopList.Add(it);
        }
    }

    public void Shop_AddGoldBt_Event(int index)
    {
        MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
    }

    /// <summary>
    /// 获取黑白令服务器下发的商城道具列表并排序
    /// </summary>
    private void GetSortedBWShopItemList()
    {
        m_shopList = new List<BaseItemTemplate>();

        // An item appears only once the role level reaches the preview level from the BW shop
        // table. Items with no table entry get 200 for both levels. This list keeps server order
        // and is not sorted.
        int roleLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
        ShopItemInfo m_node = m_GameSocket.m_shopMessage.m_shopItemInfoNode;

        int nCount = m_node.itemList.Count;
        for (int i = 0; i < nCount; i++)
        {
            int templateID = m_node.itemList[i].nTemplateID;

            BaseBWShopTemplate bwTempalte = GetBWShopTemplate(templateID);
            int nRelv = 200;
            int nRank = 200;
            if (bwTempalte != null)
            {
                nRelv = bwTempalte.m_nPreviewLv;
                nRank = bwTempalte.m_nBuyLv;
            }

            if (roleLevel >= nRelv && MainScript.GetDataBase.item.ContainsKey(templateID))
            {
                BaseItemTemplate item = new BaseItemTemplate();
                item.m_nId = MainScript.GetDataBase.item[templateID].m_nId;

                BaseItemTemplate item1 = MainScript.GetDataBase.item[templateID];
                item.m_strIcon = item1.m_strIcon;
                item.m_strName = m_node.itemList[i].strName;
                item.m_nValueLv = item1.m_nValueLv;
                item.m_strTips1 = item1.m_strTips1;
                item.m_nBuyp = m_node.itemList[i].sPrice;
                item.m_nDiscount = m_node.itemList[i].bDiscount;
                // The preview level is kept so ShowItemInfo can tint the icon when the role level
                // equals it.
                item.m_nRelv = nRelv;
                item.m_nRank = nRank;

                m_shopList.Add(item);
            }
        }
    }

    /// <summary>
    /// 获取门派商城货物列表并排序
    /// </summary>
    private void GetSchoolShopItemList()
    {
        m_shopList = new List<BaseItemTemplate>();

        // The level at index 3 of the school's building levels decides which school-shop entries
        // are shown.
        int pavilionLv = m_GameSocket.m_SchoolMessage.m_MySchoolInfo.buildingLvList[3];

        ShopItemInfo m_node = m_GameSocket.m_shopMessage.m_shopItemInfoNode;

        int nCount2 = MainScript.GetDataBase.schoolShop.Values.Count;

        // Built from the local schoolShop table rather than the server node, in dictionary
        // enumeration order. Prices are always full, since the discount is set to 100.
        foreach (BaseSchoolShopTemplate temp in MainScript.GetDataBase.schoolShop.Values)
        {
            if (temp != null)
            {
                int templateId = temp.m_goodId;            // 物品id
                int pvlv = temp.m_pvlv;                     //预览等级
                int buylv = temp.m_buylv;                  // 购买等级           
               
                if (pavilionLv >= pvlv && MainScript.GetDataBase.item.ContainsKey(templateId))
                {
                    BaseItemTemplate item = new BaseItemTemplate();
                    // Stores the shop entry's own id, not the item template id; this id goes on
                    // the confirm button and is sent in the school buy request.
                    item.m_nId = temp.m_id;
                    item.m_strIcon = MainScript.GetDataBase.item[templateId].m_strIcon;
                    item.m_strName = MainScript.GetDataBase.item[templateId].m_strName;
                    item.m_nValueLv = MainScript.GetDataBase.item[templateId].m_nValueLv;
                    item.m_strTips1 = MainScript.GetDataBase.item[templateId].m_strTips1;
                    item.m_nBuyp = temp.m_cost;
                    item.m_nDiscount = 100;
                    item.m_nRelv = pvlv;
                    item.m_nRank = buylv;

                    m_shopList.Add(item);
                }
            }
        }
    }

    private BaseBWShopTemplate GetBWShopTemplate(int templateID)
    {
        // Returns the first BW table entry whose item id matches, or null when none does; the
        // caller treats null as levels of 200.
        BaseBWShopTemplate temp = new BaseBWShopTemplate();

        foreach (BaseBWShopTemplate value in MainScript.GetDataBase.bwShop.Values)
        {
            if (value.m_nItemId == templateID)
            {
                temp = value;
                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// 按道具模板ID进行排序
    /// </summary>
    /// <returns></returns>
    public static int CompareByTid(BaseItemTemplate item1, BaseItemTemplate item2)
    {
        // A null item sorts before any non-null item; otherwise items order by ascending m_nId.
        if (item1 == null)
        {
            if (item2 == null) return 0;
            else return -1;
        }
        else
        {
            if (item2 == null) return 1;
        }

        int result = item1.m_nId.CompareTo(item2.m_nId);
        return result;
    }

    private GameObject InstantiateItem(int count, GameObject parentObj, Vector3 pos, string name)
    {
        if (parentObj == null)
        {
            return null;
        }

        GameObject item = LoadResources.GetResourceObject(name, parentObj.transform);
        item.transform.parent = parentObj.transform;
        item.transform.localPosition = pos;
        // Appends the row number to the object name so that the rows have distinct names.
        item.name += count;

        string strIcon = string.Empty;
        if (m_shopType == (int)ShopType.GOLD_SHOP)
        {
            strIcon = "icn_gold";
        }
        else if (m_shopType == (int)ShopType.BW_SHOP)
        {
            strIcon = "icn_bw";
        }
        else if (m_shopType == (int)ShopType.School_SHOP)
        {
            strIcon = "icn_cont";
        }

        item.transform.FindChild("icn_gold").GetComponent<UISprite>().spriteName = strIcon;


        return item;
    }

    private void ShowItemInfo(GameObject obj, BaseItemTemplate item, int discount)
    {
        // The name colour comes from the item's value level.
        Color color = GameColor.GetRefineColor(item.m_nValueLv);
        string name = GameColor.GetColorStr(item.m_strName, color);
        obj.transform.FindChild("Name").GetComponent<UILabel>().text = name;

        UISprite spt = obj.transform.FindChild("Icon").GetComponent<UISprite>();
        spt.spriteName = item.m_strIcon;

        //黑白令与帮会商店道具 角色等级等于预览等级时图标标红
        if (m_shopType == (int)ShopType.BW_SHOP || m_shopType == (int)ShopType.School_SHOP)
        {
            int roleLvel = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
            if (roleLvel == item.m_nRelv)
            {
                spt.color = Color.red;
            }
        }

        // Clamps the discount to 1–100 before pricing. A price of 250 at discount 80 gives
        // 250*80/100 = 200, and integer division drops any remainder.
        discount = discount < 1 ? 1 : discount;
        discount = discount > 100 ? 100 : discount;
		
		int price = item.m_nBuyp * discount / 100;				//getPrice
        string priceStr = (price).ToString();

		// Prices of a million or more are shown in units of ten thousand with 万; 1,234,567 shows
		// as 123万.
		if (price >= 1000000)
        {
            priceStr = price / 10000 + "万";
        }

        obj.transform.FindChild("Price").GetComponent<UILabel>().text = priceStr.ToString();
        // The discount badge shows only when the clamped discount is below 100.
        obj.transform.FindChild("State").gameObject.SetActive(discount < 100 ? true : false);
    }


    public void Shop_BuyStartBt_Event(int index)
    {
        // Ignores row indexes outside the current list.
        if (index < 0 || index >= m_shopList.Count)
        {
            return;
        }

        // The popup is created once under the shop window. Closing it moves it off-screen and does
        // not destroy it.
        if (null == m_popShopWnd)
        {
            m_popShopWnd = LoadResources.GetResourceObject("Windows/ShopPanel/PopupShopPanel", m_shopWindow.transform);
        }

        ShowPopupShopData(index);
        // Brought back to the centre, slightly forward, each time it opens.
        m_popShopWnd.transform.localPosition = new Vector3(0, 0, -10);
    }

    public void ShowPopupShopData(int index)
    {
        BaseItemTemplate chooseItem = m_shopList[index];
        if (chooseItem == null || m_popShopWnd == null)
        {
            return;
        }

        Transform trans = m_popShopWnd.transform;
        trans.FindChild("PopupShop/Name").GetComponent<UILabel>().text = chooseItem.m_strName;
        trans.FindChild("PopupShop/Icon").GetComponent<UISprite>().spriteName = chooseItem.m_strIcon;

        string info = chooseItem.m_strTips1;
        trans.FindChild("PopupShop/Info").GetComponent<UILabel>().text = info;


        // Stored so the count buttons can compute totals; the count resets to 1, so the total
        // starts equal to the unit price.
        m_curPrice = chooseItem.m_nBuyp * chooseItem.m_nDiscount / 100;				//getPrice
        trans.FindChild("PopupShop/OnePrice").GetComponent<UILabel>().text = m_curPrice.ToString();
        trans.FindChild("PopupShop/NCount").GetComponent<UILabel>().text = "1";
        trans.FindChild("PopupShop/AllPrice").GetComponent<UILabel>().text = m_curPrice.ToString();
        // The confirm button stores the item id rather than the row index, and
        // Popup_SureBuyBt_Event receives it as its argument.
        trans.FindChild("Button/SureBuyBt").GetComponent<UIGameButtonMessage>().index = chooseItem.m_nId;

        string strIcon = string.Empty;
        if (m_shopType == (int)ShopType.GOLD_SHOP)
        {
            strIcon = "icn_gold";
        }
        else if (m_shopType == (int)ShopType.BW_SHOP)
        {
            strIcon = "icn_bw";
        }
        else if (m_shopType == (int)ShopType.School_SHOP)
        {
            strIcon = "icn_cont";
        }
        trans.FindChild("PopupShopPanelBg/icn_gold1").GetComponent<UISprite>().spriteName = strIcon;
        trans.FindChild("PopupShopPanelBg/icn_gold2").GetComponent<UISprite>().spriteName = strIcon;
    }

    public void Popup_AddLessBt_Event(int index)
    {
        // index 0 lowers the count and any other value raises it. The count is kept only as label
        // text, so it is parsed back on every click.
        GameObject obj = m_popShopWnd.transform.FindChild("PopupShop/NCount").gameObject;
        int num = int.Parse(obj.GetComponent<UILabel>().text);
        int moneyNum = GetShopMoney();

        if (index == 0)
        {
            num--;
            // Lowering below 1 wraps to the largest affordable count, capped at MAX_NUM.
            if (num <= 0)
            {
                // With 1000 gold and price 30, 1000 / 30 = 33, so the count becomes 33; a price of
                // 0 gives MAX_NUM.
                if (m_curPrice == 0 || moneyNum / m_curPrice > MAX_NUM)
                {
                    num = MAX_NUM;
                }
                else
                {
                    num = moneyNum / m_curPrice;
                }

                // If nothing is affordable, the gold shop opens the payment chooser and returns
                // without updating the labels. The other shops show a tip and set the count to 1.
                if (num == 0)
                {
                    string str = string.Empty;
                    if (m_shopType == (int)ShopType.GOLD_SHOP)
                    {
                        MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                        return;
                    }
                    else if (m_shopType == (int)ShopType.BW_SHOP)
                    {
                        str = "黑白令不足";
                    }
                    else if (m_shopType == (int)ShopType.School_SHOP)
                    {
                        str = "帮派贡献不足";
                    }

                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(str, new Vector3(0, 0, -0.1f));
                    num = 1;
                }
            }
        }
        else
        {
            // The next count is allowed only if its total fits the balance. With a balance of 100,
            // a price of 30 and a count of 3, 4*30 = 120 is too much and the count stays 3. Going
            // past MAX_NUM wraps the count to 1.
            if (moneyNum >= (num + 1) * m_curPrice)
            {
                num++;
                if (num > MAX_NUM)
                {
                    num = 1;
                }
            }
            else
            {
                string str = string.Empty;
                if (m_shopType == (int)ShopType.GOLD_SHOP)
                {
                    MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                    return;
                }
                else if (m_shopType == (int)ShopType.BW_SHOP)
                {
                    str = "黑白令不足";
                }
                else if (m_shopType == (int)ShopType.School_SHOP)
                {
                    str = "帮派贡献不足";
                }

                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(str, new Vector3(0, 0, -0.1f));
            }
        }

        obj.GetComponent<UILabel>().text = num.ToString();
        m_popShopWnd.transform.FindChild("PopupShop/AllPrice").GetComponent<UILabel>().text = (num * m_curPrice).ToString();
    }

    public void Popup_SureBuyBt_Event(int index)
    {
        // If the bag is full, the popup closes and nothing is sent.
        if (MainScript.GetAnchor.GetComponent<UIGameBagHandle>().IsBagSizeFull())
        {
            Popup_CloseBt_Event(0);
            return;
        }

        int moneyNum = GetShopMoney();
        string numstr = m_popShopWnd.transform.FindChild("PopupShop/NCount").GetComponent<UILabel>().text;
        // The count sent is the popup label, parsed and narrowed to short; index is the id that
        // ShowPopupShopData put on the confirm button.
        int num = int.Parse(numstr);
        Debug.Log("购买商城道具id:" + index + " num:" + num);

        if (m_shopType == (int)ShopType.GOLD_SHOP)
        {
            SendBuyShopItem(index, (short)num);
        }
        else if (m_shopType == (int)ShopType.BW_SHOP)
        {
            SendBuyBWShopItem(index, (short)num);
        }
        else if (m_shopType == (int)ShopType.School_SHOP)
        {
            SendBuySchoolShopItem(index, (short)num);
        }

        // The popup is hidden right after sending; the outcome arrives later through ReceiveData.
        Popup_CloseBt_Event(0);
    }

    private int GetShopMoney()
    {
        // Returns the balance in the current shop's currency, or 0 for any other type.
        int moneyNum = 0;
        if (m_shopType == (int)ShopType.GOLD_SHOP)
        {
            moneyNum = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
        }
        else if (m_shopType == (int)ShopType.BW_SHOP)
        {
            moneyNum = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_BW];
        }
        else if (m_shopType == (int)ShopType.School_SHOP)
        {
            moneyNum = m_GameSocket.m_SchoolMessage.m_MySchoolInfo.myContribution;
        }

        return moneyNum;
    }

    public void Popup_AddIt_Event(bool isPress)
    {
        GameObject obj = m_popShopWnd.transform.FindChild("PopupShop/NCount").gameObject;
        int num = int.Parse(obj.GetComponent<UILabel>().text);
        int moneyNum = GetShopMoney();

        // Same raise-and-wrap rule as Popup_AddLessBt_Event, but a gold shortfall shows a prompt
        // window instead of opening payment.
        if (moneyNum >= (num + 1) * m_curPrice)
        {
            num++;
            if (num > MAX_NUM)
            {
                num = 1;
            }
        }
        else
        {
            if (m_shopType == (int)ShopType.GOLD_SHOP)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("元宝不足", (byte)1);
            }
            else if (m_shopType == (int)ShopType.BW_SHOP)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("黑白令不足", new Vector3(0, 0, -0.1f));
            }
            else if (m_shopType == (int)ShopType.School_SHOP)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("门派贡献不足", new Vector3(0, 0, -0.1f));
            }
        }

        obj.GetComponent<UILabel>().text = num.ToString();
        m_popShopWnd.transform.FindChild("PopupShop/AllPrice").GetComponent<UILabel>().text = (num * m_curPrice).ToString();
    }

    public void Popup_LessIt_Event(bool isPress)
    {
        GameObject obj = m_popShopWnd.transform.FindChild("PopupShop/NCount").gameObject;
        int num = int.Parse(obj.GetComponent<UILabel>().text);
        int moneyNum = GetShopMoney();

        // Same wrap-down as Popup_AddLessBt_Event. If nothing is affordable, it only shows a
        // prompt and the count stays at the computed 0.
        num--;
        if (num <= 0)
        {
            if (m_curPrice == 0 || moneyNum / m_curPrice > MAX_NUM)
            {
                num = MAX_NUM;
            }
            else
            {
                num = moneyNum / m_curPrice;
            }

            if (num == 0)
            {
                if (m_shopType == (int)ShopType.GOLD_SHOP)
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("元宝不足", (byte)1);
                }
                else if (m_shopType == (int)ShopType.BW_SHOP)
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("黑白令不足", new Vector3(0, 0, -0.1f));
                }
                else if (m_shopType == (int)ShopType.School_SHOP)
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("帮派贡献不足", new Vector3(0, 0, -0.1f));
                }
            }
        }

        obj.GetComponent<UILabel>().text = num.ToString();
        m_popShopWnd.transform.FindChild("PopupShop/AllPrice").GetComponent<UILabel>().text = (num * m_curPrice).ToString();
    }

    public void Popup_CloseBt_Event(int index)
    {
        // Hides the popup by moving it out to x 3000, so the object and its labels remain for the
        // next purchase.
        m_popShopWnd.transform.localPosition = new Vector3(3000, 0, 0);
    }

    /// <summary>
    /// 显示购买结果
    /// </summary>
    public void ShowBuyItemResult()
    {
        // In the BW shop, a not-enough-BW result also shows the lack tip over the shop window.
        if (m_shopType == (int)ShopType.BW_SHOP)
        {
            UIGamePromptHandle prompt = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>();
            short result = m_GameSocket.m_shopMessage.m_bwShopBuyInfoNode.sResult;

            if (result == (short)Returns.RETURN_BW_NO_ENOUGH)
            {
                MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().LackTips("黑白令不足，购买失败", UIGameDailyHandle.LackType.BW, m_shopWindow.transform);
            }
        }

        // The school shop reads no result here, so the value stays 0 for it.
        short bShopBuyResult = 0;
        if (m_shopType == (int)ShopType.GOLD_SHOP)
        {
            bShopBuyResult = m_GameSocket.m_shopMessage.m_shopBuyInfoNode.sResult;
        }
        else if (m_shopType == (int)ShopType.BW_SHOP)
        {
            bShopBuyResult = m_GameSocket.m_shopMessage.m_bwShopBuyInfoNode.sResult;
        }

        if (bShopBuyResult == (short)Returns.RETURN_SUCCESS_S)
        {
            MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50018", false, 1f);
        }

        // Both stored results are set back to 0 once handled.
        m_GameSocket.m_shopMessage.m_shopBuyInfoNode.sResult = 0;
        m_GameSocket.m_shopMessage.m_bwShopBuyInfoNode.sResult = 0;
    }

    /// <summary>
    /// Each buy request writes an int id and then a short count between BeginWrite and EndWrite,
    /// then sends.
    /// </summary>
    public void SendBuyShopItem(int nTemplateID, short num)
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), (byte)CmdType.Shop, (byte)ShopCmd.SHOPBUY);
        m_GameSocket.m_SendCache.WriteInt(nTemplateID);
        m_GameSocket.m_SendCache.WriteShort(num);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void SendBuyBWShopItem(int nTemplateID, short num)
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), (byte)CmdType.Shop, (byte)ShopCmd.BWBUY);
        m_GameSocket.m_SendCache.WriteInt(nTemplateID);
        m_GameSocket.m_SendCache.WriteShort(num);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void SendBuySchoolShopItem(int nTemplateID, short num)
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 1), (byte)CmdType.MSSchool, (byte)MSSchoolCmd.MySStoreBuyItem);
        m_GameSocket.m_SendCache.WriteInt(nTemplateID);
        m_GameSocket.m_SendCache.WriteShort(num);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void SendGethopItemInfo(int shopType)
    {
        // The school shop sends no request and builds its list from local data right away.
        if (shopType == (int)ShopType.School_SHOP)
        {
            UpdateShopItem();

            return;
        }

        // The request carries one byte naming the list; any other type writes 0.
        m_GameSocket.m_SendCache.BeginWrite(13, (byte)CmdType.Shop, (byte)ShopCmd.SHOPINFO);

        byte value = 0;
        if (shopType == (int)ShopType.GOLD_SHOP)
        {
            value = (byte)ItemList.GOLD;
        }
        else if (shopType == (int)ShopType.BW_SHOP)
        {
            value = (byte)ItemList.BW;
        }
        m_GameSocket.m_SendCache.WriteByte(value);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    public void ReceiveData(ReceiveState state)
    {
        // Both buy replies go to ShowBuyItemResult, which uses m_shopType to choose the result
        // node, and the item-info reply rebuilds the list. Each call goes through the component
        // found on MainScript's anchor.
        if (state == ReceiveState.BuyShopItem)
        {
            MainScript.GetAnchor.GetComponent<UIGameShopHandle>().ShowBuyItemResult();
        }
        else if (state == ReceiveState.BuyBWShopItem)
        {
            MainScript.GetAnchor.GetComponent<UIGameShopHandle>().ShowBuyItemResult();
        }
        else if (state == ReceiveState.ShopItemInfo)
        {
            MainScript.GetAnchor.GetComponent<UIGameShopHandle>().UpdateShopItem();
        }
    }

}
