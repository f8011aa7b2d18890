/*
 * On-screen gamepad for touch devices. Each KeyConfig zone in the HUD becomes a screen-space hit
 * shape, and LateUpdate assigns each frame's touches to those keys, tracking down, held and
 * released state per key. Touches that hit no key are collected in availableTouches and feed
 * mousePosition and centerPosition. Start scales and lays out the zones before LoadKeySettings
 * projects them, so layout must come first. When useRemoteTouch is false, which Start allows only
 * in the editor, LateUpdate reads mouse and keyboard instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScreenPad : MonoBehaviour
{
	public enum KeyName
	{
		//按键分成 点击区 & 滑块区  例: 移动 & 开火
		move = 0,   //移动 - 滑块区
		aim = 1,	//瞄准 - 滑块区
		fire = 2,	//开火 - 点击区
		left = 3,	//左键 - 点击区
		right = 4,	//右键 - 点击区
		aim2 = 5,   // 二瞄区域 - 滑块区
		movL = 6,   // 移动左 向左 - 点击区
		movR = 7,   // 移动右 向右 - 点击区
		movU = 8,   // 移动上 向上 - 点击区
		movD = 9,   // 移动下 向下 - 点击区
		movLock = 10, // 移动限定射击方向 - 点击区
		keycount,	  // 有效按键数量
	}

	public static ScreenPad Instance;
	public bool useRemoteTouch;

	// using this camera object, mean HudScreenPad should be rendered before other elements in Project
	[SerializeField]
	protected Camera hudCamera;
	
	public KeyConfig[] keyConfig = new KeyConfig[(int)KeyName.keycount];		//有效按键数量
	/// <summary>
	/// Indexed by KeyName value, not by keyConfig order; ResetStatus touches every slot each frame,
	/// so each KeyName below keycount needs a keyConfig entry.
	/// </summary>
	protected KeyInfo[] keys = new KeyInfo[ (int)KeyName.keycount];

	[HideInInspector]
	public float aim2TouchPer = 0.5f;            // 二瞄区域与射击区域触点重合比例 二瞄区域的面积比例小于1时有效
	[HideInInspector]
	public List<Touch> availableTouches = new List<Touch>();	//所有点击
	/// <summary>
	/// Written only on the keyboard path of LateUpdate; on the touch path they keep their last
	/// values.
	/// </summary>
	protected float vertical;
	protected float horizontal;
	protected float aimingDeltaX;
	protected float aimingDeltaY;

	public bool tmove;
	/// <summary>
	/// These flags describe touches that hit no key. Each touch in LateUpdate clears all three
	/// before it is examined, so with several touches they reflect only the last one.
	/// </summary>
	public bool FingerClick;
	public bool FingerTouch;
	public bool FingerRelease;
	public bool FingerDoubleClick;

	public LayoutGroup[] smallScreenLayout;
	public LayoutGroup[] largeScreenLayout;
	protected bool isLargeScreen = false;

	public Transform moveKeys;
	public Transform moveLock;

	[HideInInspector]
	public Vector2 lastMousePos;
	[HideInInspector]
	public Vector2 mousePosition;
	[HideInInspector]
	public Vector2 lastCenterPos;
	[HideInInspector]
	public Vector2 centerPosition;
	[HideInInspector]
	public float lastTouchCountChangeTime; // 这个时间到现在间隔大于0.1秒就认为触摸节点个数不再变化
	/// <summary>
	/// Indices into keyConfig, not keys, recorded by LoadKeySettings; they stay -1 until a matching
	/// key has been loaded.
	/// </summary>
	private int fireOffset = -1; // 开火key编号
	private int leftOffset = -1; // 左key编号
	private int rightOffset = -1;// 右key编号
	[HideInInspector]
	public bool isTeleport;  // 是否执行了这个函数 MovementSyncPlayer.setPositionState
	private bool isDead;  // 当前状态监控

    #region camera visible (hide and show)

    /// <summary>
    /// Reports true when no HUD camera is assigned; while isDead is set, hiding is refused and the
    /// camera is switched back on.
    /// </summary>
    public bool visible
    {
        get
        {
            if (hudCamera)
            {
                return hudCamera.enabled;
            }
            return true;
        }
        set
        {
            if (isDead && !value)
            {
                if (hudCamera)
                {
                    hudCamera.enabled = true;
                }
                return;
            }
            if (hudCamera)
            {
                hudCamera.enabled = value;
            }
        }
    }

    #endregion
	/// <summary>
	/// 根据屏幕宽度做自适应调整
	/// </summary>
	private void AutoAdaptScreenSize()
	{
		LogManager.Log_Info("ScreenSize: " + Screen.width + ", " + Screen.height);
		// 设置CAMERA可视区域比例
		CameraAutoResize.AutoResize(hudCamera);

		// The screen diagonal in inches decides when dpi is known: 1920x1080 at 480 dpi is about
		// 2203 pixels, or 4.6 inches, so it counts as small. Without a dpi reading, a width of
		// 1000 pixels is the cut.
		if (Screen.dpi != 0)
		{
			float physical_width = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi; // 长度 单位是英寸
			if (physical_width <= 5)
			{
				isLargeScreen = false;
			}
			else
			{
				isLargeScreen = true;
			}
		}
		else
		{
			if (Screen.width < 1000)
			{
				isLargeScreen = false;
			}
			else
			{
				isLargeScreen = true;
			}
		}

		// Small screens enlarge every zone on x and z (fire and movLock by 1.75, the rest by 2);
		// large screens enlarge only fire, movLock, left and right. Each call multiplies onto the
		// current scale, so repeated calls compound; only Start calls it.
		if (!isLargeScreen)
		{
			for (int i = 0; i < keyConfig.Length; i++)
			{
				if (keyConfig[i].keyName == KeyName.fire || keyConfig[i].keyName == KeyName.movLock)
				{
					keyConfig[i].keyZone.localScale = new Vector3(keyConfig[i].keyZone.localScale.x * 1.75f, keyConfig[i].keyZone.localScale.y, keyConfig[i].keyZone.localScale.z * 1.75f);
				}
				else
				{
					keyConfig[i].keyZone.localScale = new Vector3(keyConfig[i].keyZone.localScale.x * 2, keyConfig[i].keyZone.localScale.y, keyConfig[i].keyZone.localScale.z * 2);
				}
				if (keyConfig[i].keyName == KeyName.left || keyConfig[i].keyName == KeyName.right)
				{
					MeshRenderer mr = keyConfig[i].keyZone.gameObject.GetComponent<MeshRenderer>();
					if (mr.materials.Length > 1)
					{
						Material originalMat = new Material(mr.materials[0]);//保存原始材质球1
						originalMat.CopyPropertiesFromMaterial(mr.materials[0]);//把当前要设置的原始贴图属性保存
						originalMat.shader = mr.materials[0].shader;

						mr.materials = new Material[] { originalMat };//这一步会将 所有渲染材质球 重置 ，如果有多个材质球就会丢失 没有的
						mr.materials[0].CopyPropertiesFromMaterial(originalMat);//加入原始贴图
						mr.materials[0].shader = originalMat.shader;
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < keyConfig.Length; i++)
			{
				if (keyConfig[i].keyName == KeyName.fire || keyConfig[i].keyName == KeyName.movLock)
				{
					keyConfig[i].keyZone.localScale = new Vector3(keyConfig[i].keyZone.localScale.x * 2, keyConfig[i].keyZone.localScale.y, keyConfig[i].keyZone.localScale.z * 2);
				}
				if (keyConfig[i].keyName == KeyName.left || keyConfig[i].keyName == KeyName.right)
				{
					keyConfig[i].keyZone.localScale = new Vector3(keyConfig[i].keyZone.localScale.x * 1.5f, keyConfig[i].keyZone.localScale.y, keyConfig[i].keyZone.localScale.z * 1.5f);

					MeshRenderer mr = keyConfig[i].keyZone.gameObject.GetComponent<MeshRenderer>();
					if (mr.materials.Length > 1)
					{
						Material originalMat = new Material(mr.materials[0]);//保存原始材质球1
						originalMat.CopyPropertiesFromMaterial(mr.materials[0]);//把当前要设置的原始贴图属性保存
						originalMat.shader = mr.materials[0].shader;

						mr.materials = new Material[] { originalMat };//这一步会将 所有渲染材质球 重置 ，如果有多个材质球就会丢失 没有的
						mr.materials[0].CopyPropertiesFromMaterial(originalMat);//加入原始贴图
						mr.materials[0].shader = originalMat.shader;
					}
				}
			}
		}

		AutoLayout();
	}

	/// <summary>
	/// 自动布局算法
	/// </summary>
	private void AutoLayout()
	{
		// Each group gets the HUD camera before DoLayout. The groups named analogLeft and
		// analogRight then carry moveKeys and moveLock along, offset by fixed world amounts, for
		// example 1.5 right and 50 up for moveKeys.
		foreach (LayoutGroup group in (isLargeScreen ? largeScreenLayout : smallScreenLayout))
		{
			group.cam = hudCamera;
			group.DoLayout();
			if (group.trans.name == "analogLeft")
			{
				Vector3 pos = group.trans.position;
				pos.x += 1.5f;
				pos.y += 50;
				moveKeys.transform.position = pos;
			}
			else if (group.trans.name == "analogRight")
			{
				Vector3 pos1 = group.trans.position;
				pos1.x -= 2;
				pos1.y += 50;
				moveLock.transform.position = pos1;
			}
		}
	}

	// 单例初始化
	void Awake()
	{
		hudCamera.transform.position = new Vector3(0, 0, 0);
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// The camera is put at the origin around AutoAdaptScreenSize and LoadKeySettings because
		// the hit shapes are projected through it at this position.
		isDead = false;
		//读取玩家配置

		hudCamera.transform.position = new Vector3(0, 0, 0);
		AutoAdaptScreenSize();
		LoadKeySettings ();

        hudCamera.transform.position = new Vector3(0, 0, 0);

		if (!Application.isEditor)
		{
			useRemoteTouch = true;
		}
	}

	/// <summary>
	/// Raises the HUD camera 50 units while dead and returns it to 0 otherwise, then rebuilds every
	/// hit shape for the new projection. The rebuild replaces each KeyInfo, so any finger held on a
	/// key is dropped.
	/// </summary>
	public void SwitchToDeath(bool _isDead)
	{
		isDead = _isDead;
		Vector3 pos = hudCamera.transform.position;
		if (_isDead)
		{
			pos.y = 50f;
		}
		else
		{
			pos.y = 0f;
		}
		hudCamera.transform.position = pos;
		LoadKeySettings();

	}

	// 获取按键的可视区域
	private void LoadKeySettings()
	{
		// A duplicate keyName overwrites the earlier entry. Both shapes are sized from lossyScale
		// times 0.3: with lossyScale (100, 1, 60) the circle has radius 30, and the rectangle
		// spans 30 each side in x and 18 each side in y.
		for (int i = 0; i < keyConfig.Length; i++)
		{
			int key = (int)keyConfig[i].keyName;
			keys[key] = new KeyInfo();
			keys[key].keyZone = keyConfig[i].keyZone;
			// The child named analog is the knob that LateUpdate moves; it is null for zones
			// without one.
			keys[key].keySubZone = keyConfig[i].keyZone.Find("analog");

			Vector3 hudPos = hudCamera.WorldToScreenPoint(keyConfig[i].keyZone.position);
			// z axis scale is same as y, need mutiply 30, so change x and z axis of scale is right.
			keys[key].shape.c.center = hudPos;
			keys[key].shape.c.radius = keyConfig[i].keyZone.lossyScale.x * 0.3f;

			keys[key].shape.r.xMin = hudPos.x - keyConfig[i].keyZone.lossyScale.x * 0.3f;
			keys[key].shape.r.xMax = hudPos.x + keyConfig[i].keyZone.lossyScale.x * 0.3f;
			keys[key].shape.r.yMin = hudPos.y - keyConfig[i].keyZone.lossyScale.z * 0.3f;
			keys[key].shape.r.yMax = hudPos.y + keyConfig[i].keyZone.lossyScale.z * 0.3f;
			// aim2
			if (key == (int)KeyName.aim2)
			{
				keys[key].shape.type = ShapeZone.ZoneType.Rec;
			}
			if (key == (int)KeyName.fire)
			{
				this.fireOffset = i;
			}
			else if (key == (int)KeyName.left)
			{
				this.leftOffset = i;
			}
			else if (key == (int)KeyName.right)
			{
				this.rightOffset = i;
			}
		}

	}

	// 每次进入循环前调用
	private void ResetStatus()
	{
		// Clears the one-frame edges but keeps isKeyPressing and finger, so a held key carries
		// into the next frame until a release or Reset clears it.
		this.FingerClick = false;
		this.FingerRelease = false;
		for (int i = 0; i < (int)KeyName.keycount; i++)
		{
			keys[i].ClearHistory();
		}

	}

	/// <summary>
	/// 开火按钮位置
	/// </summary>
	/// <returns></returns>
	public Vector2 getFirePos()
	{
		// Projects through GameCamera.mainUI rather than hudCamera.
		return GameCamera.mainUI.WorldToScreenPoint(keyConfig[fireOffset].keyZone.position);
	}
    /// <summary>
    /// 左移动按钮位置
    /// </summary>
    /// <returns></returns>
    public Vector2 getLeftPos()
	{
		return GameCamera.mainUI.WorldToScreenPoint(keyConfig[leftOffset].keyZone.position);
	}
	/// <summary>
	/// 右移动按钮位置
	/// </summary>
	/// <returns></returns>
	public Vector2 getRightPos()
	{
		return GameCamera.mainUI.WorldToScreenPoint(keyConfig[rightOffset].keyZone.position);
	}

	void LateUpdate()
	{
		ResetStatus ();
		if (useRemoteTouch)
		{
			int lastcount = availableTouches.Count;
			availableTouches.Clear();

			lastMousePos = mousePosition;
			lastCenterPos = centerPosition;
			mousePosition = Vector3.zero;
			for (int i = 0, touchCount = Input.touches.Length; i < touchCount; i++)
			{
                var touch = Input.touches[i];
				bool hasHandled = false;

                FingerRelease = false;
                FingerClick = false;
                FingerTouch = false;
				// An ending touch frees the key that owned it and marks that key released; if no
				// key owned it, the touch counts as a free release.
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					for (int ii = 0; ii < keys.Length; ii++)
					{
						if (keys[ii].finger != null)
						{
							if (touch.fingerId == keys[ii].finger.Value.fingerId)
							{
								hasHandled = true;

								keys[ii].Reset();
								keys[ii].isKeyRelease = true;
								break;
							}
						}
					}

					if (hasHandled)
					{
						continue;
					}

					FingerTouch = false;
					FingerRelease = true;
				}

				Vector2 tempScreenPos = touch.position;
				// A new touch goes to the first key in KeyName order whose shape contains it, so
				// where shapes overlap the lower-numbered key wins; otherwise it is a free click.
				if (touch.phase == TouchPhase.Began)
				{
					for (int ii = 0; ii < keys.Length; ii++)                                // 与所有键位的响应区域进行判断
					{
						if (keys[ii].shape.Contains(tempScreenPos))  // 位置在键位的响应区域内
						{
							hasHandled = true;
							keys[ii].Reset();
							keys[ii].isKeyDown = true;
							keys[ii].finger = touch;
							keys[ii].fingerOn = true;
							break;
						}
					}

					if (hasHandled)
					{
						continue;
					}

					FingerClick = true;
					FingerTouch = true;
				}

				// A continuing touch refreshes the stored Touch of the key that owns it and sets
				// fingerOn, which keeps that key from being reset in the pass below.
				for (int ii = 0; ii < keys.Length; ii++)
				{
					if (keys[ii].finger != null)
					{
						if (touch.fingerId == keys[ii].finger.Value.fingerId)
						{
							hasHandled = true;
							keys[ii].finger = touch;
							keys[ii].fingerOn = true;
							break;
						}
					}
				}

				if (hasHandled)
				{
					continue;
				}

				// Only free touches reach this point; a free press or release restarts the 0.1
				// second settle timer.
				if (FingerTouch || FingerRelease)
				{
					lastTouchCountChangeTime = Time.realtimeSinceStartup;
				}

				mousePosition += touch.position;
				availableTouches.Add(touch);
			}

			// With no free touches, or a single one that changed under 0.1 seconds ago while
			// isTeleport is false, the previous position is kept. Two or more free touches set
			// centerPosition to their average while mousePosition stays at its last value, and if
			// either of the first two just began, lastCenterPos is synced so the centre moves by
			// zero on that frame. A single settled touch becomes mousePosition directly.
			if (availableTouches.Count == 0 || 
				(availableTouches.Count == 1 && !isTeleport && Time.realtimeSinceStartup - lastTouchCountChangeTime < 0.1f))
			{
				mousePosition = lastMousePos;
				centerPosition = mousePosition;
			}
			else if (availableTouches.Count > 1)
			{
				mousePosition = mousePosition / availableTouches.Count;
				centerPosition = mousePosition;
				mousePosition = lastMousePos;
				if (availableTouches[0].phase == TouchPhase.Began || availableTouches[1].phase == TouchPhase.Began)
				{
					lastCenterPos = centerPosition;
				}
			}

			// Keys whose finger was not seen this frame are reset. A key still holding a finger is
			// pressing, except on its down frame, and its knob follows the finger; otherwise the
			// knob returns to the zone centre.
			for (int i = 0; i < keys.Length; i++)
			{
				if (keys[i].finger != null && !keys[i].fingerOn)
				{
					keys[i].Reset();
				}
				if (keys[i].finger != null && !keys[i].isKeyDown)
				{
					keys[i].isKeyPressing = true;
					if (keys[i].keySubZone != null)
					{
						Vector2 fingerPos = keys[i].finger.Value.position;
						Vector3 knobWorld = hudCamera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 1));
						keys[i].keySubZone.position = new Vector3(knobWorld.x, knobWorld.y, keys[i].keySubZone.position.z);
					}
				}
				else
				{
					if (keys[i].keySubZone != null)
					{
						Vector3 centerWorld = hudCamera.ScreenToWorldPoint(new Vector3(keys[i].shape.c.center.x, keys[i].shape.c.center.y, 1));
						keys[i].keySubZone.position = new Vector3(centerWorld.x, centerWorld.y, keys[i].keySubZone.position.z);
					}
				}
			}
		}
		else
		{
			// Fallback path: Fire1, Jump and Fire2 drive fire, right and left, the axes feed
			// horizontal and vertical, mouse motion feeds the aiming deltas, and Fire1 also sets
			// the free-finger flags.
			horizontal = Input.GetAxis("Horizontal");
			vertical = Input.GetAxis("Vertical");

			keys[(int)KeyName.fire].isKeyDown = Input.GetButtonDown("Fire1");
			keys[(int)KeyName.right].isKeyDown = Input.GetButtonDown("Jump");
			keys[(int)KeyName.left].isKeyDown = Input.GetButtonDown("Fire2");

			keys[(int)KeyName.fire].isKeyPressing = Input.GetButton("Fire1");
			keys[(int)KeyName.right].isKeyPressing = Input.GetButton("Jump");
			keys[(int)KeyName.left].isKeyPressing = Input.GetButton("Fire2");

			keys[(int)KeyName.fire].isKeyRelease = Input.GetButtonUp("Fire1");
			keys[(int)KeyName.right].isKeyRelease = Input.GetButtonUp("Jump");
			keys[(int)KeyName.left].isKeyRelease = Input.GetButtonUp("Fire2");

			Vector2 direction = new Vector2(horizontal, vertical);
			Vector2 moveKeyPos = keys[(int)KeyName.move].shape.c.radius * direction.normalized + keys[(int)KeyName.move].shape.c.center;

			aimingDeltaX = Input.GetAxis("Mouse X");
			aimingDeltaY = Input.GetAxis("Mouse Y");
			FingerClick = Input.GetButtonDown("Fire1");
			FingerTouch = Input.GetButton("Fire1");
			FingerRelease = Input.GetButtonUp("Fire1");

			mousePosition = Input.mousePosition;
		}
	}

	private Vector2 HandleMove(Vector2 _screenPos)
	{
        Circle monContainer = keys[(int)KeyName.move].shape.c;
        Transform monCenter = keys[(int)KeyName.move].keySubZone;

        Vector2 delta = _screenPos - monContainer.center;

        float distanceFromCenter = delta.magnitude;

        Vector2 monDirection = delta.normalized;
        float monRange = monContainer.radius;

        Vector2 monPos = monContainer.center + monDirection * (Mathf.Min(distanceFromCenter, monRange));

        Vector3 monWorldPos = hudCamera.ScreenToWorldPoint(new Vector3(monPos.x, monPos.y, 1));

        monCenter.position = new Vector3(monWorldPos.x, monWorldPos.y, monCenter.position.z);

        if (distanceFromCenter < (monContainer.radius / 2))
        {
            tmove = false;
            return Vector2.zero;
        }

        tmove = true;
        return monDirection;
	}

	private Vector2 HandleAim(Vector2 _screenPos)
	{
        Circle monContainer = keys[(int)KeyName.aim2].shape.c;
        Transform monCenter = keys[(int)KeyName.aim2].keySubZone;

        Vector2 delta = _screenPos - monContainer.center;

        float distanceFromCenter = delta.magnitude;

        Vector2 monDirection = delta.normalized;
        float monRange = monContainer.radius;

        Vector2 monPos = monContainer.center + monDirection * (Mathf.Min(distanceFromCenter, monRange));

        Vector3 monWorldPos = hudCamera.ScreenToWorldPoint(new Vector3(monPos.x, monPos.y, 1));

        monCenter.position = new Vector3(monWorldPos.x, monWorldPos.y, monCenter.position.z);

        if (distanceFromCenter < (monContainer.radius / 2))
        {
            tmove = false;
            return Vector2.zero;
        }

        tmove = true;
        return monDirection;
	}

	// **** 获取输入 ****
	public float verticalAxis() 
	{
		return this.vertical;
	}

	public float horizontalAxis()
	{
		return this.horizontal;
	}

	public float getAimingDeltaX()
	{
		return this.aimingDeltaX;
	}

	public float getAimingDeltaY()
	{
		return this.aimingDeltaY;
	}

	public bool isButtonDown(KeyName key)
	{
		return keys[(int)key].isKeyDown;
		
	}
	public bool isButtonPressing(KeyName key)
	{
		return keys[(int)key].isKeyPressing;
	}
	public bool isButtonUp(KeyName key)
	{
		return keys[(int)key].isKeyRelease;
	}

	/// <summary>
	/// The combined getters treat a second key as an alias: movLock counts as fire, movL as left
	/// and movR as right.
	/// </summary>
	public bool isButtonDown_Fire1()
	{
		return isButtonDown(KeyName.fire) || isButtonDown(KeyName.movLock);
	}

	public bool isButtonDown_Left()
	{
		return isButtonDown(KeyName.left) || isButtonDown(KeyName.movL);
	}

	public bool isButtonDown_Right()
	{
		return isButtonDown(KeyName.right) || isButtonDown(KeyName.movR);
	}

	public bool isButtonDown_Up()
	{
		return isButtonDown(KeyName.movU);
	}

	public bool isButtonDown_Down()
	{
		return isButtonDown(KeyName.movD);
	}

	public bool isButtonDown_Aim2()
	{
		return isButtonDown(KeyName.aim2);
	}


	public bool isButtonPressing_Fire1()
	{
		return isButtonPressing(KeyName.fire) || isButtonPressing(KeyName.movLock);
	}

	public bool isButtonPressing_Left()
	{
		return isButtonPressing(KeyName.left) || isButtonPressing(KeyName.movL);
	}

	public bool isButtonPressing_Right()
	{
		return isButtonPressing(KeyName.right) || isButtonPressing(KeyName.movR);
	}

	public bool isButtonPressing_Up()
	{
		return isButtonPressing(KeyName.movU);
	}

	public bool isButtonPressing_Down()
	{
		return isButtonPressing(KeyName.movD);
	}

	public bool isButtonPressing_Aim2()
	{
		return isButtonPressing(KeyName.aim2);
	}

	public bool isButtonUp_Fire1()
	{
		return isButtonUp(KeyName.fire) || isButtonUp(KeyName.movLock);
	}

	public bool isButtonUp_Left()
	{
		return isButtonUp(KeyName.left) || isButtonUp(KeyName.movL);
	}

	public bool isButtonUp_Right()
	{
		return isButtonUp(KeyName.right) || isButtonUp(KeyName.movR);
	}

	public bool isButtonUp_Up()
	{
		return isButtonUp(KeyName.movU);
	}

	public bool isButtonUp_Down()
	{
		return isButtonUp(KeyName.movD);
	}

	public bool isButtonUp_Aim2()
	{
		return isButtonUp(KeyName.aim2);
	}
}
