/*
 * Handles a boost offer panel: No slides the panel out, while Watch Ad shows a rewarded video
 * through AdsManager and hides the panel at once.
 */
using UnityEngine;
using ExtensionMethods.Extensions;

public class ClaimBoostFor2HrsPanel : MonoBehaviour {

	public void NoPressed(){
		this.gameObject.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
		SoundManager.instance.PlayButtonClickSFX();
	}

	public void WatchAdPressed(){
		ShowRewardedVideoAd();
		SoundManager.instance.PlayButtonClickSFX();
	}


	public void ShowRewardedVideoAd(){
		AdsManager.instance.ShowRewardedVideoAd(AdsManager.VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_ACTIVATE_BOOST_FOR_3_HOURS);
		this.gameObject.SetActive(false);
	}
}
