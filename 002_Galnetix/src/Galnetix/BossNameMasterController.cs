/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class BossNameMasterController
{
	public static BossNameMaster Get(this Dictionary<int, BossNameMaster> self, int boss_id) { BossNameMaster record; self.TryGetValue(boss_id, out record); return record;}

}

}
