/*
 * Downloads a model from the asset bundle named BundleName and attaches it under this object with
 * a fixed local offset, scale and rotation. It destroys the object once it falls below the level's
 * lower bound.
 */
using System;
using System.Collections;
using UnityEngine;

public class SmallDeco : MonoBehaviour
{
	private Transform model;

	private Transform mTrans;

	public string BundleName = string.Empty;

	protected IEnumerator DownloadModel(string meshName)
	{
		// The bundle file name is the mesh name plus ".assetBundles", and the asset loaded from it
		// has the plain mesh name.
		WWW www = BundleManager.GetInstance().GetWWW(meshName + ".assetBundles");
		yield return www;
		GameObject mesh = UnityEngine.Object.Instantiate(www.assetBundle.Load(meshName, typeof(GameObject)), this.mTrans.position, this.mTrans.rotation) as GameObject;
		this.model = mesh.transform;
		mesh.name = "model";
		this.model.parent = this.mTrans;
		// These local values replace the pose given at instantiation, so the model sits at a fixed
		// offset from its parent.
		this.model.localScale = Vector3.one * 2f;
		this.model.localPosition = new Vector3(-0.4225f, -0.0254f, 0.07078f);
		this.model.localRotation = Quaternion.Euler(0f, -180f, -180f);
		yield return null;
		yield break;
	}

	private void Start()
	{
		this.mTrans = base.transform;
		base.StartCoroutine(this.DownloadModel(this.BundleName));
	}

	private void Update()
	{
		// mTrans is set in Start, so this check runs even before the model download finishes.
		if (this.mTrans.position.y < LevelAttributes.Instance.bounds.yMin)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
