/*
 * Project settings stored as a ScriptableObject asset that is loaded from Resources under the name
 * Go.Setting. The private statics hold default values that seed the public fields and that Reset
 * copies back. GetOutputPath joins the data path, Output_Path and Platform.
 */
using UnityEngine;
using System;

namespace Gokit
{
    [Serializable]
    public class Setting : ScriptableObject
    {
        public enum BuildTarget
        {
            Android,
            iOS,
            Windows,
            Mac,
            Web,
        }

        private static Setting s_Instance = null;

        private static string s_BuildVersion = string.Empty;
        private static float s_Error_Retry_Time = 2;
        private static BuildTarget s_Platform = BuildTarget.Android;
        private static string s_Output_Path = "/../Build";
        private static bool s_Define_GoDebug = false;
        private static bool s_Define_GoResources = false;
        /// <summary>
        /// Never assigned, so it defaults to false.
        /// </summary>
        private static bool s_Use_Game_Server;
        private static string s_ServerIP_Live = "8.8.8.8";
        private static string s_ServerIP_Test = "192.0.0.0";

        /// <summary>
        /// Lazy. If the asset is missing this logs and returns null, and the next access tries to
        /// load it again, since nothing was cached.
        /// </summary>
        public static Setting Instance 
        { 
            get
            {
                if (s_Instance == null)
                {
                    if( (s_Instance = Resources.Load<Setting>("Go.Setting")) == false )
                    {
                        Debug.LogError("Not Define Resources/Go.Setting.asset");
                        return null;
                    }
                }
                return s_Instance;
            }
        }

        public string BuildVersion = s_BuildVersion;
        public float Error_Retry_Time = s_Error_Retry_Time;
        public BuildTarget Platform = s_Platform;
        public string Output_Path = s_Output_Path;

        public bool Define_GoDebug = s_Define_GoDebug;
        public bool Define_GoResources = s_Define_GoResources;

        public bool Use_Game_Server = s_Use_Game_Server;
        public string ServerIP_Live = s_ServerIP_Live;
        public string ServerIP_Test = s_ServerIP_Test;

        /// <summary>
        /// E.g. dataPath "/Proj/Assets" with the default fields gives
        /// "/Proj/Assets/../Build/Android".
        /// </summary>
        public string GetOutputPath() 
        {
            return Application.dataPath + Output_Path + "/" + Platform.ToString();
        }

        /// <summary>
        /// Unity calls Reset in the editor when the asset is reset, and every public field goes
        /// back to its static default.
        /// </summary>
        public void Reset()
        {
            BuildVersion = s_BuildVersion;
            Error_Retry_Time = s_Error_Retry_Time;
            Platform = s_Platform;
            Output_Path = s_Output_Path;

            Define_GoDebug = s_Define_GoDebug;
            Define_GoResources = s_Define_GoResources;

            Use_Game_Server = s_Use_Game_Server;
            ServerIP_Live = s_ServerIP_Live;
            ServerIP_Test = s_ServerIP_Test;

			Debug.Log( "Setting.Reset():" + GetOutputPath() );
        }

        protected void OnEnable()
        {
        }
    }
}
