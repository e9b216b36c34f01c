using System;
using UnityEngine;

/// <summary>
/// Small helpers shared by the download framework (iDownloadMaster, XMLTable).
/// </summary>
public class iUtil
{
	/// <summary>
	/// Seconds between checks while a download routine waits on another.
	/// </summary>
	public static float yieldTime = 0.1f;

	static iUtil s_instance;
	public static iUtil Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new iUtil();
			return s_instance;
		}
	}

	/// <summary>
	/// The screen size in pixels, the space the progress bar is laid out in.
	/// </summary>
	public Vector2 MAX_SCREENSIZE
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// Milliseconds since 1970 (UTC); a fresh value for each request keeps caches from answering.
	/// </summary>
	public static long GetClientTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}
}
