/*
 * Merges stage records from every JSON array in srcs, passes them through Distinct with an id
 * comparer, and returns them keyed by id.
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
	public class StageMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			List<StageMaster> list = new List<StageMaster>();
			// Parsing runs outside the try block, so a malformed source throws straight to the
			// caller without the log below. Passing no sources yields an empty dictionary.
			foreach (var src in srcs)
			{
				var records = JsonMapper.ToObject<StageMaster[]>(src).ToArray();
				list.AddRange(records);
			}

			Dictionary<int, StageMaster> dict = null;

			try
			{
				// Distinct uses an MVP.Comparer whose equality test compares ids.
				dict = list.Distinct(new MVP.Comparer<StageMaster>((x, y) => { return (x.id == y.id); })).ToDictionary(entity => entity.id);
			}
			catch (System.Exception ex)
			{
				UnityEngine.Debug.LogError("Failing Parsing JSON");
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						var xs = list.Distinct(new MVP.Comparer<StageMaster>((x, y) => { return (x.id == y.id); })).Select(x => "id: " + x.id).Duplicate(x => x);
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (mer, src) => mer + (mer != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}
			return dict;
		}
	}
}
