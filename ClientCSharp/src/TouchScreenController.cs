/*
 * Turns touches on three screen zones into button states that other code reads through the
 * isButton methods, and falls back to Unity's axes, buttons and mouse when useTouch is false.
 * Start builds the zone layout once. In touch mode, each LateUpdate first ages the previous
 * frame's flags with ClearHistory. processTouch then binds fingers to zones, raises down, pressing
 * and release flags, averages the positions of several touches and derives an aim offset from the
 * fire finger's drag. A held key is down for one frame, then pressing while its finger stays.
 */
using UnityEngine;
using System.Collections.Generic;


public class TouchScreenController : MonoBehaviour
{
	public static TouchScreenController Instance;
	
	[System.Serializable]
	public class Circle
	{
		public Vector2 center;
		public float radius;

		public bool Contains(Vector2 _pos)
		{
			// Compares squared distance with squared radius to avoid a square root; a point
			// exactly on the edge counts as inside.
			return (_pos - center).sqrMagnitude <= radius * radius;
		}


	}

	[System.Serializable]
	public class ShapeZone
	{
		public enum ZoneType
		{
			Cir,
			Rec
		};

		public ZoneType type;
		public Circle c = new Circle();
		public Rect r = new Rect();

		public bool Contains(Vector2 _pos)
		{
			// A zone whose type matches neither case contains no point.
			bool ret = false; 

			switch (type) 
			{
				case ZoneType.Cir:
					ret = c.Contains(_pos);
					break;
				case ZoneType.Rec:
					ret = r.Contains(_pos); 
				break;
				default:
				break;
			}

			return ret;

		}
	}



	[System.Serializable]
	public class KeyInfo
	{
		public Transform keyZone;
		public Transform keySubZone;

		/// <summary>
		/// Realtime after which a held finger raises isKeyDown; it is set at TouchPhase.Began to
		/// the current time plus keyTrigerDelay.
		/// </summary>
		public float keyTrigerTime;
		public float keyTrigerDelay;
		public bool isKeyDown;
		public bool isKeyPressing;
		public bool isKeyRelease;
		public Vector2 pressPos = Vector2.zero;

		/// <summary>
		/// The touch bound to this key, refreshed each frame it moves or rests; null means the key
		/// is free to take a new finger.
		/// </summary>
		public Touch? finger;
		
		/// <summary>
		/// Marks that the bound finger was seen in the latest pass; ClearHistory clears it, so it
		/// holds only if processTouch sees the finger again.
		/// </summary>
		public bool fingerOn;

		public ShapeZone shape = new ShapeZone();


		public void Reset()
		{
			isKeyDown = false;
			isKeyPressing = false;
			isKeyRelease = false;
			pressPos = Vector2.zero;
			finger = null;
			fingerOn = false;
		}

		/// <summary>
		/// Runs before each touch pass. A down flag raised last frame whose finger was seen becomes
		/// pressing, so isKeyDown lasts one frame; release flags also last one frame.
		/// </summary>
		public void ClearHistory()
		{
			if (isKeyDown && fingerOn)
			{
				isKeyDown = false;
				isKeyPressing = true;
			}
			
			isKeyRelease = false;
			fingerOn = false;
		}
	}



	[System.Serializable]
	public class KeyConfig
	{
		public Transform keyZone;
		public ScreenPad.KeyName keyName;

	}

	
	public enum KeyName
	{
		fire = 0,
		left,
		right,
		keycount
	}

	protected Camera hudCamera;


	public bool useTouch;

	[HideInInspector]
	public Vector2 lastMousePos;

	[HideInInspector]
	public Vector2 mousePosition;

	[HideInInspector]
	public Vector2 lastCenterPos;

	[HideInInspector]
	public Vector2 centerPosition;

	[HideInInspector]
	public Vector2 lastAimPos;

	[HideInInspector]
	public Vector2 aimPosition;

	protected float vertical;
	protected float horizontal;

	protected float aimingDeltaX;
	protected float aimingDeltaY;



	protected bool tmove = false;
	protected bool FingerClick;
	protected bool FingerTouch;
	protected bool FingerRelease;
	protected bool FingerDoubleClick;
	
	[HideInInspector]
	public float aim2TouchPer = 0.5f;
	
	private bool lastButtonPress;

	
	/// <summary>
	/// Indexed by KeyName and filled in genKeyConfig from Start, so the isButton accessors need
	/// Start to have run.
	/// </summary>
	protected KeyInfo[] keys = new KeyInfo[(int)KeyName.keycount];
	
	[HideInInspector]
	public List<Touch> availableTouches = new List<Touch>();
	
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		hudCamera = GameCamera.mainUI;
		
		genKeyConfig();
		
		lastButtonPress = false;

		useTouch = true;
	}




	void genKeyConfig()
	{
		//touch zone start from screen height * 0.25 to screen height
		for (int i = 0, len = keys.Length; i < len; i ++)
		{
			// These default entries are replaced by the configured ones below.
			keys[i] = new KeyInfo();
			keys[i].Reset();
		}


		// Example for a width of 1000: halfCameraFTW is 225, so fire spans x 275 to 725. halfLRW
		// is 275, so left spans 0 to 275 and right 725 to 1000. All three cover the upper three
		// quarters, since screen y grows upward.
		float halfCameraFTW = 0.45f * Screen.width / 2;
		float halfLRW = 0.55f * Screen.width / 2;
	
		int index = (int)KeyName.fire;
		KeyInfo info = new KeyInfo();
		info.keyZone = null;
		info.keySubZone = null;
		info.keyTrigerDelay = 0.3f;
		Vector3 cameraCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
		info.shape.r.xMin = cameraCenter.x - halfCameraFTW;
		info.shape.r.xMax = cameraCenter.x + halfCameraFTW;
		info.shape.r.yMin = Screen.height * 0.25f;
		info.shape.r.yMax = Screen.height;
		info.shape.type = ShapeZone.ZoneType.Rec;
		keys[index] = info;
		
		index = (int)KeyName.left;
		info = new KeyInfo();
		info.keyZone = null;
		info.keySubZone = null;
		info.keyTrigerDelay = 0.1f;
		info.shape.r.xMin = 0;
		info.shape.r.xMax = halfLRW;
		info.shape.r.yMin = Screen.height * 0.25f;
		info.shape.r.yMax = Screen.height;
		info.shape.type = ShapeZone.ZoneType.Rec;
		keys[index] = info;
		
		index = (int)KeyName.right;
		info = new KeyInfo();
		info.keyZone = null;
		info.keySubZone = null;
		info.keyTrigerDelay = 0.1f;
		info.shape.r.xMin = Screen.width - halfLRW;
		info.shape.r.xMax = Screen.width;
		info.shape.r.yMin = Screen.height * 0.25f;
		info.shape.r.yMax = Screen.height;
		info.shape.type = ShapeZone.ZoneType.Rec;
		keys[index] = info;
	}

	void ResetStatus()
	{
		for (int i = 0, len = keys.Length; i < len; i ++)
		{
			keys[i].ClearHistory();
		}
	}
	
	// ! keys pressing states change after all touch protogress
	void LateUpdate ()
	{
		if (useTouch)
		{
			// Flags from last frame must be aged before processTouch sets new ones, or a fresh
			// down would turn into pressing in the same frame.
			ResetStatus();
			processTouch();
		}
		else
		{
			horizontal = Input.GetAxis("Horizontal");
			vertical = Input.GetAxis("Vertical");
			

			// Fire1 drives fire, Jump drives right and Fire2 drives left; ResetStatus is not run
			// on this path.
			keys[(int)KeyName.fire].isKeyDown = Input.GetButtonDown("Fire1");
			keys[(int)KeyName.right].isKeyDown = Input.GetButtonDown("Jump");
			keys[(int)KeyName.left].isKeyDown = Input.GetButtonDown("Fire2");

			keys[(int)KeyName.fire].isKeyPressing = Input.GetButton("Fire1");
			keys[(int)KeyName.right].isKeyPressing = Input.GetButton("Jump");
			keys[(int)KeyName.left].isKeyPressing = Input.GetButton("Fire2");

			keys[(int)KeyName.fire].isKeyRelease = Input.GetButtonUp("Fire1");
			keys[(int)KeyName.right].isKeyRelease = Input.GetButtonUp("Jump");
			keys[(int)KeyName.left].isKeyRelease = Input.GetButtonUp("Fire2");
			
			Vector2 vt = new Vector2(horizontal, vertical);
			

			aimingDeltaX = Input.GetAxis ("Mouse X");
			aimingDeltaY = Input.GetAxis ("Mouse Y");
			
			FingerClick = Input.GetButtonDown("Fire1");
			FingerTouch = Input.GetButton("Fire1");
			FingerRelease = Input.GetButtonUp("Fire1");

			mousePosition = Input.mousePosition;
			
			aimPosition = mousePosition;
			
			


		}
	}

	void processTouch()
	{
		// This is last frame's live-touch count, read before the list is cleared.
		int availableTouchCount = availableTouches.Count;
		availableTouches.Clear();
		
		
		lastMousePos = mousePosition;

		lastCenterPos = centerPosition;
		centerPosition = Vector3.zero;
		lastAimPos = aimPosition;


		// True if any key was down or pressing at the start of this frame. While it is true, new
		// fingers cannot bind to keys and the multi-touch reset below is skipped.
		lastButtonPress = isButtonPressing_Fire1() || isButtonPressing_Right() || isButtonPressing_Left() || 
													isButtonDown_Fire1() || isButtonDown_Right() || isButtonDown_Left();

		
		for (int i = 0, len1 = Input.touches.Length; i < len1; i ++)
		{
			Touch curTouch = Input.touches[i];

			if (curTouch.phase != TouchPhase.Ended && curTouch.phase != TouchPhase.Canceled)
			{
				centerPosition += curTouch.position;
				
				availableTouches.Add(curTouch);
			}

			// When no key was active and last frame had two or more live touches, every key
			// binding is dropped and the loop stops. Only this frame's first touch is then counted
			// into availableTouches and centerPosition.
			if (!lastButtonPress && availableTouchCount > 1)
			{
				for (int z = 0, len2 = keys.Length; z < len2; z ++)
				{
					keys[z].Reset();
				}

				break;
			}



			for (int j = 0, len2 = keys.Length; j < len2; j ++)
			{
				switch (curTouch.phase)
				{
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						if (keys[j].finger != null && curTouch.fingerId == keys[j].finger.Value.fingerId)
						{
							// Reset clears every flag, so isKeyRelease has to be set after it. It
							// is set even if the hold never reached keyTrigerTime.
							keys[j].Reset();


							keys[j].isKeyRelease = true;
						
						}
						break;
					case TouchPhase.Began:
						if (lastButtonPress)
							break;

						// A key that already holds a finger ignores new ones; a free key binds any
						// new touch that lands inside its zone.
						if (keys[j].finger == null && keys[j].shape.Contains(curTouch.position))
						{
							keys[j].Reset();

							keys[j].finger = curTouch;
							keys[j].fingerOn = true;
							keys[j].keyTrigerTime = Time.realtimeSinceStartup + keys[j].keyTrigerDelay;
							keys[j].pressPos = curTouch.position;
						}
						break;

					default:
						
						if (keys[j].finger != null && curTouch.fingerId == keys[j].finger.Value.fingerId)
						{
							keys[j].finger = curTouch;
							keys[j].fingerOn = true;
							// Example: fire begins at t = 5.0 with a delay of 0.3, so
							// keyTrigerTime is 5.3. Down is raised on the first moved or
							// stationary frame at or after 5.3 and becomes pressing on the next
							// frame.
							if (!keys[j].isKeyPressing && Time.realtimeSinceStartup >= keys[j].keyTrigerTime)
							{
								keys[j].isKeyDown = true;
							}
						}
						break;
				}
			}


		}

		// With no live touches, the previous center and mouse positions are kept. With exactly
		// one, centerPosition is that touch's position and mousePosition keeps its old value.
		if (availableTouches.Count == 0)
		{
			centerPosition = lastCenterPos;
			mousePosition = lastMousePos;
		}

		else if (availableTouches.Count > 1)
		{
			centerPosition /= availableTouches.Count;
			// When the touch count changes, lastCenterPos is moved to the new average so this
			// frame's center difference is zero instead of a jump.
			if (availableTouchCount != availableTouches.Count)
			{

				lastCenterPos = centerPosition;
			}
			
			mousePosition = centerPosition;

		}

		if (lastButtonPress && isButtonPressing_Fire1())
		{
			// Drag of the fire finger from where it first touched. Example: a move of (30, 40) has
			// magnitude 50 and normalizes to (0.6, 0.8), giving an aim of (-24, -32), which
			// opposes the drag. Drags under 20 pixels keep the previous aim.
			Vector2 delta = keys[(int)KeyName.fire].finger.Value.position - keys[(int)KeyName.fire].pressPos;

			if (delta.magnitude >= 20)
			{
				delta.Normalize();
				aimPosition = delta * -40;
			}
			else
			{
				aimPosition = lastAimPos;
			}


		}

		


		
		
	}
	
	

	/// <summary>
	/// Reflects the flags as LateUpdate last set them.
	/// </summary>
	public bool isButtonDown (KeyName key)
	{
		return keys[(int)key].isKeyDown;
	}

	public bool isButtonPressing (KeyName key)
	{
		return keys[(int)key].isKeyPressing;
	}

	public bool isButtonUp (KeyName key)
	{
		return keys[(int)key].isKeyRelease;
	}


	public bool isButtonDown_Fire1 ()
	{
		return isButtonDown(KeyName.fire);

	}

	public bool isButtonDown_Left ()
	{
		return isButtonDown(KeyName.left);
	}

	public bool isButtonDown_Right ()
	{
		return isButtonDown(KeyName.right);
	}

	public bool isButtonPressing_Fire1()
	{
		return isButtonPressing(KeyName.fire);
	}

	public bool isButtonPressing_Left()
	{
		return isButtonPressing(KeyName.left);
	}

	public bool isButtonPressing_Right()
	{
		return isButtonPressing(KeyName.right);
	}

	public bool isButtonUp_Fire1()
	{
		return isButtonUp(KeyName.fire);
	}

	public bool isButtonUp_Left()
	{
		return isButtonUp(KeyName.left);
	}

	public bool isButtonUp_Right()
	{
		return isButtonUp(KeyName.right);
	}
}
