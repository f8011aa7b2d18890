/*
 * Charges a throw while input is held and fires it with the built-up power. State 0 resets Power
 * and starts the charge sound. State 1, called each frame, adds power. State 2 fires. Reaching
 * MaxPower fires at once.
 */
using UnityEngine;

public class ArcTossWeapon : WeaponBase
{
	protected override void Start()
	{
		base.Start();
		base.TypeID = 0;
	}

	public override void Fire(Vector3 targetPos, int state)
	{
		base.Fire(targetPos, state);
		if (state == 0)
		{
			this.Power = 0f;
			this.Ready = true;
			this.chargeAudio = this.sound.Play("charge", base.gameObject);
		}
		if (state == 1 && this.Ready)
		{
			float rateCap = this.MaxPower / 3f;
			float rate = 0f;
			// rate is always 0 at this check, so the first branch always runs.
			if (rate < rateCap)
			{
				// The rate grows with current power. With MaxPower 30 and Power 10 it is 3 + 5 = 8
				// per second, halved while the owner moves slowly.
				rate = this.Power * 0.3f + this.MaxPower / 6f;
			}
			else
			{
				rate = rateCap;
			}
			this.Power += rate * ((!this.owner.MoveSlow) ? 1f : 0.5f) * Time.deltaTime;
			if (this.Power > this.MaxPower)
			{
				// Charging past the cap clamps Power and fires right away, without waiting for
				// release.
				this.Power = this.MaxPower;
				this.ShootClient(targetPos, this.Power);
			}
		}
		else if (state == 2 && this.Ready)
		{
			this.ShootClient(targetPos, this.Power);
		}
	}
}
