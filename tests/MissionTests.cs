/*
 * Tests daily missions, mission point rewards and progressive missions through the mission panel.
 * Direct NetworkManager StartGame and EndGame calls stand in for a played stage. PlayCollector
 * chooses "Collector", reports a stage with 20 monsters and reopens the panel showing "20 / 20".
 * ClaimDailyMission has to follow it while the panel is still open, because it presses buttons on
 * the open daily tab. Each test closes the panel at the end, so the next one finds the footer's
 * mission button.
 */
using System.Linq;
using Galnetix;
using ixtaro;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class MissionTests
{
    const string Missions = ClientFixture.ModalRoot + "MissionsPresenter(Clone)/";
    const string Daily = Missions + "dailyMissionListPresenter/";
    const string Confirm = ClientFixture.ModalRoot + "ConfirmModalWindowPresenter(Clone)/OkayButtonView";

    /// <summary>The daily missions' tab opened from the footer, once it lists its missions.</summary>
    static void OpenDailyMissions()
    {
        ClientFixture.PressWhenReady(ClientFixture.ModalRoot + "FooterPresenter(Clone)/missionButton");
        // The tab is ready once its list presenter takes input and either a mission is already
        // chosen or at least one mission row exists.
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<DailyMissionListPresenter>()?.IsControllerable.Value == true
            && (ModelManager.Instance.ActiveDailyMissionRecord.Value != null || Object.FindObjectsOfType<DailyMissionEntityPresenter>().Length > 0)));
        int frames = 0;
        // This is a pause, not a check: the counter makes the predicate true after 30 frames, and
        // the result is ignored.
        ClientFixture.RunUntil(() => ++frames > 30); // the rows taken again from the pool show their missions a few frames later
    }

    static void CloseMissions()
    {
        ClientFixture.PressWhenReady(Missions + "closeButton");
        // The panel counts as closed once its close button is no longer shown.
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Missions + "closeButton") == null));
    }

    /// <summary>
    /// A story stage played to its clear with that many monsters defeated: the stage's start, then the end request
    /// with the stage's result as the game's end makes it (MGameManager.ShowPVEEndAni).
    /// </summary>
    static void PlayStage(int monsters)
    {
        bool started = false, ended = false;
        // The end request is sent only after the start is acknowledged. Either failure callback
        // fails the test at once.
        NetworkManager.Instance.StartGame(new CSGameStart { stage_id = 2000011 }, ack => started = true, ex => Assert.Fail(ex.Message));
        Assert.True(ClientFixture.RunUntil(() => started));
        // The monster count in game_mission is what advances Collector, so 20 fills its "0 / 20"
        // goal.
        var end = new CSGameEnd { stage_id = 2000011, isclear = true, game_mission = new CSGameEnd.GameMission { monster = monsters } };
        NetworkManager.Instance.EndGame(end, ack => ended = true, ex => Assert.Fail(ex.Message));
        Assert.True(ClientFixture.RunUntil(() => ended));
    }

    /// <summary>
    /// The player chooses the daily mission "Collector" (defeat 20 monsters), plays a stage that defeats them and
    /// comes back to the panel, which shows the mission done.
    /// </summary>
    static void PlayCollector()
    {
        var models = ModelManager.Instance;
        OpenDailyMissions();
        DailyMissionEntityPresenter collector = null;
        // The row is found by its title text, and the assignment keeps it for the click.
        Assert.True(ClientFixture.RunUntil(() => (collector = Object.FindObjectsOfType<DailyMissionEntityPresenter>()
            .FirstOrDefault(row => row.missionTitleTexts[0].text == "Collector")) != null));
        Engine.Click(collector.receiveMissionButton.gameObject);
        // The test takes id 103 as the chosen Collector mission.
        Assert.True(ClientFixture.RunUntil(() => models.ActiveDailyMissionRecord.Value?.id.Value == 103));
        Assert.Equal("0 / 20", ClientFixture.Shown(Daily + "ActiveGroup/MissionlistChoice/GoalGaugeText").GetComponent<TMPro.TextMeshProUGUI>().text);
        CloseMissions();

        PlayStage(20);

        OpenDailyMissions();
        // The text component is taken once and then polled, because the gauge text changes a few
        // frames after the tab opens.
        var progress = ClientFixture.Shown(Daily + "ActiveGroup/MissionlistChoice/GoalGaugeText").GetComponent<TMPro.TextMeshProUGUI>();
        Assert.True(ClientFixture.RunUntil(() => progress.text == "20 / 20"));
    }

    /// <summary>The chosen daily mission's reward claimed from the panel.</summary>
    static void ClaimDailyMission()
    {
        ClientFixture.PressWhenReady(Daily + "ActiveGroup/MissionlistChoice/Button_Reward");
        ClientFixture.PressWhenReady(Confirm);
        // The active mission goes back to null once the claim is done. The reload button in the
        // inactive group then shows that the tab is back to choosing.
        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.ActiveDailyMissionRecord.Value == null));
        Assert.NotNull(ClientFixture.Shown(Daily + "InactiveGroup/Reload_Button"));
    }

    [Fact]
    public void ADailyMissionDoneByPlayGivesItsRewardAndPoints()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        PlayCollector();
        // The baselines are read after the stage, so only the claim can move them, by 800 lucci
        // and 20 points.
        long lucci = models.UserStatusRecord.lucci.Value;
        int points = models.DailyMissionInfoRecords.Value.point.Value;

        ClaimDailyMission();

        Assert.Equal(lucci + 800, models.UserStatusRecord.lucci.Value);
        Assert.Equal(points + 20, models.DailyMissionInfoRecords.Value.point.Value);
        CloseMissions();
    }

    [Fact]
    public void AMissionPointLevelReachedIsReceived()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        PlayCollector();
        ClaimDailyMission();
        var info = models.DailyMissionInfoRecords.Value;
        // This is the first of the five point levels not yet claimed. For example, with reward
        // [true, false, …] level is 1 and at least 40 points are needed. First throws if all five
        // are claimed.
        int level = Enumerable.Range(0, 5).First(index => !info.reward[index]);
        Assert.True(info.point.Value >= (level + 1) * 20);
        // The master table is keyed from 1, so level index 1 reads entry 2.
        MissionPointRewardMaster reward = models.MissionPointRewardsMaster[level + 1];
        var user = models.UserStatusRecord;
        // The reward's currency is read by reward_id_1: 1001 reads lucci, 1002 reads cash, and any
        // other id reads clovers.
        System.Func<long> held = () => reward.reward_id_1 == 1001 ? user.lucci.Value : reward.reward_id_1 == 1002 ? user.cash.Value : user.clover.Value;
        long before = held();

        var button = Object.FindObjectOfType<DailyMissionListPresenter>().missionPointRewardButtons[level];
        Assert.True(button.interactable);
        // The button is pressed by its path under the daily tab, so it has to be a direct child of
        // that tab.
        ClientFixture.PressWhenReady(Daily + button.name);

        Assert.True(ClientFixture.RunUntil(() => held() == before + reward.reward_count_1));
        // A claimed level's button stops taking input.
        Assert.True(ClientFixture.RunUntil(() => !button.interactable));
        ClientFixture.PressWhenReady(ClientFixture.ModalRoot + "MessageModalWindowPresenter(Clone)/buttonView");
        CloseMissions();
    }

    [Fact]
    public void AReachedProgressiveMissionIsClaimedForItsReward()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        long lucci = models.UserStatusRecord.lucci.Value;

        ClientFixture.PressWhenReady(ClientFixture.ModalRoot + "FooterPresenter(Clone)/missionButton");
        ClientFixture.Press(Missions + "tabToggleGroup/progressiveMissionToggle");
        ProgressiveMissionEntityPresenter welcome = null;
        Assert.True(ClientFixture.RunUntil(() => (welcome = Object.FindObjectsOfType<ProgressiveMissionEntityPresenter>()
            .FirstOrDefault(row => row.missionTitleText.text == "Welcome")) != null));
        // The progressive tab writes its progress as "1/1", without the spaces used in the daily
        // gauge.
        Assert.Equal("1/1", welcome.missionProgress.text);
        Engine.Click(welcome.receiveRewardButton.gameObject);

        // Claiming mission 21 replaces it in the records with mission 22 and pays 500 lucci.
        Assert.True(ClientFixture.RunUntil(() => models.ProgressiveMissionRecords.Any(mission => mission.id.Value == 22)));
        Assert.DoesNotContain(models.ProgressiveMissionRecords, mission => mission.id.Value == 21);
        Assert.Equal(lucci + 500, models.UserStatusRecord.lucci.Value);
        ClientFixture.Press(ClientFixture.ModalRoot + "MessageModalWindowPresenter(Clone)/buttonView");
        ClientFixture.Press(Missions + "closeButton");
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(Missions + "closeButton") == null));
    }
}
