/*
 * Base for pickups and falling objects: caches its transform, spawns a looping mesh child, stops
 * on terrain contact and removes itself with an optional effect.
 */
using UnityEngine;

public class GroundObject : MonoBehaviour {
	/// <summary>
	/// Both default to -1 until set elsewhere.
	/// </summary>
	[HideInInspector] public int 		id = -1;
	[HideInInspector] public int 		goType = -1;
	
	public 	Transform 					mesh;
	public 	Transform 					destroyEffect;
	[HideInInspector]
	public 	Transform					mTrans;
	protected SoundSet					sound;
	

	// Use this for initialization
	protected virtual void Awake () 
	{
		mTrans = transform;
	}
	
	protected virtual void Start(){
		if(mesh){
			Transform meshT = Instantiate(mesh,mTrans.position,mTrans.rotation) as Transform;
			meshT.parent = transform;
			if(meshT.animation)
			{
				meshT.animation.wrapMode = WrapMode.Loop;
			}
		}
		
		sound = GetComponent<SoundSet>();
	}
	
	public virtual void DestroyEvent(byte style){
		// The sound and the effect, offset up and toward the camera's side, appear only for style
		// 1 with an effect set; every style destroys the object.
		if(destroyEffect && style == 1)
		{
			if(sound)
			{
				sound.Play("destroy",mTrans.position);
			}
			
			Transform effect2 = Instantiate(destroyEffect,mTrans.position + new Vector3(0,0.8f,-0.5f),mTrans.rotation) as Transform;
			Destroy(gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	protected virtual void Update () {
		
	}
	
	/// <summary>
	/// Turns gravity off and zeroes velocity, so the object rests where it stopped.
	/// </summary>
	public virtual void Stop(){
		if(rigidbody){
			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
		}
	}
	
	public virtual void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Terrain"))
		{
			Stop();
		}
	}
}
