/*
 * Ack payload carrying a list of FriendInfoRecord entries.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class FriendListAck : Ack
		{	
			public FriendInfoRecord[] list;
		}
}
