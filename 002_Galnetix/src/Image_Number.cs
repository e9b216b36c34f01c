/*
 * Draws a non-negative integer with digit sprites. Setting m_Number stores the absolute value and
 * resets the slots. It then puts the last digit in slot 0, the next digit in slot 1, and so on.
 */
using UnityEngine;
using UnityEngine.UI;


public class Image_Number : MonoBehaviour {
	#region Variable
		public Sprite[]		m_Sprite_Number;
		public Image[] 		m_Image_Number_Slot;

		private Color 		_Color;
		private GameObject	_GameObject;
		private int			_Number = -1;

		public int			m_PositionalNumber;

		public bool			m_Comma;

		public bool			m_FillZero;
   #endregion

	#region Property
		public Color m_Color { get{ return _Color; } set { _Color = value; } }
		
		public GameObject	m_GameObject			{ get { if ( _GameObject == null ) _GameObject = base.gameObject; return _GameObject; } }
		public int			m_Number	{
			get { 
				return _Number; }
			set { 
				// The early return compares the raw value before Abs. Setting -5 after 5 therefore
				// still redraws, producing the same digits.
				if ( _Number == value ) return ; 

				_Number = Mathf.Abs(value); 
				
				string		text = _Number.ToString();
				// Every slot is reset to the 0 sprite. Slots are hidden unless m_FillZero is set,
				// in which case unused slots stay visible and show 0.
				setDefalut();
				
				if ( _Number == 0 ) {
					m_Image_Number_Slot[0].gameObject.SetActive(true);
					m_Image_Number_Slot[0].sprite = m_Sprite_Number[0];

				} else {
					for ( int i=0;  i<text.Length; i++ ) {
						// Digits beyond the number of slots are dropped: with three slots, 12345
						// shows 3, 4 and 5.
						if ( i >= m_Image_Number_Slot.Length ) break;
						
						m_Image_Number_Slot[i].gameObject.SetActive(true);
						
						// For 305, slot 0 gets sprite 5, slot 1 gets sprite 0 and slot 2 gets
						// sprite 3.
						m_Image_Number_Slot[i].sprite = m_Sprite_Number[int.Parse(text.ToCharArray(text.Length - 1 - i, 1)[0].ToString())];
      }
				
				}
			}
		}
	#endregion
	
	#region Function
		private void setDefalut () 
		{
			for ( int i=0;  i<m_Image_Number_Slot.Length; i++ ) {
				m_Image_Number_Slot[i].sprite = m_Sprite_Number[0];
				if ( m_FillZero ) continue ;

				m_Image_Number_Slot[i].gameObject.SetActive(false);
     }
		}
  		
		public void Set_Alpha (float alpha)
		{
			for ( int i=0; i<m_Image_Number_Slot.Length; i++ ) {
				m_Image_Number_Slot[i].color = GalvaTor.Util.m_Instance.Set_Alpha(m_Image_Number_Slot[i].color, alpha);
			}
		}
	#endregion
	
   #region MVP.Notify Implementation
   [MVP.Author("Sam Taylor", "20150422")]
   public void OnNumberChangeNotified (int value)
   {
     m_Number = value;
   }
   #endregion
}
