/*
 * Cross-fades this object to its clicked animation whenever its collider is clicked.
 */
using UnityEngine;

public class Mermaid : MonoBehaviour {

	void OnMouseDown()
	{
		animation.CrossFade("UI_Mermaid_BeClicked");
	}
}
