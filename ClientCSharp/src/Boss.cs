/*
 * Boss agent that streams its model from an asset bundle named after its game object and shows an
 * appear effect while it loads. Each late update it turns the boss to face its movement direction.
 * Start launches the loading coroutine, whose first steps run before the base Start does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss : Agent {

	IEnumerator DownloadModel (string meshName) {
		Transform appearVFX = (Transform) Instantiate(GamePerfabTable.Instance.bundle_appear_VFX, base.transform.position + Vector3.up * GetHeight() * 0.5f, Quaternion.identity);
		appearVFX.parent = base.transform;
		
		// Particle size scales with height relative to 1.8, so a boss 3.6 tall doubles it.
		appearVFX.GetChild(0).particleSystem.startSize *= GetHeight () / 1.8f;
		
		WWW www = BundleManager.GetInstance().GetWWWDirectly(meshName+".assetBundles");
		yield return www;
			
		GameObject mesh = (GameObject) Instantiate(www.assetBundle.Load(meshName, typeof(GameObject)),mTrans.position, mTrans.rotation);
		model = mesh.transform;
		mesh.name="model";
		mesh.AddComponent<PlatformerPlayerSound>();
		
		mesh.transform.parent = mTrans;
		mesh.transform.localScale = Vector3.one;
		mesh.transform.localPosition = modelOffset;
		
		GetComponent<PlatformerPlayerAnimation>().SetAnimStart();
		
		weaponPort = mTrans.Find(WeaponPortRight);
		
		if (appearVFX)
		{
			Destroy(appearVFX.gameObject);
		}
		
		yield return new WaitForSeconds(0.5f);
		// Unload(false) frees the bundle but keeps the instantiated model alive.
		www.assetBundle.Unload(false);
	}
	
	override protected void Start () {
		// Substring drops the last seven characters, e.g. 'Boss_X(Clone)' becomes 'Boss_X'; a
		// shorter name makes it throw.
		StartCoroutine(DownloadModel(gameObject.name.Substring(0,gameObject.name.Length-7)));
		
		base.Start();
		mHealthBar.SetBossHp();
		
		moveCostAP_PS = 10;
	}

	override protected void LateUpdate ()
	{
		base.LateUpdate();
		
		if (!AgentActive) {
			return;
		}
		
		if( (pc.GetDirection().x<0 && mTrans.localScale.x > 0) || (pc.GetDirection().x>0 && mTrans.localScale.x<0) ) {
			Vector3 sc = mTrans.localScale;
			sc.x = -sc.x;
			mTrans.localScale = sc;
		}
		
		if(pc.IsMoving() && MainGame.Instance.cur_player != this)
		{
			SetMoving(false);
		}
		
	}
}
