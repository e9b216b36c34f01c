/*
 * Parses the first source as a JSON array of level rows and returns a dictionary of them keyed by
 * level; on failure it logs, names any repeated levels and rethrows.
 */
using LitJson;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the CharacterLevelExpMaster table from srcs[0], keyed by level.
	/// </summary>
	public class CharacterLevelExpMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<CharacterLevelExpMaster[]>(srcs[0]).ToDictionary(entity => entity.level);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonMapper.ToObject<CharacterLevelExpMaster[]>(srcs[0]).Duplicate(entity => entity.level);
					// Joins the repeats with commas, so levels 3 and 7 give "3,7".
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
