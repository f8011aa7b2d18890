/*
 * Static bridge that forwards payment calls to a Java plugin object on Android; every public
 * method returns at once on other platforms. initPlugin builds the plugin by passing the current
 * Unity activity to the plugin's static instance method and then sets its resource path, and the
 * other methods reach it through the plugin property.
 */
using UnityEngine;
public class PayPalAndroid {
	
	
	public static void initPlugin()
	{
		if( Application.platform != RuntimePlatform.Android )
		{
			return;
		}
		Debug.LogWarning("Initing PayPalPlugin obj.");
		
		AndroidJavaClass jc = new AndroidJavaClass("com.JalvaVio.PayPalPlugin");
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		_plugin = jc.CallStatic<AndroidJavaObject>("instance", playerActivity );
		_plugin.SetStatic<string>("resPath", Application.dataPath + "/assets/");
		
		Debug.LogWarning("Initing PayPalPlugin obj done.");
	}
	
	public static void init( string appID )
	{
		if( Application.platform != RuntimePlatform.Android )
		{
			return;
		}
		plugin.Call("init", appID );
	}
	
	public static void initSandBox(string appID)
	{
		if( Application.platform != RuntimePlatform.Android )
		{
			return;
		}
		plugin.Call("initSandBox", appID);
	}
	public static void initDemo(string appID)
	{
		if( Application.platform != RuntimePlatform.Android )
		{
			return;
		}
		plugin.Call("initDemo", appID );
	}
	
	public static void checkOut( string amount, string currency, string customID, string recipient, string desc, string merchantName )
	{
		if( Application.platform != RuntimePlatform.Android )
		{
			return;
		}
		plugin.Call("checkOut", amount, currency, customID, recipient, desc, merchantName );
	}
	
	
	private static AndroidJavaObject _plugin = null;
	/// <summary>
	/// Runs initPlugin only while _plugin is null, then reuses the cached object; a direct
	/// initPlugin call replaces it.
	/// </summary>
	private static AndroidJavaObject plugin {
		get
		{
			if( _plugin == null )
			{
				initPlugin();
			}
			return _plugin;
		}
	}
}
