using System.Linq;
using Galnetix;
using MVP;
using UnityEngine.UI;
using Xunit;

[Collection("client")]
public class FriendTests
{
    const string Friends = ClientFixture.ModalRoot + "FriendsPresenter(Clone)/";
    const string Requests = Friends + "requestPresenter/";
    /// <summary>The player that the server holds from its start.</summary>
    const string Other = "Rico";

    [Fact]
    public void FriendRequestToTheSearchedPlayerAwaitsTheirAcceptance()
    {
        ClientFixture.SignUp();
        // The lobby's friend button is still "under preparation" in the client; the window opens through its opener.
        UniRx.MainThreadDispatcher.StartCoroutine(Singleton<SceneTransitionManager>.Instance.OpenFriendWindowCoroutine());
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Friends + "friendNumberText")?.GetComponent<Text>().text == "0 / 30"));

        var search = ClientFixture.Shown(Requests + "userSearchInput").GetComponent<InputField>();
        search.ActivateInputField();
        search.text = Other;
        search.DeactivateInputField();
        ClientFixture.Press(Requests + "recommendListPresenter/content/FriendEntityPresenter(Clone)/requestButton");
        Assert.True(ClientFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<ConfirmModalWindowPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));
        ClientFixture.Press(ClientFixture.ModalRoot + "ConfirmModalWindowPresenter(Clone)/OkayButtonView");

        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.AwaitingAcceptionFriends.Any(friend => friend.nickname.Value == Other)));
        Assert.DoesNotContain(ModelManager.Instance.FriendCandidates, friend => friend.nickname.Value == Other);
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Requests + "awaitingListPresenter/content/FriendEntityPresenter(Clone)/userNameText")?.GetComponent<Text>().text == Other));

        ClientFixture.Press(Friends + "closeButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Friends + "closeButton") == null));
    }
}
