/*
 * Reads srcs[0] as a JSON object with Newtonsoft, takes the array under 'mission_daily' and
 * indexes it by mission_id. The Dictionary is returned as object; failures are logged and
 * rethrown.
 */
using Galnetix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UniLinq;

namespace Galnetix
{
	/// <summary>
	/// このファイルは自動生成されました。手動で変更を加えないでください
	/// </summary>
	public class MissionDailyMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, MissionDailyMaster> records = null;

			try
			{
				// A missing 'mission_daily' key throws KeyNotFoundException, and a repeated
				// mission_id throws ArgumentException; both land in the catch.
				records = JsonConvert.DeserializeObject<Dictionary<string, MissionDailyMaster[]>>(srcs[0])["mission_daily"].ToDictionary(json => json.mission_id);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				if(ex is System.ArgumentException)
				{
					// The match is on the exact text, so only the duplicate-key case reparses and
					// logs the repeated mission_ids, comma-separated.
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						var xs = JsonConvert.DeserializeObject<Dictionary<string, MissionDailyMaster[]>>(srcs[0])["mission_daily"].Duplicate(json => json.mission_id);
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
