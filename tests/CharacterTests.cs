/*
 * Plays the character screen of the shared signed-up client by hierarchy path: one test levels the
 * current character up with its puzzles and then switches to the other slot, the other receives
 * puzzle pieces by mail until a character is obtained. Each step waits with RunUntil for the model
 * to change before going on.
 */
using Galnetix;
using ixtaro;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class CharacterTests
{
    const string Modal = ClientFixture.ModalRoot;
    const string Screen = Modal + "CharacterPresenter(Clone)/";
    const string Mailbox = "(singleton) Galnetix.UIManager/MainUIRoot/MailboxPresenter(Clone)";

    [Fact]
    public void TheCurrentCharacterIsLevelledUpWithItsPuzzlesThenChanged()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        var current = models.ActiveCharacter.Value;
        int level = current.char_enhanced_level.Value;
        ClientFixture.PressWhenReady(Modal + "FooterPresenter(Clone)/characterButton");

        ClientFixture.PressWhenReady(Screen + "puzzleReinforceBtn");
        Assert.True(ClientFixture.RunUntil(() => current.char_enhanced_level.Value == level + 1));
        // The level-up is expected to use up all of the character's puzzles.
        Assert.Equal(0, models.UserStatusRecord.GetPuzzleCount(current.char_id.Value));
        ClientFixture.PressWhenReady(Modal + "CharacterReinforceResultPresenter(Clone)/confirmButton");

        // Picks the slot not in use: slot 0 gives 1, so CharacterEntity_02 is pressed; any other
        // slot gives 0 and CharacterEntity_01.
        int other = current.char_slot.Value == 0 ? 1 : 0;
        ClientFixture.PressWhenReady(Screen + "CharacterEntity_0" + (other + 1) + "/button");
        ClientFixture.PressWhenReady(Screen + "characterSelectBtn");
        Assert.True(ClientFixture.RunUntil(() => models.ActiveCharacterSlot.Value == other));
        // Slot n is expected to hold the character of id n + 1.
        Assert.Equal(other + 1, models.ActiveCharacter.Value.char_id.Value);

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "CharacterInvenTabPresenter(Clone)") == null));
    }

    [Fact]
    public void MaridIsObtainedWithThePuzzlePiecesOfTheMail()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        ClientFixture.Press(Modal + "HeaderPresenter(Clone)/mailboxButton");
        MailEntityPresenter pieces = null;
        // The entry is kept from inside the condition because it is found by its mail's contents,
        // not by a path, and is then tapped directly.
        Assert.True(ClientFixture.RunUntil(() => (pieces = ClientFixture.MailOf(4003, 30)) != null));
        Engine.Click(pieces.receiveButton.gameObject);
        Assert.True(ClientFixture.RunUntil(() => models.UserStatusRecord.GetPuzzleCount(3) == 30));

        // The character comes once the window of the items received is closed.
        ClientFixture.CloseItemWindow();
        Assert.True(ClientFixture.RunUntil(() => models.CharacterStatusRecords.IsCharacterAvailable(3)));
        // Obtaining the character spends the 30 pieces.
        Assert.Equal(0, models.UserStatusRecord.GetPuzzleCount(3));
        ClientFixture.PressWhenReady(Modal + "CharacterPopup(Clone)/confirmButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "CharacterPopup(Clone)") == null));
        ClientFixture.Press(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Mailbox) == null));
    }
}
