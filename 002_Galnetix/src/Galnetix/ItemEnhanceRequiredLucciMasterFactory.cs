/*
 * Parses srcs[0] with LitJson into required-Lucci records and returns them in a dictionary keyed
 * by item grade together with enhance level. If building the dictionary fails, it logs the class
 * name. For a repeated grade and level pair, it parses the text again and lists the duplicated
 * keys before rethrowing.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
    public class ItemEnhanceRequiredLucciMasterFactory : IJSONFactory
    {
        public object Load(params string[] srcs)
        {
            object result;
            try
            {
                result = JsonMapper.ToObject<ItemEnhanceRequiredLucciMaster[]>(srcs[0]).ToDictionary((ItemEnhanceRequiredLucciMaster entity) => new ItemEnhanceRequiredLucciMaster.Key(entity.item_grade, entity.enhance));
            }
            catch (Exception ex)
            {
                Debug.LogError("JSON Parsing Failing (" + base.GetType().Name + ")");
                // The reparse runs only when the message matches exactly, so it costs nothing on
                // success or on other errors.
                if (ex is ArgumentException && ex.Message == "An element with the same key already exists in the dictionary.")
                {
                    IEnumerable<ItemEnhanceRequiredLucciMaster.Key> enumerable = Duplication.Duplicate(JsonMapper.ToObject<ItemEnhanceRequiredLucciMaster[]>(srcs[0]), (ItemEnhanceRequiredLucciMaster entity) => new ItemEnhanceRequiredLucciMaster.Key(entity.item_grade, entity.enhance));
                    // Builds a comma-separated list with no leading comma.
                    Debug.LogError("key duplicated: " + enumerable.Aggregate(string.Empty, (string merged, ItemEnhanceRequiredLucciMaster.Key src) => merged + ((!(merged == string.Empty)) ? "," : string.Empty) + src));
                }
                throw ex;
            }
            return result;
        }
    }
}
