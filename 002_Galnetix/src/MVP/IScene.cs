namespace MVP
{
	/// <summary>
	/// Marks the one scene component of a loaded level; SceneTransition looks it up after loading.
	/// </summary>
	public interface IScene
	{
	}

	/// <summary>
	/// Receives the OnSceneInitialized message that SceneTransition sends once the scene has run
	/// OnSceneInitialize.
	/// </summary>
	public interface ISceneInitializedHandler
	{
		void OnSceneInitialized();
	}
}
