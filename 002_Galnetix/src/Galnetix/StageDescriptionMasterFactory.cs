/*
 * Reads srcs[0] as a JSON array of stage description records through LitJson and returns them as a
 * Dictionary keyed by stage_id.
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
	public class StageDescriptionMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, StageDescriptionMaster> records = null;

			try
			{
				// A repeated stage_id throws ArgumentException here.
				records = JsonMapper.ToObject<StageDescriptionMaster[]>(srcs[0]).ToDictionary(entity => entity.stage_id);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				// Logs the exception itself, with its type and stack, beside the summary line.
				UnityEngine.Debug.LogException(ex);
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						// Parses srcs[0] again to report each repeated stage_id, comma-separated,
						// before rethrowing.
						var xs = JsonMapper.ToObject<StageDescriptionMaster[]>(srcs[0]).Duplicate(entity => entity.stage_id);
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
