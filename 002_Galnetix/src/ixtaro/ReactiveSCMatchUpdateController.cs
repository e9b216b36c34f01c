/*
 * Null-tolerant readers for a match update: a missing update or type falls back to MT_TEAM_SOLO,
 * and the player count counts slots that are neither locked nor IsAvailable, or 0 without slots.
 */
using MVP;
using UniRx;
using UniLinq;
using System;

namespace ixtaro {
	public static class ReactiveSCMatchUpdateController
	{
		public static MatchType GetMatchType(this ReactiveSCMatchUpdate self) {
			if (self == null) return MatchType.MT_TEAM_SOLO;
			if (self.type == null) return MatchType.MT_TEAM_SOLO;

			return self.type.Value;
		}

		public static int GetPlayerCount(this ReactiveSCMatchUpdate self)
		{
			if (self == null) return 0;
			if (self.slots == null) return 0;

			return self.slots
				.Where(slot => !slot.locked.Value && !slot.IsAvailable())
				.Count();
		}
	}
}
