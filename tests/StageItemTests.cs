using System.Linq;
using Galnetix;
using MVP;
using UnityEngine;
using Xunit;

/// <summary>
/// The items bought before a story stage and used in it. These tests play as the player who signs in with WeChat
/// (Mila), whose clovers and lucci the other tests leave alone, and sign in again to see the server's counts.
/// </summary>
[Collection("client")]
public class StageItemTests
{
    const string Modal = ClientFixture.ModalRoot;
    const string Main = "(singleton) Galnetix.UIManager/MainUIRoot/";
    const string Shop = Main + "StoryChapterStarterPresenter(Clone)/adventrureShopPresenter/";
    const string Player = "Mila";

    /// <summary>Lucci for the shop bought in the lucci shop (1,000 for 10 cash), if the player holds less.</summary>
    static void HoldLucci(long needed)
    {
        var user = ModelManager.Instance.UserStatusRecord;
        if (user.lucci.Value >= needed) return;
        long lucci = user.lucci.Value;
        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/lucciShopButton");
        ClientFixture.PressWhenReady(Modal + "PoolingShopPresenter(Clone)/GoodsBox1/button");
        ClientFixture.PressWhenReady(Modal + "ConfirmModalWindowPresenter(Clone)/OkayButtonView");
        Assert.True(ClientFixture.RunUntil(() => user.lucci.Value == lucci + 1000));
        ClientFixture.PressWhenReady(Modal + "MessageModalWindowPresenter(Clone)/buttonView");
        ClientFixture.PressWhenReady(Modal + "ShopPresenter(Clone)/backwardButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "ShopPresenter(Clone)") == null));
    }

    /// <summary>The first stage's starter, with its item shop, opened from the lobby.</summary>
    static void OpenFirstStage()
    {
        ClientFixture.PressWhenReady(Main + "LobbyPresenter(Clone)/storyModeButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterMapPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));
        Frames(30); // the map binds its stage buttons once it is shown
        ClientFixture.Press(Main + "FloopyChapterMapPresenter(Clone)/ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint1/StoryChapterMapSpotPresenter(Clone)/button");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterStarterPresenter>()?.IsControllerable.Value == true));
        Frames(120); // the item shop binds its buttons as it opens
    }

    /// <summary>The stage started from its starter and played once its quest is read.</summary>
    static void StartStage()
    {
        ClientFixture.PressWhenReady(Main + "StoryChapterStarterPresenter(Clone)/startButton");
        ClientFixture.Press("GameUI/m_Popup/Main(Clone)/Button_Close");
        Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance?.m_gameState == MGameManager.GameState.Play));
    }

    /// <summary>
    /// The stage given up from the pause popup, its end answered by the server; then out of its result to the chapter
    /// map and back to the lobby.
    /// </summary>
    static void GiveUp()
    {
        ClientFixture.Press("GameUI/Controller/Controller_PauseButton(Clone)");
        ClientFixture.Press("GameUI/m_Popup/Popup_Pause(Clone)/ingame_exitButton");
        StoryResultPresenter result = null;
        Assert.True(ClientFixture.RunUntil(() => (result = Object.FindObjectOfType<StoryResultPresenter>())?.m_button_exit.gameObject.activeSelf == true));
        Engine.Click(result.m_button_exit.gameObject);
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterMapPresenter>()?.IsControllerable.Value == true));
        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<LobbyPresenter>()?.IsControllerable.Value == true));
    }

    static void Frames(int count)
    {
        int frames = 0;
        ClientFixture.RunUntil(() => ++frames > count);
    }

    [Fact]
    public void ANeedleBoughtBeforeTheStageFreesThePlayerFromItsBubbleAndTheServerCountsItUsed()
    {
        ClientFixture.SignUp();
        ClientFixture.SignInAgain("wxStartButton", Player);
        var user = ModelManager.Instance.UserStatusRecord;
        HoldLucci(300);
        OpenFirstStage();
        int needles = user.item_needle.Value;
        // The shop opens on its first item, the Needle.
        ClientFixture.Press(Shop + "purchaseButton");
        Assert.True(ClientFixture.RunUntil(() => user.item_needle.Value == needles + 1));
        StartStage();

        // The player's own bubble bursts on it: it is locked in the water, and the needle's slot frees it.
        var owner = MGameManager.Instance.m_owner;
        var needleSlot = owner.m_slot.m_slotActive[MItem.GetSlotIndex(MItem.Item.Needle)];
        Assert.Equal(needles + 1, needleSlot.m_count);
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Stand)); // once it has come into the map
        Engine.Click(ClientFixture.Shown("GameUI/Controller/Controller_Bomb(Clone)"));
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Balloon_lock));
        Frames(60); // the lock lasts: a second later the player is still locked, and one press of the needle's key frees it
        Assert.Equal(MUnit.State.Balloon_lock, owner.m_currentState);
        Engine.Key(KeyCode.F1, true);
        Frames(1);
        Engine.Key(KeyCode.F1, false);
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState != MUnit.State.Balloon_lock));
        Assert.Equal(MUnit.State.Balloon_escape, owner.m_currentState);
        Assert.Equal(needles, needleSlot.m_count);

        // Paused and resumed (the pause popup opened twice gives the stage up once).
        ClientFixture.Press("GameUI/Controller/Controller_PauseButton(Clone)");
        Assert.Equal(0f, Time.timeScale);
        ClientFixture.Press("GameUI/m_Popup/Popup_Pause(Clone)/ingame_continueButton");
        Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.Play));
        Assert.Equal(1f, Time.timeScale);
        GiveUp();
        Assert.Equal(needles, user.item_needle.Value);

        // The server took the needle as the client reported its use.
        ClientFixture.SignInAgain("wxStartButton", Player);
        Assert.Equal(needles, ModelManager.Instance.UserStatusRecord.item_needle.Value);
        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
    }

    [Fact]
    public void TheItemCapsuleDrawnBeforeTheStageGoesIntoTheStageAndIsUsedUp()
    {
        ClientFixture.SignUp();
        ClientFixture.SignInAgain("wxStartButton", Player);
        var models = ModelManager.Instance;
        HoldLucci(500);
        OpenFirstStage();
        long lucci = models.UserStatusRecord.lucci.Value;
        ClientFixture.Press(Shop + "Item/4");
        ClientFixture.Press(Shop + "purchaseButton");

        // The story shop's active capsule holds one item (ingamegacha), the Healing Potion, for 500 lucci.
        Assert.True(ClientFixture.RunUntil(() => models.ActiveGachaItemID.Value == 3003));
        Assert.Equal(lucci - 500, models.UserStatusRecord.lucci.Value);
        Assert.Equal("1", ClientFixture.Shown(Shop + "Item/4/Number").GetComponent<UnityEngine.UI.Text>().text);
        Frames(200); // the capsule rolls before the shop takes a touch again
        int potions = models.UserStatusRecord.item_healingpotion.Value;
        StartStage();

        // The stage holds the drawn potion beside the potions bought.
        var owner = MGameManager.Instance.m_owner;
        var potionSlot = owner.m_slot.m_slotActive[MItem.GetSlotIndex(MItem.Item.HealthPotion)];
        Assert.Equal(potions + 1, potionSlot.m_count);

        // Walked into a monster, the player loses hit points to its touch; the potion's key (F3) then heals it.
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Stand));
        int full = owner.m_hp;
        for (int turn = 0; owner.m_hp == full && turn < 300; turn++)
        {
            var monster = MUnitManager.Instance.m_monsterList.FirstOrDefault(unit => unit.m_alive);
            int into = monster == null ? -1 : System.Array.FindIndex(StoryTests.Arrows, arrow => owner.m_position.X + arrow.dx == monster.m_position.X && owner.m_position.Y + arrow.dy == monster.m_position.Y);
            if (into < 0 && monster != null)
                into = StoryTests.Route(owner.m_position, cell => System.Math.Abs(cell.X - monster.m_position.X) + System.Math.Abs(cell.Y - monster.m_position.Y) == 1, cell => false).arrow;
            if (into >= 0) StoryTests.Walk(into); else Frames(1);
        }
        int hurt = owner.m_hp;
        Assert.True(hurt < full);
        Assert.True(ClientFixture.RunUntil(() => owner.IsUseHealthPotion()));
        Engine.Key(KeyCode.F3, true);
        Frames(1);
        Engine.Key(KeyCode.F3, false);
        Assert.True(ClientFixture.RunUntil(() => owner.m_hp > hurt));
        Assert.Equal(potions, potionSlot.m_count);
        GiveUp();
        Assert.Equal(0, models.ActiveGachaItemID.Value);

        // The draw went with the stage: the server holds it no more.
        ClientFixture.SignInAgain("wxStartButton", Player);
        Assert.Equal(0, models.ActiveGachaItemID.Value);
        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
    }

    [Fact]
    public void ARevivalTicketBoughtBeforeTheStageRevivesThePlayerOnceAndTheServerCountsItUsed()
    {
        ClientFixture.SignUp();
        ClientFixture.SignInAgain("wxStartButton", Player);
        var user = ModelManager.Instance.UserStatusRecord;
        HoldLucci(600);
        OpenFirstStage();
        int tickets = user.revival_buff.Value;
        ClientFixture.Press(Shop + "Item/6");
        ClientFixture.Press(Shop + "purchaseButton");
        Assert.True(ClientFixture.RunUntil(() => user.revival_buff.Value == tickets + 1));
        StartStage();

        // The ticket held goes into the stage as a buff; the player, locked in its own bubble's water, dies and revives.
        var owner = MGameManager.Instance.m_owner;
        Assert.True(owner.m_slot.IsHaveBuffItem(MItem.Item.ReviverTicket));
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Stand));
        Engine.Click(ClientFixture.Shown("GameUI/Controller/Controller_Bomb(Clone)"));
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Dead));
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Revival));
        Assert.False(owner.m_slot.IsHaveBuffItem(MItem.Item.ReviverTicket));
        GiveUp();
        Assert.Equal(tickets, user.revival_buff.Value);

        ClientFixture.SignInAgain("wxStartButton", Player);
        Assert.Equal(tickets, ModelManager.Instance.UserStatusRecord.revival_buff.Value);
        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
    }

    [Fact]
    public void AFailedStageIsRevivedForTenCashFromTheFailDialog()
    {
        ClientFixture.SignUp();
        ClientFixture.SignInAgain("wxStartButton", Player);
        var user = ModelManager.Instance.UserStatusRecord;
        OpenFirstStage();
        StartStage();

        // The player, locked in its own bubble's water with no needle or ticket, dies: the stage fails into the fail dialog.
        var owner = MGameManager.Instance.m_owner;
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Stand));
        Engine.Click(ClientFixture.Shown("GameUI/Controller/Controller_Bomb(Clone)"));
        Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.FailPopup));
        long cash = user.cash.Value;
        ClientFixture.Press("GameUI/m_popupUI/FailDialog/m_reviverButton");

        // Revived for the server's 10 cash, and played on.
        Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.Play));
        Assert.Equal(cash - 10, user.cash.Value);
        Assert.True(ClientFixture.RunUntil(() => owner.m_currentState == MUnit.State.Stand));
        GiveUp();
        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
    }
}
