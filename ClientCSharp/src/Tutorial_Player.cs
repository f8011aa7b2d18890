/*
 * Tutorial player whose per-frame behaviour is chosen by the MainTutorial state: each state
 * decides whether aiming, charging and weapon switching run and whether movement control is taken
 * away. Every frame also updates the health bar and places it above the model in UI space. It then
 * shows the switcher tooltip only while the player is controllable, no popup is open, the camera
 * follows this player, the step is unfinished and this is the current player. LoadCharaModel needs
 * meshname set first.
 */
using UnityEngine;

public class Tutorial_Player : Player 
{
	[HideInInspector]
	public string meshname = string.Empty;
	
	// Use this for initialization
	protected override void Start () {
		pc.movement.direction = new Vector3(0 ,0 ,-1);
		mHealthBar.SetPlayerName(AgentName);
		
		moveCostAP_PS = 10f;
	}
	
	public void LoadCharaModel()
	{
		StartCoroutine(DownloadModel(meshname));
	}
	
	public void RecoverStatus()
	{
		// Refills action points to 100 and allows another shot, because the tutorial weapons set
		// shooted when they fire.
		ActionPoint = 100f;
		shooted = false;
	}
	
	protected override void LateUpdate()
	{
		// While the game is paused nothing below runs, including the health bar and tooltip
		// updates.
		if (MainGame.Instance.GamePaused)
			return;
		
		MainTutorial.States curFlag = ((MainTutorial)MainGame.Instance).stateflag;
		
		switch(curFlag)
		{
		case MainTutorial.States.eStateMoveRight:
		break;
		case MainTutorial.States.eStateFirePhysic:
		case MainTutorial.States.eStateFireMagic:
			pc.canControl = false;
			lastPower = 0;
			
			UpdateAim();
			UpdateShoot();
			mHealthBar.Show(true);
		
			break;
		case MainTutorial.States.eStateMoveLeft:
			mHealthBar.Show(false);
		break;
		case MainTutorial.States.eStateWeaponChange:
			pc.canControl = false;
		
			// Switching is processed only while weapon 0 is selected, so the player can switch
			// away once but not back during this step.
			if (wm.CurrentWeaponIndex == 0)
				UpdateSwitchWeapon();
		break;
		case MainTutorial.States.eStateCameraMove:
		case MainTutorial.States.eStateCameraZoom:
			pc.canControl = false;
		break;
		case MainTutorial.States.eStateWeaponFireFree:
			UpdateAim();
			UpdateShoot();
			UpdateSwitchWeapon(); 
		break;
		default:
		break;
		}
		
		mHealthBar.SetHP(health / MaxHealth);
		
		Vector3 headPos = model != null ? model.position : transform.position;
		// The bar sits GetHeight() + 1 units above the model; the screen point is turned into a
		// world point of the UI camera and placed 60 units past that camera's z.
		Vector3 headPosScreen = GameCamera.main.WorldToScreenPoint(headPos + Vector3.up * (GetHeight() + 1));
		if (GameCamera.mainUI != null)
		{
			headPosScreen = GameCamera.mainUI.ScreenToWorldPoint(headPosScreen);
			headPosScreen.z = GameCamera.mainUI.transform.position.z + 60;
		}
		mHealthBar.SetPosition(headPosScreen);
		
		buffers.position = headPos;
		
		// All five conditions must hold for the tooltip to show; otherwise it is moved away.
		if (IsControllable() && !((MainTutorial)MainGame.Instance).inPopup && MainGame.Instance.GetCameraScrolling().target == mTrans && !((MainTutorial)MainGame.Instance).stepComplete  && MainGame.Instance.cur_player == this)
		
		{
			if( curFlag == MainTutorial.States.eStateMoveLeft || curFlag == MainTutorial.States.eStateWeaponFireFree)
			{
				if(curFlag == MainTutorial.States.eStateWeaponFireFree)
				{
					headPosScreen = GameCamera.main.WorldToScreenPoint(headPos + Vector3.up * 9.0f + Vector3.left*4.0f);
				}else{
					headPosScreen = GameCamera.main.WorldToScreenPoint(headPos + Vector3.up * 6.0f);
				}
				if (GameCamera.mainUI != null)
				{
						headPosScreen = GameCamera.mainUI.ScreenToWorldPoint(headPosScreen);
				}
				headPosScreen.z = -0.2f;
		        ((MainTutorial)MainGame.Instance).switcher.showTooltip(true);
				
			}else{
				headPosScreen = GameCamera.main.WorldToScreenPoint(headPos - Vector3.up * 1.5f);
				if (GameCamera.mainUI != null)
				{
					headPosScreen = GameCamera.mainUI.ScreenToWorldPoint(headPosScreen);
				}
				headPosScreen.z = -0.2f;
		        ((MainTutorial)MainGame.Instance).switcher.showTooltip(true);
				
			}
			
		}else{
			((MainTutorial)MainGame.Instance).switcher.showTooltip(false);
		}
		GameUI.Instance.UpdateAgentPosition(this);
	}
	
	void UpdateAim()
	{
		if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisUp))
		{
			MainGame.Instance.PlayAimSound();
			// Holding up raises the angle by aimSpeed per second while aimSpeed itself grows by 20
			// per second, so long presses accelerate. For example, from aimSpeed 20, half a second
			// adds roughly 12 degrees and leaves aimSpeed at 30. Past 89 the angle is clamped to
			// 89.9 and the speed stops growing.
			CurAimAngle += aimSpeed * Time.deltaTime;

			if (CurAimAngle > 89)
			{
				CurAimAngle = 89.9f;
			}
			else
				aimSpeed += 20 * Time.deltaTime;
		}
		else if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisDown))
	    {
		    MainGame.Instance.PlayAimSound();
		    CurAimAngle -= aimSpeed * Time.deltaTime;

		    if (CurAimAngle < -89)
			    CurAimAngle = -89.9f;
		    else
							aimSpeed += 20 * Time.deltaTime;
	    }
		else if (InputController.Instance.isButtonUp(InputController.ControllerButtons.AxisUp) || InputController.Instance.isButtonUp(InputController.ControllerButtons.AxisDown))
		{
		    // This branch is reached only when neither key is held; releasing either key resets
		    // the speed to 20 and stops the aim sound.
		    aimSpeed = 20;
		    MainGame.Instance.StopAimSound();
		}
		else if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.FreeAim))
		{
			if (InputController.controlType == InputController.ControllerType.Mobile)	
			{
				// Free aim faces +x or -x by the side the aim vector points to, then signs the
				// unsigned 0–180 angle by whether the aim points downward. For example, an aim of
				// (1, -1, 0) gives facing +x and an angle of -45.
				Vector3 aimVec = InputController.Instance.getAimVector();
				
				pc.movement.direction.x = aimVec.x > 0 ? 1 : -1;
				pc.movement.direction.y = 0;
				pc.movement.direction.z = 0;
				Vector3 dir = aimVec;
				CurAimAngle = Vector3.Angle(pc.movement.direction, dir);
				if (aimVec.y < 0)
					CurAimAngle = -CurAimAngle;	
			}
			else
			{
				// Mouse aim works the same way: facing comes from comparing the mouse with the
				// player, and the angle from comparing the mouse with the gunpoint.
				pc.movement.direction.x = MainGame.Instance.mousePosition.x > transform.position.x ? 1 : -1;
				pc.movement.direction.y = 0;
				pc.movement.direction.z = 0;
				Vector3 gunpt = GetGunpoint();
				Vector3 dir = MainGame.Instance.mousePosition - gunpt;
				CurAimAngle = Vector3.Angle(pc.movement.direction, dir);
				if (MainGame.Instance.mousePosition.y < gunpt.y)
					CurAimAngle = -CurAimAngle;	
			}
		}
	}
	
	void UpdateShoot()
	{
		// Charging happens only until a shot has been made this turn.
		if (!shooted && wm.GetCurrentWeapon())
		{
			UpdateFireCharge();
		}
	}
	
	void UpdateSwitchWeapon()
	{
		if (InputController.Instance.isButtonDown(InputController.ControllerButtons.Switch))
		{
			// With weapons at indices 0 and 1, 1 - index toggles between them.
			wm.SelectWeapon(1 - wm.CurrentWeaponIndex);
				GameUI.Instance.WeaponSetup(this);
		}
	}
}
