/*
 * Extension helpers for stage descriptions: a dictionary lookup that first passes the stage id
 * through ModelManager.GetUnleveledStageID, and a resolver for the navigator's sprite path.
 */
using UnityEngine;
using System.Collections.Generic;
using Galnetix;

namespace Galnetix {
	public static class StageDescriptionMasterController {
		public static StageDescriptionMaster Get(this Dictionary<int, StageDescriptionMaster> self, int stage_id) {
			stage_id = MVP.Singleton<MVP.ModelManager>.Instance.GetUnleveledStageID(stage_id);
			StageDescriptionMaster stage_descr_master = null;
			self.TryGetValue(stage_id, out stage_descr_master);
			return stage_descr_master;
		}

		public static string GetNavigatorSpritePath(this StageDescriptionMaster self) {
			// Ids of 100 and up use the NPC folder: 101 gives "Icon/NPC/101", while 3 gives
			// "Icon/User/3/Halfbody".
			if (self.navigator_id >= 100) {
				return string.Format("Icon/NPC/{0}", self.navigator_id);
			}
			return string.Format("Icon/User/{0}/Halfbody", self.navigator_id);
		}
	}
} //namespace Bnb
