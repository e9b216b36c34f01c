/*
 * Parses every source as a JSON array, joins the rows in order and keys them by name, so names
 * must be unique across all sources.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the example table from every source in srcs, keyed by name.
	/// </summary>
	public class ExampleMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			var list = new List<ExampleMaster>();
			// Parsing is outside the try, so a malformed source throws without this method's log;
			// no sources give an empty dictionary.
			foreach (var src in srcs)
			{
				list.AddRange(JsonConvert.DeserializeObject<ExampleMaster[]>(src));
			}

			try
			{
				return list.ToDictionary(entity => entity.name);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = list.Duplicate(entity => entity.name);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
