using UnityEngine;

[System.Serializable]
public class PlatformerPushBodies : MonoBehaviour {
	PlatformerController controller;
	/// <summary>
	/// -1 sets every bit, so by default bodies on any layer are pushed.
	/// </summary>
	public LayerMask pushLayers = -1;
	public float pushPower = 0.5f;

	public void OnControllerColliderHit (ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody;

		// no rigidbody
		if (body == null || body.isKinematic)
			return;

		// Turns the body's layer number into one bit so it can be tested against the mask, e.g.
		// layer 8 gives 256.
		var bodyLayerMask = 1 << body.gameObject.layer;

		if ((bodyLayerMask & pushLayers.value) == 0)
			return;

		// We dont want to push objects below us
		if (hit.moveDirection.y < -0.3F)
			return;

		// Calculate push direction from move direction,
		// we only push objects to the sides never up and down
		Vector3 pushDir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);

		// Speed is capped at walk speed, so running does not push harder than walking; at
		// walkSpeed 3 and pushPower 0.5 the body moves at 1.5 per unit of direction.
		body.velocity = pushDir * pushPower * Mathf.Min(controller.GetSpeed(), controller.movement.walkSpeed);
	}
	
	
	// Use this for initialization
	public void Start () {
		// Set in Start; a hit before Start would find no controller.
		controller = (PlatformerController)GetComponent( typeof(PlatformerController) );
	}
}
