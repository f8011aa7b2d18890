// Stand-in for the EZGUI UI kit (Above and Beyond Software): UIManager, the kit's scene singleton
// that owns the UI cameras and dispatches pointer input to the controls. Here it keeps the
// cameras, the input block (blockInput, LockInput/UnlockInput: controls ignore OnInput while
// blocked) and the last pointer that touched a control (GetPointer).
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public Camera rayCamera;
	public EZCameraSettings[] uiCameras = new EZCameraSettings[] { new EZCameraSettings() };
	public bool blockInput;

	static UIManager s_Instance;
	int m_LockCount;
	IUIObject m_PointerTarget;
	POINTER_INFO m_Pointer;

	// The scene's UIManager; one is made if the scene has none.
	public static UIManager instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = FindObjectOfType(typeof(UIManager)) as UIManager;
			if (s_Instance == null)
				s_Instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_Instance;
		}
	}

	// The existing UIManager, or null (never makes one).
	internal static UIManager Current
	{
		get { return s_Instance != null ? s_Instance : null; }
	}

	internal bool InputBlocked
	{
		get { return blockInput || m_LockCount > 0; }
	}

	void Awake()
	{
		if (s_Instance == null)
			s_Instance = this;
		if (uiCameras == null || uiCameras.Length == 0)
			uiCameras = new EZCameraSettings[] { new EZCameraSettings() };
		foreach (EZCameraSettings s in uiCameras)
			if (s.camera == null)
				s.camera = rayCamera != null ? rayCamera : Camera.main;
		if (rayCamera == null)
			rayCamera = uiCameras[0].camera;
	}

	public void LockInput()
	{
		m_LockCount++;
	}

	public void UnlockInput()
	{
		if (m_LockCount > 0)
			m_LockCount--;
	}

	// True when the pointer is on obj (it last pressed, tapped or moved over it); ptr gets it.
	public bool GetPointer(IUIObject obj, ref POINTER_INFO ptr)
	{
		if (obj == null || m_PointerTarget != obj)
			return false;
		ptr = m_Pointer;
		return true;
	}

	internal void TrackPointer(POINTER_INFO ptr)
	{
		bool off = ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
		m_PointerTarget = off ? null : ptr.targetObj;
		m_Pointer = ptr;
	}
}
