/*
 * Declared outside the Galnetix namespace; parses srcs[0] as a LitJson array of loading tip
 * records and returns them keyed by id, typed as object.
 */
using Galnetix;
using LitJson;
using System;
using System.Collections.Generic;
using UniLinq;

/// <summary>
/// このファイルは自動生成されました。手動で変更を加えないでください
/// </summary>
public class LoadingTipMasterFactory : IJSONFactory
{
	/// <summary>
	/// JSON文字列からマスターデータを作成する
	/// </summary>
	public object Load(params string[] srcs)
	{
		Dictionary<int, Galnetix.LoadingTipMaster> records = null;

		try
		{
			records = JsonMapper.ToObject<Galnetix.LoadingTipMaster[]>(srcs[0]).ToDictionary(entity => entity.id);
		}
		catch (System.Exception ex)
		{
			UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
			// Logs the exception in full after the summary line.
			UnityEngine.Debug.LogException(ex);
			if(ex is System.ArgumentException)
			{
				if(ex.Message == "An element with the same key already exists in the dictionary.")
				{
					// Parses the JSON again to list the repeated ids, comma-joined, for example
					// '3,8'.
					var xs = JsonMapper.ToObject<Galnetix.LoadingTipMaster[]>(srcs[0]).Duplicate(entity => entity.id);
					UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
				}
			}
			throw ex;
		}
		return records;
	}
}
