/*
 * A single passive icon: Init records which item it stands for and loads the item icon sprite
 * named by the item's numeric enum value into the first Image found under this object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor {
	public class Information_Passive_Item : Base_MonoBehaviour {
		#region Variable
		private Image 	_Icon;
		[HideInInspector] public MItem.Item		m_Enum_Item;
		#endregion		
		
		#region Property
		private Image m_Icon { get { if ( _Icon == null ) _Icon = m_Transform.GetComponentInChildren<Image>(); return _Icon; } }
		#endregion
		
		#region Function
		public void Init (Transform parent, MItem.Item enum_item)
		{
			base.Init(parent);
			
			m_Enum_Item = enum_item;
			m_Icon.sprite = Util.m_Instance.Get_Sprite_Icon_Item(string.Format("{0}", (int)enum_item));
		}
		#endregion
		
	}

}
