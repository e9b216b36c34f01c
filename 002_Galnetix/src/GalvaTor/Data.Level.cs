/*
 * Level row holding required and accumulated experience as unsigned 64-bit values.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class Level
		{
			public int level;
			public ulong needexp;
			public ulong accrueexp;
		}
	}
}
