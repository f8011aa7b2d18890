/*
 * Makes this object's renderer visible on Awake, if there is one.
 */
using UnityEngine;

public class GUI_UnhideAtStart : MonoBehaviour
{
	void Awake()
	{
		if(renderer != null)
			renderer.enabled = true;
	}
}
