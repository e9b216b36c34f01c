/*
 * Treats a stage entry as just available when stage_level exists and is zero.
 */
namespace ixtaro {
	public static class ReactivePbStage_EntryController {
		public static bool IsJustAvailable(this ReactivePbStage_Entry self) {
			return self.stage_level != null && self.stage_level.Value == 0;
		}
	}
}
