/*
 * Exercises BattleHandle without a login. Battle instantiates the anchor prefab, takes its
 * BattleHandle and writes its private fields by reflection. StartOfRound queues round-start nodes
 * in the socket's battle message, and Engine.RunFrame advances one frame so the handle's
 * coroutines react to them. The private methods GetNumPos and Hamage are reached through
 * reflection with the Private flags. Every test closes with End, because the static start and end
 * flags, MainScript's socket and its anchor all outlive each handle.
 */
using System.Collections;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one after another, which these tests need since they all write
/// the same statics.
/// </summary>
[Collection("Game")]
public class BattleTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    const int MyId = 7, OtherId = 9;

    /// <summary>
    /// GetField returns null for a name it cannot find, so a renamed private field fails here with
    /// a NullReferenceException rather than at an assertion.
    /// </summary>
    static void Set(BattleHandle battle, string field, object value)
    {
        typeof(BattleHandle).GetField(field, Private).SetValue(battle, value);
    }

    /// <summary>
    /// Each fighter gets its own GameObject and Animation component. Max HP 1000 and max MP 100 are
    /// fixed, while posNum picks the slot and hp sets the current HP.
    /// </summary>
    static Role Fighter(int id, RoleType type, int posNum, int hp)
    {
        Role role = new GameObject("Role" + id).AddComponent<Role>();
        role.m_nID = id;
        role.m_type = type;
        role.m_Animation = role.gameObject.AddComponent<Animation>();
        role.m_PlayerBattleInfo.m_PosNum = posNum;
        role.m_PlayerBattleInfo.m_CurHp = hp;
        role.m_PlayerBattleInfo.m_MaxHp = 1000;
        role.m_PlayerBattleInfo.m_MaxMp = 100;
        return role;
    }

    /// <summary>
    /// A battle as InitBattle leaves it: the battle window, both fighters (me in slot 0, the
    /// opponent in slot 2), a round to play, and the socket's battle data to play it from.
    /// </summary>
    static BattleHandle Battle(GameSocket socket, int round)
    {
        // The static socket and the role id make MyId the player's own id; the private
        // m_GameSocket below is set to the same socket.
        MainScript.m_GameSocket = socket;
        socket.m_roleMessage.m_roleInfoNode.nRoleID = MyId;
        GameObject anchor = Object.Instantiate(Resources.Load("UICamera/Anchor")) as GameObject;
        MainScript.GetAnchor = anchor;
        BattleHandle battle = anchor.GetComponent<BattleHandle>();
        Set(battle, "m_GameSocket", socket);
        Set(battle, "playerMine", new GameObject("PlayerMine"));
        // Slot 2 holds 305 HP, the number the poison popup must draw when the opponent loses.
        Set(battle, "play", Fighter(MyId, RoleType.PLAY, 0, 800));
        Set(battle, "other", Fighter(OtherId, RoleType.MONSTER, 2, 305));
        battle.m_gBattleUI = LoadResources.GetResourceObject("Windows/BattlePanel", anchor.transform);
        battle.m_nCurRound = round;
        Set(battle, "isRoundStart", true);
        // The flag is static, so End clears it again; left true, it would carry into the next
        // test.
        BattleHandle.m_bStartBattle = true;
        return battle;
    }

    static void StartOfRound(GameSocket socket, short round, int attackerId)
    {
        BattleRoundStartNode start = new BattleRoundStartNode();
        start.m_sRound = round;
        start.m_atkId = attackerId;
        socket.m_battleMessage.m_dicBattleStartNode.Add(round, start);
    }

    /// <summary>
    /// Coroutines are stopped before the destroy. Object.Destroy only takes effect at the end of a
    /// frame, so one more frame lets the anchor go before the next test loads its own.
    /// </summary>
    static void End(BattleHandle battle)
    {
        battle.StopAllCoroutines();
        BattleHandle.m_bStartBattle = false;
        BattleHandle.m_bEndBattle = false;
        Object.Destroy(battle.gameObject);
        Engine.RunFrame();
    }

    [Fact]
    public void ABattleRequestGoesOutWithTheMonsterAndTheTaskAndRemembersWhereItCameFrom()
    {
        GameSocket socket = new GameSocket();
        Socket server = ConversionStateTests.ConnectGameSocket(socket);
        BattleHandle battle = Battle(socket, 1);

        battle.SendBattleRequest(1050131, 30001, BattleComeFormType.RAID);

        int main, sub;
        Cache frame = ConversionStateTests.ReceiveFrame(server, out main, out sub);
        // The frame must carry main 20 and sub 1, then the monster id and the task as two ints.
        // The read position reaching the count shows nothing follows them.
        Assert.Equal(new[] { 20, 1, 1050131, 30001 }, new[] { main, sub, frame.ReadInt(), frame.ReadInt() });
        Assert.Equal(frame.m_nCount, frame.m_nReadPos);
        Assert.Equal(BattleComeFormType.RAID, battle.m_BattleComeFormType);
        socket.m_Socket.Close();
        server.Close();
        End(battle);
    }

    [Fact]
    public void ARoundWhoseBlowsNeverCameIsSkippedOnceTheNextRoundHasStarted()
    {
        GameSocket socket = new GameSocket();
        BattleHandle battle = Battle(socket, 1);
        StartOfRound(socket, 1, MyId);
        StartOfRound(socket, 2, OtherId);

        // One frame is enough: round 1 has a start but none of its blows, and round 2's start
        // already waiting moves the handle on.
        Engine.RunFrame();

        Assert.Equal(2, battle.m_nCurRound);
        End(battle);
    }

    [Fact]
    public void WhenTheBattleIsOverAndTheLastRoundHasNoBlowsTheLoserTakesPoisonForItsRemainingHp()
    {
        GameSocket socket = new GameSocket();
        BattleHandle battle = Battle(socket, 1);
        StartOfRound(socket, 1, MyId);
        socket.m_battleMessage.m_BattleEndNode.m_nWinID = MyId;
        // The win id names MyId, so the opponent in slot 2 is the loser. Two frames let the round
        // end and the popup appear.
        BattleHandle.m_bEndBattle = true;

        Engine.RunFrame();
        Engine.RunFrame();

        // The opponent (slot 2) lost: "poisoning" and its 305 HP as red digits over its slot.
        Transform popup = battle.m_gBattleUI.transform.FindChild("Hamage(Clone)");
        Assert.Equal(new Vector3(40, -30, 0), popup.localPosition);
        Assert.Equal("poisoning", popup.FindChild("Sprite1").GetComponent<UISprite>().spriteName);
        Assert.Equal(new[] { "nor_03", "nor_00", "nor_05" }, new[] {
            popup.FindChild("Sprite2").GetComponent<UISprite>().spriteName,
            popup.FindChild("Sprite3").GetComponent<UISprite>().spriteName,
            popup.FindChild("Sprite4").GetComponent<UISprite>().spriteName });
        // 305 has three digits, so Sprite2 to Sprite4 carry 3, 0 and 5, and the fourth digit's
        // sprite is switched off.
        Assert.False(popup.FindChild("Sprite5").GetComponent<UISprite>().enabled);
        End(battle);
    }

    [Fact]
    public void AnAttackerMovesToTheSlotPastTheDefenderAndTurnsBackAtTheEndOfTheRow()
    {
        BattleHandle battle = Battle(new GameSocket(), 1);
        // Invoke returns the slot boxed. The arguments are the defender's slot first, then the
        // attacker's.
        MethodInfo slot = typeof(BattleHandle).GetMethod("GetNumPos", Private);

        // Defender in slot 2, attacker in 0: slot 3; defender in 1, attacker in 3: slot 0.
        Assert.Equal(3, slot.Invoke(battle, new object[] { 2, 0 }));
        Assert.Equal(0, slot.Invoke(battle, new object[] { 1, 3 }));
        // Defender in slot 3 with the attacker before it: no slot 4, so slot 2.
        Assert.Equal(2, slot.Invoke(battle, new object[] { 3, 1 }));
        End(battle);
    }

    /// <summary>
    /// Hamage is a coroutine. Stepping it by hand twice, instead of starting it, brings it far
    /// enough that its popup clone exists.
    /// </summary>
    static Transform Popup(BattleHandle battle, int damage, HamageType type, HamgeHitType hit, bool onTheOpponent)
    {
        IEnumerator popup = (IEnumerator)typeof(BattleHandle).GetMethod("Hamage", Private)
            .Invoke(battle, new object[] { damage, RoleType.PLAY, type, 0f, hit, onTheOpponent });
        popup.MoveNext();
        popup.MoveNext();
        Transform shown = battle.m_gBattleUI.transform.FindChild("Hamage(Clone)");
        // The popup is renamed so that a second call's FindChild finds the new popup and not this
        // one.
        shown.name = "Shown";
        return shown;
    }

    [Fact]
    public void ACritIsRaisedOverTheOpponentAndAHealAlwaysShowsAsRecoveryInGreen()
    {
        BattleHandle battle = Battle(new GameSocket(), 1);

        Transform crit = Popup(battle, 305, HamageType.CRIT, HamgeHitType.Minus, true);
        // A crit over the opponent sits 40 higher than the plain popup at (40, -30, 0).
        Assert.Equal(new Vector3(40, 10, 0), crit.localPosition);
        Assert.Equal("nocrit", crit.FindChild("Sprite1").GetComponent<UISprite>().spriteName);
        Assert.Equal("nor_05", crit.FindChild("Sprite4").GetComponent<UISprite>().spriteName);

        // The heal is passed as a crit too, yet the Add hit shows the recovery sprite. It appears
        // on the player's own side at x -360, with green nog digits where damage uses nor; Sprite2
        // holds 50's first digit, 5.
        Transform heal = Popup(battle, 50, HamageType.CRIT, HamgeHitType.Add, false);
        Assert.Equal(new Vector3(-360, -30, 0), heal.localPosition);
        Assert.Equal("recover", heal.FindChild("Sprite1").GetComponent<UISprite>().spriteName);
        Assert.Equal("nog_05", heal.FindChild("Sprite2").GetComponent<UISprite>().spriteName);
        End(battle);
    }
}
