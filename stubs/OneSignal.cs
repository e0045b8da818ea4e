// Stand-in for the OneSignal push SDK: registration prints; no pushes arrive.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal {
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate) {
		Debug.Log("[OneSignal] registered for push as " + appId);
	}
}
