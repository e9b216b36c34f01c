/*
 * Builds the tutorial log message that reports which step a device reached. It holds a required
 * device id, an optional device name and a required stage taken from the nested TutorialStage
 * enum. The device name follows the optional-string pattern: it reads as empty while unset and is
 * switched through device_nameSpecified. The other two fields are written on every serialization.
 * TutorialStage maps each step to the number that travels on the wire, so those numbers, not the
 * member names, have to stay fixed.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>튜토리얼 로그</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSTutorialLog")]
    [global::System.Serializable]
    public class CSTutorialLog : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, and returned without a null fallback, so an unassigned id reads null.
        /// </summary>
        private string _device_id;
        private string _device_name;
        /// <summary>
        /// A fresh instance holds 0, which names no TutorialStage member, so stage_id is set before
        /// the message is sent.
        /// </summary>
        private global::ixtaro.CSTutorialLog.TutorialStage _stage_id;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"device_id", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string device_id
        {
            get { return _device_id; }
            set { _device_id = value; }
        }

        /// <summary>
        /// Field 2 is optional, so protobuf-net writes it only while device_nameSpecified is true.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"device_name", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string device_name
        {
            get { return _device_name ?? string.Empty; }
            set { _device_name = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool device_nameSpecified
        {
            get { return _device_name != null; }
            // Acts only on a change of state: true on an unset name stores an empty string, and
            // false clears it.
            set { if(value == (_device_name == null)) _device_name = value ? this.device_name : (string)null; }
        }

        /// <summary>
        /// Field 3 is written as the member's integer value; TS_MM_DONE, for example, goes out as
        /// 41.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"stage_id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public global::ixtaro.CSTutorialLog.TutorialStage stage_id
        {
            get { return _stage_id; }
            set { _stage_id = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Nested in the message, so its full name is CSTutorialLog.TutorialStage, as stage_id's
        /// type shows. Values start at 1 and run without gaps to 77, and every ProtoEnum Value
        /// equals its C# value. A new step takes a new number rather than reusing one, so a number
        /// already sent keeps naming the same step.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"TutorialStage")]
        public enum TutorialStage
        {
            /// <summary>
            /// Members 1 to 13 carry the bare TS_ prefix, from TS_GAME_RUN through TS_KILL_MONSTER.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"TS_GAME_RUN", Value=1)]
            TS_GAME_RUN = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_GAME_LOAD", Value=2)]
            TS_GAME_LOAD = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_CONTROL_DESCRIPTION", Value=3)]
            TS_CONTROL_DESCRIPTION = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MESSAGE_SCREEN_DONE", Value=4)]
            TS_MESSAGE_SCREEN_DONE = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_CONTROL_BUTTON_DESCRIPTION", Value=5)]
            TS_CONTROL_BUTTON_DESCRIPTION = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_CONTROL_SELECTION_DESCRIPTION", Value=6)]
            TS_CONTROL_SELECTION_DESCRIPTION = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TUTORIAL_CONFIRMATION", Value=7)]
            TS_TUTORIAL_CONFIRMATION = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_SCREEN_CHANGE", Value=8)]
            TS_SCREEN_CHANGE = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_PUT_BUBBLE", Value=9)]
            TS_PUT_BUBBLE = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_USE_NEEDLE", Value=10)]
            TS_USE_NEEDLE = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_USE_SHIELD", Value=11)]
            TS_USE_SHIELD = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_USE_POTION", Value=12)]
            TS_USE_POTION = 12,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_KILL_MONSTER", Value=13)]
            TS_KILL_MONSTER = 13,
            /// <summary>
            /// Members 14 to 18 form the TS_LOGIN_ run, with TS_CHARACTER_NAME_SELECTION at 17, and
            /// end at TS_LOGIN_DONE.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"TS_LOGIN_SCREEN", Value=14)]
            TS_LOGIN_SCREEN = 14,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_LOGIN_PLATFORM_SELECTION", Value=15)]
            TS_LOGIN_PLATFORM_SELECTION = 15,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_LOGIN_PERMISSION", Value=16)]
            TS_LOGIN_PERMISSION = 16,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_CHARACTER_NAME_SELECTION", Value=17)]
            TS_CHARACTER_NAME_SELECTION = 17,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_LOGIN_DONE", Value=18)]
            TS_LOGIN_DONE = 18,
            /// <summary>
            /// TS_ENTER_THEATRE_MODE takes 19, and the TS_TM_ members follow from 20 to 31, with
            /// TS_TM_STAGE_2 to TS_TM_STAGE_4 at 29 to 31 in stage order.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"TS_ENTER_THEATRE_MODE", Value=19)]
            TS_ENTER_THEATRE_MODE = 19,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_STAGE_SELECTION", Value=20)]
            TS_TM_STAGE_SELECTION = 20,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_BUY_NEEDLE", Value=21)]
            TS_TM_BUY_NEEDLE = 21,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_STAGE_START", Value=22)]
            TS_TM_STAGE_START = 22,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_STAGE_LOAD", Value=23)]
            TS_TM_STAGE_LOAD = 23,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_MESSAGE_SCREEN_DONE", Value=24)]
            TS_TM_MESSAGE_SCREEN_DONE = 24,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_ITEM_TUTORIAL_DONE", Value=25)]
            TS_TM_ITEM_TUTORIAL_DONE = 25,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_STAGE_CLEAR", Value=26)]
            TS_TM_STAGE_CLEAR = 26,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_TUTORIAL_REWARD", Value=27)]
            TS_TM_TUTORIAL_REWARD = 27,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_NEXT_STAGE", Value=28)]
            TS_TM_NEXT_STAGE = 28,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_STAGE_2", Value=29)]
            TS_TM_STAGE_2 = 29,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_STAGE_3", Value=30)]
            TS_TM_STAGE_3 = 30,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_TM_STAGE_4", Value=31)]
            TS_TM_STAGE_4 = 31,
            /// <summary>
            /// TS_ENTER_MATCH_MODE takes 32, and the TS_MM_ members follow from 33 to 41;
            /// TS_MM_MESSAGE_SCREEN_DONE_2 has its own number, 38, apart from 35, so the two stay
            /// distinct on the wire.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"TS_ENTER_MATCH_MODE", Value=32)]
            TS_ENTER_MATCH_MODE = 32,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_SELECT_LADDER", Value=33)]
            TS_MM_SELECT_LADDER = 33,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_STAGE_START", Value=34)]
            TS_MM_STAGE_START = 34,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_MESSAGE_SCREEN_DONE", Value=35)]
            TS_MM_MESSAGE_SCREEN_DONE = 35,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_PUT_BUBBLE", Value=36)]
            TS_MM_PUT_BUBBLE = 36,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_KILL_ENEMY", Value=37)]
            TS_MM_KILL_ENEMY = 37,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_MESSAGE_SCREEN_DONE_2", Value=38)]
            TS_MM_MESSAGE_SCREEN_DONE_2 = 38,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_SAVE_ALLY", Value=39)]
            TS_MM_SAVE_ALLY = 39,
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_TUTORIAL_DONE", Value=40)]
            TS_MM_TUTORIAL_DONE = 40,
            /// <summary>
            /// The client's own stages follow from 42, each with a new number.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"TS_MM_DONE", Value=41)]
            TS_MM_DONE = 41,
            /// <summary>
            /// From here the names drop the TS_ prefix, but the wire still carries only the number;
            /// 42, for example, is sent as a single varint byte.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"START_BASE_TUTORIAL", Value=42)]
            START_BASE_TUTORIAL = 42,
            [global::ProtoBuf.ProtoEnum(Name=@"BEFORE_TUTORIAL", Value=43)]
            BEFORE_TUTORIAL = 43,
            [global::ProtoBuf.ProtoEnum(Name=@"SET_TUTORIAL_NUMBER", Value=44)]
            SET_TUTORIAL_NUMBER = 44,
            [global::ProtoBuf.ProtoEnum(Name=@"SHOW_CURRENT_CHAPTER_MAP", Value=45)]
            SHOW_CURRENT_CHAPTER_MAP = 45,
            [global::ProtoBuf.ProtoEnum(Name=@"SHOW_CHAPTER_STARTER", Value=46)]
            SHOW_CHAPTER_STARTER = 46,
            [global::ProtoBuf.ProtoEnum(Name=@"PURCHASE_ITEMSHOP_ITEM", Value=47)]
            PURCHASE_ITEMSHOP_ITEM = 47,
            [global::ProtoBuf.ProtoEnum(Name=@"CLICK_STAGE_START", Value=48)]
            CLICK_STAGE_START = 48,
            [global::ProtoBuf.ProtoEnum(Name=@"ENTER_FIRST_STAGE", Value=49)]
            ENTER_FIRST_STAGE = 49,
            [global::ProtoBuf.ProtoEnum(Name=@"CLOSE_3POINT_ITEM_POPUP", Value=50)]
            CLOSE_3POINT_ITEM_POPUP = 50,
            [global::ProtoBuf.ProtoEnum(Name=@"FIRST_STAGE_END", Value=51)]
            FIRST_STAGE_END = 51,
            [global::ProtoBuf.ProtoEnum(Name=@"FIRST_STAGE_RESULT", Value=52)]
            FIRST_STAGE_RESULT = 52,
            [global::ProtoBuf.ProtoEnum(Name=@"SHOW_CURRENT_CHAPTER_STAGE", Value=53)]
            SHOW_CURRENT_CHAPTER_STAGE = 53,
            [global::ProtoBuf.ProtoEnum(Name=@"SHOW_BLUE_BUBBLE_POPUP", Value=54)]
            SHOW_BLUE_BUBBLE_POPUP = 54,
            [global::ProtoBuf.ProtoEnum(Name=@"SHOW_LEG_IRON_POPUP", Value=55)]
            SHOW_LEG_IRON_POPUP = 55,
            [global::ProtoBuf.ProtoEnum(Name=@"STORY_4_CLEAR_SCENE_PVP_ITEM", Value=56)]
            STORY_4_CLEAR_SCENE_PVP_ITEM = 56,
            [global::ProtoBuf.ProtoEnum(Name=@"STORY_4_CLEAR_SCENE_PVP_ITEM_MATCH_START", Value=57)]
            STORY_4_CLEAR_SCENE_PVP_ITEM_MATCH_START = 57,
            [global::ProtoBuf.ProtoEnum(Name=@"FIRST_PVP_CLIENT_START", Value=58)]
            FIRST_PVP_CLIENT_START = 58,
            /// <summary>
            /// MAKE_BUBBLE through EXPLAIN_BUBBLE_THROW run from 59 to 65, with the MOVE_ members
            /// at 60 to 63 in between.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"MAKE_BUBBLE", Value=59)]
            MAKE_BUBBLE = 59,
            [global::ProtoBuf.ProtoEnum(Name=@"MOVE", Value=60)]
            MOVE = 60,
            [global::ProtoBuf.ProtoEnum(Name=@"MOVE_MOVEMENT", Value=61)]
            MOVE_MOVEMENT = 61,
            [global::ProtoBuf.ProtoEnum(Name=@"MOVE_SELECT", Value=62)]
            MOVE_SELECT = 62,
            [global::ProtoBuf.ProtoEnum(Name=@"MOVE_END", Value=63)]
            MOVE_END = 63,
            [global::ProtoBuf.ProtoEnum(Name=@"EXPLAIN_BUBBLE", Value=64)]
            EXPLAIN_BUBBLE = 64,
            [global::ProtoBuf.ProtoEnum(Name=@"EXPLAIN_BUBBLE_THROW", Value=65)]
            EXPLAIN_BUBBLE_THROW = 65,
            [global::ProtoBuf.ProtoEnum(Name=@"USE_ITEM", Value=66)]
            USE_ITEM = 66,
            [global::ProtoBuf.ProtoEnum(Name=@"SPECIAL_ITEM_EXPLAIN", Value=67)]
            SPECIAL_ITEM_EXPLAIN = 67,
            /// <summary>
            /// CHADA and CHADA_COMPLETE take 68 and 69; ALI_CHADA, at the end, is a separate member
            /// with 77.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"CHADA", Value=68)]
            CHADA = 68,
            [global::ProtoBuf.ProtoEnum(Name=@"CHADA_COMPLETE", Value=69)]
            CHADA_COMPLETE = 69,
            [global::ProtoBuf.ProtoEnum(Name=@"TUTORIAL_END", Value=70)]
            TUTORIAL_END = 70,
            /// <summary>
            /// The PVP_MONSTER_TRAP members (71 to 73) and the GUILLOTINE members (74 and 75) each
            /// end with an OK or SUCCESS member on the next number.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"PVP_MONSTER_TRAP", Value=71)]
            PVP_MONSTER_TRAP = 71,
            [global::ProtoBuf.ProtoEnum(Name=@"PVP_MONSTER_TRAP_OK", Value=72)]
            PVP_MONSTER_TRAP_OK = 72,
            [global::ProtoBuf.ProtoEnum(Name=@"PVP_MONSTER_TRAP_SUCCESS", Value=73)]
            PVP_MONSTER_TRAP_SUCCESS = 73,
            [global::ProtoBuf.ProtoEnum(Name=@"GUILLOTINE", Value=74)]
            GUILLOTINE = 74,
            [global::ProtoBuf.ProtoEnum(Name=@"GUILLOTINE_SUCCESS", Value=75)]
            GUILLOTINE_SUCCESS = 75,
            [global::ProtoBuf.ProtoEnum(Name=@"ITEM_INFO", Value=76)]
            ITEM_INFO = 76,
            /// <summary>
            /// The last member: a new step takes the next unused number, 78, with its ProtoEnum
            /// Value kept equal to the C# value, as in every member above.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"ALI_CHADA", Value=77)]
            ALI_CHADA = 77
        }
  
    }
  
}
