/*
 * Ack with no fields beyond those of Ack itself.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class FriendRequestCancelAck : Ack
		{	
		}
}
