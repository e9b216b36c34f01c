using UnityEngine;
using bnb;
using LitJson;
using MessagePack;

namespace protocolib
{
		/// <summary>
		/// Reply with the requests sent.
		/// </summary>
		public class FriendRequestSentListAck : Ack
		{	
			public FriendInfoRecord[] list; 
		}
}
