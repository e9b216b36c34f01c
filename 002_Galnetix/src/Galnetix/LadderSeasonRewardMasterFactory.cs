/*
 * Parses srcs[0] as a JSON array of ladder season reward records through LitJson and returns them
 * as a Dictionary keyed by id, typed as object. Any failure is logged and then rethrown.
 */
using Galnetix;
using LitJson;
using System;
using System.Collections.Generic;
using UniLinq;

namespace Galnetix
{
	/// <summary>
	/// このファイルは自動生成されました。手動で変更を加えないでください
	/// </summary>
	public class LadderSeasonRewardMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, LadderSeasonRewardMaster> records = null;

			try
			{
				records = JsonMapper.ToObject<LadderSeasonRewardMaster[]>(srcs[0]).ToDictionary(entity => entity.id);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				if(ex is System.ArgumentException)
				{
					// Only an exact duplicate-key message from ToDictionary passes this check; the
					// JSON is then parsed again to list the repeated ids.
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						var xs = JsonMapper.ToObject<LadderSeasonRewardMaster[]>(srcs[0]).Duplicate(entity => entity.id);
						// Comma-joins the results, so ids 4 and 9 log 'key duplicated: 4,9'.
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
