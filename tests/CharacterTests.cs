using ixtaro;
using MVP;
using Xunit;

[Collection("client")]
public class CharacterTests
{
    const string Modal = ClientFixture.ModalRoot;
    const string Screen = Modal + "CharacterPresenter(Clone)/";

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
        Assert.Equal(0, models.UserStatusRecord.GetPuzzleCount(current.char_id.Value));
        ClientFixture.PressWhenReady(Modal + "CharacterReinforceResultPresenter(Clone)/confirmButton");

        int other = current.char_slot.Value == 0 ? 1 : 0;
        ClientFixture.PressWhenReady(Screen + "CharacterEntity_0" + (other + 1) + "/button");
        ClientFixture.PressWhenReady(Screen + "characterSelectBtn");
        Assert.True(ClientFixture.RunUntil(() => models.ActiveCharacterSlot.Value == other));
        Assert.Equal(other + 1, models.ActiveCharacter.Value.char_id.Value);

        ClientFixture.PressWhenReady(Modal + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Modal + "CharacterInvenTabPresenter(Clone)") == null));
    }
}
