/*
 * Reads the "item" array from a JSON object with Newtonsoft, fills each record's type_enum from
 * its type text, and returns the records keyed by id. Failures are logged with the class name,
 * duplicate ids are listed after a reparse, and the exception is rethrown.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	public class ItemMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			object result;
			try
			{
				// A JSON object without an "item" key throws KeyNotFoundException here.
				ItemMaster[] array = JsonConvert.DeserializeObject<Dictionary<string, ItemMaster[]>>(srcs[0])["item"];
				int i = 0;
				int num = array.Length;
				while (i < num)
				{
					// The text is lowercased before the case-sensitive Enum.Parse, so only
					// lowercase ItemType names can match. An unknown name throws ArgumentException
					// with a different message, which skips the duplicate listing.
					array[i].type_enum = (ItemType)Enum.Parse(typeof(ItemType), array[i].type.ToLower());
					i++;
				}
				result = array.ToDictionary((ItemMaster entity) => entity.id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + base.GetType().Name + ")");
				if (ex is ArgumentException && ex.Message == "An element with the same key already exists in the dictionary.")
				{
					IEnumerable<int> enumerable = Duplication.Duplicate(JsonConvert.DeserializeObject<Dictionary<string, ItemMaster[]>>(srcs[0])["item"], (ItemMaster entity) => entity.id);
					Debug.LogError("key duplicated: " + enumerable.Aggregate(string.Empty, (string merged, int src) => merged + ((!(merged == string.Empty)) ? "," : string.Empty) + src));
				}
				throw ex;
			}
			return result;
		}
	}
}
