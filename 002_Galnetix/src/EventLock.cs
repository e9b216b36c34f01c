/*
 * Rejects every canvas raycast, so pointer events pass over this object's graphics.
 */
using UnityEngine;

public class EventLock : MonoBehaviour, ICanvasRaycastFilter {
	#region ICanvasRaycastFilter implementation
	public bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}
	#endregion
}
