/*
 * Tutorial magic weapon. Its client shot marks the owner as having fired, hides the player UI,
 * stops the turn timer, builds a force from the aim direction scaled by power, takes control away
 * and sends the shot through the current player's weapon.
 */
using UnityEngine;

public class Tutorial_WeaponMA : VelocityTimerWeapon {
	
	Bullet myBullet;
	
	protected override void Update()
	{
		base.Update();
	}
	
	public override void ShootClient(Vector3 target, float _power)
	{
		owner.shooted = true;
		if(GameUI.Instance)
		GameUI.Instance.SetPlayerUIVisable(false);
		
		
		MainGame.Instance.TimerGo = false;
		nextTime = Time.time + Rate;
		
		Vector3 offset = owner.GetGunpoint();
		offset.z = 0;
		
		Vector3 dir = (target - offset).normalized;
		Vector3 force = dir;
		// Force scales linearly with power: at half of MaxPower the bullet gets half of
		// BulletSpeed.
		force *= BulletSpeed * (_power / MaxPower);
		force.z = 0;
		
		if (owner is Player)
		{
			Player ownerPlayer = (Player)owner;
			ownerPlayer.lastPower = _power;
			ownerPlayer.lastDir = force;
		}
		
		owner.SendMessage("SetControllable", false, SendMessageOptions.DontRequireReceiver);
		
		Ready = false;
		if (chargeAudio)
			Destroy(chargeAudio.gameObject);
		
		Agent player = MainGame.Instance.cur_player;
		
		player.wm.GetCurrentWeapon().ShootServer(offset, force, Agent.BF_TYPE.BF_TYPE_EMPTY, Duration, 0);
			
		float dirx = (offset.x - player.transform.position.x) > 0 ? 1 : -1;
        if (dirx * player.pc.movement.direction.x <= 0)
            player.pc.movement.direction = new Vector3(dirx, 0, 0);
	}
	
}
