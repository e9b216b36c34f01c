/*
 * Parses the first source string as a JSON array of AbilityMaster and returns a dictionary keyed
 * by id. On failure it logs an error, lists the duplicated ids when the failure was a duplicate
 * key, and rethrows.
 */
using UnityEngine;
using System;
using Galnetix;
using LitJson;
using UniLinq;
using Newtonsoft.Json;
using funapi;

namespace Galnetix
{
	public class AbilityMasterFactory : IJSONFactory
	{
		public object Load (params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<AbilityMaster[]>(srcs[0])
					.ToDictionary(entity => entity.id);
			}
			catch(Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");

				// inspect duplicatation
				if(ex is ArgumentException && ex.Message == "An element with the same key already exists in the dictionary.")
				{
					var dups = JsonMapper.ToObject<AbilityMaster[]>(srcs[0])
						.Duplicate(x => x.id);
					
					// Joins the ids with commas and no leading separator, so ids 3 and 7 give
					// "3,7".
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				
				throw ex;
			}
		}

	}
}
