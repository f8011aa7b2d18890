/*
 * Keeps a camera rig (mTrans) behind a target and, once the target is idle, lets the player scroll
 * and pinch-zoom a free view that stays inside the level bounds. Start works out MaxDistance from
 * how much of the level the screen shows at the default distance. LateUpdate then does one of two
 * things each frame. While locked, it chases GetGoalPosition. While unlocked, it moves
 * mMoveTargetPos from input. GetGoalPosition and the free-scroll path both move the main game
 * camera to the candidate position for a moment, so boundOffset can measure the visible world
 * rectangle there, and then put the camera back. With rotateMap, x wraps around the level and the
 * rig's first child is passed to MainGame.SwitchTransform.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraScrolling : MonoBehaviour {
	/// <summary>
	/// Fraction of MaxDistance. Start uses it for the starting distance, and pinch zoom uses it as
	/// the upper clamp.
	/// </summary>
	private float FIXED_CAM_MAX_SIZE = 0.9f;
	   
	public Transform target;
    
    [HideInInspector]
    public Transform mTrans;
    [HideInInspector]
    public Transform mCamMainTrans;
    [HideInInspector]
    public Camera mCamMain;
    
    /// <summary>
    /// Pull-back along -z: the goal z is the target z minus this. Start, pinch zoom and
    /// multi-bullet framing all overwrite it.
    /// </summary>
    public float distance = 15f;
 	public Vector2 CamOffset = Vector2.zero;
    public float springiness = 4f;
    public float springnessMov = 10f;
    
    [HideInInspector]
    public bool LockZoom = false;
    /// <summary>
    /// True while the rig chases GetGoalPosition. It is cleared only once the rig is within 0.5
    /// units of the goal (sqrMagnitude &lt; 0.25) and UnLockCondition holds.
    /// </summary>
    [HideInInspector]
    public bool LockCamera = true;
		
    private bool lerp = true;
    
    /// <summary>
    /// Taken from the target in SetTarget and read by UnLockCondition.
    /// </summary>
    protected Agent ag;

    private RigidbodyInterpolation savedInterpolationSetting;
    
    private bool lastPinch = false;
    private float lastPinchZ;
    
    private float defaultDistance = 15f;
    private float MinDistance = 10f;
    private float MaxDistance = 50f;
    protected float saveDistance = 15f;
    
    /// <summary>
    /// World-unit margins on the level bounds: TopOffest is cut from the top, bottomOffest is added
    /// to the bottom, and sideOffset lets the view extend past each side.
    /// </summary>
    public float TopOffest = 385f;
    public float bottomOffest = 1f;
    public float sideOffset = 40f;

	/// <summary>
	/// In mode 1, SetTarget ignores calls and UnLockCondition is false. Multi-bullet framing in
	/// GetGoalPosition runs only in mode 0.
	/// </summary>
	private int mode = 0;

    public float GetMaxDistance()
    {
        return MaxDistance;
    }
    
	public float GetDefaultDistance()
	{
		return defaultDistance;
	}
	
    public void SetMode(int _mode)
    {
        mode = _mode;
    }
    
    [HideInInspector]
    public Vector3 mMoveTargetPos = Vector3.zero;
    
    public void SetLerp(bool _lerp)
    {
        lerp = _lerp;
    }
    
    void Awake() {
        mTrans = transform; 
    }
    
    void Start () {
        mCamMainTrans = GameCamera.main.transform; 
        mCamMain = GameCamera.main;
        
        mTrans.GetChild(0).localPosition = Vector3.one;
        mTrans.GetChild(0).localRotation = Quaternion.identity;
        
        // Centres the rig over the bounds, leaving out a 395-unit band at the top. Example: x
        // 0..100 and y 0..495 give width 100, height 100 and position (50, 50, -50).
        if (LevelAttributes.Instance && MainGame.Instance.IntroAnimObject == null)
        {
            float width = LevelAttributes.Instance.bounds.xMax - LevelAttributes.Instance.bounds.xMin;
            float height = LevelAttributes.Instance.bounds.yMax - LevelAttributes.Instance.bounds.yMin - 395;
            mTrans.position = new Vector3(width * 0.5f + LevelAttributes.Instance.bounds.xMin,
                                            height * 0.5f + LevelAttributes.Instance.bounds.yMin,
                                            -width * 0.5f);
        }

        defaultDistance = distance;

		if (LevelAttributes.Instance)
		{
			// Moves the camera to z = -defaultDistance for a moment, to measure how much world the
			// screen spans there. The saved z is restored afterwards.
			float saveZ = mCamMainTrans.position.z;
			
			mCamMainTrans.position = new Vector3(mCamMainTrans.position.x, mCamMainTrans.position.y, -defaultDistance);
			
			Vector3 rightTop = mCamMain.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, - mCamMainTrans.position.z));
			// The bottom edge uses rect.y so the part of the screen below the camera viewport is
			// left out.
			Vector3 leftBottom = mCamMain.ScreenToWorldPoint(new Vector3(0, mCamMain.rect.y*Screen.height, - mCamMainTrans.position.z));

			float screenWidth = (MainGame.Instance.IntroAnimObject != null) ? 28.27f : rightTop.x - leftBottom.x;
			// Distance per visible world unit. If the span grows in step with distance, as with a
			// perspective camera, level width times this is the distance at which the screen spans
			// the whole level. Example: distance 15 spanning 30 units gives 0.5, so a level 120
			// wide gives 60.
			float modifyDistanceX = defaultDistance / screenWidth;
			
			float levelWidth = LevelAttributes.Instance.bounds.xMax - LevelAttributes.Instance.bounds.xMin;
            if (MainGame.Instance.rotateMap && MainGame.Instance.IntroAnimObject == null)
            {
                levelWidth = levelWidth / 3.14f;
            }
			
			float screenHeight = (MainGame.Instance.IntroAnimObject != null) ? 12.42f : rightTop.y - leftBottom.y;			
			float modifyDistanceY = defaultDistance / screenHeight;
			
			float levelHeight = LevelAttributes.Instance.bounds.yMax - LevelAttributes.Instance.bounds.yMin - TopOffest - bottomOffest;	
            		
			MaxDistance = modifyDistanceX * (levelWidth);
			
			// Takes the smaller axis so the view never shows more than the level in either
			// direction.
			if (modifyDistanceY * levelHeight < MaxDistance)
			{
				MaxDistance = modifyDistanceY * levelHeight;
			}
			
			MaxDistance = MaxDistance - 1;//camera offset;
			
			LogManager.Log_Debug("MaxDistance = " + MaxDistance);
	
			mCamMainTrans.position = new Vector3(mCamMainTrans.position.x, mCamMainTrans.position.y, saveZ);
		}
        
        saveDistance = defaultDistance * 2.1f;
        distance = MaxDistance * FIXED_CAM_MAX_SIZE;

        // Picks the side margin from the starting distance. Example: 40 is not below 30 but is
        // below 42, giving 18.
        if (distance < 30)
        {
            sideOffset = 13f;
        }
        else if (distance < 42)
        {
            sideOffset = 18f;
        }
        else if (distance < 53)
        {
            sideOffset = 20f;
        }
        else
        {
            sideOffset = 31f;
        }
		
		// Outside the tutorial, the zoom range is the 13 units below MaxDistance.
		if (!(MainGame.Instance is MainTutorial))
		{
        	MinDistance = MaxDistance - 13;
		}
    }
    
   // used by other scripts to set the target at runtime
    public void SetTarget (Transform newTarget, bool snap) {
		// Mode 1 leaves the current target in place.
		if (mode == 1)
			return;
		
        if(target) {
            // find the rigidbody of the old target (if existing) and restore its interpolation setting
            Rigidbody rb = target.rigidbody;
            if(rb) {
                rb.interpolation = savedInterpolationSetting;
            }
        }
        
        target = newTarget;
        if(target) {
            // find the rigidbody of the new target (if presnt) and save its interpolation setting,
            // setting it to Interpolate instead
            Rigidbody rb = target.rigidbody;
            if(rb) {
                savedInterpolationSetting = rb.interpolation;
                rb.interpolation = RigidbodyInterpolation.Interpolate;
            }
            ag = target.GetComponent<Agent>();
        }
        else
        {
            ag = null;
        }
        
        // snap moves the rig to the goal at once instead of letting LateUpdate ease it there.
        if(snap) {
            mTrans.position = GetGoalPosition();
        }
        // Each new target locks the camera until it settles again.
        LockCamera = true;
    }
    
    public void SetTarget (Transform newTarget) {
        SetTarget(newTarget, false);
    }
    
    // find out who we're supposed to be looking at
    public Transform GetTarget () {
        return target;
    }
    
    /// <summary>
    /// True when there is no target, or when the agent is not charging, the reset button is up, and
    /// the agent is either not local or is standing still on the ground. Always false in mode 1.
    /// </summary>
    bool UnLockCondition()
    {
		if (mode == 1)
			return false;
		
        return (ag != null && 
				!ag.IsCharging() && 
				((!ag.isMine() || 
				!ag.pc.IsMoving() && 
				ag.pc.isGrounded()) &&
				!InputController.Instance.isButtonDown(InputController.ControllerButtons.Reset))) || target == null;
    }
	
	/// <summary>
	/// Returns the shift that keeps the view in bounds, measured at the main camera's current pose.
	/// The rectangle is sampled one unit nearer than the camera's distance to z = 0. Example: xMin
	/// 0, sideOffset 13, left edge at -20 gives offset.x = 7. The top check runs after the bottom
	/// check, so it wins if both fail.
	/// </summary>
	Vector3 boundOffset()
	{
		Vector3 offset = Vector3.zero;
		Vector3 rightTop = mCamMain.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, - mCamMainTrans.position.z - 1));
		Vector3 leftBottom = mCamMain.ScreenToWorldPoint(new Vector3(0, mCamMain.rect.y*Screen.height, - mCamMainTrans.position.z - 1));
        if (MainGame.Instance.rotateMap)
        {
            // With rotateMap, a rig past either x bound is shifted by the full level width so it
            // wraps to the other side.
            if (mTrans.position.x > LevelAttributes.Instance.bounds.xMax)
            {
                offset.x = LevelAttributes.Instance.bounds.xMin - LevelAttributes.Instance.bounds.xMax;
            }
            if (mTrans.position.x < LevelAttributes.Instance.bounds.xMin)
            {
                offset.x = LevelAttributes.Instance.bounds.xMax - LevelAttributes.Instance.bounds.xMin;
            }
        }
        else
        {
            if (leftBottom.x < LevelAttributes.Instance.bounds.xMin - sideOffset)
            {
                offset.x = LevelAttributes.Instance.bounds.xMin - sideOffset - leftBottom.x;
            }
            if (rightTop.x > LevelAttributes.Instance.bounds.xMax + sideOffset)//right
            {
                offset.x = LevelAttributes.Instance.bounds.xMax + sideOffset - rightTop.x;
            }
        }

        if (leftBottom.y < LevelAttributes.Instance.bounds.yMin + bottomOffest)
        {
            offset.y = LevelAttributes.Instance.bounds.yMin + bottomOffest - leftBottom.y;
        }
        if (rightTop.y > LevelAttributes.Instance.bounds.yMax - TopOffest)
        {
            offset.y = LevelAttributes.Instance.bounds.yMax - TopOffest - rightTop.y;
        }
        
        return offset;
	}

    void LateUpdate () {
        Vector3 goalPosition = GetGoalPosition();

        // Before the game starts, the camera always follows the goal, whatever the lock state.
        if(LockCamera || !MainGame.Instance.GameStart) {

            if(lerp) {
                mTrans.position = Vector3.Lerp(mTrans.position, goalPosition, Time.deltaTime * springiness);
            } else {
                mTrans.position = goalPosition;
            }
            
            // Unlocking is checked only once the rig is close to the goal.
            if((mTrans.position - goalPosition).sqrMagnitude < 0.25f)
            {
                if (UnLockCondition())
                    LockCamera = false;
            }
            
            mMoveTargetPos = goalPosition;
        } else {
            if(UnLockCondition()) {                
                
                // With rotateMap, the camera is moved to the rig before input is converted to
                // world units.
                if (MainGame.Instance.rotateMap)
                {
                    mCamMainTrans.position = mTrans.position;
                    mCamMainTrans.rotation = mTrans.rotation;
                }
                
                bool scroll = false;
                if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.ScrollScreen)) {
                    scroll = true;
                    Vector3 screenPos = new Vector3();
                    screenPos = InputController.Instance.getMoveVector();
                    
                    screenPos.z = - mCamMainTrans.position.z;                    

                    // Turns the screen-space move vector into a world-space delta at the camera's
                    // depth by subtracting the world point of the screen origin.
                    screenPos = mCamMain.ScreenToWorldPoint(screenPos) - mCamMain.ScreenToWorldPoint(new Vector3(0, 0, screenPos.z));
                    mMoveTargetPos.x += screenPos.x;
                    mMoveTargetPos.y += screenPos.y;
                }               
                
                if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.PinchScreen)
                    && LockZoom == false) 
                {
                    float moveSpeed = 1f;
                    if (scroll)
                    {
                        // Zooming is ten times slower while scrolling at the same time.
                        moveSpeed = 0.1f;
                    }
                    
                    Vector3 screenPos = new Vector3();
                    screenPos = InputController.Instance.getPinchVector();


                    lastPinchZ = distance; 

                    distance += screenPos.z * moveSpeed;
                    distance = Mathf.Clamp(distance, MinDistance, MaxDistance);
                    // The second clamp tightens the upper bound to FIXED_CAM_MAX_SIZE of
                    // MaxDistance.
                    distance = Mathf.Clamp(distance, MinDistance, MaxDistance * FIXED_CAM_MAX_SIZE);
                    
                    if (distance >= MaxDistance * FIXED_CAM_MAX_SIZE ||
                        distance <= MinDistance
                        )
                    {
                        GameUI.Instance.ShowStopIcon();
                    }
                    
                    // Keeps the world point under the pinch fixed. It finds that point at the old
                    // depth and at the new depth, then shifts the view by the difference.
                    screenPos.z = - lastPinchZ;
                    
                    Vector3 savePos = mCamMain.ScreenToWorldPoint(screenPos);

                     screenPos.z = - distance;

                     
                    Vector3 newPos = mCamMain.ScreenToWorldPoint(screenPos);
                    
                    savePos -= newPos;
                    
                    mMoveTargetPos.x -= savePos.x;
                    mMoveTargetPos.y -= savePos.y;
                    mMoveTargetPos.z = -distance;
                    
                    saveDistance = distance;
                    
                    lastPinch = true;
                }
                else
                {
                    lastPinch = false;
                }
                
                // Places the camera at the candidate position so boundOffset measures the view
                // there, then restores its pose.
                Vector3 camPos = mCamMainTrans.position;
                Quaternion camRot = mCamMainTrans.rotation;
                
                mCamMainTrans.position = mMoveTargetPos;
                
                mCamMainTrans.rotation = mTrans.rotation;
                
                mMoveTargetPos += boundOffset();
                
                mCamMainTrans.position = camPos;
                mCamMainTrans.rotation = camRot;

                // With rotateMap, the rig jumps straight to the target position. Otherwise it
                // eases there at springnessMov.
                if (MainGame.Instance.rotateMap)
                {
                    mTrans.position = mMoveTargetPos;
                }
                else
                {
                    mTrans.position = Vector3.Lerp(mTrans.position, mMoveTargetPos, Time.deltaTime * springnessMov);
                }
            } else {
                // Any loss of the unlock condition, such as the agent moving or charging, hands
                // control back to target following.
                LockCamera = true;
            }
        }

        if (MainGame.Instance.rotateMap)
        {
            if (target || MainGame.Instance.GameStart)
            {
                MainGame.Instance.SwitchTransform(mTrans.GetChild(0), mTrans.position, mTrans.rotation);
            }
        }
    }
    
    public Vector3 GetGoalPosition()
    {
        // Without a target, the goal is wherever the rig already is.
        if(!target)
            return mTrans.position;

        Agent ag = target.GetComponent<Agent>();
        Vector3 vTarget = target.position;
        
        // The empty branch keeps vTarget at the target's position while the game is running and
        // the agent is idle or local.
        if (!MainGame.Instance.GameEnd && ag && (!ag.IsCharging() || ag.isMine()) && MainGame.Instance.GameStart)
        {
            
        }
        else if (MainGame.Instance.multBulletPos.Count > 0 && mode == 0)
        {
        	// Frames every tracked bullet. It centres on the midpoint of the extreme positions on
        	// screen and scales distance by how much their spread is larger than the screen.
        	// Example: a spread of 1.5 screen widths multiplies distance by 1.5, then clamps it.
        	// The change to distance persists. Positions above the top margin are clamped down
        	// first, unless rotateMap is set.
        	float screenMinX = 9999.0f;
            float screenMinY = 9999.0f;
            float screenMaxX = -9999.0f;
            float screenMaxY = -9999.0f;

            float worldMinX = 9999.0f;
            float worldMinY = 9999.0f;
            float worldMaxX = -9999.0f;
            float worldMaxY = -9999.0f;

            float rate = 1.0f;

            vTarget = Vector3.zero;
            foreach (KeyValuePair<int, Vector3> pos in MainGame.Instance.multBulletPos)
            {
                Vector3 checkPos = pos.Value;
                if (checkPos.y > LevelAttributes.Instance.bounds.yMax - TopOffest && !MainGame.Instance.rotateMap)
                {
                    checkPos = new Vector3(checkPos.x,
                                           LevelAttributes.Instance.bounds.yMax - TopOffest,
                                           checkPos.z);
                }
                
                Vector3 screenPos = mCamMain.WorldToScreenPoint(checkPos);
                if (screenMinX > screenPos.x)
                {
                    screenMinX = screenPos.x;
                    worldMinX = checkPos.x;
                }
                if (screenMaxX < screenPos.x)
                {
                    screenMaxX = screenPos.x;
                    worldMaxX = checkPos.x;
                }
                if (screenMinY > screenPos.y)
                {
                    screenMinY = screenPos.y;
                    worldMinY = checkPos.y;
                }
                if (screenMaxY < screenPos.y)
                {
                    screenMaxY = screenPos.y;
                    worldMaxY = checkPos.y;
                }
            }
            
            vTarget = new Vector3((worldMinX + worldMaxX)/2.0f,
                                  (worldMinY + worldMaxY)/2.0f,
                                  0);

            float deltaW = (screenMaxX - screenMinX) / mCamMain.pixelWidth;
            if (deltaW > rate)
                rate = deltaW;
            
            // Height is measured against the viewport's share of the pixel height, without the
            // part below rect.y.
            float deltaH = (screenMaxY - screenMinY) / (mCamMain.pixelHeight * (1 - mCamMain.rect.y));
            if (deltaH > rate)
                rate = deltaH;

            distance = distance * rate;
            distance = Mathf.Clamp(distance, MinDistance, MaxDistance);
        }
        else
        {
            vTarget = target.position;
        }
        
        Vector3 goalPosition = vTarget + new Vector3(CamOffset.x, CamOffset.y, -distance);
        
        //check 
        Vector3 saveCamPos = mCamMainTrans.position;
        Quaternion saveCamRot = mCamMainTrans.rotation;
        
        // The camera is moved to the goal with the rig's rotation for a moment, so boundOffset
        // measures the view from there.
        mCamMainTrans.position = goalPosition;
        
        mCamMainTrans.rotation = mTrans.rotation;
        
        goalPosition += boundOffset();
        
        mCamMainTrans.position = saveCamPos;
        mCamMainTrans.rotation = saveCamRot;
        
        return goalPosition;
    }
}
