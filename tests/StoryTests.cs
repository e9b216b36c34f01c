using System;
using System.Collections.Generic;
using System.Linq;
using Galnetix;
using ixtaro;
using MVP;
using PririRix;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("client")]
public class StoryTests
{
    const string Map = "(singleton) Galnetix.UIManager/MainUIRoot/FloopyChapterMapPresenter(Clone)/";

    /// <summary>The arrow keys and the step on the map that each makes.</summary>
    internal static readonly (MDirection.Direction direction, KeyCode key, int dx, int dy)[] Arrows = {
        (MDirection.Direction.Right, KeyCode.RightArrow, 1, 0), (MDirection.Direction.Left, KeyCode.LeftArrow, -1, 0),
        (MDirection.Direction.Up, KeyCode.UpArrow, 0, 1), (MDirection.Direction.Down, KeyCode.DownArrow, 0, -1) };

    static string PathOf(Component control) => string.Join("/", control.GetComponentsInParent<Transform>().Reverse().Select(t => t.name));

    /// <summary>Opens the chapter map from the lobby and starts stage 1-1 from its starter.</summary>
    static void StartTheFirstStage()
    {
        ClientFixture.PressWhenReady("(singleton) Galnetix.UIManager/MainUIRoot/LobbyPresenter(Clone)/storyModeButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterMapPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));
        int frames = 0;
        ClientFixture.RunUntil(() => ++frames > 30); // the map binds its stage buttons once it is shown
        ClientFixture.Press(Map + "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint1/StoryChapterMapSpotPresenter(Clone)/button");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterStarterPresenter>() != null));

        // The stage's quest info shows its monsters and, the stage having no boss, no boss.
        ClientFixture.PressWhenReady(PathOf(Object.FindObjectOfType<StoryChapterStarterPresenter>().questButton));
        StoryQuestInfoPresenter info = null;
        Assert.True(ClientFixture.RunUntil(() => (info = Object.FindObjectOfType<StoryQuestInfoPresenter>())?.IsControllerable.Value == true));
        Assert.True(info.monsterImages[0].gameObject.activeInHierarchy);
        Assert.False(info.bossMonsterImage.gameObject.activeInHierarchy);
        ClientFixture.Press(PathOf(info.closeButton));
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryQuestInfoPresenter>() == null));
        ClientFixture.PressWhenReady(PathOf(Object.FindObjectOfType<StoryChapterStarterPresenter>().startButton));
    }

    /// <summary>Whether the cell is wet or will be: live water, or the reach of a bubble not yet burst.</summary>
    static bool Wet(Point2D cell)
    {
        if (MWaterManager.Instance.m_waterMap?[cell.X, cell.Y] != null) return true;
        foreach (MBubble bubble in MBubbleManager.Instance.m_bubbleMap)
            if (bubble != null && bubble.m_alive && (bubble.m_position.X == cell.X ? Math.Abs(bubble.m_position.Y - cell.Y) : bubble.m_position.Y == cell.Y ? Math.Abs(bubble.m_position.X - cell.X) : int.MaxValue) <= bubble.m_power)
                return true;
        return false;
    }

    /// <summary>
    /// The first arrow of the shortest walk to a cell that the goal takes, through no cell that the player would avoid,
    /// and the walk's length; (-1, 0) when there is none.
    /// </summary>
    internal static (int arrow, int length) Route(Point2D from, Func<Point2D, bool> goal, Func<Point2D, bool> avoid)
    {
        var first = new Dictionary<Point2D, (int arrow, int length)> { [from] = (-1, 0) };
        var cells = new Queue<Point2D>(new[] { from });
        while (cells.Count > 0)
        {
            Point2D cell = cells.Dequeue();
            if (goal(cell)) return first[cell];
            for (int i = 0; i < Arrows.Length; i++)
            {
                var next = new Point2D(cell.X + Arrows[i].dx, cell.Y + Arrows[i].dy);
                if (first.ContainsKey(next) || avoid(next) || !MMapManager.Instance.IsCanMoveDirection(cell, Arrows[i].direction)) continue;
                first[next] = (cell == from ? i : first[cell].arrow, first[cell].length + 1);
                cells.Enqueue(next);
            }
        }
        return (-1, 0);
    }

    /// <summary>The arrow key held down, if any.</summary>
    static KeyCode? held;

    /// <summary>Holds the arrow (the one held before let go) until the player stands on the next cell, or stops against something.</summary>
    internal static void Walk(int arrow)
    {
        MPlayer player = MGameManager.Instance.m_owner;
        var (_, key, dx, dy) = Arrows[arrow];
        Func<float> along = () => dx != 0 ? player.transform.position.x : player.transform.position.y;
        float target = dx != 0 ? player.m_position.X + dx : player.m_position.Y + dy, last = along();
        if (held != key) LetGo();
        Engine.Key(key, true);
        held = key;
        for (int frame = 0, still = 0; frame < 120 && still < 20 && Mathf.Abs(along() - target) > 0.12f; frame++)
        {
            Engine.Frame(1f / 60f);
            still = Mathf.Abs(along() - last) < 0.001f ? still + 1 : 0;
            last = along();
        }
    }

    /// <summary>Lets the arrow held go.</summary>
    static void LetGo()
    {
        if (held is KeyCode key) Engine.Key(key, false);
        held = null;
    }

    /// <summary>
    /// Plays the stage as a player does with the arrow keys and Space until it ends, or until the condition holds: walks,
    /// keeping off the monsters, the boss's body and the cells next to it and the cells that its attacks strike or warn of,
    /// up to a cell from which a bubble's water reaches a monster, or two cells from the boss's body, in its way, puts a
    /// bubble down there when a cell out of the water's reach is near, and keeps out of the bubbles' and the water's reach.
    /// </summary>
    static void PlayToTheEnd(Func<bool> until = null)
    {
        MGameManager game = MGameManager.Instance;
        MPlayer player = game.m_owner;
        MAIManager ai = MAIManager.Instance;
        for (int turn = 0, wait = 0; game.m_gameState == MGameManager.GameState.Play && until?.Invoke() != true && turn < 20000; turn++)
        {
            Point2D at = player.m_position;
            bool bubbleDown = MBubbleManager.Instance.m_bubbleMap.Cast<MBubble>().Any(bubble => bubble != null && bubble.m_alive);
            var monsters = MUnitManager.Instance.m_monsterList.Where(monster => monster.m_alive).ToList();
            var bosses = MUnitManager.Instance.m_bossList.Where(boss => boss.m_alive).ToList();
            var strikes = Object.FindObjectsOfType<MWeapon>().Where(weapon => weapon.m_visualObject.activeSelf).Select(weapon => weapon.m_position).ToList();
            // (the boss's body is three cells wide and two high: the cells next to it are within its step, those two away in its way)
            Func<Point2D, int> fromBoss = cell => bosses.SelectMany(boss => boss.m_bodyPoints).Select(body => Math.Abs(body.X - cell.X) + Math.Abs(body.Y - cell.Y)).DefaultIfEmpty(int.MaxValue).Min();
            Func<Point2D, bool> hurts = cell => MWaterManager.Instance.m_waterMap?[cell.X, cell.Y] != null || ai.m_dangerBossMap[cell.X, cell.Y] || strikes.Contains(cell)
                || fromBoss(cell) <= 1 || monsters.Any(monster => monster.m_position == cell);
            Func<Point2D, bool> reaches = cell => fromBoss(cell) == 2 || ai.GetWaterPoints(cell, player.m_bubblePower).Any(point => monsters.Any(monster => monster.m_position == point));
            (int arrow, int length) route = (-1, 0);
            if (bubbleDown || wait > 0)
                wait = bubbleDown ? 60 : wait - 1; // a second after the burst, when its water has dried
            else if (reaches(at) && !hurts(at))
            {
                var water = ai.GetWaterPoints(at, player.m_bubblePower);
                if (!water.Any(cell => strikes.Contains(cell)) && Route(at, cell => !water.Contains(cell) && !hurts(cell), hurts).length is int away && away > 0 && away <= 2)
                {
                    LetGo();
                    Engine.Key(KeyCode.Space, true);
                    Engine.Frame(1f / 60f);
                    Engine.Key(KeyCode.Space, false);
                    continue;
                }
            }
            else
                route = Route(at, cell => reaches(cell) && !Wet(cell), cell => hurts(cell) || Wet(cell));
            if (Wet(at) || hurts(at)) // out of the reach by the nearest way, else not into it; across a warned cell, not the boss's
                route = Route(at, cell => !Wet(cell) && !hurts(cell), cell => fromBoss(cell) == 0 || monsters.Any(monster => monster.m_position == cell)
                    || (!Wet(at) && Wet(cell)) || (!hurts(at) && hurts(cell)));
            if (route.arrow >= 0) Walk(route.arrow);
            else
            {
                LetGo();
                Engine.Frame(1f / 60f);
            }
        }
        LetGo();
    }

    [Fact]
    public void TheFirstStoryStageStartsFromTheLobbyAndIsPlayedToItsClearWithTypedKeys()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        var user = models.UserStatusRecord;
        int clover = user.clover.Value;
        var errors = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => { if (type == LogType.Exception) errors.Add(condition + "\n" + stackTrace); };
        try
        {
            Application.logMessageReceived += onLog;
            StartTheFirstStage();

            // The clover is spent, the clover clip ends, the play scene loads and the stage's quest is shown.
            Assert.True(ClientFixture.RunUntil(() => user.clover.Value == clover - 1));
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
            int frames = 0;
            ClientFixture.RunUntil(() => ++frames > 300);
            Assert.Equal(MGameManager.GameState.Play, MGameManager.Instance.m_gameState);
            Assert.Contains(monsters, monster => !starts.Contains(monster.m_position));
            Assert.All(monsters, monster => Assert.InRange(monster.m_position.X, 2, 16));
            Assert.Empty(errors);

            // Played with the keys, the bubbles beat the three slimes: the quest is done and the stage cleared.
            long lucci = user.lucci.Value, exp = user.exp.Value;
            PlayToTheEnd();
            Assert.Equal(MGameManager.GameState.Clear, MGameManager.Instance.m_gameState);
            Assert.Empty(monsters);

            // The result shows what the server gave: the row's 100 lucci, and its 10 exp with those picked up in the map.
            StoryResultPresenter result = null;
            // (its buttons come once the character's level and exp are shown: next on a stage's first clear, else retry and exit)
            Assert.True(ClientFixture.RunUntil(() => (result = Object.FindObjectOfType<StoryResultPresenter>()) != null
                && (result.m_button_next.gameObject.activeSelf || result.m_button_exit.gameObject.activeSelf)));
            var end = models.LastAdventureModeLeaveInfo.Value;
            Assert.True(end.is_clear && result.m_background_clear.activeSelf);
            Assert.Equal("100", result.m_lucci_value.text);
            Assert.Equal(lucci + 100, user.lucci.Value);
            Assert.Equal(exp + 10 + MGameManager.Instance.GetTakeExp(), user.exp.Value);
            Assert.Equal($"{(int)(models.CharacterLevelExpMaster.ExpRatio(end.character.char_exp) * 100)}%", result.m_experience_value.text);

            Assert.Contains(2000020, models.StageProceedRecords.Keys); // the stage that the cleared one opens
            Assert.Empty(errors);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            // Back to the lobby as the client's main menu transition goes.
            UniRx.MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToMainMenuCoroutine());
            Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<LobbyPresenter>()?.IsControllerable.Value == true));
        }
    }

    [Fact]
    public void TheThirdStagesBossIsBeatenWithTypedKeysAndTheCharactersLevelFollowsItsExp()
    {
        ClientFixture.SignUp();
        ClientFixture.SignInAgain("qqStartButton", "Eve"); // a player whose clovers the other tests leave alone
        var models = ModelManager.Instance;
        try
        {
            // The first two stages cleared as the game's end reports them, the first with 100 exp picked up in its map:
            // the character's 110 exp reach the second level of ca_exptable.
            foreach (int stage in new[] { 2000011, 2000021 })
            {
                SCGameEnd end = null;
                bool started = false;
                NetworkManager.Instance.StartGame(new CSGameStart { stage_id = stage }, ack => started = true, ex => Assert.Fail(ex.Message));
                Assert.True(ClientFixture.RunUntil(() => started));
                NetworkManager.Instance.EndGame(new CSGameEnd { stage_id = stage, isclear = true, char_exp = stage == 2000011 ? 100 : 0 }, ack => end = ack, ex => Assert.Fail(ex.Message));
                Assert.True(ClientFixture.RunUntil(() => end != null));
                Assert.Equal(models.CharacterLevelExpMaster.GetFromTotalExp(end.character.char_exp).level, end.character.char_level);
            }
            Assert.Equal(2, ModelManager.Instance.CharacterStatusRecords.Values.Max(character => character.char_level.Value));

            // The third stage started from its spot on the chapter map: its quest info shows its boss, which moves in play.
            ClientFixture.PressWhenReady("(singleton) Galnetix.UIManager/MainUIRoot/LobbyPresenter(Clone)/storyModeButton");
            Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterMapPresenter>()?.State.Value == AnimatorPresenterState.SHOW_DONE));
            int frames = 0;
            ClientFixture.RunUntil(() => ++frames > 30);
            ClientFixture.Press(Map + "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint3/StoryChapterMapSpotPresenter(Clone)/button");
            StoryChapterStarterPresenter starter = null;
            Assert.True(ClientFixture.RunUntil(() => (starter = Object.FindObjectOfType<StoryChapterStarterPresenter>()) != null));
            ClientFixture.PressWhenReady(PathOf(starter.questButton));
            StoryQuestInfoPresenter info = null;
            Assert.True(ClientFixture.RunUntil(() => (info = Object.FindObjectOfType<StoryQuestInfoPresenter>())?.IsControllerable.Value == true));
            Assert.True(info.bossMonsterImage.gameObject.activeInHierarchy);
            ClientFixture.Press(PathOf(info.closeButton));
            Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryQuestInfoPresenter>() == null));
            ClientFixture.PressWhenReady(PathOf(starter.startButton));
            ClientFixture.Press("GameUI/m_Popup/Main(Clone)/Button_Close");
            Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.Play));
            Assert.Equal(2000031, models.PlayingAdventureModeInfo.Value.stage.stage_id);
            MBoss boss = Assert.Single(MUnitManager.Instance.m_bossList);
            Vector3 start = boss.transform.position;
            PlayToTheEnd(() => Mathf.Abs(boss.transform.position.x - start.x) + Mathf.Abs(boss.transform.position.y - start.y) > 1.5f);
            Assert.Equal(MGameManager.GameState.Play, MGameManager.Instance.m_gameState);
            Assert.False(float.IsNaN(boss.transform.position.x) || float.IsNaN(boss.transform.position.y));
            // Played on with the keys, a revive bought for cash whenever the player falls: the boss is beaten and 1-3 cleared.
            PlayToTheEnd();
            for (int revive = 0; revive < 5 && MGameManager.Instance.m_gameState == MGameManager.GameState.FailPopup; revive++)
            {
                ClientFixture.Press("GameUI/m_popupUI/FailDialog/m_reviverButton");
                Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState != MGameManager.GameState.FailPopup));
                PlayToTheEnd();
            }
            Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.Clear));
            Assert.Empty(MUnitManager.Instance.m_bossList);
            StoryResultPresenter result = null;
            Assert.True(ClientFixture.RunUntil(() => (result = Object.FindObjectOfType<StoryResultPresenter>())?.m_button_next.gameObject.activeSelf == true));
            Assert.True(models.LastAdventureModeLeaveInfo.Value.is_clear && result.m_background_clear.activeSelf);
            Assert.Contains(2000040, models.StageProceedRecords.Keys); // 1-4 opens

            // Next: the chapter map opens on 1-4, whose starter starts it.
            ClientFixture.Press(PathOf(result.m_button_next));
            Assert.True(ClientFixture.RunUntil(() => (starter = Object.FindObjectOfType<StoryChapterStarterPresenter>())?.IsControllerable.Value == true));
            ClientFixture.PressWhenReady(PathOf(starter.startButton));
            ClientFixture.Press("GameUI/m_Popup/Main(Clone)/Button_Close");
            Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.Play));
            Assert.Equal(2000041, models.PlayingAdventureModeInfo.Value.stage.stage_id);
        }
        finally
        {
            UniRx.MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToMainMenuCoroutine());
            Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<LobbyPresenter>()?.IsControllerable.Value == true));
            ClientFixture.SignInAgain("guestStartButton", ClientFixture.Nickname);
        }
    }

    [Fact]
    public void AStageWaitedOutFailsAndItsResultLeadsBackToTheLobby()
    {
        ClientFixture.SignUp();
        var models = ModelManager.Instance;
        StartTheFirstStage();
        ClientFixture.Press("GameUI/m_Popup/Main(Clone)/Button_Close");
        Assert.True(ClientFixture.RunUntil(() => MGameManager.Instance.m_gameState == MGameManager.GameState.Play));

        // The quest's time runs out, the player keeping off the slimes, whose touch hurts: the stage fails and, the player
        // having cash, the fail dialog offers a revive.
        MPlayer player = MGameManager.Instance.m_owner;
        Func<Point2D, int> fromSlimes = cell => MUnitManager.Instance.m_monsterList.Where(monster => monster.m_alive)
            .Select(monster => Math.Abs(monster.m_position.X - cell.X) + Math.Abs(monster.m_position.Y - cell.Y)).DefaultIfEmpty(int.MaxValue).Min();
        for (int turn = 0; turn < 200 * 60 && MGameManager.Instance.m_gameState == MGameManager.GameState.Play; turn++)
        {
            (int arrow, int length) route = fromSlimes(player.m_position) <= 2 ? Route(player.m_position, cell => fromSlimes(cell) > 2, cell => fromSlimes(cell) == 0) : (-1, 0);
            if (route.arrow >= 0) Walk(route.arrow);
            else
            {
                LetGo();
                Engine.Frame(1f / 60f);
            }
        }
        LetGo();
        Assert.Equal(MGameManager.GameState.FailPopup, MGameManager.Instance.m_gameState);
        Assert.Equal(0, GalvaTor.ManagerGame.m_Instance.m_Quest_Remaining_Time);
        ClientFixture.Press("GameUI/m_popupUI/FailDialog/m_giveupButton");

        // Given up: the result shows the failed stage and the server's lucci for it, none.
        StoryResultPresenter result = null;
        Assert.True(ClientFixture.RunUntil(() => (result = Object.FindObjectOfType<StoryResultPresenter>())?.m_button_exit.gameObject.activeSelf == true));
        var end = models.LastAdventureModeLeaveInfo.Value;
        Assert.False(end.is_clear);
        Assert.True(result.m_background_fail.activeSelf && result.m_button_retry.gameObject.activeSelf && !result.m_button_next.gameObject.activeSelf);
        Assert.Equal("0", result.m_lucci_value.text);

        // Exit: the chapter map, then back to the lobby, whose header shows the server's lucci and clovers.
        ClientFixture.Press(PathOf(result.m_button_exit));
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<StoryChapterMapPresenter>()?.IsControllerable.Value == true));
        ClientFixture.PressWhenReady(ClientFixture.ModalRoot + "HeaderPresenter(Clone)/backButton");
        Assert.True(ClientFixture.RunUntil(() => Object.FindObjectOfType<LobbyPresenter>()?.IsControllerable.Value == true));
        var header = Object.FindObjectOfType<HeaderPresenter>();
        Assert.True(ClientFixture.RunUntil(() => header.cloverAmountText.text == $"{end.clover}/{end.max_clover}"));
        Assert.Equal(end.lucci.ToString(), header.lucciAmountText.text);
    }
}
