/*
 * Tutorial arc-thrown weapon that runs the same client shot sequence as the magic weapon and also
 * counts the shot in GameUI.shootedRound.
 */
using UnityEngine;

public class Tutorial_WeaponPH : ArcTossWeapon {
	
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
		
		GameUI.Instance.shootedRound++;
		player.wm.GetCurrentWeapon().ShootServer(offset, force, Agent.BF_TYPE.BF_TYPE_EMPTY, Duration, 0);
			
		// Turns the current player toward the side the gunpoint is on when they face the other way
		// or have zero facing. For example, with the gunpoint left of the player and facing +1,
		// dirx is -1 and the product is -1, so facing flips to -x.
		float dirx = (offset.x - player.transform.position.x) > 0 ? 1 : -1;
        if (dirx * player.pc.movement.direction.x <= 0)
            player.pc.movement.direction = new Vector3(dirx, 0, 0);
	}
}
