/*
 * Turns payment result messages into static C# events: each handler splits its message on
 * kSplitter, logs the parts and, if anyone subscribed, raises the matching event with a formatted
 * summary. Awake names the GameObject after the class and keeps it across scene loads, or destroys
 * it on platforms other than Android.
 */
using UnityEngine;

public class PayPalAndroidManager : MonoBehaviour {
	
	public static event System.Action<string> paySucceeded;
	public static event System.Action<string> payFailed;
	public static event System.Action<string> payCanceled;
	
	void Awake()
	{
		
		if( Application.platform != RuntimePlatform.Android )
		{
			Destroy(this.gameObject);
			return;
		}
		name = this.GetType().ToString();
		DontDestroyOnLoad(this);
	}
	
	private const string kSplitter = "~~~~~--~~~~~";
	
	public void onPaymentSucceeded(string msg)
	{
		// Empty fields are dropped, so later values shift down; with fewer than two remaining
		// fields, param[1] throws.
		string[] param = msg.Split( new string[] { kSplitter }, System.StringSplitOptions.RemoveEmptyEntries );
		Debug.LogWarning( "Buy Succeeded!" );
		Debug.LogWarning( string.Format ("Key:{0}  Status:{1}", param[0], param[1] ) );
		if( paySucceeded != null )
		{
			paySucceeded( string.Format ("Key:{0}  Status:{1}", param[0], param[1] ) );
		}
	}
	public void onPaymentFailed(string msg)
	{
		// Needs five fields; the summary shows the third as the key, the first as the status and
		// the fourth and fifth as the error.
		string[] param = msg.Split( new string[] { kSplitter }, System.StringSplitOptions.RemoveEmptyEntries );
		Debug.LogWarning( "Buy Failed!" );
		Debug.LogWarning( string.Format ("Key:{2}  Status:{0}  Err:{3},{4}", param[0], param[1], param[2], param[3], param[4] ) );
		if( payFailed != null )
		{
			payFailed( string.Format ("Key:{2}  Status:{0}  Err:{3},{4}", param[0], param[1], param[2], param[3], param[4] ) );
		}
	}
	private void onPaymentCanceled(string paymentStatus )
	{
		Debug.LogWarning( "Buy Cancelde!" );
		Debug.LogWarning( string.Format ("Status:{0}", paymentStatus) );
		if( payCanceled != null )
		{
			payCanceled( string.Format ("Status:{0}", paymentStatus) );
		}
	}
}
