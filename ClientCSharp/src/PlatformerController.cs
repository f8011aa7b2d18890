/*
 * Moves a character along x only. For the local controllable player, or any agent in the tutorial,
 * it uses a CharacterController and spends the agent's ActionPoint on distance walked and on
 * jumps. Other active agents instead replay recorded positions by lerping from point to point.
 * Each frame, ApplyMovement calls UpdateSmoothedMovementDirection, then ApplyGravity, then
 * controller.Move. After that, Update turns the body toward movement.direction and places
 * player.model through MainGame.SwitchTransform. FixedUpdate pins z to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformerController : MonoBehaviour
{
	private Vector3 activeGlobalPlatformPoint;
	private Vector3 activeLocalPlatformPoint;
	private Transform activePlatform;
	public bool canControl;
	private CharacterController controller;
	public PlatformerControllerJumping jump;
	private Vector3 lastPlatformVelocity;
	public PlatformerControllerMovement movement;
	[HideInInspector]
	public Transform moveEffect;
	private PlatformerPlayerAnimation ppa;
	private Agent player;

	/// <summary>
	/// Index into moveRecordPoint and the 0..1 lerp fraction from LastPosition toward that point.
	/// </summary>
	private int curPoint = 0;
	private float detla = 0;
	private Vector3 LastPosition;

	public bool disabled = false;
	
	[HideInInspector]
	public Transform mTrans;
	
	private List<Vector3> moveRecordPoint = new List<Vector3>();
	
	/// <summary>
	/// Accumulates gravity over time, so falls accelerate up to maxFallSpeed. Called after
	/// ApplyJumping, it reduces the jump speed frame by frame.
	/// </summary>
	public void ApplyGravity()
	{
		// On the ground and not rising, the speed is reset each frame instead of accumulating, so
		// standing still builds no fall speed.
		if (controller.isGrounded && movement.verticalSpeed <= 0)
		{
			movement.verticalSpeed = -movement.gravity * Time.deltaTime;
		}
		else
		{
			movement.verticalSpeed -= movement.gravity * Time.deltaTime;
		}
		movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
	}

	public void ApplyJumping()
	{
		Instantiate(GamePerfabTable.Instance.JumpEffect, mTrans.position, Quaternion.identity);
		
		player.ActionPoint -= player.jumpCostAP;
		
		jump.jumping = true;
		
		// v = sqrt(2gh) reaches the target height. Example: height 1 and gravity 20 give about
		// 6.32.
		movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
		// ApplyMovement sets lastPlatformVelocity to zero every frame, so this starts from zero
		// in-air velocity.
		movement.inAirVelocity = lastPlatformVelocity;
	}

	public void Awake()
	{
		ResetRecordList();
		
		mTrans = transform;
		ppa = GetComponent<PlatformerPlayerAnimation>();
		player = GetComponent<Agent>();
		movement.direction = mTrans.TransformDirection(Vector3.forward); 

		controller = (CharacterController)GetComponent(typeof(CharacterController));
		Spawn();
	}

	public void ResetRecordList()
	{
		moveRecordPoint.Clear();
		curPoint = 0;
		detla = 0;
	}
	
	public void AddNewPoint(Vector3 np)
	{
		moveRecordPoint.Add(np);	
	}

	public float CalculateJumpVerticalSpeed( float targetJumpHeight  )
	{
		return Mathf.Sqrt( 2 * targetJumpHeight * movement.gravity );
	}

	public void DidJump()
	{
		jump.jumpingAnimPlay = true;
		// Half of the jump animation's length.
		jump.jumpAnimTimer = ppa.GetJumpTime() * 0.5f;	
	}
	
	public void FixedUpdate()
	{
		//force all position.z == 0
		int zFloor = 0;
		
		Vector3 newPos = mTrans.position;
		newPos.z = zFloor;
		
		mTrans.position = newPos;
	}

	public Vector3 GetDirection()
	{
		return movement.direction;
	}

	public float GetHangTime()
	{
		return movement.hangTime;
	}

	public float GetSpeed()
	{
		return movement.speed;
	}

	public Vector3 GetVelocity()
	{
		return movement.velocity;
	}

	public bool IsJumping()
	{
		return jump.jumping;
	}
	
	public bool IsMoving()
	{
		return movement.isMoving;
	}
	
	public bool isGrounded()
	{
		return controller.isGrounded;
	}

	public bool IsTouchingCeiling()
	{
		return ( movement.collisionFlags & CollisionFlags.CollidedAbove ) != 0;
	}

	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Only hits made while moving steeply down onto a near-flat surface count as a platform.
		// ApplyMovement clears activePlatform each frame.
		if ( hit.moveDirection.y > 0.01f )
		{
			return;
		}
		
        if (hit.moveDirection.y < -0.9f)
        {
            if (hit.normal.y > 0.9f)
            {
                activePlatform = hit.collider.transform;
            }
        }
	}

	public void OnDeath()
	{
		Spawn();
	}

	public void Reset()
	{
		gameObject.tag = "Player";
	}


	public void SetControllable( bool controllable )
	{
		canControl = controllable;
	}

	public void Spawn()
	{
		movement.verticalSpeed = 0.0f;
		movement.speed = 0.0f;
	}

	// Update is called once per frame
	public void Update()
	{
		// Parsed as (local and controllable) or tutorial.
		if ( player.isMine() && player.IsControllable() || MainGame.Instance is MainTutorial)
		{
			ApplyMovement();
		}
		else if (player.AgentActive)
		{
			// detla grows by 10 per second, so each segment takes about 0.1 s. At 1 it snaps to
			// the point and moves on.
			if (moveRecordPoint.Count > 0 && curPoint < moveRecordPoint.Count)
			{
				if (detla < 1)
				{
					detla += Time.deltaTime * 10;
					detla = Mathf.Clamp(detla, 0 ,1);
					
					mTrans.position = Vector3.Lerp(LastPosition, moveRecordPoint[curPoint], detla);
				
				}
				else
				{
					transform.position = moveRecordPoint[curPoint];
					
					LastPosition = moveRecordPoint[curPoint];
					detla = 0;
					curPoint ++;
				}
			}
			else
			{
				if (player.isMine())
				{
					movement.hangTime = 0;
				}
					
				// While idle, LastPosition follows the body, so the next recorded point lerps from
				// the current position.
				LastPosition = mTrans.position;
			}
		}

		if (movement.direction.sqrMagnitude > 0.01f)
		{
			mTrans.rotation = Quaternion.Slerp(mTrans.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * movement.rotationSmoothing);
		}
		
		if (controller.isGrounded)
		{
			movement.inAirVelocity = Vector3.zero;
		}

		UpdateEffects();

		if (player.model && MainGame.Instance)
		{
            MainGame.Instance.SwitchTransform(player.model, mTrans.position, mTrans.rotation);
			// modelOffset is added after SwitchTransform sets the model's pose.
			player.model.localPosition += player.modelOffset;
		}
	}

	public void UpdateEffects()
	{
		if (moveEffect != null)
		{
			moveEffect.particleEmitter.emit = movement.isMoving;
		}
	}

	public void UpdateSmoothedMovementDirection()
	{
		float v = 0;
		
		bool keyBoardBtn = false;
		bool teleportControl = false;
		// Teleporting, charging or a control lock blocks directional input.
		if (player is Player)
		{
			Player p = ((Player)player);
			
			teleportControl = p.teleportControl;
			teleportControl |= p.IsCharging();
			teleportControl |= p.IsLockControl();
		}
		
		if ((player.IsControllable() && !MainGame.Instance.GamePaused) && !teleportControl)
		{
			// Left wins over right, and right wins over Fire2. Fire2 faces the mouse's 3D
			// position.
			if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisLeft))
			{
				movement.direction.x = -1;
				movement.direction.y = 0;
				movement.direction.z = 0;
					
				keyBoardBtn = true;
			}
			else if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.AxisRight))
			{
				movement.direction.x = 1;
				movement.direction.y = 0;
				movement.direction.z = 0;
				keyBoardBtn = true;
			}
			else if (InputController.Instance.isButtonPressing(InputController.ControllerButtons.Fire2))
			{
				keyBoardBtn = true;
				
				Vector3 mousePos = MainGame.Instance.GetMouse3DPosition();
				movement.direction.x = ((mousePos.x>mTrans.position.x) ? 1 : (-1));
				movement.direction.y = 0;
				movement.direction.z = 0;
			}
		}
		
		if (keyBoardBtn)
		{
			v = ((movement.direction.x > 0) ? 1 : (-1));
		}

		// With no ActionPoint left or control off, the character stops, although direction keeps
		// the last input.
		if (!canControl || player.ActionPoint <= 0)
		{
			v = 0;
		}
		
		movement.isMoving = Mathf.Abs( v ) > 0.1f;

		if (movement.isMoving)
		{
			movement.direction = new Vector3(v,0,0);
		}

		// Ground speed is walkSpeed, halved under MoveSlow. In the air, horizontal speed is zero
		// and hangTime accumulates.
		if (controller.isGrounded)
		{
			float curSmooth = movement.speedSmoothing * Time.deltaTime;
			float targetSpeed = Mathf.Min(Mathf.Abs(v), 1);

			if (player.MoveSlow)
			{
				targetSpeed *= movement.walkSpeed*0.5f;
			}
			else
			{
				targetSpeed *= movement.walkSpeed;
			}

			movement.speed = targetSpeed;

			movement.hangTime = 0.0f;
		}
		else
		{
			movement.speed = 0;
			movement.hangTime += Time.deltaTime;
			movement.isMoving = false;
		}
	}

	public void ApplyMovement()
	{
		UpdateSmoothedMovementDirection();
		ApplyGravity();
		
		lastPlatformVelocity = Vector3.zero;
		activePlatform = null;
		
		Vector3 oldPos = mTrans.position;
		
		Vector3 targetPos = movement.direction * movement.speed + new Vector3( 0, movement.verticalSpeed, 0 );
		
		targetPos *= Time.deltaTime;
		
		movement.collisionFlags = controller.Move(targetPos);
		
		if (IsMoving())
		{
			Vector3 dir = mTrans.position - oldPos;
			float tag = (mTrans.position - oldPos).magnitude;
			
			// Distance the remaining points can pay for. The moved length includes vertical
			// motion. Example: 5 points at 2 per unit allow 2.5 units. A 3-unit move is cut back
			// to 2.5 and points drop to 0.
			float maxAP = player.ActionPoint / player.moveCostAP_PS;
				
			if (tag > maxAP)
			{
				mTrans.position = (maxAP/tag) * dir + oldPos;
				tag = maxAP;
				player.ActionPoint = 0;
			}
			else
			{
				player.ActionPoint -= tag * player.moveCostAP_PS;
			}
		}
		
		// Velocity is taken from the actual displacement after collisions and the ActionPoint
		// cut-back.
		movement.velocity = (mTrans.position - oldPos) / Time.deltaTime;		
	}
}
