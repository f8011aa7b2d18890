/*
 * Tutorial enemy whose health snaps back to full every frame unless it has dropped to zero or
 * below, and whose death sets getHit.
 */
using UnityEngine;

public class Tutorial_Enemy: NPC {
	
	public bool getHit;
	
	protected override void Start() 
	{
		StartCoroutine(DownloadModel("Enemy_Demon"));
		
		pc.movement.direction = new Vector3(0, 0, -1);
		mHealthBar.SetPlayerName(AgentName);
	}
	
	protected override void LateUpdate()
	{
		base.LateUpdate();
		mHealthBar.SetPosition(Vector3.down * 1000);
		
		// Health at or below zero is left alone, so a killing hit is not undone.
		if (health > 0 && health != MaxHealth)
			health = MaxHealth;
	}
	
	public override void OnDeath()
	{
		base.OnDeath();
		getHit = true;
	}
}
