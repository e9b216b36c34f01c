/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class MonsterNameMasterController
{
	public static MonsterNameMaster Get(this Dictionary<int, MonsterNameMaster> self, int monster_id) { MonsterNameMaster record; self.TryGetValue(monster_id, out record);
		return record;
	}

}

}
