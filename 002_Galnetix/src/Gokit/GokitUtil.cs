using UnityEngine;

namespace GokitUtil
{
    /// <summary>
    /// Screen helper for the patcher's debug menu (OnGUI).
    /// </summary>
    public static class GUIScreen
    {
        /// <summary>
        /// The design resolution of the client (see Bootstrap's Screen.SetResolution).
        /// </summary>
        public const float Width = 1280f;
        public const float Height = 720f;

        /// <summary>
        /// Scales the OnGUI drawing that follows from the design resolution to the screen.
        /// </summary>
        public static void SetChangeGUIScreen()
        {
            GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / Width, Screen.height / Height, 1f));
        }
    }
}
