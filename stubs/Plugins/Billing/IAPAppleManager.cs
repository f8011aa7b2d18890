// Stand-in for the iOS in-app purchase plug-in (IAPAppleManager): its events exist so that they can be
// (un)subscribed; nothing here can buy, so they are never raised.
using System;

public class IAPAppleManager
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action purchaseCancelledEvent;
	public static event Action purchaseFailedEvent;
}
