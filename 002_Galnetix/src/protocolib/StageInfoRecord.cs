/*
 * Marked obsolete; it holds only a stage id.
 */
using System;

namespace protocolib {
	[Obsolete("all these infos on the master data")]
	public class StageInfoRecord {
		[Obsolete("use stage_id")]
		public int stage_id;
	}
}
