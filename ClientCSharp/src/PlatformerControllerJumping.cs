/*
 * Jump settings for PlatformerController: enabled and height are serialized, while the runtime
 * jump and animation state are not.
 */
using UnityEngine;
using System;

[Serializable]
public class PlatformerControllerJumping
{
	public bool enabled = true;
	public float height = 1;
	
	[NonSerialized]
	public bool jumping = false;
	
	[NonSerialized]
	public bool jumpingAnimPlay = false;
	
	[NonSerialized]
	public float jumpAnimTimer = 0;
}
