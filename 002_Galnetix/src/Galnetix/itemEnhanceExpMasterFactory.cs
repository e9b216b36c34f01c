/*
 * Parses the first source as a JSON array of enhance-exp rows into a dictionary keyed by
 * item_class; on failure it logs, lists repeated classes and rethrows.
 */
using LitJson;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the ItemEnhanceExpMaster table from srcs[0], keyed by item_class.
	/// </summary>
	public class itemEnhanceExpMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<ItemEnhanceExpMaster[]>(srcs[0]).ToDictionary(entity => entity.item_class);
			}
			catch (Exception ex)
			{
				// Any exception is logged, but only an ArgumentException, as from a repeated key,
				// leads to the second parse below.
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonMapper.ToObject<ItemEnhanceExpMaster[]>(srcs[0]).Duplicate(entity => entity.item_class);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
