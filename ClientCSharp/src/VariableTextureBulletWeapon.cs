/*
 * Loads a bullet model from its asset bundle and instantiates it; higher weapon levels swap in a
 * level-specific material from the same bundle.
 */
using UnityEngine;
using System.Collections;

public class VariableTextureBulletWeapon : ArcTossWeapon {
	protected override IEnumerator DownloadBulletModel(string BulletModelName) {
		if (BulletModelName == string.Empty) yield break;

		Material tex = null;
		// Example: Id 107 gives (7-1)/3+1 = 3; Ids ending 01 to 03 give level 1.
		int level = (WeaponData.Id % 100 - 1) / 3 + 1;

		WWW www = BundleManager.GetInstance().GetWWW(BulletModelName + ".assetBundles");
		yield return www;
		if (www == null) yield break;

		GameObject temp = www.assetBundle.Load(BulletModelName, typeof(GameObject)) as GameObject;
		BulletMeshPerfab = Instantiate(temp) as GameObject;
		if (level > 1) {
			// Level 3 loads the material named with suffix "03".
			tex = www.assetBundle.Load(BulletModelName + level.ToString("D2"), typeof(Material)) as Material;
			MeshRenderer mr = BulletMeshPerfab.GetComponent<MeshRenderer>();
			mr.material = tex;
		}

		if (BulletMeshPerfab != null) {
			LogManager.Log_Debug("Loaded " + BulletModelName);
		}
		yield return null;
	}
}
