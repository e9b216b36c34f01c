/*
 * Loads player level rows from the JSON array in srcs[0], keyed by level, then fills in the
 * cumulative experience fields before returning them. Failures are logged and rethrown.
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
	public class PlayerLevelMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, PlayerLevelMaster> records = null;

			try
			{
				records = JsonConvert.DeserializeObject<PlayerLevelMaster[]>(srcs[0]).ToDictionary(json => json.level);

				// ここから独自処理
				int accrueExp = 0;
				// Builds a running total in ascending level order: needexp 10, 20 and 30 for
				// levels 1–3 give accrueexp 10, 30 and 60.
				foreach (int level in records.Select(pair => pair.Key).OrderBy(key => key).ToArray())
				{
				    records[level].accrueexp = accrueExp += records[level].needexp;
				}
				// This pass is also in ascending order, so next.needexp still holds its original
				// value when read; each level's needexp is overwritten only on its own turn.
				foreach (var pair in records.OrderBy(p => p.Key).ToArray())
				{
				    var nextLevel = pair.Key + 1;
				    PlayerLevelMaster next;
				    if (records.TryGetValue(nextLevel, out next))
				    {
				        // In the example above, level 1 gets maxexp 10+20=30 and needexp 20, and
				        // level 2 gets maxexp 60 and needexp 30.
				        pair.Value.maxexp = pair.Value.accrueexp + next.needexp;
				        pair.Value.needexp = next.needexp;
				    }
				    else
				    {
				        // Reached by the top level, or by any level whose level+1 is absent;
				        // needexp keeps its own value.
				        pair.Value.maxexp = int.MaxValue;
				    }
				}
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						var xs = JsonConvert.DeserializeObject<PlayerLevelMaster[]>(srcs[0]).Duplicate(json => json.level);
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
