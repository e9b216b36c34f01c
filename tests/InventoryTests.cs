using Galnetix;
using ixtaro;
using MVP;
using Xunit;

[Collection("client")]
public class InventoryTests
{
    const string Modal = ClientFixture.ModalRoot;
    const string FirstSlot = Modal + "InvenPresenter(Clone)/scrollRect/Content/InvenScrollRectItem(Clone)/InvenItemEntityPresenter_01/button";
    const string ItemInfo = Modal + "InvenItemInfoPopupPresenter(Clone)/";

    [Fact]
    public void TheFirstItemOfTheBagIsEquippedAndTheNextSold()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        ClientFixture.PressWhenReady(Modal + "FooterPresenter(Clone)/inventoryButton");

        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(FirstSlot) != null && InventoryManager.Instance.InvenList[0].item_idx > 0));
        ReactivePbItem worn = InventoryManager.Instance.InvenList[0];
        ClientFixture.PressWhenReady(FirstSlot);
        ClientFixture.PressWhenReady(ItemInfo + "equipButton");
        var character = models.ActiveCharacter.Value;
        Assert.True(ClientFixture.RunUntil(() => !models.InventoryRecords.ContainsKey(worn.item_idx)));
        Assert.Contains(worn, new[] { character.hat.Value, character.wing.Value, character.bubble.Value, character.sha.Value });

        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(ItemInfo) == null && InventoryManager.Instance.InvenList[0].item_idx > 0));
        ReactivePbItem sold = InventoryManager.Instance.InvenList[0];
        long lucci = models.UserStatusRecord.lucci.Value + ReactivePbItemController.GetSellingPrice(sold) * sold.item_count.Value;
        ClientFixture.PressWhenReady(FirstSlot);
        ClientFixture.PressWhenReady(ItemInfo + "sellButton");
        ClientFixture.PressWhenReady(Modal + "InvenSellPopupPresenter(Clone)/okayButton");
        Assert.True(ClientFixture.RunUntil(() => !models.InventoryRecords.ContainsKey(sold.item_idx)));
        Assert.Equal(lucci, models.UserStatusRecord.lucci.Value);

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "CharacterInvenTabPresenter(Clone)") == null));
    }
}
