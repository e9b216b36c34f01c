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
}
