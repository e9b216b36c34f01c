/*
 * Ack payload with a character's id, slot, exp, enhanced level, level and puzzle_count.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class CharacterLevelUpAck : Ack
		{	
			public int char_id;			
			public byte char_slot;
			public int char_exp;
			public int char_enhanced_level;
			public short char_level;
			public short puzzle_count;
			
			
		}
}
