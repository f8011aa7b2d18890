using UnityEngine;

public class CameraClearConfig : MonoBehaviour
{
	public Camera targetCamera;
	public CameraClearFlags clearFlags;
	// Use this for initialization
	void Start ()
	{
		if (targetCamera == null)
		{
			foreach (Camera camera in Camera.allCameras)
			{
				if (camera.depth == -2)
				{
					targetCamera = camera;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		SetClearFlags();
	}

	/// <summary>
	/// This writes only when the value differs, so the per-frame call leaves the camera alone once
	/// it matches.
	/// </summary>
	void SetClearFlags()
	{
		if (targetCamera.clearFlags != clearFlags)
			targetCamera.clearFlags = clearFlags;
	}
}
