/*
 * Parses srcs[0] with LitJson as an array of enhance-probability records and returns them in a
 * dictionary keyed by the pair of main and material item grades. On failure it logs the class
 * name. When the failure is a duplicate key, it parses the text a second time to log the keys
 * Duplication.Duplicate reports, then rethrows.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
    public class ItemEnhanceProbabilityMasterFactory : IJSONFactory
    {
        public object Load(params string[] srcs)
        {
            object result;
            try
            {
                result = JsonMapper.ToObject<ItemEnhanceProbabilityMaster[]>(srcs[0]).ToDictionary((ItemEnhanceProbabilityMaster prob) => new ItemEnhanceProbabilityMaster.Key(prob.main_item_grade, prob.material_item_grade));
            }
            catch (Exception ex)
            {
                Debug.LogError("JSON Parsing Failing (" + base.GetType().Name + ")");
                // Only an ArgumentException with this exact message text triggers the key listing;
                // other parse errors are just logged and rethrown.
                if (ex is ArgumentException && ex.Message == "An element with the same key already exists in the dictionary.")
                {
                    IEnumerable<ItemEnhanceProbabilityMaster.Key> enumerable = Duplication.Duplicate(JsonMapper.ToObject<ItemEnhanceProbabilityMaster[]>(srcs[0]), (ItemEnhanceProbabilityMaster prob) => new ItemEnhanceProbabilityMaster.Key(prob.main_item_grade, prob.material_item_grade));
                    // The comma goes in front of every key except the first, so two keys log as
                    // their string forms joined by one comma.
                    Debug.LogError("key duplicated: " + enumerable.Aggregate(string.Empty, (string merged, ItemEnhanceProbabilityMaster.Key src) => merged + ((!(merged == string.Empty)) ? "," : string.Empty) + src));
                }
                throw ex;
            }
            return result;
        }
    }
}
