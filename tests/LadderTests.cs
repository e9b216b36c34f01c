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
    const string Back = ClientFixture.ModalRoot + "HeaderPresenter(Clone)/backButton";

    [Fact]
    public void TheLadderMatchJoinedFromTheLobbySeatsThePlayerInTheServersRoom()
    {
        ClientFixture.SignUp();
        ClientFixture.PressWhenReady(Lobby + "matchModeButton");
        // The one mode that the server offers is the map list's entry after the quick match.
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectsOfType<PresenterLadderMatchSetting_Item_Map>().Any(item => item.m_Index_Data == 1)));
        Engine.Click(Object.FindObjectsOfType<PresenterLadderMatchSetting_Item_Map>().First(item => item.m_Index_Data == 1).gameObject);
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
}
