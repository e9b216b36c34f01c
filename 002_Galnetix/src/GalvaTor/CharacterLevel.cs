/*
 * Record pairing a character id with its HP level and attack level, all set together by the
 * three-argument constructor.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class CharacterLevel
		{
			//- Info
			public int character_id;
			public int level_hp;
			public int level_att;

			//- Insert
			public CharacterLevel( int character_id, int level_hp, int level_att )
			{
				this.character_id = character_id;
				this.level_hp = level_hp;
				this.level_att = level_att;
			}
		}
	}
}
