// Stand-in for NGUI (UI kit; UICamera renamed NGUICamera): the UI event camera. It keeps NGUI's static
// pointer state and, each frame, reads the stand-in pointer device (Input.mousePosition, Input.touches).
// There is no hit testing here: the object under the pointer is NGUICamera.hoveredObject, which the host
// or a test sets. Touches then send OnPress(bool), OnDrag(Vector2), OnClick and OnDoubleClick to it
// (only when its layer is in eventReceiverMask), as NGUI does; a test may also send those messages itself.
using System.Collections.Generic;
using UnityEngine;

public class NGUICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public bool touchBegan = true;
		public GameObject pressed;
	}

	const float kClickThreshold = 40f;		// NGUI's touch click threshold, in pixels
	const float kDoubleClickTime = 0.25f;

	static List<NGUICamera> mList = new List<NGUICamera>();
	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	static MouseOrTouch mMouse = new MouseOrTouch();
	static GameObject mSel;
	static float mLastClickTime = -1f;
	static GameObject mLastClicked;

	static public MouseOrTouch currentTouch = mMouse;
	static public int currentTouchID = -1;
	static public GameObject hoveredObject;
	static public Vector2 lastTouchPosition = Vector2.zero;

	public LayerMask eventReceiverMask = -1;
	Camera mCam;

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	// The first enabled UI camera handles the events.
	static public NGUICamera eventHandler
	{
		get
		{
			foreach (NGUICamera cam in mList)
				if (cam != null && cam.enabled) return cam;
			return null;
		}
	}

	static public Camera mainCamera { get { NGUICamera h = eventHandler; return (h != null) ? h.cachedCamera : null; } }

	static public GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			if (mSel != null) mSel.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			mSel = value;
			if (mSel != null) mSel.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Awake() { if (!mList.Contains(this)) mList.Add(this); }
	void OnDestroy() { mList.Remove(this); }

	void Update()
	{
		if (eventHandler != this) return;

		Vector3 mp = Input.mousePosition;
		Vector2 mouse = new Vector2(mp.x, mp.y);
		mMouse.delta = mouse - mMouse.pos;
		mMouse.pos = mouse;

		Touch[] touches = Input.touches;
		if (touches == null || touches.Length == 0)
		{
			currentTouch = mMouse;
			currentTouchID = -1;
			lastTouchPosition = mouse;
			return;
		}
		foreach (Touch t in touches)
		{
			currentTouchID = t.fingerId;
			MouseOrTouch touch;
			if (!mTouches.TryGetValue(currentTouchID, out touch)) mTouches[currentTouchID] = touch = new MouseOrTouch();
			currentTouch = touch;
			bool pressed = t.phase == TouchPhase.Began || touch.touchBegan;
			bool unpressed = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			touch.touchBegan = false;
			touch.delta = pressed ? Vector2.zero : t.position - touch.pos;
			touch.pos = t.position;
			lastTouchPosition = touch.pos;
			ProcessTouch(touch, pressed, unpressed);
			if (unpressed) mTouches.Remove(currentTouchID);
		}
	}

	void ProcessTouch(MouseOrTouch touch, bool pressed, bool unpressed)
	{
		GameObject over = (hoveredObject != null && (eventReceiverMask.value & (1 << hoveredObject.layer)) != 0) ? hoveredObject : null;
		if (pressed)
		{
			touch.pressed = over;
			touch.totalDelta = Vector2.zero;
			if (over != null)
			{
				over.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				selectedObject = over;
			}
		}
		else if (touch.pressed != null && touch.delta != Vector2.zero)
		{
			touch.totalDelta = touch.totalDelta + touch.delta;
			touch.pressed.SendMessage("OnDrag", touch.delta, SendMessageOptions.DontRequireReceiver);
		}
		if (unpressed && touch.pressed != null)
		{
			GameObject go = touch.pressed;
			touch.pressed = null;
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (go == over && touch.totalDelta.magnitude < kClickThreshold)
			{
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				float now = Time.realtimeSinceStartup;
				if (mLastClicked == go && now - mLastClickTime < kDoubleClickTime)
					go.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
				mLastClicked = go;
				mLastClickTime = now;
			}
		}
	}
}
