/*
 * Ladder map entry: a category from the Type enum, a numeric id and a display name.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class LadderMap
		{
			//- Define
			public enum Type
			{ Popular, Random, Ploopy, Baguy, Cookie, Volcano, Ice };

			//- Info
			public Type m_Type;
			public int m_ID;
			public string m_Name;
		}
	}
}
