/*
 * Checks lobby features of a signed-up client: the attendance window and its mailed reward, the
 * connection-time reward and its waiting period, and the music option. Opened<T> is the shared
 * gate: it finds the screen by type, waits for SHOW_DONE, then plays frames before any control is
 * touched. Each reward check waits for the ModelManager record that the server's reply updates,
 * not just for the screen.
 */
using Galnetix;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class LobbyTests
{
    const string Modal = ClientFixture.ModalRoot;
    const string Lobby = "(singleton) Galnetix.UIManager/MainUIRoot/LobbyPresenter(Clone)/";
    const string Mailbox = "(singleton) Galnetix.UIManager/MainUIRoot/MailboxPresenter(Clone)";
    const string Options = Modal + "OptionPopUpPresenter(Clone)/";

    /// <summary>The screen of that kind once its opening has played and it takes the player's touches.</summary>
    static T Opened<T>() where T : AnimatorPresenterBase
    {
        T screen = null;
        // screen is assigned inside the lambda, so the instance that passed the check is the one
        // returned.
        Assert.True(ClientFixture.RunUntil(() => (screen = Object.FindObjectOfType<T>()) != null && screen.State.Value == AnimatorPresenterState.SHOW_DONE));
        for (int frame = 0; frame < 10; frame++) Engine.Frame(1f / 60f); // the screen binds its controls after its opening
        return screen;
    }

    [Fact]
    public void TheFirstDaysAttendanceIsMarkedAndItsRewardMailed()
    {
        ClientFixture.SignUp();
        var user = ModelManager.Instance.UserStatusRecord;

        ClientFixture.PressWhenReady(Lobby + "attendanceRewardButton");
        var attendance = Opened<AttendanceRewardPresenter>();
        // daysLabel[6] is the seventh day; a new player has only the first check image on.
        Assert.Equal("Day 7", attendance.daysLabel[6].text);
        Assert.True(attendance.cheakImage[0].gameObject.activeSelf);
        Assert.False(attendance.cheakImage[1].gameObject.activeSelf);
        ClientFixture.PressWhenReady(Modal + "AttendanceRewardPresenter(Clone)/closeButton");

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/mailboxButton");
        // mail is captured in the wait so its own receive button can be clicked.
        MailEntityPresenter mail = null;
        Assert.True(ClientFixture.RunUntil(() => (mail = ClientFixture.MailOf(1001, 500)) != null)); // day 1 of ca_attendance_reward
        long lucci = user.lucci.Value;
        Engine.Click(mail.receiveButton.gameObject);
        // Receiving must add 500 lucci, e.g. 2000 becomes 2500.
        Assert.True(ClientFixture.RunUntil(() => user.lucci.Value == lucci + 500));
        ClientFixture.PressWhenReady(Modal + "PopupGetItem(Clone)/button_Confirm");
        ClientFixture.Press(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Mailbox) == null));
    }

    [Fact]
    public void TheConnectionTimeRewardIsMailedOnceItsTimeHasComeAndTheNextIsToBeWaitedFor()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        string message = Modal + "ItemListMessageModalWindowPresenter(Clone)/";
        // A new player starts at reward 1, and the wait holds until server time reaches the
        // recorded next-reward time.
        Assert.Equal(1, models.NextPlaytimeRewardID.Value);
        Assert.True(ClientFixture.RunUntil(() => ServerTime.UtcNow >= models.NextPlaytimeRewardTimeRecord.Value));
        int mails = models.MailCountRecord.Value;

        ClientFixture.PressWhenReady(Lobby + "connectionTimeRewardButton");
        // A press when due moves the ID to 2, mails one more, and sets the next time in the
        // future.
        Assert.True(ClientFixture.RunUntil(() => models.NextPlaytimeRewardID.Value == 2));
        Assert.True(ClientFixture.RunUntil(() => models.MailCountRecord.Value == mails + 1));
        Assert.True(models.NextPlaytimeRewardTimeRecord.Value > ServerTime.UtcNow);
        Opened<ItemListMessageModalWindowPresenter>();
        ClientFixture.Press(message + "buttonView");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(message + "buttonView") == null));

        // A second press before that time only shows a waiting message; the ID and mail count stay
        // unchanged.
        ClientFixture.PressWhenReady(Lobby + "connectionTimeRewardButton");
        Assert.StartsWith("Next play-time reward in ", Opened<ItemListMessageModalWindowPresenter>().MessageText);
        Assert.Equal(2, models.NextPlaytimeRewardID.Value);
        Assert.Equal(mails + 1, models.MailCountRecord.Value);
        ClientFixture.Press(message + "buttonView");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(message + "buttonView") == null));
    }

    [Fact]
    public void MusicTurnedOffInTheOptionsIsKeptInPlayerPrefs()
    {
        ClientFixture.SignUp();

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/optionsButton");
        Opened<OptionPopUpPresenter>();
        ClientFixture.Press(Options + "bgmToggleGroup/bgmOffToggle");
        // The default 0.5 applies only when the key is absent, so the check cannot pass until 0
        // has been written.
        Assert.True(ClientFixture.RunUntil(() => PlayerPrefs.GetFloat("Volume_BGM", 0.5f) == 0f));
        ClientFixture.PressWhenReady(Options + "confirmButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Options + "confirmButton") == null));

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/optionsButton");
        // On reopening, the off toggle must still be on.
        Assert.True(Opened<OptionPopUpPresenter>().bgmOffToggle.isOn);
        ClientFixture.PressWhenReady(Options + "confirmButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Options + "confirmButton") == null));
    }
}
