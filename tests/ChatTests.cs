/*
 * Sends lines through the lobby chat of the shared signed-up client and checks that each comes
 * back into ModelManager's ReactiveChat and is shown as a ChatMessageItem under the scroll
 * content, both for the tab that is open and for the others.
 */
using System.Linq;
using Galnetix;
using MVP;
using UnityEngine.UI;
using Xunit;

[Collection("client")]
public class ChatTests
{
    const string Lobby = "(singleton) Galnetix.UIManager/MainUIRoot/LobbyPresenter(Clone)/";
    const string Chat = ClientFixture.ModalRoot + "ChatLobbyPresenter(Clone)/";

    [Fact]
    public void LineSentInTheLobbyChatComesBackFromTheChannelAndShows()
    {
        ClientFixture.SignUp();
        ClientFixture.Press(Lobby + "chatButton");
        // Presses wait for the window's show to finish; until the window exists, the null check
        // keeps the condition false.
        Assert.True(ClientFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<ChatLobbyPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));

        // The text is set on the field directly, without activating it as SignUp does.
        ClientFixture.Shown(Chat + "input_Chat").GetComponent<InputField>().text = "hello all";
        ClientFixture.Press(Chat + "button_SendChat");

        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.ReactiveChat.Any(line => line.message.Value == "hello all")));
        // Last picks the newest line of that text, should an earlier one match too.
        Assert.Equal(ClientFixture.Nickname, ModelManager.Instance.ReactiveChat.Last(line => line.message.Value == "hello all").userName.Value);
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Chat + "m_scroll/content").GetComponentsInChildren<ChatMessageItem>().Any(item => item.text_Chat.text.Contains("hello all"))));

        // A line sent while the System tab is open is kept for the Chat and All tabs too.
        ClientFixture.Press(Chat + "button_System");
        ClientFixture.Shown(Chat + "input_Chat").GetComponent<InputField>().text = "hello from system";
        ClientFixture.Press(Chat + "button_SendChat");
        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.ReactiveChat.Any(line => line.message.Value == "hello from system")));
        foreach (string tab in new[] { "button_Normal", "button_Synthesis" })
        {
            ClientFixture.Press(Chat + tab);
            // The tab's name is the failure message, so a failing assertion says which tab lacked
            // the line.
            Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Chat + "m_scroll/content").GetComponentsInChildren<ChatMessageItem>().Any(item => item.text_Chat.text.Contains("hello from system"))), tab);
        }

        ClientFixture.Press(Chat + "button_Exit");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Chat + "button_Exit") == null));
    }
}
