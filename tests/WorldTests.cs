using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The world's jobs from the player's start against the server stand-in's reply script: the map
/// window and a scene change through a portal, walking to an NPC among other roles, tasks taken
/// and handed in at NPCs, and a battle to its end.
/// </summary>
[Collection("Game")]
public class WorldTests : IDisposable
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>The login socket and the battle's state are static: the next test starts without them.</summary>
    public void Dispose()
    {
        MainScript.m_LoginSocket = null;
        BattleHandle.m_bBattleState = false;
        BattleHandle.m_bEndBattle = false;
    }

    static T Script<T>() where T : Component
    {
        return PlayerSession.Part<T>(Anchor);
    }

    /// <summary>Runs frames until done, for at most about fifteen seconds (a walk across the map).</summary>
    static bool Walk(PlayerSession player, Func<bool> done)
    {
        return player.Until(done, 900);
    }

    static string Labels(string path)
    {
        GameObject parent = Player.Find(path);
        return parent == null ? "" : string.Join(" ", parent.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray());
    }

    static Vector2 Position(GameObject role)
    {
        return role.transform.localPosition;
    }

    [Fact]
    public void TheMapShowsTheScenesPortalAndNpcsAndTheWorldMapWalksThroughThePortalIntoTheNextScene()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            const string Map = Anchor + "/MapPanel(Clone)";
            player.Run("send " + Anchor + " Main_MapBt_Event");
            Assert.Equal("新手村", PlayerSession.Label(Map + "/MapPanel_name"));
            // The portals are named for the scenes they lead to; the NPCs come half a second later.
            Assert.Equal("城外山道 年兽林", Labels(Map + "/pids"));
            Assert.True(player.Until(() => Labels(Map + "/mapNpc") == "村长 铁匠 引路人 老铁匠"));

            player.Run("send " + Anchor + " ChooseWorldMapHandler");
            Assert.Equal("mbtnbg_01", PlayerSession.Part<UISprite>(Map + "/MapPanel_world_btn").spriteName);
            Assert.Equal("", PlayerSession.Label(Map + "/MapPanel_name"));
            player.Run("send " + Anchor + " ClickMapWorld 1");
            Assert.Equal("您已在该地图", PlayerSession.FloatingTip());

            // 城外山道: the player walks to the portal (2001), which asks for the switch; the new
            // scene stands where the server put the player and its name is shown.
            player.Run("send " + Anchor + " ClickMapWorld 3");
            RoleInfoNode role = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode;
            Assert.True(Walk(player, () => role.nSceneID == 3 && !GameSceneHandle.s_isLoadingMap));
            Assert.Equal("城外山道", Player.Find(Anchor + "/NewScenePanel(Clone)").GetComponentInChildren<UILabel>().text);
            Assert.Equal(new Vector2(250, 500), Position(Script<GameRoleInfoHandle>().PlayerMine));
            Assert.NotNull(Player.Find("SceneRoot/Teleporter2002"));
            Assert.Null(Player.Find("SceneRoot/Teleporter2001"));
            // 新手村's 村长 stays behind.
            Assert.Null(Player.Find("SceneRoot/1060001"));

            // In 年兽林 the map names its way out.
            player.Run("send " + Anchor + " CloseMapPanelHandler");
            player.Run("send " + Anchor + " SendSwitchScene 2");
            Assert.True(Walk(player, () => role.nSceneID == 2 && !GameSceneHandle.s_isLoadingMap));
            player.Run("send " + Anchor + " Main_MapBt_Event");
            Assert.Equal("年兽林", PlayerSession.Label(Map + "/MapPanel_name"));
            Assert.Equal("新手村", Labels(Map + "/pids"));
            // The world map walks the role across 年兽林 to that exit (2003) and 新手村 loads.
            player.Run("send " + Anchor + " ChooseWorldMapHandler");
            player.Run("send " + Anchor + " ClickMapWorld 1");
            Assert.True(Walk(player, () => role.nSceneID == 1 && !GameSceneHandle.s_isLoadingMap));
            Assert.Equal(new Vector2(700, 500), Position(Script<GameRoleInfoHandle>().PlayerMine));
            Assert.NotNull(Player.Find("SceneRoot/Teleporter2001"));
        }
    }

    [Fact]
    public void WalkingToAnNpcOpensItsTalkOnArrivalAndOtherRolesEnterWalkAndLeave()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            GameRoleInfoHandle roles = Script<GameRoleInfoHandle>();
            // Two others came with the scene; the player's own role in that list is not made twice.
            Assert.Equal(new[] { 21, 22 }, roles.m_otherList.Keys.OrderBy(id => id).ToArray());
            Assert.Equal(new[] { "[00ff00]李四[-]", "[00ff00]王五[-]" }, roles.m_otherList.Values.Select(r => r.m_sName).OrderBy(n => n).ToArray());
            Assert.Single(GameObject.FindObjectsOfType<Role>(), r => r.m_sName == "[00dfff]少侠[-]");

            // 铁匠 stands at (600, 350) facing down: the player walks to (600, 275), in front of him
            // (a walk ends within 6 units of its point).
            player.Run("send " + Anchor + " FindNpc 1060002");
            Assert.True(Walk(player, () => PlayerSession.Active(Anchor + "/NpcPanel(Clone)")));
            Assert.InRange(Vector2.Distance(new Vector2(600, 275), Position(roles.PlayerMine)), 0, 6);
            Assert.Equal("铁匠", PlayerSession.Label(Anchor + "/NpcPanel(Clone)/NpcName"));
            Assert.Equal("          要打把好剑吗？", PlayerSession.Label(Anchor + "/NpcPanel(Clone)/NpcText"));
            Assert.Equal("打造 修理", PlayerSession.Label(Anchor + "/NpcPanel(Clone)/NpcFunction0") + " " + PlayerSession.Label(Anchor + "/NpcPanel(Clone)/NpcFunction1"));
            // 村长 stands once, though his task waits with him.
            Assert.Single(GameObject.FindObjectsOfType<Role>(), r => r.id == 1060001);

            // With the player's walk 李四 walked to (300, 650) and 王五 left.
            Assert.Equal(new[] { 21 }, roles.m_otherList.Keys.ToArray());
            Assert.True(Walk(player, () => Vector2.Distance(new Vector2(300, 650), Position(roles.m_otherList[21].gameObject)) <= 6));
        }
    }

    static string QuestBar()
    {
        return PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_TopLeft/MainPanel_QuestShow/MainPanelQuestListpanel/MainPanelQuestList/MainPanel_Quest0/Info");
    }

    [Fact]
    public void AMainTaskIsTakenAtItsNpcWithTheGuideWalkedToDoneHandedInAndTheNextOneOffered()
    {
        const string Npc = Anchor + "/NpcPanel(Clone)/NpcQuestTemplate";
        using (PlayerSession player = PlayerSession.InGame())
        {
            // The main task waits at 村长; the side task taken is the window's one row.
            Assert.Equal("[主]初入江湖\n当前可接取", QuestBar());
            player.Run("send " + Anchor + " Main_QuestBt_Event");
            Assert.Equal("[支]\n清\n剿\n山\n贼\n", PlayerSession.Label(Anchor + "/QuestPanel(Clone)/QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)0/QuestName"));
            Assert.Equal("击败山贼", PlayerSession.Label(Anchor + "/QuestPanel(Clone)/QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)0/QuestTarget"));
            player.Run("send " + Anchor + " Quest_CloseBt_Event 0");

            // At 村长 the guide points at the take button; pressing it takes the task (30/3).
            player.Run("send " + Anchor + " ClickMapNpc 1060001");
            Assert.Equal("接受[ffe600](可接取)", PlayerSession.Label(Npc + "/NpcPanel_Task/NpcPanel_NpcTask"));
            Assert.True(player.Until(() => PlayerSession.Label(Anchor + "/NoviceGuidePanel(Clone)/NoviceGuidePanel_arrow/NoviceGuidePanel_label") == "点击接取"));
            player.Run("send " + Anchor + " GuidePressHandler");
            Assert.True(player.Until(() => MainScript.m_GameSocket.taskCon.taskList[0].nState == QUESTSTATUS.ACCEPTED));
            Assert.True(player.Until(() => QuestBar() == "[主]初入江湖\n[ffffff]与村长交谈"));
            player.Run("send " + Anchor + " Main_QuestBt_Event");
            Assert.Equal("[主]\n初\n入\n江\n湖\n与村长交谈", PlayerSession.Label(Anchor + "/QuestPanel(Clone)/QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)0/QuestName")
                + PlayerSession.Label(Anchor + "/QuestPanel(Clone)/QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)0/QuestTarget"));
            Assert.Equal("击败山贼", PlayerSession.Label(Anchor + "/QuestPanel(Clone)/QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)1/QuestTarget"));
            player.Run("send " + Anchor + " Quest_CloseBt_Event 0");

            // The task's route leads back to 村长; the talk on arrival does it (30/6), and the
            // window offers to hand it in (30/4), after which the chain's next task is offered.
            Assert.True(Walk(player, () => MainScript.m_GameSocket.taskCon.taskList[0].nState == QUESTSTATUS.COMPLETED));
            Assert.True(player.Until(() => PlayerSession.Label(Npc + "/TaskBt") == "完成任务"));
            Assert.Equal("接受[32b432](已完成)", PlayerSession.Label(Npc + "/NpcPanel_Task/NpcPanel_NpcTask"));
            Assert.True(player.Until(() => QuestBar() == "[主]初入江湖\n[ffffff]与村长交谈[32b432](完)"));
            player.Run("send " + Anchor + " Npc_QuestBt_Event 1");
            Assert.True(player.Until(() => QuestBar() == "[主]拜见铁匠\n当前可接取"));
            Assert.Equal(100002, MainScript.m_GameSocket.taskCon.taskList[0].nid);

            // Taken there, it leads to 铁匠, whose talk does it (30/6); he stands once.
            player.Run("send " + Anchor + " Npc_QuestBt_Event 1");
            Assert.True(player.Until(() => MainScript.m_GameSocket.taskCon.taskList[0].nState == QUESTSTATUS.ACCEPTED));
            player.Run("send " + Anchor + " FindNpc 1060002");
            Assert.True(Walk(player, () => QuestBar() == "[主]拜见铁匠\n[ffffff]找铁匠[32b432](完)"));
            Assert.Single(GameObject.FindObjectsOfType<Role>(), r => r.id == 1060002);
        }
        // Below the task's level the task is shown and can't be taken.
        using (PlayerSession player = PlayerSession.InGame(PlayerSession.ShippedReplies().Replace("short 12                # level", "short 0                 # level")))
        {
            player.Run("send " + Anchor + " ClickMapNpc 1060001");
            Assert.Equal("接受[ff3232](不可接)", PlayerSession.Label(Npc + "/NpcPanel_Task/NpcPanel_NpcTask"));
            Assert.False(PlayerSession.Part<BoxCollider>(Npc + "/TaskBt").enabled);
        }
    }

    [Fact]
    public void ABattleWonShowsItsRewardsAndReturnsToTheSceneALostOneItsTipsAndASkippedOneEndsAtOnce()
    {
        const string Battle = Anchor + "/BattlePanel(Clone)";
        // 阿青 (1070021) fights beside 少侠 in this battle.
        using (PlayerSession player = PlayerSession.InGame(PlayerSession.ShippedReplies().Replace("short 0                 # partners", "short 1                 # partners\nint 1070021")))
        {
            // 山贼 is the side task's monster: the battle (20/1) comes with its rounds and result.
            player.Run("send " + Anchor + " ClickMapMonster 1050131");
            Assert.True(player.Until(() => PlayerSession.Active(Battle) && PlayerSession.Label(Battle + "/B_TopRight/BattlePanel_1_lv") == "Lv.12"));
            Assert.Equal("head_bandit", PlayerSession.Sprite(Battle + "/B_TopLift/BattlePanelHead_0"));
            Assert.Equal("Lv.3 Lv.12", PlayerSession.Label(Battle + "/B_TopLift/BattlePanel_0_lv") + " " + PlayerSession.Label(Battle + "/B_TopRight/BattlePanel_1_lv"));
            Assert.Equal("skill_10100501 skill_10100502", PlayerSession.Sprite(Battle + "/B_TopRight/BattlePanelSkill_1_0") + " " + PlayerSession.Sprite(Battle + "/B_TopRight/BattlePanelSkill_1_1"));
            // Skipping is refused for the battle's first ten seconds.
            Assert.Equal("not clickable: " + Battle + "/B_ButtomRight/EndBattle", player.Run("click " + Battle + "/B_ButtomRight/EndBattle").Trim());
            Assert.EndsWith("秒启用", PlayerSession.Label(Battle + "/B_ButtomRight/EndBattle/Label"));
            // 阿青 chosen waits to strike (20/6 taken); the auto switch (20/10) folds the partners' column.
            player.Run("send " + Battle + " Click_Partner 0");
            Assert.Equal("wait2fight", PlayerSession.Sprite(Battle + "/B_MiddleRight/Parnter/PartnerItem0/StateLabel"));
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_battleMessage.m_BattleParentNode.m_sOk == 1));
            player.Run("send " + Battle + " partnerAutoContorl");
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_battleMessage.partnerAutoNode.m_Auto == 0));
            Assert.Equal("txt_03", PlayerSession.Sprite(Battle + "/B_TopRight/autoTipe"));

            // 少侠 wins the third round.
            Assert.True(Walk(player, () => PlayerSession.Sprite(Battle + "/B_Middle/BattlePanelClearing/BattlePanel_Clearing_WinIcon") == "wlw_01"));
            Assert.Equal(new[] { "[ffffff]经验[-]30", "[ffffff]银两[-]20" }, Player.Find(Battle + "/B_Middle/BattlePanelClearing").GetComponentsInChildren<UILabel>()
                .Where(l => l.name == "count" && l.text != "count").Select(l => l.text).ToArray());

            // After the count-down the scene is back, with its NPCs and portal.
            Assert.True(Walk(player, () => !PlayerSession.Active(Battle)));
            Assert.False(BattleHandle.m_bBattleState);
            Assert.NotNull(Player.Find("SceneRoot/1060002"));
            Assert.NotNull(Player.Find("SceneRoot/Teleporter2001"));
        }
        // 山贼 wins: the lost view with its tips; skipped, the battle ends before its rounds are played.
        using (PlayerSession player = PlayerSession.InGame(PlayerSession.ShippedReplies().Replace("int 1                   # winner: 少侠", "int 1050131             # winner: 山贼")))
        {
            player.Run("send " + Anchor + " ClickMapMonster 1050131");
            Assert.True(player.Until(() => PlayerSession.Active(Battle) && PlayerSession.Label(Battle + "/B_TopRight/BattlePanel_1_lv") == "Lv.12"));
            player.Run("send " + Anchor + " BattleClick_EndBattle_Event");
            Assert.True(player.Until(() => PlayerSession.Sprite(Battle + "/B_Middle/BattlePanelClearing2/BattlePanel_Clearing_WinIcon") == "wlw_02"));
            // No blow landed: 山贼's blood is full.
            Assert.Equal(1f, PlayerSession.Part<UIFilledSprite>(Battle + "/B_TopLift/B_L_BattlePanelBlood0").fillAmount);
            Assert.True(PlayerSession.Active(Battle + "/B_Middle/BattlePanelClearing2/FailTips"));

            // A tip clicked twice before the view is gone ends the battle with no fault; the map is back.
            List<string> exceptions = new List<string>();
            Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + "\n" + stack); });
            try
            {
                player.Run("send " + Anchor + " FailTipsHandle 2");
                player.Run("send " + Anchor + " FailTipsHandle 2");
            }
            finally { Application.RegisterLogCallback(null); }
            Assert.Empty(exceptions);
            Assert.True(player.Until(() => !PlayerSession.Active(Battle)));
            Assert.False(BattleHandle.m_bBattleState);
        }
    }
}
