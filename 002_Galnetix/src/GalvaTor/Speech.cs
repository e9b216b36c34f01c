/*
 * Holds the text of one speech line in its content field.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;


namespace GalvaTor
{
	public partial class Data
	{
		public class Speech
		{
			public string content;

		}
	}
}
