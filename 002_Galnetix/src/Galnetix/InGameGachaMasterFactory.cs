using Newtonsoft.Json;

namespace Galnetix
{
	/// <summary>
	/// Builds the list of in-game gacha entries from srcs[0], in the order of its rows.
	/// </summary>
	public class InGameGachaMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			return JsonConvert.DeserializeObject<InGameGachaMaster[]>(srcs[0]);
		}
	}
}
