/*
 * Inspector-assigned sprite lists for a map set, one list each for walls, tiles, blocks and
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapsetSprite : MonoBehaviour {

	public List<Sprite> m_spriteList_Wall;
	public List<Sprite> m_spriteList_Tile;
	public List<Sprite> m_spriteList_Block;
	public List<Sprite> m_spriteList_Object;
}
