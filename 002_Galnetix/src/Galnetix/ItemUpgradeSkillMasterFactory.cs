/*
 * Reads the "ca_item_upgrade_skil" array with Newtonsoft and returns the records keyed by
 * skill_id. Errors are logged and rethrown.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galnetix
{
	public class ItemUpgradeSkillMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			object result;
			try
			{
				Dictionary<string, ItemUpgradeSkillMaster[]> dictionary = JsonConvert.DeserializeObject<Dictionary<string, ItemUpgradeSkillMaster[]>>(srcs[0]);
				Dictionary<int, ItemUpgradeSkillMaster> records = new Dictionary<int, ItemUpgradeSkillMaster>();
				// The key must be spelled exactly like this in the JSON, or a KeyNotFoundException
				// is thrown.
				ItemUpgradeSkillMaster[] array = dictionary["ca_item_upgrade_skil"];
				for (int i = 0; i < array.Length; i++)
				{
					ItemUpgradeSkillMaster itemUpgradeSkillMaster = array[i];
					// Repeated skill_id values do not throw; the last record in the array is kept.
					records[itemUpgradeSkillMaster.skill_id] = itemUpgradeSkillMaster;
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
