/*
 * Buys the first goods box in the lucci shop and checks that the server gives 1000 lucci for 10
 * cash. It then closes the message and the shop and waits until the shop is gone for the next
 * test.
 */
using MVP;
using Xunit;

[Collection("client")]
public class ShopTests
{
    const string Modal = ClientFixture.ModalRoot;

    [Fact]
    public void BuyingInTheLucciShopTakesTheCashAndAddsTheLucci()
    {
        ClientFixture.SignUp();
        var user = ModelManager.Instance.UserStatusRecord;
        long lucci = user.lucci.Value, cash = user.cash.Value;

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/lucciShopButton");
        ClientFixture.PressWhenReady(Modal + "PoolingShopPresenter(Clone)/GoodsBox1/button");
        ClientFixture.PressWhenReady(Modal + "ConfirmModalWindowPresenter(Clone)/OkayButtonView");

        // The test waits on the lucci, which change on the server's answer; the cash is then
        // checked directly.
        Assert.True(ClientFixture.RunUntil(() => user.lucci.Value == lucci + 1000));
        Assert.Equal(cash - 10, user.cash.Value);
        ClientFixture.PressWhenReady(Modal + "MessageModalWindowPresenter(Clone)/buttonView");
        ClientFixture.PressWhenReady(Modal + "ShopPresenter(Clone)/backwardButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "ShopPresenter(Clone)") == null));
    }
}
