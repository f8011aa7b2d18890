/*
 * Answers the same InputController queries from GUI_AimBoard, again merged with keyboard keys.
 * Cursor, move and aim vectors come straight from GUI_AimBoard; only the pinch vector is derived
 * here. Each button method returns false while GUI_AimBoard.Instance tests false. Reset and
 * FreeAim compare frame numbers stored by GUI_AimBoard with Time.frameCount, which separates the
 * single frame of a change from the frames after it.
 */
using UnityEngine;

public class InputControllerMobile_NewController : InputController {

	public InputControllerMobile_NewController()
	{
	}
	public override Vector3 getCursorPosition()
	{
        return GUI_AimBoard.Instance.mousePosition;
	}
	
	public override Vector3 getLastCurPosition()
	{
		return GUI_AimBoard.Instance.lastMousePos;
	}
	
	public override Vector3 getMoveVector()
	{
		// GUI_AimBoard supplies the move vector already computed; this method only negates it.
		return -GUI_AimBoard.Instance.moveVector;
	}
	
	/// <summary>
	/// Measures a pinch like the ScreenPad controller, but x and y carry GUI_AimBoard's
	/// mousePosition and the touches expose pos and delta.
	/// </summary>
	public override Vector3 getPinchVector()
	{
        Vector3 pinchVector = Vector3.zero;
        if (GUI_AimBoard.Instance.availableTouches.Count != 2)
            return pinchVector;
        Vector3 lastPos0 = GUI_AimBoard.Instance.availableTouches[0].pos - GUI_AimBoard.Instance.availableTouches[0].delta;
        Vector3 lastPosr1 = GUI_AimBoard.Instance.availableTouches[1].pos - GUI_AimBoard.Instance.availableTouches[1].delta;
        Vector3 lastVector1 = (lastPosr1 - lastPos0);
        Vector3 currentVector1 = GUI_AimBoard.Instance.availableTouches[1].pos - GUI_AimBoard.Instance.availableTouches[0].pos;

        pinchVector = GUI_AimBoard.Instance.mousePosition;
        // The gap change is divided by 3 before the thresholds apply, so the gap must change by at
        // least 6 in a frame. A gap of 200 becoming 170 gives z = 10.
        pinchVector.z = (lastVector1.magnitude - currentVector1.magnitude)/3;
        float rAngle = Mathf.Abs(Vector3.Angle(GUI_AimBoard.Instance.availableTouches[0].delta, GUI_AimBoard.Instance.availableTouches[1].delta));
        // An angle under 5 degrees means the fingers moved together, and |z| under 2 is too small;
        // either case zeroes the whole vector.
        if (rAngle < 5.0f || Mathf.Abs(pinchVector.z) < 2.0f)
        {
            pinchVector = Vector3.zero;
        }
        return pinchVector;
	}
	
	public override Vector3 getAimVector()
	{
		return GUI_AimBoard.Instance.aimVector;
	}
	
	/// <summary>
	/// Down-edge check. F2 as Pause and Tab as Switch appear only here; isButtonPressing and
	/// isButtonUp read Switch from key 6.
	/// </summary>
	public override bool isButtonDown(ControllerButtons buttonName) 
	{
		bool bOn = false;
        if (!GUI_AimBoard.Instance)
            return bOn;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
            if (GUI_AimBoard.Instance.isButtonDown_Up() || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisDown:
            if (GUI_AimBoard.Instance.isButtonDown_Down() || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisLeft:
            bOn = GUI_AimBoard.Instance.isButtonDown_Left()
				  || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow);
			break;
		case ControllerButtons.AxisRight:
            bOn = GUI_AimBoard.Instance.isButtonDown_Right()
				  || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow);
			break;
		case ControllerButtons.Fire1:
            bOn = GUI_AimBoard.Instance.isButtonDown_Fire1();
			break;
		case ControllerButtons.Fire2:
			break;
		case ControllerButtons.Fire3:
			break;
		case ControllerButtons.Jump:
            bOn = GUI_AimBoard.Instance.isButtonDown_Fire1() || Input.GetKeyDown(KeyCode.Alpha8);
			break;
		case ControllerButtons.Esc:
			bOn = Input.GetKeyDown(KeyCode.Escape);
			break;
		case ControllerButtons.Pause:
            if (Input.GetKeyDown(KeyCode.F2))
            {
                bOn = true;
            }
			break;
		case ControllerButtons.Start:
			if(Input.GetKeyDown(KeyCode.Return))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.Reset:

			// Reset is true only while isReseting holds and isResetingUpTime equals the current
			// frame. The pressing and up checks use the same test, so all three report on that one
			// frame only.
			bOn = GUI_AimBoard.Instance.isReseting && GUI_AimBoard.Instance.isResetingUpTime == Time.frameCount;
            
			break;
		case ControllerButtons.FreeAim:
			// FreeAim is split by the stored frame: down while aiming with the stamp equal to this
			// frame, pressing while aiming on any other frame, and up while not aiming with the
			// stamp equal to this frame.
			bOn = GUI_AimBoard.Instance.isOnAim && GUI_AimBoard.Instance.isOnAimUpTime == Time.frameCount;
			break;
    
        case ControllerButtons.Switch:
            if(Input.GetKeyDown(KeyCode.Tab))
            {
                bOn = true;
            }
            
            break;
            
        case ControllerButtons.ScrollScreen:
            break;
		case ControllerButtons.Touched: 
            // Touched reports when the first listed touch is flagged touchBegan; an empty list
            // gives false.
            if (GUI_AimBoard.Instance.availableTouches.Count >= 1 && GUI_AimBoard.Instance.availableTouches[0].touchBegan)
				{					
                    bOn = true;
				}
			break;
        case ControllerButtons.Teleport:
            // Teleport reports down on every frame with exactly one touch, not only the first such
            // frame.
            if(GUI_AimBoard.Instance.availableTouches.Count == 1)
                bOn = true;
            break;
		default:
			break;
		}
		return bOn;
	}
	
	public override bool isButtonPressing(ControllerButtons buttonName)
	{
		bool bOn = false;
        if (!GUI_AimBoard.Instance)
            return bOn;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
            if (GUI_AimBoard.Instance.isButtonPressing_Up() || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisDown:
            if (GUI_AimBoard.Instance.isButtonPressing_Down() || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisLeft:
            bOn = GUI_AimBoard.Instance.isButtonPressing_Left()
				  || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
			break;
		case ControllerButtons.AxisRight:
            bOn = GUI_AimBoard.Instance.isButtonPressing_Right()
				  || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow);
			break;
		case ControllerButtons.Fire1:
            bOn = GUI_AimBoard.Instance.isButtonPressing_Fire1();
			break;
		case ControllerButtons.Fire2:
			break;
		case ControllerButtons.Fire3:
			break;
		case ControllerButtons.Jump:
            bOn = GUI_AimBoard.Instance.isButtonPressing_Fire1() || Input.GetKey(KeyCode.Alpha8);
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
			bOn = GUI_AimBoard.Instance.isReseting && GUI_AimBoard.Instance.isResetingUpTime == Time.frameCount;
			break;
		case ControllerButtons.FreeAim:
			bOn = GUI_AimBoard.Instance.isOnAim && (GUI_AimBoard.Instance.isOnAimUpTime != Time.frameCount);
			break;
    
        case ControllerButtons.Switch:
            if(Input.GetKey(KeyCode.Alpha6))
            {
                bOn = true;
            }
            break;
            
        case ControllerButtons.ScrollScreen:
            // ScrollScreen holds whenever GUI_AimBoard's move vector is nonzero, and PinchScreen
            // holds whenever getPinchVector passes its filters.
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
	/// Up-edge check, using Input.GetKeyUp for keys and GUI_AimBoard's up checks for touch buttons.
	/// </summary>
	public override bool isButtonUp(ControllerButtons buttonName)
	{
		bool bOn = false;
        if (!GUI_AimBoard.Instance)
            return bOn;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
            if (GUI_AimBoard.Instance.isButtonUp_Up() || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisDown:
            if (GUI_AimBoard.Instance.isButtonUp_Down() || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
			{
				bOn = true;
			}
			break;
		case ControllerButtons.AxisLeft:
            bOn = GUI_AimBoard.Instance.isButtonUp_Left() || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow);
			break;
		case ControllerButtons.AxisRight:
            bOn = GUI_AimBoard.Instance.isButtonUp_Right() || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow);
			break;
		case ControllerButtons.Fire1:
			bOn = GUI_AimBoard.Instance.isButtonUp_Fire1();
			break;
		case ControllerButtons.Fire2:
			break;
		case ControllerButtons.Fire3:
			break;
		case ControllerButtons.Jump:
            bOn = GUI_AimBoard.Instance.isButtonUp_Fire1() || Input.GetKeyUp(KeyCode.Alpha8);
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
			bOn = GUI_AimBoard.Instance.isReseting && GUI_AimBoard.Instance.isResetingUpTime == Time.frameCount;
			break;
		case ControllerButtons.FreeAim:
			bOn = !GUI_AimBoard.Instance.isOnAim && GUI_AimBoard.Instance.isOnAimUpTime == Time.frameCount;
			break;
        case ControllerButtons.Switch:
            bOn = Input.GetKeyUp(KeyCode.Alpha6);
            break;
            
        case ControllerButtons.ScrollScreen:
            break;
    case ControllerButtons.TeleportCancel:
			// TeleportCancel fires on release of the "Fire2" input button, on release of Escape,
			// or on any frame with two or more touches.
			if(Input.GetButtonUp("Fire2") || Input.GetKeyUp (KeyCode.Escape) || GUI_AimBoard.Instance.availableTouches.Count >= 2)
            bOn = true;
        break;
		default:
			break;
		}
		return bOn;
	}

}
