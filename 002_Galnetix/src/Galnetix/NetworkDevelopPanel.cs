/*
 * Development settings panel whose public field values are pushed into the NetworkManager
 * singleton once at startup. Awake keeps only the first instance and replaces loginId with the
 * device identifier. It then uses reflection to copy every public instance field of NetworkManager
 * that has a same-named public field here. host is skipped in that copy and assigned afterwards
 * from the reactive property's current value.
 */
using UnityEngine;
using MVP;
namespace Galnetix
{
	public class NetworkDevelopPanel : MonoSingleton<NetworkDevelopPanel>
	{
		public const string PPH_CUSTOM_HOST = "NETWORK_DVP_CUSTOM_HOST";
		public const string PPH_LAST_HOST = "NETWORK_DVP_LAST_HOST";

		/// <summary>
		/// Static, so the export runs at most once in the app domain; any later call only logs an
		/// error.
		/// </summary>
		static bool s_isConfigureExported = false;
		public UniRx.StringReactiveProperty host = new UniRx.StringReactiveProperty(ServerAddressSetting.Host);
		public UniRx.StringReactiveProperty customHost = new UniRx.StringReactiveProperty("192.168.0.");
		public bool isHostSwapperVisible = false;
		public string[]  hostCandidates = new string[]{
			"game-dev4.example",
			"203.0.113.32"
		};
		public ushort httpPort = ServerAddressSetting.HttpPort;
		public ushort tcpPort = ServerAddressSetting.TcpPort;
		public string loginId = "UnityEditor";
		public bool asUseCustomLoginId = false;
		bool isPanelVisible = false;

		protected override void Awake()
		{
			base.Awake();

			if (IsFirstInstantiate)
			{
				_solveId();
				_copyFieldIntoManager();
			}
			else
			{
				GameObject.Destroy(gameObject);
			}
		}

		void _solveId()
		{
			loginId = SystemInfo.deviceUniqueIdentifier;
		}

		void _copyFieldIntoManager()
		{
			if (s_isConfigureExported)
			{
				Debug.LogError("NetworkDevelopPanel configures already exported! are there multiple NetworkDevelopPanel on the hierarchy!");
				return;
			}
			s_isConfigureExported = true;

			var myType = typeof(NetworkDevelopPanel);
			var targetType = typeof(MVP.NetworkManager);
			foreach (var field in targetType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				// NetworkManager's host takes a string, while the host field here is a
				// StringReactiveProperty, so it is set separately below.
				if (field.Name == "host")
				{
					continue;
				}

				var myField = myType.GetField(field.Name);
				if (myField != null)
				{
					var srcVal = myField.GetValue(this);
					field.SetValue(MVP.MonoSingleton<MVP.NetworkManager>.Instance, srcVal);
				}
			}
			MVP.MonoSingleton<MVP.NetworkManager>.Instance.host = host.Value;
			MVP.MonoSingleton<MVP.NetworkManager>.Instance.initialLoginId = SystemInfo.deviceUniqueIdentifier;
		}
	}
}
