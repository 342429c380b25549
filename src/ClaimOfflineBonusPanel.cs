/*
 * Offers the player the stored offline bonus either at face value or doubled after a rewarded
 * video. OnEnable writes the amount into the description each time the panel opens. NoPressed pays
 * the amount at once and hides the panel. WatchAdPressed only starts the ad and leaves the panel
 * open until ClaimOfflineBonusAfterVideoAd is invoked to pay double and hide it.
 */
using IronGiant;
using UnityEngine;
using UnityEngine.UI;

public class ClaimOfflineBonusPanel : MonoBehaviour {
	public Text des;
	// Use this for initialization
	void Start () {
		
	}
	
	public void NoPressed(){
		GeneralManager.instance.AddToTotalIron (GameManager.instance.offlineBonusAmount);
		GenericNotification.instance.ShowNotification (GeneralManager.instance.ConvertBigIntegerToString (GameManager.instance.offlineBonusAmount) + "Coins awarded");
		gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void WatchAdPressed(){
		ShowRewardedVideoAd ();
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void ShowRewardedVideoAd(){
		AdsManager.instance.ShowRewardedVideoAd (AdsManager.VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_CLAIM_OFFLINE_BONUS);
	}

	public void ClaimOfflineBonusAfterVideoAd(){
		// Doubles the stored amount, so 500 becomes 1000; the stored value itself is left
		// unchanged here.
		BigInteger bonusAmount = GameManager.instance.offlineBonusAmount * new BigInteger (2);
		string gBonusAmountStr = GeneralManager.instance.ConvertBigIntegerToString (bonusAmount);
		GeneralManager.instance.AddToTotalIron (bonusAmount);
		GenericNotification.instance.ShowNotification (gBonusAmountStr + "Coins awarded");
		gameObject.SetActive (false);
	}

	void OnEnable(){
		des.text = "You have collected " + GeneralManager.instance.ConvertBigIntegerToString (GameManager.instance.offlineBonusAmount) + " coins when you were offline. Get double by whatching an ad";
	}
	// Update is called once per frame
	void Update () {
		
	}
}
