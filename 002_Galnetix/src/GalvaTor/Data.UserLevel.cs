/*
 * Level row shaped like Data.Level, but its experience values are 32-bit signed ints.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class UserLevel
		{
			public int level;
			public int needexp;
			public int accrueexp;
		}
	}
}
