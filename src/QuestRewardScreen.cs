using UnityEngine;
using UnityEngine.UI;
using IronGiant;

public class QuestRewardScreen : MonoBehaviour {

	public Text rewardDes;
	public GameObject claimButton;

	// REWARD_AMOUNT_DAYn holds what was paid for day n of the week; QuestManager deletes them when a new week starts.
	string rewardKey = string.Empty;
	BigInteger rewardAmount;

	public void EnableDay0Reward() { EnableReward ("REWARD_AMOUNT_DAY0", 1); }
	public void EnableDay1Reward() { EnableReward ("REWARD_AMOUNT_DAY1", 2); }
	public void EnableDay2Reward() { EnableReward ("REWARD_AMOUNT_DAY2", 3); }
	public void EnableDay3Reward() { EnableReward ("REWARD_AMOUNT_DAY3", 4); }
	public void EnableDay4Reward() { EnableReward ("REWARD_AMOUNT_DAY4", 5); }
	public void EnableDay5Reward() { EnableReward ("REWARD_AMOUNT_DAY5", 6); }
	public void EnableDay6Reward() { EnableReward ("REWARD_AMOUNT_DAY6", 7); }

	// Day n pays n+1 times the current level's gold, once.
	void EnableReward(string key, int dayNum)
	{
		if (PlayerPrefs.HasKey (key)) {
			return;
		}
		rewardKey = key;
		rewardAmount = StoreManager.instance.GetCurrentLevelGold () * dayNum;
		rewardDes.text = "Day " + dayNum + " reward: " + GeneralManager.instance.ConvertBigIntegerToString (rewardAmount) + " coins";
		claimButton.SetActive (true);
	}

	// The claim button shows only while the day's reward waits to be claimed.
	void OnEnable()
	{
		claimButton.SetActive (rewardKey != string.Empty);
	}

	public void ClaimPressed()
	{
		if (rewardKey == string.Empty) {
			return;
		}
		GeneralManager.instance.AddToTotalIron (rewardAmount);
		GenericNotification.instance.ShowNotification (GeneralManager.instance.ConvertBigIntegerToString (rewardAmount) + " Coins rewarded");
		PlayerPrefs.SetString (rewardKey, rewardAmount.ToString ());
		rewardKey = string.Empty;
		rewardDes.text = string.Empty;
		claimButton.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		gameObject.SetActive (false);
	}
}
