/*
 * Indexes the 'mission_progress' array of srcs[0] by mission_id. There is no catch, so parse,
 * missing-key and duplicate-key exceptions reach the caller unlogged.
 */
using Galnetix;
using Newtonsoft.Json;
using System.Collections.Generic;
using UniLinq;

namespace Galnetix
{
	/// <summary>
	/// このファイルは自動生成されました。手動で変更を加えないでください
	/// </summary>
	public class MissionProgressMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			return JsonConvert.DeserializeObject<Dictionary<string, MissionProgressMaster[]>>(srcs[0])["mission_progress"].ToDictionary(json => json.mission_id);
		}
	}
}
