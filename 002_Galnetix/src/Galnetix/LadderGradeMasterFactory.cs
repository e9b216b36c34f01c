/*
 * Parses a LitJson array of ladder grades, derives each grade's max_score from the next grade's
 * min_score, and returns them keyed by id. Duplicate ids are logged after a reparse, and the
 * exception is rethrown.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
    public class LadderGradeMasterFactory : IJSONFactory
    {
        public object Load(params string[] srcs)
        {
            object result;
            try
            {
                LadderGradeMaster[] array = JsonMapper.ToObject<LadderGradeMaster[]>(srcs[0]);
                int i = 0;
                int num = array.Length;
                while (i < num)
                {
                    // Score bands follow array order, and nothing is sorted. With min_scores 0,
                    // 100 and 250, the max_scores become 99, 249 and int.MaxValue.
                    if (i + 1 < num)
                    {
                        array[i].max_score = array[i + 1].min_score - 1;
                    }
                    else
                    {
                        // The last grade has no next grade, so its band is left open at the top.
                        array[i].max_score = int.MaxValue;
                    }
                    i++;
                }
                result = array.ToDictionary((LadderGradeMaster entity) => entity.id);
            }
            catch (Exception ex)
            {
                Debug.LogError("JSON Parsing Failing (" + base.GetType().Name + ")");
                if (ex is ArgumentException && ex.Message == "An element with the same key already exists in the dictionary.")
                {
                    // The reparsed records lack the derived max_score, but only their ids are read
                    // here.
                    IEnumerable<int> enumerable = Duplication.Duplicate(JsonMapper.ToObject<LadderGradeMaster[]>(srcs[0]), (LadderGradeMaster entity) => entity.id);
                    Debug.LogError("key duplicated: " + enumerable.Aggregate(string.Empty, (string merged, int src) => merged + ((!(merged == string.Empty)) ? "," : string.Empty) + src));
                }
                throw ex;
            }
            return result;
        }
    }
}
