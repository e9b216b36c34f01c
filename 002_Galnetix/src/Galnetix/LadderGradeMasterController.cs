/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class LadderGradeMasterController
{
    public static LadderGradeMaster LookupByLadderScore(this Dictionary<int, LadderGradeMaster> self, int score) {
        var query = from entity in self where entity.Value.max_score >= score && entity.Value.min_score <= score select entity;
        if(query.Any()) {
            return query.First().Value;
        }

        return (from entity in self where entity.Value.min_score == -1 select entity.Value).First();
    }

    public static LadderGradeMaster LookupByLadderID(this Dictionary<int, LadderGradeMaster> self, int ladder_id) {
        LadderGradeMaster r;
        if(self.TryGetValue(ladder_id, out r))
            return r;

        return (from entity in self where entity.Value.min_score == -1 select entity.Value).First();
    }
}

}
