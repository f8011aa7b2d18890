/*
 * A charge-up weapon: state 0 starts charging and its sound, state 1 adds power each call and
 * fires at MaxPower, state 2 fires with the charge built so far. Particle emitters from an
 * optional charge effect show while charging.
 */
using UnityEngine;

public class VelocityTimerWeapon : WeaponBase {
	public Transform chargeEffect;
	private ParticleEmitter[] pes = new ParticleEmitter[0];

	protected override void Start() {
		base.Start();
		TypeID = 2;
		
		if (chargeEffect) {
			Transform o = Instantiate(chargeEffect, transform.position, transform.rotation) as Transform;
			o.parent = transform;
			o.localPosition = new Vector3(-0.1145f, 0.0f, 0.3457f);
			pes = o.GetComponentsInChildren<ParticleEmitter>();
			foreach (ParticleEmitter pe in pes) {
				pe.emit = false;
			}
		}
	}

	public override void Fire(Vector3 targetPos, int state) {
		base.Fire(targetPos, state);
		if (state == 0) {
			Power = 0;

			chargeAudio = sound.Play("charge", gameObject);
			Ready = true;
		}
		else if (state == 1 && Ready) {
			// pes is filled only when chargeEffect exists; otherwise it is empty.
			foreach (ParticleEmitter pe in pes) {
				pe.emit = true;
			}

			float flt = MaxPower / 3;
			float tmp = 0;
			if (tmp < flt) {
				// Rate grows with charge: with MaxPower 60 and Power 0 it is 10 per second, halved
				// while the owner moves slowly.
				tmp = Power * 0.3f + MaxPower / 6;
			}
			else {
				tmp = flt;
			}
			Power += tmp * (owner.MoveSlow ? 0.5f : 1.0f) * Time.deltaTime;
			// Reaching the cap fires at once with full power.
			if (Power > MaxPower) {
				Power = MaxPower;
				foreach (ParticleEmitter pe in pes) {
					pe.emit = false;
				}
				ShootClient(targetPos, Power);
			}
		}
		else if (state == 2 && Ready) {
			foreach (ParticleEmitter pe in pes) {
				pe.emit = false;
			}
			ShootClient(targetPos, Power);
		}
	}
}
