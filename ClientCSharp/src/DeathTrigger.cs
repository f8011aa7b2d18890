/*
 * Tells any collider entering this trigger to run its OnDeath handler, if it has one.
 */
using UnityEngine;

[System.Serializable]
public class DeathTrigger : MonoBehaviour {

	[HideInInspector]
	public Transform mTrans;
	void Awake()
	{
		mTrans = transform;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		other.gameObject.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
	}
}
