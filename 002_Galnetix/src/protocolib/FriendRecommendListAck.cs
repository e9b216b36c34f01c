using UnityEngine;
using bnb;
using LitJson;
using MessagePack;

namespace protocolib
{
		/// <summary>
		/// Reply with recommended players.
		/// </summary>
		public class FriendRecommendListAck : Ack
		{	
			public FriendInfoRecord[] list;
		}
}
