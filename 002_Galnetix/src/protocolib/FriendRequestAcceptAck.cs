/*
 * Ack payload carrying one FriendInfoRecord for the accepted request.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class FriendRequestAcceptAck : Ack
		{	
			public FriendInfoRecord friend;
		}
}
