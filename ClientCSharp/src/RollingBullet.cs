/*
 * Steps the bullet through Path points and PathAngle z-angles in radians, easing toward each in
 * turn; with no points left, physics moves it and wind pushes it. The first damage contact grounds
 * it and removes its rigidbody.
 */
using UnityEngine;
using System.Collections.Generic;

public class RollingBullet : AxeBullet {
	private int curIndex = 0;
	private float detla = 0;
	private Vector3 LastPosition;
	private float LastAngel;
	private bool onGround = false;

	[HideInInspector]
	public List<Vector3> Path = new List<Vector3>();
	public List<float> PathAngle = new List<float>();

	protected override void ApplyDamage(Transform obj, Vector3 direction) {
		onGround = true;
		if (rigidbody) {
			Destroy(rigidbody);
		}
	}

	protected override void Update() {
		if (Path.Count > 0 && curIndex < Path.Count) {
			if (detla < 1) {
				// Rises 10 per second, so each segment takes about 0.1 seconds.
				detla += Time.deltaTime * 10;
				detla = Mathf.Clamp(detla, 0, 1);
				transform.position = Vector3.Lerp(LastPosition, Path[curIndex], detla);
				transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, LastAngel * Mathf.Rad2Deg), Quaternion.Euler(0, 0, PathAngle[curIndex] * Mathf.Rad2Deg), detla);
			}
			else {
				transform.position = Path[curIndex];
				transform.rotation = Quaternion.Euler(0, 0, PathAngle[curIndex] * Mathf.Rad2Deg);

				LastPosition = Path[curIndex];
				LastAngel = PathAngle[curIndex];
				detla = 0;
				curIndex++;
			}
		}
		else {
			// Keeps the current pose as the start of the first eased segment.
			LastPosition = transform.position;
			LastAngel = transform.rotation.eulerAngles.z;
		}

		base.Update();
	}

	public override void FixedUpdate() {
		if (rigidbody == null)
			return;

		// Wind applies only until ApplyDamage grounds the bullet.
		if (!onGround)
			rigidbody.AddForce(windForce);
	}
}
