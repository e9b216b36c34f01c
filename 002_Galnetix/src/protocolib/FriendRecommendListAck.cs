/*
 * Ack payload with the recommended friends as FriendInfoRecord entries.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class FriendRecommendListAck : Ack
		{	
			public FriendInfoRecord[] list;
		}
}
