/*
 * Ack payload with getlucci and the sell_itemidx of the sold item.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameItemSellAck : Ack
		{	
			 public int getlucci;
			 public int sell_itemidx;
		}
}
