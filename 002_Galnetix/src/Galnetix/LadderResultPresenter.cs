/*
 * Shows the ladder match result popup. OpenPopup activates it, Init rebuilds the three disposable
 * containers and removes old rows, LocalizingText fills labels, and SetLadderResult reads the last
 * PVP result from ModelManager, sorts it, builds one row prefab per slot, and sets sound,
 * background, header columns and the winning-streak gauge. A wait-time stream enables the buttons
 * and counts down. Update ticks the streak expiry text while _isAbleStriaghtTime is set. Either
 * button returns the players to CharacterManager, calls Release and starts the scene transition
 * with the current waitTimeState.
 */
using GalvaTor;
using ixtaro;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MVP;
using UniLinq;

namespace Galnetix
{
    /// <summary>
    /// Stays inactive after layout deploy and appears only through OpenPopup; each UI field names
    /// its child path in a TransformPath attribute.
    /// </summary>
    public class LadderResultPresenter : UIPresenter<LadderResultScene>, ILayoutBeforeDeployHandler
    {
        [TransformPath(new string[] { "Background_Lose" })]  public GameObject m_loseBackground;
        [TransformPath(new string[] { "Background" })]      public Image img_background;

        [TransformPath(new string[] { "TitleBar" })]        public GameObject m_titleBarWin;
        [TransformPath(new string[] { "TitleBar_Lose" })]   public GameObject m_titleBarLose;

        /// <summary>
        /// Parent of the per-player row prefabs: CreatePlayerResultPrefab places rows here and
        /// RemovePlayerResultPrefab destroys them.
        /// </summary>
        [TransformPath(new string[] { "LadderdResult_Popup/Transform_PlayerPrefabList" })] public Transform transform_playerList;

        [TransformPath(new string[] { "LadderdResult_Popup/TopBar/LayoutGroup/Text_NickName" })]  public TextMeshProUGUI text_nickName;
        [TransformPath(new string[] { "LadderdResult_Popup/TopBar/LayoutGroup/Text_Kill" })]      public TextMeshProUGUI text_kill;
        [TransformPath(new string[] { "LadderdResult_Popup/TopBar/LayoutGroup/Text_DeathOrSave" })] public TextMeshProUGUI text_deathOrSave;
        [TransformPath(new string[] { "LadderdResult_Popup/TopBar/LayoutGroup/Text_CloverOrSoulStone" })] public TextMeshProUGUI text_cloverOrSoulstone;
        [TransformPath(new string[] { "LadderdResult_Popup/TopBar/LayoutGroup/Text_Diviend" })] public TextMeshProUGUI text_diviend;
        [TransformPath(new string[] { "LadderdResult_Popup/TopBar/LayoutGroup/Text_LadderCoin" })]  public TextMeshProUGUI text_ladderCoin;
        [TransformPath(new string[] { "LadderdResult_Popup/TopBar/LayoutGroup/Text_LadderPoint" })] public TextMeshProUGUI text_ladderPoint;

        [TransformPath(new string[] { "Button/Button_Boast" })]         public Button button_boast;
        [TransformPath(new string[] { "Button/Button_WaitingRoom" })]   public Button button_waitingRoom;
        [TransformPath(new string[] { "Button/Button_ReMatching" })]    public Button button_rematching;
        [TransformPath(new string[] { "Button/Button_Exit" })]          public Button button_exit;

        /// <summary>
        /// Each button has separate label texts under its Nomal and Disabled children, so
        /// LocalizingText sets both sets.
        /// </summary>
        [TransformPath(new string[] { "Button/Button_Boast/Nomal/Text_Boast" })]            public TextMeshProUGUI text_boast;
        [TransformPath(new string[] { "Button/Button_WaitingRoom/Nomal/Text_WaitingRoom" })] public TextMeshProUGUI text_waitingRoom;
        [TransformPath(new string[] { "Button/Button_ReMatching/Nomal/Text_ReMatching" })]  public TextMeshProUGUI text_rematching;
        [TransformPath(new string[] { "Button/Button_Exit/Nomal/Text_Exit" })]              public TextMeshProUGUI text_exit;

        [TransformPath(new string[] { "Button/Button_Boast/Disabled/Text_Boast" })]            public TextMeshProUGUI text_boastDisable;
        [TransformPath(new string[] { "Button/Button_WaitingRoom/Disabled/Text_WaitingRoom" })] public TextMeshProUGUI text_waitingRoomDisable;
        [TransformPath(new string[] { "Button/Button_ReMatching/Disabled/Text_ReMatching" })]  public TextMeshProUGUI text_rematchingDisable;
        [TransformPath(new string[] { "Button/Button_Exit/Disabled/Text_Exit" })]              public TextMeshProUGUI text_exitDisableDisable;


        /// <summary>
        /// Winning-streak block: the gauge fills in cycles of 3, and the StraightWining part is
        /// shown only for a nonzero streak.
        /// </summary>
        [TransformPath(new string[] { "StraightWin/StraightWining"              })] public GameObject obj_straightWining;
        [TransformPath(new string[] { "StraightWin/Image_Background"            })] public Image img_straightWin_Background;
        [TransformPath(new string[] { "StraightWin/StraightWining/Text_StraightWin" })] public TextMeshProUGUI text_straightWinning;
        [TransformPath(new string[] { "StraightWin/StraightWining/Text_StraightWinScore" })] public TextMeshProUGUI text_straightWinScore;
        [TransformPath(new string[] { "StraightWin/StraightWining/MaintainTime/Text_Time" })] public TextMeshProUGUI text_straightWinMaintime;
        [TransformPath(new string[] { "StraightWin/StraightWining/MaintainTime/Text_TimeValue" })] public TextMeshProUGUI text_straightWinMaintimeValue;
        [TransformPath(new string[] { "StraightWin/StraightWin_Gauge/Text_StraightWin_Tip"  })] public TextMeshProUGUI text_straightWinTip;
        [TransformPath(new string[] { "StraightWin/StraightWin_Gauge/Text_StraightWinCount" })] public TextMeshProUGUI text_straightWinCount;
        [TransformPath(new string[] { "StraightWin/StraightWin_Gauge/Slider_StaightWin" })]   public Slider slider_staightWin;

        /// <summary>
        /// One row component per result slot, indexed in the sorted order from GetResultData; it is
        /// null between Init and CreatePlayerResultPrefab.
        /// </summary>
        LadderResultPlayerPrefab[] _playerResultArray;


        /// <summary>
        /// Holds only the wait-time countdown subscription, so it can be disposed on its own when
        /// the count reaches zero.
        /// </summary>
        CompositeDisposable _disposablesWaitRoom;
        CompositeDisposable _disposables;
        /// <summary>
        /// Button click subscriptions; SetButtonEvent also nests this container inside
        /// _disposables.
        /// </summary>
        CompositeDisposable _buttonDisposables;
        /// <summary>
        /// True only while a nonzero streak is shown; Update reads it to decide whether to refresh
        /// the countdown text.
        /// </summary>
        bool _isAbleStriaghtTime = false;
        /// <summary>
        /// Passed to the scene transition on click: NOT_GET_TIME before any wait time arrives,
        /// COUNT_TIME during the countdown, OUT_TIME after it.
        /// </summary>
        PVP_RESULT_WAIT_TIME waitTimeState;
        DateTime _straightWinExpireTime;

        /// <summary>
        /// Runs every frame, but touches the UI only while the streak countdown is active.
        /// </summary>
        private void Update()
        {
            if (_isAbleStriaghtTime)
            {
                MaintainStriaghtTime();
            }
        }

        public override IEnumerator OnLayoutBeforeDeploy()
        {
            // Waits for the base layout step to finish before hiding, so the popup starts hidden
            // until OpenPopup.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
            gameObject.SetActive(false);
        }

        public void OpenPopup()
        {
            // Activated first so Update and the delayed observables can run; Init must come before
            // SetLadderResult because it creates the containers SetLadderResult adds to.
            gameObject.SetActive(true);
            Init();
            LocalizingText();
            SetLadderResult();
        }

        private void Init()
        {
            _disposables        = new CompositeDisposable();
            _buttonDisposables  = new CompositeDisposable();
            _disposablesWaitRoom= new CompositeDisposable();

            // Registered with DisposeLayoutWith; Release undoes each registration with
            // CancelDisposeLayoutWith before disposing the container itself.
            _disposables        .DisposeLayoutWith(this);
            _buttonDisposables  .DisposeLayoutWith(this);
            _disposablesWaitRoom.DisposeLayoutWith(this);

            // Both navigation buttons stay non-interactable until CheckWaitRoomButton receives its
            // first non-negative wait time.
            waitTimeState   = PVP_RESULT_WAIT_TIME.NOT_GET_TIME;
            button_waitingRoom.interactable = false;
            button_exit.interactable        = false;

            // Clears rows left from an earlier opening, then hides the buttons until the delayed
            // reveal in SetLadderResult.
            RemovePlayerResultPrefab();
            ButtonSetActive(false);
        }

        /// <summary>
        /// Disposes the containers in order: buttons, then general, then wait-room.
        /// _buttonDisposables is taken out of _disposables first because SetButtonEvent added it
        /// there. Each field is set to null, so a second call skips every block.
        /// </summary>
        private void Release()
        {
            if (_buttonDisposables != null)
            {
                _buttonDisposables.CancelDisposeLayoutWith(this);
                _buttonDisposables.Dispose();
                _disposables.Remove(_buttonDisposables);
                _buttonDisposables = null;
            }

            if (_disposables != null)
            {
                _disposables.CancelDisposeLayoutWith(this);
                _disposables.Dispose();
                _disposables = null;
            }

            if (_disposablesWaitRoom != null)
            {
                _disposablesWaitRoom.CancelDisposeLayoutWith(this);
                _disposablesWaitRoom.Dispose();
                _disposablesWaitRoom = null;
            }
        }

        private void SetLadderResult()
        {
            ReactiveSCMatchResult   _resultData;
            ReactiveResultSlotInfo  _myResultData;
            bool                    _isTie;

            GetResultData(out _resultData, out _myResultData, out _isTie);               // 서버로부터 받아온 결과데이터를 분리

            ChangeTopMenuColumn(_resultData.gameMode.Value, _resultData.type.Value);       // 게임모드에 따른 상단 바 설정
            SetBGMBackground(_myResultData, _resultData.type.Value, _isTie);               // 내 결과(승패)에 따른 배경화면, 배경음 처리
            // The same streak count drives the gauge and the reward check, and the reward popup
            // fires only on positive multiples of 3.
            SetStriaghtWin((int)_myResultData.winning_streak_count.Value);
            CheckStriaghtWinItem(_myResultData.winning_streak_reward.Value, 
                (int)_myResultData.winning_streak_count.Value);
            CreatePlayerResultPrefab(_resultData.results.Count);                           // 인원수만큼 프리팹 생성
            SetPlayerData(_resultData, _isTie);                                            // 프리팹들의 결과데이터 입력

            CheckWaitRoomButton();                                                          // 대기방 귀환 버튼 활성화
            SetButtonEvent();                                                              // 버튼 클릭 이벤트

            // After the next frame plus 0.5 s, shows the title bar that matches the result and
            // reveals the buttons; any result other than a loss, a draw included, uses the win
            // bar.
            _disposables.Add(Observable.Delay(Observable.NextFrame(), TimeSpan.FromSeconds(0.5))
                .Subscribe(_ =>
                {
                    m_titleBarLose      .SetActive(_myResultData.result.Value == MatchResult.MatchResultType.MRT_LOSE);
                    m_titleBarWin       .SetActive(_myResultData.result.Value != MatchResult.MatchResultType.MRT_LOSE);
                    ButtonSetActive(true);
                }));
        }

        /// <summary>
        /// Each non-negative value enables both buttons and shows that value minus one as the
        /// remaining seconds. Example: 5 shows 4. A value of 1 shows 0, and the waiting-room button
        /// is then disabled, the state becomes OUT_TIME, every row is marked out-of-room and the
        /// subscription is disposed. Exit stays interactable.
        /// </summary>
        private void CheckWaitRoomButton()
        {
            _disposablesWaitRoom.Add(
                ModelManager.Instance.m_ResultWaitTime
                .Where(time => time >= 0f)
                .Subscribe(wait_time =>
                {
                    wait_time--;
                    waitTimeState = PVP_RESULT_WAIT_TIME.COUNT_TIME;
                    button_waitingRoom.interactable = true;
                    button_exit.interactable        = true;
                    // The {0} placeholder is stripped from the localized seconds string, so only
                    // its unit text follows the number.
                    string stringSecond = I18N.Get("{0}_SECOND").Replace("{0}", string.Empty);
                    text_waitingRoom.text = string.Format("{0}<color=#7B3000FF>({1}{2})</color>", I18N.Get("LADDERRESULT:RESULT_WAITINGROOM"), wait_time, stringSecond);

                    if (wait_time < 1f)
                    {
                        waitTimeState = PVP_RESULT_WAIT_TIME.OUT_TIME;
                        button_waitingRoom.interactable = false;
                        NetworkManager.Instance.RemoveDelegatePVPResultWaitState();
                        ChangeAllPlayerWaitState(PLAYERSTATE.PLAYERSTATE_OUTROOM);
                        _disposablesWaitRoom.Dispose();
                    }
                })
            );
        }

        /// <summary>
        /// The first slot flagged isMe becomes _myResultData; it stays null when no slot is
        /// flagged.
        /// </summary>
        private void GetResultData(out ReactiveSCMatchResult _resultData, out ReactiveResultSlotInfo _myResultData, out bool _isTie)
        {
            _resultData = ModelManager.Instance.PVPLastGameResultInfo.Value;
            _myResultData = null;

            for (int i = 0, count = ModelManager.Instance.PVPLastGameResultInfo.Value.results.Count; i < count; i++)
            {
                if (ModelManager.Instance.PVPLastGameResultInfo.Value.results[i].isMe.Value)
                {
                    _myResultData = ModelManager.Instance.PVPLastGameResultInfo.Value.results[i];
                    break;
                }
            }


            // Sorts by grade in ranked map modes and by result value otherwise; OrderBy keeps the
            // original order among equal keys. SetPlayerData and the row indices follow this
            // order.
            _resultData.results = IsRank() ?
                _resultData.results.OrderBy(data => data.grade.Value)   .ToReactiveCollection()
                :
                _resultData.results.OrderBy(result => result.result.Value).ToReactiveCollection();


            // A tie holds when every slot has a grade set and equal to 0, e.g. four slots all at
            // grade 0. An empty list also counts as a tie, since both counts are 0.
            _isTie = _resultData.results.Count == _resultData.results.Where(slot => slot.gradeSpecified.Value && slot.grade.Value == 0).Count();
        }

        /// <summary>
        /// Row i receives slot i, so _playerResultArray must have at least as many entries as
        /// results; CreatePlayerResultPrefab sizes it to the same count.
        /// </summary>
        private void SetPlayerData(ReactiveSCMatchResult _resultData, bool _isTie)
        {
            for (int i = 0, count = _resultData.results.Count; i < count; i++)
            {
                var reactiveResultData = _resultData.results[i];
                _playerResultArray[i].SetPlayerResult(i, _isTie, reactiveResultData, _resultData.gameMode.Value, _resultData.type.Value);
            }
        }

        private void LocalizingText()
        {
            text_kill           .text = I18N.Get("LADDERRESULT:RESULT_INFO_KILL");
            text_nickName       .text = I18N.Get("LADDERRESULT:RESULT_INFO_NICKNAME");
            text_ladderCoin     .text = I18N.Get("LADDERRESULT:RESULT_INFO_CASH");
            text_ladderPoint    .text = I18N.Get("LADDERRESULT:RESULT_INFO_LADDERPOINT");
            text_boast          .text = I18N.Get("LADDERRESULT:RESULT_BOAST");
            // Starts with a fixed 30 in the waiting-room label until CheckWaitRoomButton
            // overwrites it with the live count.
            text_waitingRoom    .text = string.Format("{0}<color=#7B3000FF>({1}{2})</color>", I18N.Get("LADDERRESULT:RESULT_WAITINGROOM"), 30, I18N.Get("{0}_SECOND").Replace("{0}", string.Empty));
            text_rematching     .text = I18N.Get("LADDERRESULT:RESULT_REMATCHING");
            text_exit           .text = I18N.Get("LADDERRESULT:RESULT_EXIT");

            text_boastDisable       .text = I18N.Get("LADDERRESULT:RESULT_BOAST");
            text_waitingRoomDisable .text = I18N.Get("LADDERRESULT:RESULT_WAITINGROOM");
            text_rematchingDisable  .text = I18N.Get("LADDERRESULT:RESULT_REMATCHING");
            text_exitDisableDisable .text = I18N.Get("LADDERRESULT:RESULT_EXIT");

            text_straightWinning    .text = I18N.Get("LADDERRESULT:RESULT_WINNINGSTREAK_WINNING");
            text_straightWinMaintime.text = I18N.Get("LADDERRESULT:RESULT_WINNINGSTREAK_MAINTAINTIME");
            // Passes two color-opening tags as format arguments for the localized tip to place.
            text_straightWinTip     .text = string.Format(I18N.Get("LADDERRESULT:RESULT_WINNINGSTREAK_TIP"), "<color=#FF0000FF>", "<color=#005192FF>");
        }

        /// <summary>
        /// Toggles only the waiting-room and exit buttons; boast and rematching are left as they
        /// are.
        /// </summary>
        private void ButtonSetActive(bool isActive)
        {
            button_waitingRoom.gameObject.SetActive(isActive);
            button_exit       .gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Chooses the optional header columns for each game mode. NORMAL and CLOVER show the save
        /// column only in team pair or team solo matches, and REVIVAL always shows it with the
        /// death label. Modes outside the switch leave all three columns unchanged.
        /// </summary>
        private void ChangeTopMenuColumn(ReactiveSCMatchResult.PVP_RESULT_GAME_MODE _gameType, MatchType _playerType)
        {
            switch (_gameType)
            {
            case ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.NORMAL:
                {
                    text_deathOrSave        .gameObject.SetActive(_playerType == MatchType.MT_TEAM_PAIR || _playerType == MatchType.MT_TEAM_SOLO);
                    text_cloverOrSoulstone  .gameObject.SetActive(false);
                    text_diviend            .gameObject.SetActive(false);
                    text_deathOrSave        .text = I18N.Get("LADDERRESULT:RESULT_INFO_SAVE");
                    break;
                }
            case ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.BAT_CASH:
            case ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.BAT_LUCCI:
                {
                    text_deathOrSave        .gameObject.SetActive(false);
                    text_cloverOrSoulstone  .gameObject.SetActive(false);
                    text_diviend            .gameObject.SetActive(true);
                    text_diviend            .text = I18N.Get("LADDERRESULT:RESULT_INFO_DIVIDEND");
                    break;
                }
            case ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.CLOVER:
                {
                    text_deathOrSave        .gameObject.SetActive(_playerType == MatchType.MT_TEAM_PAIR || _playerType == MatchType.MT_TEAM_SOLO);
                    text_cloverOrSoulstone  .gameObject.SetActive(true);
                    text_diviend            .gameObject.SetActive(false);
                    text_cloverOrSoulstone  .text = I18N.Get("LADDERRESULT:RESULT_INFO_CLOVER");
                    text_deathOrSave        .text = I18N.Get("LADDERRESULT:RESULT_INFO_SAVE");
                    break;
                }
            case ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.REVIVAL:
                {
                    text_deathOrSave       .gameObject.SetActive(true);
                    text_cloverOrSoulstone .gameObject.SetActive(false);
                    text_diviend           .gameObject.SetActive(false);
                    text_deathOrSave       .text = I18N.Get("LADDERRESULT:RESULT_INFO_DEATH");
                    break;
                }
            }
        }

        /// <summary>
        /// Gauge example: 5 gives winCount 2, a slider of 0.667 and "2 / 3", while 6 gives 3, a
        /// full slider and "3 / 3". Zero hides the streak block, shifts the background, empties the
        /// gauge and stops the countdown.
        /// </summary>
        private void SetStriaghtWin(int striaghtWinScore)
        {
            if (striaghtWinScore == 0)
            {
                obj_straightWining.SetActive(false);
                img_straightWin_Background.rectTransform.localPosition = new Vector3(170f, 0f, 0f);
                slider_staightWin.value = 0f;
                text_straightWinCount.text = $"{striaghtWinScore} / {3}";
                // Pads to two digits, e.g. 7 shows as 07.
                text_straightWinScore.text = $"{striaghtWinScore:D2}";
                _isAbleStriaghtTime = false;

            }
            else
            {
                int winCount = striaghtWinScore % 3 != 0 ? striaghtWinScore % 3 : 3;
                obj_straightWining.SetActive(true);
                img_straightWin_Background.rectTransform.localPosition = Vector3.zero;
                slider_staightWin.value = winCount / 3f;
                text_straightWinCount.text = $"{winCount} / {3}";
                text_straightWinScore.text = $"{striaghtWinScore:D2}";
                // The expiry comes from the user status record, not the match result, and is cast
                // to uint before being read as a UTC timestamp.
                _straightWinExpireTime = ((uint)MonoPresenter.Models.UserStatusRecord.winning_streak_expire_ts.Value).FromUtcTimestamp();
                _isAbleStriaghtTime = true;
            }
        }

        /// <summary>
        /// The reward popup opens only when the streak is a positive multiple of 3 and the reward
        /// has a positive id and amount. A null reward leaves both at 0, so no popup appears. The
        /// delayed subscription is not added to any container.
        /// </summary>
        private void CheckStriaghtWinItem(MatchResult.WinningStreakReward _straightWinData, int striaghtWinCount)
        {
            int rewardItemId    = 0;
            int rewardItemCount = 0;

            if (_straightWinData != null)
            {
                rewardItemId    = (int)_straightWinData.reward_id;
                rewardItemCount = (int)_straightWinData.reward_amount;
            }

            if (striaghtWinCount != 0 && striaghtWinCount % 3 == 0 && rewardItemId > 0 && rewardItemCount > 0)
            {
                Observable.Delay(Observable.NextFrame(), TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
                {
                    var itemData = new GetItemPopupData[1]
                    {
                        new GetItemPopupData(rewardItemId, rewardItemCount)
                    };

                    UIManager.Instance.GetItemWindow(itemData);
                });
                
            }
        }

        /// <summary>
        /// For results with no grade, team matches or ties, the clip follows win, draw or lose.
        /// Otherwise grade 0 plays the win clip and any other grade plays the lose clip. The lose
        /// background and tint depend only on the result value.
        /// </summary>
        private void SetBGMBackground(ReactiveResultSlotInfo _myResult, MatchType _playerType, bool _isTie)
        {
            SoundManager.Instance.StopBGM();
            if (_myResult.gradeSpecified.Value == false
                || _playerType == MatchType.MT_TEAM_PAIR || _playerType == MatchType.MT_TEAM_SOLO || _isTie)
            {
                switch (_myResult.result.Value)
                {
                case MatchResult.MatchResultType.MRT_WIN:       SoundManager.Instance.PlaySound("ef_014"); break;
                case MatchResult.MatchResultType.MRT_DRAW:       SoundManager.Instance.PlaySound("ef_036"); break;
                case MatchResult.MatchResultType.MRT_LOSE:      SoundManager.Instance.PlaySound("ef_015"); break;
                }
            }
            else if (_myResult.grade.Value == 0)
            {
                SoundManager.Instance.PlaySound("ef_014");
            }
            else
            {
                SoundManager.Instance.PlaySound("ef_015");
            }

            m_loseBackground.SetActive(_myResult.result.Value == MatchResult.MatchResultType.MRT_LOSE);
            img_background.color = _myResult.result.Value == MatchResult.MatchResultType.MRT_LOSE ? GalvaTor.Util.m_Instance.HexColor2RGBA("#406E9BFF") : GalvaTor.Util.m_Instance.HexColor2RGBA("#FFFFFFFF");
        }

        private void RemovePlayerResultPrefab()
        {
            // Destroy is deferred until the end of the frame, so childCount and GetChild(i) stay
            // valid while the loop runs.
            for (int i = 0, count = transform_playerList.childCount; i < count; i++)
            {
                UnityEngine.Object.Destroy(transform_playerList.GetChild(i).gameObject);
            }
            _playerResultArray = null;
        }

        private void CreatePlayerResultPrefab(int count)
        {
            _playerResultArray = new LadderResultPlayerPrefab[count];
            for (int i = 0; i < count; i++)
            {
                var resource        = Resources.Load("LadderResultPlayerPrefab") as GameObject;
                GameObject newPrefab = GameObject.Instantiate(resource);
                newPrefab.transform.SetParent(transform_playerList);
                // Rows step 83 units down from y 82, so rows 0, 1 and 2 land at 82, -1 and -84.
                newPrefab.transform.localPosition = new UnityEngine.Vector3(0, 82 - 83 * i, 0);
                _playerResultArray[i] = newPrefab.GetComponent<LadderResultPlayerPrefab>();

            }

        }

        /// <summary>
        /// Grade-based sorting applies only in the three User_ map modes; every other mode sorts by
        /// result.
        /// </summary>
        private bool IsRank()
        {
            var mapMode = MVP.Singleton<ModelManager>.Instance.CurrentMapMode;

            switch (mapMode)
            {
                case Map_Mode.User_Betting:
                case Map_Mode.User_Clover:
                case Map_Mode.User_Revival:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Both buttons lead to OutResultPage with different next types; clicks can only happen
        /// once CheckWaitRoomButton has made the buttons interactable.
        /// </summary>
        private void SetButtonEvent()
        {
            _buttonDisposables
                .Add(button_waitingRoom
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    OutResultPage(RESULT_NEXT_TYPE.WAITROOM);
                }));

            _buttonDisposables
                .Add(button_exit
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    OutResultPage(RESULT_NEXT_TYPE.QUIT);
                }));


            // Nesting means that disposing _disposables also disposes the click subscriptions.
            _disposables.Add(_buttonDisposables);
        }

        /// <summary>
        /// Every game player is pushed back to CharacterManager and the map is cleared before
        /// Release. The transition then receives waitTimeState as it stands at the click.
        /// </summary>
        private void OutResultPage(RESULT_NEXT_TYPE _nextType)
        {
            foreach (var gamePlayer in MGameManager.Instance.m_players)
            {
                MVP.Singleton<CharacterManager>.Instance.PushCharacter(gamePlayer.Value);
            }
            MGameManager.Instance.m_players.Clear();
            Release();
            SoundManager.Instance.PlaySound("ef_001");
            MainThreadDispatcher.StartCoroutine(MVP.Singleton<SceneTransitionManager>.Instance.TransitToLadderWaitingRoomFromLadderResultCoroutine(_nextType, waitTimeState));
        }

        /// <summary>
        /// Needs the rows to exist; the countdown calls this when it reaches zero.
        /// </summary>
        private void ChangeAllPlayerWaitState(PLAYERSTATE state)
        {
            for (int i = 0, count = _playerResultArray.Length; i < count; i++)
            {
                _playerResultArray[i].ChangePlayerState(state);
            }
        }

        /// <summary>
        /// Only the minute and second parts of the span are shown, e.g. 1 h 2 m 5 s displays as "02
        /// : 05". With under a second left, SetStriaghtWin(0) resets the streak view.
        /// </summary>
        private void MaintainStriaghtTime()
        {
            TimeSpan _time = _straightWinExpireTime - ServerTime.UtcNow;
            text_straightWinMaintimeValue.text = $"{_time.Minutes:D2} : {_time.Seconds:D2}";

            if (_time.TotalSeconds < 1)
            {
                _isAbleStriaghtTime = false;
                SetStriaghtWin(0);
            }
        }
    }
}
