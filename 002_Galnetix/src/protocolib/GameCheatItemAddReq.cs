/*
 * Request body naming an item_id and item_count; it does not derive from Ack.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameCheatItemAddReq
		{	
			public int item_id;
			public int item_count;
		}
}
