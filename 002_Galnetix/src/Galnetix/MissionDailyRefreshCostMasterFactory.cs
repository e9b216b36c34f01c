/*
 * Deserializes srcs[0] as a top-level JSON array of refresh cost rows and keys them by next_count,
 * so each refresh count maps to one row.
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
	public class MissionDailyRefreshCostMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, MissionDailyRefreshCostMaster> records = null;

			try
			{
				// Two rows with the same next_count make ToDictionary throw ArgumentException,
				// which the catch reports below.
				records = JsonConvert.DeserializeObject<MissionDailyRefreshCostMaster[]>(srcs[0]).ToDictionary(entity => entity.next_count);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						var xs = JsonConvert.DeserializeObject<MissionDailyRefreshCostMaster[]>(srcs[0]).Duplicate(entity => entity.next_count);
						// Logs the repeated next_count values joined by commas, such as 'key
						// duplicated: 2,5'.
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
