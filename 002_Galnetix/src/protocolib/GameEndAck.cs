/*
 * Ack payload for a finished game. It holds a clear flag, user level and exp with their deltas,
 * currencies, and character progress. It also holds item, treasure, hidden-stage and drop arrays.
 * The four before-properties find the earlier values by subtracting each delta from the current
 * value.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameEndAck : Ack
		{	
			 public byte is_clear;
			 public short level;
			 public short level_delta;
			 public long exp_delta;
			 public long exp;
			 public int clover;
			 public long lucci;
			 public int max_clover;
			 public int max_clover_delta;
			 public byte islucci_buff;
			 public int stage_server_id;
			 public byte stage_level;

			 public int getexp;
			 public int getlucci;
			 public int boss_treasure_id;
			 public long lucci_delta;
			 
			 public int char_level;
			 public int char_level_delta;
			 public int char_enhanced_level;
			 public int char_id;
			 public int char_exp_delta;
			 public int char_exp;
			 public int char_slot;


			 public InventoryRecord[] getitems;
			 public InventoryRecord[] tutorialitems;
             public UserItemRecord[] rewarditems;
             /// <summary>
             /// Only treasure starts non-null; the arrays stay null unless they are filled.
             /// </summary>
             public TreasureRecord treasure = new TreasureRecord();
             public HiddenStageInfoModel[] hidden_stage;
             public DropItemRecord[] drop_items;

             public int char_level_before
             {
                 get { return this.char_level - this.char_level_delta; }
             }

             public int char_exp_before
             {
                 get { return this.char_exp - this.char_exp_delta; }
             }

             /// <summary>
             /// level and level_delta are shorts that are promoted to int, so a level of 20 with a
             /// level_delta of 3 gives 17.
             /// </summary>
             public int level_before
             {
                 get { return this.level - this.level_delta; }
             }

             public long exp_before
             {
                 get { return this.exp - this.exp_delta; }
             }
		}
}
