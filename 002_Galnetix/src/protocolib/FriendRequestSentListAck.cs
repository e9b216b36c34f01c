/*
 * Ack payload listing sent friend requests as FriendInfoRecord entries.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class FriendRequestSentListAck : Ack
		{	
			public FriendInfoRecord[] list; 
		}
}
