using System.Linq;
using Galnetix;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class LadderTests
{
    const string Lobby = "(singleton) Galnetix.UIManager/MainUIRoot/LobbyPresenter(Clone)/";
    const string Setting = "(singleton) Galnetix.UIManager/MainUIRoot/PresenterLadderMatchSetting(Clone)/";
    const string Room = "(singleton) Galnetix.UIManager/MainUIRoot/PresenterLadderMatchWaitRoom(Clone)/";
    const string Back = ClientFixture.ModalRoot + "HeaderPresenter(Clone)/backButton";
    const string Shop = ClientFixture.ModalRoot + "LadderRoomItemPresenter(Clone)/";
    const string Result = "(singleton) Galnetix.UIManager/MainUIRoot/LadderResultPresenter(Clone)/";

    [Fact]
    public void TheLadderMatchJoinedFromTheLobbySeatsThePlayerInTheServersRoom()
    {
        ClientFixture.SignUp();
        ClientFixture.PressWhenReady(Lobby + "matchModeButton");
        // The one mode that the server offers is the map list's entry after the quick match.
        ChooseMode(1);
        ClientFixture.PressWhenReady(Setting + "m_Button_BottomBar_Button_Start");

        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectsOfType<PresenterLadderMatchWaitRoomSlot>()
            .Select(slot => slot.m_Text_NickName.text).OrderBy(name => name).SequenceEqual(new[] { ClientFixture.Nickname, "Rico" })));
        Assert.Equal(PVPGameState.WAITING_ROOM, ModelManager.Instance.PVPGameState.Value);
        Assert.True(ModelManager.Instance.PVPRoomMatchInfo.Value.slots[0].me.Value);

        ClientFixture.PressWhenReady(Back);
        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.PVPGameState.Value == PVPGameState.OUT_OF_GAME
            && Object.FindObjectOfType<PresenterLadderMatchSetting>()?.IsControllerable.Value == true));
        ClientFixture.Press(Back);
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Lobby + "matchModeButton") != null));
    }

    /// <summary>The map list's entry of that index (0 the quick match, then the modes that the server offers), tapped once shown.</summary>
    static void ChooseMode(int index)
    {
        System.Func<PresenterLadderMatchSetting_Item_Map> entry = () => Object.FindObjectsOfType<PresenterLadderMatchSetting_Item_Map>().FirstOrDefault(item => item.m_Active && item.m_Index_Data == index);
        Assert.True(ClientFixture.RunUntil(() => entry() != null));
        Engine.Click(entry().gameObject);
    }

    [Fact]
    public void APlayerShortOfTheMatchsCloversIsRefusedWithTheClientsMessage()
    {
        ClientFixture.SignUp();
        var user = ModelManager.Instance.UserStatusRecord;
        int clover = user.clover.Value;
        ClientFixture.PressWhenReady(Lobby + "matchModeButton");
        // The clover match, the second mode offered, is played on a stage that takes 8 clovers: more than a player starts with.
        ChooseMode(2);
        Assert.True(clover < 8);
        ClientFixture.PressWhenReady(Setting + "m_Button_BottomBar_Button_Start");

        // The client's message for the refusal, in a message window of its own.
        System.Func<MessageModalWindowPresenter> message = () => Object.FindObjectsOfType<MessageModalWindowPresenter>().FirstOrDefault(window => window.MessageText == "Not enough clovers.");
        Assert.True(ClientFixture.RunUntil(() => message()?.IsControllerable.Value == true));
        Engine.Click(message().buttonView.gameObject);
        Assert.Equal(clover, user.clover.Value);
        Assert.Null(ModelManager.Instance.PVPRoomMatchInfo.Value);
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<PresenterLadderMatchSetting>()?.IsControllerable.Value == true));
        ClientFixture.PressWhenReady(Back);
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Lobby + "matchModeButton") != null));
    }

    [Fact]
    public void TheRoomsItemCapsuleIsBoughtAndDrawsAnItemOfTheLadderCapsule()
    {
        ClientFixture.SignUp();
        var user = ModelManager.Instance.UserStatusRecord;
        ClientFixture.PressWhenReady(Lobby + "matchModeButton");
        ChooseMode(0);
        ClientFixture.PressWhenReady(Setting + "m_Button_BottomBar_Button_Start");
        // The room binds its buttons as its countdown starts showing.
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<PresenterLadderMatchWaitRoom>()?.m_Text_Main_Changing_Time.text.Length > 0));

        ClientFixture.PressWhenReady(Room + "m_Button_BottomBar_Button_BuyItem");
        ClientFixture.PressWhenReady(Shop + "Item/4");
        ClientFixture.PressWhenReady(Shop + "purchaseButton");

        var drawable = ModelManager.Instance.InGameGachas.Where(gacha => gacha.shop_type == "ladder" && gacha.ingamegacha_type == "active").Select(gacha => gacha.reward_id);
        Assert.True(ClientFixture.RunUntil(() => drawable.Contains(user.ladder_active_gacha_id.Value)));
        Assert.Equal(1, user.ladder_active_gacha_count.Value);
        // The capsule rolls before the shop takes a touch again.
        ClientFixture.PressWhenReady(Shop + "closeButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<PresenterLadderMatchWaitRoom>().IsControllerable.Value));
        ClientFixture.PressWhenReady(Back);
        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.PVPGameState.Value == PVPGameState.OUT_OF_GAME
            && Object.FindObjectOfType<PresenterLadderMatchSetting>()?.IsControllerable.Value == true));
        Assert.Equal(0, user.ladder_active_gacha_id.Value);
        ClientFixture.Press(Back);
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Lobby + "matchModeButton") != null));
    }

    [Fact]
    public void LadderMatchesPlayedFromTheWaitRoomEndWithTheServersPointsAndTheRecordInTheLadderInformation()
    {
        ClientFixture.SignUp();
        var user = ModelManager.Instance.UserStatusRecord;
        int score = user.ladder_score.Value, wins = user.ladder_win.Value, losses = user.ladder_lose.Value;
        ClientFixture.PressWhenReady(Lobby + "matchModeButton");
        ChooseMode(1);
        ClientFixture.PressWhenReady(Setting + "m_Button_BottomBar_Button_Start");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<PresenterLadderMatchWaitRoom>()?.m_Text_Main_Changing_Time.text.Length > 0));
        ClientFixture.PressWhenReady(Room + "m_Button_BottomBar_Button_Ready");

        // The match's scene plays in its PVP mode, the player and the server's "Rico" where the server seated them.
        Assert.True(Play(() => MGameManager.Instance?.m_gameState == MGameManager.GameState.Play, 20));
        var game = MGameManager.Instance;
        Assert.True(game.isPVP);
        MPlayer me = game.m_owner, rico = game.m_players.Values.Single(player => player != me);
        Assert.Equal(new Point2D(3, 5), me.m_position);
        Assert.Equal(new Point2D(15, 5), rico.m_position);

        // The player walks up to Rico (its moves echoed by the server), puts a bubble and walks back out of its water.
        Engine.Key(KeyCode.RightArrow, true);
        Assert.True(Play(() => me.m_position.X >= 14, 10));
        Engine.Key(KeyCode.RightArrow, false);
        Assert.True(Play(() => me.m_currentState == MUnit.State.Stand, 2));
        Engine.Key(KeyCode.Space, true);
        Play(() => false, 0.1);
        Engine.Key(KeyCode.Space, false);
        Assert.True(Play(() => game.GetBubble(1) != null, 2));
        Engine.Key(KeyCode.LeftArrow, true);
        Assert.True(Play(() => me.m_position.X <= 12, 5));
        Engine.Key(KeyCode.LeftArrow, false);

        // The bubble locks Rico in, Rico dies in it, and the result comes: a win, with the ladder points the server gave.
        Assert.True(Play(() => rico.m_currentState == MUnit.State.Balloon_lock, 5));
        Assert.True(Play(() => Object.FindObjectsOfType<LadderResultPlayerPrefab>().Length == 2, 15));
        var mine = ModelManager.Instance.PVPLastGameResultInfo.Value.results.Single(result => result.isMe.Value);
        Assert.Equal(ixtaro.MatchResult.MatchResultType.MRT_WIN, mine.result.Value);
        Assert.Equal(20, mine.ladder_score_delta.Value);
        Assert.Equal(score + 20, user.ladder_score.Value);
        var rows = Object.FindObjectsOfType<LadderResultPlayerPrefab>();
        Assert.Equal(new[] { ClientFixture.Nickname, "Rico" }, rows.Select(row => row.text_nickName.text).OrderBy(name => name));
        var myRow = rows.Single(row => row.text_nickName.text == ClientFixture.Nickname);
        Assert.Equal("20", myRow.text_ladderPoint.text);
        Assert.Equal("1", myRow.text_kill.text);
        // A win in a row (the loss before, if any, ended the last streak): kept with the user's record, shown in the result.
        Assert.Equal("01", Object.FindObjectOfType<LadderResultPresenter>().text_straightWinScore.text);

        // Back in the room for a second match, with a Shield bought in the room's shop.
        ClientFixture.PressWhenReady(Result + "button_waitingRoom");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<PresenterLadderMatchWaitRoom>()?.m_Text_Main_Changing_Time.text.Length > 0));
        int shields = user.item_shield.Value;
        ClientFixture.PressWhenReady(Room + "m_Button_BottomBar_Button_BuyItem");
        ClientFixture.PressWhenReady(Shop + "Item/2");
        ClientFixture.PressWhenReady(Shop + "purchaseButton");
        Assert.True(ClientFixture.RunUntil(() => user.item_shield.Value == shields + 1));
        ClientFixture.PressWhenReady(Shop + "closeButton");
        ClientFixture.PressWhenReady(Room + "m_Button_BottomBar_Button_Ready");
        Assert.True(Play(() => MGameManager.Instance?.m_gameState == MGameManager.GameState.Play && MGameManager.Instance != game, 20));

        // The Shield in the match's slot, used with its key: one fewer in the slot, the client's record and the server's.
        SlotActive slot = MGameManager.Instance.m_owner.m_slot.m_slotActive[1];
        Assert.Equal(MItem.Item.Shield, slot.m_item);
        Assert.Equal(shields + 1, slot.m_count);
        Assert.True(Play(() => MGameManager.Instance.IsCanControll() && MGameManager.Instance.m_owner.IsCanMoveState(), 10));
        Engine.Key(KeyCode.F2, true);
        Play(() => false, 0.1);
        Engine.Key(KeyCode.F2, false);
        Assert.True(Play(() => slot.m_count == shields, 5));
        Assert.Equal(shields, user.item_shield.Value);
        var state = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.Environment.GetEnvironmentVariable("GALNETIX_SERVER_STATE")));
        Assert.Equal(shields, (int)state.AsArray().Single(saved => (string)saved["Nickname"] == ClientFixture.Nickname)["Counters"]["3002"]);

        // Lost to the player's own bubble once the shield is off: the record changes again.
        Play(() => false, 3);
        Engine.Key(KeyCode.Space, true);
        Play(() => false, 0.1);
        Engine.Key(KeyCode.Space, false);
        Assert.True(Play(() => ModelManager.Instance.PVPLastGameResultInfo.Value.results.Single(result => result.isMe.Value).result.Value == ixtaro.MatchResult.MatchResultType.MRT_LOSE
            && Object.FindObjectsOfType<LadderResultPlayerPrefab>().Length == 2, 20));

        // Out of the room, back at the ladder's lobby: its information shows the win and the loss.
        ClientFixture.PressWhenReady(Result + "button_exit");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<PresenterLadderMatchSetting>()?.IsControllerable.Value == true));
        ClientFixture.Press(Setting + "m_Button_BottomBar_Button_ViewUserLadderInformation");
        System.Func<PresenterPopupUserLadderInformation> information = Object.FindObjectOfType<PresenterPopupUserLadderInformation>;
        Assert.True(ClientFixture.RunUntil(() => information()?.m_Text_VictoryValue.text == (wins + 1).ToString()));
        Assert.Equal((losses + 1).ToString(), information().m_Text_DefeatValue.text);
        ClientFixture.PressWhenReady(Back);
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Lobby + "matchModeButton") != null));
    }

    /// <summary>Runs frames of the time that passes, as the host does, while the server plays the match in its own time; true once the condition holds.</summary>
    static bool Play(System.Func<bool> condition, double seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Engine.Frame();
            System.Threading.Thread.Sleep(15);
        }
        return true;
    }
}

