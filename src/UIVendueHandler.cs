/*
 * Drives the auction panel. It sends request packets through MainScript.m_GameSocket's send cache
 * and reacts to parsed replies that ReceiveData reads from the socket's VendueMessage. Opening
 * starts with a request, and the getVendueList reply stores vendueInfo, loads and caches the panel
 * transforms, restarts the CountdownTime coroutine and fills the public bidding list and the
 * fixed-price list. Bids and purchases take two steps: an event stores the target id and amount in
 * fields and opens a confirmation window that names a Do… method, and that method writes and sends
 * the packet. Server result codes become prompts, and closing stops the countdown, destroys the
 * panel and clears vendueInfo.
 */
using System;
using UnityEngine;
using System.Collections;
using Assets.Script.Lib.Log;

public class UIVendueHandler : MonoBehaviour
{
    /// <summary>
    /// 拍卖根节点
    /// </summary>
    Transform venduePanel;

    /// <summary>
    /// 主拍卖面板
    /// </summary>
    Transform showPanel;

    /// <summary>
    /// 价格输入子面板
    /// </summary>
    Transform payPanel;

    /// <summary>
    /// 背景
    /// </summary>
    Transform bg;

    /// <summary>
    /// 公共竞拍子面板
    /// </summary>
    Transform publicVendueList;

    /// <summary>
    /// 固价竞拍子面板
    /// </summary>
    Transform fixedVendueList;

    /// <summary>
    /// 存储拍卖列表信息
    /// </summary>
    VendueInfo vendueInfo;

    /// <summary>
    /// 当前竞拍Item
    /// </summary>
    private int currentVendId;

    /// <summary>
    /// 拍卖剩余时间
    /// </summary>
    private int lastTime;

    /// <summary>
    /// 倒计时计算起始时间
    /// </summary>
    private float beginCaleTime;

    /// <summary>
    /// 当前拍卖的道具竞拍价格
    /// </summary>
    private int currentVenduePrice;

    /// <summary>
    /// 当前武将能够竞拍的最大次数
    /// </summary>
    private int m_buyTimes;

    /// <summary>
    /// 玩家拥有元宝数
    /// </summary>
    private int nGold;

    /// <summary>
    /// 临时存储玩家输入的金币数值
    /// </summary>
    private int tempMoney;

    /// <summary>
    /// 临时存储拍卖品编号
    /// </summary>
	private int tempVendueId;
	Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIVendueHandler));
    #region 按钮回调事件
    /// <summary>
    /// 打开拍卖面板事件
    /// </summary>
    void ShowVenduePanelEvent()
    {
        log.Debug("请求打开异宝商城");
        // Only sends the request. The panel is built when the reply arrives as
        // ReceiveState.getVendueList and ReceiveData calls ShowVenduePanel.
        MainScript.m_GameSocket.m_SendCache.BeginWrite(12, 50, 1);
        MainScript.m_GameSocket.m_SendCache.EndWrite();

        MainScript.m_GameSocket.Send();
    }

    /// <summary>
    /// 刷新展示公共拍卖列表，name="publicVendueList"
    /// </summary>
    void updatePublicVendueList()
    {
        // vendueInfo is null before the first list reply and after CloseVenduePanelEvent, so in
        // those cases the refresh only logs.
        if(vendueInfo == null)
        {
			log.Error("vendueInfo is null");
            return;
        }
        RefreshMoney();
        // All rows are hidden first, so rows beyond the current list length stay hidden. The loop
        // then re-shows rows named PVItem0, PVItem1 and so on, one per entry, so the prefab needs
        // a row for every index the server can send.
        foreach (Transform row in publicVendueList) row.gameObject.SetActive(false);
        for(int i = 0;i < vendueInfo.pvl.publicVenListLength;i++)
        {
            Transform itemWindow = publicVendueList.FindChild("PVItem" + i.ToString());
            itemWindow.gameObject.SetActive(true);
            
            itemWindow.FindChild("currentPrice").GetComponent<UILabel>().text = vendueInfo.pvl.pvds[i].currentPrice.ToString();//当前价格
            itemWindow.FindChild("Num").GetComponent<UILabel>().text = vendueInfo.pvl.pvds[i].num.ToString();//拍卖品数量
            itemWindow.FindChild("itemId").GetComponent<UILabel>().text = vendueInfo.pvl.pvds[i].materialId.ToString();//拍卖品id
            itemWindow.FindChild("itemName").GetComponent<UILabel>().text = GetItemName(vendueInfo.pvl.pvds[i].materialId);//拍卖品Name
            itemWindow.FindChild("Icon").GetComponent<UISprite>().spriteName = GetItemIcon(vendueInfo.pvl.pvds[i].materialId);//拍卖品Icon
            // The id sits in a hidden label under the pay button, and showPayPanelEvent later
            // parses it back with int.Parse, so this text must stay a plain integer.
            itemWindow.FindChild("pay/vendueId").GetComponent<UILabel>().text = vendueInfo.pvl.pvds[i].vendId.ToString();//拍卖品的唯一标识，点击竞价的时候发送给服务器的唯一标识
            String Bidder = vendueInfo.pvl.pvds[i].Bidder.ToString();
            // There are three display cases. A non-zero HighestPrice shows price and bidder
            // wrapped in yellow color tags. Otherwise, an empty bidder shows the placeholder and a
            // named bidder shows plain, and both clear the price label. For example, HighestPrice
            // 300 with bidder A renders "[ffff00]300[-]" and "[ffff00]A[-]".
            if(vendueInfo.pvl.pvds[i].HighestPrice != 0)//最高委托价不为0
            {
                itemWindow.FindChild("heightestMoney").GetComponent<UILabel>().text = "[ffff00]"+vendueInfo.pvl.pvds[i].HighestPrice.ToString()+"[-]";//最高委托价
                Bidder = "[ffff00]" + Bidder + "[-]";
                itemWindow.FindChild("Bidder").GetComponent<UILabel>().text = Bidder;//竞拍人
            }
            else//最高委托价为0
            {
                if (String.IsNullOrEmpty(Bidder))//无人出价
                {
                    itemWindow.FindChild("Bidder").GetComponent<UILabel>().text = "暂无";//无人竞拍暂无人竞拍
                    itemWindow.FindChild("heightestMoney").GetComponent<UILabel>().text = string.Empty;
                }
                else//有人出价无人委托
                {
                    itemWindow.FindChild("Bidder").GetComponent<UILabel>().text = Bidder;//竞拍人
                    itemWindow.FindChild("heightestMoney").GetComponent<UILabel>().text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// 刷新玩家当前元宝值name="lastMoney"
    /// </summary>
    void RefreshMoney()
    {
        // Reads the gold balance from the money map into nGold, which PayPublicMaterialEvent later
        // uses as the upper limit for a bid.
        MoneyInfoNode moneyInfoNode = MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode;
        nGold = moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
        showPanel.FindChild("lastMoney/money").GetComponent<UILabel>().text = nGold.ToString();
    }

    /// <summary>
    /// 刷新展示固价拍卖列表，name="fixedVendueList"
    /// </summary>
    void updateFixedVendueList()
    {
        if (vendueInfo == null)
        {
			log.Error("vendueInfo is null");
            return;
        }
        RefreshMoney();
        // The label keeps the "/max" suffix written by ShowVenduePanel. The text from the slash
        // onward is kept and the current count is placed in front. For example, "/5" with buyTimes
        // 2 becomes "2/5", and a later refresh with 3 turns "2/5" into "3/5".
        String str = fixedVendueList.FindChild("buyTimes").GetComponent<UILabel>().text;
        str = str.Substring(str.IndexOf('/'));
        str = vendueInfo.fvl.buyTimes.ToString()+str;
        fixedVendueList.FindChild("buyTimes").GetComponent<UILabel>().text = str;
        BoxCollider collider = fixedVendueList.FindChild("Refresh").GetComponent<BoxCollider>();
        UISprite refreshBg = fixedVendueList.FindChild("Refresh/Background").GetComponent<UISprite>();
        // Once the purchases made reach the VIP limit m_buyTimes, the Refresh button's collider is
        // disabled and its sprite becomes btns_02; btns_01 is the active look. For example, with a
        // limit of 3 and buyTimes 3, refresh is disabled.
        if (vendueInfo.fvl.buyTimes >= m_buyTimes)//最大购买次数
        {
            collider.enabled = false;
            refreshBg.spriteName = "btns_02";
        }
        else
        {
            collider.enabled = true;
            refreshBg.spriteName = "btns_01";
        }
        // Uses the same hide-then-show pattern as the public list, but these rows live under the
        // FVItem child and are named FVItem0, FVItem1 and so on.
        foreach (Transform row in fixedVendueList.FindChild("FVItem")) row.gameObject.SetActive(false);
        for (int i = 0; i < vendueInfo.fvl.FixedPriceLength; i++)
        {
            Transform itemWindow = fixedVendueList.FindChild("FVItem/FVItem" + i.ToString());
            itemWindow.gameObject.SetActive(true);
            itemWindow.FindChild("currentPrice").GetComponent<UILabel>().text = vendueInfo.fvl.fvds[i].price.ToString();//当前价格
            itemWindow.FindChild("Num").GetComponent<UILabel>().text = vendueInfo.fvl.fvds[i].num.ToString();//拍卖品数量
            itemWindow.FindChild("itemId").GetComponent<UILabel>().text = vendueInfo.fvl.fvds[i].materialId.ToString();//拍卖品id
            itemWindow.FindChild("itemName").GetComponent<UILabel>().text = GetItemName(vendueInfo.fvl.fvds[i].materialId);//拍卖品Name
            itemWindow.FindChild("Icon").GetComponent<UISprite>().spriteName = GetItemIcon(vendueInfo.fvl.fvds[i].materialId);//拍卖品Icon
            itemWindow.FindChild("pay/vendueId").GetComponent<UILabel>().text = vendueInfo.fvl.fvds[i].vendId.ToString();//拍卖品的唯一标识，点击竞价的时候发送给服务器的唯一标识
            BoxCollider getCollider = itemWindow.FindChild("pay").GetComponent<BoxCollider>();
            UISprite getBg = itemWindow.FindChild("pay/Background").GetComponent<UISprite>();

            // isBuy 0 keeps the pay button clickable. Any other value disables its collider and
            // shows the btns_02 sprite.
            if (vendueInfo.fvl.fvds[i].isBuy == 0)//是否已经被竞拍
            {
                getCollider.enabled = true;
                getBg.spriteName = "btns_01";
            }
            else
            {
                getCollider.enabled = false;
                getBg.spriteName = "btns_02";
            }
        }
    }
    #endregion

    #region 私有实现方法
    /// <summary>
    /// 打开拍卖面板
    /// </summary>
    void ShowVenduePanel()
    {
        // Each transform is looked up only while it is null, so repeated list replies reuse the
        // cached references. After CloseVenduePanelEvent destroys the panel, Unity's overloaded
        // null check treats those references as null, so the next open reloads the prefab and
        // finds the children again.
        if (venduePanel == null)
        {
            venduePanel = LoadResources.GetResourceObject ("Windows/VenduePanel", MainScript.GetAnchor.transform).transform;
            MainScript.SetCurOpenUI(venduePanel.gameObject);

        }
        if (showPanel == null)
        {
            showPanel = venduePanel.FindChild("showWindow");
        }
        if (payPanel == null)
        {
            payPanel = venduePanel.FindChild("payWindow");
        }
        if (publicVendueList == null)
        {
            publicVendueList = venduePanel.FindChild("showWindow/publicVendue/PVItem");
        }
        if (bg == null)
        {
            bg = venduePanel.FindChild("bg");
        }
        if (fixedVendueList == null)
        {
            // m_buyTimes comes from the VIP table at the role's VIP level and is read only when
            // the fixed list is first found. The "/max" text written here is the suffix that
            // updateFixedVendueList keeps.
            fixedVendueList = venduePanel.FindChild("showWindow/selfVendue");
            short nVIpLv = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
            m_buyTimes = MainScript.GetDataBase.vip[nVIpLv].m_auctions;
            fixedVendueList.FindChild("buyTimes").GetComponent<UILabel>().text = "/"+m_buyTimes.ToString();
        }
        // lastTime takes the server's remaining seconds and beginCaleTime marks the current real
        // time.
        lastTime = vendueInfo.LastTime;

        beginCaleTime = Time.realtimeSinceStartup;
        // The countdown is stopped before it is started by name, so a second list reply does not
        // leave two countdowns decrementing lastTime.
        StopCoroutine("CountdownTime");
        StartCoroutine("CountdownTime");
        updatePublicVendueList();
        updateFixedVendueList();
    }

    /// <summary>
    /// 倒计时器
    /// </summary>
    /// <returns></returns>
    IEnumerator CountdownTime()
    {
        // Each pass subtracts the real time elapsed since the previous pass, cast to int, and then
        // resets the start mark. The loop ends when showPanel no longer exists or lastTime drops
        // below zero.
        while (true)
        {
            // Unity's bool conversion makes this true once the panel has been destroyed, which
            // ends the coroutine.
            if (!showPanel) 
            {
                yield break;
            }
            lastTime -= (int)(Time.realtimeSinceStartup - beginCaleTime);
            
            beginCaleTime = Time.realtimeSinceStartup;
            if (lastTime < 0)
            {
                yield break;
            }
            
            // The time is split into hours, minutes and seconds without zero padding. For example,
            // 3725 seconds gives h 1, m 2, s 5 and shows "1:2:5".
            int h = lastTime /3600;
            int m = lastTime % 3600 / 60;
            int s = lastTime % 3600 % 60;
            string strs = h.ToString() + ":" + m.ToString() + ":" + s.ToString();
            showPanel.FindChild("lastTime/time").GetComponent<UILabel>().text = strs;

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// 点击竞拍事件
    /// </summary>
    /// <param name="button"></param>
    void showPayPanelEvent(GameObject button)
    {
        // Opening the pay window moves bg to z 5, and ClosePayWindowEvent puts it back at z 8.
        payPanel.gameObject.SetActive(true);

        bg.localPosition = new Vector3(-20, 92, 5);

        // The clicked object is the row's pay node. vendueId is its child and currentPrice is a
        // sibling under the row. The input starts at the price plus one, so a price of 120
        // pre-fills 121.
        currentVendId = int.Parse(button.transform.FindChild("vendueId").GetComponent<UILabel>().text);
        currentVenduePrice = int.Parse(button.transform.parent.FindChild("currentPrice").GetComponent<UILabel>().text);
        payPanel.FindChild("Input/inputNum").GetComponent<UILabel>().text = (currentVenduePrice + 1)+string.Empty;
    }

    /// <summary>
    /// 刷新玩家当前元宝值、刷新公共拍卖列表
    /// </summary>
    void RefreshPublicVenduePanelEvent()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(12, 50, 5);
        MainScript.m_GameSocket.m_SendCache.EndWrite();

        MainScript.m_GameSocket.Send();
    }

    /// <summary>
    /// 刷新玩家当前元宝值、刷新固定拍卖列表
    /// </summary>
    void RefreshFixedVenduePanelEvent()
    {
        // Only asks for confirmation. The window receives the method name
        // "DoRefreshFixeVenduePanel" as a string, so renaming that method breaks the link.
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("您确定花费5元宝刷新物品?", "DoRefreshFixeVenduePanel", false);

        
    }
    void DoRefreshFixeVenduePanel()
    {
        // Sends sub-command 6 with no payload after the header.
        MainScript.m_GameSocket.m_SendCache.BeginWrite(12, 50, 6);
        MainScript.m_GameSocket.m_SendCache.EndWrite();

        MainScript.m_GameSocket.Send();
    }

    /// <summary>
    /// 公共拍卖区竞价事件
    /// </summary>
    /// <param name="button"></param>
    void PayPublicMaterialEvent(GameObject button)
    {
        // Checks run in order. Input that is not a number, or is negative, resets the field to 0
        // and shows a tip. An amount above nGold is clamped and written back, and the method
        // returns without confirming. Otherwise tempMoney goes to the confirmation window. Zero
        // passes all checks.
        String inputStr = button.transform.parent.FindChild("Input/inputNum").GetComponent<UILabel>().text;
        try
        {
            tempMoney = int.Parse(inputStr);
        }
        catch
        {
            int i = 0;
            button.transform.parent.FindChild("Input/inputNum").GetComponent<UILabel>().text = i.ToString();
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("请输入正整数!", new Vector3(0, 0, 0));
            return;
        }
        if (tempMoney < 0)
        {
            int i = 0;
            button.transform.parent.FindChild("Input/inputNum").GetComponent<UILabel>().text = i.ToString();
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("请输入正整数!", new Vector3(0, 0, 0));
            return;
        }
        // For example, with nGold 200 an input of 250 becomes 200 in the field and no request is
        // sent until the player clicks again.
        if (tempMoney > nGold)
        {
            tempMoney = nGold;
            button.transform.parent.FindChild("Input/inputNum").GetComponent<UILabel>().text = nGold.ToString();
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("您仅剩"+nGold+"元宝!",new Vector3(0,0,0));
            return;
        }
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("确定花费" + tempMoney + "元宝竞拍?", "DoPayPublicMaterial", false);
    }

    /// <summary>
    /// 公共拍卖区竞价确认
    /// </summary>
    void DoPayPublicMaterial()
    {
        // The payload is currentVendId followed by tempMoney. Both are fields set earlier by
        // showPayPanelEvent and PayPublicMaterialEvent, so this method relies on those having run
        // first.
        MainScript.m_GameSocket.m_SendCache.BeginWrite(20, 50, 2);

        MainScript.m_GameSocket.m_SendCache.WriteInt(currentVendId);

        MainScript.m_GameSocket.m_SendCache.WriteInt(tempMoney);

        MainScript.m_GameSocket.m_SendCache.EndWrite();

        MainScript.m_GameSocket.Send();
    }

    /// <summary>
    /// 固定拍卖区竞价事件
    /// </summary>
    /// <param name="button"></param>
    void PayFixedMaterialEvent(GameObject button)
    {
        // The clicked node's vendueId child was filled by updateFixedVendueList. The id is kept in
        // tempVendueId until DoPayFixedMaterial writes it.
        tempVendueId = int.Parse(button.transform.FindChild("vendueId").GetComponent<UILabel>().text);

        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("您确定要购买此商品么?","DoPayFixedMaterial",false);
    }

    /// <summary>
    /// 固定拍卖区购买点击确认
    /// </summary>
    void DoPayFixedMaterial()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(16, 50, 4);

        // The payload is the single int id saved by PayFixedMaterialEvent.
        MainScript.m_GameSocket.m_SendCache.WriteInt(tempVendueId);

        MainScript.m_GameSocket.m_SendCache.EndWrite();

        MainScript.m_GameSocket.Send();
    }

    /// <summary>
    /// 查看道具内容事件
    /// </summary>
    /// <param name="button"></param>
    void showItemTipEnent(GameObject button)
    {
        // Looks up the item template by the row's hidden itemId label, and unknown ids show
        // nothing. The tooltip text uses color tags, with use level and sale price in [ffe600].
        // The tip window's three star icons are hidden after ShowTipWindow.
        String itemId = button.transform.parent.FindChild("itemId").GetComponent<UILabel>().text;
        if (MainScript.GetDataBase.item.ContainsKey(int.Parse(itemId)))
        {
            BaseItemTemplate bit = MainScript.GetDataBase.item[int.Parse(itemId)];

            String itemName = bit.m_strName;

            String icon = bit.m_strIcon;

            String attribute 
                    = "[-]使用等级："+"[ffe600]"+bit.m_nUseLv
                    + "\n[-]道具效果："+"[-]"+bit.m_strTips1
                    + "\n[-]道具获得："+"[-]"+bit.m_strTips2
                    + "\n[-]出售价格："+"[ffe600]"+bit.m_nSalep;
                    
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowTipWindow(itemName, icon, attribute);
            GameObject tipWindow = MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().m_TipWindow;
            tipWindow.transform.FindChild("Stars/star1").gameObject.SetActive(false);
            tipWindow.transform.FindChild("Stars/star2").gameObject.SetActive(false);
            tipWindow.transform.FindChild("Stars/star3").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 关闭拍卖面板
    /// </summary>
    void CloseVenduePanelEvent()
    {
        // After this, isTimeToRefresh sees venduePanel as destroyed and sends no new request, and
        // the update methods stop at the null vendueInfo guard until a reply assigns it again.
        StopCoroutine("CountdownTime");
        LoadResources.DestoryObject(venduePanel.gameObject);
        vendueInfo = null;
    }

    /// <summary>
    /// 关闭付款面板
    /// </summary>
    void ClosePayWindowEvent()
    {
        // Reverses showPayPanelEvent by hiding the pay window and moving bg back to z 8.
        payPanel.gameObject.SetActive(false);
        bg.localPosition = new Vector3(-20, 92, 8);
    }

    /// <summary>
    /// 获取背包内道具图标
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    String GetItemIcon(int itemID)
    {
        // A missing id makes the table lookup throw. The catch logs the id and falls back to
        // "icon_blank".
        String resultIcon = "icon_blank";
        try
        {
            resultIcon = MainScript.GetDataBase.item[itemID].m_strIcon;
        }
        catch (Exception e)
        {
			log.Error("不存在的物品"+itemID);
            return resultIcon;
        }
        return resultIcon;
    }

    /// <summary>
    /// 获得指定物品的Name
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    string GetItemName(int itemID)
    {
        // Uses the same fallback pattern as GetItemIcon, but an unknown id yields an empty name.
        String resultStr = string.Empty;
        try
        {
            resultStr = MainScript.GetDataBase.item[itemID].m_strName;
        }
        catch (Exception e)
        {
			log.Error("不存在的物品"+itemID);
            return resultStr;
        }
        return resultStr;
    }

    /// <summary>
    /// 通过加减按钮来改变价格
    /// </summary>
    /// <param name="button"></param>
    void PayPanelChangeMoneyEvent(GameObject button)
    {
        // A button named "add" increments the value. Any other button decrements it, with the
        // result floored at 0, so 0 stays 0.
        String inputStr = button.transform.parent.FindChild("Input/inputNum").GetComponent<UILabel>().text;
        int inputNum = int.Parse(inputStr);
        if (button.name == "add")
        {
            inputNum++;
        }
        else
        {
            inputNum--;
            if (inputNum < 0)
            {
                inputNum = 0;
            }
        }
        button.transform.parent.FindChild("Input/inputNum").GetComponent<UILabel>().text = inputNum.ToString();
    }

    /// <summary>
    /// 固定拍卖区竞拍返回信息
    /// </summary>
    void PayFixedMaterialReturn(int vendueId,int buyTimes)
    {
        // Uses the result code from the last fixed-price reply. Code 0 stores the server's
        // purchase count, marks the first row whose vendId matches as bought and redraws. Code 3
        // opens the ChosePayHandle pay view. Codes 1, 2, 4 and 5 show prompts, and other codes do
        // nothing.
        switch (MainScript.m_GameSocket.m_vendueMessage.payFixedMaterialReturn)
        {
            case 0:
				
                vendueInfo.fvl.buyTimes = buyTimes;
                for(int i = 0;i < vendueInfo.fvl.fvds.Length;i++)
                {
                    if(vendueInfo.fvl.fvds[i].vendId == vendueId)
                    {
                        vendueInfo.fvl.fvds[i].isBuy = 1;//已经被人拍走了
                        break;
                    }
                }
                updateFixedVendueList();
            break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("无此拍卖品");
            break;
            case 2:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("别贪心哦!您已购买!");
            break;
            case 3:
				log.Debug("元宝不足");
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
            break;
            case 4:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("亲,别心急哈,还没开启活动!");
            break;
            case 5:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("亲, 已经达到今日购买次数上限!");
            break;
        }
    }

    /// <summary>
    /// 公共拍卖区竞拍返回
    /// </summary>
    void PayPublicMaterialReturn()
    {
        // Code 0 does nothing here, so the list is only redrawn when a refresh reply arrives. Code
        // 3 opens the pay view, the other listed codes show prompts, and unlisted codes are
        // ignored.
        switch (MainScript.m_GameSocket.m_vendueMessage.payPublicMaterialReturn)
        {
            case 0:

                break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("亲,没有这个拍卖品哦!");
                break;
            case 2:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("亲,您出的价格低于当前价格哦!");
                break;
            case 3:
				log.Debug("元宝不足");
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                break;
            case 4:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("亲,别心急哈,还没开启活动!");
                break;
            case 5:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("亲,重新设置的价格需要比你的最高委托价高!");
                break;
        }
    }

    /// <summary>
    /// 倒计时结束，仅当拍卖界面打开了才刷新整个拍卖面板主体部分
    /// </summary>
    void isTimeToRefresh()
    {
        // The check is false once venduePanel is destroyed or was never loaded, so the server's
        // countdown-end notice only re-requests the panel while it is open.
        if (venduePanel)
        {
			log.Debug("时间到了,请求刷新整个固价面板");
            ShowVenduePanelEvent();
        }
    }
    /// <summary>
    /// Polls once per second until the main window exists. State 0 shows the auction button and any
    /// other state hides it, then the top buttons are repositioned. times is checked before each
    /// wait, so the coroutine gives up after 121 one-second waits.
    /// </summary>
    IEnumerator OpenVendueState(int state)
    {
        int times = 0;
        while (true)
        {
            if (times > 120)
            {
				log.Error("主界面2分钟了还没出来");
                yield break;
            }
            if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow != null)
            {
                GameObject mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow;
                GameObject dailyButton = mainPanel.transform.FindChild("M_TopRight/MainPanel_Top_btn_14").gameObject;//拍卖
                if (state == 0)
                {
                    dailyButton.SetActive(true);
                }
                else
                {
                    dailyButton.SetActive(false);
                }

                MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SetButtonTopPosition();

                yield break;
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
                times++;
            }
        }
    }
#endregion

    /// <summary>
    /// Entry point for parsed replies, each of which is read from the VendueMessage on
    /// MainScript.m_GameSocket. The three list states take that message's vendueInfo reference, so
    /// the handler and the message share one object.
    /// </summary>
    public void ReceiveData(ReceiveState rs)
    {
        switch (rs)
        {
            case ReceiveState.getVendueList:
                {
                vendueInfo = MainScript.m_GameSocket.m_vendueMessage.vendueInfo;
                ShowVenduePanel();//打开拍卖面板
                break;
                }
            case ReceiveState.PayFixedMaterial:
                {
                    PayFixedMaterialReturn(MainScript.m_GameSocket.m_vendueMessage.fixedId,MainScript.m_GameSocket.m_vendueMessage.buyTimes);
                    break;
                }
            case ReceiveState.PayPublicMaterial:
                {
                    PayPublicMaterialReturn();
                    break;
                }
            case ReceiveState.isTimeToRefresh:
                {
                    isTimeToRefresh();
                    break;
                }
            case ReceiveState.RefreshPVL:
                {
                    vendueInfo = MainScript.m_GameSocket.m_vendueMessage.vendueInfo;
                    updatePublicVendueList();
                    break;
                }
            case ReceiveState.RefreshFVL:
                {
                    vendueInfo = MainScript.m_GameSocket.m_vendueMessage.vendueInfo;
                    updateFixedVendueList();
                    break;
                }
            case ReceiveState.VendueState:
                {
                    int state = MainScript.m_GameSocket.m_vendueMessage.vendueState;

                    log.Debug("收到拍卖活动状态信息:" + state);
                    // Starts a new polling coroutine for every state message, passing the
                    // IEnumerator rather than a name.
                    StartCoroutine(OpenVendueState(state));
                    break;
                }
        }
    }
}
