using UnityEngine;

/// <summary>
/// Scene lookups for the download framework: each scene's objects hang under one root object that
/// carries the scene's name.
/// </summary>
public static class iSceneMaster
{
	public static string FindRootSceneName(Transform transform)
	{
		return transform.root.name;
	}
}
