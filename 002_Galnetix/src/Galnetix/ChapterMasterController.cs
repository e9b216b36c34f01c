/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class ChapterMasterController
{
	public static ChapterMaster Get(this Dictionary<int, ChapterMaster> self, GalvaTor.Map_Mapset mapset) { ChapterMaster record; self.TryGetValue((int)mapset + 1, out record);
			return record;
	}

}

}
