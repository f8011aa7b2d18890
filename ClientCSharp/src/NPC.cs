/*
 * Enemy agent whose model comes from a cached prefab or, failing that, from a downloaded asset
 * bundle. Some enemies get extra tweaks to the loaded model, and an optional helmet follows the
 * head bone. Start maps the object name to a bundle name and starts the loader, and Update keeps
 * the helmet on the head. LateUpdate flips the facing and stops movement when this agent is not
 * the current player.
 */
using UnityEngine;
using System.Collections;

public class NPC : Agent {
	public Transform HelmetPrefab;

	
	protected IEnumerator DownloadModel (string meshName) {
		GameObject go = GamePerfabTable.Instance.FindBundle(meshName);
		if (go == null)
		{
			Transform appearVFX = (Transform) Instantiate(GamePerfabTable.Instance.bundle_appear_VFX, base.transform.position + Vector3.up * GetHeight() * 0.5f, Quaternion.identity);
			appearVFX.parent = base.transform;
			
			WWW www = BundleManager.GetInstance().GetWWW(meshName+".assetBundles");
			yield return www;
			
			// A download error or a missing bundle leaves go null, so the coroutine ends below
			// without a model.
			go = (string.IsNullOrEmpty(www.error) && www.assetBundle != null) ? www.assetBundle.Load(meshName, typeof(GameObject)) as GameObject : null;
			
			if (appearVFX)
			{
				Destroy(appearVFX.gameObject);
			}
		}
		
		if (go == null)
		{
			yield break;
		}
		
		GameObject mesh = (GameObject) Instantiate(go,mTrans.position, mTrans.rotation);
		model = mesh.transform;
		mesh.name="model";
		mesh.AddComponent<PlatformerPlayerSound>();
		
		mesh.transform.parent = mTrans;
		mesh.transform.localScale = Vector3.one;
		
		if (meshName.Contains("Enemy_MummyCat"))
		{
			// A negative z scale mirrors this model along its local z axis.
			mesh.transform.localScale = new Vector3(1, 1, -1);
		}
		
		if (meshName.Contains("Enemy_LilliputFemale"))
		{
			mesh.GetComponentInChildren<Renderer>().materials[1].color = new Color(Random.value, Random.value, Random.value, 1);
		}
		
		if (meshName.Contains("Enemy_LilliputMale"))
		{
			mesh.GetComponentInChildren<Renderer>().materials[0].color = new Color(Random.value, Random.value, Random.value, 1);
		}
		
		GetComponent<PlatformerPlayerAnimation>().SetAnimStart();
		
		weaponPort = mTrans.Find(WeaponPortRight);
		
		headPort = mTrans.Find(HeadPortAddress);
		
		if (headPort != null && HelmetPrefab != null) 
		{
			// The field now holds the spawned instance, which Update moves to the head bone every
			// frame.
			HelmetPrefab = (Transform)Instantiate(HelmetPrefab, headPort.position, headPort.rotation);
		}
		
		yield return null;  	
		
	}

	override protected void Start () {
		// Drops the last seven characters of the name. Enemy_Chicken and Enemy_Witch then load
		// boss bundles instead.
		string bundleName = gameObject.name.Substring(0,gameObject.name.Length-7); 
		
		if(bundleName == "Enemy_Chicken")
		{
			bundleName = "Boss_ChickenChild";
		}
		if(bundleName == "Enemy_Witch")
		{
			bundleName = "Boss_Witch";
		}
		
		StartCoroutine(DownloadModel(bundleName));
		
		base.Start();

		moveCostAP_PS = 10;
	}
	
	void Update ()
	{
		if (headPort != null && HelmetPrefab != null)
		{
			HelmetPrefab.position = headPort.position;
			HelmetPrefab.rotation = headPort.rotation;
		}
	}

	override protected void LateUpdate ()
	{
		base.LateUpdate();
		
		// Negates scale.x when its sign disagrees with the movement direction, e.g. direction.x -1
		// with scale.x 1 gives -1.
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
