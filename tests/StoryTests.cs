using System.Collections.Generic;
using System.Linq;
using Galnetix;
using MVP;
using UnityEngine;
using Xunit;

[Collection("client")]
public class StoryTests
{
    const string Map = "(singleton) Galnetix.UIManager/MainUIRoot/FloopyChapterMapPresenter(Clone)/";

    [Fact]
    public void TheFirstStoryStageStartsFromTheLobbyAndRunsWithThePlayerAndItsMonsters()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        int clover = models.UserStatusRecord.clover.Value;
        var errors = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => { if (type == LogType.Exception) errors.Add(condition + "\n" + stackTrace); };

        ClientFixture.PressWhenReady("(singleton) Galnetix.UIManager/MainUIRoot/LobbyPresenter(Clone)/storyModeButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterMapPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));
        int frames = 0;
        ClientFixture.RunUntil(() => ++frames > 30); // the map binds its stage buttons once it is shown
        ClientFixture.Press(Map + "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint1/StoryChapterMapSpotPresenter(Clone)/button");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterStarterPresenter>() != null));
        var start = Object.FindObjectOfType<StoryChapterStarterPresenter>().startButton.transform;
        Application.logMessageReceived += onLog;
        try
        {
            ClientFixture.PressWhenReady(string.Join("/", start.GetComponentsInParent<Transform>().Reverse().Select(t => t.name)));

            // The clover is spent, the clover clip ends, the play scene loads and the stage's quest is shown.
            Assert.True(ClientFixture.RunUntil(() => models.UserStatusRecord.clover.Value == clover - 1));
            Assert.Equal(2000011, models.PlayingAdventureModeInfo.Value.stage.stage_id);
            ClientFixture.Press("GameUI/m_Popup/Main(Clone)/Button_Close");
            Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.Play));

            // The player stands at the map's start and the stage's three slimes are on the map.
            Assert.Equal(new Point2D(3, 2), MGameManager.Instance.m_owner.m_position);
            var monsters = MUnitManager.Instance.m_monsterList;
            Assert.Equal(3, monsters.Count);
            Assert.All(monsters, monster => Assert.Equal(1, monster.m_id));
            Assert.Equal(3, GalvaTor.ManagerGame.m_Instance.Get_Quest_CountMaxAll());

            // Frames run: the slimes wander inside the stage's area, and nothing throws.
            var starts = monsters.Select(monster => new Point2D(monster.m_position.X, monster.m_position.Y)).ToList();
            frames = 0;
            ClientFixture.RunUntil(() => ++frames > 300);
            Assert.Equal(MGameManager.GameState.Play, MGameManager.Instance.m_gameState);
            Assert.Contains(monsters, monster => !starts.Contains(monster.m_position));
            Assert.All(monsters, monster => Assert.InRange(monster.m_position.X, 2, 16));
            Assert.Empty(errors);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            // Back to the lobby as the client's main menu transition goes (the stage's end is another job).
            UniRx.MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToMainMenuCoroutine());
            Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<LobbyPresenter>()?.IsControllerable.Value == true));
        }
    }
}
