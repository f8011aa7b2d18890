/*
 * Abstract base for input queries, reached through the static Instance property, which builds one
 * concrete controller on first use according to controlType and then clears the shared button
 * flags. SetControlType drops the cached instance when the type changes, so the next Instance read
 * builds the other kind. Every virtual query here returns a zero vector or false, and subclasses
 * override the ones they support.
 */
using UnityEngine;

public abstract class InputController
{
    public enum ControllerButtons { AxisLeft, AxisRight, AxisUp, AxisDown, Fire1, Fire2, Fire3, Jump, Esc, Pause, Start, Reset, Switch, FreeAim, ScrollScreen, PinchScreen, Touched, ButtonCount , Teleport, TeleportCancel};
    /// <summary>
    /// Standalone is an alias of PC, so the two compare equal.
    /// </summary>
    public enum ControllerType { PC, Mobile, Standalone = PC }
    public static ControllerType controlType = ControllerType.PC;

    private static InputController ins = null;
    protected static Vector3 cursorPosition = Vector3.zero;
    protected static Vector3 moveVector = Vector3.zero;
    protected static Vector3 aimVector = Vector3.zero;
    /// <summary>
    /// One flag for each enum value before ButtonCount, shared by every instance and set back to
    /// false by Reset.
    /// </summary>
    protected static bool[] isDown = new bool[(int)ControllerButtons.ButtonCount];

    public static InputController Instance
    {
        get
        {
            if (ins == null)
            {
                if (controlType == ControllerType.Mobile)
                {
                    ins = new InputControllerMobile_NewController();
                    controlType = ControllerType.Mobile;
                }
                else
                {
                    ins = new InputControllerPC_New();
                    controlType = ControllerType.PC;
                }
                Reset();
            }

            return ins;
        }
    }


    public static void Reset()
    {
        for (int i = 0; i < isDown.Length; i++)
        {
            isDown[i] = false;
        }
    }

    /// <summary>
    /// A centered rectangle 87% of the screen wide and 75% high that ends at y = Screen.height; on
    /// a 1000x800 screen it sits at x 65, y 200 and is 870 by 600.
    /// </summary>
    protected Rect aimRect
    {
        get
        {
            float width = Screen.width * 0.87f;
            float height = Screen.height * 0.75f;
            return new Rect((Screen.width - width) / 2f, Screen.height - height, width, height);
        }
    }

    public static void SetControlType(ControllerType type)
    {
        // Keeps the cached instance when it already matches the type; otherwise it clears the
        // instance so the next Instance read builds a new controller.
        if (ins != null && type == controlType)
            return;
        ins = null;
        controlType = type;
    }

    public virtual bool anyKeyDown()
    {
        return Input.anyKeyDown;
    }
    public virtual Vector3 getCursorPosition()
    {
        return Vector3.zero;
    }
    public virtual Vector3 getLastCurPosition()
    {
        return Vector3.zero;
    }
    public virtual Vector3 getMoveVector()
    {
        return Vector3.zero;
    }

    public virtual Vector3 getPinchVector()
    {
        return Vector3.zero;
    }


    public virtual Vector3 getAimVector()
    {
        return Vector3.zero;
    }

    public virtual bool isButtonDown(ControllerButtons buttonName)
    {
        return false;
    }

    public virtual bool isButtonPressing(ControllerButtons buttonName)
    {
        return false;
    }

    public virtual bool isButtonUp(ControllerButtons buttonName)
    {
        return false;
    }

}
