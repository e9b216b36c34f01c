/*
 * Parses the first source as a JSON array of enhance rows into a dictionary keyed by class_id; on
 * failure it logs, names repeated class_ids and rethrows.
 */
using Newtonsoft.Json;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the ItemEnhanceMaster table from srcs[0], keyed by class_id.
	/// </summary>
	public class ItemEnhanceMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonConvert.DeserializeObject<ItemEnhanceMaster[]>(srcs[0]).ToDictionary(entity => entity.class_id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonConvert.DeserializeObject<ItemEnhanceMaster[]>(srcs[0]).Duplicate(entity => entity.class_id);
					// Repeats are joined with commas, so keys 2 and 5 log "key duplicated: 2,5".
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
