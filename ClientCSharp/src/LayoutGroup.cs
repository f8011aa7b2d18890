using UnityEngine;
using System;

/// <summary>
/// Puts one transform at an anchor (layout) of a camera's screen, moved by offsetPixels, keeping its
/// distance from the camera. E.g. LowerMiddle with offset (0, 40) is 40 pixels above the bottom centre.
/// None leaves the transform where it is.
/// </summary>
[Serializable]
public class LayoutGroup
{
	public ScreenPosition layout = ScreenPosition.None;
	public Vector2 offsetPixels;
	public Transform trans;
	public Camera cam;

	public void DoLayout()
	{
		if (cam == null || trans == null || layout == ScreenPosition.None)
		{
			return;
		}
		// The anchors run row by row from the top: index % 3 is the column (left, middle, right) and
		// index / 3 the row (upper, centre, lower).
		int index = (int)layout;
		float x = cam.pixelWidth * 0.5f * (index % 3) + offsetPixels.x;
		float y = cam.pixelHeight * (1f - 0.5f * (index / 3)) + offsetPixels.y;
		float depth = cam.WorldToScreenPoint(trans.position).z;
		trans.position = cam.ScreenToWorldPoint(new Vector3(x, y, depth));
	}
}
