using UnityEngine;
using UnityEngine.UI;

public static partial class Define
{
	/// <summary>
	/// Belongs to the global partial Define, not GalvaTor.Define.
	/// </summary>
	public static class Popup
	{
		public static class Waiting
		{
			public enum PopupType
			{
				eNomal,
				eBetting,
				eClover,
				eRevival,					
			}
		}
	
	}
}
