/// AUTO GENERATED, DO NOT EDIT

using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class CharacterLevelExpMasterController
{
	public static CharacterLevelExpMaster Get(this Dictionary<int, CharacterLevelExpMaster> self, int level) { CharacterLevelExpMaster record;
		 if(self.TryGetValue(level, out record)) {
			return record;
		}
		Debug.LogException(new System.ArgumentOutOfRangeException("character_level : " + level));
		return null;
	}

    public static CharacterLevelExpMaster GetFromTotalExp(this Dictionary<int, CharacterLevelExpMaster> self, int totalExp) {
        var query = from table in self where table.Value.accureexp_min <= totalExp && totalExp <= table.Value.accureexp_max select table;

        if(query.Any()) {
            return query.First().Value;
        }

        // If exp greater than limitation then just return last item of records
        return self.Last().Value;
    }

    public static float ExpRatio(this Dictionary<int, CharacterLevelExpMaster> self, int totalExp) {
        var query = from table in self where table.Value.accureexp_min <= totalExp && totalExp <= table.Value.accureexp_max select table;

        if(query.Any()) {
            var levelRow = query.First().Value;
            var ratio = (float)(totalExp - levelRow.accureexp_min) / (levelRow.accureexp_max - levelRow.accureexp_min);
            if(float.IsNaN(ratio)) {
                ratio = 0.0f;
            }
            return ratio;
        }
        return 0.0f;
    }
}

}
