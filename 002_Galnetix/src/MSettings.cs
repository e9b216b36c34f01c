using UnityEngine;

/// <summary>
/// The in-game constants: draw depths, physics layers and their masks, tags (held as the hash
/// codes of the tag strings, which is how colliders are compared), vehicle speed levels, and the
/// game's free random numbers.
/// </summary>
public static class MSettings
{
	#region Depth
	// z of a piece is its depth plus ten times its row, so lower rows draw in front and the depth
	// orders the pieces of one row. Tiles and water lie under every row and effects over them all.
	// None is 0, which MSpace.m_depth reads as not yet set.
	public const float Depth_Tile = 900f;
	public const float Depth_Water = 800f;
	public const float Depth_Item = 7f;
	public const float Depth_Bubble = 6f;
	public const float Depth_Block = 5f;
	public const float Depth_Object = 5f;
	public const float Depth_Wall = 5f;
	public const float Depth_Npc = 3f;
	public const float Depth_Monster = 3f;
	public const float Depth_Player = 3f;
	public const float Depth_Missile = -5f;
	public const float Depth_Effect = -900f;
	#endregion

	#region Layer
	// Physics layers of the game scene; a Shift_ mask is 1 << its layer.
	public const int Layer_Move = 8;
	public const int Layer_Bubble = 9;
	public const int Layer_Action = 10;
	public const int Layer_Item = 11;
	public const int Layer_Monster = 12;
	public const int Layer_Character = 13;
	const int Layer_Block = 14;
	const int Layer_Water = 15;

	public const int Shift_Layer_Move = 1 << Layer_Move;
	public const int Shift_Layer_Monster = 1 << Layer_Monster;
	public const int Shift_Layer_Character = 1 << Layer_Character;
	public const int Shift_Layer_Block = 1 << Layer_Block;
	public const int Shift_Layer_Water = 1 << Layer_Water;
	#endregion

	#region Tag
	public static readonly int Player = "Player".GetHashCode();
	public static readonly int Monster = "Monster".GetHashCode();
	public static readonly int Boss = "Boss".GetHashCode();
	public static readonly int Npc = "Npc".GetHashCode();
	public static readonly int Tile = "Tile".GetHashCode();
	public static readonly int Block = "Block".GetHashCode();
	public static readonly int Object = "Object".GetHashCode();
	public static readonly int Wall = "Wall".GetHashCode();
	public static readonly int Item = "Item".GetHashCode();
	public static readonly int Bubble = "Bubble".GetHashCode();
	#endregion

	#region Speed
	// Speed levels of the vehicles (MPlayer's speed table: level 1 is 1.5 tiles a second, each
	// level adds 0.5).
	public const int Speed_Tuttle = 1;
	public const int Speed_SuperTuttle = 3;
	public const int Speed_BrokenUFO = 4;
	public const int Speed_OWL = 6;
	public const int Speed_UFO = 8;
	#endregion

	/// <summary>
	/// From min up to but not including max; max at or below min gives min.
	/// </summary>
	public static int Random(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static float Random(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// The rule MCollider uses: an edge on a whole-number x lies along the cell border
	/// horizontally, else one on a whole-number y lies vertically.
	/// </summary>
	public static bool IsEdgeCollider2DHorizontal(Collider2D col)
	{
		return col.transform.localPosition.x % 1 == 0;
	}

	public static bool IsEdgeCollider2DVertical(Collider2D col)
	{
		return !IsEdgeCollider2DHorizontal(col) && col.transform.localPosition.y % 1 == 0;
	}
}
