/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class LoadingTipMasterController
{
	public static LoadingTipMaster Get(this Dictionary<int, LoadingTipMaster> self, int id) { LoadingTipMaster record; self.TryGetValue(id, out record);
		return record;
	}

}

}
