/*
 * Starts the OneSignal push service at launch, keeps this object alive when scenes change, and
 * exposes SendTag so other scripts can set player tags.
 */
using UnityEngine;
using OneSignalPush.MiniJSON;

public class OneSignalManager : MonoBehaviour {

    void Awake()
	{
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// Logs verbosely to the device log with no on-screen alerts, and InFocusDisplaying shows
	/// notifications as system notifications even while the game is in front.
	/// </summary>
	void Start () {
		// enable logging to help with debugging
		OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);

		// start OneSignal
		OneSignal.StartInit("ONESIGNAL_APP_ID")
			.HandleNotificationReceived(HandleNotificationReceived)
				.HandleNotificationOpened(HandleNotificationOpened)
				    .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
			.EndInit();
	}

	// Gets called when a notification is received.
	private static void HandleNotificationReceived(OSNotification notification) 
	{
		var payload = notification.payload;
		var message = payload.body;
                             
		var additionalData = payload.additionalData;
	}

	// Gets called when the player opens the notification.
	public static void HandleNotificationOpened(OSNotificationOpenedResult result) 
	{
		var payload = result.notification.payload;
		var message = payload.body;
		string actionID = result.action.actionID;

		var additionalData = payload.additionalData;
	}
		
	/// <summary>
	/// Passes both arguments through unchanged; Player uses it to tag the current level.
	/// </summary>
	public static void SendTag(string tagName,string tagValue)
	{
		OneSignal.SendTag (tagName, tagValue);
	}
	
		
	void Update () {
        
    }
}
