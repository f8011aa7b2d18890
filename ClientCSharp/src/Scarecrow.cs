/*
 * Scarecrow NPC with fixed idle and damage animations that removes itself when it dies.
 */
using UnityEngine;

public class Scarecrow : NPC {
	// Use this for initialization
	protected override void Start () {
		Transform effect = (Transform)Instantiate(GamePerfabTable.Instance.ItemEffect[34],mTrans.position, mTrans.rotation);
		
		GetComponent<PlatformerPlayerAnimation>().SetIdleAnim("TN_BossB_Idle");
		GetComponent<PlatformerPlayerAnimation>().SetDamageAnim("TN_BossB_Damage");
		
		base.Start();
	}

	public override void OnDeath()
	{
		base.OnDeath();
		// Destroys the whole object after the base death handling has run.
		Destroy(gameObject);
	}
}
