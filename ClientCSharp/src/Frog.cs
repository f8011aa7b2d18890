/*
 * A falling ground object whose model loads asynchronously from the "CH_Frog" asset bundle,
 * started in Awake, and plays Bomb_Idle_1 in a loop. On hitting terrain it stops only when ground
 * lies within 0.8 units below it. A destroy style of 0 or 1 shows the destroy effect and sound;
 * any other style just removes it.
 */
using UnityEngine;
using System.Collections;

public class Frog : GroundObject{
	
	private float randTimer;
	public string bundleNames = "CH_Frog";
	
	public Frog(){
		
	}
	
	protected IEnumerator DownloadModel()
	{
		WWW www = BundleManager.GetInstance().GetWWW(bundleNames+".assetBundles");
		yield return www;
	
		GameObject model = Instantiate(www.assetBundle.Load(bundleNames,typeof(GameObject)),mTrans.position,mTrans.rotation) as GameObject;
		
		mesh = model.transform;
		model.name = "model";
		mesh.parent = mTrans;
		// The model sits half a unit down, turned 180 degrees and doubled in size, relative to
		// this object.
		mesh.localPosition = Vector3.up * -0.5f;
		mesh.localRotation = Quaternion.Euler(0, 180, 0);
		mesh.localScale = Vector3.one * 2.0f;
		
		// Clips on this object's own Animation are copied onto the loaded model, so the model
		// needs an Animation component.
		foreach(AnimationState anim in animation)
		{
			mesh.animation.AddClip(anim.clip,anim.name);
		}
		
		
		mesh.animation["Bomb_Idle_1"].wrapMode = WrapMode.Loop;
		mesh.animation.CrossFade("Bomb_Idle_1");

	}
	
	protected override void Start () 
	{
		base.Start();
	}
	
	protected override void Update () 
	{
		base.Update();
	}
	
	protected override void Awake()
	{
		base.Awake();
		StartCoroutine(DownloadModel());
	}
	
	public override void DestroyEvent(byte style){
		if(destroyEffect){
			// Unlike the base, style 0 also plays the effect.
			if(style == 1 || style == 0)
			{
				if(sound)
				{
					sound.Play("destroy",mTrans.position);
				}
				
				Instantiate(destroyEffect,mTrans.position + new Vector3(0,0.8f,-0.5f),mTrans.rotation);
				Destroy(gameObject);
			}else{
				Destroy(gameObject);
			}
		}else{
			Destroy(gameObject);
		}
	}
	
	public override void Stop(){
		base.Stop();
	}
	
	public override void OnTriggerEnter(Collider other){
		if(rigidbody.useGravity)
		{
			if(other.gameObject.layer == LayerMask.NameToLayer("Terrain"))
			{
				if(rigidbody)
				{	
					// A terrain contact with no ground directly below, such as a side hit, zeroes
					// sideways or upward velocity but keeps gravity on, so it goes on falling.
					if(Physics.Raycast(rigidbody.position, Vector3.down, 0.8f, 1<<LayerMask.NameToLayer("Terrain")))
					{
						Stop();
					}else{
						if(rigidbody.velocity.x != 0 || rigidbody.velocity.y > 0)
							rigidbody.velocity = Vector3.zero;
					}
				}
			}
		}
	}
}
