using UnityEngine;

namespace MVP
{
	/// <summary>
	/// Builds the signup request of this client: the login id and nickname, its device, and the
	/// sign-in platform with its tokens.
	/// </summary>
	public class CSSignupFactory
	{
		public ixtaro.CSSignup Create(string login_id, string nickname, int platform_id = 0, ixtaro.AuthToken[] authtokens = null)
		{
			var req = new ixtaro.CSSignup {
				login_id = login_id,
				nickname = nickname,
				platform = platform_id,
				device_id = SystemInfo.deviceUniqueIdentifier,
				device_name = SystemInfo.deviceName,
			};
			if (authtokens != null)
				req.authtoken.AddRange(authtokens);
			return req;
		}
	}
}
