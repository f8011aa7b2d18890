/*
 * A ground object whose Start places its looping mesh copy at MainGame.GetNewVec of its own
 * position. When a ghost owned by this client enters its trigger, it sends a TryGhostAction
 * request.
 */
using UnityEngine;

public class Coin : GroundObject{
	
	public Coin()
	{
		
	}

	/// <summary>
	/// Base Start is not called, so this repeats its mesh setup and the SoundSet lookup.
	/// </summary>
	protected override void Start () 
	{
		if(mesh)
		{
			Transform meshT = Instantiate(mesh,mTrans.position,mTrans.rotation) as Transform;
			meshT.parent = transform;
			meshT.position = MainGame.Instance.GetNewVec(mTrans.position.x,mTrans.position.y,mTrans.position.z);
			
			if(meshT.animation)
			{
				meshT.animation.wrapMode = WrapMode.Loop;
			}
		}
		
		sound = GetComponent<SoundSet>();
	}
	
	public override void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Ghost"))
		{
			Ghost ghost = other.gameObject.GetComponent<Ghost>();
			
			if(ghost != null && ghost.body.isMine())
			{
				if(CS_Main.Instance)
					CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.TryGhostAction(mTrans.position + new Vector3(0,0.9f,0),180, 10));
			}
		}
	}
}
