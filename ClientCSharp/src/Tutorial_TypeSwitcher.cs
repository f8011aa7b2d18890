/*
 * Holds the hint objects for each control scheme and the tutorial tooltip. At start it deactivates
 * every mouse hint, lays out the tooltip with the UI camera and saves the tooltip's position,
 * which showTooltip later restores or offsets.
 */
using UnityEngine;

public class Tutorial_TypeSwitcher : MonoBehaviour {
	
	public Transform[] typeMouse;
	public Transform[] typeMobile;
	public Transform[] typePCMobile;
	
	public Tutorial_Screen[] m_InstructionScreen;
	
	public Transform Tooltip;
	
	private Vector3 posOrigin = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		Transform[] src = null;
		
		src = typeMouse;
				foreach(Transform t in src)
					if (t != null)
						t.gameObject.SetActiveRecursively(false);

		Tooltip.GetComponent<AutoLayout>().layoutGroups[0].layoutCamera = GameCamera.mainUI;
		Tooltip.GetComponent<AutoLayout>().layoutGroups[0].DoLayout();
		
		posOrigin = Tooltip.localPosition;
	}
	
	public void showTooltip(bool isValid)
	{
		if(isValid)
		{
			Tooltip.localPosition = posOrigin;
		}else{
			// The tooltip is hidden by shifting it 1000 units to the right.
			Tooltip.localPosition = posOrigin + Vector3.right* 1000;
		}
	}
	
}
