/*
 * Offers a rewarded video that cuts ability cooldowns. The panel hides as soon as the ad is shown,
 * and CallbackOnVideoAdSuccess, invoked afterwards, applies the reduction through AbilityManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutCoolDownTimePanel : MonoBehaviour {
	public Text des;	
	// Use this for initialization
	void Start () {
		
	}
	
	public void ShowAdPressed(){
		ShowRewardedVideoAd ();
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void CancelPressed(){
		gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void ShowRewardedVideoAd(){
		AdsManager.instance.ShowRewardedVideoAd (AdsManager.VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_CUT_COOLDOWN_TIME);
		// The panel closes before the ad result is known, so the reduction depends only on the
		// success callback.
		gameObject.SetActive (false);
	}

	public void CallbackOnVideoAdSuccess(){
		AbilityManager.instance.ReduceCooldDownTimes ();
		gameObject.SetActive (false);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
