/*
 * Drives the mailbox screen of the running client and checks that receiving mails moves their
 * contents into the player's model records. Each test signs up, opens the mailbox from the header,
 * uses ClientFixture.RunUntil to wait for the mail rows and for the server's answers, and then
 * presses receive. It closes every window it opened and waits for the mailbox to go, so the next
 * test in the shared "client" collection starts from the lobby.
 */
using System.Linq;
using Galnetix;
using MVP;
using TMPro;
using UnityEngine;
using Xunit;

[Collection("client")]
public class MailTests
{
    const string Header = ClientFixture.ModalRoot + "HeaderPresenter(Clone)/";
    const string Mailbox = "(singleton) Galnetix.UIManager/MainUIRoot/MailboxPresenter(Clone)";

    /// <summary>
    /// Sums item_count over every inventory record with item_id 10001, so stacks split across
    /// several records count together, and the result is 0 when there is none.
    /// </summary>
    static int MagicStones() =>
        ModelManager.Instance.InventoryRecords.Values.Where(item => item.item_id == 10001).Sum(item => item.item_count.Value);

    [Fact]
    public void TheWelcomeMailsItemIsReceivedFromTheMailbox()
    {
        ClientFixture.SignUp();
        int before = MagicStones();

        ClientFixture.Press(Header + "mailboxButton");
        MailEntityPresenter welcome = null;
        // Assigning inside the predicate keeps the row that ClientFixture.MailOf returns on the
        // passing frame, so the click on the next line uses that row.
        Assert.True(ClientFixture.RunUntil(() => (welcome = ClientFixture.MailOf(10001, 5)) != null));
        Engine.Click(welcome.receiveButton.gameObject);

        // The count changes only when the server answers, so the test waits for it; for example, 3
        // stones before means it waits for 8.
        Assert.True(ClientFixture.RunUntil(() => MagicStones() == before + 5));
        Assert.DoesNotContain(ModelManager.Instance.MailsRecord, mail => mail.item_id == 10001);
        ClientFixture.CloseItemWindow();
        ClientFixture.Press(Header + "backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Mailbox) == null));
    }

    [Fact]
    public void ReceiveAllTakesAnItemsMailAndALuccisMailIntoTheBagAndTheHeader()
    {
        ClientFixture.SignUp();
        // A new player, whose box holds the welcome mail (an item) and the day's attendance mail (lucci).
        ClientFixture.SignInAgain("wxStartButton", "Mila");
        var models = ModelManager.Instance;
        int stones = MagicStones();
        long lucci = models.UserStatusRecord.lucci.Value;

        ClientFixture.PressWhenReady(Header + "mailboxButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.MailOf(10001, 5) != null && ClientFixture.MailOf(1001, 500) != null));
        // Read once both rows show: every mail in the record with item_id 1001 counts, and the
        // cast makes the sum a long, like lucci.
        long mailedLucci = models.MailsRecord.Where(mail => mail.item_id == 1001).Sum(mail => (long)mail.item_count);
        ClientFixture.PressWhenReady(Mailbox + "/receiveAllButton");

        // Count 0 asserts that receive-all emptied the whole box, not only the two mails checked.
        Assert.True(ClientFixture.RunUntil(() => models.MailsRecord.Count == 0));
        Assert.Equal(stones + 5, MagicStones());
        // Compared as text: 1200 held plus 500 mailed waits for "1700". The ?. keeps the predicate
        // false instead of throwing while the header text is not shown.
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Header + "lucciAmountText")?.GetComponent<TextMeshProUGUI>().text == (lucci + mailedLucci).ToString()));
        ClientFixture.PressWhenReady(ClientFixture.ModalRoot + "MessageModalWindowPresenter(Clone)/buttonView");
        ClientFixture.Press(Header + "backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Mailbox) == null));
        // Signs in as the default guest again, so later tests act as that player.
        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
    }
}
