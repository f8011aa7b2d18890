/*
 * A falling ground object that stops on terrain only with ground within 0.8 units below. Destroy
 * styles 0 and 1 show the effect and sound; other styles just remove it.
 */
using UnityEngine;

public class Meteo : GroundObject {
	
	public Meteo(){
		
	}
	
	public override void DestroyEvent(byte style){
		if(destroyEffect){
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
	
	public override void OnTriggerEnter(Collider other){
		if(rigidbody.useGravity)
		{
			if(other.gameObject.layer == LayerMask.NameToLayer("Terrain"))
			{
				if(rigidbody)
				{	
					// A hit with no ground just below zeroes sideways or upward velocity, so it
					// keeps falling.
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
