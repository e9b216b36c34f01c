/*
 * Holds a list of sprites assigned in the Unity inspector.
 */
using UnityEngine;
using System.Collections.Generic;



public class ItemSprite : MonoBehaviour {

	
	public List<Sprite> m_spriteList;
	
}
