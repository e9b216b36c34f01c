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
    public void TheFirstStoryStageIsStartedFromTheLobbyForItsClover()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        int clover = models.UserStatusRecord.clover.Value;

        ClientFixture.PressWhenReady("(singleton) Galnetix.UIManager/MainUIRoot/LobbyPresenter(Clone)/storyModeButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterMapPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));
        int frames = 0;
        ClientFixture.RunUntil(() => ++frames > 30); // the map binds its stage buttons once it is shown
        ClientFixture.Press(Map + "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint1/StoryChapterMapSpotPresenter(Clone)/button");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterStarterPresenter>() != null));
        var start = Object.FindObjectOfType<StoryChapterStarterPresenter>().startButton.transform;
        ClientFixture.PressWhenReady(string.Join("/", start.GetComponentsInParent<Transform>().Reverse().Select(t => t.name)));

        Assert.True(ClientFixture.RunUntil(() => models.UserStatusRecord.clover.Value == clover - 1));
        Assert.Equal(2000011, models.PlayingAdventureModeInfo.Value.stage.stage_id);
        Assert.Equal(GamingModeType.ADVENTURE_MODE, models.PlayingGameType.Value);

        // The start waits for the clover clip's end event, which the engine stand-in does not send, and the play scene
        // ("MGameScene") is not held by it either: the player is taken back to the lobby as the map's back button does.
        var starter = Object.FindObjectOfType<StoryChapterStarterPresenter>();
        var map = Object.FindObjectOfType<StoryChapterMapPresenter>();
        map.Parent.headerPresenter.InteractableButton(true);
        map.Parent.headerPresenter._pauseCurrencyDirection.Value = true;
        UIManager.Instance.Remove(starter);
        UniRx.MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitUIWithStarLoader<StoryChapterMapPresenter, LobbyPresenter>(map, UIManager.UILayer.GROUND, map.Parent));
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<LobbyPresenter>()?.IsControllerable.Value == true));
    }
}
