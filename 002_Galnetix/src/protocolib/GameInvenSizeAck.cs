/*
 * Ack payload with the new inventory capacity, plus the cash used and the cash left.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameInvenSizeAck : Ack
		{	
			 public int capacity;
			 public int cash_used;
			 public int cash_left;
		}
}
