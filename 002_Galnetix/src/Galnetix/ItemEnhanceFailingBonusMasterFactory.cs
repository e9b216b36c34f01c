/*
 * Parses the first source as a JSON array of bonus rows into a dictionary keyed by enhance, one
 * row per value; on failure it logs, lists repeats and rethrows.
 */
using LitJson;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the ItemEnhanceFailingBonusMaster table from srcs[0], keyed by enhance.
	/// </summary>
	public class ItemEnhanceFailingBonusMasterFactory : IJSONFactory
	{
		/// <summary>
		/// Only srcs[0] is read; an empty srcs throws inside the try and is logged too.
		/// </summary>
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<ItemEnhanceFailingBonusMaster[]>(srcs[0]).ToDictionary(entity => entity.enhance);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonMapper.ToObject<ItemEnhanceFailingBonusMaster[]>(srcs[0]).Duplicate(entity => entity.enhance);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
