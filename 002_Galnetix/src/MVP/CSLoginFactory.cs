using UnityEngine;

namespace MVP
{
	/// <summary>
	/// Builds the login request of this client: its version and device, the login id, and the
	/// sign-in platform with its tokens.
	/// </summary>
	public class CSLoginFactory
	{
		public ixtaro.CSLogin Create(string login_id, bool withIgnoreDevice, int platform_id = 0, ixtaro.AuthToken[] authtokens = null)
		{
			var req = new ixtaro.CSLogin {
				version = Application.version,
				login_id = login_id,
				platform = platform_id,
				ignore_device_id = withIgnoreDevice,
				device_id = SystemInfo.deviceUniqueIdentifier,
				device_name = SystemInfo.deviceName,
			};
			if (authtokens != null)
				req.authtoken.AddRange(authtokens);
			return req;
		}
	}
}
