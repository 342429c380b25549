// Stand-in for the ad network SDK: rewarded videos and interstitials, recording what was shown.
using System;
using System.Collections.Generic;

public static class AdNetwork
{
	/// <summary>Whether the network has ads ready to show.</summary>
	public static bool available = true;

	/// <summary>Every ad shown, in order: "rewarded:&lt;placement&gt;" or "interstitial".</summary>
	public static List<string> shown = new List<string>();

	public static bool IsRewardedVideoReady()
	{
		return available;
	}

	/// <summary>Shows the video, which is watched to the end: onFinished(true).</summary>
	public static void ShowRewardedVideo(string placement, Action<bool> onFinished)
	{
		shown.Add("rewarded:" + placement);
		onFinished(true);
	}

	public static bool IsInterstitialReady()
	{
		return available;
	}

	public static void ShowInterstitial()
	{
		shown.Add("interstitial");
	}
}
