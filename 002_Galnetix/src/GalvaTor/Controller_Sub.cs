/*
 * Keeps stage bookkeeping and builds the in-game touch controller UI. ManagerStage is a lazily
 * created singleton that reads and rewrites the stage mode, mapset, number and level held in
 * ModelManager's PlayingGameID. It calls ManagerFile.Tool_Load_All when one of those changes,
 * caches boss, character-level and monster tables loaded through ManagerFile, and scales character
 * and monster stats by level. Controller copies global settings into its serialized Option tree,
 * then instantiates the move, select, bomb, pause, slot, auto and exit prefabs under its own
 * transform in a fixed order. Controller_Auto and Controller_Bomb keep their toggles in
 * PlayerPrefs and drive MGameManager, and Controller_Exit asks NetworkManager to quit a PVP match.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using static GalvaTor.Data;
using MVP;
using Galnetix;
using ixtaro;
using UniRx;

namespace GalvaTor
{
	#region Stage
	/// <summary>
	/// Holds no stage state of its own: mode, mapset, number and level are all read from and
	/// written back into ModelManager, and this class only caches the JSON tables it has loaded.
	/// </summary>
	public class ManagerStage
	{
		private static ManagerStage _Instance = null;
		
		/// <summary>
		/// The getter builds the instance on first use. Assigning any value, including a non-null
		/// one, only clears the instance, so the next read creates a fresh one with empty caches.
		/// </summary>
		public static ManagerStage m_Instance
		{
			get
			{
				if(_Instance == null) _Instance = new ManagerStage();
				return _Instance;
			}
			set
			{
				_Instance = null;
			}
		}
		
		private Data.CharacterLevel[] m_CharacterLevel = null;
		private Data.CharacterLevelTable[] m_CharacterLevelTable = null;
		private Data.Monster[] m_Monster = null;
		/// <summary>
		/// One slot per boss id, so Load_Boss and Get_Boss_Data accept ids 0 to 9 only. A slot
		/// stays null until Load_Boss fills it.
		/// </summary>
		private Data.Boss[][] m_Boss = new Data.Boss[10][];

		#region  Set
		/// <summary>
		/// In test mode the stage advances in place and the test scene is reloaded. For example,
		/// stage 20 becomes stage 1 of the next mapset, and going past Patrit wraps back to Floopy
		/// stage 1. Otherwise the clear flag comes from the last adventure leave info, and the
		/// result scene transition runs as a coroutine on the main thread dispatcher.
		/// </summary>
		public void Set_StageEnd()
		{

			if (ManagerData.m_Instance.m_IsTest)
			{
				Global.g_Stage++;
				if (Global.g_Stage > 20)
				{
					Global.g_Stage = 1;
					Global.g_Mapset = Global.g_Mapset + 1;
					if (Global.g_Mapset > Map_Mapset.Patrit)
					{
						Global.g_Mapset = Map_Mapset.Floopy;
						Global.g_Stage = 1;
					}
				}
				Application.LoadLevel("MScriptTestScene");
			}
			else
			{
				var info = ModelManager.Instance.LastAdventureModeLeaveInfo.Value as SCGameEndEx;
				bool isClearStage = info.is_clear;

                MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToStoryResultCoroutine(isClearStage));
            }
			
		}
		/// <summary>
		/// Returns the value just stored, so callers can assign and test the flag in one
		/// expression.
		/// </summary>
		public bool Set_Game_Test(bool game_test)
		{
			return ManagerData.m_Instance.m_IsTest = game_test;
		}
		/// <summary>
		/// The four Set_Stage_ methods share one guard: they change nothing while the game is
		/// playing outside test mode, but always apply in the editor when not playing. Tool data is
		/// reloaded before the ID is rewritten, and only when the value differs, using the new
		/// value plus the current other parts of the ID.
		/// </summary>
		public void Set_Stage_Mode(Map_Mode enum_mode)
		{
			if (Application.isPlaying && !ManagerData.m_Instance.m_IsTest)
				return;
				
			if (enum_mode != ModelManager.Instance.CurrentMapMode)
				ManagerFile.m_Instance.Tool_Load_All(enum_mode, ModelManager.Instance.CurrentMapset, ModelManager.Instance.CurrentStageNumber);
				
			ModelManager.Instance.PlayingGameID.Value = ModelManager.Instance.ModifyStageIdMode(ModelManager.Instance.PlayingGameID.Value, enum_mode);
		}
		public void Set_Stage_Mapset(Map_Mapset enum_mapset)
		{
			if (Application.isPlaying && !ManagerData.m_Instance.m_IsTest)
				return;
				
			if (enum_mapset != ModelManager.Instance.CurrentMapset) 
				ManagerFile.m_Instance.Tool_Load_All(ModelManager.Instance.CurrentMapMode, enum_mapset, ModelManager.Instance.CurrentStageNumber);
				
			ModelManager.Instance.PlayingGameID.Value = ModelManager.Instance.ModifyStageIdMapset(ModelManager.Instance.PlayingGameID.Value, enum_mapset);
		}		
		public void Set_Stage_Number(int number)
		{
			if(Application.isPlaying && !ManagerData.m_Instance.m_IsTest)
				return;
				
			if (number != ModelManager.Instance.CurrentStageNumber)
				ManagerFile.m_Instance.Tool_Load_All(ModelManager.Instance.CurrentMapMode, ModelManager.Instance.CurrentMapset, number);
				
			ModelManager.Instance.PlayingGameID.Value = ModelManager.Instance.ModifyStageIdNumber(ModelManager.Instance.PlayingGameID.Value, number);
		}
		public void Set_Stage_Level(int level)
		{
			if (Application.isPlaying && !ManagerData.m_Instance.m_IsTest)
				return;

			ModelManager.Instance.PlayingGameID.Value = ModelManager.Instance.ModifyStageIdLevel(ModelManager.Instance.PlayingGameID.Value, level);
		}
		#endregion
		
		#region Get
		/// <summary>
		/// This getter has a side effect. When the ID carries Map_Mode.None, it writes Monster mode
		/// into PlayingGameID before returning, so every later reader sees Monster.
		/// </summary>
		public Map_Mode Get_Stage_Mode()
		{
			if (ModelManager.Instance.CurrentMapMode == Map_Mode.None)
				ModelManager.Instance.PlayingGameID.Value = ModelManager.Instance.ModifyStageIdMode(ModelManager.Instance.PlayingGameID.Value, Map_Mode.Monster);
				
			return ModelManager.Instance.CurrentMapMode;
		}
		public Map_Mapset Get_Stage_Mapset()
		{
			return ModelManager.Instance.CurrentMapset;
		}
		public int Get_Stage_Number()
		{
			return ModelManager.Instance.CurrentStageNumber;
		}
		public int Get_Stage_Level()
		{
			return ModelManager.Instance.CurrentStageLevel;
		}
		public int Get_Stage_ID()
		{
			return ModelManager.Instance.PlayingGameID.Value;
		}
        /// <summary>
        /// Looks the current stage up in StagesMaster by the full playing game ID. The ID therefore
        /// has to match a stage entry, including its level.
        /// </summary>
        public StageMaster Get_Stage_Info()
        {
			return ModelManager.Instance.StagesMaster[Get_Stage_ID()];
        }
		#endregion
		
		#region Boss
		/// <summary>
		/// Loads a boss table at most once per id. A later call with the same id reuses the cached
		/// array.
		/// </summary>
		public void Load_Boss(int id)
		{
			if(m_Boss[id] == null) m_Boss[id] = ManagerFile.m_Instance.LoadJson_Boss(id); 
		}
		/// <summary>
		/// Two fallbacks apply. If this id was never loaded, boss 0's table is searched instead. If
		/// no entry matches the level, the first entry is returned. Boss 0 must therefore be loaded
		/// before any unloaded id is asked for.
		/// </summary>
		public Data.Boss Get_Boss_Data(int id, int level)
		{
			Data.Boss[] bossArray = m_Boss[id];
			if(bossArray == null) bossArray = m_Boss[0];
			for(int i = 0; i < bossArray.Length; i++) if(bossArray[i].level == level) return bossArray[i];
			return bossArray[0];
		}
		/// <summary>
		/// A boss only gets the stage's configured level when it is the stage's boss. Any other id
		/// is treated as level 1.
		/// </summary>
		public int Get_Boss_Level(int id)
		{
			if (Get_Stage_Info().boss_id == id)
				return Get_Stage_Info().boss_level;
			return 1;
		}
		#endregion
		
		#region Character
		/// <summary>
		/// Must run before GetCharacterLevelState, CheckLevelUp or GetNeedLevelUpExp, which index
		/// these arrays without a null check.
		/// </summary>
		public void Load_CharacterLevel()
		{
			m_CharacterLevel = ManagerFile.m_Instance.LoadJson_CharacterLevel();
			m_CharacterLevelTable = ManagerFile.m_Instance.LoadJson_CharacterLevelTable();
		}
		/// <summary>
		/// Adds the growth to the hp and att the caller passes in, rather than replacing them. Only
		/// the first matching entry is used. For example, level 5 with level_hp 10 adds 40 to hp,
		/// and level 1 adds nothing. When no entry matches, the values stay unchanged and a debug
		/// message is logged.
		/// </summary>
		public void GetCharacterLevelState(int id, int level, ref int hp, ref int att)
		{
			for(int i = 0; i < m_CharacterLevel.Length; i++)
			{
				if(m_CharacterLevel[i].character_id == id)
				{
					hp += (level - 1) * m_CharacterLevel[i].level_hp;
					att += (level - 1) * m_CharacterLevel[i].level_att;
					return;
				}
			}
			Debug.Log(id + " 케릭터데이터가 없습니다!");
		}
		/// <summary>
		/// The table is indexed by the current level, so entry n holds the exp needed to leave
		/// level n. At or past the table's length the level is capped, and the method returns false
		/// whatever the exp.
		/// </summary>
		public bool CheckLevelUp(int level, int exp)
		{
			if (level >= m_CharacterLevelTable.Length) return false;
			if (exp < m_CharacterLevelTable[level].exp) return false;
			return true;
		}
		/// <summary>
		/// Unlike CheckLevelUp there is no bound check here, so a level at or past the table length
		/// throws.
		/// </summary>
		public int GetNeedLevelUpExp(int level)
		{
			return m_CharacterLevelTable[level].exp;
		}
		#endregion
		#region Monster
		public void Load_Monster()
		{
			m_Monster = ManagerFile.m_Instance.LoadJson_Monster();
		}
		/// <summary>
		/// The id is checked against the stage's four monster slots in order, and the first match
		/// wins. An id in none of them counts as level 1.
		/// </summary>
		public int Get_Monster_Level(int id)
		{ 
			if (Get_Stage_Info().monster_id_1 == id)
				return Get_Stage_Info().monster_level_1;
			if (Get_Stage_Info().monster_id_2 == id)
				return Get_Stage_Info().monster_level_2;
			if (Get_Stage_Info().monster_id_3 == id)
				return Get_Stage_Info().monster_level_3;
			if (Get_Stage_Info().monster_id_4 == id)
				return Get_Stage_Info().monster_level_4;
			return 1;
		}
		/// <summary>
		/// Builds a new Monster from the loaded entry at index id, then overwrites each scaled
		/// stat. Each getter reads only its own base field plus growth fields, so their order does
		/// not matter. The stored table entry itself is not assigned to.
		/// </summary>
		public Data.Monster Get_Monster_Data(int id, int level)
        {
            Monster monsterData = new Monster(m_Monster[id]);
            monsterData.hp = GetHP(monsterData, level);
            monsterData.atk = GetAtk(monsterData, level);
			monsterData.speed = GetSpeed(monsterData, level);
			monsterData.recognition = GetRecognition(monsterData, level);
			monsterData.max_recognition = GetMaxRecognition(monsterData, level);
			monsterData.min_recognition = GetMinRecognition(monsterData, level);
            return monsterData;
        }

        /// <summary>
        /// Growth is piecewise. Up to hpselect each level adds P_hp, truncated to int after
        /// multiplying; past it each level adds Ps_hp. For example, base 100, P_hp 10, hpselect 5,
        /// Ps_hp 20: level 3 gives 100+20=120, and level 8 gives 100+40+60=200. At level equal to
        /// hpselect both branches give the same value.
        /// </summary>
        public int GetHP(Monster monsterData, int level) 
        {
            int Result = monsterData.hp;

            if (level >= monsterData.hpselect)
            {
                Result += (int)(monsterData.P_hp * (monsterData.hpselect - 1));
                Result += (monsterData.Ps_hp * (level - monsterData.hpselect));
            }
            else
            {
                Result += (int)(monsterData.P_hp * (level - 1));
            }

            return Result;
        }

        /// <summary>
        /// Same piecewise rule as GetHP, using atkselect, P_atk below the threshold and Ps_atk
        /// above it.
        /// </summary>
        public int GetAtk(Monster monsterData, int level)
        {
            int Result = monsterData.atk;
            if (level >= monsterData.atkselect)
            {
                Result += (int)(monsterData.P_atk * (monsterData.atkselect - 1));
                Result += (monsterData.Ps_atk * (level - monsterData.atkselect));
            }
            else
            {
                Result += (int)(monsterData.P_atk * (level - 1));
            }

            return Result;
        }

		/// <summary>
		/// The speed and recognition getters grow linearly with no threshold. Each level above 1
		/// adds its P_ value, so level 1 returns the base unchanged.
		/// </summary>
		public float GetSpeed(Monster monsterData, int level)
		{
			float Result = monsterData.speed;
			Result += (monsterData.P_speed * (level - 1));
			return Result;
		}

		public float GetRecognition(Monster monsterData, int level)
		{
			float Result = monsterData.recognition;
			Result += (monsterData.P_recognition * (level - 1));
			return Result;
		}

		public float GetMaxRecognition(Monster monsterData, int level)
		{
			float Result = monsterData.max_recognition;
			Result += (monsterData.P_max_recognition * (level - 1));
			return Result;
		}

		public float GetMinRecognition(Monster monsterData, int level)
		{
			float Result = monsterData.min_recognition;
			Result += (monsterData.P_min_recognition * (level - 1));
			return Result;
		}
		#endregion
	}
	#endregion

	#region Util
	/// <summary>
	/// Forwards three kinds of animation notifications to callbacks set from code. Unity animation
	/// events call methods by name, including private ones, which is how the private Animation_
	/// methods can be reached.
	/// </summary>
	public class Animator_CallBack : MonoBehaviour
	{
		private Transform _transform = null;
		public Transform m_transform
		{
			get
			{
				// Caches the component lookups on first access to avoid repeating the engine
				// property calls.
				if(_transform == null) _transform = transform;
				return _transform;
			}
		}
		
		private GameObject _gameobject = null;
		public GameObject m_gameobject
		{
			get
			{
				if(_gameobject == null) _gameobject = gameObject;
				return _gameobject;
			}
		}
		
		// Animation_Start
		private Action m_Animation_Start = null;
		/// <summary>
		/// Each setter replaces any earlier callback, so a component holds at most one handler of
		/// each kind. Passing null turns that notification into a no-op.
		/// </summary>
		public void Set_Animation_Start(Action delegate_animation_start)
		{
			m_Animation_Start = delegate_animation_start;
		}
		// Animation_End
		private Action m_Animation_End = null;
		public void Set_Animation_End(Action delegate_animation_end)
		{
			m_Animation_End = delegate_animation_end;
		}
		// Animation_Index
		public delegate void Delegate_Animation_Index(int index);
		private event Delegate_Animation_Index m_Delegate_Animation_Index = null;
		public void Set_Animation_Frame(Delegate_Animation_Index delegate_animation_index)
		{
			m_Delegate_Animation_Index = delegate_animation_index;
		}

		#region Animation
		private void Animation_Start()
		{
			if(m_Animation_Start == null) return;
			m_Animation_Start();
		}
		private void Animation_End()
		{
			if(m_Animation_End == null) return;
			m_Animation_End();
		}
		private void Animation_Index(int index)
		{
			if(m_Delegate_Animation_Index == null) return;
			m_Delegate_Animation_Index(index);
		}
		#endregion
	}
	#endregion

	#region Controller
	public class Controller : Base_MonoBehaviour
	{
		#region Option
		/// <summary>
		/// Serialized settings edited in the inspector. The Reload_ methods of Controller overwrite
		/// parts of them from global options at runtime.
		/// </summary>
		[Serializable]
		public class Option
		{
			#region Move
			[Serializable]
			public class Move
			{
				public bool m_GuidView = false;
				public bool m_Vibrate = false;
				public float m_Angle = 0;
				
				public bool m_ShotTouch = false;
				public float m_ShotTouchTime;

				public Collider m_Collider;
				public Skin m_Skin;
				

				/// <summary>
				/// Indexed by the integer value of the move skin type in Init_Move, so the array
				/// needs a slot for every skin type used.
				/// </summary>
				public Vector2[] m_Position;
			}
			#endregion
			
			#region Collider
			[Serializable]
			public class Collider
			{
				public EnumController.Collider m_Type;

				public Follow m_Follow;
				public float m_Scale;
				public int m_Angle = 0;
			}
			#endregion
			#region Skin
			[Serializable]
			public class Skin
			{
				public EnumController.Skin m_Type;

				public Follow m_Follow;
				public float m_Scale;
                public int m_Angle = 0;
            }
			#endregion
			
			#region Follow
			[Serializable]
			public class Follow
			{
				public EnumController.Follow m_Type;
				public float m_Maintain;
				public float m_Out;
				public float m_Limit;
				public bool m_Enable_First_Center = false;
			}			
			#endregion
			
			#region Bomb
			[Serializable]
			public class Bomb
			{
                #region Vibrate
                /// <summary>
                /// A property, so Unity does not serialize it. The value lives in PlayerPrefs as 0
                /// or 1, and a missing key reads as false.
                /// </summary>
                public bool m_Vibrate
				{
					get { return (PlayerPrefs.GetInt(EnumPlayerPrefs.Key.Vibrate_Bomb.ToString(), 0) != 0); }
					set { PlayerPrefs.SetInt(EnumPlayerPrefs.Key.Vibrate_Bomb.ToString(), value == false ? 0 : 1); }
				}
				#endregion
			}
			#endregion
			
			#region Slot
			[Serializable]
			public class Slot
			{
				public bool m_Vibrate = false;
			}
			#endregion
			
			public Move m_Move;
			public Bomb m_Bomb;
			public Slot m_Slot;
		}
		#endregion

		public Option m_Option = null;
		
		[HideInInspector] public Controller_Select m_Select = null;
		[HideInInspector] public Controller_Move m_Move = null;
		[HideInInspector] public Controller_Bomb m_Bomb = null;
		[HideInInspector] public Controller_PauseButton m_PauseButton = null;
		[HideInInspector] public Controller_Auto m_Auto = null;
		[HideInInspector] public Controller_Slot m_Slot = null;
		[HideInInspector] public Controller_Exit m_Exit = null;
		
		#region Init
		/// <summary>
		/// Order matters. Init_Move must run before Init_Auto, because the auto switch shows or
		/// hides m_Move and m_Bomb as soon as it is created, so m_Bomb must also exist by then.
		/// </summary>
		public override void Init(Transform parent)
		{
			base.Init(parent);
			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0, 0, 0, 0);
			
			Init_Move();

			Init_Select();
			Init_Bomb();
			Init_PauseButton();
			Init_Slot();
			Init_Auto();

			Init_Exit();

            // 디버깅중에 버튼등들이 안나오는게 있음..UI모드를 계속 픽스 시켜준다
            GameUIManager.Instance.SetVisibleController(true);
		}
		
		/// <summary>
		/// Destroys the move controller at once and rebuilds it. Init_Move reapplies every Reload_
		/// setting from the globals first, so changed options take effect.
		/// </summary>
		public void Reload()
		{
			DestroyImmediate(m_Move.m_GameObject);
			Init_Move();
		}

		/// <summary>
		/// Writes through the controller held by GameUIManager, not through this instance. A g_Skin
		/// other than 0 or 1 leaves the settings unchanged. Init_Move picks the position slot by
		/// the skin type's integer value, so the slot written here takes effect only when it
		/// matches that value.
		/// </summary>
		public void Reload_Skin()
		{
			switch(Global.g_Skin)
			{
				case 0:
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Skin.m_Type = EnumController.Skin.DirectionKey_2;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Position[3].x = -420;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Position[3].y = -190;
					
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Skin.m_Scale = 1f;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Skin.m_Angle = 0;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Collider.m_Type = EnumController.Collider.CenterNone_001;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Collider.m_Scale = 1f;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Collider.m_Angle = 0;
					break;
				
				case 1:
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Skin.m_Type = EnumController.Skin.AnalogueKey;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Position[1].x = -420;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Position[1].y = -190;

					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Skin.m_Scale = 1f;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Skin.m_Angle = 0;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Collider.m_Type = EnumController.Collider.CenterNone_002;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Collider.m_Scale = 1f;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Collider.m_Angle = 0;
					break;
			}
		}

		/// <summary>
		/// Value 0 selects Normal with no touch time. Values 1 and 2 use the global reaction speed,
		/// and any other value changes nothing.
		/// </summary>
		public void Reload_ShortTouchMoveCriteria()
		{
			switch(Global.g_ShortTouchMoveCriteria)
			{
				case 0:
					MGameManager.Instance.m_shortTouchType = MGameManager.ShortTouchType.Normal;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_ShotTouchTime = 0;
					break;
				
				case 1:
					MGameManager.Instance.m_shortTouchType = MGameManager.ShortTouchType.Position;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_ShotTouchTime = Global.g_ShortTouchReactionSpeed;
					break;
					
				case 2:
					MGameManager.Instance.m_shortTouchType = MGameManager.ShortTouchType.Distance;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_ShotTouchTime = Global.g_ShortTouchReactionSpeed;
					break;
			}
		}

		/// <summary>
		/// The three values give a short-touch value of one half, one third or one quarter. Because
		/// Init_Move calls this after Reload_ShortTouchMoveCriteria, any of these cases replaces
		/// the touch time that method set, including its 0 for Normal.
		/// </summary>
		public void Reload_ShortTouchDistance()
		{
			switch(Global.g_ShortTouchDistance)
			{
				case 0:
					MGameManager.Instance.m_shortTouchValue = 0.5f;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_ShotTouchTime = Global.g_ShortTouchReactionSpeed;
					break;
				
				case 1:
					MGameManager.Instance.m_shortTouchValue = 0.33333334f;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_ShotTouchTime = Global.g_ShortTouchReactionSpeed;
					break;
				
				case 2:
					MGameManager.Instance.m_shortTouchValue = 0.25f;
					GameUIManager.Instance.m_Controller.m_Option.m_Move.m_ShotTouchTime = Global.g_ShortTouchReactionSpeed;
					break;
			}
		}

		/// <summary>
		/// The skin and the collider always receive identical follow settings. Cases differ only in
		/// maintain distance (80 or 130), limit (0 or 50) and whether the first touch centers the
		/// control.
		/// </summary>
		public void Reload_ControllerFollow()
		{
			switch(Global.g_ControllerFollow)
			{
				case 0:
					// 풀 추적
					m_Option.m_Move.m_Skin.m_Follow.m_Type = EnumController.Follow.All;
					m_Option.m_Move.m_Skin.m_Follow.m_Maintain = 80f;
					m_Option.m_Move.m_Skin.m_Follow.m_Out = 0f;
					m_Option.m_Move.m_Skin.m_Follow.m_Limit = 0f;
					m_Option.m_Move.m_Skin.m_Follow.m_Enable_First_Center = false;
					
					m_Option.m_Move.m_Collider.m_Follow.m_Type = EnumController.Follow.All;
					m_Option.m_Move.m_Collider.m_Follow.m_Maintain = 80f;
					m_Option.m_Move.m_Collider.m_Follow.m_Out = 0f;
					m_Option.m_Move.m_Collider.m_Follow.m_Limit = 0f;
					m_Option.m_Move.m_Collider.m_Follow.m_Enable_First_Center = false;
					break;
					
				case 1:
					// 추적 거리 제한
					m_Option.m_Move.m_Skin.m_Follow.m_Type = EnumController.Follow.All;
					m_Option.m_Move.m_Skin.m_Follow.m_Maintain = 80f;
					m_Option.m_Move.m_Skin.m_Follow.m_Out = 0f;
					m_Option.m_Move.m_Skin.m_Follow.m_Limit = 50f;
					m_Option.m_Move.m_Skin.m_Follow.m_Enable_First_Center = false;
					
					m_Option.m_Move.m_Collider.m_Follow.m_Type = EnumController.Follow.All;
					m_Option.m_Move.m_Collider.m_Follow.m_Maintain = 80f;
					m_Option.m_Move.m_Collider.m_Follow.m_Out = 0f;
					m_Option.m_Move.m_Collider.m_Follow.m_Limit = 50f;
					m_Option.m_Move.m_Collider.m_Follow.m_Enable_First_Center = false;
					break;
				
				case 2:
					// 초기 제자리 고정
					m_Option.m_Move.m_Skin.m_Follow.m_Type = EnumController.Follow.All;
					m_Option.m_Move.m_Skin.m_Follow.m_Maintain = 130f;
					m_Option.m_Move.m_Skin.m_Follow.m_Out = 0f;
					m_Option.m_Move.m_Skin.m_Follow.m_Limit = 0f;
					m_Option.m_Move.m_Skin.m_Follow.m_Enable_First_Center = true;
					
					m_Option.m_Move.m_Collider.m_Follow.m_Type = EnumController.Follow.All;
					m_Option.m_Move.m_Collider.m_Follow.m_Maintain = 130f;
					m_Option.m_Move.m_Collider.m_Follow.m_Out = 0f;
					m_Option.m_Move.m_Collider.m_Follow.m_Limit = 0f;
					m_Option.m_Move.m_Collider.m_Follow.m_Enable_First_Center = true;
					break;
			}
		}

		private void Init_Select()
		{
			m_Select = UnityEngine.Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Select"), UnityEngine.Vector3.zero, Quaternion.identity).GetComponent<Controller_Select>();
			m_Select.Init(m_Transform);
		}

		/// <summary>
		/// The Reload_ calls come first because the position index below depends on the skin type
		/// that Reload_Skin sets.
		/// </summary>
		private void Init_Move()
		{
			Reload_Skin();
			Reload_ShortTouchMoveCriteria();
			Reload_ShortTouchDistance();
			Reload_ControllerFollow();
			
			// skin_type 에 맞는 이동 컨트롤러를 가져와 화면에 출력
			m_Move = UnityEngine.Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Move"), UnityEngine.Vector3.zero, Quaternion.identity).GetComponent<Controller_Move>();
			m_Move.Init(m_Transform, m_Option.m_Move.m_Position[(int)m_Option.m_Move.m_Skin.m_Type]);
		}
		
		private void Init_Bomb()
		{
			m_Bomb = UnityEngine.Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Bomb"), UnityEngine.Vector3.zero, Quaternion.identity).GetComponent<Controller_Bomb>();
			m_Bomb.Init(m_Transform);
		}
		
		/// <summary>
		/// In PVP no pause button is created and m_PauseButton stays null, so code using it must
		/// check for null.
		/// </summary>
		private void Init_PauseButton()
		{
			if (MGameManager.Instance.isPVP)
				return;

			m_PauseButton = UnityEngine.Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_PauseButton"), UnityEngine.Vector3.zero, Quaternion.identity).GetComponent<Controller_PauseButton>();
			m_PauseButton.Init(m_Transform);
		}

		/// <summary>
		/// In PVP m_Auto stays null. While auto is on, the move stick and bomb button are hidden.
		/// </summary>
		private void Init_Auto()
		{
            if (MGameManager.Instance.isPVP)
                return;

            m_Auto = UnityEngine.Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Auto"), UnityEngine.Vector3.zero, Quaternion.identity).GetComponent<Controller_Auto>();
            m_Auto.Init(m_Transform);
			m_Auto.AddListener_Refresh(() => 
			{
				if(m_Auto.m_Switch.m_State)
				{
					m_Move.m_GameObject.SetActive(false);
					m_Bomb.m_GameObject.SetActive(false);
				}
				else
				{
					m_Move.m_GameObject.SetActive(true);
					m_Bomb.m_GameObject.SetActive(true);
				}
			});
			// The listener is added only after m_Auto.Init has already run its own Refresh. The
			// current switch state is therefore applied here once directly.
			if(m_Auto.m_Switch.m_State)
			{
				m_Move.m_GameObject.SetActive(false);
				m_Bomb.m_GameObject.SetActive(false);
			}
			else
			{
				m_Move.m_GameObject.SetActive(true);
				m_Bomb.m_GameObject.SetActive(true);
			}
		}
		
		public void Init_Slot()
		{
			m_Slot = UnityEngine.Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Slot"), UnityEngine.Vector3.zero, Quaternion.identity).GetComponent<Controller_Slot>();
			m_Slot.Init(m_Transform);
		}
		
		/// <summary>
		/// Only the User, User_Lucci and User_Betting modes get the button. It is created inactive,
		/// so something else must show it.
		/// </summary>
		public void Init_Exit() // PVP 등 퇴장이 가능한 모드에서만 나타나는 버튼
		{
			if (!View_Exit()) return;

			m_Exit = UnityEngine.Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Exit"), UnityEngine.Vector3.zero, Quaternion.identity).GetComponent<Controller_Exit>();
			m_Exit.Init(m_Transform);
            m_Exit.m_GameObject.SetActive(false);

        }

        /// <summary>
        /// Through Get_Stage_Mode this can write Monster mode into the stage ID when the mode is
        /// still None.
        /// </summary>
        bool View_Exit()
        {
            switch (ManagerStage.m_Instance.Get_Stage_Mode())
            {
                case Map_Mode.User_Lucci:
                case Map_Mode.User: 
                case Map_Mode.User_Betting:
                    return true;
                default: 
                    return false;
            }
        }
        #endregion
    }
	#endregion
		#region Auto
	public class Controller_Auto : Base_MonoBehaviour
	{
		#region Active
		/// <summary>
		/// Stored in PlayerPrefs as 0 or 1, so the auto setting survives restarts. A missing key
		/// reads as off.
		/// </summary>
		public bool m_Active
		{
			get { return (PlayerPrefs.GetInt(EnumPlayerPrefs.Key.Auto_Play.ToString(), 0) != 0); }
			set { PlayerPrefs.SetInt(EnumPlayerPrefs.Key.Auto_Play.ToString(), value == false ? 0 : 1); }
		}
		#endregion
		#region Init
		/// <summary>
		/// Both switch events route to Refresh. The saved setting is pushed into the switch before
		/// the first Refresh, so the game starts in the stored state.
		/// </summary>
		public override void Init(Transform parent)
		{
			base.Init(parent);
			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 575, 90, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 100, 100);
			
			m_Switch.Set_Event_SwitchTrue(Refresh);
			m_Switch.Set_Event_SwitchFalse(Refresh);
			
			m_Switch.Set_State(m_Active);
			
			Refresh();
		}
		#endregion
		#region State
		/// <summary>
		/// Saves the switch state to PlayerPrefs and passes the same value to MGameManager.SetAuto
		/// in one assignment. It then plays the click animation.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			MGameManager.Instance.SetAuto(m_Active = m_Switch.m_State);
			m_Animator.Play("Auto_Click");
		}
		#endregion
	}
	#endregion
	#region Bomb
	public class Controller_Bomb : Base_MonoBehaviour
	{
		#region Init
		/// <summary>
		/// The pivot is set to (1, 0) before positioning, so the 640, -360 position refers to the
		/// button's bottom-right corner.
		/// </summary>
		public override void Init(Transform parent)
		{
			base.Init(parent);
			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Pivot(m_RectTransform, 1, 0);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 640, -360, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 230, 231);
			Util.m_Instance.Set_RectTransform_Scale(m_RectTransform, 0.9f, 0.9f);

			AddEventTrigger(OnListener_PointerDown, UnityEngine.EventSystems.EventTriggerType.PointerDown);
        }
        #endregion

        #region OnListener
        /// <summary>
        /// Ignored while control is not allowed or no owner exists. Otherwise it fires the owner's
        /// action and restarts the Action animation from its start, so rapid taps replay it.
        /// </summary>
        public void OnListener_PointerDown() 
        {
            if (!MGameManager.Instance.IsCanControll())
                return;
            if (MGameManager.Instance.m_owner == null)
                return;

			MGameManager.Instance.m_owner.OnClickBubbleButton();
			m_Animator.Play("Action", 0, 0.0f);
			Paly_Vibrate();
		}
		#endregion
		#region Vibrate
		/// <summary>
		/// Vibrates only when the bomb vibrate setting in PlayerPrefs is on.
		/// </summary>
		public void Paly_Vibrate()
		{
			if(GameUIManager.Instance.m_Controller.m_Option.m_Bomb.m_Vibrate == false) return;
			Vibration.Vibrate(20);
		}
		
		/// <summary>
		/// Saves the setting, then gives immediate feedback. Turning vibration on vibrates once,
		/// and turning it off plays a sound.
		/// </summary>
		public void Set_Vibrate(bool value)
		{
            GameUIManager.Instance.m_Controller.m_Option.m_Bomb.m_Vibrate = value;
            if (value) Vibration.Vibrate(20);
            else SoundManager.Instance.PlaySound("ef_002");
        }
		
		public bool Get_Vibrate()
		{
			return GameUIManager.Instance.m_Controller.m_Option.m_Bomb.m_Vibrate;
		}
		#endregion
	}
	#endregion

    #region Exit
    public class Controller_Exit : Base_MonoBehaviour
    {
        #region Init
        /// <summary>
        /// The click sends the PVP quit request with Subscribe called without handlers. It then
        /// disables the button component so further clicks are ignored.
        /// </summary>
        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 525, -245, 0);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 204, 95);

            m_Button.onClick.AddListener(() =>
            {
                NetworkManager.Instance.PVPQuitMatchAsync().Subscribe();
                m_Button.enabled = false;
            });
        }
        #endregion

    }
    #endregion
}
