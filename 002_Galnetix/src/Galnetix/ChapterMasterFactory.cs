/*
 * Deserialises srcs[0] with Newtonsoft.Json instead of LitJson into ChapterMaster rows and returns
 * them keyed by chapter_id; failures are logged and rethrown.
 */
using Newtonsoft.Json;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the ChapterMaster table from srcs[0], keyed by chapter_id.
	/// </summary>
	public class ChapterMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonConvert.DeserializeObject<ChapterMaster[]>(srcs[0]).ToDictionary(entity => entity.chapter_id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					// The parse is repeated because the first result is lost inside the failed
					// expression; malformed JSON raises a JsonException, not an ArgumentException,
					// and never reaches this branch.
					var dups = JsonConvert.DeserializeObject<ChapterMaster[]>(srcs[0]).Duplicate(entity => entity.chapter_id);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
