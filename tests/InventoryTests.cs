/*
 * Plays bag and shop flows in a signed-up client and checks the results in ModelManager and
 * InventoryManager. Each test opens a screen from the footer or header and uses PressWhenReady for
 * each button. Before comparing balances or counts, it waits for the server's reply to land in the
 * models. The first test equips the bag's first item and then sells the item that takes its place.
 * The second buys through the lucci shop and then the equipment shop. The third buys slots with
 * cash.
 */
using Galnetix;
using ixtaro;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class InventoryTests
{
    const string Modal = ClientFixture.ModalRoot;
    const string FirstSlot = Modal + "InvenPresenter(Clone)/scrollRect/Content/InvenScrollRectItem(Clone)/InvenItemEntityPresenter_01/button";
    const string ItemInfo = Modal + "InvenItemInfoPopupPresenter(Clone)/";
    const string Cards = Modal + "EquipItemDirectPopUpPresenter(Clone)/";

    [Fact]
    public void TheFirstItemOfTheBagIsEquippedAndTheNextSold()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        ClientFixture.PressWhenReady(Modal + "FooterPresenter(Clone)/inventoryButton");

        // item_idx > 0 keeps worn from being taken from an entry that is not yet filled.
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(FirstSlot) != null && InventoryManager.Instance.InvenList[0].item_idx > 0));
        ReactivePbItem worn = InventoryManager.Instance.InvenList[0];
        ClientFixture.PressWhenReady(FirstSlot);
        ClientFixture.PressWhenReady(ItemInfo + "equipButton");
        var character = models.ActiveCharacter.Value;
        // Equipping removes the item's key from InventoryRecords; the item must then be among the
        // active character's hat, wing, bubble and sha.
        Assert.True(ClientFixture.RunUntil(() => !models.InventoryRecords.ContainsKey(worn.item_idx)));
        Assert.Contains(worn, new[] { character.hat.Value, character.wing.Value, character.bubble.Value, character.sha.Value });

        // The next item moves into the first entry once the info popup has closed.
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(ItemInfo) == null && InventoryManager.Instance.InvenList[0].item_idx > 0));
        ReactivePbItem sold = InventoryManager.Instance.InvenList[0];
        // Expected balance, computed before selling: e.g. lucci 1000, selling price 50 and count 3
        // give 1150.
        long lucci = models.UserStatusRecord.lucci.Value + ReactivePbItemController.GetSellingPrice(sold) * sold.item_count.Value;
        ClientFixture.PressWhenReady(FirstSlot);
        ClientFixture.PressWhenReady(ItemInfo + "sellButton");
        ClientFixture.PressWhenReady(Modal + "InvenSellPopupPresenter(Clone)/okayButton");
        // The balance is compared only after the record is gone, so the sale's reply has arrived.
        Assert.True(ClientFixture.RunUntil(() => !models.InventoryRecords.ContainsKey(sold.item_idx)));
        Assert.Equal(lucci, models.UserStatusRecord.lucci.Value);

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "CharacterInvenTabPresenter(Clone)") == null));
    }

    [Fact]
    public void TenTreasureBoxesAreDrawnIntoTheBagAndTheirCardsClosed()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        var user = models.UserStatusRecord;
        // Buying GoodsBox5 is expected to raise lucci by 30000; lucci holds that target, e.g. 500
        // becomes 30500.
        long lucci = user.lucci.Value + 30000;
        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/lucciShopButton");
        ClientFixture.PressWhenReady(Modal + "PoolingShopPresenter(Clone)/GoodsBox5/button");
        ClientFixture.PressWhenReady(Modal + "ConfirmModalWindowPresenter(Clone)/OkayButtonView");
        Assert.True(ClientFixture.RunUntil(() => user.lucci.Value == lucci));
        ClientFixture.PressWhenReady(Modal + "MessageModalWindowPresenter(Clone)/buttonView");
        ClientFixture.PressWhenReady(Modal + "ShopPresenter(Clone)/backwardButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "ShopPresenter(Clone)") == null));

        // Record count before the draw; the ten boxes must add exactly ten.
        int items = models.InventoryRecords.Count;
        ClientFixture.PressWhenReady(Modal + "FooterPresenter(Clone)/shopButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<ShopMainPresenter>()?.IsControllerable.Value == true));
        for (int frame = 0; frame < 30; frame++) Engine.Frame(1f / 60f); // the shop takes a switch once it has seen its view open
        ClientFixture.Press(Modal + "ShopMainPresenter(Clone)/equipmentShopButton");
        ClientFixture.PressWhenReady(Modal + "PoolingShopPresenter(Clone)/GoodsBox4/button");
        ClientFixture.PressWhenReady(Modal + "ConfirmModalWindowPresenter(Clone)/OkayButtonView");
        // The two card buttons are pressed in turn, and the card popup must then be gone.
        ClientFixture.Press(Cards + "Button/Button_OneShot");
        ClientFixture.Press(Cards + "Button/Button_Done");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Cards) == null));
        // The ten boxes take 27000 of that target: 30500 becomes 3500 in the example.
        Assert.Equal(lucci - 27000, user.lucci.Value);
        Assert.Equal(items + 10, models.InventoryRecords.Count);

        // Two back presses are needed: first to the shop's main screen, which again needs frames
        // before it responds, then out of the shop.
        ClientFixture.PressWhenReady(Modal + "ShopPresenter(Clone)/backwardButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<ShopMainPresenter>()?.IsControllerable.Value == true));
        for (int frame = 0; frame < 30; frame++) Engine.Frame(1f / 60f);
        ClientFixture.PressWhenReady(Modal + "ShopPresenter(Clone)/backwardButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "ShopPresenter(Clone)") == null));
    }

    [Fact]
    public void ALockedSlotOfTheBagBuysARowForCash()
    {
        ClientFixture.SignUp();
        var user = ModelManager.Instance.UserStatusRecord;
        // Pressing OK on the slot popup must add 5 to capacity and take 10 cash, e.g. 40 and 100
        // become 45 and 90.
        int capacity = user.inventory_capacity.Value;
        long cash = user.cash.Value;
        ClientFixture.PressWhenReady(Modal + "FooterPresenter(Clone)/inventoryButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(FirstSlot) != null));

        // The drag scrolls the bag far down before the press on FirstSlot.
        Assert.True(Engine.Drag(ClientFixture.Shown(Modal + "InvenPresenter(Clone)/scrollRect"), new Vector2(0, 5000)));
        ClientFixture.PressWhenReady(FirstSlot);
        ClientFixture.PressWhenReady(Modal + "InventorySlotPopUp(Clone)/OkayButtonView");
        Assert.True(ClientFixture.RunUntil(() => user.inventory_capacity.Value == capacity + 5));
        Assert.Equal(cash - 10, user.cash.Value);
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "InventorySlotPopUp(Clone)") == null));

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "CharacterInvenTabPresenter(Clone)") == null));
    }
}
