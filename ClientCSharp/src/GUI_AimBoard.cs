/*
 * Drives the aim board shown over the active player. SetPosition hides or places it at the
 * gunpoint (or at the ghost when the player is dead), sets the aim arrow's angle and shows the
 * previous shot's arrow. On mobile, Awake wires touch buttons to handlers that store a pressed
 * flag plus the frame it changed, and the isButtonDown/Pressing/Up queries compare that frame with
 * Time.frameCount. Dragging the aim control runs UpdateFirePower, which splits each drag into
 * charging power along the pull line or rotating the aim across it. The gesture pad keeps a list
 * of touches whose average gives mousePosition and moveVector. Hide clears every press flag and
 * the aim visuals.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUI_AimBoard : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; OnAim reaches the board through it.
	/// </summary>
	public static GUI_AimBoard Instance;
	
	/// <summary>
	/// -1 hides the board through SetType; 1 and 2 pick the colour and sprite set.
	/// </summary>
	private int mType = -1;
	private int mTypeControl = 0;
	
	[SerializeField] private NGUIPanel  mPanel;
	/// <summary>
	/// Index 0 is used for type 2 and index 1 for type 1, so at least two entries are needed.
	/// </summary>
	[SerializeField] private Color[] 	mColors;
	
	[SerializeField] private NGUISprite Board;
	
	[SerializeField] private NGUISprite Arrow;
	[SerializeField] private NGUISprite ArrowLine;
	[SerializeField] private NGUISprite ArrowLast;
	[SerializeField] private NGUISprite ArrowLastLine;
	[SerializeField] private NGUISprite ArrowMobile;
	[SerializeField] private NGUIFilledSprite ArrowPowerMobile;
	[SerializeField] private NGUIFilledSprite ArrowPowerBGMobile;
	[SerializeField] private NGUIFilledSprite ArrowLastPowerMobile;
	[SerializeField] private NGUISprite ArrowLastMobile;
	[SerializeField] private NGUILabel ArrowPower;
	[SerializeField] private NGUILabel ArrowPowerTitle;
	[SerializeField] private NGUISprite ArrowPowerBG;
	[SerializeField] private NGUILabel HintPower;
	[SerializeField] private NGUILabel HintPowerTitle;
	[SerializeField] private NGUISprite HintPowerBG;
	[SerializeField] private NGUISprite ArrowFinger;
	[SerializeField] private NGUISprite ArrowFingerLine;
	
	[SerializeField] private Transform ArrowTrans;
	[SerializeField] private Transform ArrowLastTrans;
	[SerializeField] private Transform ControllerTrans;
	[SerializeField] private Transform mGlowVFX;
	
	[SerializeField] private XUIButton mControlAim;
	[SerializeField] private XUIButton mControlMovL;
	[SerializeField] private XUIButton mControlMovR;
	[SerializeField] private XUIButton mControlMovU;
	[SerializeField] private XUIButton mControlMovD;
	[SerializeField] private XUIButton mControlFire;
	[SerializeField] private XUIButton mControlGesture;
	
	[SerializeField] private Transform mTrans;
	[SerializeField] private Transform mAimTrans;
	
	/// <summary>
	/// Screen-pixel margin for clamping the controller in UpdateControllerPos, and the base for the
	/// fire thresholds and the edge band in OnAimPressing.
	/// </summary>
	public Vector2 mSize;
	
	// phantom touches
	[HideInInspector] public List<NGUICamera.MouseOrTouch> availableTouches = new List<NGUICamera.MouseOrTouch>();
	/// <summary>
	/// Parallel to availableTouches: the same index refers to the same touch, and GetTouch and
	/// RemoveTouch always change both lists together.
	/// </summary>
	[HideInInspector] public List<int> availableTouchesID = new List<int>();
	[HideInInspector] public Vector3 mousePosition = Vector3.zero;
	[HideInInspector] public Vector3 lastMousePos = Vector3.zero;
	
	// aim control
	[HideInInspector] public Vector2 aimVector = Vector2.zero;
	/// <summary>
	/// aimVector from the previous UpdateFirePower call.
	/// </summary>
	[HideInInspector] public Vector2 aimVectorLast = Vector2.zero;
	/// <summary>
	/// Controller-to-finger screen offset from the previous call; its length is the baseline that
	/// pull distance is measured against.
	/// </summary>
	[HideInInspector] public Vector2 aimVectorLastInput = Vector2.zero;
	/// <summary>
	/// Change of the averaged gesture position; set only while exactly one finger is down.
	/// </summary>
	[HideInInspector] public Vector3 moveVector = Vector3.zero;
	[HideInInspector] public Vector3 pinchVector = Vector3.zero;
	
	[SerializeField] private Animation guideAnimation;
	[SerializeField] private MeshRenderer guideRenderer;
	
#region debug
	/// <summary>
	/// Tuning values filled in by InitDebug during Awake; kAimD and kAimMin set how much of a
	/// sideways drag turns the aim.
	/// </summary>
	float kAimD;
	float kAimMin;
	
	float kFireD;
	float kFireMin;
	float kFireA1;
	float kFireA2;
	float kFireS1;
	float kFireS2;
	float kFireT;
	float kFireTMax;
	float kFireDegree;
	float kFireCharge;
	float kFireChargePressing;
#endregion
	
	/// <summary>
	/// Set from the player in SetPosition; fire power only changes while it is true.
	/// </summary>
	[HideInInspector] private bool canShoot = false;
	
	[HideInInspector] public bool isOnAim = false;
	/// <summary>
	/// Each UpTime field holds the frame in which its paired flag last changed; the query methods
	/// compare it with the current frame.
	/// </summary>
	[HideInInspector] public int isOnAimUpTime = 0;
	[HideInInspector] public bool isOnLeft = false;
	[HideInInspector] public int isOnLeftUpTime = 0;
	[HideInInspector] public bool isOnRight = false;
	[HideInInspector] public int isOnRightUpTime = 0;
	[HideInInspector] public bool isOnUp = false;
	[HideInInspector] public int isOnUpUpTime = 0;
	[HideInInspector] public bool isOnDown = false;
	[HideInInspector] public int isOnDownUpTime = 0;
	[HideInInspector] public bool isOnFire = false;
	[HideInInspector] public int isOnFireUpTime = 0;
	[HideInInspector] public bool isReseting = false;
	[HideInInspector] public int isResetingUpTime = 0;
	
	/// <summary>
	/// Kept in 0..1; labels show it times 70.
	/// </summary>
	[HideInInspector] public float firePower = 0f;
	
	/// <summary>
	/// realtimeSinceStartup at the last lastMousePos snapshot; no new snapshot is taken while the
	/// timer reads the same value.
	/// </summary>
	private float lastUpdate;
	
	private bool showGlowVFX = false;
	private bool hintEnabled = false;
	/// <summary>
	/// Starts true so that the first HideGuideFire really stops the animation; GuideFirePhy and
	/// GuideFireMagic only play when it is false.
	/// </summary>
	private bool isGuideEnabled = true;

	void Awake()
	{
		Instance = this;
		
		InitDebug();
		
		// Mobile gets touch delegates and a 90x90 margin; standalone keeps the serialized mSize
		// and hides the whole touch controller.
		if (InputController.controlType == InputController.ControllerType.Mobile)
		{
			mSize = new Vector2(90,90);
			mControlAim.AddPressDelegate(OnAim);
			mControlAim.AddDragDelegate(OnAimMove);
			mControlAim.AddPressingDelegate(OnAimPressing);
			mControlMovL.AddPressDelegate(OnLeft);
			mControlMovR.AddPressDelegate(OnRight);
			mControlMovU.AddPressDelegate(OnUp);
			mControlMovD.AddPressDelegate(OnDown);
			mControlFire.AddPressDelegate(OnFire);
			mControlGesture.AddPressDelegate(OnFinger);
			mControlGesture.AddDragDelegate(OnMove);
			mControlGesture.AddDoubleClickDelegate(OnReset);
			
			// The standalone arrows and board stay off on mobile, which draws ArrowMobile and the
			// filled power sprites.
			Arrow.enabled = false;
			ArrowLast.enabled = false;
			ArrowLastLine.enabled = false;
			Board.enabled = false;
		}
		else
		{
			NGUITools.SetActive(ControllerTrans.gameObject, false);
			mPanel.Refresh();
		}
	}

	void OnDestroy()
	{
		Instance = null;
	}
	
	public void SetType(int type)
	{
		mType = type;
		
		if (type == -1)
		{
			Hide(true);
		}
		else
		{
			switch (type)
			{
			case 2:
				Board.color = mColors[0];
				Arrow.spriteName = "AimPhyArrow";
				ArrowLine.spriteName = "AimPhyLine";
				ArrowLast.spriteName = "AimPhyArrow";
				ArrowLastLine.spriteName = "AimPhyLine";
				ArrowPowerMobile.color = mColors[0];
				break;
			
			case 1:
				Board.color = mColors[1];
				Arrow.spriteName = "AimMagArrow";
				ArrowLine.spriteName = "AimMagLine";
				ArrowLast.spriteName = "AimMagArrow";
				ArrowLastLine.spriteName = "AimMagLine";
				ArrowPowerMobile.color = mColors[1];
				break;
			
			// Any other value hides the board, though mType still stores it.
			default:
				Hide(true);
				break;
			}
		}
	}

	public Vector3 GetPosition()
	{
		return mTrans.position;
	}

	/// <summary>
	/// Decides whether the board shows for pl, draws the last-shot arrow and moves the board to the
	/// player's gunpoint or ghost.
	/// </summary>
	public void SetPosition (Player pl)
	{
		bool check_hide = false;
		if (InputController.controlType == InputController.ControllerType.Mobile)
		{
			// On mobile a dead player who is not current stays visible, so the ghost can still be
			// steered.
			check_hide = pl.teleportControl || MainGame.Instance.GameEnd
				|| (MainGame.Instance.cur_player != pl && pl.health > 0);
		}
		else
		{
			// sqrMagnitude 0.09 means a speed above 0.3 hides the board; standalone also hides
			// after the shot and when dead.
			check_hide = pl.pc.GetVelocity().sqrMagnitude > 0.09f || pl.shooted
				|| pl.teleportControl || MainGame.Instance.GameEnd
				|| MainGame.Instance.cur_player != pl || pl.health <= 0;
		}
		
		if (check_hide)
		{
			Hide(true);
			return;
		}
		
		canShoot = !pl.shooted;
		// After the shot the aim control stops taking presses.
		mControlAim.isEnabled = !pl.shooted;
		
		Hide(false);
		if (pl.lastPower > 0f && pl.health > 0)
		{
			if (InputController.controlType == InputController.ControllerType.Mobile)
			{
				// lastPower is read on a 0..5 scale: lastPower 2.5 gives fill 0.5 and a line width
				// of 400 + 600 = 1000. The y and z scale come from ArrowLine.
				ArrowLastPowerMobile.fillAmount = pl.lastPower / 5f;
				Vector3 s = ArrowLine.transform.localScale;
				s.x = 400f + 1200*pl.lastPower/5f;
				ArrowLastLine.transform.localScale = s;
			}
			else
				ArrowLast.enabled = true;
			ArrowLastTrans.right = pl.lastDir;
			ArrowLastLine.enabled = true;
			if (InputController.controlType == InputController.ControllerType.Mobile)
			{
				// The fire button is offered only when a previous shot exists and the aim control
				// is not held.
				NGUITools.SetActive(mControlFire.gameObject, !isOnAim);
			}
		}
		else
		{
			if (InputController.controlType == InputController.ControllerType.Mobile)
			{
				ArrowLastPowerMobile.enabled = false;
				ArrowLastLine.enabled = false;
			}
			else
			{
				ArrowLast.enabled = false;
				ArrowLastLine.enabled = false;
			}
			if (InputController.controlType == InputController.ControllerType.Mobile)
			{
				NGUITools.SetActive(mControlFire.gameObject, false);
			}
		}
		// Dead player: arrows off and the board follows the ghost instead of the gunpoint.
		if (pl.health <= 0) {
			canShoot = false;
			mControlAim.isEnabled = false;
			
			Arrow.enabled = false;
			ArrowLine.enabled = false;
			ArrowLast.enabled = false;
			ArrowLastLine.enabled = false;
			
			Vector3 v = MainGame.Instance.GetNewVec(pl.MyGhost.mTrans.position.x, pl.MyGhost.mTrans.position.y, pl.MyGhost.mTrans.position.z);
			// Projects through the game camera to screen, then back through the UI camera, placing
			// the board 59 units in front of the UI camera.
			Vector3 tmp = GameCamera.mainUI.ScreenToWorldPoint(GameCamera.main.WorldToScreenPoint(v));
			tmp.z = GameCamera.mainUI.transform.position.z + 59f;
			mTrans.position = tmp;
			
			if (InputController.controlType == InputController.ControllerType.Mobile)
			{
				NGUITools.SetActive(mControlMovU.gameObject, true);
				NGUITools.SetActive(mControlMovD.gameObject, true);
				NGUITools.SetActive(mControlFire.gameObject, false);
				// Only the ghost path pushes the controller away from the screen edges.
				UpdateControllerPos();
			}
		}
		else
		{
			NGUITools.SetActive(mControlMovU.gameObject, false);
			NGUITools.SetActive(mControlMovD.gameObject, false);
			if (InputController.controlType == InputController.ControllerType.Standalone)
			{
				Arrow.enabled = true;
				ArrowLine.enabled = true;
			}
			
			Vector3 gunpoint = pl.GetGunpoint();
			Vector3 v = MainGame.Instance.GetNewVec(gunpoint.x, gunpoint.y, gunpoint.z);
			Vector3 tmp = GameCamera.mainUI.ScreenToWorldPoint(GameCamera.main.WorldToScreenPoint(v));
			tmp.z = GameCamera.mainUI.transform.position.z + 59f;
			mTrans.position = tmp;
			
			// Facing left turns the board 180 degrees and negates the arrow's x, so CurAimAngle 30
			// gives the direction (-0.866, 0.5).
			bool next = pl.pc.GetDirection().x < 0;
			if (next)
				mAimTrans.rotation = Quaternion.Euler(0, 0, 180);
			else
				mAimTrans.rotation = Quaternion.identity;

			ArrowTrans.right = new Vector3(Mathf.Cos(pl.CurAimAngle*Mathf.Deg2Rad) * (next ? -1 : 1), Mathf.Sin(pl.CurAimAngle*Mathf.Deg2Rad), 0);
			
			if (InputController.controlType == InputController.ControllerType.Mobile)
			{
				ArrowMobile.transform.parent.right = ArrowTrans.right;
			}
			
			// The guide animation sits at the same screen spot but with z at 0.
			tmp.z = 0;
			guideAnimation.transform.parent.position = tmp;
		}
		
		// A living player's controller goes back to its anchor, undoing any edge offset from the
		// ghost path.
		if (InputController.controlType == InputController.ControllerType.Mobile && pl.health > 0)
		{
			ControllerTrans.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Clears every press flag and the move vector when hiding, so no held button survives into the
	/// next show.
	/// </summary>
	public void Hide(bool _hide)
	{
		mPanel.enabled = !_hide;
		if (InputController.controlType == InputController.ControllerType.Mobile)
		{
			NGUITools.SetActive(mControlFire.gameObject, !_hide);
			NGUITools.SetActive(ControllerTrans.gameObject, !_hide);
			// Glow shows only after a Glow call has set showGlowVFX, and only while the board is
			// visible.
			NGUITools.SetActive(mGlowVFX.gameObject, showGlowVFX && !_hide);
		}
		if (_hide)
		{
			isOnAim = false;
			isOnLeft = false;
			isOnRight = false;
			isOnUp = false;
			isOnDown = false;
			isOnFire = false;
			isReseting = false;
			
			moveVector = Vector3.zero;
			
			UpdateAimVisible(false);
			HideGuideFire();
		}
	}
	
	/// <summary>
	/// Keeps the controller at least mSize pixels from the screen edges. With mSize.x 90 and the
	/// board at x 30, min is 60 and the controller shifts right to x 90; at width - 20 it shifts
	/// left 70 to width - 90.
	/// </summary>
	private void UpdateControllerPos()
	{
		Vector3 pos = GameCamera.mainUI.WorldToScreenPoint (mTrans.position);
		Vector3 v = Vector3.zero;
		bool reset = false;
		float min = mSize.x - pos.x;
		if (min >= 0) {
			v.x += min;
			reset = true;
		} else {
			min = mSize.x + (pos.x - Screen.width);
			if (min >= 0) {
				v.x -= min;
				reset = true;
			}
		}
		// The bottom edge is measured from the game camera's viewport bottom, not from the screen
		// bottom.
		float min1 = mSize.y - (pos.y - Screen.height * GameCamera.main.rect.yMin);
		if (min1 >= 0) {
			v.y += min1;
			reset = true;
		} else {
			min1 = mSize.y + (pos.y - Screen.height);
			if (min1 >= 0) {
				v.y -= min1;
				reset = true;
			}
		}
		
		if (reset)
		{
			ControllerTrans.position = GameCamera.mainUI.ScreenToWorldPoint(pos + v);
		}
		else
		{
			ControllerTrans.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Press or release of the aim control; stamps the frame so UpdateFirePower can tell the press
	/// frame apart.
	/// </summary>
	private void OnAim(GameObject go, bool isOn)
	{
		isOnAim = isOn;
		isOnAimUpTime = Time.frameCount;
		// Cleared so the press-frame update does not reuse the last drag delta.
		deltaV = Vector2.zero;
		
		if (canShoot)
		{
			UpdateFirePower();
			UpdateAimVisible(isOn);
        }
		else
		{
		}
		
        // Tutorial on mobile: the finger guide hides while aiming, and on a release with no power
        // it shows the guide for the current tutorial step.
        if (MainGame.Instance is MainTutorial && InputController.controlType == InputController.ControllerType.Mobile)
        {
            if (GUI_AimBoard.Instance.isOnAim)
            {
                GUI_AimBoard.Instance.HideGuideFire();
            }
            else if (firePower <= 0f)
            {
                switch (((MainTutorial)MainGame.Instance).stateflag)
                {
                    case MainTutorial.States.eStateFireMagic:
                        GUI_AimBoard.Instance.GuideFireMagic();
                        break;

                    case MainTutorial.States.eStateFirePhysic:
                        GUI_AimBoard.Instance.GuideFirePhy();
                        break;

                    default:
                        GUI_AimBoard.Instance.HideGuideFire();
                        break;
                }
            }
        }
	}
	
	private Vector2 deltaV = Vector2.zero;
	private void OnAimMove(GameObject go, Vector2 v)
	{
		// Stores the drag delta that UpdateFirePower uses to choose between charging and turning.
		deltaV = v;
		if (canShoot)
		{
			UpdateFirePower();
		}
		else
		{
		}
	}
	
	/// <summary>
	/// While the held finger is within 30% of mSize.x of a screen edge (27 px with 90), power
	/// charges at kFireChargePressing / 70 = 0.2 per second, full in 5 s. On a 1920-wide screen, x
	/// = 1900 gives |1900 - 960| = 940 &gt;= 933, so it charges.
	/// </summary>
	private void OnAimPressing(GameObject go)
	{
		if (canShoot)
		{
			Vector2 np = NGUICamera.currentTouch.pos;
			float nd = mSize.x * 0.3f;
			if (Mathf.Abs(np.x - Screen.width / 2.0f) >= Screen.width / 2.0f - nd
			    || Mathf.Abs(np.y - Screen.height / 2.0f) >= Screen.height / 2.0f - nd)
			{
				firePower = Mathf.Clamp01(firePower + kFireChargePressing/ 70*Time.deltaTime);
				
				ArrowPowerMobile.fillAmount = firePower;
				// Power from 0.01 to just under 1/70 would print 0, so it shows "1".
				if (firePower > 0.01f && firePower < 1f / 70)
					ArrowPower.text = "1";
				else
					ArrowPower.text = ((int)(firePower*70)).ToString();
				// Depth 6 or 4 sets whether the last-shot fill is drawn over or under the current
				// fill.
				if (ArrowPowerMobile.fillAmount > ArrowLastPowerMobile.fillAmount)
				{
					ArrowLastPowerMobile.depth = 6;
				}
				else
				{
					ArrowLastPowerMobile.depth = 4;
				}
				if (InputController.controlType == InputController.ControllerType.Mobile)
				{
					Vector3 s = ArrowLine.transform.localScale;
					// Line width grows from 400 at zero power to 1600 at full.
					s.x = 400f + 1200*firePower;
					ArrowLine.transform.localScale = s;
				}
			}
		}
	}
	
	private void UpdateFirePower()
	{
		aimVectorLast = aimVector;
		// After the negation, aimVector points from the finger to the controller, away from the
		// pull.
		aimVector = NGUICamera.lastTouchPosition - (Vector2)GameCamera.mainUI.WorldToScreenPoint(ControllerTrans.position);
		aimVector *= -1;
		
		//do not tap, dragging may still calculate tap
		if (!isOnAim && isOnAimUpTime != Time.frameCount)
		{
			// Release outside its own frame: all power and baselines reset.
			firePower = 0;
			aimVectorLast = Vector3.zero;
			aimVectorLastInput = Vector3.zero;
			return;
		}
		
		// for calculate drag
		if (isOnAim && isOnAimUpTime == Time.frameCount)
		{
			firePower = 0;
			aimVectorLast = Vector3.zero;
			aimVectorLastInput = Vector3.zero;
			aimVectorLastInput = aimVector;
		}
		
		// Drags under one pixel return early, so aimVector keeps this call's raw value and the UI
		// is not updated.
		if (deltaV.magnitude < 1)
		{
			return;
		}
		
		// An angle near 0 or 180 means the finger moved along the pull line and charges power; any
		// other angle turns the aim.
		float angle = Mathf.Abs(Vector2.Angle(-aimVectorLast, deltaV));
		// t falls from 2 at zero power to 1 at full, so the charging cone narrows from 32 to 16
		// degrees.
		float t = (2 - firePower);
		if (angle <= kFireCharge * t || angle >= 180 - kFireCharge * t)
		{
			// kA scales pulling and kS pushing back. At zero power kA clamps to 1 and kS to 1.12;
			// at power 0.5 kA is 0.75.
			float kA = Mathf.Clamp(kFireA1 - firePower, kFireA2, 1f);
			float kS = Mathf.Clamp(kFireS1 - firePower, kFireS2, 1.12f);
			
			float L = aimVector.magnitude - aimVectorLastInput.magnitude;
			L *= L > 0 ? kA : kS;
			// Charging starts only once the finger is past mSize.x * kFireT (40.5 px), then
			// continues. At power 0.5 an 18 px pull gives 18 * 0.75 / 180 = +0.075.
			if (aimVector.magnitude > mSize.x * kFireT || firePower > 0f)
			{
				firePower += (L / (mSize.x * kFireTMax));
			}
			firePower = Mathf.Clamp01(firePower);
			
			// The direction stays frozen while power changes.
			aimVector = aimVectorLast;
		}
		else
		{
			// kd is the share of the turn applied: 1 - 1/3 = 0.667 at zero power, 1 - 1/15 = 0.933
			// at full.
			float kCase = (firePower * kAimMin + 1f);
			float kd = 1f - 1 / (kAimD * kCase);
			if (aimVectorLast.magnitude >= 1)
			{	
				// The aim turns only when the new direction is further from the last aim than the
				// previous finger offset was; otherwise it holds.
				float t1 = Vector2.Angle(aimVectorLast, aimVector);
				float t2 = Vector2.Angle(aimVectorLast, aimVectorLastInput);
				if (t1 > t2)
				{
					aimVector = Quaternion.Slerp (Quaternion.identity, Quaternion.FromToRotation(aimVectorLast, aimVector), kd) * aimVectorLast;
				}
				else
				{
					aimVector = aimVectorLast;
				}
			}
		}
		// The new baseline for the next call's pull length and angle checks.
		aimVectorLastInput = (Vector2)GameCamera.mainUI.WorldToScreenPoint(ControllerTrans.position) - NGUICamera.lastTouchPosition;
		
		
		ArrowPowerMobile.fillAmount = firePower;
		if (firePower > 0.01f && firePower < 1f / 70)
			ArrowPower.text = "1";
		else
			ArrowPower.text = ((int)(firePower*70)).ToString();
		if (ArrowPowerMobile.fillAmount > ArrowLastPowerMobile.fillAmount)
		{
			ArrowLastPowerMobile.depth = 6;
		}
		else
		{
			ArrowLastPowerMobile.depth = 4;
		}
		if (InputController.controlType == InputController.ControllerType.Mobile)
		{
			Vector3 s = ArrowLine.transform.localScale;
			s.x = 400f + 1200*firePower;
			ArrowLine.transform.localScale = s;
		}
		
		Vector3 pos = ArrowFinger.transform.localPosition;
		// Subtracting the projected screen origin turns the screen offset into a UI-space length,
		// scaled by 40 to place the finger marker.
		pos.x = ( GameCamera.mainUI.ScreenToWorldPoint(aimVectorLastInput) - GameCamera.mainUI.ScreenToWorldPoint(Vector3.zero) ).magnitude*40;
		ArrowFinger.transform.localPosition = pos;
		pos = ArrowFingerLine.transform.localScale;
		pos.x = ArrowFinger.transform.localPosition.x;
		ArrowFingerLine.transform.localScale = pos;
		// Points the finger marker back toward the finger.
		ArrowFinger.transform.parent.right = -aimVectorLastInput.normalized;
		
		pos = ArrowPower.transform.parent.localPosition;
		// Puts the power label on the side of the aim's x at ±160, and flips its y against the
		// aim's y while keeping the magnitude.
		pos.x = 160 * (aimVector.x > 0 ? 1 : -1);
		pos.y = Mathf.Abs(pos.y) * (aimVector.y > 0 ? -1 : 1);
		ArrowPower.transform.parent.localPosition = pos;
		
		if (hintEnabled)
		{
			pos = HintPower.transform.parent.localPosition;
			pos.x = Mathf.Abs(pos.x) * (aimVector.x > 0 ? 1 : -1);
			HintPower.transform.parent.localPosition = pos;
		}
	}
	
	/// <summary>
	/// ArrowFingerLine stays off in both states. Left and right movement are disabled while aiming.
	/// </summary>
	private void UpdateAimVisible(bool isOn)
	{
		ArrowMobile.enabled = isOn;
		ArrowPowerMobile.enabled = isOn;
		ArrowPowerBGMobile.enabled = isOn;
		ArrowLastPowerMobile.enabled = isOn;
		ArrowPower.enabled = isOn;
		ArrowPowerBG.enabled = isOn;
		ArrowPowerTitle.enabled = isOn;
		ArrowFinger.enabled = isOn;
		ArrowFingerLine.enabled = false;
		ArrowLine.enabled = isOn;
		
		mControlMovL.isEnabled = !isOn;
		mControlMovR.isEnabled = !isOn;
		
		HintPower.enabled = isOn && hintEnabled;
		HintPowerTitle.enabled = isOn && hintEnabled;
		HintPowerBG.enabled = isOn && hintEnabled;
	}
	
	/// <summary>
	/// Direction and fire handlers store the pressed state and the frame it changed.
	/// </summary>
	private void OnLeft(GameObject go, bool isOn)
	{
		isOnLeft = isOn;
		isOnLeftUpTime = Time.frameCount;
	}
	
	private void OnRight(GameObject go, bool isOn)
	{
		isOnRight = isOn;
		isOnRightUpTime = Time.frameCount;
	}
	
	private void OnUp(GameObject go, bool isOn)
	{
		isOnUp = isOn;
		isOnUpUpTime = Time.frameCount;
	}
	
	private void OnDown(GameObject go, bool isOn)
	{
		isOnDown = isOn;
		isOnDownUpTime = Time.frameCount;
	}
	
	private void OnFire(GameObject go, bool isOn) 
	{
		isOnFire = isOn;
		isOnFireUpTime = Time.frameCount;
	}
	
	/// <summary>
	/// Only Hide clears isReseting in this class.
	/// </summary>
	private void OnReset(GameObject go)
	{
		isReseting = true;
		isResetingUpTime = Time.frameCount;
	}
	
	/// <summary>
	/// Ignores the drag delta and uses the averaged touch position, so moveVector is non-zero only
	/// with exactly one finger down.
	/// </summary>
	private void OnMove(GameObject go, Vector2 v)
	{
		UpdateMousePos();
		
		if (availableTouches.Count == 1)
		{
			moveVector = mousePosition - lastMousePos;
		}
		else
		{
			moveVector = Vector3.zero;
		}
	}
	
	private void OnFinger(GameObject go, bool isOn)
	{
		if (isOn)
		{
			GetTouch();
		}
		else
		{
			RemoveTouch(NGUICamera.currentTouchID);
		}
		UpdateMousePos();
	}
	
	/// <summary>
	/// Averages all tracked touches; with none, mousePosition falls back to lastMousePos so the
	/// next move produces no jump.
	/// </summary>
	private void UpdateMousePos()
	{
		if (lastUpdate != Time.realtimeSinceStartup)
		{
			lastUpdate = Time.realtimeSinceStartup;
			lastMousePos = mousePosition;
		}
		
		Vector2 v = Vector2.zero;
		if (availableTouches.Count >= 1)
		{
			foreach (var x in availableTouches)
			{
				v += x.pos;
			}
			
			mousePosition = v / availableTouches.Count;
		}
		else
		{
			mousePosition = lastMousePos;
		}
		
		moveVector = Vector3.zero;
		pinchVector = Vector3.zero;
	}
	
	private void GetTouch()
	{
		// A touch ID already in the list is not added again.
		if (!availableTouchesID.Contains(NGUICamera.currentTouchID))
		{
			availableTouches.Add(NGUICamera.currentTouch);
			availableTouchesID.Add(NGUICamera.currentTouchID);
		}
	}
	
	private void RemoveTouch(int id)
	{
		// An unknown ID clears both lists, resynchronising them after a missed release.
		int index = availableTouchesID.FindIndex(x => {return x == id;});
		if (index >= 0)
		{
			availableTouchesID.RemoveAt(index);
			availableTouches.RemoveAt(index);
		}
		else
		{
			availableTouches.Clear();
			availableTouchesID.Clear();
		}
	}
	
	/// <summary>
	/// Down holds only in the press frame, Pressing on later frames while held, and Up only in the
	/// release frame. A press at frame 100 reads Down at 100 and Pressing from 101; a release at
	/// 150 reads Up at 150.
	/// </summary>
	public bool isButtonDown_Fire1()
	{
		return isOnFire && Time.frameCount == isOnFireUpTime;
	}
	
	public bool isButtonDown_Left()
	{
		return isOnLeft && Time.frameCount == isOnLeftUpTime;
	}
	
	public bool isButtonDown_Right()
	{
		return isOnRight && Time.frameCount == isOnRightUpTime;
	}
	
	public bool isButtonDown_Up()
	{
		return isOnUp && Time.frameCount == isOnUpUpTime;
	}
	
	public bool isButtonDown_Down()
	{
		return isOnDown && Time.frameCount == isOnDownUpTime;
	}
	
	public bool isButtonPressing_Fire1()
	{
		return isOnFire && Time.frameCount != isOnFireUpTime;
	}
	
	public bool isButtonPressing_Left()
	{
		return isOnLeft && Time.frameCount != isOnLeftUpTime;
	}
	
	public bool isButtonPressing_Right()
	{
		return isOnRight && Time.frameCount != isOnRightUpTime;
	}
	
	public bool isButtonPressing_Up()
	{
		return isOnUp && Time.frameCount != isOnUpUpTime;
	}
	
	public bool isButtonPressing_Down()
	{
		return isOnDown && Time.frameCount != isOnDownUpTime;
	}
	
	public bool isButtonUp_Fire1()
	{
		return !isOnFire && Time.frameCount == isOnFireUpTime;
	}
	
	public bool isButtonUp_Left()
	{
		return !isOnLeft && Time.frameCount == isOnLeftUpTime;
	}
	
	public bool isButtonUp_Right()
	{
		return !isOnRight && Time.frameCount == isOnRightUpTime;
	}
	
	public bool isButtonUp_Up()
	{
		return !isOnUp && Time.frameCount == isOnUpUpTime;
	}
	
	public bool isButtonUp_Down()
	{
		return !isOnDown && Time.frameCount == isOnDownUpTime;
	}
	
	public void HideGlow()
	{
		// Parks the glow 1500 units below the board and clears the flag that Hide checks.
		NGUITools.SetActive(mGlowVFX.gameObject, false);
		mGlowVFX.parent = transform;
		mGlowVFX.localPosition = Vector3.down * 1500;
		showGlowVFX = false;
	}
	
	/// <summary>
	/// Reparents the glow onto a button but does not activate it; it appears at the next
	/// Hide(false) on mobile.
	/// </summary>
	public void GlowFire()
	{
		mGlowVFX.parent = mControlAim.transform;
		mGlowVFX.localPosition = new Vector3(0, 0, -5);
		showGlowVFX = true;
	}
	
	public void GlowLeft()
	{
		mGlowVFX.parent = mControlMovL.transform;
		mGlowVFX.localPosition = new Vector3(0, 0, -5);
		showGlowVFX = true;
	}
	
	public void GlowRight()
	{
		mGlowVFX.parent = mControlMovR.transform;
		mGlowVFX.localPosition = new Vector3(0, 0, -5);
		showGlowVFX = true;
	}
	
	/// <summary>
	/// Starts the physical-shot finger animation, only if no guide is already showing.
	/// </summary>
	public void GuideFirePhy()
	{
		if (!isGuideEnabled)
		{
			guideAnimation.Play("FingerF1");
			guideRenderer.enabled = true;
			isGuideEnabled = true;
		}
	}
	
	public void GuideFireMagic()
	{
		if (!isGuideEnabled)
		{
			guideAnimation.Play("FingerF2");
			guideRenderer.enabled = true;
			isGuideEnabled = true;
		}
	}
	
	/// <summary>
	/// Clearing the clip keeps a later Play from resuming the old animation.
	/// </summary>
	public void HideGuideFire()
	{
		if (isGuideEnabled)
		{
			isGuideEnabled = false;
			guideAnimation.Stop();
			guideAnimation.clip = null;
			guideRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// power uses the same 0..1 scale as firePower; the hint shows only while aiming, and
	/// UpdateAimVisible toggles it later.
	/// </summary>
	public void ShowHint(float power)
	{
		if (power > 0f)
		{
			hintEnabled = true;
			HintPower.text = string.Format("{0}", (int)(power*70));
			HintPower.enabled = isOnAim;
			HintPowerTitle.enabled = isOnAim;
			HintPowerBG.enabled = isOnAim;
		}
		else
		{
			hintEnabled = false;
			HintPower.enabled = false;
			HintPowerTitle.enabled = false;
			HintPowerBG.enabled = false;
		}
	}
	
	/// <summary>
	/// Fills in the tuning values; it runs from Awake before any input arrives.
	/// </summary>
	private void InitDebug()
	{
		kAimD = 3;
		kAimMin = 4;
		
		kFireD = 2;
		kFireMin = 2;
		kFireA1 = 1.2f;
		kFireA2 = 0.75f;
		kFireS1 = 1.3f;
		kFireS2 = 0.8f;
		kFireT = 0.45f;
		kFireTMax = 2f;
		kFireCharge = 16; //angle check
		kFireDegree = 82;
		kFireChargePressing = 14;
	}
}
