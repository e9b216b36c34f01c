/*
 * Ack payload with uselucci and the resulting inventory entries.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameItemManufactureAck : Ack
		{	
			public int uselucci;
			public InventoryRecord[] getitems;
		}
}
