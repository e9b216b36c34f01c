/*
 * Ability master record whose type_enum reinterprets the stored int type as AbilityArgumentType;
 * values outside the listed members stay unnamed enum values.
 */
using UnityEngine;
using MVP;

namespace Galnetix
{
	public class AbilityMaster
		: Model
	{
		public enum AbilityArgumentType
		{
			UNDEFINED	   = 0,
			INTEGER		   = 1,
			BASIS_POINT	   = 2,
			SECOND		   = 3,
		}

		public int      id;
		public int      type;
		public string   desc;

		public AbilityArgumentType type_enum
		{
			get{ return (AbilityArgumentType)type; }
		}
	}
}
