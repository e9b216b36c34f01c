/*
 * Deserializes srcs[0] with LitJson into one ItemEnhanceStatusMaster, without catching any errors.
 */
using LitJson;

namespace Galnetix
{
	public class ItemEnhanceStatusMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			return JsonMapper.ToObject<ItemEnhanceStatusMaster>(srcs[0]);
		}
	}
}
