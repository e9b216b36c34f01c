/*
 * PVP stage group record; both getters cast the stored ints to their enums without checking that
 * the value is defined.
 */
using UnityEngine;
using MVP;
using GalvaTor;

namespace Galnetix
{
	public class AvailablePVPStageGroupMaster
		: Model
	{
		public int mapset;
		public int category_type;
		public string name;

		public Map_Mapset GetMapset()
		{
			return (Map_Mapset)mapset;
		}

		public AvailableStageCategoryType GetCategoryType()
		{
			return (AvailableStageCategoryType)category_type;
		}
	}
}
