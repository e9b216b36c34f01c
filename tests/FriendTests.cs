/*
 * Drives the running client through the friends window, one fresh sign-up per test, in the
 * "client" collection so these tests do not run in parallel with the rest of that collection.
 * OpenFriends and CloseFriends bracket each use of the window, and Ask searches a nickname and
 * sends the request through Confirm. Each step is checked twice: once in what the window shows,
 * and once in the ModelManager lists that the server's replies fill. The second test switches
 * accounts with SignInAgain. One player asks, the guest accepts, the first sends a coin, and the
 * guest then sees it in the header.
 */
using System.Linq;
using Galnetix;
using MVP;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("client")]
public class FriendTests
{
    /// <summary>
    /// Scene paths that ClientFixture.Shown and Press look up; each ends in a slash so a child's
    /// name can be appended.
    /// </summary>
    const string Friends = ClientFixture.ModalRoot + "FriendsPresenter(Clone)/";
    const string Requests = Friends + "requestPresenter/";
    /// <summary>
    /// Row is joined to a list presenter's path, not to Friends, to reach that list's friend entry.
    /// </summary>
    const string Row = "content/FriendEntityPresenter(Clone)/";
    /// <summary>The player that the server holds from its start.</summary>
    const string Other = "Rico";
    /// <summary>A player who signs in with QQ (the sign-in stand-in's account "tester").</summary>
    const string Friend = "Eve";

    /// <summary>The friends window, opened by its opener: the lobby's friend button is still "under preparation" in the client.</summary>
    static void OpenFriends()
    {
        // Done is judged by the friend count text ending in " / 30", which also means the count
        // has been filled in.
        UniRx.MainThreadDispatcher.StartCoroutine(Singleton<SceneTransitionManager>.Instance.OpenFriendWindowCoroutine());
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Friends + "friendNumberText")?.GetComponent<Text>().text.EndsWith(" / 30") == true));
    }

    static void CloseFriends()
    {
        ClientFixture.Press(Friends + "closeButton");
        // Waiting for the close button to vanish keeps the next step from finding the closing
        // window.
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Friends + "closeButton") == null));
    }

    /// <summary>The player named found by the search on the request tab, and asked to be friends.</summary>
    static void Ask(string nickname)
    {
        // Switches to the request tab, where the search input lives under requestPresenter.
        ClientFixture.Press(Friends + "tabToggleGroup/searchGameFriendToggle");
        var search = ClientFixture.Shown(Requests + "userSearchInput").GetComponent<InputField>();
        // The text is set between activating and deactivating the field, as a player would type
        // and leave it; the wait below needs the search result that follows.
        search.ActivateInputField();
        search.text = nickname;
        search.DeactivateInputField();
        // The first recommended row must carry exactly this nickname, so the request button
        // pressed next belongs to that player.
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Requests + "recommendListPresenter/" + Row + "userNameText")?.GetComponent<Text>().text == nickname));
        ClientFixture.Press(Requests + "recommendListPresenter/" + Row + "requestButton");
        Confirm();
        // The request counts as sent only once the player appears in AwaitingAcceptionFriends, not
        // merely when the window closes.
        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.AwaitingAcceptionFriends.Any(friend => friend.nickname.Value == nickname)));
    }

    static void Confirm()
    {
        // OK is pressed only after the confirm window reaches SHOW_DONE; the ?. turns a missing
        // window into a false check that keeps waiting.
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<ConfirmModalWindowPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));
        ClientFixture.Press(ClientFixture.ModalRoot + "ConfirmModalWindowPresenter(Clone)/OkayButtonView");
    }

    [Fact]
    public void AFriendRequestAwaitsAcceptanceUntilCancelled()
    {
        ClientFixture.SignUp();
        OpenFriends();

        Ask(Other);
        // A player already asked is not also offered as a candidate.
        Assert.DoesNotContain(ModelManager.Instance.FriendCandidates, friend => friend.nickname.Value == Other);
        string awaiting = Requests + "awaitingListPresenter/" + Row;
        // The request tab shows one of its lists at a time, each counted on its toggle.
        Assert.Null(ClientFixture.Shown(awaiting));
        // Only after this toggle does the awaiting row show, with its counter at "1 / 30" for the
        // one request, while the acceptable list stays hidden.
        ClientFixture.Press(Requests + "awaitingToggle");
        Assert.Equal("1 / 30", ClientFixture.Shown(Requests + "awaitingToggle/awaitingNumberText").GetComponent<Text>().text);
        Assert.Null(ClientFixture.Shown(Requests + "acceptableListPresenter"));
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(awaiting + "userNameText")?.GetComponent<Text>().text == Other));

        ClientFixture.Press(awaiting + "cancelButton");
        Confirm();
        // Cancelling must clear the row from the window and the player from the model list.
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(awaiting + "userNameText") == null));
        Assert.DoesNotContain(ModelManager.Instance.AwaitingAcceptionFriends, friend => friend.nickname.Value == Other);
        CloseFriends();
    }

    [Fact]
    public void AFriendshipCoinSentReachesTheFriendsHeader()
    {
        ClientFixture.SignUp();
        // The guest's starting coins; after one coin is sent, the header must read one more, e.g.
        // 12 becomes "13".
        long coins = ModelManager.Instance.UserStatusRecord.friend_coin.Value;

        // Signed in as Friend, who asks the guest (ClientFixture.Nickname).
        ClientFixture.SignInAgain("qqStartButton", Friend);
        OpenFriends();
        Ask(ClientFixture.Nickname);
        CloseFriends();

        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
        OpenFriends();
        ClientFixture.Press(Friends + "tabToggleGroup/searchGameFriendToggle");
        // Back as the guest, the request from Friend is the first row of the acceptable list.
        ClientFixture.Press(Requests + "acceptableListPresenter/" + Row + "acceptButton");
        Confirm();
        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.GameFriends.Any(friend => friend.nickname.Value == Friend)));
        CloseFriends();

        // The friends list is the tab that shows first: its row is drawn on the window's first open after the login.
        ClientFixture.SignInAgain("qqStartButton", Friend);
        OpenFriends();
        Button heart = null;
        // heart is captured inside the lambda, so the same Button is clicked and then watched; it
        // becomes interactable once the row is ready.
        Assert.True(ClientFixture.RunUntil(() => (heart = ClientFixture.Shown(Friends + "gameFriendListPresenter/" + Row + "heartButton")?.GetComponent<Button>())?.interactable == true));
        Assert.Equal(ClientFixture.Nickname, ClientFixture.Shown(Friends + "gameFriendListPresenter/" + Row + "userNameText").GetComponent<Text>().text);
        Engine.Click(heart.gameObject);
        Confirm();
        // The heart turning non-interactable marks the coin as sent to this friend.
        Assert.True(ClientFixture.RunUntil(() => !heart.interactable));
        CloseFriends();

        ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
        string header = ClientFixture.ModalRoot + "HeaderPresenter(Clone)/friendshipCoinAmountText";
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(header)?.GetComponent<TextMeshProUGUI>().text == (coins + 1).ToString()));
    }
}
