/*
 * Gives the rest of the program static access to shared objects and settings. A CtrlCommon and a
 * GraphicData are created on first read and kept until replaced through their setters. The
 * controller options are not cached: each property reads or writes Unity PlayerPrefs under its own
 * key and falls back to a default when the key is missing. Setting g_Controller stores the
 * controller type and, for two skin values, also rewrites the related follow, skin and short-touch
 * settings as a preset.
 */
namespace GalvaTor
{
    public class Global
    {
        private static CtrlCommon g_CtrlCommon;
        private static GraphicData g_GraphicData;

        public static Collider g_Collider_Copy;
        public static int g_TestTime;

        #region property

        /// <summary>
        /// The first read creates the CtrlCommon and calls LoadFieldType once; assigning null
        /// through the setter makes the next read create and load a fresh one.
        /// </summary>
        public static  CtrlCommon ctrlcommon
        {
            get
            {
                if (g_CtrlCommon == null)
                {
                    g_CtrlCommon = new CtrlCommon();
                    g_CtrlCommon.LoadFieldType("_FieldType");
                }

                return g_CtrlCommon;
            }

            set
            {
                g_CtrlCommon = value;
            }

        }

        public static  GraphicData graphicdata
        {
            get
            {
                if (g_GraphicData == null)
                {
                    g_GraphicData = new GraphicData();
                }

                return g_GraphicData;
            }

            set
            {
                g_GraphicData = value;
            }
        }
        #endregion
        
        /// <summary>
        /// Kept only in memory, unlike the options below, so it starts at -1 each time the program
        /// starts.
        /// </summary>
        private static int _PresenterLadderMatchSetting_GameTypeIndex = -1;
        public static int g_PresenterLadderMatchSetting_GameTypeIndex
        {
            get { return _PresenterLadderMatchSetting_GameTypeIndex; }
            set { _PresenterLadderMatchSetting_GameTypeIndex = value; }
        }


        #region  ControllerOption
        /// <summary>
        /// Every read goes to PlayerPrefs; the enum is stored as its int value, with 0 as the
        /// default.
        /// </summary>
        public static Map_Mapset g_Mapset
        {
            get { return (Map_Mapset)UnityEngine.PlayerPrefs.GetInt("Popup_ControllOption_Mapset", 0); }
            set { UnityEngine.PlayerPrefs.SetInt("Popup_ControllOption_Mapset", (int)value); }
        }

        public static int g_Stage
        {
            // Reads as 4 when the key has never been written.
            get { return UnityEngine.PlayerPrefs.GetInt("Popup_ControllOption_Stage", 4); }
            set { UnityEngine.PlayerPrefs.SetInt("Popup_ControllOption_Stage", value); }
        }

        public static int g_Skin
        {
            get { return UnityEngine.PlayerPrefs.GetInt("Popup_ControllOption_Skin", (int)EnumController.Skin.None); }
            set { UnityEngine.PlayerPrefs.SetInt("Popup_ControllOption_Skin", value); }
        }


        public static int g_ShortTouchMoveCriteria
        {
            get { return UnityEngine.PlayerPrefs.GetInt("Popup_ControllOption_ShortTouchMoveCriteria", 0); }
            set { UnityEngine.PlayerPrefs.SetInt("Popup_ControllOption_ShortTouchMoveCriteria", value); }
        }

        public static int g_ShortTouchDistance
        {
            get { return UnityEngine.PlayerPrefs.GetInt("Popup_ControllOption_ShortTouchDistance", 0); }
            set { UnityEngine.PlayerPrefs.SetInt("Popup_ControllOption_ShortTouchDistance", value); }
        }

        public static float g_ShortTouchReactionSpeed
        {
            get { return UnityEngine.PlayerPrefs.GetFloat("Popup_ControllOption_ShortTouchReactionSpeed", 0f); }
            set { UnityEngine.PlayerPrefs.SetFloat("Popup_ControllOption_ShortTouchReactionSpeed", value); }
        }

        public static int g_ControllerFollow
        {
            // A missing key reads as Follow.All, which is 1.
            get { return UnityEngine.PlayerPrefs.GetInt("Popup_ControllOption_ControllerFollow", (int)EnumController.Follow.All); }
            set { UnityEngine.PlayerPrefs.SetInt("Popup_ControllOption_ControllerFollow", value); }
        }

        /// <summary>
        /// Stored under its own key, separate from g_Skin; g_Controller wraps it with the preset
        /// logic.
        /// </summary>
        public static int _Controller
        {
            get { return UnityEngine.PlayerPrefs.GetInt("ControllerType_Alpha", (int)EnumController.Skin.None); }
            set { UnityEngine.PlayerPrefs.SetInt("ControllerType_Alpha", value); }
        }

        public static int g_Controller
        {
            get
            {
                return _Controller;
            }
            set
            {
                // The new type is saved first, and the switch then reads it back from PlayerPrefs
                // through the _Controller getter.
                _Controller = value;

                switch (_Controller)
                {
                    // None restores Follow.All and Skin.None and sets the three short-touch values
                    // to zero.
                    case (int)EnumController.Skin.None:
                        g_ControllerFollow = (int)EnumController.Follow.All;
                        g_Skin = (int)EnumController.Skin.None;

                        g_ShortTouchMoveCriteria = 0;
                        g_ShortTouchDistance = 0;
                        g_ShortTouchReactionSpeed = 0;
                        break;

                    // Example: setting 1 (AnalogueKey) saves 1 as the type, Follow.Horizontal (2)
                    // as the follow mode, skin 1 and zeros for the short-touch values. Any other
                    // value, such as DirectionKey (2), only saves the type and leaves every other
                    // option unchanged.
                    case (int)EnumController.Skin.AnalogueKey:
                        g_ControllerFollow = (int)EnumController.Follow.Horizontal;
                        g_Skin = (int)EnumController.Skin.AnalogueKey;   
                      
                        g_ShortTouchMoveCriteria = 0;
                        g_ShortTouchDistance = 0;
                        g_ShortTouchReactionSpeed = 0;
                        break;
                }
            }
        }           
        
        #endregion
    }
}
