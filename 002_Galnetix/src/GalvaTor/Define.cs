/*
 * Shared definitions: enums for scripts, maps, draw directions and colors, a plain user data
 * holder, and GalvaTor.Define with tween, edge and axis codes and UI prefab resource paths.
 * Several enums end in Max, which, being last with implicit numbering, equals the count of members
 * before it.
 */
using UnityEngine;

namespace GalvaTor
{
/// <summary>
/// Max is 3 here, the number of real divisions, so it can bound a loop over All, Conditional and
/// Event.
/// </summary>
public enum ScriptDivision
{
	All,
	Conditional,
	Event,

	Max,	
}
}

/// <summary>
/// Plain field holder with no behavior; until assigned, the string is null and the numbers are
/// zero.
/// </summary>
public class UserData
{
	public string 	strMapCode;
	public float 	nMoveSpeed;
	public int 		nLucciTokenCount;
}

namespace GalvaTor
{
    /// <summary>
    /// Inside namespace GalvaTor this name wins over UnityEngine.WrapMode from the using directive,
    /// so code here needs the full name to reach Unity's.
    /// </summary>
    public enum WrapMode
    {
        None,
        Once,
        Loop,
        Pingpong,
    }

	public enum DRAWDIR
	{
		RIGHT,
		LEFT,
		TOP,
		BOTTOM,
	}

	/// <summary>
	/// Values are set explicitly and are not bit flags: And is 2, not a combination with Or, so
	/// exactly one mode is chosen, and None at 0 is the default.
	/// </summary>
	public enum CheckMode
	{
		None	= 0,
		Or		= 1,
		And		= 2,
	}
	
	/// <summary>
	/// Members take implicit values from 0 upward, so inserting one shifts every later number, and
	/// any data storing these as integers would have to be rewritten to match.
	/// </summary>
	public enum Script_Action
	{
		None,
		Init,	
		Start,	
		End,	
		Win,
		Lose,
		Draw,	
		Clear,	
		Fail,	
		On,		
		Off,	
		Spawn,	
		Move,	
		Speech,	
		Delay,	
		Teleport,
		Control,
		Random,
		Emoticon,
		EnterPosition,	
		ExitPosition,	
		Action,		
		SetRange,
		SetMoveAi,
		Recognize,
		Die,			
		RemoveAi,
		MoveSpeed,		
		Brocken,		
		Drop,			
		Use,			
		Direction,		
		MonsterAllDie,
		Plus,
		Equal,
		Minus,
		Set,
		Under,
		UnderEqual,
		Over,
		OverEqual,
		Get,
		Follow,
		Area,
		SetDefault,
		Revive,
		CameraFollow,
		Shake,
		FadeIn,
		FadeOut,
		EndWinAni,
		Pattern_Start,
		Pattern_End,
        SetMap,
        StandAni,
        SetTakenEffect,
        Zoom,
        ShowGuidePopup,
        BubbleButton,
		SetEnterTarget,
		Spray,
		Max,
	}
	/// <summary>
	/// Same implicit numbering as Script_Action; Max is 14, the count of targets before it.
	/// </summary>
	public enum Script_Target
	{
		None,	
		Game,
		User,		
		Monster,	
		Block,
		Object,
		Script,
		Screen,
		Balloon,	
		NPC,	
		Item,
		Tile,		
		Count,
		Boss,
		Max,
	}

	/// <summary>
	/// Layer order sets each value, Wall_Tex at 0 through Area at 9, so Max is 10.
	/// </summary>
	public enum Map_Layer
	{
		Wall_Tex,			// 벽
		Tile_Tex,			// 타일	
		Block_Tex,			// 건축물
		Object_Tex,			// 기타오브젝트
		Monster_Tex,		// 몬스터	
		Boss_Tex,			// 보스몬스터		
		NPC_Tex,			// NPC					
		RandomBox,			// 보물상자		
		Start,				// 시작위치
		Area,				// 지역설정
	
		Max,
	}
	public enum Map_Mapset
	{
		Floopy,
		Cookie,
		Patrit,
		Baguy,
		Max,	
	}
	/// <summary>
	/// None is 0 and so the default for an unset mode; the user map modes run from User_Lucci at 4
	/// to User_Revival at 8.
	/// </summary>
	public enum Map_Mode
	{
		None,
		Monster,		// 몬스터 테스트맵
		Story,			// 스토리
		Hidden,			// 숨겨진맵					
		User_Lucci,		// 유저맵	- 코인	
		User,			// 유저맵			
		User_Betting,	// 유저맵 - 베팅
		User_Clover,	// 유저맵 - 클로버
		User_Revival,	// 유저맵 - 부활권
		Ai,				// Ai
		Max,			
	}
	public enum Resource_Collider
	{
		None,
		Horizontal,
		Vertical,
		All,
		Max,
	}

}
namespace GalvaTor.DRAW
{
	/// <summary>
	/// Numbering starts at 1, so default(COLOR), which is 0, matches no named color.
	/// </summary>
	public enum COLOR
	{
		BLACK	=	1,
		YELLOW	=	2,
		RED		=	3,
		GRAY	=	4,
		WHITE	=	5,
		PURPLE	=	6,
		BLUE	=	7,
		GREEN	=	8,
	}
}

namespace GalvaTor
{
/// <summary>
/// Separate from the global partial Define that holds Popup and UI; inside namespace GalvaTor the
/// bare name Define means this class, so those need global::Define.
/// </summary>
public static class Define
{	
	/// <summary>
	/// Values are pinned from 0 to 32, so reordering members in source does not change what a
	/// stored number means.
	/// </summary>
	public enum TweenType
	{
		immediate			= 0,
		linear				= 1,
		spring				= 2,
       	easeInQuad			= 3,
		easeOutQuad			= 4,
		easeInOutQuad		= 5,
        easeInCubic			= 6,
        easeOutCubic		= 7,
        easeInOutCubic		= 8,
        easeInQuart			= 9,
        easeOutQuart		= 10,
        easeInOutQuart		= 11,
        easeInQuint			= 12,
        easeOutQuint		= 13,
        easeInOutQuint      = 14,
        easeInSine          = 15,
        easeOutSine         = 16,
        easeInOutSine       = 17,
        easeInExpo          = 18,
        easeOutExpo         = 19,
        easeInOutExpo       = 20,
        easeInCirc          = 21,
        easeOutCirc         = 22,
        easeInOutCirc       = 23,
        easeInBounce        = 24,
        easeOutBounce       = 25,
        easeInOutBounce     = 26,
        easeInBack          = 27,
        easeOutBack         = 28,
        easeInOutBack       = 29,
        easeInElastic       = 30,
        easeOutElastic      = 31,
        easeInOutElastic    = 32,
	}
	
	/// <summary>
	/// Each side is one bit written in hex: Left 1, Top 16, Right 256, Bottom 4096, Direct 65536,
	/// so sides combine with | and are tested with &amp;; Left | Top gives 17, and Center at 0 is
	/// the empty combination. Without a Flags attribute, ToString on a combination prints the
	/// number.
	/// </summary>
	public enum Edge {
		Center	= 0x00,
        Left	= 0x01,
        Top		= 0x10,
        Right	= 0x100,
        Bottom	= 0x1000,
        Direct	= 0x10000,
    }
    public enum Axis {
        Horizontal = 0x00,
        Vertical = 0x01
    }

    /// <summary>
    /// These are constants, so their text is copied into each calling assembly at compile time; a
    /// changed path reaches other assemblies only after they rebuild.
    /// </summary>
    public const string PATH_INFORMATION                         = "MPrefab/UI/Infomation/Main";
    public const string PATH_INFORMATION_PASSIVE                 = "MPrefab/UI/Infomation/Passive";
    public const string PATH_INFORMATION_PASSIVE_ITEM            = "MPrefab/UI/Infomation/Passive_Item";
    public const string PATH_INFORMATION_PLAYERLIST              = "MPrefab/UI/Infomation/PlayerList";
    public const string PATH_INFORMATION_PLAYERLIST_ITEM         = "MPrefab/UI/Infomation/PlayerList_Item";
    /// <summary>
    /// This path and the quest title path end with a slash, unlike the rest, so a name appended to
    /// them needs no separator.
    /// </summary>
    public const string PATH_INFORMATION_PLAYERLIST_BACKGROUND   = "MPrefab/UI/Infomation/PlayerList/Background/";
    public const string PATH_INFORMATION_QUEST                   = "MPrefab/UI/Infomation/Quest";
    public const string PATH_INFORMATION_QUEST_TITLE             = "MPrefab/UI/Infomation/Quest/Title/";
    public const string PATH_INFORMATION_QUEST_TIME              = "MPrefab/UI/Infomation/Quest_Time";
    public const string PATH_INFORMATION_QUEST_VALUECOUNT        = "MPrefab/UI/Infomation/Quest_ValueCount";
    public const string PATH_INFORMATION_QUEST_VALUETIME         = "MPrefab/UI/Infomation/Quest_ValueTime";
    public const string PATH_INFORMATION_TIME                    = "MPrefab/UI/Infomation/Time";
    public const string PATH_INFORMATION_COUNTTEAM               = "MPrefab/UI/Infomation/CountTeam";
    public const string PATH_INFORMATION_COUNTPLAYER             = "MPrefab/UI/Infomation/CountPlayer";
    public const string PATH_INFORMATION_MINE                    = "MPrefab/UI/Infomation/Mine";

    public const string PATH_CONTROLLER                          = "MPrefab/UI/Controller/Main";
    public const string PATH_CONTROLLER_MOVE                     = "MPrefab/UI/Controller/Controller_Move";
    public const string PATH_CONTROLLER_SELECT                   = "MPrefab/UI/Controller/Controller_Select";
    public const string PATH_CONTROLLER_BOMB                     = "MPrefab/UI/Controller/Controller_Bomb";
    public const string PATH_CONTROLLER_AUTO                     = "MPrefab/UI/Controller/Controller_Auto";
    public const string PATH_CONTROLLER_PAUSEBUTTON              = "MPrefab/UI/Controller/Controller_PauseButton";
    public const string PATH_CONTROLLER_SLOT                     = "MPrefab/UI/Controller/Controller_Slot";
    public const string PATH_CONTROLLER_SLOT_ITEM                = "MPrefab/UI/Controller/Controller_Slot_Item";
    public const string PATH_CONTROLLER_EXIT                     = "MPrefab/UI/Controller/Controller_Exit";

    public const string PATH_POPUP_CONTROLLOPTION                = "MPrefab/UI/Popup/ControllOption/Main";
    public const string PATH_POPUP_QUEST                         = "MPrefab/UI/Popup/Quest/Main";
    public const string PATH_POPUP_QUEST_TARGET                  = "MPrefab/UI/Popup/Quest/Target";
    public const string PATH_POPUP_QUEST_COUNT                   = "MPrefab/UI/Popup/Quest/Count";
    public const string PATH_POPUP_QUEST_TIME                    = "MPrefab/UI/Popup/Quest/Time";
    public const string PATH_POPUP_WAITING                       = "MPrefab/UI/Popup/Waiting/Main";
    public const string PATH_POPUP_WAITING_FORMBETTING           = "MPrefab/UI/Popup/Waiting/FormBetting";
    public const string PATH_POPUP_WAITING_FORMCLOVER            = "MPrefab/UI/Popup/Waiting/FormClover";
    public const string PATH_POPUP_WAITING_FORMNOMAL             = "MPrefab/UI/Popup/Waiting/FormNomal";
    public const string PATH_POPUP_WAITING_FORMREVIVAL           = "MPrefab/UI/Popup/Waiting/FormRevival";
    public const string PATH_POPUP_PAUSE                         = "MPrefab/UI/Popup/Popup_Pause";
}
}
