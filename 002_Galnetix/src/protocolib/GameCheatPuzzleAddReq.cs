/*
 * Request body naming a char_id and a puzzle_count; it does not derive from Ack.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameCheatPuzzleAddReq
		{	
			public int char_id;
			public int puzzle_count;
		}
}
