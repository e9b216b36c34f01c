/*
 * Parses the first source as a JSON array of emoticon rows into a dictionary keyed by id; failures
 * are logged, repeated ids are listed and the exception is rethrown.
 */
using LitJson;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the EmoticonMaster table from srcs[0], keyed by id.
	/// </summary>
	public class EmoticonMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<EmoticonMaster[]>(srcs[0]).ToDictionary(entity => entity.id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonMapper.ToObject<EmoticonMaster[]>(srcs[0]).Duplicate(entity => entity.id);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				// A bare throw keeps the original stack trace for the caller.
				throw;
			}
		}
	}
}
