/*
 * Ack payload carrying one FriendInfoRecord for the requested friend.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class FriendRequestAck : Ack
		{	
			public FriendInfoRecord friend;
		}
}
