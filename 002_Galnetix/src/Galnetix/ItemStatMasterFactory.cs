/*
 * Reads the "ca_item_stat" array with Newtonsoft and indexes each record by an int made of its
 * type code followed by its class_id digits. Errors are logged and rethrown with their stack
 * intact.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galnetix
{
	public class ItemStatMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			object result;
			try
			{
				Dictionary<string, ItemStatMaster[]> dictionary = JsonConvert.DeserializeObject<Dictionary<string, ItemStatMaster[]>>(srcs[0]);
				Dictionary<int, ItemStatMaster> records = new Dictionary<int, ItemStatMaster>();
				ItemStatMaster[] array = dictionary["ca_item_stat"];
				for (int i = 0; i < array.Length; i++)
				{
					ItemStatMaster itemStatMaster = array[i];
					// For type "hat" with class_id 15, this gives "215", so the key is 215. An
					// unmapped type gives 0, so class_id 7 becomes "07" and the key is 7.
					string keyText = string.Format("{0}{1}", this.GetItemTypeValue(itemStatMaster.type), itemStatMaster.class_id);
					// The indexer overwrites, so a later record with the same key replaces the
					// earlier one.
					records[int.Parse(keyText)] = itemStatMaster;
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

		/// <summary>
		/// Maps exact type text to a code from 1 to 5. Any other text, including a different case,
		/// yields 0.
		/// </summary>
		private int GetItemTypeValue(string str)
		{
			int result = 0;
			switch (str)
			{
				case "bubble":
					result = 1;
					break;
				case "hat":
					result = 2;
					break;
				case "wing":
					result = 3;
					break;
				case "sha":
					result = 4;
					break;
				case "material":
					result = 5;
					break;
			}
			return result;
		}
	}
}
