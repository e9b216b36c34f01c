/*
 * A count recorded for one mission id on a given mission date.
 */
using System;

namespace protocolib {
	public class DailyMissionRecord {
		public DateTime mission_date;
		public int id;
		public int count;
	}
}
