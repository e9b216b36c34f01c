/*
 * Defines a field descriptor whose field-type object is created up front, and a row pairing an
 * item id with a drop probability.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;



namespace GalvaTor
{
	public partial class Data
	{
		public class Common
		{
			//- Method
			public class InfoField : Information< FieldList >
			{
				/// <summary>
				/// Created in the constructor so readers such as the script indexer can read
				/// m_InfoFieldType.eInfoEnum without a null check.
				/// </summary>
				public InfoFieldType m_InfoFieldType;

				public InfoField( )
				{ m_InfoFieldType = new InfoFieldType( ); }
			}
		}

		public class ItemDropProbability
		{
			//- info
			public int item_id;
			public int probability;
		}
	}
}
