/*
 * Ack payload carrying the char_id and char_slot after a character change.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class CharacterChangeAck : Ack
		{	
			public int char_id;			
			public byte char_slot;
			

		}
}
