// Stand-in for the GameAnalytics SDK: records every event sent, so the host can print them.
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public static class GameAnalytics
	{
		/// <summary>Every event in the order sent: "design:&lt;id&gt;", "design:&lt;id&gt;:&lt;value&gt;", "progression:&lt;status&gt;:&lt;id&gt;".</summary>
		public static List<string> events = new List<string>();

		public static void NewDesignEvent(string eventName)
		{
			events.Add("design:" + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			events.Add("design:" + eventName + ":" + eventValue.ToString(CultureInfo.InvariantCulture));
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
		{
			events.Add("progression:" + progressionStatus + ":" + progression01);
		}
	}
}
