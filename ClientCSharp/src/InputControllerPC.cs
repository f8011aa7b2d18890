/*
 * Serves the InputController queries from keyboard and mouse through Unity's Input class, using
 * KeyCodes and the named buttons "Fire1", "Fire2", "Fire3" and "Jump". The cursor and last cursor
 * both return Input.mousePosition, so nothing here tracks movement between frames. The move and
 * aim vectors both come from edge detection: pushing the cursor against a screen edge adds a unit
 * step in that direction. Three switch methods answer each ControllerButtons value for the press
 * frame, the held state and the release frame.
 */
using UnityEngine;

public class InputControllerPC : InputController
{

	public InputControllerPC()
	{
	}

	public override Vector3 getCursorPosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// Returns the current position, so any difference between it and getCursorPosition is zero.
	/// </summary>
	public override Vector3 getLastCurPosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// Adds one unit for each edge the cursor is at or past: the bottom-left corner gives
	/// (-1,-1,0), which is not normalized (length about 1.41), and the screen interior gives zero.
	/// </summary>
	public override Vector3 getMoveVector()
	{
		Vector3 nowPos = getCursorPosition();

		Vector3 moveVector = Vector3.zero;
		if (nowPos.x <= 0)
		{
			moveVector += Vector3.left;
		}
		if (nowPos.x >= Screen.width)
		{
			moveVector += Vector3.right;
		}

		if (nowPos.y <= 0)
		{
			moveVector += Vector3.down;
		}

		if (nowPos.y >= Screen.height)
		{
			moveVector += Vector3.up;
		}
		return moveVector;
	}

	/// <summary>
	/// Uses the same edge test as getMoveVector, so aim and move vectors are always equal.
	/// </summary>
	public override Vector3 getAimVector()
	{
		Vector3 nowPos = getCursorPosition();

		Vector3 moveVector = Vector3.zero;
		if (nowPos.x <= 0)
		{
			moveVector += Vector3.left;
		}
		if (nowPos.x >= Screen.width)
		{
			moveVector += Vector3.right;
		}

		if (nowPos.y <= 0)
		{
			moveVector += Vector3.down;
		}

		if (nowPos.y >= Screen.height)
		{
			moveVector += Vector3.up;
		}
		return moveVector;
	}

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
				if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.AxisRight:
				if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
				{
					buttonPressed = true;
				}
				break;
			// Space always counts as Fire1, but a mouse press counts only above 30% of the screen
			// height (y over 324 at 1080 pixels). The held and release cases below have no such
			// limit.
			case ControllerButtons.Fire1:
				if (Input.GetKeyDown(KeyCode.Space) ||
                    (Input.GetButtonDown("Fire1")
                        && getCursorPosition().y > Screen.height * 0.3f))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire2:
				if (Input.GetButtonDown("Fire2"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire3:
				if (Input.GetButtonDown("Fire3"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Jump:
				if (Input.GetButtonDown("Jump"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Esc:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Pause:
				if (Input.GetKeyDown(KeyCode.F2))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Start:
				if (Input.GetKeyDown(KeyCode.Return))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Reset:
				if (Input.GetKeyDown(KeyCode.F5))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.FreeAim:
				// FreeAim goes down on any frame the cursor lies inside aimRect, with no button
				// needed.
				if (aimRect.Contains(getCursorPosition()))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Switch:
				if (Input.GetKeyDown(KeyCode.Tab))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.ScrollScreen:
				break;
		}
		return buttonPressed;
	}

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
				if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.AxisRight:
				if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire1:
				if (Input.GetKey(KeyCode.Space) || Input.GetButton("Fire1"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire2:
				if (Input.GetButton("Fire2"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire3:
				if (Input.GetButton("Fire3"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Jump:
				if (Input.GetButton("Jump"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Esc:
				if (Input.GetKey(KeyCode.Escape))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Pause:
				if (Input.GetKey(KeyCode.F2))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Start:
				if (Input.GetKey(KeyCode.Return))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Reset:
				if (Input.GetKey(KeyCode.F5))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.FreeAim:
				// FreeAim counts as held on every frame, whatever the input.
				buttonPressed = true;
				break;
			case ControllerButtons.Switch:
				if (Input.GetKey(KeyCode.Tab))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.ScrollScreen:
				{
					// ScrollScreen is held for as long as the cursor stays at or past a screen
					// edge.
					if (getMoveVector() != Vector3.zero)
					{
						buttonPressed = true;
					}
				}
				break;
		}
		return buttonPressed;
	}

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
				if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.AxisRight:
				if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire1:
				if (Input.GetKeyUp(KeyCode.Space) || Input.GetButtonUp("Fire1"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire2:
				if (Input.GetButtonUp("Fire2"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Fire3:
				if (Input.GetButtonUp("Fire3"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Jump:
				if (Input.GetButtonUp("Jump"))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Esc:
                if (Input.GetKeyUp(KeyCode.Escape))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Pause:
				if (Input.GetKeyUp(KeyCode.F2))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Start:
				if (Input.GetKeyUp(KeyCode.Return))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.Reset:
				if (Input.GetKeyUp(KeyCode.F5))
				{
					buttonPressed = true;
				}
				break;
			case ControllerButtons.FreeAim:
				// FreeAim and ScrollScreen never report a release.
				break;
			case ControllerButtons.Switch:
				if (Input.GetKeyUp(KeyCode.Tab))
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
