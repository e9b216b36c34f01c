/*
 * Per-stage state: the stage id, an opened stage id, visibility and level.
 */
namespace protocolib {
	public class StageStatusRecord {
		public int stage_id;
		public int open_stage_id;
		public bool IsVisible;
    public short stage_level;
	}
}
