/*
 * Parses the first source as a JSON array of growth rows and returns a two-level dictionary,
 * character_id to level to row; on failure it logs, lists the repeated pairs and rethrows.
 */
using Newtonsoft.Json;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the puzzle growth table from srcs[0]: keyed by character_id, then by level.
	/// </summary>
	public class CharacterPuzzleGrowthMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonConvert.DeserializeObject<CharacterPuzzleGrowthMaster[]>(srcs[0])
					.GroupBy(entity => entity.character_id)
					.ToDictionary(group => group.Key, group => group.ToDictionary(entity => entity.level));
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					// Repeated pairs are reported as "character/level", for example "12/3" for
					// character 12 at level 3.
					var dups = JsonConvert.DeserializeObject<CharacterPuzzleGrowthMaster[]>(srcs[0]).Duplicate(entity => entity.character_id + "/" + entity.level);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
