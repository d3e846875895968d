using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The role-and-items jobs (bag, strengthening, role view, shop, VIP), each from the main window of
/// the player's scene against the server stand-in answering from the shipped reply script.
/// </summary>
[Collection("Game")]
public class ItemsTests
{
    const string Anchor = PlayerSession.Anchor;
    const string Bag = Anchor + "/BagPanel(Clone)";

    static string Sprite(string path)
    {
        return Player.Find(path).GetComponentInChildren<UISprite>().spriteName;
    }

    static string ChooseTip()
    {
        // ChooseTipPanel2 is the one with a "don't ask again" box.
        GameObject tip = Player.Find(Anchor + "/ChooseTipPanel(Clone)") ?? Player.Find(Anchor + "/ChooseTipPanel2(Clone)");
        return tip.transform.Find("ChooseTipPanel_Label").GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheBagSortsUsesSellsAndOpensSlotsAndAGemIsNotUsedBeforeStrengtheningOpens()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_BagBt_Event");
            // The first item's tip: 小还丹 from the item table.
            Assert.True(player.Until(() => PlayerSession.Active(Bag + "/Bag/ItemInfoPanel")
                && PlayerSession.Label(Bag + "/Bag/ItemInfoPanel/TipPanel_name") == "[ffffff]小还丹[-]"));
            Assert.Contains("出售价格：[ffe600]5[-]", PlayerSession.Label(Bag + "/Bag/ItemInfoPanel/Panel/TipPanel_Property"));

            // A gem is used in the strengthening window, which the first tasks keep shut.
            player.Run("send " + Anchor + " Bag_BagItem_Event 4");
            Assert.Equal("[ffffff]一级武力宝石[-]", PlayerSession.Label(Bag + "/Bag/ItemInfoPanel/TipPanel_name"));
            player.Run("send " + Anchor + " Bag_Use_Event 0");
            Assert.Contains("强化界面解锁才能使用", PlayerSession.FloatingTips());

            // Sorted: 布衣 first, the gems close up from slots 5 and 6 to 3 and 4, the rest after them.
            player.Run("send " + Anchor + " Bag_Sort_Event");
            Assert.True(player.Until(() => Sprite("BagPage0/Item0") == "item_1002"));
            Assert.Equal("5", PlayerSession.Label("BagPage0/Item1"));
            Assert.Equal("item_40001", Sprite("BagPage0/Item2"));
            Assert.Equal("icon_blank", Sprite("BagPage0/Item6"));

            // The 小还丹, now in slot 2, used with its whole stack.
            player.Run("send " + Anchor + " Bag_BagItem_Event 1");
            player.Run("send " + Anchor + " Bag_Use_Event 0");
            Assert.True(player.Until(() => Sprite("BagPage0/Item1") == "icon_blank"));
            Assert.Equal("5/30", PlayerSession.Label(Bag + "/Bag/BagInfo/SizeCount"));

            // The 布衣 sold, once confirmed, for 20 银两.
            player.Run("send " + Anchor + " Bag_BagItem_Event 0");
            player.Run("send " + Anchor + " Bag_Sell_Event 0");
            Assert.Equal("是否确定要出售 布衣x1？", ChooseTip());
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Label(Bag + "/Bag/BagInfo/SilverCount") == "12020"));
            Assert.Equal("icon_blank", Sprite("BagPage0/Item0"));
            Assert.Equal("4/30", PlayerSession.Label(Bag + "/Bag/BagInfo/SizeCount"));

            // On the second page (a drag turns it, and the page turned is told to the bag as the
            // window's paging does) the first row is locked: 6 slots for 4 元宝.
            UIMove move = PlayerSession.Part<UIMove>(Bag + "/BagMove");
            move.SetState(3, 1000, true);
            Assert.True(player.Until(() => !move.IsMoving()));
            player.Run("send " + Anchor + " ShowBagPage 2");
            Assert.Equal("icon_lock", Sprite("BagPage1/Item0"));
            player.Run("send " + Anchor + " Bag_BagItem_Event 0");
            Assert.Equal("是否花费" + GameColor.ColorStrYellow("4") + "元宝开启" + GameColor.ColorStrYellow("6个格子"), ChooseTip());
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Label(Bag + "/Bag/BagInfo/SizeCount") == "4/36"));
            // The purse (15/7) comes after the size, maybe in a later frame.
            Assert.True(player.Until(() => PlayerSession.Label(Bag + "/Bag/BagInfo/GoldCount") == "496"));
            Assert.Equal("icon_blank", Sprite("BagPage1/Item5"));
            Assert.Equal("icon_lock", Sprite("BagPage1/Item6"));
        }
    }

    const string Strengthen = Anchor + "/StrengthenPanel(Clone)";

    /// <summary>A gem of the list clicked: the touch on its cell, then the cell's message with its gem.</summary>
    static void ClickGem(PlayerSession player, string list, int cell, int gem)
    {
        player.Run("click " + list + "/Item" + cell);
        player.Run("send " + Anchor + " Gem_Click_Event " + gem);
    }

    [Fact]
    public void StrengtheningRaisesTheSwordConvertsMixesAndInlaysGemsAndRefusesTenTimesWithoutTheSilver()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_StrengthenBt_Event 0");
            string current = Strengthen + "/EquipPanel/Strengthen/Strengthen/CurrentStrengthenEquip";
            Assert.True(player.Until(() => PlayerSession.Active(current + "/NameStrengthenGrade")
                && PlayerSession.Label(current + "/NameStrengthenGrade") == "[ffffff]铁剑 [ffe600]+3"));
            Assert.Equal("[ffffff]布衣", PlayerSession.Label(Strengthen + "/EquipPanel/Equip/1/Label"));
            // The price from the cost table of place 0 at rank 3, and ten times capped at level 12.
            Assert.Equal("[ffe600]450", PlayerSession.Label(Strengthen + "/EquipPanel/Strengthen/Strengthen/StrengthenPriceValue"));

            player.Run("send " + Anchor + " Strengthen_StrengthenBt_Event 1");
            Assert.Equal("您银两不足! 需要银两:16416", PlayerSession.Prompt());

            player.Run("send " + Anchor + " Strengthen_StrengthenBt_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Strengthen + "/EquipPanel/Equip/0/Label") == "[ffffff]铁剑+4"));
            Assert.Equal("[ffe600]653", PlayerSession.Label(Strengthen + "/EquipPanel/Strengthen/Strengthen/StrengthenPriceValue"));

            // Convert: the bag's gems listed by level, one 一级武力宝石 turned into a 一级根骨宝石.
            string gems = Strengthen + "/GemPanel/GemMove", trans = Strengthen + "/GemPanel/GemTrans";
            player.Run("send " + Anchor + " Gem_ConvertPanelBt_Event 1");
            Assert.Equal("二级武力宝石", PlayerSession.Label(gems + "/Item0/name"));
            Assert.Equal("6", PlayerSession.Label(gems + "/Item1/count"));
            ClickGem(player, gems, 1, 40001);
            Assert.Equal("300", PlayerSession.Label(trans + "/cost"));
            player.Run("send " + Anchor + " Gem_TransBt_Event");
            Assert.True(player.Until(() => PlayerSession.Label(trans + "/FinishConvertGem/Name") == "一级根骨宝石"));
            Assert.Equal("5", PlayerSession.Label(gems + "/Item1/count"));

            // Mix: a single gem is refused; five 一级 give a 二级.
            player.Run("send " + Anchor + " Gem_MixPanelBt_Event 1");
            Assert.Equal("一级根骨宝石", PlayerSession.Label(gems + "/Item2/name"));
            ClickGem(player, gems, 2, 40101);
            Assert.Contains("至少要两个宝石才能合成！", PlayerSession.FloatingTips());
            ClickGem(player, gems, 0, 40001);
            Assert.Equal("[ffffff]合成至 2 几率: [-]90%", PlayerSession.Label(Strengthen + "/GemPanel/GemCompose/Probability/Add1Probability"));
            player.Run("send " + Anchor + " Gem_ComposeBt_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Strengthen + "/GemPanel/GemCompose/Count") == "获得: 二级武力宝石X1"));
            // The five put in leave no 一级武力宝石 (the convert left five): the 二级 come first, three now.
            Assert.True(player.Until(() => PlayerSession.Label(gems + "/Item0/count") == "3"));
            Assert.Equal("一级根骨宝石", PlayerSession.Label(gems + "/Item1/name"));

            // Inlay: the 二级武力宝石 goes into the sword's empty hole.
            string inlay = Strengthen + "/EquipPanel/Inlay";
            player.Run("send " + Anchor + " Strengthen_MosaicPanelBt_Event 2");
            Assert.Equal("可镶嵌", PlayerSession.Label(inlay + "/InlayEquip/Hole/1/Attribute"));
            ClickGem(player, inlay + "/GemMove", 0, 40002);
            Assert.True(player.Until(() => PlayerSession.Label(inlay + "/InlayEquip/Hole/1/Attribute") == "武力+10"));
            Assert.Equal("2", PlayerSession.Label(inlay + "/GemMove/Item0/count"));
        }
    }

    [Fact]
    public void TheRoleViewShowsTheWornEquipmentAndClothesWearsOwnedClothesAndRefusesClothesAboveTheVipLevel()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            string role = Anchor + "/RolePanel(Clone)/RoleItem", clothes = role + "/RoleClothes/Clothes/ClothesPanel/ClothesItem";
            player.Run("send " + Anchor + " Role_Event");
            Assert.True(player.Until(() => PlayerSession.Active(role + "/RoleAction/EquipButton1")));
            Assert.Equal("item_2001", Sprite(role + "/RoleAction/EquipButton0/Background"));
            Assert.Equal("item_1002", Sprite(role + "/RoleAction/EquipButton1/Background"));
            // The role's name, fighting value and model stand in the role window's own RoleAction.
            Assert.Equal("少侠 3250", PlayerSession.Label(role + "/RoleAction/Name") + " " + PlayerSession.Label(role + "/RoleAction/Value"));
            Assert.True(PlayerSession.Has(role + "/RoleAction/Show", "role1001(Clone)"));

            // 青衫 worn, 锦袍 owned, 侠客装 to buy.
            player.Run("send " + Anchor + " Role_Clothes_Event 0");
            Assert.True(PlayerSession.Active(clothes + "1001/Component/IsUseLabel"));
            Assert.False(PlayerSession.Active(clothes + "1002/Component/IsUseLabel"));
            Assert.Equal("使用", PlayerSession.Label(clothes + "1002/Component/Button/Label"));
            Assert.Equal("购买", PlayerSession.Label(clothes + "1003/Component/Button/Label"));
            Assert.Equal("已收集套数：[ffe600]1", PlayerSession.Label(role + "/RoleClothes/LeftVaul/Label"));

            player.Run("send " + Anchor + " ClothesButtonHandle 1003");
            Assert.Equal("抱歉,VIP2才可购买该时装", PlayerSession.Prompt());

            player.Run("send " + Anchor + " ClothesButtonHandle 1002");
            Assert.True(player.Until(() => PlayerSession.Active(clothes + "1002/Component/IsUseLabel")));
            Assert.False(PlayerSession.Active(clothes + "1001/Component/IsUseLabel"));
            Assert.Equal(1002, MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nClothID);
        }
    }

    [Fact]
    public void TheShopListsDiscountedGoodsFirstBuysOneAndRefusesMoreThanThe元宝Cover()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            string shop = Anchor + "/ShopPanel(Clone)", popup = shop + "/PopupShopPanel(Clone)/PopupShop";
            player.Run("send " + Anchor + " Main_ShopBt_Event");
            // (Looked up before the window has made them, its goods would stand as its placeholder's.)
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_shopMessage.m_shopItemInfoNode.itemList.Count == 3));
            player.Frames(3);
            // The gem at 80% of 100 first, then 小还丹 and 改名卡 at full price.
            Assert.Equal("[ffffff]一级武力宝石[-]", PlayerSession.Label(shop + "/Move/ShopPanelItem(Clone)0/Name"));
            Assert.Equal("80", PlayerSession.Label(shop + "/Move/ShopPanelItem(Clone)0/Price"));
            Assert.True(PlayerSession.Active(shop + "/Move/ShopPanelItem(Clone)0/State"));
            Assert.Equal("300", PlayerSession.Label(shop + "/Move/ShopPanelItem(Clone)2/Price"));
            Assert.Equal("500", PlayerSession.Label(shop + "/GoldCount"));
            // The shop's 80% stands on its own goods: the item table's gem keeps its 100.
            Assert.Equal(100, MainScript.GetDataBase.item[40001].m_nDiscount);

            // Two 改名卡 cost 600 元宝 of the 500 held.
            player.Run("send " + Anchor + " Shop_BuyStartBt_Event 2");
            Assert.Equal("改名卡", PlayerSession.Label(popup + "/Name"));
            player.Run("send " + Anchor + " Popup_AddIt_Event True");
            Assert.Equal("元宝不足", PlayerSession.Prompt());
            Assert.Equal("1", PlayerSession.Label(popup + "/NCount"));

            // One 小还丹 bought: the sure button sends its goods' id.
            player.Run("send " + Anchor + " Shop_BuyStartBt_Event 1");
            Assert.Equal("10", PlayerSession.Label(popup + "/AllPrice"));
            player.Run("send " + Anchor + " Popup_SureBuyBt_Event 1001");
            Assert.True(player.Until(() => PlayerSession.Label(shop + "/GoldCount") == "490"));
            Assert.Equal(6, MainScript.m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(1001));
        }
    }

    [Fact]
    public void TheVipViewShowsTheLevelTheChargeTowardTheNextAndEachLevelsPrivileges()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            string vip = Anchor + "/VipViewPanel(Clone)", pages = vip + "/MaskPanel/AlternativeContent/AlternativeContent";
            player.Run("send " + Anchor + " OpenVipView");
            Assert.True(player.Until(() => PlayerSession.Active(vip + "/Prepaid") && PlayerSession.Label(vip + "/Prepaid") == "150/300"));
            Assert.Equal("[b40000]vip1", PlayerSession.Label(vip + "/CurvipLevel"));
            Assert.Equal(0.5f, PlayerSession.Part<UISlider>(vip + "/Progress Bar").sliderValue);
            // VIP 2's page is shown and selected, with the privileges of the table.
            Assert.Equal("可购买侠客装", PlayerSession.Label(pages + "1/Vip2/Label"));
            Assert.Equal(0f, Player.Find(pages + "1").transform.localPosition.x);
            Assert.True(PlayerSession.Active(vip + "/VipList/VipListPanel/UIGrid/VIP1/bg2"));

            // VIP 3's button: its charge and its page.
            player.Run("send " + Anchor + " VipButtonPressed 2");
            Assert.Equal("150/1000", PlayerSession.Label(vip + "/Prepaid"));
            Assert.Equal("金屋次数加三", PlayerSession.Label(pages + "2/Vip2/Label"));
            Assert.Equal(0f, Player.Find(pages + "2").transform.localPosition.x);
            Assert.Equal(3000f, Player.Find(pages + "1").transform.localPosition.x);
            Assert.False(PlayerSession.Active(vip + "/VipList/VipListPanel/UIGrid/VIP1/bg2"));
            Assert.Equal(1, MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel);

            // VIP 4's charge, and the last tier's page.
            player.Run("send " + Anchor + " VipButtonPressed 3");
            Assert.Equal("150/2000", PlayerSession.Label(vip + "/Prepaid"));
            Assert.Equal("挑战次数加二十一", PlayerSession.Label(pages + "9/Vip1/Label"));
        }
    }
}
