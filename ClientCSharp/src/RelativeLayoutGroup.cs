using UnityEngine;

/// <summary>
/// Scene form of a LayoutGroup: DoLayout puts its targets (this object when none are listed) at the
/// anchor of layoutCamera's screen (the main camera when none is set), moved by offsetPixels. AutoLayout
/// runs it on small screens; panels run their show and hide groups.
/// </summary>
public class RelativeLayoutGroup : MonoBehaviour
{
	public Camera layoutCamera;
	public ScreenPosition layout = ScreenPosition.Middle;
	public Vector2 offsetPixels;
	public Transform[] targets;

	public void DoLayout()
	{
		LayoutGroup group = new LayoutGroup();
		group.cam = (layoutCamera != null) ? layoutCamera : Camera.main;
		group.layout = layout;
		group.offsetPixels = offsetPixels;
		if (targets == null || targets.Length == 0)
		{
			group.trans = transform;
			group.DoLayout();
			return;
		}
		foreach (Transform target in targets)
		{
			group.trans = target;
			group.DoLayout();
		}
	}
}
