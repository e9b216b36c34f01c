/*
 * Parses srcs[0] with LitJson as an array of league reward records and returns them in a
 * dictionary keyed by id, leaving each record unchanged. If building the dictionary fails, it logs
 * the class name. For a duplicate id, it parses the text a second time and logs the repeated ids
 * before rethrowing.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
    public class LadderLeagueRewardMasterFactory : IJSONFactory
    {
        public object Load(params string[] srcs)
        {
            object result;
            try
            {
                result = JsonMapper.ToObject<LadderLeagueRewardMaster[]>(srcs[0]).ToDictionary((LadderLeagueRewardMaster entity) => entity.id);
            }
            catch (Exception ex)
            {
                Debug.LogError("JSON Parsing Failing (" + base.GetType().Name + ")");
                if (ex is ArgumentException && ex.Message == "An element with the same key already exists in the dictionary.")
                {
                    IEnumerable<int> enumerable = Duplication.Duplicate(JsonMapper.ToObject<LadderLeagueRewardMaster[]>(srcs[0]), (LadderLeagueRewardMaster entity) => entity.id);
                    // The ids are comma-joined, so if Duplication.Duplicate returns 4 and 9, the
                    // log reads "key duplicated: 4,9".
                    Debug.LogError("key duplicated: " + enumerable.Aggregate(string.Empty, (string merged, int src) => merged + ((!(merged == string.Empty)) ? "," : string.Empty) + src));
                }
                throw ex;
            }
            return result;
        }
    }
}
