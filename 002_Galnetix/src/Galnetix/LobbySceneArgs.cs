/*
 * Carries the lobby's start options: the scene state, and an optional presenter type, prefab name
 * and args for the first layout. Unset options fall back to the DEFAULT state with the standard
 * lobby presenter.
 */
using MVP;

namespace Galnetix
{
	public class LobbySceneArgs : SceneArgs
	{
		/// <summary>
		/// levelName and asSkipUnload go to SceneArgs; the other values are read by
		/// LobbyScene.OnSceneInitialize.
		/// </summary>
		public LobbySceneArgs(string levelName
                              , LobbyScene.SceneStateType startStateType = LobbyScene.SceneStateType.DEFAULT
				              , System.Type startLayoutType = null, PresenterArgs startLayoutArgs = null, string startLayoutPrefabName = null
				              , bool asSkipUnload = false) : base(levelName, asSkipUnload)
		{
            StartStateType = startStateType;
			StartLayoutPrefabName = startLayoutPrefabName;
			StartLayoutType = startLayoutType;
			StartLayoutArgs = startLayoutArgs;
		}

        public LobbyScene.SceneStateType StartStateType { get; private set; }
        public System.Type StartLayoutType { get; private set; }
        public PresenterArgs StartLayoutArgs { get; private set; }
        public string StartLayoutPrefabName { get; private set; }
	}
}
