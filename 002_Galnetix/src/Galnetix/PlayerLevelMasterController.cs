/*
 * Extension helpers over the level table keyed by level: direct lookup, lookup by experience
 * against each row's maxexp, and a class medal icon path.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	public static class PlayerLevelMasterController
	{
		public static PlayerLevelMaster Get(this Dictionary<int, PlayerLevelMaster> self, int player_level)
		{
			PlayerLevelMaster player_level_master;
			if (self.TryGetValue(player_level, out player_level_master))
				return player_level_master;

			return null;
		}

		public static PlayerLevelMaster LookupByExp(this Dictionary<int, PlayerLevelMaster> self, int exp)
		{
			// Takes the first row in enumeration order whose maxexp exceeds exp; an exp beyond
			// every maxexp falls back to the row with the highest key, and an empty table gives
			// null.
			var entities = self.Where(entity => entity.Value.maxexp > exp);
			if (entities.Any())
				return entities.First().Value;

			PlayerLevelMaster last_level_master = null;
			if (self == null || self.Count == 0)
				return null;

			self.TryGetValue(self.Select(pair => pair.Key).Max(), out last_level_master);
			return last_level_master;
		}

		public static string GetClassGradeResourcePath(this PlayerLevelMaster self)
		{
			// D3 pads the id to three digits, so class_id 7 gives Icon/ClassMedal/007.
			return string.Format("Icon/ClassMedal/{0:D3}", self.class_id);
		}
	}
}
