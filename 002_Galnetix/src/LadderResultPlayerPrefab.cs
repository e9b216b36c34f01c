/*
 * Fills one row of a ladder match result screen from a single result slot. SetPlayerResult hides
 * the add-friend button, localizes the rank labels, applies the own-player highlight, picks a
 * background, shows a result icon or rank, and fills the common columns. It then fills the columns
 * for the game mode, which depend on whether the match is a team match. Last, it subscribes to the
 * room slot with the same slot number so the player picture and the room-state label keep updating
 * after the row is built. Each field names its child path under the prefab in its TransformPath
 * attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UnityEngine.UI;
using TMPro;
using GalvaTor;

public class LadderResultPlayerPrefab : MonoBehaviour
{
    [TransformPath("LayoutGroup/Text_NickName")]
    public Text text_nickName;
    [TransformPath("LayoutGroup/Text_Kill")]
    public TextMeshProUGUI text_kill;
    [TransformPath("LayoutGroup/Text_DeathOrSave")]
    public TextMeshProUGUI text_saveOrDeath;
    [TransformPath("LayoutGroup/Text_CloverOrSoulStone")]
    public TextMeshProUGUI text_cloverOrSoulStone;
    [TransformPath("LayoutGroup/Dividend/Center/Text_Dividend")]
    public TextMeshProUGUI text_Dividend;
    [TransformPath("LayoutGroup/LadderCoin/Center/Text_LadderCoin")]
    public TextMeshProUGUI text_ladderCoin;
    [TransformPath("LayoutGroup/LadderPoint/Center/Text_LadderPoint")]
    public TextMeshProUGUI text_ladderPoint;
    [TransformPath("LayoutGroup/PlayerState/Text_PlayerState")]
    public TextMeshProUGUI text_playerState;

    [TransformPath("GameResult/Image_LadderWin")]
    public Image img_winIcon;
    [TransformPath("GameResult/Image_LadderLose")]
    public Image img_loseIcon;
    [TransformPath("GameResult/Image_LadderDraw")]
    public Image img_drawIcon;
    /// <summary>
    /// Four rank markers, in order. SetGameResultIcon indexes this array directly by grade, so
    /// grade 0 activates "Rank/1", and a grade outside 0–3 makes the index throw.
    /// </summary>
    [TransformPath("GameResult/Rank/1", "GameResult/Rank/2", "GameResult/Rank/3", "GameResult/Rank/4")]
    public GameObject[] m_rankArray;
    [TransformPath("GameResult/Rank/1/Text", "GameResult/Rank/2/Text", "GameResult/Rank/3/Text", "GameResult/Rank/4/Text")]
    public TextMeshProUGUI[] text_rankArray;
    [TransformPath("GameResult/Out")]
    public TextMeshProUGUI text_out;
    [TransformPath("GameResult/Playing")]
    public TextMeshProUGUI text_playing;
    [TransformPath("PlayerIcon/Image_PlayerIconBG/Image_PlayerIcon")]
    public Image img_playerIcon;
    [TransformPath("Image_PlayerLevel")]
    public Image img_playerLevel;

    [TransformPath("Image_Background01")]
    public GameObject img_background_01;
    [TransformPath("Image_Background02")]
    public GameObject img_background_02;
    [TransformPath("Image_Background03")]
    public GameObject img_background_03;

    [TransformPath("PlayerIcon/Button_AddFriend")]
    public Button button_addFriend;

    [TransformPath("LayoutGroup/Dividend/Center/Image_Lucci")]
    public GameObject m_lucci;
    [TransformPath("LayoutGroup/Dividend/Center/Image_Cash")]
    public GameObject m_cash;

    [TransformPath("LayoutGroup/LadderCoin/Center/Image_LadderCoin")]
    public GameObject m_ladderCoin;

    [TransformPath("LayoutGroup/LadderPoint/Center/Image_Up")]
    public GameObject m_ladderUp;
    [TransformPath("LayoutGroup/LadderPoint/Center/Image_Down")]
    public GameObject m_ladderDown;

    [TransformPath("LayoutGroup/PlayerState/Image_WaitingRoom")]
    public GameObject m_waitingRoom;
    [TransformPath("LayoutGroup/PlayerState/Image_ResultRoom")]
    public GameObject m_resultRoom;
    [TransformPath("LayoutGroup/PlayerState/Image_OutRoom")]
    public GameObject m_outRoom;


    [TransformPath("LayoutGroup/Dividend")]
    public GameObject m_dividend;

    [TransformPath("PlayerMarkAni")]
    public GameObject m_myPlayerHighlight;
    [TransformPath("PlayerIcon/Image_MyPlayerHighlight")]
    public GameObject m_myPlayerIconHighlight;

    /// <summary>
    /// _index is the row position, used only to alternate backgrounds in individual matches; _isTie
    /// suppresses the rank marker and lets the win/lose/draw icons show instead. The mode-specific
    /// setters only activate their own columns and never hide columns activated by another mode.
    /// </summary>
    public void SetPlayerResult(int _index, bool _isTie, ixtaro.ReactiveResultSlotInfo _data, ixtaro.ReactiveSCMatchResult.PVP_RESULT_GAME_MODE _gameType, ixtaro.MatchType _playerType)
    {
        button_addFriend.gameObject.SetActive(false);

        LocalizingText();
        CheckIsMyPlayer(_data.isMe.Value);
        ChangeBackground(_index, _playerType, _data.slotNo.Value, _data.teamNo.Value);
        SetGameResultIcon(_data, _isTie, _playerType);

        // Picks a medal for each block of five levels, zero-padded to three digits: levels 1–5
        // give "Icon/ClassMedal/001", level 6 gives 002, and level 23 gives (22)/5+1 = 5, so 005.
        img_playerLevel.sprite = Util.m_Instance.Get_Sprite(string.Format("Icon/ClassMedal/{0:D3}", (_data.user_level.Value - 1) / 5 + 1));
        text_nickName.text = _data.nickname.Value;
        // Appending string.Empty turns the integer into its text, the same pattern used for every
        // numeric column here.
        text_kill.text = _data.kills.Value + string.Empty;
        text_ladderCoin.text = _data.ladder_coin_delta.Value + string.Empty;
        SetLadderPoint(_data.ladder_score_delta.Value);
        // BAT_CASH and BAT_LUCCI do not check the match type. Any mode not listed leaves the
        // mode-specific columns as they are.
        switch (_gameType)
        {
            case ixtaro.ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.NORMAL:
                if (_playerType == ixtaro.MatchType.MT_TEAM_PAIR || _playerType == ixtaro.MatchType.MT_TEAM_SOLO)
                {
                    SetNormalTeam(_data);
                }
                else
                {
                    SetNormalIndividual(_data);
                }

                break;
            case ixtaro.ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.BAT_CASH:
                SetCashIndividual(_data);
                break;
            case ixtaro.ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.BAT_LUCCI:
                SetLucciIndividual(_data);
                break;

            case ixtaro.ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.CLOVER:
                if (_playerType == ixtaro.MatchType.MT_TEAM_PAIR || _playerType == ixtaro.MatchType.MT_TEAM_SOLO)
                {
                    SetCloverTeam(_data);
                }
                else
                {
                    SetCloverIndividual(_data);
                }


                break;

            case ixtaro.ReactiveSCMatchResult.PVP_RESULT_GAME_MODE.REVIVAL:
                if (_playerType == ixtaro.MatchType.MT_TEAM_PAIR || _playerType == ixtaro.MatchType.MT_TEAM_SOLO)
                {
                    SetRevivalTeam(_data);
                }
                else
                {
                    SetRevivalIndividual(_data);
                }


                break;
        }

        // 어느 게임이든 구현부이기 때문에 슬롯 갯수는 동일하기 때문에 여기서 구독
        MVP.DisposableExtension.DisposeLayoutWith(ixtaro.ReactivePVPGameStateController.Observe_Slot(MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo, new IntReactiveProperty(_data.slotNo.Value)).Where((ixtaro.ReactiveMatchSlotInfo slot) => { return slot != null; }).SelectMany((ixtaro.ReactiveMatchSlotInfo slot) => slot.platform_picture).ObserveOnMainThread().Subscribe(OnPicture), this);
        // Combines the three bool streams in the order available, availableSpecified, stay;
        // CheckPlayerState reads the list by those positions. CombineLatest emits only once all
        // three have produced a value, and again on any later change.
        MVP.DisposableExtension.DisposeLayoutWith(ixtaro.ReactivePVPGameStateController.Observe_Slot(MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo, new IntReactiveProperty(_data.slotNo.Value)).Where((ixtaro.ReactiveMatchSlotInfo slot) => { return slot != null; }).SelectMany((ixtaro.ReactiveMatchSlotInfo slot) => Observable.CombineLatest<bool>(slot.available, slot.availableSpecified, slot.stay)).Subscribe(CheckPlayerState), this);
    }

    private void SetPlayerData()
    {

    }

    private void LocalizingText()
    {
        for (int i = 0, j = text_rankArray.Length; i < j; i++)
        {
            // Fetches the localized ordinal pattern and removes its "{0}" placeholder, leaving
            // only the text around the number. All four rank texts get the same string.
            text_rankArray[i].text = Galnetix.I18N.Get("{0}_TH").Replace("{0}", string.Empty);
        }
    }
    private void SetGameResultIcon(ixtaro.ReactiveResultSlotInfo _data, bool _isTie, ixtaro.MatchType _playerType)
    {
        // A result icon shows only when its result matches and the row is not ranked: no grade, a
        // team match, or a tie. For example, a graded individual win without a tie hides the win
        // icon and shows the rank marker instead.
        img_winIcon.gameObject.SetActive(_data.result.Value == ixtaro.MatchResult.MatchResultType.MRT_WIN && (!_data.gradeSpecified.Value || _playerType == ixtaro.MatchType.MT_TEAM_SOLO || _playerType == ixtaro.MatchType.MT_TEAM_PAIR || _isTie));
        img_loseIcon.gameObject.SetActive(_data.result.Value == ixtaro.MatchResult.MatchResultType.MRT_LOSE && (!_data.gradeSpecified.Value || _playerType == ixtaro.MatchType.MT_TEAM_SOLO || _playerType == ixtaro.MatchType.MT_TEAM_PAIR || _isTie));
        img_drawIcon.gameObject.SetActive(_data.result.Value == ixtaro.MatchResult.MatchResultType.MRT_DRAW && (!_data.gradeSpecified.Value || _playerType == ixtaro.MatchType.MT_TEAM_SOLO || _playerType == ixtaro.MatchType.MT_TEAM_PAIR || _isTie));
        // Playing and quit rows get only their text marker, because the three result icons require
        // win, lose or draw.
        text_playing.gameObject.SetActive(_data.result.Value == ixtaro.MatchResult.MatchResultType.MRT_PLAYING);
        text_out.gameObject.SetActive(_data.result.Value == ixtaro.MatchResult.MatchResultType.MRT_QUIT);

        // A rank marker is shown only for a finished row in a graded individual match that is not
        // a tie; this is the exact case the icon conditions above exclude.
        if (_data.result.Value != ixtaro.MatchResult.MatchResultType.MRT_PLAYING && _data.result.Value != ixtaro.MatchResult.MatchResultType.MRT_QUIT)
        {
            if (_data.gradeSpecified.Value && _playerType != ixtaro.MatchType.MT_TEAM_SOLO && _playerType != ixtaro.MatchType.MT_TEAM_PAIR)
            {
                if (_isTie == false)
                {
                    m_rankArray[_data.grade.Value].SetActive(true);
                }
            }
        }
    }

    // 배경 스프라이트 변경
    private void ChangeBackground(int index, ixtaro.MatchType _playerType, int slotNo, int teamNo)
    {
        // Team matches colour by team: team 0 gets background 01 and any other team gets 03.
        // Individual matches alternate by row, so indexes 0 and 2 get 01 and indexes 1 and 3 get
        // 02. Any other match type leaves the backgrounds unchanged.
        switch (_playerType)
        {
            case ixtaro.MatchType.MT_TEAM_SOLO:
            case ixtaro.MatchType.MT_TEAM_PAIR:
                img_background_01.SetActive(teamNo == 0);
                img_background_03.SetActive(!(teamNo == 0));
                img_background_02.SetActive(false);

                break;
            case ixtaro.MatchType.MT_INDIVIDUAL_2:
            case ixtaro.MatchType.MT_INDIVIDUAL_3:
            case ixtaro.MatchType.MT_INDIVIDUAL_4:
                img_background_01.SetActive(index % 2 == 0);
                img_background_02.SetActive(index % 2 == 1);
                img_background_03.SetActive(false);
                break;
        }
    }

    private void CheckIsMyPlayer(bool _isMyPlayer)
    {
        m_myPlayerHighlight.SetActive(_isMyPlayer);
        m_myPlayerIconHighlight.SetActive(_isMyPlayer);
        // The own player's row uses one text colour and every other row uses another.
        // text_playerState is not recoloured here, because ChangePlayerState sets its colour for
        // each state.
        Color32 textColor = _isMyPlayer ? Util.m_Instance.HexColor2RGBA("#5200FFFF") : Util.m_Instance.HexColor2RGBA("#0260AAFF");
        text_nickName.color = textColor;
        text_kill.color = textColor;
        text_saveOrDeath.color = textColor;
        text_cloverOrSoulStone.color = textColor;
        text_Dividend.color = textColor;
        text_ladderCoin.color = textColor;
        text_ladderPoint.color = textColor;

        text_kill.color = textColor;
    }

    // 래더 점수 출력
    private void SetLadderPoint(int pointValue)
    {
        // Only the sign picks the arrow: +5 shows the up arrow with "5" (no plus sign), 0 shows no
        // arrow, and -12 shows the down arrow with "-12".
        if (pointValue > 0)
        {
            m_ladderUp.SetActive(true);
            m_ladderDown.SetActive(false);
        }
        else if (pointValue == 0)
        {
            m_ladderUp.SetActive(false);
            m_ladderDown.SetActive(false);
        }
        else
        {
            m_ladderUp.SetActive(false);
            m_ladderDown.SetActive(true);
        }

        text_ladderPoint.text = pointValue.ToString();
    }

    // 개인전
    private void SetNormalIndividual(ixtaro.ReactiveResultSlotInfo result)
    {

    }

    // 팀전
    private void SetNormalTeam(ixtaro.ReactiveResultSlotInfo result)
    {
        // Team matches show the saves count in the shared save/death column.
        text_saveOrDeath.gameObject.SetActive(true);

        text_saveOrDeath.text = result.saves.Value + string.Empty;
    }

    // 개인전 - 루치전
    private void SetLucciIndividual(ixtaro.ReactiveResultSlotInfo result)
    {
        // Turns on the dividend group and its lucci icon; the amount comes from the lucci field.
        m_dividend.SetActive(true);
        m_lucci.SetActive(true);

        text_Dividend.text = result.lucci.Value + string.Empty;
    }

    // 개인전 - 캐시전
    private void SetCashIndividual(ixtaro.ReactiveResultSlotInfo result)
    {
        // Same dividend group as the lucci mode, but with the cash icon and the cash amount.
        m_dividend.SetActive(true);
        m_cash.SetActive(true);

        text_Dividend.text = result.cash.Value + string.Empty;
    }

    // 개인전
    private void SetCloverIndividual(ixtaro.ReactiveResultSlotInfo result)
    {
        // Individual clover matches show only the clover count; the team version also shows saves.
        text_cloverOrSoulStone.gameObject.SetActive(true);

        text_cloverOrSoulStone.text = result.clovers.Value + string.Empty;
    }

    // 팀전  
    private void SetCloverTeam(ixtaro.ReactiveResultSlotInfo result)
    {
        text_cloverOrSoulStone.gameObject.SetActive(true);
        text_saveOrDeath.gameObject.SetActive(true);

        text_cloverOrSoulStone.text = result.clovers.Value + string.Empty;
        text_saveOrDeath.text = result.saves.Value + string.Empty;
    }

    // 개인전
    private void SetRevivalIndividual(ixtaro.ReactiveResultSlotInfo result)
    {
        // Revival mode reuses the save/death column for deaths, and the team variant shows the
        // same value.
        text_saveOrDeath.gameObject.SetActive(true);

        text_saveOrDeath.text = result.deaths.Value + string.Empty;
    }

    // 팀전 
    private void SetRevivalTeam(ixtaro.ReactiveResultSlotInfo result)
    {
        text_saveOrDeath.gameObject.SetActive(true);

        text_saveOrDeath.text = result.deaths.Value + string.Empty;
    }

    // 플레이어 상태 변경.
    public void ChangePlayerState(PLAYERSTATE state)
    {
        // Each handled state activates exactly one of the three room icons and sets the label text
        // and its colour. Any other value leaves the icons and label as they were.
        switch (state)
        {
            case PLAYERSTATE.PLAYERSTATE_WAITROOM:
                m_waitingRoom.SetActive(true);
                m_resultRoom.SetActive(false);
                m_outRoom.SetActive(false);

                text_playerState.text = Galnetix.I18N.Get("LADDERRESULT:RESULT_INFO_WAITINGROOM");

                text_playerState.color = Util.m_Instance.HexColor2RGBA("E69400FF");

                break;
            case PLAYERSTATE.PLAYERSTATE_RESULTROOM:
                m_waitingRoom.SetActive(false);
                m_resultRoom.SetActive(true);
                m_outRoom.SetActive(false);

                text_playerState.text = Galnetix.I18N.Get("LADDERRESULT:RESULT_INFO_RESULTROOM");

                text_playerState.color = Util.m_Instance.HexColor2RGBA("008DE6FF");

                break;
            case PLAYERSTATE.PLAYERSTATE_OUTROOM:
                m_waitingRoom.SetActive(false);
                m_resultRoom.SetActive(false);
                m_outRoom.SetActive(true);

                text_playerState.text = Galnetix.I18N.Get("LADDERRESULT:RESULT_INFO_EXIT");

                text_playerState.color = Util.m_Instance.HexColor2RGBA("78A6C3FF");
                break;
        }
    }

    private void OnPicture(string picture)
    {
        // Requests the sprite for the picture value. A null sprite keeps the current icon, an
        // error is logged both as a message and as an exception, and the request's disposable is
        // passed to DisposeLayoutWith with this component.
        MVP.DisposableExtension.DisposeLayoutWith(MVP.MonoSingleton<MVP.WWWImageManager>.Instance.Get(picture, sprite =>
        {
            if (sprite != null)
            {
                img_playerIcon.sprite = sprite;
            }
        }, ex =>
        {
            Debug.LogError(ex);
            Debug.LogException(ex);
        }), this);
    }

    /// <summary>
    /// Reads the combined flags by position. available with a specified flag and no stay means out;
    /// not available with no stay means result room; not available with stay means waiting room.
    /// Every other combination falls back to the result room, including availableSpecified false or
    /// available together with stay.
    /// </summary>
    private void CheckPlayerState(IList<bool> state)
    {
        var available = state[0];
        var availableSpecified = state[1];
        var stay = state[2];

        if (available == true && availableSpecified != false && stay == false)
        {
            ChangePlayerState(PLAYERSTATE.PLAYERSTATE_OUTROOM);
        }
        else if (available == false && availableSpecified != false && stay == false)
        {
            ChangePlayerState(PLAYERSTATE.PLAYERSTATE_RESULTROOM);
        }
        else if (available == false && availableSpecified != false && stay != false)
        {
            ChangePlayerState(PLAYERSTATE.PLAYERSTATE_WAITROOM);
        }
        else
        {
            ChangePlayerState(PLAYERSTATE.PLAYERSTATE_RESULTROOM);
        }
    }
}
