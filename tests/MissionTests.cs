using System.Linq;
using Galnetix;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class MissionTests
{
    const string Missions = ClientFixture.ModalRoot + "MissionsPresenter(Clone)/";

    [Fact]
    public void AReachedProgressiveMissionIsClaimedForItsReward()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        long lucci = models.UserStatusRecord.lucci.Value;

        ClientFixture.Press(ClientFixture.ModalRoot + "FooterPresenter(Clone)/missionButton");
        ClientFixture.Press(Missions + "tabToggleGroup/progressiveMissionToggle");
        ProgressiveMissionEntityPresenter welcome = null;
        Assert.True(ClientFixture.RunUntil(() => (welcome = Object.FindObjectsOfType<ProgressiveMissionEntityPresenter>()
            .FirstOrDefault(row => row.missionTitleText.text == "Welcome")) != null));
        Assert.Equal("1/1", welcome.missionProgress.text);
        Engine.Click(welcome.receiveRewardButton.gameObject);

        Assert.True(ClientFixture.RunUntil(() => models.ProgressiveMissionRecords.Any(mission => mission.id.Value == 22)));
        Assert.DoesNotContain(models.ProgressiveMissionRecords, mission => mission.id.Value == 21);
        Assert.Equal(lucci + 500, models.UserStatusRecord.lucci.Value);
        ClientFixture.Press(ClientFixture.ModalRoot + "MessageModalWindowPresenter(Clone)/buttonView");
        ClientFixture.Press(Missions + "closeButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Missions + "closeButton") == null));
    }
}
