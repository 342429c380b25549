// Stand-in for the OneSignal Unity SDK 2.x (push notifications): keeps the tags it is sent.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationReceived(OSNotification notification);

	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	/// <summary>Every tag sent, by name, so the host can print them.</summary>
	public static Dictionary<string, string> tags = new Dictionary<string, string>();

	/// <summary>The builder of the last EndInit: the service that was started.</summary>
	public static UnityBuilder builder;

	/// <summary>
	/// Does nothing in this stub; the real SDK sets its console and on-screen log levels.
	/// </summary>
	public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
	{
	}

	public static UnityBuilder StartInit(string appID)
	{
		return new UnityBuilder { appID = appID };
	}

	public static void SendTag(string tagName, string tagValue)
	{
		tags[tagName] = tagValue;
	}

	public class UnityBuilder
	{
		public string appID;
		public NotificationReceived notificationReceivedDelegate;
		public NotificationOpened notificationOpenedDelegate;
		public OSInFocusDisplayOption inFocusDisplayType;

		public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
		{
			notificationReceivedDelegate = inNotificationReceivedDelegate;
			return this;
		}

		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
		{
			notificationOpenedDelegate = inNotificationOpenedDelegate;
			return this;
		}

		public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
		{
			inFocusDisplayType = display;
			return this;
		}

		public void EndInit()
		{
			// Only records the builder here; the real SDK's EndInit initialises push notifications
			// with these settings.
			builder = this;
		}
	}
}

public class OSNotification
{
	public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
	public string body;
	public Dictionary<string, object> additionalData;
}

public class OSNotificationOpenedResult
{
	public OSNotification notification;
	public OSNotificationAction action;
}

public class OSNotificationAction
{
	public string actionID;
}
