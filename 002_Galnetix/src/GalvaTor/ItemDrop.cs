/*
 * Row pairing an item id with its drop probability; it has the same shape as ItemDropProbability.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
        public class ItemDrop
        {
            //- Info
            public int item_id;
            public int probability;
        }
	}
}
