/*
 * Each frame records position, sets up the model's looping flight animation once, and aims along
 * velocity.
 */
using UnityEngine;

public class FrogBullet : AxeBullet {
	protected override void Update() {
		MainGame.Instance.multBulletPos[id] = transform.position;
		// A null clip marks a model not yet configured.
		if (model && model.animation.clip == null) {
			model.localScale = Vector3.one * 2;
			model.animation.AddClip(animation.clip, animation.clip.name);
			model.animation.wrapMode = WrapMode.Loop;
			model.animation.clip = animation.clip;
			model.animation.CrossFade("Frog_Fly_1");
		}
		if (rigidbody) {
			transform.forward = rigidbody.velocity;
		}
		base.Update();
	}
}
