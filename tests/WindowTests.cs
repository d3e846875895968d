using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The windows of the main window's events, from the player's start after the README's login,
/// against the reply script shipped beside the player (or the test's own change of it): each
/// opens with no exception, and shows what the client computed from the server's answers.
/// </summary>
[Collection("Game")]
public class WindowTests
{
    const string Anchor = PlayerSession.Anchor;

    [Fact]
    public void TheMainWindowsEventsOpenTheirWindowsTheBagShowsItsItemsAndTheRoleViewItsValues()
    {
        List<string> exceptions = new List<string>();
        using (PlayerSession player = PlayerSession.InGame())
        {
            Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + "\n" + stack); });
            try
            {
                string[,] events = {
                    { "Main_BagBt_Event", "BagPanel(Clone)" }, { "Main_ShopBt_Event", "ShopPanel(Clone)" },
                    { "Role_Event", "RolePanel(Clone)" }, { "Main_DayBt_Event 0", "DayPanel(Clone)" },
                    { "Main_FriendBt_Event", "FriendPanel(Clone)" },
                    { "Main_StrengthenBt_Event 0", "StrengthenPanel(Clone)" }, { "Main_PartnerBt_Event", "PartnerPanel_New(Clone)" },
                    { "Main_MapBt_Event", "MapPanel(Clone)" }, { "Main_Email_Event", "EmailPanel(Clone)" },
                    { "Main_MagicBt_Event", "MagicPanel(Clone)" }, { "Main_MenuBt_Event", "SettingPanel(Clone)" },
                };
                for (int i = 0; i < events.GetLength(0); i++)
                {
                    player.Run("send " + Anchor + " " + events[i, 0]);
                    player.Frames(10);
                    Assert.True(PlayerSession.Active(Anchor + "/" + events[i, 1]), events[i, 0]);
                    Assert.Empty(exceptions);

                    if (events[i, 0] == "Main_BagBt_Event")
                    {
                        // The bag list's 5 小还丹 in slot 1, 布衣 in 2, two gems in 5 and 6, 侠义丹残页 and 小金锤 in 7
                        // and 8; the 30 slots are open.
                        // The slots are named "BagPage{page}/Item{slot}" and found by that name.
                        Assert.Equal("item_1001", Player.Find("BagPage0/Item0").GetComponentInChildren<UISprite>().spriteName);
                        Assert.Equal("5", PlayerSession.Label("BagPage0/Item0"));
                        Assert.Equal("item_1002", Player.Find("BagPage0/Item1").GetComponentInChildren<UISprite>().spriteName);
                        Assert.Equal("icon_blank", Player.Find("BagPage0/Item2").GetComponentInChildren<UISprite>().spriteName);
                        Assert.Equal("6/30", PlayerSession.Label(Anchor + "/BagPanel(Clone)/Bag/BagInfo/SizeCount"));
                    }
                    if (events[i, 0] == "Role_Event")
                    {
                        // Label0 holds 根骨 (10) and Label5 气血 (100), each after its caption's first two characters.
                        string values = Anchor + "/RolePanel(Clone)/RoleItem/RoleProperty/ValuePanel/";
                        Assert.EndsWith(": [ffe600]10[-]", PlayerSession.Label(values + "Label0"));
                        Assert.EndsWith(": [ffe600]100[-]", PlayerSession.Label(values + "Label5"));
                    }
                }
            }
            finally { Application.RegisterLogCallback(null); }
        }
    }

    [Fact]
    public void OpeningTheSchoolsMembersAsksForTheListOnceAndShowsItsRows()
    {
        string replies = PlayerSession.ShippedReplies()
            .Replace("short 12                # level", "short 36                # level")
            .Replace("string                  # school name", "string 青城派");
        using (PlayerSession player = PlayerSession.InGame(replies))
        {
            player.Run("send " + Anchor + " OpenSchoolView 0");
            player.Run("send " + Anchor + " showSchoolMemberHandle");
            string members = Anchor + "/SchoolMainPanel(Clone)/HasSchoolPanel/MembersView/";
            // The rows are named by the members' ids once the list has come.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_SchoolMessage.m_MemberList != null));
            player.Frames(5);
            Assert.Equal("[ffe600]少侠[-]", PlayerSession.Label(members + "SchoolMemberPanel/1/Name"));
            Assert.Equal("阿青", PlayerSession.Label(members + "SchoolMemberPanel/3/Name"));
            Assert.Equal("2/50", PlayerSession.Label(members + "schoolMemValue"));
        }
    }

    [Fact]
    public void AMountForAWhileCountsDownItsTimeEverySecond()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " OpenMountWindow_Event");
            string time = Anchor + "/MountPanel(Clone)/Horse/HorseList/HorseItem0/TimeValue";
            Assert.True(player.Until(() => PlayerSession.Active(time) && PlayerSession.Label(time) == "01:01:40"));
            Assert.True(player.Until(() => PlayerSession.Label(time) == "01:01:39"));
            Assert.Single(Player.Find(Anchor + "/MountPanel(Clone)/Horse/HorseList/HorseItem0").GetComponents<HorseTimeLast>());
        }
    }
}
