/*
 * A class id maps to its zero-padded medal icon, so 12 resolves to Icon/ClassMedal/012.
 */
using UnityEngine;

public class PlayerClassIconResourceHolder : ResourceHolderComponent<Sprite>
{
    public Sprite Get(int class_id)
    {
		return GetByPath($"Icon/ClassMedal/{class_id:D3}");
	}
}
