/*
 * Ack payload carrying only the used item_id.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameItemUseAck : Ack
		{	
			public int item_id;
		}
}
