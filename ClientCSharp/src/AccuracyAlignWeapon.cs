/*
 * Runs a two-step aiming mini-game for a shot. A first Fire with state 0 from idle records the
 * angle to the target and starts an aim marker swinging between -1 and 1. A second state 0 locks
 * the marker. Update then waits, turns the marker into an angle error and fires. weaponState moves
 * 0 → 1 → 2 → 0, and only Update returns it to 0.
 */
using System;
using UnityEngine;

public class AccuracyAlignWeapon : WeaponBase
{
	protected override void Start()
	{
		base.Start();
		base.TypeID = 1;
	}

	protected override void Update()
	{
		base.Update();
		if (this.weaponState == 1)
		{
			// The marker moves at miniGameSpeed units per second and bounces at each bound. With
			// speed 1 and aimPos 0.9, a 0.2 s frame gives 1.1, which is clamped to 1, and the
			// speed becomes -1.
			this.aimPos += this._speed * Time.deltaTime;
			if (this.aimPos < -1f)
			{
				this.aimPos = -1f;
				this._speed = this.miniGameSpeed;
			}
			else if (this.aimPos > 1f)
			{
				this.aimPos = 1f;
				this._speed = -this.miniGameSpeed;
			}
		}
		else if (this.weaponState == 2)
		{
			// Waits one second after the lock before the offset is applied, the shot goes out along
			// it and the weapon goes back to state 0.
			if (this.timeDelay > 0f)
			{
				this.timeDelay -= Time.deltaTime;
			}
			else
			{
				// The locked marker scales the miss, so the error spans ±maxMissAngle. For
				// example, aimPos 0.5 with maxMissAngle 20 adds 10 degrees.
				this.shootAngle += this.aimPos * this.maxMissAngle;
				// Rotating +x about the z axis gives a unit direction in the XY plane, so the aim
				// point passed on lies one unit from the gunpoint.
				Vector3 vector = Quaternion.Euler(0f, 0f, this.shootAngle) * Vector3.right;
				this.ShootClient(this.owner.GetGunpoint() + vector, this.Power);
				this.weaponState = 0;
			}
		}
	}

	public override void Fire(Vector3 targetPos, int state)
	{
		// Only state 0 input has any effect. It starts the game from idle and locks it while the
		// marker runs. All input is ignored during the state-2 delay.
		if (this.weaponState == 0)
		{
			if (state == 0)
			{
				this.weaponState = 1;
				Vector3 toTarget = targetPos - this.owner.GetGunpoint();
				// The angle is in degrees, measured from the +x axis in the XY plane.
				this.shootAngle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg;
				this.aim3DPos = targetPos;
				this.aimPos = UnityEngine.Random.Range(-1f, 1f);
				this._speed = this.miniGameSpeed;
			}
		}
		else if (this.weaponState == 1 && state == 0)
		{
			this.weaponState = 2;
			this.timeDelay = 1f;
		}
	}

	public float miniGameSpeed = 1f;

	public float maxMissAngle = 20f;

	private float aimPos;

	private Vector3 aim3DPos = Vector3.zero;

	private float shootAngle;

	private float timeDelay = 1f;

	private float _speed;
}
