/*
 * Stage configuration row holding four monsters plus a boss with their levels, rewards, open_*
 * ids, quest settings, ten reward id and probability pairs, drop table ids and betting values.
 * BettingType reads betting_money as an enum, Clone gives an independent copy, and the nested
 * StageMonsterInfo pairs one monster with its level and builds its icon path.
 */
using MVP;
using UnityEngine;
using UniRx;


namespace Galnetix
{
	public class StageMaster : Model
	{
		public int id;
		
		public int monster_id_1;
		public int monster_id_2;
		public int monster_id_3;
		public int monster_id_4;
		public int boss_id;

		public int monster_level_1;
		public int monster_level_2;
		public int monster_level_3;
		public int monster_level_4;
		public int boss_level;

		public int reward_lucci;
		public int reward_exp;
		public int limit_level; 
		public int needclover;
		public int open_stage_id;
		public int item_drop_table_id;
		public int open_hiddenstage_id;
		public int open_hiddenstage_probability;
		public int quest_type;
		public int quest_time_mode;
		public int quest_time;
		public int quest_id; 
		public int rewardid_1;
		public int rewardid_2;
		public int rewardid_3;
		public int rewardid_4;
		public int rewardid_5;
		public int rewardid_6;
		public int rewardid_7;
		public int rewardid_8;
		public int rewardid_9;
		public int rewardid_10;
		public int reward_count;
		public int rewardprobability_1;
		public int rewardprobability_2;
		public int rewardprobability_3;
		public int rewardprobability_4;
		public int rewardprobability_5;
		public int rewardprobability_6;
		public int rewardprobability_7;
		public int rewardprobability_8;
		public int rewardprobability_9;
		public int rewardprobability_10;
		public int lucci_drop_table_id; // 루씨 드랍 테이블
		public int treasure_drop_id; // 트레져 ID
		public int treasure_drop_probabillty; 
		public int betting_money;
		public int betting_volume;
        public int level_difficulty; // Difficulty
		public string name;

		/// <summary>
		/// Casts the raw betting_money integer to StageBettingType without checking it, so a number
		/// with no matching member still comes back as that number.
		/// </summary>
		public StageBettingType BettingType
		{ 
			get { return (StageBettingType)betting_money; }
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, but every field is an int or the immutable string
		/// name, so edits to the copy never reach the original.
		/// </summary>
		public StageMaster Clone() { return this.MemberwiseClone() as StageMaster;  }

        /// <summary>
        /// Value type pairing one monster with its level.
        /// </summary>
        public struct StageMonsterInfo
        {
            public int monster_id;
            public int monster_level;

            public StageMonsterInfo(int monster_id, int monster_level)
            {
                this.monster_id = monster_id;
                this.monster_level = monster_level;
            }

            public string GetIconPath()
            {
                // D3 pads to at least three digits: 7 gives Icon/Monster/007, and 1234 gives
                // Icon/Monster/1234.
                return string.Format("Icon/Monster/{0:D3}", monster_id);
            }
        }
	}
}
