/*
 * Ack payload with eight numbered character_puzzle values, each a short and so at most 32767.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameCheatPuzzleAddAck : Ack
		{	
			public short character_puzzle_1;
			public short character_puzzle_2;
			public short character_puzzle_3;
			public short character_puzzle_4;
			public short character_puzzle_5;
			public short character_puzzle_6;
			public short character_puzzle_7;
			public short character_puzzle_8;
		}
}
