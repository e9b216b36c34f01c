/*
 * Builds a Dictionary from monster_id to name record out of the 'monster_name' array in the JSON
 * object in srcs[0], and returns it as object.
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
	public class MonsterNameMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, MonsterNameMaster> records = null;

			try
			{
				// ToDictionary needs every monster_id to be unique; a repeat throws
				// ArgumentException, and no partial dictionary is returned.
				records = JsonConvert.DeserializeObject<Dictionary<string, MonsterNameMaster[]>>(srcs[0])["monster_name"].ToDictionary(entity => entity.monster_id);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						var xs = JsonConvert.DeserializeObject<Dictionary<string, MonsterNameMaster[]>>(srcs[0])["monster_name"].Duplicate(entity => entity.monster_id);
						// Lists the repeated ids comma-separated, for example '12,40', before the
						// caught exception is rethrown.
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
