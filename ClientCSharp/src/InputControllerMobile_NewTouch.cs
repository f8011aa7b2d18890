/*
 * Turns touch-screen state from the TouchScreenController singleton, plus some keyboard keys, into
 * the cursor, gesture and button queries that InputController defines. The cursor, last cursor and
 * aim are read straight from the singleton. Two-finger gestures are split by the angle between the
 * fingers' frame deltas: under 5 degrees counts as a scroll and 5 or more as a pinch, so one frame
 * never yields both. Three switch methods answer the same ControllerButtons values for the press
 * frame, the held state and the release frame, and any value without a case returns false.
 * isButtonPressing also writes the sign of the singleton's aimPosition.x, so calling it changes
 * what getAimVector returns.
 */
using UnityEngine;

public class InputControllerMobile_NewTouch : InputController
{
    public InputControllerMobile_NewTouch()
    {
    }

    public override Vector3 getCursorPosition()
    {
        // The cursor is the singleton's tracked position, not Input.mousePosition, so it follows
        // touches.
        return TouchScreenController.Instance.mousePosition;
    }

    public override Vector3 getLastCurPosition()
    {
        return TouchScreenController.Instance.lastMousePos;
    }

    /// <summary>
    /// Returns a two-finger drag as a scroll vector. It returns zero unless exactly two touches are
    /// down, their shared center has moved, and the two fingers move in nearly the same
    /// direction.
    /// </summary>
    public override Vector3 getMoveVector()
    {
        // check mouse movement differace at center position
        Vector3 diff = (TouchScreenController.Instance.centerPosition - TouchScreenController.Instance.lastCenterPos);

        Vector3 moveVector = Vector3.zero;
        // A drag moves the center with the fingers, so a center shift under 0.1 is no drag.
        // Requiring exactly two touches keeps one-finger taps from scrolling.
        if (TouchScreenController.Instance.availableTouches.Count != 2
            || diff.magnitude < 0.1f)
        {
            return moveVector;
        }

        // Angle between the two fingers' movement this frame: both moving right gives about 0 and
        // passes, while fingers moving apart give about 180 and return zero.
        float inputAngle = Mathf.Abs(Vector3.Angle(TouchScreenController.Instance.availableTouches[0].deltaPosition, TouchScreenController.Instance.availableTouches[1].deltaPosition));
        if (inputAngle >= 5)
        {
            return moveVector;
        }

        // Summing the two deltas and scaling by -0.5 gives their average, reversed: deltas (10,4)
        // and (12,2) sum to (22,6) and return (-11,-3), so content follows the fingers as the view
        // moves the opposite way.
        foreach (var touch in TouchScreenController.Instance.availableTouches)
        {
            moveVector += (Vector3)touch.deltaPosition;
        }
        moveVector.z = 0;

        return moveVector * -0.5f;
    }

    /// <summary>
    /// Returns the change in distance between two touches in z only: previous distance minus
    /// current distance, so fingers closing from 200 to 150 pixels apart give z = 50 and spreading
    /// gives a negative z.
    /// </summary>
    public override Vector3 getPinchVector()
    {
        Vector3 pinchVector = Vector3.zero;
        if (TouchScreenController.Instance.availableTouches.Count != 2)
        {
            return pinchVector;
        }

        // Each touch's previous-frame position is rebuilt by subtracting this frame's delta from
        // its current position.
        Vector3 t1_lastPosition = TouchScreenController.Instance.availableTouches[0].position - TouchScreenController.Instance.availableTouches[0].deltaPosition;
        Vector3 t2_lastPosition = TouchScreenController.Instance.availableTouches[1].position - TouchScreenController.Instance.availableTouches[1].deltaPosition;

        Vector3 diff = t2_lastPosition - t1_lastPosition;

        Vector3 curDiff = TouchScreenController.Instance.availableTouches[1].position - TouchScreenController.Instance.availableTouches[0].position;

        // This is the inverse of getMoveVector's angle test, so fingers moving nearly in parallel
        // are treated as a scroll and give no pinch.
        float inputAngle = Mathf.Abs(Vector3.Angle(TouchScreenController.Instance.availableTouches[0].deltaPosition, TouchScreenController.Instance.availableTouches[1].deltaPosition));
        if (inputAngle < 5)
        {
            return pinchVector;
        }

        pinchVector.z = diff.magnitude - curDiff.magnitude;
        return pinchVector;
    }

    public override Vector3 getAimVector()
    {
        // aimPosition is a mutable field; isButtonPressing forces its x sign while left or right
        // is held.
        return TouchScreenController.Instance.aimPosition;
    }

    /// <summary>
    /// True only on the frame a button goes down; Fire2, Fire3, Pause and ScrollScreen always
    /// return false here.
    /// </summary>
    public override bool isButtonDown(ControllerButtons buttonName)
    {
        bool buttonPressed = false;
        switch (buttonName)
        {
            case ControllerButtons.AxisUp:
                if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisDown:
                if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisLeft:
                if (TouchScreenController.Instance.isButtonDown_Left() || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisRight:
                if (TouchScreenController.Instance.isButtonDown_Right() || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    buttonPressed = true;
                }
                break;
            // Fire1 ignores presses whose cursor y is not above 30% of the screen height: at 1080
            // pixels the cursor y must exceed 324.
            case ControllerButtons.Fire1:
                if (TouchScreenController.Instance.isButtonDown_Fire1()
                    && getCursorPosition().y > Screen.height * 0.3f)
                {
                    buttonPressed = true;
                }
                break;
            // Touched reads the same touch button as Fire1 but without the height limit.
            case ControllerButtons.Touched:
                if (TouchScreenController.Instance.isButtonDown_Fire1())
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Fire2:
                break;
            case ControllerButtons.Fire3:
                break;
            // Jump shares the Fire1 touch button, so a single tap can report Jump and Touched
            // together.
            case ControllerButtons.Jump:
                if (TouchScreenController.Instance.isButtonDown_Fire1() || Input.GetKeyDown(KeyCode.Alpha8))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Esc:
                // Esc reports pressed on the frame the Escape key goes down.
                buttonPressed = Input.GetKeyDown(KeyCode.Escape);
                break;
            case ControllerButtons.Pause:
                break;
            case ControllerButtons.Start:
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    buttonPressed = true;
                }
                break;
            // With any touches down, Reset is true only if every touch has tapCount 2, so two
            // fingers where one tapped once give false. With no touches it falls back to Escape,
            // which isButtonDown also reports as Esc.
            case ControllerButtons.Reset:
                if (TouchScreenController.Instance.availableTouches.Count >= 1)
                {
                    buttonPressed = true;
                    foreach (var touch in TouchScreenController.Instance.availableTouches)
                    {
                        if (touch.tapCount != 2)
                        {
                            buttonPressed = false;
                        }
                    }
                }
                else
                {
                    buttonPressed = Input.GetKeyDown(KeyCode.Escape);
                }
                break;
            // FreeAim calls back into this method for Fire1, so it keeps the 30% height limit.
            case ControllerButtons.FreeAim:
                if (isButtonDown(ControllerButtons.Fire1))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Switch:
                if (Input.GetKeyDown(KeyCode.Alpha6))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.ScrollScreen:
                break;
        }
        return buttonPressed;
    }

    /// <summary>
    /// True for every frame a button stays held, unlike isButtonDown and isButtonUp.
    /// </summary>
    public override bool isButtonPressing(ControllerButtons buttonName)
    {
        bool buttonPressed = false;
        switch (buttonName)
        {
            case ControllerButtons.AxisUp:
                if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisDown:
                if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisLeft:
                if (TouchScreenController.Instance.isButtonPressing_Left() || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    buttonPressed = true;
                    // Holding left forces aim x negative while keeping its size: 3 becomes -3 and
                    // -3 stays -3. Holding right below forces it positive.
                    TouchScreenController.Instance.aimPosition.x = -Mathf.Abs(TouchScreenController.Instance.aimPosition.x);
                }
                break;
            case ControllerButtons.AxisRight:
                if (TouchScreenController.Instance.isButtonPressing_Right() || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    buttonPressed = true;
                    TouchScreenController.Instance.aimPosition.x = Mathf.Abs(TouchScreenController.Instance.aimPosition.x);
                }
                break;
            case ControllerButtons.Fire1:
                if (TouchScreenController.Instance.isButtonPressing_Fire1())
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Fire2:
                break;
            case ControllerButtons.Fire3:
                break;
            case ControllerButtons.Jump:

                if (TouchScreenController.Instance.isButtonPressing_Fire1() || Input.GetKey(KeyCode.Alpha8))
                {
                    buttonPressed = true;
                }
                break;
            // Holding Escape is never reported here, though isButtonDown reports Esc on the press
            // frame.
            case ControllerButtons.Esc:
                break;
            case ControllerButtons.Pause:
                break;
            case ControllerButtons.Start:
                if (Input.GetKey(KeyCode.Return))
                {
                    buttonPressed = true;
                }
                break;
            // The touch branch of Reset does not depend on press or release phase, so the same
            // double tap gives the same result in all three button methods.
            case ControllerButtons.Reset:
                if (TouchScreenController.Instance.availableTouches.Count >= 1)
                {
                    buttonPressed = true;
                    foreach (var touch in TouchScreenController.Instance.availableTouches)
                    {
                        if (touch.tapCount != 2)
                        {
                            buttonPressed = false;
                        }
                    }
                }
                else
                {
                    buttonPressed = Input.GetKey(KeyCode.Escape);
                }
                break;
            case ControllerButtons.FreeAim:
                // Held FreeAim follows held Fire1, which has no height limit, unlike the press
                // case.
                if (isButtonPressing(ControllerButtons.Fire1))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Switch:
                if (Input.GetKey(KeyCode.Alpha6))
                {
                    buttonPressed = true;
                }
                break;
            // ScrollScreen and PinchScreen are held whenever the gesture methods return a nonzero
            // value; PinchScreen has a case only in this method.
            case ControllerButtons.ScrollScreen:
                {
                    if (getMoveVector() != Vector3.zero)
                    {
                        buttonPressed = true;
                    }
                }
                break;
            case ControllerButtons.PinchScreen:
                {
                    if (getPinchVector().z != 0)
                    {
                        buttonPressed = true;
                    }

                }
                break;
        }
        return buttonPressed;
    }

    /// <summary>
    /// True only on the frame a button is released.
    /// </summary>
    public override bool isButtonUp(ControllerButtons buttonName)
    {
        bool buttonPressed = false;
        switch (buttonName)
        {
            case ControllerButtons.AxisUp:
                if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisDown:
                if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisLeft:
                if (TouchScreenController.Instance.isButtonUp_Left() || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.AxisRight:
                if (TouchScreenController.Instance.isButtonUp_Right() || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Fire1:
                if (TouchScreenController.Instance.isButtonUp_Fire1())
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Fire2:
                break;
            case ControllerButtons.Fire3:
                break;
            case ControllerButtons.Jump:
                if (TouchScreenController.Instance.isButtonUp_Fire1() || Input.GetKeyUp(KeyCode.Alpha8))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Esc:
                break;
            case ControllerButtons.Pause:
                break;
            case ControllerButtons.Start:
                if (Input.GetKeyUp(KeyCode.Return))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.Reset:
                if (TouchScreenController.Instance.availableTouches.Count >= 1)
                {
                    buttonPressed = true;
                    foreach (var touch in TouchScreenController.Instance.availableTouches)
                    {
                        if (touch.tapCount != 2)
                        {
                            buttonPressed = false;
                        }
                    }
                }
                else
                {
                    // With no touches, Reset's release follows the Escape key going up.
                    buttonPressed = Input.GetKeyUp(KeyCode.Escape);
                }
                break;
            case ControllerButtons.FreeAim:
                // FreeAim never reports a release here.
                break;
            case ControllerButtons.Switch:
                if (Input.GetKeyUp(KeyCode.Alpha6))
                {
                    buttonPressed = true;
                }
                break;
            case ControllerButtons.ScrollScreen:
                break;
        }
        return buttonPressed;
    }
}
