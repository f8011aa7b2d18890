/*
 * Publishes the inspector-assigned camera as static GameCamera.main; mainUI forwards to
 * NGUICamera.mainCamera.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour 
{
	public Camera mainCamera;
	
	/// <summary>
	/// Null until a GameCamera's Awake runs; if several exist, the last Awake wins.
	/// </summary>
	private static Camera mMain = null;
	public static Camera main
	{
		get
		{
			return mMain;
		}
	}

	public static Camera mainUI
	{
		get
		{
			return NGUICamera.mainCamera;
		}
	}
	
	void Awake ()
	{
		mMain = mainCamera;
	}
}
