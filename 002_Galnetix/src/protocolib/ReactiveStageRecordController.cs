/*
 * Treats a stage record as just available when stage_level exists and is zero.
 */
namespace protocolib {
	public static class ReactiveStageRecordController {
		public static bool IsJustAvailable(this ReactiveStageRecord self) {
			return self.stage_level != null && self.stage_level.Value == 0;
		}
	}
}
