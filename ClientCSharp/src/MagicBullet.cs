/*
 * On trigger contact, terrain hits apply damage once and explode in the tutorial; other hits in
 * the tutorial cost its enemy 15 HP.
 */
using UnityEngine;

public class MagicBullet : Bullet {
	protected void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Terrain")) {
			if (!applyed) {
				ApplyDamage(other.transform, Vector3.forward);
			}
			if (MainGame.Instance is MainTutorial) {
				Explode(new Vector2(mTrans.position.x, mTrans.position.y));
			}
		}
		else {
			if (MainGame.Instance is MainTutorial) {
				Tutorial_Enemy tutorialEnemy = (MainGame.Instance as MainTutorial).tutorialEnemy;
				tutorialEnemy.HPChange(-15, 0, Agent.HEALTH_CHANGE_TYPE.HC_TYPE_DAMAGE_MAGIC);
			}
		}
	}

	protected override void Update() {
		base.Update();
		if (ExplosionShapeType == BT_TYPE.BT_TYPE_MAGIC_LIGHT) {
			// Magic-light bullets report a position 3 units below the transform.
			MainGame.Instance.multBulletPos[id] = transform.position + Vector3.down * 3;
		}
	}
}
