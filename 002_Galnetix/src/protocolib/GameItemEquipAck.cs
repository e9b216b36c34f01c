/*
 * Ack payload with inventory and character records, both non-null by default.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameItemEquipAck : Ack
		{	

			public InventoryRecord inven = new InventoryRecord();
			public CharacterStatusRecord character = new CharacterStatusRecord();
			
		}
}
