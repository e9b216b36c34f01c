/*
 * Runs one in-game match scene as a singleton MonoBehaviour. Start sets the mode flags from the
 * scene type and the tutorial mode, then a loading coroutine builds stage data, grid managers,
 * players and the map before entering Init. Every state change goes through SetGameState, which
 * stores the state, raises m_gameStateChangeDelegate and then runs OnFinishChangeState; that is
 * how the Loading → Init → CountDown → Start → Play chain and the end states move forward, and how
 * the tutorial step lists start. In real PVP, input is sent through the Send* methods and the
 * matching Receive* methods apply the results, polling frame by frame for bubble IDs that are not
 * registered yet; in other modes most Send* methods act locally. The class also counts taken
 * items, experience, kills and broken blocks for the end-of-stage request.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Galnetix;
using ixtaro;
using PririRix;
using MVP;
using GalvaTor;
using protocolib;
using UniLinq;
using Random = UnityEngine.Random;
using UniRx;
using UnityEngine.UI;

public class MGameManager : MonoBehaviour
{
	/// <summary>
	/// Ordered steps of whichever tutorial was loaded. Each step hands control on by calling its
	/// Play*TutorialScript method, either directly, after a timed wait, from a talk or touch
	/// callback, or when a watched unit or position condition is met. Both tutorial loaders append
	/// to this one list, and Start runs at most one of them per scene.
	/// </summary>
	private List<UnityEngine.Events.UnityAction> m_tutorialScripts = new List<UnityEngine.Events.UnityAction>();
	/// <summary>
	/// -1 means no step has run yet, because the first Play*TutorialScript call increments it to 0
	/// before invoking. Deferred callbacks copy this value when they are created and compare it
	/// later, so they do nothing once the tutorial has moved past their step.
	/// </summary>
	private int m_currentTutorialIndex = -1;
	/// <summary>
	/// Set by SetQuestClear when a clear arrives outside Play, together with m_waitClearTarget, so
	/// FailPopupRevive can replay that clear with the same target once play is back.
	/// </summary>
	private bool m_isClearMission;
	private Script_Target m_waitClearTarget;

    /// <summary>
    /// Becomes true when the clear request is acknowledged, or at once when no request is sent;
    /// ShowPVEEndAni does not finish until this is true.
    /// </summary>
    private bool m_isReadyResult;

    /// <summary>
    /// Values are assigned only through SetGameState. OnFinishChangeState acts on Init, Start,
    /// Resume, Clear, BossClear, GameClear, Win, Lose and Draw; the other states only change input
    /// settings and notify listeners.
    /// </summary>
    public enum GameState
    {
        Loading,
        Init,
        CountDown,
        Start,
        Play,
        Pause,
        Resume,
        FailPopup,
        BossClear,
        Clear,
		Fail,
		GameClear,
        Win,
        Lose,
        Draw,
        ResultRank,
    }


	/// <summary>
	/// Filled from the PVP start info duration in LoadMapData, and only for real PVP games.
	/// </summary>
	public int m_maxGameTime { get; set; }

	/// <summary>
	/// When true in real PVP, SendDirectionChange applies the move locally before sending it
	/// instead of leaving the move to the server message.
	/// </summary>
	private bool _isPVPSelfMove = false;
	public bool m_isPVPSelfMove
	{
		get
		{ return _isPVPSelfMove; }
		set
		{
			_isPVPSelfMove = value;
		}
	}

	/// <summary>
	/// Spaces by ID, filled only in real PVP. AddSpace ignores an ID it already holds, so the first
	/// space registered for an ID is the one kept.
	/// </summary>
	private Dictionary<int, MSpace> m_serverSpaceMap = new Dictionary<int, MSpace>();
	public void AddSpace(MSpace space)
	{
		if (isReal == false)
			return;

		if (isPVP == false)
			return;

		if (m_serverSpaceMap.ContainsKey(space.m_spaceID))
			return;

		m_serverSpaceMap.Add(space.m_spaceID, space);
	}

	public MSpace GetSpace(int id)
	{
		// The indexer throws KeyNotFoundException for an ID never added, which includes every ID
		// outside real PVP.
		return m_serverSpaceMap[id];
	}

	/// <summary>
	/// Maps server bubble IDs to local bubbles, so Receive* messages that name a bubble by ID can
	/// find it. BubbleBurst removes entries; RemoveAllBubble does not.
	/// </summary>
	private Dictionary<int , MBubble> m_bubbleDictionary = new Dictionary<int, MBubble>();

	public void AddBubble(MBubble bubble , int bubbleID)
	{
		// Dictionary.Add throws ArgumentException if the ID is already registered.
		m_bubbleDictionary.Add(bubbleID , bubble);
	}

	public MBubble GetBubble(int bubbleID)
	{
		// Returns null for an unknown ID. The BubbleBurst, BubbleThrow and BubblePush coroutines
		// rely on that null and retry every frame until ReceiveBubbleMake registers the ID.
		if(m_bubbleDictionary.ContainsKey(bubbleID) == false)
		{
			return null;
		}
		return m_bubbleDictionary[bubbleID];
	}

	public void RemoveBubble(int bubbleID)
	{
		m_bubbleDictionary.Remove(bubbleID);
	}

	public void RemoveAllBubble()
	{
		// Calls OnEndUse on each registered bubble but leaves every entry in the dictionary.
		foreach (var v in m_bubbleDictionary)
		{
			v.Value.OnEndUse();
		}
	}

	public void LoadPVPPlayer(ref List<StructPlayer> players)
	{
		// Builds one StructPlayer per occupied room slot and skips slots reported as available.
		// The slot index is used as UID and as room slot index, so with slots 0 and 2 occupied the
		// UIDs are 0 and 2 and m_players keys have a gap. The slot flagged as me sets m_ownerUID.
		for (int i = 0; i < ModelManager.Instance.PVPRoomMatchInfo.Value.slots.Count; i++)
		{
			var slot = ModelManager.Instance.PVPRoomMatchInfo.Value.slots[i];
			if (ReactiveMatchSlotInfoController.IsAvailable(slot))
				continue;

			int characterID = (int)ReactiveMatchSlotInfoController.GetCharacterId(slot);
			int enhancedLevel = (int)ReactiveMatchSlotInfoController.GetCharacterPuzzleEnhancedLevel(slot);
			// Each part has a fixed value when the slot carries no item: bubble 60000 with class
			// 1, hat and wing 0 with class 1, the sha part 0 with class 0. With an item, the item
			// id, class id and skill list are copied and cast to int.
			StructParts bubble = new StructParts(60000, 1);
			if (slot.bubble.Value != null)
			bubble = new StructParts((int)slot.bubble.Value.item_id.Value, (int)slot.bubble.Value.class_id.Value, slot.bubble.Value.skills.Select(value => (int)value).ToArray());
			StructParts head = new StructParts(0, 1);
			if (slot.hat.Value != null)
			head = new StructParts((int)slot.hat.Value.item_id.Value, (int)slot.hat.Value.class_id.Value, slot.hat.Value.skills.Select(value => (int)value).ToArray());
			StructParts body = new StructParts(0, 1);			
			if (slot.wing.Value != null)
			body = new StructParts((int)slot.wing.Value.item_id.Value, (int)slot.wing.Value.class_id.Value, slot.wing.Value.skills.Select(value => (int)value).ToArray());
			StructParts shashasha = new StructParts(0, 0);
			if (slot.sha.Value != null)
			shashasha = new StructParts((int)slot.sha.Value.item_id.Value, (int)slot.sha.Value.class_id.Value, slot.sha.Value.skills.Select(value => (int)value).ToArray());
			int pet = 0;
			int UID = i;
			if (slot.me.Value)
				m_ownerUID = UID;

			// Character level is passed as 0 here; LoadPlayers sets the real level afterwards
			// through SetCharacterData.
			StructPlayer player = new StructPlayer(UID, (byte)i, characterID, 0, enhancedLevel, shashasha, bubble, head, body, pet);
			players.Add(player);
		}
	}
	
	public void LoadStoryPlayer(ref List<StructPlayer> players)
	{
		// Adds a single player with UID 0, built from the status record of the active character
		// slot. The slot number is cast to byte as the room slot index. m_ownerUID is not changed
		// here, so owner matching in LoadPlayers uses whatever value it already holds, 0 by
		// default.
		var ownerCharacterID = ModelManager.Instance.ActiveCharacterId.Value;
        var ownerCharacterSlot = ModelManager.Instance.ActiveCharacterSlot.Value;

        var ownerLevel = ModelManager.Instance.CharacterStatusRecords[ownerCharacterSlot].char_level.Value;
        var ownerEnhancedLevel = ModelManager.Instance.CharacterStatusRecords[ownerCharacterSlot].char_enhanced_level.Value;
        var ownerShashasha = new StructParts(ReactivePbCharacterController.GetShashashaItem(ModelManager.Instance.CharacterStatusRecords[ownerCharacterSlot]));
        var ownerBubble = new StructParts(ReactivePbCharacterController.GetBubbleItem(ModelManager.Instance.CharacterStatusRecords[ownerCharacterSlot]));
        var ownerHead = new StructParts(ReactivePbCharacterController.GetHatItem(ModelManager.Instance.CharacterStatusRecords[ownerCharacterSlot]));
        var ownerBody = new StructParts(ReactivePbCharacterController.GetWingItem(ModelManager.Instance.CharacterStatusRecords[ownerCharacterSlot]));
        var ownerPet = 0;

		players.Add(new StructPlayer(0, (byte)ownerCharacterSlot, ownerCharacterID, ownerLevel, ownerEnhancedLevel, ownerShashasha, ownerBubble, ownerHead, ownerBody, ownerPet));
	}

	/// <summary>
	/// Level-up effect created only outside PVP in LoadGameCoroutine and destroyed with
	/// DestroyImmediate in OnDestroy.
	/// </summary>
	public GameObject m_levelEffect { get; private set; }
	//스피드 모드
	public float m_shortTouchValue
	{
		get
		{
			// Stored in PlayerPrefs under a fixed key; a read falls back to 0.25 when nothing has
			// been stored yet.
			return PlayerPrefs.GetFloat("m_shortTouchValue" , 0.25f);
		}
		set
		{
			PlayerPrefs.SetFloat("m_shortTouchValue" , value);
		}
	}
	
	public enum ShortTouchType
	{
		Normal,  //기본
		Distance,//거리
		Position,//행동포인트
	}

	public ShortTouchType m_shortTouchType
	{
		get
		{
			// Stored as the enum's int value; a key that was never written reads back as Normal.
			return (ShortTouchType)PlayerPrefs.GetInt("m_shortTouchType" , (int)ShortTouchType.Normal);
		}
		set
		{
			PlayerPrefs.SetInt("m_shortTouchType" , (int)value);
		}
	}

	/// <summary>
	/// Only SetGameState writes this, so reading it inside a state listener already gives the new
	/// state.
	/// </summary>
	public GameState m_gameState { get; private set; }

	public delegate void GameStateChangeDelegate(GameState state);

	/// <summary>
	/// Listeners run before OnFinishChangeState, so they see a state before its follow-up actions,
	/// which can change the state again in the same call.
	/// </summary>
	public event GameStateChangeDelegate m_gameStateChangeDelegate;

	/// <summary>
	/// Set in the constructor and cleared in OnDestroy only while it still points at this object,
	/// so destroying an older instance does not clear a newer one.
	/// </summary>
	private static MGameManager m_instance;
	private int _serverTime;

	/// <summary>
	/// Accepts only values that do not go down: a value below the stored one is logged as an error
	/// and dropped, so 1200 followed by 1100 keeps 1200. CheckGameTime uses it as the lower bound
	/// for the local game clock.
	/// </summary>
	public int m_serverTime
	{
		get
		{
			return _serverTime;
		}
		set
		{
			if (_serverTime > value)
			{
				Debug.LogError("넌 뭐니? : " + _serverTime + " , " + value);
				return;
			}

			_serverTime = value;
		}
	}

	/// <summary>
	/// Character level and exp used in place of server data for test games and for the PVP tutorial
	/// players.
	/// </summary>
	public int m_playerLevel = 0;
	public int m_playerExp = 0;

	//인게임
	public bool isReal = false;
	//PVP
	public bool isPVP = false;

	/// <summary>
	/// In test games, selects whether the mapset and stage number come from Global.g_Mapset and
	/// Global.g_Stage instead of m_chapter and m_mapNumber.
	/// </summary>
	public bool isControlBuild = false;
	/// <summary>
	/// When true, CountDownCoroutine moves to Start at once with no sounds or countdown object;
	/// both tutorial loaders set it before GameInit.
	/// </summary>
	public bool isSkipCountDown = false;

	/// <summary>
	/// Passed to Invoke in OnFinishChangeState when BossClear is entered, after which
	/// SetGameStateClear runs.
	/// </summary>
	private float m_bossClearEndTime = 8f;//보스 트리거 클리어, 보스 처치후 실제로 클리어가 되는시간

	/// <summary>
	/// Decides enemy relations in IsEnemy. Real games overwrite it from the room match info at the
	/// start of LoadGameCoroutine; the PVP tutorial sets MT_TEAM_SOLO.
	/// </summary>
	public MatchType m_matchType = MatchType.MT_TEAM_SOLO;

	public GameObject m_countDown;
	public InGameEndAni m_inGameEndAni;

	public MGameManager()
	{
		// Registers the singleton at construction, so Instance points to the most recently
		// constructed MGameManager even before its Start runs.
		m_instance = this;
	}

	public MPlayer m_owner
	{
		set
		{
			// Setting the owner also pushes its slot data to the controller slot and passive
			// panels once GameUIManager is initialised, and its data to the Mine panel whenever
			// that panel exists. ChangeOnwer and the player loaders rely on this to refresh the
			// UI.
			_owner = value;
			if (GameUIManager.Instance.m_isInit)
			{

				GameUIManager.Instance.m_Controller.m_Slot.Set_Data(_owner.m_slot);
				GameUIManager.Instance.m_Information.m_Passive.Set_Data(_owner.m_slot);
			}

			if (GameUIManager.Instance.m_Information.m_Mine != null)
				GameUIManager.Instance.m_Information.m_Mine.Set_Data(_owner);
		}
		get
		{
			return _owner;
		}
	}

	private MPlayer _owner;

	public GameObject m_bird;
	private bool _isMaster = false;
	public bool m_isMaster
	{
		set
		{
			_isMaster = value;
		}

		get
		{
			// Outside real PVP this always reads true, so every master-only branch runs in solo,
			// test and tutorial games; in real PVP it returns the flag written by
			// RoomChangeSlotDelegate.
			if (isReal == false || isPVP == false)
				return true;
			return _isMaster;
		}
	}

	/// <summary>
	/// Players keyed by UID. UIDs come from the StructPlayer data and can have gaps, so code that
	/// indexes this dictionary by slot, object id or result id needs those keys to exist.
	/// </summary>
	public Dictionary<int, MPlayer> m_players = new Dictionary<int, MPlayer>();
	
	public Map_Mode m_mode;
	public Map_Mapset m_chapter;
	public int m_mapNumber;
	public int m_stageLevel;

	/// <summary>
	/// Player descriptions read by LoadPlayers. Real games clear and rebuild it; test games use
	/// whatever was placed in it before loading.
	/// </summary>
	public List<StructPlayer> m_structPlayers = new List<StructPlayer>();
	/// <summary>
	/// The player whose UID matches this value becomes m_owner during loading; ChangeOnwer rewrites
	/// it when switching characters.
	/// </summary>
	public int m_ownerUID; 

	private void CheckGameMode()
	{
        // Sets isPVP and isReal from the scene type. For Undefined the flags change only when a
        // tutorial object exists, and both become false; without one the fields keep the values
        // they already hold.
        var inGameType = MVP.ModelManager.Instance.CurrentInGameSceneType;
        switch (inGameType)
        {
            case InGameSceneType.PVP:
                isPVP = true;
                isReal = true;
                break;
            case InGameSceneType.PVE:
                isPVP = false;
                isReal = true;
                break;
            case InGameSceneType.Undefined:
                if (UITutorial.Instance != null)
                {
                    isPVP = false;
                    isReal = false;
                }
                break;
        }
	}

	void Start()
	{
		// Flags are set first because every loader branches on isPVP and isReal. Only BaseTutorial
		// and PVPTutorial have their own loaders; no tutorial, None, ForcePVETutorial and any
		// other mode all go through GameLoading.
		CheckGameMode();

        if (UITutorial.Instance == null)
        {
            GameLoading();
		}
		else
		{
			switch (UITutorial.Instance.m_tutorialMode)
			{
			case UITutorial.TutorialMode.None:
				GameLoading();
				break;
			case UITutorial.TutorialMode.BaseTutorial:
				GameLoadingBaseTutorial();
				break;
			case UITutorial.TutorialMode.PVPTutorial:
				GameLoadingPVPTutorial();
				break;
			case UITutorial.TutorialMode.ForcePVETutorial:
				GameLoading();
				break;
			default:
				GameLoading();
				break;
			}
		}
	}


	private void OnEnable()
	{
		
	}

	private void OnDisable()
	{
		// Restores normal time so that a pause, which sets timeScale to 0, does not remain in
		// effect after this object is disabled.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Local positions under m_bird where ShowBird places the flying object, chosen at random each
	/// time it appears.
	/// </summary>
	public List<Vector3> birdPositions;
	private string[] birdAnis = new string[]{"Idle", "Idle2", "Idle3"};

	private void GameLoadingBaseTutorial()
	{
		// The step runner subscribes before any state change, so it is already listening when the
		// Start state fires after loading.
		m_gameStateChangeDelegate += OnChangeGameSateBaseTutorial;

		Time.timeScale = 1f;
		SetGameState(GameState.Loading);

		// The step list is filled right after the loading coroutine starts; the Start state that
		// runs the first step is reached only after loading has finished.
		StartCoroutine(LoadGameBaseTutorial());
		LoadBaseTutorialScript();
	}

	private void LoadBaseTutorialScript()
	{
		// Appends the base tutorial steps in order. Later steps reuse what earlier ones set up,
		// such as the bubble and items at fixed tiles and the monster addressed as
		// m_monsterList[0], so reordering steps changes which objects exist when each runs. Steps
		// between GamePause and GameResume wait with WaitForRealSeconds rather than
		// WaitForSceonds.
		m_currentTutorialIndex = -1;

		// First step: selects controller option 0, calls SetControl(false, true) on the owner and
		// moves on after 1.5 seconds.
		m_tutorialScripts.Add(() =>
		{
			GameUIManager.Instance.m_Controller.m_Select.OnSelect(0);
			m_owner.SetControl(false, true);
			
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.m_tutorialControllerPopup.Show();
			StartCoroutine(UITutorial.Instance.WaitForSceonds(2f, PlayBaseTutorialScript));
			// The tutorial log messages sent in these steps mark progress points; they do not
			// affect which step runs next.
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.MAKE_BUBBLE);
		});

		m_tutorialScripts.Add(() =>
		{
			// Waits for a full-screen touch before closing the controller popup in the next step.
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, PlayBaseTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(false);
			UITutorial.Instance.m_tutorialControllerPopup.Close();

			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.ShowTalk("Talk_BaseTutorial_0000", PlayBaseTutorialScript);
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.MOVE);

		});

		m_tutorialScripts.Add(() =>
		{
			// Each SetController call shows one control with the given flags; the movement control
			// is introduced first and the select control a few steps later.
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			m_owner.SetControl(false, true);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.MOVE_MOVEMENT);
		});

		m_tutorialScripts.Add(() =>
		{
			// The focus circle and talk bubble coordinates in these steps are fixed UI positions
			// next to the control being explained.
			UITutorial.Instance.m_focusCircle.Show(new Vector2(-419, -190), new Vector2(3.4f, 3.4f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 0, new Vector3(-220, -20, 0) , MDirection.Direction.LeftDown);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(2.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, false);
			m_owner.SetControl(false, true);
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			UITutorial.Instance.m_focusCircle.Close();

			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Select, true, true);
			m_owner.SetControl(false, true);

			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.MOVE_SELECT);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_focusCircle.Show(GameUIManager.Instance.m_Controller.m_Select.m_Transform.localPosition, new Vector2(1.2f, 1.2f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 1, new Vector3(422, -115, 0) , MDirection.Direction.RightUp);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(2.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			// Clears the tutorial UI objects and continues straight away, without a wait.
			UITutorial.Instance.CancelAllObject();
			PlayBaseTutorialScript();
		});

		m_tutorialScripts.Add(() =>
		{
			m_owner.SetControl(true, true);
			UITutorial.Instance.m_tutorialDragHand.Show();
			UITutorial.Instance.m_focusCircle.Show(GameUIManager.Instance.m_Controller.m_Select.m_Transform.localPosition, new Vector2(1.2f, 1.2f));

			// The index of this step is copied so the move callback below does nothing if the
			// tutorial has already moved on when the owner finally enters the Move state.
			int tutorialLevel = m_currentTutorialIndex;
			UnityEngine.Events.UnityAction action = () =>
			{
				if (tutorialLevel != m_currentTutorialIndex)
					return;

				UITutorial.Instance.m_tutorialDragHand.Close();
				UITutorial.Instance.m_tutorialTalkBubble.Close();
				// After the first move, a button-type touch skip is shown; pressing it locks
				// control again, closes the focus circle and talk bubble and advances.
				UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.Button, () =>
				{
					NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.MOVE_END);
					m_owner.SetControl(false, true);
					UITutorial.Instance.m_focusCircle.Close();
					UITutorial.Instance.m_tutorialTalkBubble.Close();
					PlayBaseTutorialScript();
				});
			};

			// Starts waiting for the owner to enter the Move state while the talk bubble and both
			// controls are shown below.
			StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_owner, MUnit.State.Move, action));

			UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 2, new Vector3(422, -115, 0), MDirection.Direction.RightUp);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Select, true, false);
		});

		m_tutorialScripts.Add(() =>
		{
			// Reports the chosen controller type once movement practice is over, before the next
			// talk.
			NetworkManager.Instance.TcpSendControllerType();

			m_owner.SetControl(true, true);
			UITutorial.Instance.CancelAllObject();
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.ShowTalk("Talk_BaseTutorial_0001", PlayBaseTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			// Fades to black; the 0.6-second wait is slightly longer than the 0.5-second fade, so
			// the next step teleports while the screen is dark.
			MScriptManager.Instance.ScreenFadeIn(Color.black, 0.5f);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.6f, PlayBaseTutorialScript));			
		});

		m_tutorialScripts.Add(() =>
		{
            UITutorial.Instance.SetBackground(false);
			// Moves the owner to tile (4,5), switches to map index 1, sets the screen area and
			// camera target, then fades back in.
			m_owner.Teleport(new Point2D(4, 5));
			MScriptManager.Instance.SetMapIndex(1);
			MScriptManager.Instance.ScreenArea(0, 0, 30, 11);
			MScriptManager.Instance.ScreenSetTarget(m_owner, true);
			MScriptManager.Instance.ScreenFadeOut(Color.black, 0.5f);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.EXPLAIN_BUBBLE);

			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.ShowTalk("Talk_BaseTutorial_0002" , PlayBaseTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			// The focus circle follows tile (8,5), the spot where the owner is asked to make a
			// bubble in the next steps.
			UITutorial.Instance.m_focusCircle.FollowTarget(MTileManager.Instance.GetTile(8, 5), new Vector2(0.5f, 0.5f) , new Vector2(1f,1f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 3, MTileManager.Instance.GetTile(8, 5), new Vector2(0.5f, 1.5f),MDirection.Direction.Down);
			PlayBaseTutorialScript();
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(false);
			// The arrow runs from one tile right of the owner to (8,5); OnTutorialEnterPosition
			// continues the script once the owner stands on (8,5).
			UITutorial.Instance.m_tutorialArraw.Show(m_owner.m_position + new Point2D(1, 0), new Point2D(8, 5));
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			StartCoroutine(UITutorial.Instance.OnTutorialEnterPosition(m_owner, new Point2D(8, 5), PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialArraw.Close();
			UITutorial.Instance.CancelAllObject();
			UITutorial.Instance.SetBackground(true);
			m_owner.OnChangeDirection(MDirection.Direction.None);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			// Reveals the bomb control, which the next steps point at before asking for a bubble.
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, true, true);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_focusCircle.Show(new Vector2(536, -255), new Vector2(2.2f, 2.2f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 4, new Vector2(357, -127) , MDirection.Direction.RightDown);
			// Continues only when a bubble is made at (8,5), which the next step then holds in
			// place.
			StartCoroutine(UITutorial.Instance.OnTutorialMakeBubble(new Point2D(8, 5), PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.EXPLAIN_BUBBLE_THROW);
			UITutorial.Instance.CancelAllObject();
			// Stops the timed burst of the bubble at (8,5) so it stays until a later step bursts
			// it by hand; GetBubble(8, 5) must find that bubble here.
			MBubbleManager.Instance.GetBubble(8, 5).CancleInvokeBurst();

			UITutorial.Instance.m_focusCircle.FollowTarget(MTileManager.Instance.GetTile(5, 5), new Vector2(0.5f, 0.5f), new Vector2(1f, 1f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 5, MTileManager.Instance.GetTile(5, 5), new Vector2(0.5f, 1.5f), MDirection.Direction.Down);
			PlayBaseTutorialScript();
		});

		m_tutorialScripts.Add(() =>
		{
			// Sends the owner back to (5,5) before the held bubble is burst.
			UITutorial.Instance.m_tutorialArraw.Show(m_owner.m_position, new Point2D(5, 5));
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			StartCoroutine(UITutorial.Instance.OnTutorialEnterPosition(m_owner, new Point2D(5, 5), PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialArraw.Close();
			// Bursts the held bubble once the owner has reached (5,5).
			MBubbleManager.Instance.GetBubble(8, 5).Burst();

			UITutorial.Instance.CancelAllObject();
			m_owner.OnChangeDirection(MDirection.Direction.None);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_focusCircle.FollowTarget(MTileManager.Instance.GetTile(9, 5) ,new Vector2(0.5f , 0.8f) , new Vector2(1f,1f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 6, MTileManager.Instance.GetTile(9, 5), new Vector2(0.5f, 1.5f), MDirection.Direction.Down);
			PlayBaseTutorialScript();
		});
		
		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialArraw.Show(m_owner.m_position + new Point2D(1 ,0) , new Point2D(9,5));
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, false);
			// Continues when the item at (9,5) is taken; OnTakeItemDelegate is called directly,
			// not started as a coroutine.
			UITutorial.Instance.OnTakeItemDelegate(MItemManager.Instance.GetItem(9 ,5) , PlayBaseTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.CancelAllObject();
			m_owner.OnChangeDirection(MDirection.Direction.None);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			// Places three objects of id 45 on column 7, rows 6, 5 and 4.
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Object, 45, 0, 0, 7, 6);
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Object, 45, 0, 0, 7, 5);
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Object, 45, 0, 0, 7, 4);

			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			// Spawns the monster used by the next steps, which address it as m_monsterList[0]; it
			// gets speed 2 and a single Stay entry as its move AI.
			MMonster monster = (MMonster)MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Monster, 2, 0, 1, 16 , 5);
			monster.SetMoveSpeed(2f);
			List<MapMoveAI> mapMove = new List<MapMoveAI>();
			mapMove.Add(new MapMoveAI(MapMoveAI.ForceMoveAIType.Stay));
			monster.SetMoveAI(mapMove);

			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			// SetOtherStandMotion is turned off for the scene with the monster and back on at the
			// GamePause step.
			m_owner.SetOtherStandMotion(false);
			m_owner.Emoticon(1, 1f);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{

            MUnitManager.Instance.m_monsterList[0].Speech(0, 1.5f);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MUnitManager.Instance.m_monsterList[0].Move(new Point2D(15,5));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MUnitManager.Instance.m_monsterList[0].Speech(1, 1f);
			// The monster speaks and a bubble of id 60000 is spawned at (15,5), next to where it
			// moved.
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Bubble, 60000, 0, 0, 15, 5);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(2f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			m_owner.SetOtherStandMotion(true);

			// Pauses the game by setting timeScale to 0, so this and the following steps wait with
			// WaitForRealSeconds until GameResume.
			GamePause();
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.m_focusCircle.FollowTarget(m_owner , new Vector2(0.5f ,1f), new Vector2(1.6f , 1.6f));
            StartCoroutine(UITutorial.Instance.WaitForRealSeconds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
            UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 7, new Vector2(-23, 144) , MDirection.Direction.Down);
			StartCoroutine(UITutorial.Instance.WaitForRealSeconds(2f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			// Highlights item slot 0 while the game is paused.
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[0] , true ,true);
			UITutorial.Instance.m_focusCircle.Show(new Vector2(381, -292), new Vector2(1.4f, 1.4f));
			StartCoroutine(UITutorial.Instance.WaitForRealSeconds(0.5f, PlayBaseTutorialScript));

		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[0], true, true);
			UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 8,new Vector2(381f , -207), MDirection.Direction.Down);
			// Continues when the item slot 0 button is pressed.
			StartCoroutine(UITutorial.Instance.TutorialButton(GameUIManager.Instance.m_Controller.m_Slot.m_Item[0].m_Button, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.USE_ITEM);
			// Resumes first and then invokes the slot 0 button's onClick itself, so the item is
			// used once play is running again.
			GameResume();
			GameUIManager.Instance.m_Controller.m_Slot.m_Item[0].m_Button.onClick.Invoke();
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[0], false, true);
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			UITutorial.Instance.m_focusCircle.Close();
			UITutorial.Instance.SetBackground(false); 
            StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MScriptManager.Instance.Action(0, 10 ,0);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MScriptManager.Instance.Die(0 , 0 ,12);
			// Spawns item 3002 at (14,5) and objects of id 45 above and below (15,5).
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Item, 3002, 0, 0 , 14 ,5);

			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Object, 45, 0, 0, 15, 6);
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Object, 45, 0, 0, 15, 4);

			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MUnitManager.Instance.m_monsterList[0].Move(new Point2D(16,5));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));

		});

		m_tutorialScripts.Add(() =>
		{
			MUnitManager.Instance.m_monsterList[0].Direction(MDirection.Direction.Left);
			MUnitManager.Instance.m_monsterList[0].Speech(2, 1.5f);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			// Points at the item spawned at (14,5) in the earlier step.
			UITutorial.Instance.m_focusCircle.FollowTarget(MItemManager.Instance.GetItem(new Point2D(14, 5)), new Vector2(0.5f, 1f), new Vector2(1.4f, 1.4f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 9, MItemManager.Instance.GetItem(14, 5), new Vector2(0.5f, 2.5f), MDirection.Direction.Down);
			PlayBaseTutorialScript();
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialArraw.Show(m_owner.m_position + new Point2D(1, 0), new Point2D(14, 5));
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, false);
			// Continues when the item at (14,5) is taken.
			UITutorial.Instance.OnTakeItemDelegate(MItemManager.Instance.GetItem(14, 5), PlayBaseTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialArraw.Close();
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, false, false);
			m_owner.OnChangeDirection(MDirection.Direction.None);


			// Highlights item slot 1 and waits for its button in the next step.
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[1], true, true);
			UITutorial.Instance.m_focusCircle.Show(new Vector2(389, -189), new Vector2(1.2f, 1.2f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));

		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 10, new Vector2(389, -112), MDirection.Direction.Down);
			StartCoroutine(UITutorial.Instance.TutorialButton(GameUIManager.Instance.m_Controller.m_Slot.m_Item[1].m_Button, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.SPECIAL_ITEM_EXPLAIN);

			UITutorial.Instance.CancelAllObject();
			UITutorial.Instance.m_focusCircle.FollowTarget(MTileManager.Instance.GetTile(17, 5), new Vector2(0.5f, 0.5f), new Vector2(1f, 1f));
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 11, MTileManager.Instance.GetTile(17, 5), new Vector2(0.5f, 1.5f), MDirection.Direction.Down);

			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[1], false, false);

			UITutorial.Instance.m_tutorialArraw.Show(m_owner.m_position, new Point2D(17, 5));
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);

			// Repeats OnShieldTutorial every 2 seconds while this step is current; once the owner
			// enters (17,5) the index moves on, the next call returns early and the repetition
			// stops.
			int tutorialLevel = m_currentTutorialIndex;

			UnityEngine.Events.UnityAction revivalAction = null;
			revivalAction = () =>
			{
				if (tutorialLevel != m_currentTutorialIndex)
					return;

				m_owner.m_shield.OnShieldTutorial();
				Debug.Log(tutorialLevel + " , " + m_currentTutorialIndex);
				StartCoroutine(UITutorial.Instance.WaitForSceonds(2f, revivalAction));
			};

			StartCoroutine(UITutorial.Instance.WaitForSceonds(2f, revivalAction));

			StartCoroutine(UITutorial.Instance.OnTutorialEnterPosition(m_owner, new Point2D(17, 5), PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.CancelAllObject();
			m_owner.OnChangeDirection(MDirection.Direction.None);

			// Sets the monster to Dead once the owner has reached (17,5).
			MUnitManager.Instance.m_monsterList[0].SetState(MUnit.State.Dead);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Object, 45, 0, 0, 15, 5);
            // Places an object at (15,5) and item 3003 at (21,5) for the next pickup.
            MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Item, 3003, 0, 0, 21, 5);


            StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_focusCircle.FollowTarget(MItemManager.Instance.GetItem(new Point2D(21, 5)), new Vector2(0.5f, 1f), new Vector2(1.4f, 1.4f));
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 12, MItemManager.Instance.GetItem(21, 5), new Vector2(0.5f, 2.5f), MDirection.Direction.Down);
			PlayBaseTutorialScript();
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialArraw.Show(m_owner.m_position + new Point2D(1, 0), new Point2D(21, 5));
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			// Continues when the item at (21,5) is taken.
			UITutorial.Instance.OnTakeItemDelegate(MItemManager.Instance.GetItem(21, 5), PlayBaseTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			m_owner.SetOtherStandMotion(false);

			UITutorial.Instance.CancelAllObject();
			m_owner.OnChangeDirection(MDirection.Direction.None);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MScriptManager.Instance.Action(0, 20, 0);
			// Spawns the next monster at (25,5); the following lines address m_monsterList[0],
			// give it speed 4 and a single Stay move AI.
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Monster, 8, 0, 13, 25, 5);
            MUnitManager.Instance.m_monsterList[0].SetMoveSpeed(4);
            List<MapMoveAI> mapMove = new List<MapMoveAI>();
            mapMove.Add(new MapMoveAI(MapMoveAI.ForceMoveAIType.Stay));
            MUnitManager.Instance.m_monsterList[0].SetMoveAI(mapMove);

            StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
            MUnitManager.Instance.m_monsterList[0].Direction(MDirection.Direction.Left);
			MUnitManager.Instance.m_monsterList[0].Speech(3, 1.5f);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
            MUnitManager.Instance.m_monsterList[0].Speech(4, 1.5f);
            MUnitManager.Instance.m_monsterList[0].Move(new Point2D(19, 5));
            // The monster is sent to (19,5) while the script continues as soon as it enters
            // (20,5), one tile earlier; a later step waits for (19,5) itself.
            StartCoroutine(UITutorial.Instance.OnTutorialEnterPosition(MUnitManager.Instance.m_monsterList[0], new Point2D(20, 5), PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			// Pauses so the talk bubble over the owner can be read; waits use real seconds until
			// the GameResume in the next step.
			GamePause();
			UITutorial.Instance.SetBackground(true);
            UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 15, m_owner, new Vector2(0.5f, 2.5f), MDirection.Direction.Down);
			StartCoroutine(UITutorial.Instance.WaitForRealSeconds(2.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			GameResume();
			UITutorial.Instance.SetBackground(false);

			UITutorial.Instance.m_tutorialTalkBubble.Close();
			StartCoroutine(UITutorial.Instance.OnTutorialEnterPosition(MUnitManager.Instance.m_monsterList[0], new Point2D(19, 5), PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{

            MUnitManager.Instance.m_monsterList[0].Direction(MDirection.Direction.Down);
			UITutorial.Instance.SetBackground (true);
			// Item slot 2 is locked while it is highlighted and unlocked in the next step after
			// its button wait has started.
			GameUIManager.Instance.m_Controller.m_Slot.m_Item [2].SetLock (true);
			UITutorial.Instance.SetController (GameUIManager.Instance.m_Controller.m_Slot.m_Item [2], true, true);
			UITutorial.Instance.m_focusCircle.Show(new Vector2(468, -108), new Vector2(1.2f, 1.2f));
			StartCoroutine(UITutorial.Instance.WaitForRealSeconds(0.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.Show("Tutorial_base", 13 ,new Vector2(320 , -21) , MDirection.Direction.RightDown);
			StartCoroutine(UITutorial.Instance.TutorialButton(GameUIManager.Instance.m_Controller.m_Slot.m_Item[2].m_Button, PlayBaseTutorialScript));
			GameUIManager.Instance.m_Controller.m_Slot.m_Item[2].SetLock(false);
		});

		m_tutorialScripts.Add(() =>
		{
            m_owner.SetOtherStandMotion(true);
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.CHADA);
			UITutorial.Instance.CancelAllObject();
			StartCoroutine(UITutorial.Instance.WaitForRealSeconds(1f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
            UITutorial.Instance.m_focusCircle.FollowTarget(MUnitManager.Instance.m_monsterList[0], new Vector2(0.5f, 0.5f), new Vector2(1f, 1f));
            UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_base", 14, MUnitManager.Instance.m_monsterList[0], new Vector2(0.5f, 1.6f), MDirection.Direction.Down);

			PlayBaseTutorialScript();
		});

		// Three watchers run together: the monster's death advances the script, while an owner
		// death (teleport to (22,5) and revive) and an owner balloon lock (forced Balloon_escape)
		// are undone and re-armed for as long as this step is current.
		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, true, true);
			StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(MUnitManager.Instance.m_monsterList[0], MUnit.State.Dead, PlayBaseTutorialScript));

            int tutorialLevel = m_currentTutorialIndex;

			UnityEngine.Events.UnityAction revivalAction = null;
			revivalAction = () =>
			{
				if (m_currentTutorialIndex != tutorialLevel)
					return;

                m_owner.Teleport(new Point2D(22,5));
                m_owner.Revival();
                StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_owner, MUnit.State.Dead, revivalAction));
			};

			StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_owner, MUnit.State.Dead, revivalAction));

			UnityEngine.Events.UnityAction escapeAction = null;
			escapeAction = () =>
			{
				if (m_currentTutorialIndex != tutorialLevel)
					return;

				m_owner.SetState(MUnit.State.Balloon_escape);
				StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_owner, MUnit.State.Balloon_lock, escapeAction));
			};

			StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_owner, MUnit.State.Balloon_lock, escapeAction));
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.CHADA_COMPLETE);
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			UITutorial.Instance.m_focusCircle.Close();
			StartCoroutine(UITutorial.Instance.WaitForRealSeconds(1.5f, PlayBaseTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.CancelAllObject();
			// Runs the clear state, which plays ShowPVEEndAni; with isReal false no request is
			// sent, so the result is ready at once.
			SetGameStateClear();
			StartCoroutine(UITutorial.Instance.WaitForRealSeconds(5f, PlayBaseTutorialScript));
		});
		
		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.ShowTalk("Talk_BaseTutorial_0003", PlayBaseTutorialScript);
		});
		
		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.CancelAllObject();
			PlayBaseTutorialScript();
		});
	}

	private void OnChangeGameSateBaseTutorial(GameState state)
	{
		// Only Start advances the script. Start is reached through GameStart, while Resume goes to
		// Play, so pausing and resuming never replays a step.
		if (state == GameState.Start)
		{
			PlayBaseTutorialScript();
		}
	}

	private void PlayBaseTutorialScript()
	{
		// Increments first and then runs, so during a step m_currentTutorialIndex equals that
		// step's position. Past the last step it sends TUTORIAL_END and calls
		// OnFinishBaseTutorial; any later call increments again and repeats that end branch.
		m_currentTutorialIndex++;

		if (m_currentTutorialIndex < m_tutorialScripts.Count)
		{
			m_tutorialScripts[m_currentTutorialIndex].Invoke();
		}
		else
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.TUTORIAL_END);
			UITutorial.Instance.OnFinishBaseTutorial();
		}
	}

	private IEnumerator LoadGameBaseTutorial()
	{
		// Uses the same order as LoadGameCoroutine, with fixed stage values, one fixed player, no
		// quest popup or start talk, and with every control hidden until the steps show them.
		yield return Bootstrap.WaitForBootup();
		if (UIManager.Instance.GetFloatingPresenter<BannerLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW) == null)
		{
			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine();
		}
		GameUIManager.Instance.LoadingPanelVisible(true);
		GameUIManager.Instance.LoadingPanelSetValue(0f);
		GameUIManager.Instance.StartAutoProgress();

		yield return new WaitForEndOfFrame();
		// Stage data has to be loaded before LoadManagers, which sizes every grid from the map
		// dimensions.
		LoadMapDataBaseTutorial();
		GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;
		
		LoadManagers();

		PlayBGM(Map_Mapset.Floopy);

		GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;

		yield return StartCoroutine(ObjectManager.Instance.LoadResources());
		GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;

		yield return StartCoroutine(LoadPlayersBaseTutorial());

		// Limits the screen area to the first room; a later step switches the map index and area.
		MScriptManager.Instance.ScreenArea(0, 12, 19, 23);
		MFollowCam.Instance.SetTartget(m_owner, true);

		GameUIManager.Instance.LoadingPanelAddStep();
		yield return null;

		MCheckProcess.Start(" ");
		yield return StartCoroutine(MMapManager.Instance.MakeMap());
		MCheckProcess.End("MakeMap");
		// The one-second wait after MakeMap comes before the UI is initialised and the controls
		// are hidden.
		yield return new WaitForSeconds(1f);

		LoadUserItemBaseTutorial();

		GameUIManager.Instance.Init();

		GameUIManager.Instance.m_AutoMoveTag.SetActive(false);

        SetAuto(false);

		// Hides the movement, select, bomb, slot, quest, pause and auto controls; the tutorial
		// steps reveal them one by one with SetController.
		GameUIManager.Instance.m_Controller.m_Move.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Select.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Bomb.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[0].Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[1].Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[2].Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[3].Set_Active(false);

        GameUIManager.Instance.m_Information.m_Quest.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_PauseButton.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Auto.Set_Active(false);
		GameUIManager.Instance.m_Controller.m_Slot.Set_Data(m_owner.m_slot);
        GameUIManager.Instance.m_Information.m_Passive.Set_Data(m_owner.m_slot);

        StartCoroutine(ShowBird());
		
		// Frees assets left over from loading and forces a garbage collection before play starts.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		// With the countdown skipped, GameInit leads to Start inside the same call, and that Start
		// runs the first tutorial step.
		isSkipCountDown = true;
		GameInit();
	}
	
	private void LoadMapDataBaseTutorial()
	{
		// Same data load sequence as LoadMapData with a fixed stage: Story mode, Floopy mapset,
		// stage 0, level 1. UnLoadMapData clears the previous manager instances before the stage
		// values are set.
		Util.m_Instance.Set_Seed(MSettings.Random (0 , 10000));
		UnLoadMapData();

		ManagerStage.m_Instance.Set_Stage_Mode(Map_Mode.Story);
		ManagerStage.m_Instance.Set_Stage_Mapset(GalvaTor.Map_Mapset.Floopy);
		ManagerStage.m_Instance.Set_Stage_Number(0);
		ManagerStage.m_Instance.Set_Stage_Level(1);

		ManagerData.m_Instance.Load_Common_InfoField();
		ManagerData.m_Instance.Load_MapOption();
		ManagerData.m_Instance.Load_Script_InfoAction();
		ManagerData.m_Instance.Load_Script_InfoTarget();
		ManagerData.m_Instance.Load_ItemDropProbability();
		ManagerData.m_Instance.Load_UserLevel();
		ManagerData.m_Instance.Load_Speech();
		ManagerData.m_Instance.Load_Quest();

		// field_type , fac_score
		ManagerData.m_Instance.Load_SpaceState();

		ManagerData.m_Instance.Load_Map();
		ManagerData.m_Instance.Load_Script();

		// aiIndex , prefabs
		ManagerStage.m_Instance.Load_Monster();

		ManagerGame.m_Instance.Init();

		ManagerScript.m_Instance.Init();
	}

	private IEnumerator LoadPlayersBaseTutorial()
	{
		//Stage에서 loadMonster랑 로딩중임.
		ManagerStage.m_Instance.Load_CharacterLevel();

		// Builds a single player with UID 0 and character 1. Team index is UID / 2, so 0, and the
		// player becomes the owner while m_ownerUID still holds 0.
		byte ID_slot = 0;
		int ID_character = 1;
		int Level_character = 0;
		int EnhancedLevel_character = 0;
		StructParts sasasak = new StructParts(0, 0);
		StructParts bubble = new StructParts(60000, 1);
		StructParts head = new StructParts(0, 1);
		StructParts body = new StructParts(0, 1);
		int ID_pet = 0;

		StructPlayer structPlayer = new StructPlayer(0 , ID_slot, ID_character, Level_character, EnhancedLevel_character, sasasak, bubble, head, body, ID_pet);
		int UID = structPlayer.m_uid;

		MPlayer player = null;
		yield return Singleton<CharacterManager>.Instance.GetCharacterCoroutine(structPlayer.m_characterID, structPlayer.m_partsBody.m_item_id , structPlayer.m_partsHead.m_item_id, (MPlayer loadedPlayer) =>
		{
            // The loaded player is detached from its parent and placed at the origin before
            // SetPosition moves it onto the start tile.
            loadedPlayer.transform.SetParent(null, false);

            loadedPlayer.transform.position = Vector3.zero;
            loadedPlayer.transform.rotation = Quaternion.identity;

			player = loadedPlayer;
		}, delegate (Exception ex)
		{
			Debug.LogError(ex);

			Debug.LogException(ex);
		});

		player.SetTeamIndex(UID/2);

		player.SetStruct(CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, structPlayer.m_characterID, structPlayer.m_enhancedLevel));
		player.SetCharacterData(1, 0);

		Point2D startPoint = MMapManager.Instance.GetStartPoint(0);

		player.SetPosition(startPoint);

		player.SetBubbleSkin(structPlayer.m_partsBubble);
        // Body and head parts are applied one after the other, each waiting for its coroutine to
        // finish.
        yield return StartCoroutine(player.SetPartsBody(structPlayer.m_partsBody));
		yield return StartCoroutine(player.SetPartHead(structPlayer.m_partsHead));

		player.SetSlotIndex(structPlayer.m_roomSlotIndex);

		player.m_UID = UID;

		if (m_ownerUID == player.m_UID)
		{
			m_owner = player;
		}

		// Init runs after the UID and owner are set and before SetShaShaShak.
		player.Init();

		player.SetShaShaShak(structPlayer.m_sasasak);


		m_players.Add(UID, player);

        if (structPlayer.m_petID > 0)
        {
            // The pet prefab path pads the pet ID to three digits, so ID 7 loads MPrefab/Pet/007.
            GameObject petObject = (GameObject)GameObject.Instantiate(Resources.Load(string.Format("MPrefab/Pet/{0:000}", structPlayer.m_petID)), Vector3.zero, Quaternion.identity);
            MPet pet = petObject.GetComponent<MPet>();

            pet.SetOwner(player);
            pet.SetPosition(startPoint);
            pet.Init();
        }
		
		GameUIManager.Instance.LoadingPanelAddStep(); 
	}

	private void LoadUserItemBaseTutorial()
	{
		
	}

	public void SetQuestClear(Script_Target target = Script_Target.None)
	{
		// Ignored in PVP. Outside Play, for example while the fail popup is open, the clear is
		// stored and FailPopupRevive replays it. In Play, a Boss target goes through BossClear,
		// which turns into Clear after m_bossClearEndTime; any other target clears at once.
		if (isPVP)
		{
			return;
		}

		if (m_gameState != GameState.Play)
		{
			m_isClearMission = true;
			m_waitClearTarget = target;
			return;
		}

		switch (target)
		{
			case Script_Target.Boss:
				SetGameState(GameState.BossClear);
				break;
			default:
				SetGameStateClear();
				break;
		}
	}
		
	public void SetGameStateClear()
	{
		SetGameState(GameState.Clear);
	}

	public void GameEnd()
	{
		SetGameState(GameState.GameClear);
	}

	public void EndWinAni()
	{
		// Hides the end animation and returns the owner to a standing pose facing down.
		m_inGameEndAni.SetVisible(false);

		m_owner.m_currentDirection = MDirection.Direction.Down;
		m_owner.SetState(MUnit.State.Stand);
	}
	
	private void SetQuestFail()
	{
        // Enters Fail before informing the script manager. In real games it then reports a failed
        // clear with the gathered exp, lucci, treasure and used cash items; Set_StageEnd runs only
        // after the server acknowledges.
        SetGameState(GameState.Fail);

        ManagerScript.m_Instance.Game_Fail();

        if (isReal)
		{
			CSGameEnd req = new CSGameEnd();
			req.stage_id = ModelManager.Instance.PlayingAdventureModeInfo.Value.stage.stage_id;// 	스테이지 ID
			req.isclear = false;
			req.char_exp = GetTakeExp();
			req.map_lucci = m_takeLucci;
			req.boss_treasure_id = m_takeTreasure_id;
			AddUseCashItem(ref req);
			
			NetworkManager.Instance.EndGame(req, OnQuestFailSuccess, OnQuestFailFail, true);
		}
    }

    private void OnQuestFailSuccess(SCGameEnd ack)
	{
        ManagerStage.m_Instance.Set_StageEnd();
	}

	private void OnQuestFailFail(System.Exception ex)
	{
        Debug.Log("OnQuestFailFail");
        Debug.LogError(string.Format("{0} ({1})", ex.GetType().Name, ex.Message));
        Debug.LogException(ex);
    }

	public void ShowQusetFail()
	{
		// Ignored in PVP and outside Play. With cash below 10 the game fails at once through
		// FailDialogGiveUp; with 10 or more the state moves to FailPopup, the owner is set Dead
		// and the fail dialog opens. So cash 9 gives up directly and cash 10 shows the dialog.
		if (isPVP)
		{
			Debug.LogWarning("PVP인데 퀘스트 실패가 왔어!!!");
			return;
		}

		if (m_gameState != GameState.Play)
		{
			Debug.Log("SetQuestClear : " + m_gameState);
			return;
		}

		var userStatusRecord = ModelManager.Instance.UserStatusRecord;
		if (userStatusRecord.cash.Value < 10)
		{
			FailDialogGiveUp();
		}
		else
		{
			SetGameState(GameState.FailPopup);
			m_owner.SetState(MUnit.State.Dead);
			GameUIManager.Instance.ShowPopup(GameUIManager.InGamePopupName.FailDialog);
		}
	}
	
	public void FailPopupRevive()
	{
		// Revives the owner, tells the script manager, returns to Play and only then replays a
		// clear that arrived while the popup was open; m_isClearMission is left as it is.
		m_owner.Revival();
		ManagerScript.m_Instance.User_ReviveFailPopup(0, 0);

		GamePlay();

		if (m_isClearMission)
		{
			SetQuestClear(m_waitClearTarget);
		}
	}

    public void ShowClosePopup()
    {
        // Opens the pause popup only while the game is in Play.
        if (Instance.m_gameState != GameState.Play)
        {
            return;
        }

		GameUIManager.Instance.m_Popup.Init_Pause();
    }

	public void FailDialogGiveUp()
	{
		SetQuestFail();
	}
	
    private IEnumerator GameClear()
    {
        // The talk key is built from mapset, mode and a two-digit stage number, so Floopy, Story
        // and stage 3 give Talk_Floopy_Story_03_End; Set_StageEnd runs after that talk finishes.
        Map_Mode mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
        Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
        int mapnumber = ManagerStage.m_Instance.Get_Stage_Number();
        yield return StartCoroutine(GameUIManager.Instance.ShowTalk(string.Format("Talk_{0}_{1}_{2:00}_End",
            mapset_enum, mode_enum, mapnumber)));

        ManagerStage.m_Instance.Set_StageEnd();

        yield break;
    }

    public bool IsReadyResult()
    {
        // Polled from outside the class; becomes true on a successful clear acknowledgement, or at
        // once when no clear request is sent.
        return m_isReadyResult;
    }

    private void OnClearSuccess(SCGameEnd ack)
    {
        m_isReadyResult = true;
    }

    private void OnClearFail(System.Exception ex)
    {
        Debug.LogError(ex.ToString());
        Debug.LogException(ex);
    }

	private void MapClear()
	{
		// Clears the board at once: bubbles through the bubble manager, in PVP also the bubbles
		// registered by server ID, then all blocks, objects and monsters, with one sound played.
		MBubbleManager.Instance.RemoveAll();
        if(isPVP == true)
        {
            RemoveAllBubble();
        }
		MBlockManager.Instance.BlockAllBroken();
		SoundManager.Instance.PlaySound("cha_bomb");
		//방해물은 부숴버림..
		MObjectManager.Instance.ObjectAllBroken();
		//몬스터도 다 죽여버림..
		MScriptManager.Instance.MonsterAllDie();
	}
	
	private IEnumerator BlockAllBroken(Point2D centerPoint)
	{
		// Breaks blocks and kills monsters ring by ring outward from centerPoint, one ring every
		// 0.1 seconds, starting at distance 1 and stopping when GetPointsDistance reports no
		// points for the next distance. The center tile itself is never visited.
		var points = new List<Point2D>();
		var units = new List<MUnit>();
        int distance = 0;
        bool isFinish = false;

        while (!isFinish)
        {
            distance++;
	
            points.Clear();
            units.Clear();

            if (MMapManager.Instance.GetPointsDistance(ref points, centerPoint, distance) == false)
            {
                isFinish = true;
            }
            else
            {
                for (int i = 0; i < points.Count; i++)
                {
                    Point2D point = points[i];

                    MBlock block = MBlockManager.Instance.GetBlock(point);
                    if (block != null)
                    {
                        block.Brocken();
                    }

                    // The units list is cleared at the start of each ring; only MMonster units
                    // found on a point are set Dead, and players are left alone.
                    if (MUnitManager.Instance.GetUnit(ref units, point))
                    {
                        foreach (MUnit unit in units)
                        {
                            if (unit is MMonster)
                                unit.SetState(MUnit.State.Dead);
                        }
                    }
                }

                yield return new WaitForSeconds(0.1f);
            }
        }
        
        yield break;
    }
    
	#region pvp
	
	/// <summary>
	/// Every player in m_players is visited, whatever its UID. LoadPVPPlayer skips empty slots
	/// while keeping the slot index as the UID, so the UIDs can have gaps.
	/// </summary>
	private IEnumerator ShowPVPEndAni()
	{
		foreach (MPlayer player in m_players.Values)
        {
		    player.OnChangeDirection(MDirection.Direction.None);
		    
		    // Draw gives every player the Win pose. Otherwise a player on the owner's side, as
		    // decided by IsEnemy, gets the pose matching the state and every enemy the opposite
		    // pose.
		    if (m_gameState == GameState.Draw)
		    {
		        player.SetState(MUnit.State.Win);
		    }
		    else if (m_gameState == GameState.Win)
		    {
		        if (IsEnemy(player) == false)
		        {
		            player.SetState(MUnit.State.Win);
		        }
		        else
		        {
		            player.SetState(MUnit.State.Lose);
		        }
		    }
		    else if (m_gameState != GameState.Win)
		    {
		        if (IsEnemy(player) == true)
		        {
		            player.SetState(MUnit.State.Win);
		        }
		        else
		        {
		            player.SetState(MUnit.State.Lose);
		        }
		    }
        }

		// Hides the game UI, waits 0.25 seconds, then clears the map.
		GameUIManager.Instance.SetVisible(false);

		yield return new WaitForSeconds(0.25f);

		MapClear();
	}

    private IEnumerator ShowPVEEndAni()
    {
        // The owner celebrates, the UI hides and the map clears before the clear animation starts.
        m_owner.OnChangeDirection(MDirection.Direction.None);
        m_owner.SetState(MUnit.State.Win);

		GameUIManager.Instance.SetVisible(false);

        yield return new WaitForSeconds(0.25f);

		MapClear();

        yield return new WaitForSeconds(1f);

        m_inGameEndAni.SetClear(null);

        // Only real PVE games send the clear request, including mission counts for used needles
        // and shields, killed monsters and broken blocks; every other mode marks the result ready
        // straight away.
        if (isPVP == false && isReal == true)
        {
            CSGameEnd req = new CSGameEnd();
            req.stage_id = ModelManager.Instance.PlayingAdventureModeInfo.Value.stage.stage_id;
            req.isclear = true;
            req.char_exp = GetTakeExp();
            req.map_lucci = m_takeLucci;
            req.boss_treasure_id = m_takeTreasure_id;
            req.game_mission = new CSGameEnd.GameMission();
            req.game_mission.needle = GetCountUseItem(MItem.Item.Needle);
            req.game_mission.shield = GetCountUseItem(MItem.Item.Shield);
            req.game_mission.monster = GetCountMonsterDie();
            req.game_mission.block = GetCountBlockBroken();
            AddUseCashItem(ref req);
            AddMaterialItem(ref req);
            AddPieceItem(ref req);
            NetworkManager.Instance.EndGame(req, OnClearSuccess, OnClearFail, true);
        }
        else
        {
            m_isReadyResult = true;
        }

        // Waits until the result is ready and at least 3 seconds of scaled frame time have passed;
        // if the acknowledgement comes after 5 seconds, the loop runs for those 5 seconds.
        // m_isReadyResult is set on this path only by OnClearSuccess.
        float aniTime = 3f;
        while (!m_isReadyResult || aniTime > 0)
        {
            aniTime -= Time.deltaTime;
            yield return null;
        }

        ManagerScript.m_Instance.Game_Clear();

        yield break;
    }
    #endregion pvp

    #region Loading
    private void GameLoading()
	{
		// Time is reset to normal before Loading in case an earlier pause left timeScale at 0.
		Time.timeScale = 1f;
		SetGameState(GameState.Loading);

		StartCoroutine(LoadGameCoroutine());
	}

    private IEnumerator LoadGameCoroutine()
    {
        // Order matters: LoadManagers needs the stage data, LoadPlayers reads start points from
        // MMapManager, and LoadUserItem and the UI setup run after the players exist because they
        // use m_owner and m_players.
        yield return Bootstrap.WaitForBootup();
		if (UIManager.Instance.GetFloatingPresenter<BannerLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW) == null)
        {
			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine();
        }

        GameUIManager.Instance.LoadingPanelVisible(true);
        GameUIManager.Instance.LoadingPanelSetValue(0f);
        GameUIManager.Instance.StartAutoProgress();

        yield return new WaitForEndOfFrame();

        // NOTE: 전역 로딩하기 전에 갱신부터..
        if (isReal)
        {
            m_matchType = ReactiveSCMatchUpdateController.GetMatchType(ModelManager.Instance.PVPRoomMatchInfo.Value);
        }
        LoadMapData();

        GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;

		LoadManagers();

		PlayBGM(MMapManager.Instance.m_mapsetType);

		GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;

        if (!isPVP)
        {
            // The level-up effect is created only outside PVP.
            m_levelEffect = GameObject.Instantiate(ObjectManager.Instance.GetResource("MPrefab/Effect/Levelup"), Vector3.zero, Quaternion.identity);
        }

        yield return StartCoroutine(ObjectManager.Instance.LoadResources());
        GameUIManager.Instance.LoadingPanelAddStep();

        yield return null;
        yield return StartCoroutine(LoadPlayers());

        MFollowCam.Instance.SetTartget(m_owner, true);
        GameUIManager.Instance.LoadingPanelAddStep();
        yield return null;

        MCheckProcess.Start(" ");
        yield return StartCoroutine(MMapManager.Instance.MakeMap());
        MCheckProcess.End("MakeMap");
        yield return new WaitForSeconds(1f);

        StartCoroutine(ShowBird());

		
		Resources.UnloadUnusedAssets();
		GC.Collect();

        // Outside PVP the quest popup and then the start talk are shown and waited on; the talk
        // key uses the same pattern as the end talk, for example Talk_Floopy_Story_03_Start.
        if (!isPVP)
        {
            yield return StartCoroutine(GameUIManager.Instance.ShowAndWaitPopup(GameUIManager.Instance.m_Popup.Init_Quest()));
        }

        if (!isPVP)
		{
            yield return StartCoroutine(GameUIManager.Instance.ShowTalk(string.Format("Talk_{0}_{1}_{2:00}_Start", MMapManager.Instance.m_mapsetType, ManagerStage.m_Instance.Get_Stage_Mode(), (int)ManagerStage.m_Instance.Get_Stage_Number())));
		}

		LoadUserItem();
		LoadGameMode();

		GameUIManager.Instance.Init();

		GameUIManager.Instance.m_Controller.m_Slot.Set_Data(m_owner.m_slot);
        GameUIManager.Instance.m_Information.m_Passive.Set_Data(m_owner.m_slot);

        // The optional timer sound plays before GameInit, which starts the countdown or, in real
        // PVP, reports that loading is done.
        yield return StartCoroutine(ShowTimer());
		
		GameInit();
	}

	private void OnGetOutPlayer()
	{
		// Subscribes to each room slot's detached flag and sets that slot's player Dead when it
		// turns true; AddTo ties every subscription to this object's lifetime. m_players is looked
		// up by slot index when the event fires, matching LoadPVPPlayer's UID = slot index.
		for (var i = 0; i < ModelManager.Instance.PVPRoomMatchInfo.Value.slots.Count; i++)
		{
			var index = i;
			ModelManager.Instance.PVPRoomMatchInfo.Value.slots[index].detached.Where(detached => detached)
				.Subscribe(detached =>
				{
					m_players[index].SetState(MUnit.State.Dead);
				})
				.AddTo(this);
		}
	}

	private void UnLoadMapData()
	{
		// Tears down the script manager and clears the file, data and stage manager instances so
		// the next load works on new state.
		ManagerScript.m_Instance.Destroy();
		ManagerFile.m_Instance = null;
		ManagerData.m_Instance = null;
		ManagerStage.m_Instance = null;
	}

	private void LoadMapData()
	{
		// Only real PVP sets the game length, taken from the start info duration.
		if (isPVP && isReal)
		{
			m_maxGameTime = (int)ModelManager.Instance.PVPGameStartInfo.Value.duration;
		}

        Util.m_Instance.Set_Seed(MSettings.Random (0 , 10000));
		
		UnLoadMapData();

		// When Set_Game_Test(!isReal) returns true, the stage is set from this object's fields or
		// from Global; otherwise the stage values already on ManagerStage are copied back into
		// m_mode, m_chapter and m_mapNumber.
		if (ManagerStage.m_Instance.Set_Game_Test(!isReal) == true)
		{
			if(isControlBuild)
			{
				ManagerStage.m_Instance.Set_Stage_Mode(m_mode);
				ManagerStage.m_Instance.Set_Stage_Mapset(Global.g_Mapset);
				ManagerStage.m_Instance.Set_Stage_Number(Global.g_Stage);
				ManagerStage.m_Instance.Set_Stage_Level(m_stageLevel);
			}
			else
			{
				ManagerStage.m_Instance.Set_Stage_Mode(m_mode);
				ManagerStage.m_Instance.Set_Stage_Mapset(m_chapter);
				ManagerStage.m_Instance.Set_Stage_Number(m_mapNumber);
				ManagerStage.m_Instance.Set_Stage_Level(m_stageLevel);
			}
		}
		else
		{
            m_mode = ManagerStage.m_Instance.Get_Stage_Mode();
			m_chapter = ManagerStage.m_Instance.Get_Stage_Mapset();
			m_mapNumber = ManagerStage.m_Instance.Get_Stage_Number();
		}

		ManagerData.m_Instance.Load_Common_InfoField();
		ManagerData.m_Instance.Load_MapOption();
		ManagerData.m_Instance.Load_Script_InfoAction();
		ManagerData.m_Instance.Load_Script_InfoTarget();
		ManagerData.m_Instance.Load_ItemDropProbability();
		ManagerData.m_Instance.Load_UserLevel();
		ManagerData.m_Instance.Load_Speech();
		ManagerData.m_Instance.Load_Quest();

		// field_type , fac_score
		ManagerData.m_Instance.Load_SpaceState();

		ManagerData.m_Instance.Load_Map();
		ManagerData.m_Instance.Load_Script();

		// aiIndex , prefabs
		ManagerStage.m_Instance.Load_Monster();

		ManagerGame.m_Instance.Init();

		ManagerScript.m_Instance.Init();
	}
	
	private void LoadManagers()
	{
		// MMapManager.LoadMap runs first because every grid manager and the camera are sized from
		// its m_mapWidth and m_mapHeight.
		MMapManager.Instance.LoadMap();

		MScriptManager.Instance.Load();
		MUnitManager.Instance.Load();

        MTileManager.Instance.LoadMap(MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight); //타일맵 로드
        MBlockManager.Instance.LoadMap(MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight); //블록맵 로드
        MObjectManager.Instance.LoadMap(MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight);
        MWaterManager.Instance.LoadMap(MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight); //Water
		MBubbleManager.Instance.LoadMap(MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight); //버블로드
		MItemManager.Instance.LoadMap(MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight);  //아이템 로드
        MAIManager.Instance.LoadMap(MMapManager.Instance.m_mapWidth , MMapManager.Instance.m_mapHeight);

		MFollowCam.Instance.InitCamera(MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight);
    }

	/// <summary>
	/// 플레이어 로드
	/// </summary>
	/// <returns>The players.</returns>
	private IEnumerator LoadPlayers()
	{
		//Stage에서 loadMonster랑 로딩중임.
		ManagerStage.m_Instance.Load_CharacterLevel();

		// Real games rebuild m_structPlayers from the room or the active character; test games
		// keep the list as it was set before loading.
		if (isReal == true)
		{
			if (isPVP == false)
			{
				m_structPlayers.Clear();
				LoadStoryPlayer(ref m_structPlayers);
			}else
			{
				m_structPlayers.Clear();
				LoadPVPPlayer(ref m_structPlayers);
			}
		}

        for (int i = 0; i < m_structPlayers.Count; i++)
        {
            StructPlayer structPlayer = m_structPlayers[i];
            int UID = structPlayer.m_uid;

            MPlayer player = null;

            if (isReal == true)
            {
                yield return Singleton<CharacterManager>.Instance.GetCharacterCoroutine(m_structPlayers[i].m_characterID, m_structPlayers[i].m_partsBody.m_item_id, m_structPlayers[i].m_partsHead.m_item_id, (MPlayer loadedPlayer) =>
                {
                    player = loadedPlayer;

                    if (isPVP == true)
                    {
                        // The team is read from the player's own room slot, which can differ from
                        // the list index i when a slot was skipped while building m_structPlayers.
                        loadedPlayer.SetTeamIndex(ReactiveMatchSlotInfoController.GetTeam(ModelManager.Instance.PVPRoomMatchInfo.Value.slots[(int)structPlayer.m_roomSlotIndex]));
                    }
                    else
                    {
                        loadedPlayer.SetTeamIndex(0);
                    }

                    //PVP
                    if (isPVP == true)
                    {
                        loadedPlayer.UIChangeColor(ModelManager.Instance.GetCharacterColorByPVPSlotNumber((int)structPlayer.m_roomSlotIndex));
                    }

                    loadedPlayer.transform.SetParent(null, false);

                    loadedPlayer.transform.position = Vector3.zero;
                    loadedPlayer.transform.rotation = Quaternion.identity;
                }, delegate (Exception ex)
                {
                    Debug.LogError(ex);

                    Debug.LogException(ex);
                });
            }
            else
            {
                // Test games load the character bundle by ID and take the team from UID / 2, so
                // UIDs 0 and 1 form team 0 and UIDs 2 and 3 form team 1.
                yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Character, m_structPlayers[i].m_characterID.ToString()));

                player = ObjectManager.Instance.GetCharacter("MPrefab/Character/" + m_structPlayers[i].m_characterID.ToString());
                player.SetTeamIndex(UID / 2);
            }

            player.SetStruct(CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, m_structPlayers[i].m_characterID, m_structPlayers[i].m_enhancedLevel));

            if (isReal == true)
            {
                // Real games take level and partial exp from the current character record; other
                // modes use m_playerLevel and m_playerExp.
                player.SetCharacterData(ReactivePbCharacterController.Current(ModelManager.Instance.CharacterStatusRecords).char_level.Value, ReactivePbCharacterController.GetPartialExp(ReactivePbCharacterController.Current(ModelManager.Instance.CharacterStatusRecords)));
            }
            else
            {
                player.SetCharacterData(Instance.m_playerLevel, Instance.m_playerExp);
            }

            // The start tile comes from the map by list position; real PVP overrides it with
            // objects[i] from the start info, also by list position and not by UID.
            Point2D startPoint = MMapManager.Instance.GetStartPoint(i);
            if (isReal == true && isPVP == true)
            {
                startPoint = new Point2D((int)ModelManager.Instance.PVPGameStartInfo.Value.objects[i].position.x, (int)ModelManager.Instance.PVPGameStartInfo.Value.objects[i].position.y);
            }
            player.SetPosition(startPoint);

            player.SetBubbleSkin(m_structPlayers[i].m_partsBubble);
            yield return StartCoroutine(player.SetPartsBody(m_structPlayers[i].m_partsBody));
            yield return StartCoroutine(player.SetPartHead(m_structPlayers[i].m_partsHead));

            player.SetSlotIndex(m_structPlayers[i].m_roomSlotIndex);

            player.m_UID = UID;

            // Matching UID makes this player the owner, which also pushes its slot data to the UI
            // through the m_owner setter.
            if (m_ownerUID == player.m_UID)
            {
                m_owner = player;
            }

            player.Init();

            player.SetShaShaShak(m_structPlayers[i].m_sasasak);
            m_players.Add(UID, player);
			GameUIManager.Instance.LoadingPanelAddStep(); 
        }
    }

    #endregion

    /// <summary>
    /// Countdown.
    /// </summary>
    private void CountDown()
	{
		// CountDown is set before the coroutine starts, so listeners see it first even when the
		// countdown is skipped.
		SetGameState(GameState.CountDown);
		StartCoroutine(CountDownCoroutine());
	}

	private IEnumerator CountDownCoroutine()
	{
		// Skipping goes straight to Start inside this call. Otherwise four one-second beats with
		// sounds run on scaled time, about 4 seconds in all, before Start; only non-real games
		// then schedule the airplane.
		if (isSkipCountDown)
		{
			GameStart();
			yield break;
		}

        m_countDown.SetActive(true);
        SoundManager.Instance.PlaySound("ef_007");
        yield return new WaitForSeconds(1f);

        SoundManager.Instance.PlaySound("ef_006");
        yield return new WaitForSeconds(1f);

        SoundManager.Instance.PlaySound("ef_005");
        yield return new WaitForSeconds(1f);

        SoundManager.Instance.PlaySound("ef_008");
        yield return new WaitForSeconds(1f);

        m_countDown.SetActive(false);
		
		GameStart();
		
		if (!isReal)
		{
		    StartCoroutine(ShowAirplane());
		}
	}
	
	
	
	private IEnumerator ShowTimer()
	{
        // Adds a 1.6-second pause with a sound when the quest has a time limit.
        if (ManagerGame.m_Instance.Is_Quest_TimeActive())
        {
            SoundManager.Instance.PlaySound("ef_033");
            yield return new WaitForSeconds(1.6f);
        }
	}

	private void LoadUserItem()
	{
		// Real PVP: for each object in the start info, active items with a nonzero id and count go
		// into that player's slot, and each buff item is either slotted or applied at once
		// depending on IsCanAddBuffSlot. Real PVE gives the owner counts from the start data plus
		// optional gacha and buff items. Test games give 999 shields and 999 needles.
		if (isReal)
		{
			if (isPVP)
			{
				//pvp아이템 미리 사용
				for (int i = 0; i < ModelManager.Instance.PVPGameStartInfo.Value.objects.Count; i++)
				{
					MapObjectInfo objectInfo = ModelManager.Instance.PVPGameStartInfo.Value.objects[i];
					// m_players is looked up by the object id, which must equal a loaded UID.
					MPlayer player = m_players[(int)objectInfo.id];
					for (int j = 0; j < objectInfo.active_items.Count; j++)
					{
						ActiveItem itemInfo = objectInfo.active_items[j];
						MItem.Item item = (MItem.Item)(int)itemInfo.item_id;
			
						if (itemInfo.item_id == 0 || itemInfo.count == 0)
							continue;
			
						player.m_slot.AddItemActive(MItem.GetSlotIndex(item), item , true , ((int)itemInfo.count));
					}

					for (int j = 0; j < objectInfo.buff_items.Count; j++)
                    {
                        MItem.Item slotItem = (MItem.Item)(int)objectInfo.buff_items[j];
                        
						//pvp에서는 자기 아이템 갯수만 차감시킴..
						if(player == m_owner)
						{
							// The local user record is reduced only for the owner's own buff
							// items; other players' items are applied but not deducted.
							if (!ReactivePbUserController.UseItem(ModelManager.Instance.UserStatusRecord, (int)slotItem, 1))
								Debug.LogWarning(string.Format("[PVP UseItem] sc_match_use_item passing invalid item_id range : {0}x{1}", slotItem, 1));
						}else
						{
							if(player.m_UID == m_owner.m_UID)
							{
								if (!ReactivePbUserController.UseItem(ModelManager.Instance.UserStatusRecord, (int)slotItem, 1))
									Debug.LogWarning(string.Format("[PVP UseItem] sc_match_use_item passing invalid item_id range : {0}x{1}", slotItem, 1));
							}
						}


						if (MItem.IsCanAddBuffSlot(slotItem))
						{
                            player.m_slot.AddItemBuff(slotItem);
						}
						else
						{
							player.OnUseGameStartBuffItem(slotItem);
						}
					}
				}
			}
			else
			{
                SCGameStart data = ModelManager.Instance.PlayingAdventureModeInfo.Value;

                m_owner.m_slot.AddItemActive(MItem.GetSlotIndex(MItem.Item.Shield), MItem.Item.Shield, true, data.ingame_shield);
                m_owner.m_slot.AddItemActive(MItem.GetSlotIndex(MItem.Item.Needle), MItem.Item.Needle, true, data.ingame_needle);
                m_owner.m_slot.AddItemActive(MItem.GetSlotIndex(MItem.Item.HealthPotion), MItem.Item.HealthPotion, true, data.ingame_potion);

                // The gacha active item is added only when both its id and count are nonzero.
                if (data.active_gacha_id != 0 && data.active_gacha_count != 0)
                {
                    m_owner.m_slot.AddItemActive(MItem.GetSlotIndex((MItem.Item)data.active_gacha_id), (MItem.Item)data.active_gacha_id, true, data.active_gacha_count);
                }

                int buffGachaItemID = ModelManager.Instance.BuffGachaItemID.Value;
                if (buffGachaItemID != 0)
                { 
                    MItem.Item buffGachaItem = (MItem.Item)buffGachaItemID;
                    if (MItem.IsCanAddBuffSlot(buffGachaItem))
                    {
                        m_owner.m_slot.AddItemBuff(buffGachaItem);
                    }
                    else
                    {
                        m_owner.OnUseGameStartBuffItem(buffGachaItem);
                    }
                }

                if (data.is_ginseng_buff != 0)
                {
                    if (MItem.IsCanAddBuffSlot(MItem.Item.BuffSuperSanSam))
                    {
                        m_owner.m_slot.AddItemBuff(MItem.Item.BuffSuperSanSam);
                    }
                    else
                    { 
                        m_owner.OnUseGameStartBuffItem(MItem.Item.BuffSuperSanSam);
                    }
                }

                if (data.is_powerpotion_buff != 0)
                {
                    if (MItem.IsCanAddBuffSlot(MItem.Item.BuffStrength))
                    {
                        m_owner.m_slot.AddItemBuff(MItem.Item.BuffStrength);
                    }
                    else
                    {
                        m_owner.OnUseGameStartBuffItem(MItem.Item.BuffStrength);
                    }
                }

                if (data.is_revival_buff != 0)
                {
                    if (MItem.IsCanAddBuffSlot(MItem.Item.ReviverTicket))
                    {
                        m_owner.m_slot.AddItemBuff(MItem.Item.ReviverTicket);
                    }
                    else
                    {
                        m_owner.OnUseGameStartBuffItem(MItem.Item.ReviverTicket);
                    }
                }

                // Reward ids from the start data are kept on this object for use after the game.
                this.m_reward_lucci_id = data.reward_lucci_id;
                this.m_reward_treasure_id = data.reward_treasure_id;
            }
		}
		else
		{	
			m_owner.m_slot.AddItemActive(MItem.GetSlotIndex(MItem.Item.Shield) , MItem.Item.Shield , true , 999);
			m_owner.m_slot.AddItemActive(MItem.GetSlotIndex(MItem.Item.Needle) , MItem.Item.Needle , true , 999);
		}
	}

	private void LoadGameMode()
	{
		// Only the Clover and Revival modes spawn a mode prefab; any other mode adds nothing.
		switch (m_mode)
		{
			case Map_Mode.User_Clover:
				MCloverMode cloverMode = ((GameObject)GameObject.Instantiate(Resources.Load("MPrefab/GameMode/MCloverMode"), Vector3.zero, Quaternion.identity)).GetComponent<MCloverMode>();
				cloverMode.Init();
				break;
			case Map_Mode.User_Revival:
				MReviverMode reviverMode = ((GameObject)GameObject.Instantiate(Resources.Load("MPrefab/GameMode/MReviverMode"), Vector3.zero, Quaternion.identity)).GetComponent<MReviverMode>();
				reviverMode.Init();
				break;
		}
	}

	private void OnChangeGameSatePVPTutorial(GameState state)
	{
		// Same role as the base tutorial handler: only the Start state begins or continues this
		// script.
		if (state == GameState.Start)
		{
			PlayPVPTutorialScript();
		}
	}

	private void LoadPVPTutorialScript()
	{
		// Uses the players loaded by LoadPlayersPVPTutorial: UID 0 is the owner, and UIDs 1 and 2
		// start inactive until the step that activates and initialises each of them.
		m_currentTutorialIndex = -1;

		m_tutorialScripts.Add(() =>
		{
			// Not tied to a step index: whenever the owner gets Balloon_lock while the tutorial
			// mode is still PVPTutorial, it is set to Balloon_escape and the watch is re-armed, so
			// the owner cannot be trapped during the whole tutorial.
			UnityEngine.Events.UnityAction revivalAction = null;
			revivalAction = () =>
			{
				if (UITutorial.Instance.m_tutorialMode != UITutorial.TutorialMode.PVPTutorial)
					return;

				m_owner.SetState(MUnit.State.Balloon_escape);
				StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_owner, MUnit.State.Balloon_lock, revivalAction));
			};

		    StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_owner, MUnit.State.Balloon_lock, revivalAction));

			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.ShowTalk("Talk_PVPTutorial_0001", PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(false);
			
			// Activates player 2 and runs Init, OnGameInit and OnGameStart on it, the calls
			// LoadPlayersPVPTutorial skipped for non-owners.
			m_players[2].m_gameObject.SetActive(true);
			m_players[2].Init();
			m_players[2].OnGameInit();
			m_players[2].OnGameStart();

			StartCoroutine(UITutorial.Instance.WaitForSceonds(1.5f, PlayPVPTutorialScript));

		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.m_focusCircle.FollowTarget(m_players[2], new Vector2(0.5f, 0.5f), Vector2.one);
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp", 0, m_players[2], new Vector2(-1.5f, 2f), MDirection.Direction.RightDown);
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen , PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp", 1, m_players[2], new Vector2(-1.5f, 2f), MDirection.Direction.RightDown);
			PlayPVPTutorialScript();
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.PVP_MONSTER_TRAP);
			UITutorial.Instance.SetBackground(false);

			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, true, true);
			// Continues when player 2 becomes Balloon_lock.
			StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[2], MUnit.State.Balloon_lock, PlayPVPTutorialScript));

		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.PVP_MONSTER_TRAP_OK);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, false, true);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, false, true);

			UITutorial.Instance.m_tutorialTalkBubble.Close();
			UITutorial.Instance.m_focusCircle.Close();
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			GamePause();
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.m_focusCircle.FollowTarget(m_players[2], new Vector2(0.5f, 1f), Vector2.one);
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp", 2, m_players[2], new Vector2(0.5f, 2f), MDirection.Direction.Down);
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen , PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp", 3, m_players[2], new Vector2(0.5f, 2f), MDirection.Direction.Down);
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			GameResume();

			m_owner.OnChangeDirection(MDirection.Direction.None);

			UITutorial.Instance.SetBackground(false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, true, true);

			// Loops until the owner pops the trapped player 2 while standing on its tile: if
			// player 2 dies while the owner is elsewhere, it is revived, trapped again and watched
			// again; a death with the owner on the same tile advances the script.
			int tutorialLevel = m_currentTutorialIndex;

			UnityEngine.Events.UnityAction action = null;
			action = () =>
			{
				if (tutorialLevel != m_currentTutorialIndex)
					return;

				if (m_owner.m_position != m_players[2].m_position)
				{
					m_players[2].Revival();
					m_players[2].SetState(MUnit.State.Balloon_lock);
					StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[2], MUnit.State.Dead, action));
				}
				else
				{
					PlayPVPTutorialScript();
				}
			};
            
		    StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[2], MUnit.State.Dead, action));
		});


		m_tutorialScripts.Add(() =>
        {
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.PVP_MONSTER_TRAP_SUCCESS);
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			UITutorial.Instance.m_focusCircle.Close();
			
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, false, true);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, false, true);
			
			m_owner.OnChangeDirection(MDirection.Direction.None);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1.5f, PlayPVPTutorialScript));
        });
		
		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.ShowTalk("Talk_PVPTutorial_0002", PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
        {
			UITutorial.Instance.SetBackground(false);

           // Activates and initialises player 1 the same way player 2 was activated earlier.
           m_players[1].m_gameObject.SetActive(true);
			m_players[1].Init();
			m_players[1].OnGameInit();
			m_players[1].OnGameStart();

			StartCoroutine(UITutorial.Instance.WaitForSceonds(1.5f, PlayPVPTutorialScript));
        });

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp" , 4 , m_players[1], new Vector2(0.5f, 2f), MDirection.Direction.Down);
			UITutorial.Instance.m_focusCircle.FollowTarget(m_players[1], new Vector2(0.5f, 0.5f), Vector2.one);
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp", 5, m_players[1], new Vector2(0.5f, 2f), MDirection.Direction.Down);
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(false);
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			UITutorial.Instance.m_focusCircle.Close();
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
            // Player 1 makes a bubble on its own tile, and the next step bursts that bubble and
            // waits for player 1 to be trapped by it.
            m_players[1].MakeBubble();
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
            StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			MBubbleManager.Instance.GetBubble(m_players[1].m_position).Burst();
            StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[1], MUnit.State.Balloon_lock, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			StartCoroutine(UITutorial.Instance.WaitForSceonds(0.5f, PlayPVPTutorialScript));
		});
		
		m_tutorialScripts.Add(() =>
		{
			GamePause();
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, false, true);

			m_owner.OnChangeDirection(MDirection.Direction.None);

			
			UITutorial.Instance.m_focusCircle.FollowTarget(m_players[1], new Vector2(0.5f, 1f), Vector2.one);
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp", 6, m_players[1], new Vector2(0.5f, 2f), MDirection.Direction.Down);
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialTalkBubble.FollowTarget("Tutorial_pvp", 7, m_players[1], new Vector2(0.5f, 2f), MDirection.Direction.Down);
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, PlayPVPTutorialScript);
		});


		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.GUILLOTINE);
			GameResume();
			UITutorial.Instance.SetBackground(false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
			
			// Continues when player 1 reaches Balloon_escape; if it dies instead, the watcher
			// below revives it, traps it again and keeps watching while this step is current.
			StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[1], MUnit.State.Balloon_escape, PlayPVPTutorialScript));

			int tutorialLevel = m_currentTutorialIndex;

			UnityEngine.Events.UnityAction action = null;
			action = () =>
			{
				if (tutorialLevel != m_currentTutorialIndex)
					return;

				m_players[1].Revival();
				m_players[1].SetState(MUnit.State.Balloon_lock);
				StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[1], MUnit.State.Dead, action));
			};

            StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[1], MUnit.State.Dead, action));
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.GUILLOTINE_SUCCESS);

			UITutorial.Instance.m_focusCircle.Close();
			UITutorial.Instance.m_tutorialTalkBubble.Close();
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(true);

			// Removes player 1 from the map before the item talk.
			m_players[1].RemoveMap();
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, false, true);
			UITutorial.Instance.ShowTalk("Talk_PVPTutorial_0003", PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_tutorialPopup.Show(I18N.Get("TUTORIAL:ONLY_PVP_ITEM_TITLE") , 0, new MItem.Item[] { MItem.Item.UFO, MItem.Item.Glove });
			StartCoroutine(UITutorial.Instance.WaitForSceonds(1f, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.ITEM_INFO);
			UITutorial.Instance.m_tutorialPopup.Close();
			UITutorial.Instance.ShowTalk("Talk_PVPTutorial_0004", PlayPVPTutorialScript);
		});


		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetBackground(false);
			
			// Player 2 is revived and switched to auto play with danger checking off and item
			// taking added as a non-play goal; the step advances when player 2 dies.
			m_players[2].Revival();
            m_players[2].m_playerAI.m_isCanCheckDanger = false;
            m_players[2].m_playerAI.AddNonPlayGoal(Goal.GoalName.GoalItemTake);
			m_players[2].SetAuto(true);

            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, true, true);
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, true, true);
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot, true, true);
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[0], true, true);
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[1], true, true);
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[2], true, true);
            UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[3], true, true);

            StartCoroutine(UITutorial.Instance.OnTutorialUnitChangeState(m_players[2], MUnit.State.Dead, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			NetworkManager.Instance.TcpSendTutorialLog(CSTutorialLog.TutorialStage.ALI_CHADA);
			StartCoroutine(UITutorial.Instance.WaitForSceonds(2f, PlayPVPTutorialScript));
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Move, false, false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Bomb, false, false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[0], false, false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[1], false, false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[2], false, false);
			UITutorial.Instance.SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[3], false, false);

			// Declares the win, which runs the PVP end animation and clears the map.
			SetWin();
			StartCoroutine(UITutorial.Instance.WaitForSceonds(3f, PlayPVPTutorialScript));
		});


		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.SendTutorialNumber(UITutorial.TutorialStageId.TUTORIAL_AFTER_PVP, PlayPVPTutorialScript);
		});
	
		m_tutorialScripts.Add(() => 
		{
			UITutorial.Instance.LockTouch();
			UITutorial.Instance.SetBackground(true);
			UITutorial.Instance.m_tutorialPopup.Close();
			UITutorial.Instance.ShowTalk("Talk_PVPTutorial_0005", PlayPVPTutorialScript);
		});

		m_tutorialScripts.Add(() =>
		{
			UITutorial.Instance.CancelAllObject();

			PlayPVPTutorialScript();
		});
	}

    private IEnumerator LoadGamePVPTutorial()
    {
		// Same sequence as LoadGameBaseTutorial with the PVP tutorial stage and its three fixed
		// players.
		yield return Bootstrap.WaitForBootup();
		if (UIManager.Instance.GetFloatingPresenter<BannerLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW) == null)
		{
			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine();
		}
		GameUIManager.Instance.LoadingPanelVisible(true);
		GameUIManager.Instance.LoadingPanelSetValue(0f);
		GameUIManager.Instance.StartAutoProgress();

		yield return new WaitForEndOfFrame();
		LoadMapDataPVPTutorial();
		GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;

		LoadManagers();

		PlayBGM(GalvaTor.Map_Mapset.Floopy);

		GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;

		yield return StartCoroutine(ObjectManager.Instance.LoadResources());
		GameUIManager.Instance.LoadingPanelAddStep();

		yield return null;

		yield return StartCoroutine(LoadPlayersPVPTutorial());

		MFollowCam.Instance.SetTartget(m_owner, true);

		GameUIManager.Instance.LoadingPanelAddStep();
		yield return null;

		MCheckProcess.Start(" ");
		yield return StartCoroutine(MMapManager.Instance.MakeMap());
		MCheckProcess.End("MakeMap");
		yield return new WaitForSeconds(1f);

		LoadUserItemPVPTutorial();

		GameUIManager.Instance.Init();

        GameUIManager.Instance.m_Controller.m_Move.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Select.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Bomb.Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[0].Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[1].Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[2].Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.m_Item[3].Set_Active(false);
        GameUIManager.Instance.m_Controller.m_Slot.Set_Data(m_owner.m_slot);
        GameUIManager.Instance.m_Information.m_Passive.Set_Data(m_owner.m_slot);

        StartCoroutine(ShowBird());

		Resources.UnloadUnusedAssets();
		GC.Collect();

		isSkipCountDown = true;
		GameInit();
	}

	private void LoadMapDataPVPTutorial()
	{
		// Fixed stage for the PVP tutorial: Story mode, Floopy mapset, stage 21, level 1.
		Util.m_Instance.Set_Seed(MSettings.Random (0 , 10000));
		UnLoadMapData();

		ManagerStage.m_Instance.Set_Stage_Mode(Map_Mode.Story);
		ManagerStage.m_Instance.Set_Stage_Mapset(Map_Mapset.Floopy);
		ManagerStage.m_Instance.Set_Stage_Number(21);
		ManagerStage.m_Instance.Set_Stage_Level(1);

		ManagerData.m_Instance.Load_Common_InfoField();
		ManagerData.m_Instance.Load_MapOption();
		ManagerData.m_Instance.Load_Script_InfoAction();
		ManagerData.m_Instance.Load_Script_InfoTarget();
		ManagerData.m_Instance.Load_ItemDropProbability();
		ManagerData.m_Instance.Load_UserLevel();
		ManagerData.m_Instance.Load_Speech();
		ManagerData.m_Instance.Load_Quest();
		ManagerData.m_Instance.Load_SpaceState();

		ManagerData.m_Instance.Load_Map();
		ManagerData.m_Instance.Load_Script();

		// NOTE : aiIndex , prefabs
		ManagerStage.m_Instance.Load_Monster();

		ManagerGame.m_Instance.Init();

        ManagerScript.m_Instance.Init();
	}

	private IEnumerator LoadPlayersPVPTutorial()
	{
		ManagerStage.m_Instance.Load_CharacterLevel();

		m_structPlayers.Clear();

		// UIDs 0, 2 and 1 are added in that order with characters 1, 2 and 3. Start points follow
		// list position, so UID 2 takes start point 1 and UID 1 start point 2. Teams by UID / 2
		// put UIDs 0 and 1 in team 0 and UID 2 in team 1, so under MT_TEAM_SOLO player 2 is the
		// owner's enemy and player 1 an ally.
		m_structPlayers.Add(new StructPlayer(0 , 0 , 1, 0, 0, new StructParts(0, 0),
			new StructParts(60000, 1),
			new StructParts(0, 1),
			new StructParts(0, 1), 0));
		
		m_structPlayers.Add(new StructPlayer(2, 2, 2, 0, 0, new StructParts(0, 0),
			new StructParts(60000, 1),
			new StructParts(0, 1),
			new StructParts(0, 1), 0));
		
		m_structPlayers.Add(new StructPlayer(1, 1, 3, 0, 0, new StructParts(0, 0),
			new StructParts(60000, 1),
			new StructParts(0, 1),
			new StructParts(0, 1), 0));

		for (int i = 0; i < m_structPlayers.Count; i++)
		{
			StructPlayer structPlayer = m_structPlayers[i];
			int UID = structPlayer.m_uid;

			MPlayer player = null;

			yield return Singleton<CharacterManager>.Instance.GetCharacterCoroutine(m_structPlayers[i].m_characterID, m_structPlayers[i].m_partsBody.m_item_id, m_structPlayers[i].m_partsHead.m_item_id, (MPlayer loadedPlayer) =>
            {
				loadedPlayer.transform.SetParent(null, false);

                loadedPlayer.transform.position = Vector3.zero;
                loadedPlayer.transform.rotation = Quaternion.identity;

				player = loadedPlayer;
			}, delegate (Exception ex)
			{
				Debug.LogError(ex);

				Debug.LogException(ex);
			});

			player.SetTeamIndex(UID/2);

			player.SetStruct(CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, m_structPlayers[i].m_characterID, m_structPlayers[i].m_enhancedLevel));
			player.SetCharacterData(Instance.m_playerLevel, Instance.m_playerExp);
			
			//PVP
			player.UIChangeColor(ModelManager.Instance.GetCharacterColorByPVPSlotNumber(m_matchType , (int)m_structPlayers[i].m_roomSlotIndex));
			
			Point2D startPoint = MMapManager.Instance.GetStartPoint(i);
			player.SetPosition(startPoint);

			player.SetBubbleSkin(m_structPlayers[i].m_partsBubble);
			yield return StartCoroutine(player.SetPartsBody(m_structPlayers[i].m_partsBody));
			yield return StartCoroutine(player.SetPartHead(m_structPlayers[i].m_partsHead));
			
			player.SetSlotIndex(m_structPlayers[i].m_roomSlotIndex);
			
			player.m_UID = UID;

			if (m_ownerUID == player.m_UID)
			{
				m_owner = player;
			}

			// Only the owner is initialised now; the other players are deactivated until their
			// tutorial steps activate them.
			if (m_owner == player)
			{
				player.Init();
			}
			else
			{
				player.m_gameObject.SetActive(false);
			}
			
			player.SetShaShaShak(m_structPlayers[i].m_sasasak);
			m_players.Add(UID, player);
			GameUIManager.Instance.LoadingPanelAddStep();
        }
    }





	private void PlayPVPTutorialScript()
	{
		// Same advance-then-run order as PlayBaseTutorialScript; past the last step it calls
		// OnFinishPVPTutorial without sending a log message.
		m_currentTutorialIndex++;

		if (m_currentTutorialIndex < m_tutorialScripts.Count)
		{
			m_tutorialScripts[m_currentTutorialIndex].Invoke();
		}
		else
		{
			UITutorial.Instance.OnFinishPVPTutorial();
		}
	}
	
	
	
	
	
	
	
	
	

	private void GameLoadingPVPTutorial()
	{
		// Forces test PVP flags and the solo match type before loading, replacing what
		// CheckGameMode set; with isReal false every Send* call stays local.
		isReal = false;
		isPVP = true;
		m_matchType = MatchType.MT_TEAM_SOLO;

		m_gameStateChangeDelegate += OnChangeGameSatePVPTutorial;

		Time.timeScale = 1f;
		SetGameState(GameState.Loading);
		
		StartCoroutine(LoadGamePVPTutorial());
		LoadPVPTutorialScript();
	}




	private void LoadUserItemPVPTutorial()
	{
		
	}





	#region pvp

	public bool IsOwner(MPlayer player)
	{
		// Compares references, so a different MPlayer with the same UID does not count as the
		// owner.
		if (player == m_owner)
			return true;

		return false;
	}

	public void SendInitFinish()
	{
		// Sent from the Init state in real PVP; the countdown starts only when
		// ReceiveAllLoadingComplete is called.
		NetworkManager.Instance.TcpSendLoadingComplete();
	}
	
	private IEnumerator CheckGameTime()
	{
		// Local game clock in milliseconds: stopwatch time plus an offset. When the clock falls
		// behind m_serverTime, the offset grows by the difference, so the clock is at least that
		// server time from the next frame on; with 1000 ms elapsed and server time 1200, gab
		// becomes 200. The loop runs for the lifetime of this object.
		System.Diagnostics.Stopwatch m_stopwatch = new System.Diagnostics.Stopwatch();

		m_totalGameTime = 0;
		int gab = 0;

		m_stopwatch.Start();

			while (true)
			{
				yield return null;

				m_totalGameTime = gab + (int)m_stopwatch.ElapsedMilliseconds;

				if (m_totalGameTime < m_serverTime)
				{
					gab += (m_serverTime - m_totalGameTime);
				}
			}
	}

	private int m_totalGameTime;

	public void ReceiveAllLoadingComplete()
	{
		// Starts the countdown and the game clock together.
		CountDown();
		StartCoroutine(CheckGameTime());
	}

	
	public void SendUseSlotItem(MPlayer player, int slotIndex, MItem.Item item, bool isCash)
	{
		// Real PVP sends only the slot index and leaves the use to the server. Real PVE applies it
		// at once and, for cash items, also reports the use, quitting the application when the
		// result is -5004. Test games apply it locally.
		if (isReal)
		{
			if (isPVP)
			{
				NetworkManager.Instance.TcpSendUseSlotItem(slotIndex);
			}
			else
			{
                ReceiveUseSlotItem(player, slotIndex, item, isCash);

                if (isCash)
                {
                    NetworkManager.Instance.GameItemUse(new CSGameItemUse() { item_id = (int)item}, delegate(SCGameItemUse ack) {
						if(ack.result == -5004)
						{
							UnityEngine.Application.Quit();
						}
					}, delegate (System.Exception ex)
					{
					}, true);
                }
			}
		}
		else
		{
			ReceiveUseSlotItem(player, slotIndex, item, isCash);
		}
	}

	public void ReceiveUseSlotItem(MPlayer player, int slotIndex, MItem.Item item, bool isCash)
	{
		// A negative slot index applies the item to the player without touching any slot.
		if (slotIndex < 0)
		{
			player.OnUseSlotItem(item);
		}
		else
		{
			player.m_slot.OnUseSlotItem(slotIndex, isCash);
			player.OnUseSlotItem(item);
		}
	}

	public void SendBubbleEnterWater(MBubble bubble)
	{
		// In real PVP nothing happens here; other modes queue the bubble for bursting.
		if (isReal && isPVP)
		{

		}
		else
		{
			MBubbleManager.Instance.AddListBurstBubble(bubble);
		}
	}

	public void ReceiveBubbleBurst(int bubbleID)
	{
		StartCoroutine(BubbleBurst(bubbleID));
	}

	private IEnumerator BubbleBurst(int bubbleID)
	{
		// Retries every frame until ReceiveBubbleMake has registered the ID, so a burst that
		// arrives before its make message still applies; the entry is removed after bursting.
		while (true)
		{
			MBubble bubble = GetBubble(bubbleID);

			if (bubble == null)
			{
				yield return null;
			}
			else
			{
				bubble.Burst();
				RemoveBubble(bubbleID);
				yield break;
			}
		}
	}
	
	public void SendOnClickBubbleButton(MPlayer player)
	{
		// The action is decided locally. Real PVP sends throw or make and sends nothing for a
		// timer burst or None; other modes carry the action out at once on the player's tile.
		MPlayer.BubbleButtonAction bubbleButtonAction = player.GetBubbleButtonAction();

		if (isReal && isPVP)
		{
			switch (bubbleButtonAction)
			{
				case MPlayer.BubbleButtonAction.ThrowBubble:
					NetworkManager.Instance.TcpSendThrowBubble(player);
					break;
				case MPlayer.BubbleButtonAction.MakeBubble:
					NetworkManager.Instance.TcpSendMakeBubble(player.m_position);
					break;
				case MPlayer.BubbleButtonAction.BurstTimerBubble:
					break;
				case MPlayer.BubbleButtonAction.None:
					return;
			}
		}
		else
		{
			player.OnBubbleButtonAction(bubbleButtonAction, player.m_position);
		}
	}

	public void ReceiveBubbleMake(MPlayer player, Point2D point, int bubbleID)
	{
		// Registers the made bubble under the server ID so waiting throw, push and burst
		// coroutines can find it.
		AddBubble(player.OnMakeBubble(point), bubbleID);
	}

    public void ReceiveBubbleThrow(MPlayer player, Point2D point, int bubbleID, MDirection.Direction direction , bool secondary)
	{
		StartCoroutine(BubbleThrow(player, point, bubbleID, direction, secondary));
	}

    private IEnumerator BubbleThrow(MPlayer player, Point2D point, int bubbleID, MDirection.Direction direction , bool secondary)
	{
		// Same frame-by-frame wait as BubbleBurst, but the entry stays registered after the throw.
		while (true)
		{
			MBubble bubble = GetBubble(bubbleID);

			if (bubble == null)
			{
				yield return null;
			}
			else
			{
				bubble.OnThrowServer(direction, 0, false, point, secondary);
				yield break;
			}
		}
	}
	
	public void SendDirectionChange(MPlayer player, MDirection.Direction direction)
	{
		// The current local position is sent with the new direction so receivers can place the
		// player where the turn happened.
		Vector3 position = player.m_transform.localPosition;

		if (isReal && isPVP)
		{
			if (m_isPVPSelfMove == true)
			{
				player.OnChangeDirectionServer(direction, position);
			}
			NetworkManager.Instance.TcpSendMove(direction, position);
		}
		else
		{
			player.OnChangeDirectionServer(direction, position);
		}
	}

	public void ReceiveDirectionChange(MPlayer player, MDirection.Direction direction, Vector3 position, bool isInterlude, int ts)
	{
		// Interlude messages are dropped and stops are applied as sent. For a move, the time since
		// its timestamp ts is used to extrapolate only when it is positive and speed × seconds
		// stays below 0.5: speed 4 with a gap of 100 ms gives 0.4 and is extrapolated by 0.1 s,
		// while a gap of 150 ms gives 0.6 and the sent position is used.
		if (isInterlude)
			return;

		if (direction == MDirection.Direction.None)
		{
			player.OnChangeDirectionServer(direction, position);
			return;
		}

		float gap = (m_totalGameTime - ts);
		float sec = gap * 0.001f;

		if (gap > 0 && (player.m_moveSpeed * sec) < 0.5f)
		{
			Vector3 calcPosition = player.CalculatePosition(direction, position, sec);
			player.OnChangeDirectionServer(direction, calcPosition);
		}
		else
		{
			player.OnChangeDirectionServer(direction, position);
		}
    }

	public void SendBlockEnterWater(MBlock block)
	{
		// Real PVP leaves water effects on blocks, spaces and bubbles to the server; other modes
		// apply them here.
		if (isReal && isPVP)
		{
		}
		else
		{
			block.OnEnterWater();
		}
	}

	public void SendSpaceEnterWater(MSpace space)
	{
		if (isReal && isPVP)
		{
		}
		else
		{
			space.OnEnterWater();
		}
	}

	public void SendBubblePush(MPlayer player, MBubble bubble, MDirection.Direction direction)
	{
		// Other modes push the bubble locally; in real PVP the push arrives through
		// ReceiveBubblePush.
		if (isReal && isPVP)
		{
		}
		else
		{
			bubble.OnPush(direction);
		}
	}

	public void ReceiveBubblePush(MPlayer player, int bubbleID, MDirection.Direction direction, Point2D startPoint, Point2D arrivePoint)
	{
		StartCoroutine(BubblePush(player, bubbleID, direction, startPoint, arrivePoint));
	}

	/// <summary>
	/// Same frame-by-frame wait for the bubble ID as BubbleBurst, with the server's start and
	/// arrival points passed to the bubble.
	/// </summary>
	private IEnumerator BubblePush(MPlayer player, int bubbleID, MDirection.Direction direction, Point2D startPoint, Point2D arrivePoint)
	{
		while (true)
		{
			MBubble bubble = GetBubble(bubbleID);

			if (bubble == null)
			{
				yield return null;
			}
			else
			{
				bubble.OnPushServer(player, direction, startPoint, arrivePoint);
				yield break;
			}
		}
	}

	public void SendBlockPush(MPlayer player, MBlock block, MDirection.Direction direction)
	{
		// Real PVP ignores local block pushes; every other mode applies the push right away
		// through ReceiveBlockPush.
		if (isReal && isPVP)
		{
			return;
		}

		ReceiveBlockPush(block, direction);
	}

	public void ReceiveBlockPush(MBlock block, MDirection.Direction direction)
	{
		block.OnPush(direction);

	}
	

	public bool IsEnemy(MPlayer other)
	{
		// Relation is judged from the current owner's point of view.
		return IsEnemy(Instance.m_owner, other);
	}

	public bool IsEnemy(MPlayer player, MPlayer other)
	{
		// A player is never its own enemy. The team modes compare m_teamIndex; every individual
		// mode and any match type not listed treat all other players as enemies.
		if (player == other)
			return false;

		switch (m_matchType)
		{
			case MatchType.MT_INDIVIDUAL_2: //창 드루와!
				return true;

			case MatchType.MT_TEAM_SOLO:                // 1:1	개인전
			case MatchType.MT_TEAM_PAIR:            // 2:2	팀전
				if (GetTeam(player) != GetTeam(other))
					return true;
				return false;

			case MatchType.MT_INDIVIDUAL_3:                // 3:3	개인전
			case MatchType.MT_INDIVIDUAL_4:                // 4:4	개인전
				return true;
		}

		return true;
	}

	public int GetTeam(MPlayer player)
	{
		return player.m_teamIndex;
	}
	public void SendBalloonLockEnterPlayer(MPlayer lockPlayer, MPlayer otherPlayer)
	{

		// In real PVP only the master decides. A trapped player touched by an enemy dies, and the
		// enemy is reported as the killer; touched by an ally, it escapes and the ally is reported
		// as the helper.
		if (isReal && isPVP && !m_isMaster)
		{
			return;
		}

		if (IsEnemy(lockPlayer, otherPlayer))
		{
			SendPlayerState(lockPlayer, MUnit.State.Dead);
			SendPlayerKill(otherPlayer, lockPlayer);
		}
		else
		{
			SendPlayerState(lockPlayer, MUnit.State.Balloon_escape);
			SendPlayerHelp(otherPlayer, lockPlayer);
		}
    }

    public void SendPlayerState(MPlayer lockPlayer , MUnit.State result)
    {
		// Applies the state locally at the player's current world position.
		ReceivePlayerState(lockPlayer, result, lockPlayer.m_transform.position);
	}

	public void ReceivePlayerState(PVPGameUserBroadCasting info)
	{
	}

	public void ReceivePlayerState(MPlayer player, MUnit.State state, Vector3 position)
	{
		// Position is set before state, so the new state starts on the given spot.
		player.SetPosition(position);
		player.SetState(state);
	}

	public void SendPlayerKill(MPlayer killer, MPlayer target)
	{
		if (isReal == false)
			return;
		if (isPVP == false)
			return;
		if (m_isMaster == false)
			return;
    }

	public void SendPlayerDie(MPlayer player)
	{
		if (isReal == false)
			return;
		if (isPVP == false)
			return;
		if (m_isMaster == false)
			return;
    }
	public void SendPlayerHelp(MPlayer helper, MPlayer target)
	{
		if (isReal == false)
			return;

		if (isPVP == false)
			return;

		if (m_isMaster == false)
			return;
    }


	#endregion



	public void ReviverPlayer(MPlayer player , Point2D point, float time = 0)
	{
		// The revive coroutine and its watcher share one IEnumerator, so the watcher can stop that
		// exact coroutine if the state leaves Play before the revive time is up.
		IEnumerator iEnumerator = ReviverPlayerCorutine(player, time, point);
		StartCoroutine(iEnumerator);
		StartCoroutine(ReviverCheckGameState(time, iEnumerator));
	}

	private IEnumerator ReviverCheckGameState(float time, IEnumerator iEnumerator)
	{
		while (true)
		{
			// Time counts down on scaled frame time; once it passes zero the watcher ends and the
			// revive finishes by itself.
			time -= Time.deltaTime;

			if(time < 0)
			{
				yield break;
			}

			if (m_gameState != GameState.Play)
			{
				// On leaving Play the countdown object is hidden and the screen tint cleared,
				// undoing what the owner branch of the revive coroutine shows.
				StopCoroutine(iEnumerator);
                m_countDown.SetActive(false);
                MScriptManager.Instance.ScreenSetColor(new Color(0, 0, 0, 0));
				yield break;
			}

			yield return null;
		}
	}

	private IEnumerator ReviverPlayerCorutine(MPlayer player, float time, Point2D point)
	{
		// For the owner, the screen is dimmed, then the coroutine waits time minus 4 seconds,
		// moves the player and runs a four-beat countdown, so the total equals time: 10 seconds
		// gives a 6-second wait plus 4 beats. Other players wait the full time and revive at the
		// point.
		if (IsOwner(player))
		{
			MScriptManager.Instance.ScreenSetColor(new Color(0, 0, 0, 0.5f));

            yield return new WaitForSeconds(time - 4f);

            player.SetPosition(point);
            GameUIManager.Instance.m_Information.m_Mine.Set_Data(m_owner);

            m_countDown.SetActive(true);

            SoundManager.Instance.PlaySound("ef_007");
            yield return new WaitForSeconds(1f);
            SoundManager.Instance.PlaySound("ef_006");
            yield return new WaitForSeconds(1f);
            SoundManager.Instance.PlaySound("ef_005");
            yield return new WaitForSeconds(1f);
            SoundManager.Instance.PlaySound("ef_008");
            yield return new WaitForSeconds(1f);

            m_countDown.SetActive(false);

            MScriptManager.Instance.ScreenSetColor(new Color(0, 0, 0, 0));
            player.Revival();
        }
        else
		{
			yield return new WaitForSeconds(time);

			player.SetPosition(point);
			player.Revival();
		}
	}

	
	public static MGameManager Instance
	{
		get
		{
			return m_instance;
		}
	}
	
	private void OnDestroy()
	{
        // Removes the level-up effect and the stage data, and clears the singleton only if it
        // still points here.
        if (m_levelEffect != null)
        {
            DestroyImmediate(m_levelEffect);
        }

		UnLoadMapData();

		if (m_instance == this)
			m_instance = null;
    }


	public void SetWin()
	{
		SetGameState(GameState.Win);
	}

	
	public void SetLose()
	{
		SetGameState(GameState.Lose);
	}
	
	public void SetDraw()
	{
		SetGameState(GameState.Draw);
	}
	
	public void SetRank(List<ReactiveResultSlotInfo> results)
	{
		// State is set before the animation. Each result's object id is looked up in m_players;
		// grade 0 gets Win and every other grade Lose, after which the UI hides and the map
		// clears.
		SetGameState(GameState.ResultRank);
		StartCoroutine(RankAni(results));
	}
	
	private IEnumerator RankAni(List<ReactiveResultSlotInfo> results)
	{
		for (int i = 0; i < results.Count; i++)
		{
			MPlayer player = m_players[results[i].object_id.Value];
			uint grade = results[i].grade.Value;

			if (grade == 0)
			{
				player.OnChangeDirection(MDirection.Direction.None);
				player.SetState(MUnit.State.Win);
				continue;
			}

			player.OnChangeDirection(MDirection.Direction.None);
			player.SetState(MUnit.State.Lose);
		}

		GameUIManager.Instance.SetVisible(false);

		yield return new WaitForSeconds(0.25f);

		MapClear();
	}

	public void SetGameState(GameState state)
	{
		// Stores the state, raises listeners, then runs the follow-up actions. Follow-ups can set
		// another state inside this call: Start leads straight to Play, so listeners see Start and
		// then Play before this returns.
		m_gameState = state;

		m_gameStateChangeDelegate(state);

		OnFinishChangeState();
	}

	private void OnFinishChangeState()
	{
		// Multi-touch is on only in Play, and input axes are reset on every change so held input
		// does not carry across states.
		if (m_gameState == GameState.Play)
		{
			Input.multiTouchEnabled = true;
		}
		else
		{
			Input.multiTouchEnabled = false;
		}
		
		Input.ResetInputAxes();

		switch (m_gameState)
		{
			case GameState.Init:
				// Real PVP reports that loading is done, watches for detached players and waits
				// for the server; every other mode starts the countdown at once.
				if (isReal == true && isPVP == true)
                {
                    if ((isPVP == true) && (isReal == true))
                    {
                        OnGetOutPlayer();
                    }
                    SendInitFinish();
				}
				else
				{
					CountDown();
				}
				break;
			case GameState.Loading:

				break;
			case GameState.Start:
				GamePlay();
				break;
			case GameState.Play:
				break;

			case GameState.Resume:
				GamePlay();
				break;

		    case GameState.Clear:

		        StartCoroutine(ShowPVEEndAni());
		        break;
				
			case GameState.BossClear:
				
				// Invoke calls SetGameStateClear by name after m_bossClearEndTime seconds.
				Invoke("SetGameStateClear", m_bossClearEndTime);
				break;
				

			case GameState.GameClear:
				StartCoroutine(GameClear());
				break;

			case GameState.Win:
				StartCoroutine(ShowPVPEndAni());
				break;
			case GameState.Lose:
		        StartCoroutine(ShowPVPEndAni());
		        break;
		    case GameState.Draw:
		        StartCoroutine(ShowPVPEndAni());
		        break;
		    case GameState.ResultRank:
				break;
		}
	}







	#region BGM

	private void PlayBGM(Map_Mapset mapset)
    {
        // Floopy, Cookie and Patrit pick a track index with MSettings.Random over 1–4, 4–7 and
        // 7–9; any other mapset keeps 0. The index is padded to three digits, so 5 plays
        // bg_ad_005.
        int bgmIndex = 0;

		switch (mapset)
		{
			case Map_Mapset.Floopy:
                bgmIndex = MSettings.Random(1, 4);
				break;
			case Map_Mapset.Cookie:
                bgmIndex = MSettings.Random(4, 7);
                break;
			case Map_Mapset.Patrit:
                bgmIndex = MSettings.Random(7, 9);
                break;
		}

        SoundManager.Instance.PlayBGM(string.Format("bg_ad_{0:000}", bgmIndex));
    }

    private void RoomChangeSlotDelegate()
    {
        // Master status follows this client's room slot state.
        m_isMaster = (ModelManager.Instance.MySlotState.Value == RoomSlotState.MASTER);
    }

    #endregion


    #region BIRD

    private string GetBirdName(Map_Mapset mapset)
    {
		// Floopy, Cookie and Baguy have their own flyer; every other mapset uses Bird.
		switch (mapset)
		{
			case Map_Mapset.Floopy:
				return "Bird";
			case Map_Mapset.Cookie:
				return "Bee";
			case Map_Mapset.Baguy:
				return "Beetle";
		}

		return "Bird";
    }

    private IEnumerator ShowBird()
    {
        // The flyer is created once and hidden, then loops for the object's lifetime: wait 5 to 45
        // seconds, move to a random position from birdPositions, flip horizontally at random and
        // play a random idle animation.
        GameObject flyingObject = (GameObject)GameObject.Instantiate(Resources.Load(string.Format("MPrefab/FlyingObject/{0}", GetBirdName(m_chapter))), Vector3.zero, Quaternion.identity);
        flyingObject.transform.SetParent(m_bird.transform);
        flyingObject.SetActive(false);
        while (true)
        {
			yield return new WaitForSeconds(MSettings.Random(5f, 45f));

            flyingObject.transform.localPosition = birdPositions[MSettings.Random(0, birdPositions.Count)];
            if (!flyingObject.activeSelf)
            {
                flyingObject.SetActive(true);
            }

            if (MSettings.Random(0, 2) == 0)
            {
                flyingObject.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                flyingObject.transform.localScale = new Vector3(1, 1, 1);
            }
            flyingObject.GetComponent<Animator>().Play(birdAnis[MSettings.Random(0, 3)], 0, 0f);
        }
    }

    #endregion
    
    
    public Airplane m_airplane;

    private IEnumerator ShowAirplane()
    {
		
		// Shown once, 45 seconds after it is scheduled from the countdown in non-real games.
		yield return new WaitForSeconds(45f);
        
		m_airplane.Init();
    }



	// popup영역
	public void GameRetry()
	{
        // Scene reload for a retry is handled by the scene transition manager.
        Singleton<SceneTransitionManager>.Instance.TransitGameRetry();
	}
	

	public void PauseDialogGiveUp()
    {
        SetQuestFail();
    }

	

    #region 게임상태에 따른 기능구현

    public void GameResume()
    {
        // The state changes before time is restored, so Resume listeners run while timeScale may
        // still be 0.
        SetGameState(GameState.Resume);
        Time.timeScale = 1f;
    }

    public void GamePause()
    {
        // Time stops before the Pause state is announced.
        Time.timeScale = 0f;
        SetGameState(GameState.Pause);
    }

    private void GameInit()
    {
        // Scripts are initialised after SetGameState(Init) returns. With the countdown skipped,
        // that call has already run Start and Play, so MScriptManager.GameStart runs before
        // MScriptManager.GameInit.
        SetGameState(GameState.Init);
        MScriptManager.Instance.GameInit();
    }
    
    private void GameStart()
    {
        SetGameState(GameState.Start);
        MScriptManager.Instance.GameStart();
    }

    private void GamePlay()
    {
        SetGameState(GameState.Play);
    }

    #endregion

	#region owner 변경

	private int m_currentOwnerIndex;

	public void RecycleCharacter()
	{
		// Returns every player to the character manager, skipping and logging any already
		// returned.
		foreach (var player in MGameManager.Instance.m_players)
		{
			if (MVP.Singleton<CharacterManager>.Instance.IsPushedCharacter(player.Value))
			{
				Debug.LogError("MGameManager trying push character that already pushed : " + player.Value);
				continue;
			}
			MVP.Singleton<CharacterManager>.Instance.PushCharacter(player.Value);
		}
	}

    public void ChangeOnwer()
    {
        // Cycles control through m_players in dictionary enumeration order by counting up to
        // m_currentOwnerIndex. The index starts at 0, so with three players the first call picks
        // the second entry, then the third, then the first again. With one player or none nothing
        // changes.
        if(m_players.Count <= 1)
        {
            return;
        }

        m_currentOwnerIndex++;
        if(m_currentOwnerIndex >= m_players.Count)
        {
            m_currentOwnerIndex = 0;
        }

        int index = 0;
        foreach(var v in m_players)
        {
            if (index == m_currentOwnerIndex)
            {
                m_ownerUID = v.Key;
                m_owner = v.Value;
                Debug.Log("조작할 케릭터 UID : " + m_ownerUID);
                break;
            }
            index++;
        }
        
		MFollowCam.Instance.SetTartget(m_owner, true);
    }

	#endregion owner 변경
	public bool IsCanControll()
	{
		// Control is allowed in Play and BossClear, and then only when the owner allows it.
		if (m_gameState != GameState.Play && m_gameState != GameState.BossClear)
			return false;

		return m_owner.m_isCanControll;
	}
	

	#region 오토모드

	/// <summary>
	/// Defaults to true; the getter always reports false in PVP whatever was stored.
	/// </summary>
	private bool _isAuto = true;
	public bool m_isAuto
	{
		get
		{
			if(isPVP)
				return false;

			return _isAuto;
		}

		set
		{
			_isAuto = value;
		}
	}

    public void SetAuto(bool value)
    {
        // Stores the flag, updates the auto tag and forwards it to the owner when one exists.
        m_isAuto = value;

		GameUIManager.Instance.SetVisibleAutoTage(value);

		if (m_owner != null)
		{
			m_owner.SetAuto(value);
		}
    }

	#endregion 오토모드



	public UnityEngine.Camera m_mainCamera;
	public UnityEngine.Camera m_UICamera;
	
	
	
	public Vector3 GetUIPosition(Vector3 pos)
	{
        // Maps a world point through the main camera's viewport into the UI camera's world space;
        // GetGamePosition does the reverse.
        return m_UICamera.ViewportToWorldPoint(m_mainCamera.WorldToViewportPoint(pos));
	}
  
	public Vector3 GetGamePosition(Vector3 pos)
    {
        return m_mainCamera.ViewportToWorldPoint(m_UICamera.WorldToViewportPoint(pos));
    }

	/// <summary>
	/// Reward ids copied from the PVE start data by LoadUserItem.
	/// </summary>
	public int m_reward_lucci_id;
    public int m_reward_treasure_id;

    /// <summary>
    /// Lucci and boss treasure gathered during the stage, sent in both the clear and the fail end
    /// requests.
    /// </summary>
    public int m_takeLucci;
    public short m_takeTreasure_id;
    /// <summary>
    /// Experience accumulates as a long inside EncryptLong; GetTakeExp casts it to int for the
    /// request.
    /// </summary>
    public EncryptLong m_totalTakeExp = new EncryptLong();
    /// <summary>
    /// Per-key counters for taken items, used items, cash items, monster kills and broken blocks;
    /// each Save* method adds 1, starting at 1 for a new key.
    /// </summary>
    private Dictionary<MItem.Item, int> m_takeItemDictionary = new Dictionary<MItem.Item, int>();
    private Dictionary<MItem.Item, int> m_useCashItemDictionary = new Dictionary<MItem.Item, int>();
    private Dictionary<MItem.Item, int> m_useItemDictionary = new Dictionary<MItem.Item, int>();
    private Dictionary<int, int> m_monsterDieDictionary = new Dictionary<int, int>();
    private Dictionary<int, int> m_blockBrokenDictionary = new Dictionary<int, int>();

	public int GetTakeExp()
	{
		return (int)m_totalTakeExp.m_value;
	}

	public void AddExp(int exp)
    {
        m_totalTakeExp += exp;
    }

	public void SaveCountTakeItem(MItem.Item item)
    {
        int outCount = 0;

        if(!m_takeItemDictionary.TryGetValue(item, out outCount))
        {
            m_takeItemDictionary.Add(item, 1);
        }
        else
        {
            m_takeItemDictionary[item] = outCount + 1;
        }
    }

    private void AddPieceItem(ref CSGameEnd gameEndReq)
    {
        // Only Piece items go into the request here; AddMaterialItem does the same for Material
        // items, so other taken item types are not sent.
        foreach (var v in m_takeItemDictionary)
        {
            if (MItem.GetItemType(v.Key) == MItem.ItemType.Piece)
            {
                gameEndReq.AddItem((int)v.Key, v.Value);
            }
        }
    }

    private void AddMaterialItem(ref CSGameEnd gameEndReq)
    {
        foreach (var v in m_takeItemDictionary)
        {
            if (MItem.GetItemType(v.Key) == MItem.ItemType.Material)
            {
                gameEndReq.AddItem((int)v.Key, v.Value);
            }
        }
    }

    private void AddUseCashItem(ref CSGameEnd gameEndReq)
    {
        // Sends every counted cash item with its count, in both the clear and the fail request.
        foreach (var v in m_useCashItemDictionary)
        {
            gameEndReq.AddUseItem((int)v.Key, v.Value);
        }
    }

    public void SaveCountUseCashItem(MItem.Item item)
    {
        int outCount = 0;

        if (!m_useCashItemDictionary.TryGetValue(item, out outCount))
        {
            m_useCashItemDictionary.Add(item, 1);
        }
        else
        {
            m_useCashItemDictionary[item] = outCount + 1;
        }
    }

    private int GetCountUseCashItem(MItem.Item item)
    {
        int outCount = 0;
        m_useCashItemDictionary.TryGetValue(item, out outCount);
        return outCount;
    }

    public void SaveCountUseItem(MItem.Item item)
    {
        int outCount = 0;

        if (!m_useItemDictionary.TryGetValue(item, out outCount))
        {
            m_useItemDictionary.Add(item, 1);
        }
        else
        {
            m_useItemDictionary[item] = outCount + 1;
        }
    }

    /// <summary>
    /// Returns 0 for an item never counted, since TryGetValue leaves the out value at 0.
    /// </summary>
    private int GetCountUseItem(MItem.Item item)
    {
        int outCount = 0;
        m_useItemDictionary.TryGetValue(item, out outCount);
        return outCount;
    }

    public void SaveCountMonsterDie(MMonster monster)
    {
        int id = monster.m_id;
        int outCount = 0;

        if (!m_monsterDieDictionary.TryGetValue(id, out outCount))
        {
            m_monsterDieDictionary.Add(id, 1);
        }
        else
        {
            m_monsterDieDictionary[id] = outCount + 1;
        }
    }

    /// <summary>
    /// Sums kills across all monster ids, so two kills of id 3 and one of id 5 give 3.
    /// </summary>
    private int GetCountMonsterDie()
    {
        int totalCount = 0;

        foreach (var v in m_monsterDieDictionary)
        {
            totalCount += v.Value;
        }

        return totalCount;
    }

    public void SaveCountBlockBroken(MBlock block)
    {
        int id = block.m_id;
        int outCount = 0;

        if (!m_blockBrokenDictionary.TryGetValue(id, out outCount))
        {
            m_blockBrokenDictionary.Add(id, 1);
        }
        else
        {
            m_blockBrokenDictionary[id] = outCount + 1;
        }
    }

    /// <summary>
    /// Sums breaks across all block ids for the mission count in the clear request.
    /// </summary>
    private int GetCountBlockBroken()
    {
        int totalCount = 0;

        foreach (var v in m_blockBrokenDictionary)
        {
            totalCount += v.Value;
        }

        return totalCount;
    }
}
