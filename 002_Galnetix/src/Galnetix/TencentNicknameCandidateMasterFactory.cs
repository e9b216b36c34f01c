/*
 * Deserializes srcs[0] into a single nickname candidate master object, not a dictionary, with no
 * error handling or logging.
 */
using Galnetix;
using Newtonsoft.Json;

namespace Galnetix
{
	/// <summary>
	/// このファイルは自動生成されました。手動で変更を加えないでください
	/// </summary>
	public class TencentNicknameCandidateMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			return JsonConvert.DeserializeObject<TencentNicknameCandidateMaster>(srcs[0]);
		}
	}
}
