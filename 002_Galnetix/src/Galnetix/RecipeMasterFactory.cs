/*
 * Parses srcs[0] as a JSON object with Newtonsoft, takes the 'recipe' array and returns it as a
 * Dictionary keyed by recipe_no, typed as object.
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
	public class RecipeMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, RecipeMaster> records = null;

			try
			{
				// Duplicate recipe_no values make ToDictionary throw ArgumentException, which the
				// catch logs before rethrowing.
				records = JsonConvert.DeserializeObject<Dictionary<string, RecipeMaster[]>>(srcs[0])["recipe"].ToDictionary(entity => entity.recipe_no);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("JSON Parsing Failing (" + this.GetType().Name + ")");
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						var xs = JsonConvert.DeserializeObject<Dictionary<string, RecipeMaster[]>>(srcs[0])["recipe"].Duplicate(entity => entity.recipe_no);
						// Joins the repeated recipe numbers with commas, for example '101,205'.
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return records;
		}
	}
}
