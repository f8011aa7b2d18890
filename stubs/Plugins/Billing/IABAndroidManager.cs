// Stand-in for the Android in-app billing plug-in (IABAndroidManager): the plug-in's event hub. Its answers
// (from IABAndroid) are delivered one frame later by a hidden manager object, as the device's callbacks would be.
// The success and signature events exist so that they can be subscribed, but are never raised: no purchase here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
	public static bool autoConfirmPendingPurchases = true;

	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action<string, string> confirmationFailedEvent;

	static readonly List<Action> s_Pending = new List<Action>();
	static IABAndroidManager s_Instance;

	internal static void Post(Action answer)
	{
		s_Pending.Add(answer);
		if (!s_Instance)
		{
			GameObject go = new GameObject("IABAndroidManager");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<IABAndroidManager>();
		}
	}

	internal static void DropPending() { s_Pending.Clear(); }

	internal static void RaiseBillingSupported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }

	internal static void RaisePurchaseFailed(string productId, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(productId, error); }

	void Update()
	{
		if (s_Pending.Count == 0) return;
		Action[] answers = s_Pending.ToArray();
		s_Pending.Clear();
		foreach (Action a in answers) a();
	}
}
