using Newtonsoft.Json;

namespace Galnetix
{
	/// <summary>
	/// Builds one list of available PVP stages from srcs[0], in the order of its rows; each PVP
	/// game mode has its own list.
	/// </summary>
	public class AvailablePVPStageMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			return JsonConvert.DeserializeObject<AvailablePVPStageMaster[]>(srcs[0]);
		}
	}
}
