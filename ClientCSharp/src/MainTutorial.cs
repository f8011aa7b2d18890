/*
 * Drives the single-player tutorial scene as a linear state machine over States, paced by a
 * countdown. Whenever delayRemainTime runs out, Update takes the next instruction screen from the
 * switcher. It either swaps the tooltip text, or shows a reward popup whose close handler resumes
 * play. It then either calls NextStep to enter the next state or gives control back to the player
 * for the current one. The per-state Update_ methods watch for each lesson's goal and call
 * StepComplete, which freezes the player and starts a new countdown; once every screen is used,
 * EndTutorial records completion bits, tells the server and leaves the game.
 */
using UnityEngine;

public class MainTutorial : MainGame {
	/// <summary>
	/// Static so the value set by BeginTutorialSession, before the tutorial scene loads, is still
	/// there when EndTutorial runs in that scene.
	/// </summary>
	private static bool s_FirstTutorial = false;
	/// <summary>
	/// NextStep moves on by incrementing stateflag, so the declaration order is the lesson order;
	/// reaching eStateCount means every lesson is done.
	/// </summary>
	public enum States
	{
		eStateStart,
		eStateMoveLeft,
		eStateFirePhysic,
		eStateMoveRight,
		eStateWeaponChange,
		eStateFireMagic,
        eStateCameraMove,
        eStateCameraZoom,
        eStateWeaponFireFree,

		eStateCount,
	};

	[HideInInspector]
	public States stateflag = States.eStateStart;
	public Transform playerTransform;
	public Transform[] enemyTransform;
	public Transform triggerTransform;
	private bool inPause;
	[HideInInspector]
	public Tutorial_Player tutorialPlayer;
	[HideInInspector]
	public Tutorial_Enemy tutorialEnemy;
	private float arrowOffset;
	public Tutorial_TypeSwitcher switcher;
	private Tutorial_Screen m_CurrentScreen;

	[HideInInspector]
	public bool stepComplete;
	/// <summary>
	/// Index of the enemyTransform slot for the next CreateTutorialEnemy call; NextStep creates
	/// enemies on entering eStateFirePhysic, eStateFireMagic and eStateCameraZoom, so these use
	/// slots 0, 1 and 2.
	/// </summary>
	private int step = 0;
	/// <summary>
	/// Index of the next switcher instruction screen; it grows by one on each countdown expiry in
	/// Update, and reaching the screen count ends the tutorial.
	/// </summary>
	private int instructstep = 0;
	/// <summary>
	/// Seconds left before Update takes the next instruction step; while this is above zero, the
	/// per-state checks do not run.
	/// </summary>
	private float delayRemainTime = 0f;
	[HideInInspector]
	public bool inPopup;
	
	[SerializeField]
	private Transform firework;
	[SerializeField]
	private Transform WeaponSwitchTip;
	[SerializeField]
	private Transform WeaponCannon;
	[SerializeField]
	private Transform WeaponStuff;
	[SerializeField]
	private Transform GlowEffect;

    private float Cam_distance;
    private Vector3 camOldPos = Vector3.zero;

	/// <summary>
	/// Popup callback for the offer to play the tutorial. Accepting sets the Mobile control scheme
	/// if none was ever saved, notes whether this is a first run, and loads the tutorial scene
	/// through the loading screen; declining sets completion bit 1.
	/// </summary>
	public static void BeginTutorialSession(PopupEndResult res)
	{
		if(res == PopupEndResult.OK)
		{
			if(!PlayerPrefs.HasKey("ControlType"))
			{
				PlayerPrefs.SetInt("ControlType", (int)InputController.ControllerType.Mobile);
				PlayerPrefs.Save();
				InputController.SetControlType(InputController.ControllerType.Mobile);
			}

			// A TutorialState of 0 means no completion bit is set yet; bit 0 is set now so later
			// runs are not first runs, and only a first run earns STEP_TUTORIAL in EndTutorial.
			if(PlayerInfomation.Instance.TutorialState == 0)
			{
				PanelTutorial.Instance.SetTutorialCompleteFlag(0);
				s_FirstTutorial = true;
			}
			else
			{
				s_FirstTutorial = false;
			}
		
			MenuObject.Instance.On_OnCombatStart();

			GameObject obj = Instantiate(
				Resources.Load("GameLoadingScreenMobile", typeof(GameObject)), 
				Vector3.zero, 
				Quaternion.identity) as GameObject;
			GameLoading gameLoading = obj.GetComponent<GameLoading>();
			gameLoading.LoadScene = "tutorial";
		}
		else
		{			
			PanelTutorial.Instance.SetTutorialCompleteFlag(1);
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Popup callback for choosing controls: OK saves and applies Mobile, any other result PC, and
	/// then the menu continues with onChooseControls.
	/// </summary>
	public static void BeforeTutorialSession(PopupEndResult res)
	{
		if(res == PopupEndResult.OK)
		{
			PlayerPrefs.SetInt("ControlType", (int)InputController.ControllerType.Mobile);
			PlayerPrefs.Save();
			InputController.SetControlType(InputController.ControllerType.Mobile);
		}
		else
		{
			PlayerPrefs.SetInt("ControlType", (int)InputController.ControllerType.PC);
			PlayerPrefs.Save();
			InputController.SetControlType(InputController.ControllerType.PC);
		}
		MenuObject.Instance.onChooseControls();
	}

	public override void Start ()
	{
		Transform switcherPerfab = GamePerfabTable.Instance.TutorialDlgPrefab;
		// The instruction switcher is spawned 500 units below the origin before base.Start, so its
		// screens exist for the first countdown in Update.
		switcher = (Instantiate (switcherPerfab, Vector3.down * 500f, Quaternion.identity) as Transform).GetComponent<Tutorial_TypeSwitcher > ();
		base.Start ();
		// stepComplete with a 0.1 s delay makes the first countdown expiry call NextStep from
		// eStateStart, which creates the player.
		stepComplete = true;
		delayRemainTime = 0.1f;
		stateflag = States.eStateStart;
		cameraScrolling.LockZoom = true;
		GameUI.Instance.ResetAgentIcon();
		if(SoundManager.Instance)
			SoundManager.Instance.BattleStart();
		GUI_IngameChatInputPanel.instance.DisableChat();
	}

	private void CreateTutorialPlayer()
	{
		Agent agent = PlayerCreator.Instance.CreatePlayer(0, Vector2.zero, 40, PlayerInfomation.Instance.CharacterType, PlayerInfomation.Instance.NickName, PlayerInfomation.Instance.Level);
		agent.teamId = 0;
		agent.transform.parent = playerTransform;
		agent.transform.localPosition = Vector3.zero;
		agent.GetComponent<PlatformerPlayerAnimation>().SetCurrentWeaponAnim(null);
		
		GameUI.Instance.GameStart(agent);
		// The as cast gives null if the created agent is not a Tutorial_Player, and every lesson
		// relies on tutorialPlayer.
		tutorialPlayer = agent as Tutorial_Player;
		minePlayer = tutorialPlayer;
		cameraScrolling.SetTarget(agent.transform);
		GameUI.Instance.ResetAgentIcon();
	}

	/// <summary>
	/// Replaces any previous enemy with a new team-1 agent parented to the next enemyTransform slot
	/// and points the camera at it; step then moves on so the following call uses the next slot.
	/// </summary>
	public void CreateTutorialEnemy()
	{
		if(tutorialEnemy != null)
			Destroy(tutorialEnemy.gameObject);

		Agent agent = PlayerCreator.Instance.CreatePlayer(1, Vector2.zero, 4, 0, string.Empty, PlayerInfomation.Instance.Level);
		agent.teamId = 1;
		agent.transform.parent = enemyTransform[step];
		agent.transform.localPosition = Vector3.zero;
		
		tutorialEnemy = agent as Tutorial_Enemy;
		cameraScrolling.SetTarget(agent.transform);
		step ++;
	}

	public override void Update ()
	{
		// All instruction handling happens on the frame the countdown reaches zero.
		if(delayRemainTime > 0f)
		{
			delayRemainTime -= Time.deltaTime;
			if(delayRemainTime <= 0f)
			{
				delayRemainTime = 0f;
                // With N screens, instructstep N means all were shown, so the tutorial ends;
                // screens 2, 5 and the last one (N-1) are popups, the rest are tooltip texts.
                int final = switcher.m_InstructionScreen.Length - 1;
                if(instructstep == final + 1)
                {
                    EndTutorial();
                    return;
                }
                m_CurrentScreen = switcher.m_InstructionScreen[instructstep];

                // For a text screen, the previous text node is detached and moved out of view at y
                // -1000, and the new screen's text is parented in its place and renamed _TutorText
                // so the next swap can find it by name.
                if (m_CurrentScreen != null && instructstep != final && instructstep != 2 && instructstep != 5)
                {
					Transform lasttextNode = switcher.Tooltip.Find("_TutorText");
                    Transform curtextNode = m_CurrentScreen.GetText();
						if(lasttextNode)
						{
							lasttextNode.parent = null;
							lasttextNode.position = new Vector3(0,-1000,0);
						}
						if(curtextNode)
						{
							curtextNode.parent = switcher.Tooltip;
							curtextNode.localPosition = Vector3.zero - Vector3.forward * 10f;
							curtextNode.name = "_TutorText";
						}
                }

                // Popup screens set inPopup, which halts Update until a close handler calls
                // TutorialScreenButtonDelegate; that handler then does the NextStep-or-resume work
                // this branch skips.
                bool showPopup = m_CurrentScreen != null && (instructstep == final || instructstep == 2 || instructstep == 5);
                if (showPopup)
                {
                    inPopup = true;
                    Instantiate(firework, GameUI.Instance.UICamera.transform.position + Vector3.forward * 3f + Vector3.left * 9f, Quaternion.identity);
                    Instantiate(firework, GameUI.Instance.UICamera.transform.position + Vector3.forward * 3f + Vector3.right * 9f, Quaternion.identity);
                    if (instructstep != final)
                    {
                        GUI_UnlockPopup popupobj = PanelManagerCtrl.GetDialogComponent<GUI_UnlockPopup>("UnlockPopup_Dlg");
                        // Screen 2 announces the cannon weapon and screen 5 the staff weapon; the
                        // last screen shows the closing message instead.
                        if (instructstep == 2)
                        {
                            popupobj.Set(WeaponCannon.gameObject, Localization.instance.Get("Tutorial_121Title"), Localization.instance.Get("Tutorial_121"));
                        }
                        else
                        {
                            popupobj.Set(WeaponStuff.gameObject, Localization.instance.Get("Tutorial_22Title"), Localization.instance.Get("Tutorial_22"));
                        }
                        popupobj.onPopupClose += TutorialScreenButtonDelegate;
                        PanelManagerCtrl.ShowDialog("UnlockPopup_Dlg");
                    }
                    else
                    {
                        GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,
                            Localization.instance.Get("Tutorial_42"),
                            new PopUpEndEvent(TutorialScreenButtonDelegate));
                    }
                }
				else if(stepComplete)
				{
					stepComplete = false;
					NextStep();
				}
				else
				{
					// Otherwise the current state was just entered and its text shown, so the
					// player gets control back, with extra setup for some states.
					SetCurrentPlayer(0);
					tutorialPlayer.RecoverStatus();
					if(stateflag == States.eStateWeaponChange)
					{
						tutorialPlayer.shooted = true;
					}
					else if(stateflag == States.eStateCameraMove)
					{
						// The camera-move lesson measures distance from this position.
						camOldPos = GameCamera.main.transform.position;
                    }
					else if(stateflag == States.eStateCameraZoom)
					{
						// The zoom lesson starts at distance 10 on the player;
						// Update_CameraZoomTutorial waits for any other distance, so the player
						// has to zoom.
						cameraScrolling.SetTarget(tutorialPlayer.transform);
						cameraScrolling.LockZoom = false;
						cameraScrolling.distance = 10;
						Cam_distance = cameraScrolling.distance;
					}
					else if(stateflag == States.eStateFireMagic && InputController.controlType == InputController.ControllerType.Mobile)
					{
						GUI_AimBoard.Instance.GuideFireMagic();
					}
					else if(stateflag == States.eStateFirePhysic && InputController.controlType == InputController.ControllerType.Mobile)
					{
						GUI_AimBoard.Instance.GuideFirePhy();
					}
					tutorialPlayer.pc.canControl = true;
				}
                instructstep++;
            }
			// Update returns here on every countdown frame, so neither Escape nor the state checks
			// are handled during a delay.
			cameraScrolling.LockCamera = true;
			return;
		}

		// While a popup is open nothing below runs, the Escape menu included.
		if (inPopup)
			return;

		if(Input.GetKeyUp(KeyCode.Escape) && !GamePaused)
		{
			GameUI.Instance.ShowMenu();
		}
			
		// The camera lessons are the only states that do not re-lock the camera here.
		switch(stateflag)
		{
		case States.eStateMoveRight:
			cameraScrolling.LockCamera = true;
			Update_MoveTutorial();
			break;
		case States.eStateFireMagic:
			cameraScrolling.LockCamera = true;
			Update_WeaponTutorial();
			break;
		case States.eStateMoveLeft:
			cameraScrolling.LockCamera = true;
			Update_MoveTutorial();
			break;
		case States.eStateWeaponChange:
			cameraScrolling.LockCamera = true;
			Update_WeaponChangeTutorial();
			break;
		case States.eStateFirePhysic:
			cameraScrolling.LockCamera = true;
			Update_WeaponTutorial();
			break;
		case States.eStateCameraMove:
			Update_CameraMoveTutorial();
			break;
		case States.eStateCameraZoom:
			Update_CameraZoomTutorial();
			break;
		case States.eStateWeaponFireFree:
			Update_WeaponTutorial();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Ends the current lesson by freezing the player and starting a countdown of waitTime seconds,
	/// after which Update takes the next screen and, with stepComplete set, calls NextStep.
	/// Example: a hit enemy calls this with 3.5, so the next step starts 3.5 s later.
	/// </summary>
	public void StepComplete(float waitTime)
	{	
		stepComplete = true;
		delayRemainTime = waitTime;
		tutorialPlayer.pc.canControl = false;
		tutorialPlayer.shooted = true;
	}

	/// <summary>
	/// The first switch cleans up the state being left; then stateflag advances and the second
	/// switch sets up the state being entered.
	/// </summary>
	private void NextStep()
	{
		switch(stateflag)
		{
		case States.eStateStart:
			CreateTutorialPlayer();
			GameStart = true;
			break;
		case States.eStateWeaponChange:
			// Destroys the tip copy made on entering eStateWeaponChange, since the field was
			// overwritten with that copy when it was spawned.
			Destroy(WeaponSwitchTip.gameObject);
			break;
		default:
			break;
		}
		stateflag++;

		Tutorial_MoveTarget move = null;
		switch(stateflag)
		{
		case States.eStateMoveRight:
			SetCurrentPlayer(0);
			move = FindObjectOfType(typeof(Tutorial_MoveTarget)) as Tutorial_MoveTarget;
			move.SetMagicVisable();
			tutorialPlayer.pc.canControl = true;
			ShowRightGlow();
			break;
		case States.eStateFireMagic:
			ShowFireGlow();
			tutorialPlayer.shooted = true;
			tutorialPlayer.pc.canControl = false;
			CreateTutorialEnemy();
			// Fire lessons start with the player frozen and a 2 s delay; the following countdown
			// expiry gives control back.
			delayRemainTime = 2f;
			break;
		case States.eStateMoveLeft:
			SetCurrentPlayer(0);
			delayRemainTime = 0.1f;
			move = FindObjectOfType(typeof(Tutorial_MoveTarget)) as Tutorial_MoveTarget;
			move.SetPhysicVisable();
			tutorialPlayer.shooted = false;
			tutorialPlayer.pc.canControl = true;
			ShowLeftGlow();
			break;
		case States.eStateWeaponChange:
			HideGlow();
			tutorialPlayer.pc.canControl = false;
			delayRemainTime = 0.1f;
			// The serialized tip is replaced by its spawned copy, placed at the weapon-switch UI
			// and offset by -10 on z.
			WeaponSwitchTip = Instantiate(WeaponSwitchTip, GameUI.Instance.GetWeaponSwitchUIPosition() - Vector3.forward * 10, Quaternion.identity) as Transform;
			break;
		case States.eStateFirePhysic:
			ShowFireGlow();
			tutorialPlayer.shooted = true;
			tutorialPlayer.pc.canControl = false;
			CreateTutorialEnemy();
			delayRemainTime = 2f;
			break;
		case States.eStateCameraMove:
			HideGlow();
            tutorialPlayer.pc.movement.direction = Vector3.right;
			tutorialPlayer.shooted = true;
			tutorialPlayer.pc.canControl = false;
			cameraScrolling.LockZoom = true;
			cameraScrolling.distance = 10;
			cameraScrolling.SetTarget(tutorialPlayer.transform);
			delayRemainTime = 1f;
            break;
        case States.eStateCameraZoom:
            tutorialPlayer.pc.movement.direction = Vector3.right;
            tutorialPlayer.shooted = true;
            tutorialPlayer.pc.canControl = false;
			CreateTutorialEnemy();
			delayRemainTime = 1f;
            break;
		case States.eStateWeaponFireFree:
			// Swaps between weapon indices 0 and 1, e.g. from 1 to 0, then refreshes the weapon UI
			// for the new weapon.
			tutorialPlayer.wm.SelectWeapon(1 - tutorialPlayer.wm.CurrentWeaponIndex);
			GameUI.Instance.WeaponSetup(tutorialPlayer);
			tutorialPlayer.shooted = false;
			tutorialPlayer.pc.canControl = true;
            break;
		default:
			break;
		}
	}

	/// <summary>
	/// Used when the player runs out of action points in a move lesson: restores status and
	/// control, and on Mobile re-shows the fire guide in fire states or hides it otherwise.
	/// </summary>
	public void RestartStep()
	{
		SetCurrentPlayer(0);
		tutorialPlayer.RecoverStatus();
		tutorialPlayer.pc.canControl = true;
		if(InputController.controlType == InputController.ControllerType.Mobile)
		{
			switch(stateflag)
			{
			case States.eStateFireMagic:
				GUI_AimBoard.Instance.GuideFireMagic();
				break;
			case States.eStateFirePhysic:
				GUI_AimBoard.Instance.GuideFirePhy();
				break;
			default:
				GUI_AimBoard.Instance.HideGuideFire();
				break;
			}
		}
	}

	/// <summary>
	/// Adapter for onPopupClose; forwards a null argument to the shared close handler.
	/// </summary>
	private void TutorialScreenButtonDelegate()
	{
		TutorialScreenButtonDelegate(null);
	}

	public void TutorialScreenButtonDelegate(PopupEndResult result)
	{
		// Unity makes a destroyed component compare equal to null, so a popup closing after this
		// object is gone does nothing.
		if(this == null)
		{
			return;
		}
		TutorialScreenButtonDelegate(null);
	}

	/// <summary>
	/// Resumes after a popup closes: a finished lesson moves to the next state, ending the tutorial
	/// if that reaches eStateCount; otherwise the player gets control back, with the same per-state
	/// setup as the countdown branch in Update.
	/// </summary>
	private void TutorialScreenButtonDelegate(IUIObject obj)
	{
		inPopup = false;
		if(stepComplete)
		{
			stepComplete = false;
			NextStep();
			if(stateflag == States.eStateCount)
				EndTutorial();
		}
		else
		{
			if(stateflag == States.eStateCount)
				EndTutorial();
			else
			{
	            SetCurrentPlayer(0);
	            tutorialPlayer.RecoverStatus();
				if(stateflag == States.eStateWeaponChange)
				{
					tutorialPlayer.shooted = true;
				}
				else if(stateflag == States.eStateCameraZoom)
				{
					cameraScrolling.LockZoom = false;
					cameraScrolling.distance = 10;
					Cam_distance = cameraScrolling.distance;
				}
	            tutorialPlayer.pc.canControl = true;
            }
		}
	}

    private void Update_CameraMoveTutorial()
    {
        if (cameraScrolling.LockCamera)
            return;

        // Completes once the camera has moved at least 10 world units from camOldPos, e.g. from
        // (0,0,-10) to (8,6,-10).
        float moveDis = 10;
        if ((GameCamera.main.transform.position - camOldPos).magnitude >= moveDis)
        {
            StepComplete(1f);
            return;
        }
    }

    private void Update_CameraZoomTutorial()
    {
        // Waits until the camera is unlocked, follows the player and has a distance other than the
        // starting 10.
        if (cameraScrolling.LockCamera || cameraScrolling.target != tutorialPlayer.transform || cameraScrolling.distance == 10)
        {
            return;
        }

        // Completes when the enemy's position projects inside the screen rectangle, meaning it is
        // in view.
        Vector3 displayPos = GameCamera.main.WorldToScreenPoint(tutorialEnemy.transform.position);
        if (displayPos.x >=0 && displayPos.x <= Screen.width
            && displayPos.y >= 0 && displayPos.y <= Screen.height)
        {
            StepComplete(1f);
            return;
        }
    }

	private void Update_MoveTutorial()
	{		
		if(GameStart && !GameEnd && !GamePaused)
		{
			Vector3 curCursorPosition = InputController.Instance.getCursorPosition();

			if(curCursorPosition != lastMousePosition)
				if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.FreeAim))
				{
					lastMousePosition = curCursorPosition;
					mousePosition = GetMouse3DPosition ();
				}

			// Running out of action points before reaching the goal restarts the lesson rather
			// than failing it.
			if(tutorialPlayer.ActionPoint <= 0)
			{
				RestartStep();
			}
		}
	}

	private void Update_WeaponTutorial()
	{
		if(GameStart && !GameEnd && !GamePaused)
		{
			if(stateflag == States.eStateFirePhysic)
			{
				// The fire lessons pin facing and aim angle every frame (right at 50 degrees, left
				// at 0), so only power is up to the player; the free lesson aims from the cursor.
				GameUI.Instance.shootedRound = 0;
				tutorialPlayer.pc.movement.direction = Vector3.right;
				tutorialPlayer.CurAimAngle = 50f;
			}
			else if(stateflag == States.eStateFireMagic)
			{
				tutorialPlayer.pc.movement.direction = Vector3.left;
				tutorialPlayer.CurAimAngle = 0f;
			}
			else
			{
				Vector3 curCursorPosition = InputController.Instance.getCursorPosition();

				if(curCursorPosition != lastMousePosition)
					if(InputController.Instance.isButtonPressing(InputController.ControllerButtons.FreeAim))
					{
						lastMousePosition = curCursorPosition;
						mousePosition = GetMouse3DPosition ();
					}
			}

			// Any hit on the current enemy ends the lesson, with a 3.5 s pause before the next
			// screen.
			if(tutorialEnemy.getHit)
			{
				StepComplete(3.5f);
				return;
			}
		}
	}

	private void Update_WeaponChangeTutorial()
	{
		// Completes as soon as the selected weapon index is anything other than 0.
		if(tutorialPlayer.wm.CurrentWeaponIndex != 0)
		{
			StepComplete(0.5f);
			return;
		}
	}

	private void OnGUI()
	{
		// Hints are drawn only while the player is acting in a lesson.
		if(inPopup || stepComplete || delayRemainTime > 0f || GamePaused)
			return;
		// Integer division: a 1280-pixel-wide screen gives 42, not 42.67.
		float arrowSize = Screen.width/30;

		// The arrow bobs by growing 40 pixels per second and snapping back to 0 past arrowSize,
		// about once a second at size 42.
		arrowOffset += 40f * Time.deltaTime;
		if(arrowOffset > arrowSize)
			arrowOffset = 0f;
		
		if(stateflag == States.eStateFirePhysic)
		{			
			if(InputController.controlType == InputController.ControllerType.Mobile)
				GUI_AimBoard.Instance.ShowHint((float)10 / 28);
			else
			{
				Vector3 powerbarpos = GameUI.Instance.Interface.FindChild("Bars").FindChild("Power_Bar").position + Vector3.left * 3f;
				
				Vector3 uipos = GameUI.Instance.UICamera.WorldToScreenPoint(powerbarpos);
				
				GameUI.Instance.DrawTexture(uipos.x, (Screen.height * 0.9f - uipos.y) + arrowOffset, arrowSize, arrowSize, GameUI.Instance.arrowTexture, 1);
			}
		}
		else if(stateflag == States.eStateWeaponChange)
		{
			Vector3 uipos = GameUI.Instance.UICamera.WorldToScreenPoint(GameUI.Instance.Interface.FindChild("WeaponBoard").position);
			GameUI.Instance.DrawTexture(uipos.x, (Screen.height * 0.75f) + arrowOffset, arrowSize*1.5f, arrowSize*1.5f, GameUI.Instance.arrowTexture, 0);
		}
		else if(stateflag == States.eStateFireMagic)
		{
			if(InputController.controlType == InputController.ControllerType.Mobile)
				GUI_AimBoard.Instance.ShowHint((float)4 / 28);
			else
			{
				Vector3 powerbarpos = GameUI.Instance.Interface.FindChild("Bars").FindChild("Power_Bar").position + Vector3.left * 7.7f;
				
				Vector3 uipos = GameUI.Instance.UICamera.WorldToScreenPoint(powerbarpos);
			
				GameUI.Instance.DrawTexture(uipos.x, (Screen.height * 0.9f - uipos.y) + arrowOffset, arrowSize, arrowSize, GameUI.Instance.arrowTexture, 1);
			}
		}
		else if(stateflag == States.eStateWeaponFireFree)
		{
			WeaponBase weapon = tutorialPlayer.wm.GetCurrentWeapon();
			// Only Trajectory 0 weapons get a power hint from gp; others get -1.
			if(weapon != null && weapon.WeaponData.Trajectory == 0)
			{
				Vector3 targetPos = tutorialEnemy.transform.parent.position;
				Vector3 gunPos = tutorialPlayer.GetGunpoint();
				float angle = tutorialPlayer.CurAimAngle;
				float direction = (tutorialPlayer.pc.movement.direction.x < 0 ? -1f : 1f);
				// The horizontal aim component is flipped by facing, and the target is measured
				// from the gun point to the enemy's parent slot.
				float t = gp(Mathf.Cos(angle*Mathf.Deg2Rad) * direction, Mathf.Sin(angle*Mathf.Deg2Rad), targetPos.x - gunPos.x, targetPos.y - gunPos.y);
				
				float tMax = tutorialPlayer.wm.GetCurrentWeapon().BulletSpeed;
				// The fraction t/tMax is shown only if a speed exists, is within the weapon's
				// BulletSpeed and the target lies on the facing side; e.g. a needed speed of 10
				// with BulletSpeed 20 shows 0.5.
				if(!float.IsNaN(t) && t <= tMax && direction * (targetPos.x - gunPos.x) >= 0)
				{
					GUI_AimBoard.Instance.ShowHint(t/tMax);
				}
				else
				{
					GUI_AimBoard.Instance.ShowHint(-1f);
				}
			}
			else
			{
				GUI_AimBoard.Instance.ShowHint(-1f);
			}
		}
		else
		{
			GUI_AimBoard.Instance.ShowHint(-1);
		}
	}

	/// <summary>
	/// Returns the launch speed needed to reach offset (x, y) when fired along direction (ax, ay),
	/// for an arc under a constant downward acceleration of 10. t1 is the squared flight time: 0.2
	/// times how far the aim line at x passes above y. Example: ax=1, ay=0, x=10, y=-5 gives t1=1
	/// and sqrt((100+25+25-50)/1)=10.
	/// </summary>
	private float gp(float ax, float ay, float x, float y)
	{
		float t1 = 0.2f * (ay / ax * x - y);
		// A negative t1 means the target is above the aim line, which no downward-curving shot
		// reaches.
		if(t1 < 0)
			return float.NaN;
		float x1_1 = (x*x + y*y + 5*5 * t1*t1 + 10 * y * t1)/t1;
		if(x1_1 < 0)
			return float.NaN;
		return Mathf.Sqrt(x1_1);			
	}

	/// <summary>
	/// Records completion bits (STEP_TUTORIAL only on a first run, then STEP_CONTROL2 for Mobile or
	/// STEP_CONTROL1 for PC), each sending the full mask to the server, then reports the end to the
	/// menu and server and exits.
	/// </summary>
	private void EndTutorial()
	{
		sound.Play("win",gameObject);
		GameEnd = true;
		if(s_FirstTutorial)
		{
			PanelTutorial.Instance.SetTutorialCompleteFlag(PanelTutorial.STEP_TUTORIAL);
		}
		if(InputController.controlType == InputController.ControllerType.Mobile)
			PanelTutorial.Instance.SetTutorialCompleteFlag(PanelTutorial.STEP_CONTROL2);
		else
			PanelTutorial.Instance.SetTutorialCompleteFlag(PanelTutorial.STEP_CONTROL1);

		MenuObject.Instance.On_TutorialEnd(tutorialPlayer);
		CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.TutorialComplete(0));

		MenuObject.Instance.ExitGame(false);
	}

	private void HideGlow()
	{
		if(InputController.controlType == InputController.ControllerType.Mobile)
			GUI_AimBoard.Instance.HideGlow();
	}

	private void ShowLeftGlow()
	{
		if(InputController.controlType == InputController.ControllerType.Mobile)
			GUI_AimBoard.Instance.GlowLeft();
	}

	private void ShowRightGlow()
	{
		if(InputController.controlType == InputController.ControllerType.Mobile)
			GUI_AimBoard.Instance.GlowRight();
	}

	private void ShowFireGlow()
	{
		if(InputController.controlType == InputController.ControllerType.Mobile)
			GUI_AimBoard.Instance.GlowFire();
	}
}
