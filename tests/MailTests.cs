using System.Linq;
using Galnetix;
using MVP;
using UnityEngine;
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
        MailEntityPresenter welcome = null;
        Assert.True(ClientFixture.RunUntil(() => (welcome = ClientFixture.MailOf(10001, 5)) != null));
        Engine.Click(welcome.receiveButton.gameObject);

        Assert.True(ClientFixture.RunUntil(() => MagicStones() == before + 5));
        Assert.DoesNotContain(ModelManager.Instance.MailsRecord, mail => mail.item_id == 10001);
        ClientFixture.Press(ClientFixture.ModalRoot + "PopupGetItem(Clone)/button_Confirm");
        ClientFixture.Press(Header + "backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Mailbox) == null));
    }
}
