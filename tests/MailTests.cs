using System.Linq;
using Galnetix;
using MVP;
using Xunit;

[Collection("client")]
public class MailTests
{
    const string Header = ClientFixture.ModalRoot + "HeaderPresenter(Clone)/";
    const string Mailbox = "(singleton) Galnetix.UIManager/MainUIRoot/MailboxPresenter(Clone)";

    static int MagicStones() =>
        ModelManager.Instance.InventoryRecords.Values.Where(item => item.item_id == 10001).Sum(item => item.item_count.Value);

    [Fact]
    public void TheWelcomeMailsItemIsReceivedFromTheMailbox()
    {
        ClientFixture.SignUp();
        int before = MagicStones();

        ClientFixture.Press(Header + "mailboxButton");
        ClientFixture.Press(Mailbox + "/gridController/content/MailEntityPresenter(Clone)/receiveButton");

        Assert.True(ClientFixture.RunUntil(() => MagicStones() == before + 5));
        Assert.DoesNotContain(ModelManager.Instance.MailsRecord, mail => mail.item_id == 10001);
        ClientFixture.CloseItemWindow();
        ClientFixture.Press(Header + "backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Mailbox) == null));
    }
}
