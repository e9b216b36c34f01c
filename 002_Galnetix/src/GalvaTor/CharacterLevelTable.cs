/*
 * Record mapping a level number to an experience value, both set once through the two-argument
 * constructor.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class CharacterLevelTable
		{
			//- Info
			public int level;
			public int exp;

			//- Insert
			public CharacterLevelTable( int level, int exp )
			{
				this.level = level;
				this.exp = exp;
			}
		}
	}
}
