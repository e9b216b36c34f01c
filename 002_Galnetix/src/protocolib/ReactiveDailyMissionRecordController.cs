/*
 * Resets a daily mission record's count and id to 0.
 */
using ixtaro;
using UniLinq;
using UnityEngine;
using UniRx;

namespace protocolib
{
	public static class ReactiveDailyMissionRecordController
	{
		public static void Clear(this ReactiveDailyMissionRecord self)
		{
			self.count.Value = 0;
			self.id.Value = 0;
		}
	}
}
