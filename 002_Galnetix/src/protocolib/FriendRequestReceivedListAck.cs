/*
 * Ack payload listing received friend requests as FriendInfoRecord entries.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class FriendRequestReceivedListAck : Ack
		{	
			public FriendInfoRecord[] list;
		}
}
