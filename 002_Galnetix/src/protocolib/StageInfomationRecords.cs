/*
 * Plain holder for a stage's server id, level, ids and visibility, zeroed by its constructor.
 */
namespace protocolib
{
		public class StageInfomationRecords
		{	
			public int server_stage_id;
			public byte stage_level;
			public int stage_id;
			public int open_stage_id;
			public bool isvisible;
			/// <summary>
			/// Each assignment matches the value the field already has by default.
			/// </summary>
			public StageInfomationRecords(){
			server_stage_id = 0;
			stage_level = 0;
			stage_id =0;
			open_stage_id = 0;
			isvisible = false;
			}
		}
}
