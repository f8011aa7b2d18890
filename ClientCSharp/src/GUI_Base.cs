using UnityEngine;

/// <summary>
/// Empty base behaviour.
/// </summary>
public class GUI_Base : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
