/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class MissionDailyRefreshCostMasterController
{
	public static MissionDailyRefreshCostMaster Lookup(this Dictionary<int, MissionDailyRefreshCostMaster> self, int nextCount) { MissionDailyRefreshCostMaster record;
		if(self.TryGetValue(nextCount, out record)) {
			return record;
		}

        var refreshes = self.AsSafeEnumerable().Select((entity) => { return entity.Key; });
        var maxCount = refreshes.Max();
        if(nextCount > maxCount) {
            return self[maxCount];
        }

		return null;
	}

}

}
