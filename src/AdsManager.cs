/*
 * Fronts the ad network: ShowRewardedVideoAd sends the placement's enum name to AdNetwork and,
 * only when the video is reported finished, GiveReward hands the reward to the manager that owns
 * that placement. Interstitials are shown only when one is ready. Other code reaches it through
 * the instance set in Awake.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public enum VideoAdsPlacement
	{
		REWARDED_VIDEO_PLACEMENT_ACTIVATE_BOOST_FOR_3_HOURS,
		REWARDED_VIDEO_PLACEMENT_CUT_COOLDOWN_TIME,
		REWARDED_VIDEO_PLACEMENT_CLAIM_OFFLINE_BONUS,
		REWARDED_VIDEO_PLACEMENT_DOUBLE_COINS_ON_DRONE_REWARD_SCREEN,
		REWARDED_VIDEO_PLACEMENT_GET_MORE_CHOCOLATE,
		REWARDED_VIDEO_PLACEMENT_SOLDIER_HEALTH_BOOST_BUTTON
	}

	/// <summary>
	/// Set in Awake; the last AdsManager to wake is the one used.
	/// </summary>
	public static AdsManager instance = null;

	void Awake()
	{
		instance = this;
	}

	public bool IsRewardedVideoAdAvailable()
	{
		return AdNetwork.IsRewardedVideoReady ();
	}

	public void ShowRewardedVideoAd(VideoAdsPlacement placement)
	{
		// The enum name serves as the placement id; a callback with false gives nothing.
		AdNetwork.ShowRewardedVideo (placement.ToString (), (bool finished) => {
			if (finished) {
				GiveReward (placement);
			}
		});
	}

	public void ShowInterstitial()
	{
		if (AdNetwork.IsInterstitialReady ()) {
			AdNetwork.ShowInterstitial ();
		}
	}

	// The reward of a video watched to the end, for the placement that asked for it.
	void GiveReward(VideoAdsPlacement placement)
	{
		switch (placement) {
		case VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_SOLDIER_HEALTH_BOOST_BUTTON:
			SoldiersManager.instance.RefillHealthBarsOnWatchingAd ();
			break;
		case VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_CUT_COOLDOWN_TIME:
			MenuController.instance.cutCoolDownTimePopUp.GetComponent<CutCoolDownTimePanel> ().CallbackOnVideoAdSuccess ();
			break;
		case VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_DOUBLE_COINS_ON_DRONE_REWARD_SCREEN:
			MenuController.instance.droneRewardScreen.GetComponent<DroneRewardScreen> ().CallBackAfterVideoAd ();
			break;
		case VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_CLAIM_OFFLINE_BONUS:
			BonusManager.instance.claimOfflineBonusPanel.GetComponent<ClaimOfflineBonusPanel> ().ClaimOfflineBonusAfterVideoAd ();
			break;
		case VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_GET_MORE_CHOCOLATE:
			// Adds one to the stored chocolate count rather than setting it, then tells the
			// player.
			Ability_Chocolate.instance.SetChocolateCount (Ability_Chocolate.instance.GetChocolateCount () + 1);
			GenericNotification.instance.ShowNotification ("1 Gold Rush rewarded");
			break;
		case VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_ACTIVATE_BOOST_FOR_3_HOURS:
			BonusManager.instance.ActivateBoostFor3Hrs ();
			break;
		}
	}
}
