/*
 * Resets a daily mission's count and id properties to zero in place.
 */
using UniRx;
using ixtaro;
using MVP;

namespace ixtaro
{
	public static class ReactivePbDailyMissionController
	{
		public static void Clear(this ReactivePbDailyMission self)
		{
			self.count.Value = 0;
			self.id.Value = 0;
		}
	}
}
