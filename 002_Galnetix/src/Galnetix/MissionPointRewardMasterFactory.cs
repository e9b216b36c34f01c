/*
 * Loads mission point reward rows from the 'missionpoint_reward' array of the JSON object in
 * srcs[0], keyed by mission_id, and returns the Dictionary as object.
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
	public class MissionPointRewardMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, MissionPointRewardMaster> records = null;

			try
			{
				// If srcs is empty, srcs[0] throws IndexOutOfRangeException; like every error
				// here, it is logged and then rethrown.
				records = JsonConvert.DeserializeObject<Dictionary<string, MissionPointRewardMaster[]>>(srcs[0])["missionpoint_reward"].ToDictionary(json => json.mission_id);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						// Parses the JSON a second time to collect the repeated mission_ids for
						// the log.
						var xs = JsonConvert.DeserializeObject<Dictionary<string, MissionPointRewardMaster[]>>(srcs[0])["missionpoint_reward"].Duplicate(json => json.mission_id);
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
