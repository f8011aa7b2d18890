/*
 * Turns ScreenPad touch state and some keyboard keys into the answers to InputController's
 * per-frame queries. The cursor, move and pinch vectors are read or derived from
 * ScreenPad.Instance, which no method checks for null. The three button methods share one pattern.
 * isButtonDown pairs ScreenPad's down checks with Input.GetKeyDown, isButtonPressing pairs its
 * pressing checks with Input.GetKey, and isButtonUp pairs its up checks with Input.GetKeyUp.
 * Two-finger gestures reach the ScrollScreen and PinchScreen pressing checks through getMoveVector
 * and getPinchVector.
 */
using UnityEngine;

public class InputControllerMobile_New : InputController {

	public InputControllerMobile_New()
	{
	}
	public override Vector3 getCursorPosition()
	{
        return ScreenPad.Instance.mousePosition;
	}
	
	public override Vector3 getLastCurPosition()
	{
		return ScreenPad.Instance.lastMousePos;
	}
	
	/// <summary>
	/// Two-finger drag: returns this frame's shift of ScreenPad's center point, negated. It gives
	/// zero when the touch count is not exactly two, when either touch has ended or been canceled,
	/// or when the center did not move.
	/// </summary>
	public override Vector3 getMoveVector()
	{
        Vector3 moveVector = Vector3.zero;
        if (ScreenPad.Instance.availableTouches.Count != 2)
            return moveVector;
        else 
        {
            if (ScreenPad.Instance.availableTouches[0].phase == TouchPhase.Canceled || ScreenPad.Instance.availableTouches[0].phase == TouchPhase.Ended
                || ScreenPad.Instance.availableTouches[1].phase == TouchPhase.Canceled || ScreenPad.Instance.availableTouches[1].phase == TouchPhase.Ended 
                || ScreenPad.Instance.centerPosition == ScreenPad.Instance.lastCenterPos)
                return moveVector;
            else
            {
                // Example: lastCenterPos (100,200,0) and centerPosition (110,190,0) give
                // (10,-10,0), which is returned as (-10,10,0).
                moveVector = ScreenPad.Instance.centerPosition - ScreenPad.Instance.lastCenterPos;
                return -moveVector;
                
            }
        }
	}
	
	/// <summary>
	/// Pinch: x and y carry ScreenPad's center position, and z carries how much the gap between the
	/// two fingers shrank this frame. Any touch count other than two yields zero.
	/// </summary>
	public override Vector3 getPinchVector()
	{
        Vector3 pinchVector = Vector3.zero;
        if (ScreenPad.Instance.availableTouches.Count != 2)
            return pinchVector;
        // Each finger's previous position is its current position minus this frame's delta. The
        // Vector2 touch values widen to Vector3 with z set to 0.
        Vector3 lastPos0 = ScreenPad.Instance.availableTouches[0].position - ScreenPad.Instance.availableTouches[0].deltaPosition;
        Vector3 lastPosr1 = ScreenPad.Instance.availableTouches[1].position - ScreenPad.Instance.availableTouches[1].deltaPosition;
        Vector3 lastVector1 = (lastPosr1 - lastPos0);
        Vector3 currentVector1 = ScreenPad.Instance.availableTouches[1].position - ScreenPad.Instance.availableTouches[0].position;

        pinchVector = ScreenPad.Instance.centerPosition;
        // A positive z means the fingers closed. A gap of 200 last frame and 180 now gives z = 20,
        // while spreading the fingers gives a negative z.
        pinchVector.z = lastVector1.magnitude - currentVector1.magnitude;
        // Vector3.Angle lies between 0 and 180 degrees. Under 5 degrees means both fingers moved
        // nearly the same way, and a gap change under 2 is also dropped; either case returns zero.
        float rAngle = Mathf.Abs( Vector3.Angle(ScreenPad.Instance.availableTouches[0].deltaPosition, ScreenPad.Instance.availableTouches[1].deltaPosition));
        if (rAngle < 5.0f || Mathf.Abs(pinchVector.z) < 2.0f)
        {
            return Vector3.zero;
        }
        return pinchVector;
	}
	
	public override Vector3 getAimVector()
	{
		return Vector3.zero;
	}
	
	/// <summary>
	/// Reports a button on the frame it goes down, from ScreenPad's own check or from a key pressed
	/// this frame. Cases left empty, and buttons not listed, report false.
	/// </summary>
	public override bool isButtonDown(ControllerButtons buttonName) 
	{
		bool bOn = false;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
			if(ScreenPad.Instance.isButtonDown_Up() || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisDown:
			if(ScreenPad.Instance.isButtonDown_Down() || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisLeft:
			bOn = ScreenPad.Instance.isButtonDown_Left()
				  || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow);
			break;
		case ControllerButtons.AxisRight:
			bOn = ScreenPad.Instance.isButtonDown_Right()
				  || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow);
			break;
		// Fire1 counts only when the cursor is above the lowest 30% of the screen. Screen y grows
		// upward, so on a 1000-pixel-high screen y must exceed 300.
		case ControllerButtons.Fire1:
            bOn = ScreenPad.Instance.isButtonDown_Fire1() && (getCursorPosition().y > Screen.height * 0.3f);

			break;
		case ControllerButtons.Fire2:
			break;
		case ControllerButtons.Fire3:
			break;
		case ControllerButtons.Jump:
            // Jump uses ScreenPad's Fire1 touch check, so a Fire1 press also reports Jump, as does
            // key 8.
            bOn = ScreenPad.Instance.isButtonDown_Fire1() || Input.GetKeyDown(KeyCode.Alpha8);
			break;
		case ControllerButtons.Esc:
			// Esc reports down when the keyboard Escape key is pressed this frame.
			bOn = Input.GetKeyDown(KeyCode.Escape);
			break;
		case ControllerButtons.Pause:
			break;
		case ControllerButtons.Start:
			if(Input.GetKeyDown(KeyCode.Return))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.Reset:
			
            // With touches present, Reset needs every touch to have a tapCount of exactly 2; one
            // touch with any other count makes it false. With no touches it falls back to the
            // Escape key.
            if (ScreenPad.Instance.availableTouches.Count >= 1)
            {
                bOn = true;
                foreach (Touch tch in ScreenPad.Instance.availableTouches)
                {
                    if (tch.tapCount != 2)
                        bOn = false;
                }
            }
            else
            {
                bOn = Input.GetKeyDown(KeyCode.Escape);
            }
			break;
		case ControllerButtons.FreeAim:
			break;
    
        case ControllerButtons.Switch:
            if(Input.GetKeyDown(KeyCode.Alpha6))
            {
                bOn = true;
            }
            
            break;
            
        case ControllerButtons.ScrollScreen:
            break;
		case ControllerButtons.Touched: 
				// Touched reports on the frame isButtonUp detects a FreeAim release. That case of
				// isButtonUp does not call back into isButtonDown, so this does not recurse.
				if (isButtonUp (ControllerButtons.FreeAim)) {					
					bOn = true;
				}
			break;
		default:
			break;
		}
		return bOn;
	}
	
	/// <summary>
	/// Level check for buttons held this frame, using Input.GetKey for keys. Unlike isButtonDown,
	/// Fire1 here has no screen-height limit and Esc never reports.
	/// </summary>
	public override bool isButtonPressing(ControllerButtons buttonName)
	{
		bool bOn = false;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
            if (ScreenPad.Instance.isButtonPressing_Up()
                || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisDown:
            if (ScreenPad.Instance.isButtonPressing_Down()
                || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisLeft:
            bOn = ScreenPad.Instance.isButtonPressing_Left()
				  || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
			break;
		case ControllerButtons.AxisRight:
            bOn = ScreenPad.Instance.isButtonPressing_Right()
				  || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow);
			break;
		case ControllerButtons.Fire1:
            bOn = ScreenPad.Instance.isButtonPressing_Fire1();
			break;
		case ControllerButtons.Fire2:
			break;
		case ControllerButtons.Fire3:
			break;
		case ControllerButtons.Jump:
            bOn = ScreenPad.Instance.isButtonPressing_Fire1() || Input.GetKey(KeyCode.Alpha8);
			break;
		case ControllerButtons.Esc:
			break;
		case ControllerButtons.Pause:
			break;
		case ControllerButtons.Start:
			if(Input.GetKey(KeyCode.Return))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.Reset:
			
            if (ScreenPad.Instance.availableTouches.Count >= 1)
            {
                bOn = true;
                foreach (Touch tch in ScreenPad.Instance.availableTouches)
                {
                    if (tch.tapCount != 2)
                        bOn = false;
                }
            }
            else 
            {
                bOn = Input.GetKey(KeyCode.Escape);
            }
			break;
		case ControllerButtons.FreeAim:
            // FreeAim is held while exactly one touch is down and the cursor lies inside aimRect.
            if (aimRect.Contains(getCursorPosition()) && ScreenPad.Instance.availableTouches.Count == 1)
            {
                bOn = true;
            }
			break;
    
        case ControllerButtons.Switch:
            if(Input.GetKey(KeyCode.Alpha6))
            {
                bOn = true;
            }
            break;
            
        case ControllerButtons.ScrollScreen:
            // ScrollScreen and PinchScreen count as held on any frame where the gesture vectors
            // pass their filters. getPinchVector returns zero unless |z| is at least 2, so any
            // nonzero z means the pinch passed.
            if (getMoveVector() != Vector3.zero)
            {
                bOn = true;
            }
            break;
        case ControllerButtons.PinchScreen:
            if (getPinchVector().z != 0)
            {
                bOn = true;
            }
            break;
		default:
			break;
		}
		return bOn;
	}
	
	/// <summary>
	/// Edge check for a release this frame, using Input.GetKeyUp for keys and ScreenPad's up checks
	/// for touch buttons.
	/// </summary>
	public override bool isButtonUp(ControllerButtons buttonName)
	{
		bool bOn = false;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
            if (ScreenPad.Instance.isButtonUp_Up() || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisDown:
            if (ScreenPad.Instance.isButtonUp_Down() || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisLeft:
            bOn = ScreenPad.Instance.isButtonUp_Left() || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow);
			break;
		case ControllerButtons.AxisRight:
            bOn = ScreenPad.Instance.isButtonUp_Right() || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow);
			break;
		case ControllerButtons.Fire1:
			bOn = ScreenPad.Instance.isButtonUp_Fire1();
			break;
		case ControllerButtons.Fire2:
			break;
		case ControllerButtons.Fire3:
			break;
		case ControllerButtons.Jump:
            bOn = ScreenPad.Instance.isButtonUp_Fire1()|| Input.GetKeyUp(KeyCode.Alpha8);
			break;
		case ControllerButtons.Esc:
			break;
		case ControllerButtons.Pause:
			break;
		case ControllerButtons.Start:
			if(Input.GetKeyUp(KeyCode.Return))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.Reset:
			
            // Same tap-count rule as in isButtonDown; with no touches, Escape must be released
            // this frame.
            if (ScreenPad.Instance.availableTouches.Count >= 1)
            {
                bOn = true;
                foreach (Touch tch in ScreenPad.Instance.availableTouches)
                {
                    if (tch.tapCount != 2)
                        bOn = false;
                }
            }
            else 
            {
                bOn = Input.GetKeyUp(KeyCode.Escape);
            }
			break;
		case ControllerButtons.FreeAim:
            if (aimRect.Contains(getCursorPosition()) && ScreenPad.Instance.availableTouches.Count == 1)
            {
                // The touch must lie within 5 units of the cursor position, so a finger far from
                // where the cursor was taken does not count as a FreeAim release.
                if ((getCursorPosition() - (Vector3)ScreenPad.Instance.availableTouches[0].position).magnitude <= 5)
                {
                    // Only the Ended phase counts, so a held or moving finger is not a release.
                    if (ScreenPad.Instance.availableTouches[0].phase == TouchPhase.Ended)
                    bOn = true;
                }
            }
			break;
        case ControllerButtons.Switch:
            bOn = Input.GetKeyUp(KeyCode.Alpha6);
            break;
            
        case ControllerButtons.ScrollScreen:
            break;

		default:
			break;
		}
		return bOn;
	}

}
