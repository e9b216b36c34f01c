/*
 * Stage title, stage and quest descriptions, and an int tied to the stage description.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class StageDescription
		{
			public string m_Title;
			public string m_StageDescription;
			public int m_StageDescription_Character;
			public string m_QuestDescription;
		}
	}
}
