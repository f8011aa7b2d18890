using UnityEngine;

public class CameraDisable : MonoBehaviour
{
	/// <summary>
	/// The field is serialized so the camera can be assigned in the Inspector while staying
	/// private.
	/// </summary>
	[SerializeField]private Camera m_Camera;
	private Rect origRect;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
