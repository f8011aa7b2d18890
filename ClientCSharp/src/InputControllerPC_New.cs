/*
 * Maps desktop mouse and keyboard state onto the InputController queries, reading Unity's Input
 * class afresh on each call. The move, aim and pinch vectors come from where the cursor sits
 * relative to the screen edges, or from the scroll wheel and the +/- keys. The three button
 * queries turn each ControllerButtons value into keys or named virtual buttons, using Unity's
 * per-frame down, held and up states.
 */
using UnityEngine;

public class InputControllerPC_New : InputController
{
	public InputControllerPC_New()
	{
	}

	public override Vector3 getCursorPosition()
	{
		return Input.mousePosition;
	}

	public override Vector3 getLastCurPosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// Edge scrolling: each axis adds a unit direction when the cursor is within 5 pixels inside an
	/// edge or up to 300 beyond it. On a 1920-wide screen x = 3 adds left, x = 1918 adds right and
	/// x = 960 adds nothing; a corner adds two directions, giving a length of about 1.41.
	/// </summary>
	public override Vector3 getMoveVector()
	{
		Vector3 pos = getCursorPosition();
		Vector3 moveVector = Vector3.zero;
		if(pos.x <= 5 && pos.x >= -300)
		{
			moveVector += Vector3.left;
		}
		if(pos.x >= Screen.width-5 && pos.x <= Screen.width+300)
		{
			moveVector += Vector3.right;
		}
		if(pos.y <= 5 && pos.y >= -300)
		{
			moveVector += Vector3.down;
		}
		if(pos.y >= Screen.height-5 && pos.y <= Screen.height+300)
		{
			moveVector += Vector3.up;
		}
		return moveVector;
	}
	
	/// <summary>
	/// Packs the cursor position into x and y and a zoom amount into z, which is the scroll wheel
	/// axis times -15, so a wheel step of 0.1 gives z = -1.5. Only when the wheel gives less than
	/// 0.1 in magnitude do the =/keypad-plus and -/keypad-minus keys supply a fixed 0.3 or -0.3; if
	/// both are held, minus wins because it is checked last.
	/// </summary>
	public override Vector3 getPinchVector()
	{
		Vector3 pinchVector = Vector3.zero;
		pinchVector = getCursorPosition();
		pinchVector.z =-Input.GetAxis("Mouse ScrollWheel")*15;
		if(Mathf.Abs(pinchVector.z) < 0.1f)
		{
			if(Input.GetKey(KeyCode.Equals) || Input.GetKey(KeyCode.KeypadPlus) )
			{
				pinchVector.z = 0.3f;
			}
			if(Input.GetKey(KeyCode.Minus)  || Input.GetKey(KeyCode.KeypadMinus))
			{
				pinchVector.z = -0.3f;
			}
		}
		
		return pinchVector;
	}
	
	/// <summary>
	/// Like getMoveVector but with no inner margin or outer limit: a direction is added only once
	/// the cursor reaches or passes an edge, for example x &lt;= 0 adds left and x &gt;=
	/// Screen.width adds right, at any distance.
	/// </summary>
	public override Vector3 getAimVector()
	{
		Vector3 pos = getCursorPosition();
		Vector3 aimVector = Vector3.zero;
		if(pos.x <= 0)
		{
			aimVector += Vector3.left;
		}
		if(pos.x >= Screen.width)
		{
			aimVector += Vector3.right;
		}
		if(pos.y <= 0)
		{
			aimVector += Vector3.down;
		}
		if(pos.y >= Screen.height)
		{
			aimVector += Vector3.up;
		}
		return aimVector;
	}

	/// <summary>
	/// Reports a press that began this frame. Axis directions accept WASD or the arrow keys, the
	/// Fire and Jump cases use named virtual buttons, and the menu cases use single keys;
	/// ScrollScreen, and any value without a case, returns false.
	/// </summary>
	public override bool isButtonDown(ControllerButtons buttonName)
	{
		bool buttonDown = false;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
			if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.AxisDown:
			if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.AxisLeft:
			if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.AxisRight:
			if(Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Fire1:
			if(Input.GetButtonDown("Fire1"))
			{
				// Fire1 counts only above the bottom 30% of the screen, where mouse y starts at 0;
				// on a 1080-high screen y must exceed 324, while Touched below reports every
				// press.
				if(getCursorPosition().y > Screen.height*0.3f)
				{
					buttonDown = true;
				}
			}
			break;
		case ControllerButtons.Touched:
			if(Input.GetButtonDown("Fire1"))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Fire2:
			if(Input.GetButtonDown("Fire2"))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Fire3:
			if(Input.GetButtonDown("Fire3"))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Jump:
			if(Input.GetButtonDown("Jump"))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Esc:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Pause:
			if(Input.GetKeyDown(KeyCode.F2))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Start:
			if(Input.GetKeyDown(KeyCode.Return))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Reset:
			if(Input.GetKeyDown(KeyCode.F5))
			{
				buttonDown = true;
			}
			break;
		// FreeAim needs no key: it is true on every frame the cursor lies inside aimRect, not only
		// on the first.
		case ControllerButtons.FreeAim:
			if(aimRect.Contains(getCursorPosition()))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.Switch:
			if(Input.GetKeyDown(KeyCode.Tab))
			{
				buttonDown = true;
			}
			break;
		case ControllerButtons.ScrollScreen:
			break;
		case ControllerButtons.Teleport:
			if(Input.GetButtonDown("Fire1"))
			{
				if(InputController.Instance.getCursorPosition().y > Screen.height*0.3f)
				{
					buttonDown = true;
				}
			}
			break;
		default:
			break;
		}
		return buttonDown;
	}

	/// <summary>
	/// Same mapping as isButtonDown but for held state; Fire1 has no height filter here, and
	/// Touched and Teleport fall to the default and return false.
	/// </summary>
	public override bool isButtonPressing(ControllerButtons buttonName)
	{
		bool buttonPressing = false;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
			if( Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) 
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.AxisDown:
			if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.AxisLeft:
			if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.AxisRight:
			if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Fire1:
			if(Input.GetButton("Fire1"))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Fire2:
			if(Input.GetButton("Fire2"))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Fire3:
			if(Input.GetButton("Fire3"))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Jump:
			if(Input.GetButton("Jump"))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Esc:
			if(Input.GetKey(KeyCode.Escape))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Pause:
			if(Input.GetKey(KeyCode.F2))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Start:
			if(Input.GetKey(KeyCode.Return))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Reset:
			if(Input.GetKey(KeyCode.F5))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.FreeAim:
			if(aimRect.Contains(getCursorPosition()) && isButtonPressing(ControllerButtons.Fire1))
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.Switch:
			if(Input.GetKey(KeyCode.Tab))
			{
				buttonPressing = true;
			}
			break;
		// ScrollScreen and PinchScreen are derived rather than read: they hold while the
		// edge-scroll vector is nonzero (any edge gives magnitude 1) or while the zoom amount
		// reaches 0.1.
		case ControllerButtons.ScrollScreen:
			if(getMoveVector().magnitude > 0.1f)
			{
				buttonPressing = true;
			}
			break;
		case ControllerButtons.PinchScreen:
			if(Mathf.Abs(getPinchVector().z) >= 0.1f)
			{
				buttonPressing = true;
			}
			break;
		default:
			break;
		}
		return buttonPressing;
	}
	/// <summary>
	/// Reports releases this frame; FreeAim and ScrollScreen always return false, and
	/// TeleportCancel fires when either Fire2 or Escape is released.
	/// </summary>
	public override bool isButtonUp(ControllerButtons buttonName)
	{
		bool buttonUp = false;
		switch(buttonName)
		{
		case ControllerButtons.AxisUp:
			if(Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.AxisDown:
			if(Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.AxisLeft:
			if(Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.AxisRight:
			if(Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Fire1:
			if(Input.GetButtonUp("Fire1"))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Fire2:
			if(Input.GetButtonUp("Fire2"))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Fire3:
			if(Input.GetButtonUp("Fire3"))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Jump:
			if(Input.GetButtonUp("Jump"))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Esc:
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Pause:
			if(Input.GetKeyUp(KeyCode.F2))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Start:
			if(Input.GetKeyUp(KeyCode.Return))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.Reset:
			if(Input.GetKeyUp(KeyCode.F5))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.FreeAim:
			break;
		case ControllerButtons.Switch:
			if(Input.GetKeyUp(KeyCode.Tab))
			{
				buttonUp = true;
			}
			break;
		case ControllerButtons.ScrollScreen:
			break;
		case ControllerButtons.TeleportCancel:
			if(Input.GetButtonUp("Fire2") || Input.GetKeyUp(KeyCode.Escape))
			{
				buttonUp = true;
			}
			break;
		default:
			break;
		}
		return buttonUp;
	}
}
