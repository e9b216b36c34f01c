using UnityEngine;
using bnb;
using LitJson;
using MessagePack;

namespace protocolib
{
		/// <summary>
		/// Reply with the current list of friends.
		/// </summary>
		public class FriendListAck : Ack
		{	
			public FriendInfoRecord[] list;
		}
}
