/*
 * Holds per-target camera tuning values: height offset, distance multiplier and velocity
 * look-ahead limits.
 */
using UnityEngine;

public class CameraTargetAttributes : MonoBehaviour {
	public float heightOffset = 0;
	public float distanceModifier = 1;
	public float velocityLookAhead = 0.15f;
	public Vector2 maxLookAhead = new Vector2(3,3);
}
