/*
 * Ack payload for a cheat item add: inventory entries and one user item.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameCheatItemAddAck : Ack
		{	
			 public InventoryRecord[] getitems;
             public UserItemRecord useritem;
		}
}
