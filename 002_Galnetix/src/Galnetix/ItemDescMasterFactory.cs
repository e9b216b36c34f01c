/*
 * Parses the first source as a JSON array of item description rows into a dictionary keyed by
 * item_id; on failure it logs, lists repeated ids and rethrows.
 */
using Newtonsoft.Json;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the ItemDescMaster table from srcs[0], keyed by item_id.
	/// </summary>
	public class ItemDescMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonConvert.DeserializeObject<ItemDescMaster[]>(srcs[0]).ToDictionary(entity => entity.item_id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					// The rows are parsed again here because the failed chain kept no result.
					var dups = JsonConvert.DeserializeObject<ItemDescMaster[]>(srcs[0]).Duplicate(entity => entity.item_id);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
