/*
 * Reads the "ca_item_upgrade" array with Newtonsoft and returns the records in a dictionary keyed
 * by their skills value. Errors are logged twice and rethrown unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galnetix
{
	public class ItemUpgradeMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			object result;
			try
			{
				Dictionary<string, ItemUpgradeMaster[]> dictionary = JsonConvert.DeserializeObject<Dictionary<string, ItemUpgradeMaster[]>>(srcs[0]);
				Dictionary<int, ItemUpgradeMaster> records = new Dictionary<int, ItemUpgradeMaster>();
				ItemUpgradeMaster[] array = dictionary["ca_item_upgrade"];
				for (int i = 0; i < array.Length; i++)
				{
					ItemUpgradeMaster itemUpgradeMaster = array[i];
					// Assigning through the indexer means that when two records share a skills
					// value, the later one wins and no duplicate error is raised.
					records[itemUpgradeMaster.skills] = itemUpgradeMaster;
				}
				result = records;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				Debug.LogError(ex);
				throw;
			}
			return result;
		}
	}
}
