/*
 * Sends raw key and drag input through Engine to a signed-up client and checks how the screens
 * answer. The escape key opens a quit confirmation, and cancelling it must close the window
 * without Engine recording a quit. The bag is dragged far down, a slot is pressed, and the slot
 * popup is cancelled before leaving the inventory.
 */
using Galnetix;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class InputTests
{
    const string Modal = ClientFixture.ModalRoot;

    [Fact]
    public void TheBackKeyAsksWhetherToQuitAndCancelStays()
    {
        ClientFixture.SignUp();
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<LobbyScene>() != null));

        // Escape is held for one 1/60 s frame, then released, so the client sees a full press.
        Engine.Key(KeyCode.Escape, true);
        Engine.Frame(1f / 60f);
        Engine.Key(KeyCode.Escape, false);
        ClientFixture.PressWhenReady(Modal + "ConfirmModalWindowPresenter(Clone)/CancelButtonView");

        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "ConfirmModalWindowPresenter(Clone)") == null));
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void ALockedSlotScrolledToInTheBagOffersMoreSlots()
    {
        ClientFixture.SignUp();
        string bag = Modal + "InvenPresenter(Clone)/scrollRect";
        ClientFixture.PressWhenReady(Modal + "FooterPresenter(Clone)/inventoryButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(bag + "/Content/InvenScrollRectItem(Clone)") != null));

        // Drag returns whether the drag reached the scroll rect; a large upward drag scrolls the
        // bag far down.
        Assert.True(Engine.Drag(ClientFixture.Shown(bag), new Vector2(0, 5000)));
        ClientFixture.PressWhenReady(bag + "/Content/InvenScrollRectItem(Clone)/InvenItemEntityPresenter_05/button");

        ClientFixture.PressWhenReady(Modal + "InventorySlotPopUp(Clone)/CancelButtonView");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "InventorySlotPopUp(Clone)") == null));
        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "CharacterInvenTabPresenter(Clone)") == null));
    }
}
