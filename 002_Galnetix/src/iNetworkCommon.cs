using UnityEngine;

/// <summary>
/// Network checks for the download framework.
/// </summary>
public static class iNetworkCommon
{
	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
