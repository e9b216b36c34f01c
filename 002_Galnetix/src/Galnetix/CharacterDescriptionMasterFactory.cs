/*
 * Deserialises srcs[0] with Newtonsoft.Json into CharacterDescriptionMaster rows keyed by
 * character_id; on failure it logs the class name, reports repeated keys for an ArgumentException,
 * and rethrows.
 */
using Newtonsoft.Json;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the CharacterDescriptionMaster table from srcs[0], keyed by character_id.
	/// </summary>
	public class CharacterDescriptionMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				// A repeated character_id makes ToDictionary throw rather than keep the later row.
				return JsonConvert.DeserializeObject<CharacterDescriptionMaster[]>(srcs[0]).ToDictionary(entity => entity.character_id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonConvert.DeserializeObject<CharacterDescriptionMaster[]>(srcs[0]).Duplicate(entity => entity.character_id);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
