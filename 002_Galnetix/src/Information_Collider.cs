/*
 * Counts the colliders currently overlapping this trigger and tells the information overlay to
 * make the quest panel translucent while the count is above zero. Enter adds one for three tag and
 * layer pairs: Item on the action layer, Monster on the monster layer and Player on the character
 * layer. Exit subtracts one for the same three pairs, so each leaving collider undoes its entry.
 * The other branches match but change nothing.
 */
using UnityEngine;

public class Information_Collider : MonoBehaviour {
	#region Variable
	private int _count;
	#endregion

	#region Property
	private int m_count { 
		get { return _count; } 
		// Every assignment notifies the overlay, even when the count stays on the same side of
		// zero.
		set { 
			_count = value;
			if ( _count > 0 ) {
				GameUIManager.Instance.m_Information.Set_Quest_Translucent(true);
			} else {
				GameUIManager.Instance.m_Information.Set_Quest_Translucent(false);
			}
		}
	}
	#endregion
	
	void OnTriggerEnter2D (Collider2D other) 
	{
		int layer 	= other.gameObject.layer;
		// Tags are compared by their string hash against the values in MSettings.
		int tag		= other.tag.GetHashCode();
		
		if ( tag == MSettings.Bubble ) {
			if ( layer == MSettings.Layer_Move ) {
			} else if ( layer == MSettings.Layer_Bubble ) {
			}
			
		} else if ( tag == MSettings.Item ) {
			if ( layer == MSettings.Layer_Action ) {
				m_count += 1;
			} else if ( layer == MSettings.Layer_Item ) {
			}
				
		} else if ( tag == MSettings.Block ) {
			if ( layer == MSettings.Layer_Move ) {
			} else if ( layer == MSettings.Layer_Bubble ) {
			}
			
		} else if ( tag == MSettings.Object ) {
			if ( layer == MSettings.Layer_Move ) {
			} else if ( layer == MSettings.Layer_Monster ) {
			} else if ( layer == MSettings.Layer_Bubble ) {
			}
			
		} else if ( tag == MSettings.Monster ) {
			if ( layer == MSettings.Layer_Monster ) {
				m_count += 1;
			} else if ( layer == MSettings.Layer_Character ) {
			} else if ( layer == MSettings.Layer_Item ) {
			}
			
		} else if ( tag == MSettings.Player ) {
			if ( layer == MSettings.Layer_Character ) {
				m_count += 1;
			}
		}
	}
	
	void OnTriggerExit2D (Collider2D other) 
	{
		int layer 	= other.gameObject.layer;
		int tag		= other.tag.GetHashCode();
		
		if ( tag == MSettings.Item ) { 
			if ( layer == MSettings.Layer_Action ) {
				m_count -= 1;
			}
			
		} else if ( tag == MSettings.Block ) {
			
		} else if ( tag == MSettings.Object ) {
			
		} else if ( tag == MSettings.Monster ) {
			if ( layer == MSettings.Layer_Monster ) {
				m_count -= 1;
			}
		} else if ( tag == MSettings.Player ) {
			if ( layer == MSettings.Layer_Character ) {
				m_count -= 1;
			}
		}
	}
}
