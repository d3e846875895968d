using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// From the player's start against the server stand-in: requests whose declared length is
/// the length written, replies handed on to the windows that show them, the path grid of a scene,
/// and the server stand-in answering by the request's leading fields.
/// </summary>
[Collection("Game")]
public class RequestTests
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>A session at the main window, the shipped script with the given sections added.</summary>
    static PlayerSession Enter(string replies = "", float heartbeat = 600, int level = 12)
    {
        PlayerSession player = new PlayerSession(PlayerSession.ShippedReplies().Replace(Level(12), Level(level)) + "\n" + replies, heartbeat);
        Assert.True(player.Login("tester", "123456"));
        player.Run("send " + Anchor + " ClickServerIntoGame");
        Assert.True(player.Until(() => !PlayerSession.Active(PlayerSession.LoginPanel) && PlayerSession.Active(Anchor + "/MainPanel(Clone)")));
        return player;
    }

    static T Script<T>() where T : Component
    {
        return PlayerSession.Part<T>(Anchor);
    }

    /// <summary>The requests the server stand-in logged, as main/sub:length.</summary>
    static string Requests(StringWriter log)
    {
        return string.Join(" ", Regex.Matches(log.ToString(), @"game: request main (\d+) sub (\d+) length (\d+)")
            .Cast<Match>().Select(m => m.Groups[1] + "/" + m.Groups[2] + ":" + m.Groups[3]).ToArray());
    }

    [Fact]
    public void MagicBagAndWelfareRequestsGoOutWithTheLengthTheyWriteAndTheNextRequestIsStillAnswered()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            using (PlayerSession player = Enter(heartbeat: 0.3f))
            {
                MagicHandle magic = Script<MagicHandle>();
                magic.SendXinfaHandle(1);
                magic.SendHuigenHandle(1, 2, 0, 0);
                magic.SendLiantiHandle(1);
                UIGameBagHandle bag = Script<UIGameBagHandle>();
                bag.SendSellItem(3);
                bag.SendAddBagSize(31);
                UIGameWelfareHandle welfare = Script<UIGameWelfareHandle>();
                typeof(UIGameWelfareHandle).GetField("showShareSDK", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(welfare, true);
                welfare.Send_ShareMes_C2S(1, 1, 0, null);
                welfare.Send_ShareMes_C2S(5, 2, 0, null);
                welfare.SendTotalCostReward(2);
                welfare.SendGetActiveReward(1);
                // The next request, a heartbeat, is still read as one and answered.
                string expected = "39/2:14 39/3:20 39/4:14 15/2:14 15/4:14 32/22:14 32/20:14 32/5:14 32/16:16 10/6:12";
                Assert.True(player.Until(() => Requests(log).Contains(expected)), Requests(log));
                Assert.Contains("game: reply main 10 sub 6", log.ToString().Substring(log.ToString().LastIndexOf("request main 32 sub 16")));
            }
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    static string Level(int level)
    {
        return "short " + level + "                # level";
    }

    [Fact]
    public void TheRaidListFillsTheRaidWindowAndAPlayerBelow35GetsTheTipAndNoWindow()
    {
        // The raid list (29/3) is the shipped script's: raids 24 and 25 open, 3 normal entries left.
        using (PlayerSession player = Enter())
        {
            player.Run("send " + Anchor + " OpenRaidWindow 1");
            Assert.Equal("35级才能开启副本！", PlayerSession.FloatingTip());
            Assert.False(PlayerSession.Active(Anchor + "/RaidPanel(Clone)"));
        }
        using (PlayerSession player = Enter(level: 36))
        {
            player.Run("send " + Anchor + " OpenRaidWindow 1");
            const string Normal = Anchor + "/RaidPanel(Clone)/Normal/residue_value";
            Assert.True(player.Until(() => PlayerSession.Active(Normal) && PlayerSession.Label(Normal) == "3"));
        }
    }

    [Fact]
    public void TheAntiAddictionAnswerToTheIdFormShowsItsPrompt()
    {
        // The answer depends on the name sent first in the form (19/2): 李四 is under age, any other is wrong.
        const string Answers = "on game 19 2 string 李四\nsend 19 2\nshort 1\non game 19 2\nsend 19 2\nshort 0\n";
        using (PlayerSession player = Enter(Answers))
        {
            const string Form = Anchor + "/AntiAddiction(Clone)/AntiAddictionWrite";
            foreach (string[] entry in new[] { new[] { "李四", "未成年" }, new[] { "王五", "填写信息错误" } })
            {
                player.Run("send " + Anchor + " AntiAddiction_Event");
                Assert.True(PlayerSession.Active(Form));
                player.Run("type " + Form + "/Name " + entry[0]);
                player.Run("type " + Form + "/IdentityCard 110101200801010000");
                player.Run("send " + Anchor + " SendAntiAddictionInfo");
                Assert.True(player.Until(() => PlayerSession.Prompt() == entry[1]));
                player.Frames(2);
                Assert.False(PlayerSession.Active(Form));
            }
        }
    }

    [Fact]
    public void TwoRankingTypesEachShowTheirOwnRows()
    {
        // 22/1 asks for a ranking by its type (short): 1 levels, 3 wealth; each answer is the list of that type.
        const string Rankings =
            "on game 22 1 short 1\nsend 22 1\nshort 1\nint 0\nuint 36\nshort 2\n" +
            "short 1\nint 101\nstring 甲\nshort 1\nshort 50\nuint 50\nshort 2\nint 102\nstring 乙\nshort 2\nshort 40\nuint 40\n" +
            "on game 22 1 short 3\nsend 22 1\nshort 3\nint 1\nuint 99999\nshort 1\n" +
            "short 1\nint 201\nstring 富翁\nshort 2\nshort 45\nuint 99999\n";
        using (PlayerSession player = Enter(Rankings, level: 36))
        {
            const string Window = Anchor + "/RankListPanel(Clone)";
            player.Run("send " + Anchor + " RankList_Beg_Event");
            Assert.True(player.Until(() => PlayerSession.Has(Window + "/GradePanel/GradeListPanel", "GradeList102")));
            Assert.Contains("甲", PlayerSession.Label(Window + "/GradePanel/GradeListPanel/GradeList101/Name"));
            Assert.Contains("乙", PlayerSession.Label(Window + "/GradePanel/GradeListPanel/GradeList102/Name"));
            Assert.Equal("未进榜", PlayerSession.Label(Window + "/GradePanel/MyRankValue"));

            player.Run("send " + Anchor + " Rich_Beg_Event 0");
            Assert.True(player.Until(() => PlayerSession.Has(Window + "/RichPanel/RichListPanel", "RichList201")));
            Assert.Contains("富翁", PlayerSession.Label(Window + "/RichPanel/RichListPanel/RichList201/Name"));
            Assert.Contains("99999", PlayerSession.Label(Window + "/RichPanel/RichListPanel/RichList201/Rich"));
            Assert.Equal("1", PlayerSession.Label(Window + "/RichPanel/MyRankValue"));
        }
    }

    [Fact]
    public void AGroundPointAndAWorldMapTargetGetAPathOverTheScenesGrid()
    {
        using (PlayerSession player = Enter())
        {
            GameRoleInfoHandle roles = Script<GameRoleInfoHandle>();
            Assert.True(player.Until(() => roles.PlayerMine != null));
            // The shipped role stands at (10, 10), off the map; here it stands inside 新手村 (2 x 2 maps of 1024 below y 6144).
            roles.PlayerMine.transform.localPosition = new Vector3(400, 5800, roles.PlayerMine.transform.localPosition.z);
            Role me = roles.PlayerMine.GetComponent<Role>();

            // A ground click, 13 tiles right and 8 down: tile waypoints, then the point itself.
            roles.FunFindingPath(roles.PlayerMine, new Vector3(712, 5608, 0));
            Assert.InRange(me.m_Path.Count, 13, 14);
            Assert.Equal(new Vector2(712, 5608), me.m_Path[me.m_Path.Count - 1]);

            // A world-map target in the role's scene, far down the map.
            roles.ResetPrevPos();
            roles.FunFindingPath(1, new Vector3(1900, 4300, 0));
            Assert.True(player.Until(() => me.m_Path.Count > 60));
            Assert.Equal(new Vector2(1900, 4300), me.m_Path[me.m_Path.Count - 1]);
        }
    }

    [Fact]
    public void TheEggsStartAndASmashedEggShowsItsReward()
    {
        // The shipped bag's hammers (60011); the round starts (32/1: 1) and egg 3 holds two 小还丹 (32/2).
        using (PlayerSession player = PlayerSession.InGame())
        {
            const string Window = Anchor + "/SmashEggPanel(Clone)";
            player.Run("send " + Anchor + " OpenSmashEggWindow");
            // Opened again on the panel standing, the board keeps its ten eggs beside the template egg.
            player.Run("send " + Anchor + " OpenSmashEggWindow");
            Assert.Equal(11, Player.Find(Window + "/eggsPanel").transform.childCount);
            Assert.True(Player.Find(Window).transform.FindChild("SlectStylePane").gameObject.activeSelf);
            // The silver style needs 200000 银两, the role has 12000.
            player.Run("send " + Anchor + " SlectSmashEggStyleHandle 2");
            Assert.Equal("银两不足", PlayerSession.Prompt());
            player.Run("send " + Anchor + " SlectSmashEggStyleHandle 1");
            Assert.True(player.Until(() => !Player.Find(Window).transform.FindChild("SlectStylePane").gameObject.activeSelf));
            // The board shows the ten prizes of the christmas table on the eggs, shuffled.
            Assert.Equal(new[] { "一级根骨宝石", "一级武力宝石", "三级武力宝石", "二级武力宝石", "侠义丹", "侠义丹残页", "四级武力宝石", "换装卷轴", "改名卡", "金锤" },
                Enumerable.Range(0, 10).Select(i => PlayerSession.Label(Window + "/eggsPanel/egg" + i + "/reward/nameLabel")).OrderBy(n => n, StringComparer.Ordinal));

            player.Run("send " + Anchor + " EggClickHandle 3");
            const string Reward = Window + "/eggsPanel/egg3/reward";
            Assert.True(player.Until(() => PlayerSession.Active(Reward) && PlayerSession.Label(Reward + "/nameLabel") == "小还丹"));
            Assert.Equal("2", PlayerSession.Label(Reward + "/num"));
            // The hammer spent leaves two in the bag (15/6), as the window counts them.
            Assert.True(player.Until(() => PlayerSession.Label(Window + "/Contents/hammerNum") == "2"));
        }
    }
}
