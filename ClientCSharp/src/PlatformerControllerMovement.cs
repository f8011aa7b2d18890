using UnityEngine;
using System;

/// <summary>
/// Movement settings and state of a PlatformerController (serialized settings first; the rest is runtime
/// state that always starts at its defaults).
/// </summary>
[Serializable]
public class PlatformerControllerMovement
{
	public float walkSpeed = 3f;
	public float gravity = 60f;
	public float maxFallSpeed = 20f;
	public float speedSmoothing = 5f;
	public float rotationSmoothing = 10f;

	[NonSerialized]
	public Vector3 direction = Vector3.zero;

	[NonSerialized]
	public float verticalSpeed = 0f;

	[NonSerialized]
	public float speed = 0f;

	[NonSerialized]
	public bool isMoving = false;

	[NonSerialized]
	public CollisionFlags collisionFlags;

	[NonSerialized]
	public Vector3 velocity;

	[NonSerialized]
	public Vector3 inAirVelocity = Vector3.zero;

	[NonSerialized]
	public float hangTime = 0f;
}
