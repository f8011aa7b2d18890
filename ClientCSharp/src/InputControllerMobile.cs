/*
 * Mobile implementation of the input queries that answers most buttons from the touch state held
 * by ScreenPad.Instance rather than from the base class flags. The axis, Fire1 and Jump buttons
 * map onto the pad's left, right and Fire1 checks. Reset means every current touch is a double
 * tap, and FreeAim tests the cursor against aimRect. ScrollScreen depends on getMoveVector, which
 * yields a direction only while exactly two touches move. Buttons without a case return false.
 */
using UnityEngine;

public class InputControllerMobile : InputController
{
    public override Vector3 getCursorPosition()
    {
        return ScreenPad.Instance.mousePosition;
    }
    public override Vector3 getLastCurPosition()
    {
        return ScreenPad.Instance.lastMousePos;
    }

    public override Vector3 getMoveVector()
    {
        // Cursor movement since the last reading; it only gates the result below and is not
        // returned.
        Vector3 moveVector = getCursorPosition() - getLastCurPosition();
        Vector3 pinchVector = Vector3.zero;

        // Returns zero unless exactly two touches exist and the cursor moved more than one unit,
        // so a single finger never produces a vector.
        if (ScreenPad.Instance.availableTouches.Count != 2 || moveVector.magnitude <= 1f)
        {
            return pinchVector;
        }

        // Sums the frame deltas of both fingers: deltas (3,4) and (3,4) give (6,8), which
        // normalizes to (0.6,0.8), while opposite deltas cancel to zero.
        foreach (Touch touch in ScreenPad.Instance.availableTouches)
        {
            pinchVector += (Vector3)touch.deltaPosition;
        }

        pinchVector.z = 0;

        pinchVector = pinchVector.normalized;

        return pinchVector;
    }


    public override Vector3 getAimVector()
    {
        return Vector3.zero;
    }



    public override bool isButtonDown(ControllerButtons buttonName)
    {
        bool result = false;
        switch (buttonName)
        {
            case ControllerButtons.AxisLeft:
                result = ScreenPad.Instance.isButtonDown_Left();
                break;
            case ControllerButtons.AxisRight:
                result = ScreenPad.Instance.isButtonDown_Right();
                break;
            // AxisUp and AxisDown are not wired on mobile and stay false.
            case ControllerButtons.AxisUp:
                break;
            case ControllerButtons.AxisDown:
                break;
            case ControllerButtons.Fire1:
                // Fire1 counts only when the cursor is above 30% of screen height, for example y >
                // 240 on an 800-pixel screen; Jump below reads the same pad check without this
                // limit.
                result = ScreenPad.Instance.isButtonDown_Fire1() && getCursorPosition().y > Screen.height * 0.3f;
                break;
            case ControllerButtons.Fire2:
                break;
            case ControllerButtons.Fire3:
                break;
            case ControllerButtons.Jump:
                result = ScreenPad.Instance.isButtonDown_Fire1();
                break;
            case ControllerButtons.Esc:
                // Esc reports down on the frame the device back key, read as Escape, is pressed.
                result = Input.GetKeyDown(KeyCode.Escape);
                break;
            case ControllerButtons.Pause:
                break;
            case ControllerButtons.Start:
                break;
            case ControllerButtons.Reset:
                // True only when there is at least one touch and every touch has tapCount 2; a
                // single-tapped finger makes it false, and no touches leave it false.
                if (ScreenPad.Instance.availableTouches.Count >= 1)
                {
                    result = true;
                    foreach (Touch touch in ScreenPad.Instance.availableTouches)
                    {
                        if (touch.tapCount != 2)
                        {
                            result = false;
                        }
                    }
                }
                break;
            case ControllerButtons.FreeAim:
                // Down and pressing share this test, so FreeAim stays true on every frame the
                // cursor lies inside aimRect.
                if (aimRect.Contains(getCursorPosition()))
                {
                    result = true;
                }
                break;
            case ControllerButtons.Switch:
                break;

            case ControllerButtons.ScrollScreen:
                break;

            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Pressing mirrors isButtonDown, except that Fire1 has no height limit, Esc returns false and
    /// ScrollScreen is answered here.
    /// </summary>
    public override bool isButtonPressing(ControllerButtons buttonName)
    {
        bool result = false;
        switch (buttonName)
        {
            case ControllerButtons.AxisLeft:
                result = ScreenPad.Instance.isButtonPressing_Left();
                break;
            case ControllerButtons.AxisRight:
                result = ScreenPad.Instance.isButtonPressing_Right();
                break;
            case ControllerButtons.AxisUp:
                break;
            case ControllerButtons.AxisDown:
                break;
            case ControllerButtons.Fire1:
                result = ScreenPad.Instance.isButtonPressing_Fire1();
                break;
            case ControllerButtons.Fire2:
                break;
            case ControllerButtons.Fire3:
                break;
            case ControllerButtons.Jump:
                result = ScreenPad.Instance.isButtonPressing_Fire1();
                break;
            case ControllerButtons.Esc:
                break;
            case ControllerButtons.Pause:
                break;
            case ControllerButtons.Start:
                break;
            case ControllerButtons.Reset:
                if (ScreenPad.Instance.availableTouches.Count >= 1)
                {
                    result = true;
                    foreach (Touch touch in ScreenPad.Instance.availableTouches)
                    {
                        if (touch.tapCount != 2)
                        {
                            result = false;
                        }
                    }
                }
                break;
            case ControllerButtons.FreeAim:
                if (aimRect.Contains(getCursorPosition()))
                {
                    result = true;
                }
                break;

            case ControllerButtons.Switch:
                break;

            case ControllerButtons.ScrollScreen:
                // Reported while getMoveVector yields a direction, which means two touches, cursor
                // movement over one unit and deltas that don't cancel.
                if (getMoveVector() != Vector3.zero)
                {
                    result = true;
                }
                break;

            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Release mirrors the pad's up states for the axes, Fire1 and Jump; Reset uses the same
    /// double-tap test as the other two methods, so it can report down, pressing and up in the same
    /// frame.
    /// </summary>
    public override bool isButtonUp(ControllerButtons buttonName)
    {
        bool result = false;
        switch (buttonName)
        {
            case ControllerButtons.AxisLeft:
                result = ScreenPad.Instance.isButtonUp_Left();
                break;
            case ControllerButtons.AxisRight:
                result = ScreenPad.Instance.isButtonUp_Right();
                break;
            case ControllerButtons.AxisUp:
                break;
            case ControllerButtons.AxisDown:
                break;
            case ControllerButtons.Fire1:
                result = ScreenPad.Instance.isButtonUp_Fire1();
                break;
            case ControllerButtons.Fire2:
                break;
            case ControllerButtons.Fire3:
                break;
            case ControllerButtons.Jump:
                result = ScreenPad.Instance.isButtonUp_Fire1();
                break;
            case ControllerButtons.Esc:
                break;
            case ControllerButtons.Pause:
                break;
            case ControllerButtons.Start:
                break;
            case ControllerButtons.Reset:
                if (ScreenPad.Instance.availableTouches.Count >= 1)
                {
                    result = true;
                    foreach (Touch touch in ScreenPad.Instance.availableTouches)
                    {
                        if (touch.tapCount != 2)
                        {
                            result = false;
                        }
                    }
                }
                break;
            // FreeAim has no release state here and returns false.
            case ControllerButtons.FreeAim:
                break;

            case ControllerButtons.Switch:
                break;

            case ControllerButtons.ScrollScreen:
                break;

            default:
                break;
        }

        return result;
    }
}
