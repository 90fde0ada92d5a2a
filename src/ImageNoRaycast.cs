/*
 * An Image whose raycast check returns false, so UI raycasts pass through it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageNoRaycast : Image {
	public override bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}
}
