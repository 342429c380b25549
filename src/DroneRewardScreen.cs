/*
 * Picks and pays out a random reward each time the drone reward screen is enabled: a coin panel, a
 * Gold Rush (chocolate) panel, an instant tap-damage boost, or a coin panel that offers to double
 * the coins through a rewarded video ad. OnEnable chooses the outcome, and the Show methods
 * position and open the matching panel. The coin amount is stored in totalCoinsToReward for the
 * claim, cancel and ad-callback methods to pay out later. Every payout path raises the
 * drone-reward quest counter and logs an analytics event before the screen is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using IronGiant;

public class DroneRewardScreen : MonoBehaviour
{
    public GameObject rewardScreen_Coins;
    public GameObject rewardScreen_VideoAdCoins;
    public GameObject rewardScreen_chocolate;
    public Text rewardScreen_Coins_Des;
    public Text rewardScreen_VideoAdCoins_Des;
    /// <summary>
    /// Coin amount computed when a coin panel opens and paid by whichever claim, cancel or
    /// ad-callback path runs next; CallBackAfterVideoAd doubles it in place.
    /// </summary>
    BigInteger totalCoinsToReward;
    /// <summary>
    /// Display form of totalCoinsToReward, used in the panel text and the notifications.
    /// </summary>
    string totalCoinsStr = string.Empty;

	// Use this for initialization
	void Start ()
    {
		
	}
	
    public void RemoveScreen()
    {
        // Pays out whatever the currently open panel offers, so closing the screen this way still
        // grants the reward instead of discarding it.
        if(rewardScreen_Coins.activeSelf)
        {
            GenericNotification.instance.ShowNotification("Rewarded " + totalCoinsStr + " coins");
            GeneralManager.instance.AddToTotalIron(totalCoinsToReward);
            QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD);
            AnalyticsManager.instance.LogDesignEvent("DroneTracking:RewardCollecting:Coins");
        }

        // The video panel pays the plain, undoubled amount here, and the analytics tag records
        // that the ad was skipped.
        if (rewardScreen_VideoAdCoins.activeSelf)
        {
            GeneralManager.instance.AddToTotalIron(totalCoinsToReward);
            totalCoinsStr = GeneralManager.instance.ConvertBigIntegerToString(totalCoinsToReward);
            GenericNotification.instance.ShowNotification("Rewarded " + totalCoinsStr + " coins");
            QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD);
            AnalyticsManager.instance.LogDesignEvent("DroneTracking:RewardCollecting:VideoAdCoinsWithoutWatchingAd");
        }

        if (rewardScreen_chocolate.activeSelf)
        {
            Ability_Chocolate.instance.SetChocolateCount(Ability_Chocolate.instance.GetChocolateCount() + 1);
            GenericNotification.instance.ShowNotification("1 Gold Rush rewarded");
            QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD);
            AnalyticsManager.instance.LogDesignEvent("DroneTracking:RewardCollecting:Chocolate");
        }

        // The payouts run first and the move-out animations start only after them; each animation
        // uses the same activeSelf checks as the payouts.
        if (rewardScreen_Coins.activeSelf)
        {
            rewardScreen_Coins.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
        }

        if (rewardScreen_VideoAdCoins.activeSelf)
        {
            rewardScreen_VideoAdCoins.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
        }

        if (rewardScreen_chocolate.activeSelf)
        {
            rewardScreen_chocolate.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
        }

        // The screen object is not hidden here; the coroutine waits so the move-out animation can
        // play first.
        StartCoroutine(RemoveDroneRewardScreen());
    }

    IEnumerator RemoveDroneRewardScreen()
    {
		// The 0.35 s delay gives the panel time to move out before the whole screen is
		// deactivated.
		yield return new WaitForSeconds(0.35f);
		gameObject.SetActive(false);
    }

    void OnDisable()
    {
        
    }
    void OnEnable()
    {
        // Random.Range with ints excludes its upper bound. With an ad available, rand is 1–199,
        // giving 49 values for coins, 50 for chocolate, 51 for the tap boost and 49 for video
        // coins. Without an ad, rand is 1–149, so the video-coin panel can never appear.
        int rand = 0;

        if (AdsManager.instance.IsRewardedVideoAdAvailable())
        {
            rand = UnityEngine.Random.Range(1, 200);
        }
        else
        {
            rand = UnityEngine.Random.Range(1, 150);
        }

        if (rand < 50)
        {
            ShowRewardScreen_Coins();
        }
        else if (rand < 100)
        {
            ShowRewardScreen_Chocolate();
        }
        else if (rand <= 150)
        {   
            DroneManager.instance.IncreaseTapDamage50Percent();
            gameObject.SetActive(false);
            QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD);
            AnalyticsManager.instance.LogDesignEvent("DroneTracking:RewardCollecting:50PercentTapDamageIncrement");
        }
        else
        {
            ShowRewardScreen_VideoAdCoins();
        }
    }

    void ShowRewardScreen_VideoAdCoins()
    {
        // The base amount is the current level's minion reward. A boss or mega-boss reward is
        // added only when the robot at the current sequence index is of that type, and a negative
        // index skips that check.
        BigInteger minionKillMoney = RobotsManager.instance.GetMinionKillRewardForCurrentLevel();
        BigInteger bossKillMoney = 0;
        BigInteger megaBossKillMoney = 0;

        int robotIndex = RobotsManager.instance.GetRobotSequenceIndex();
        if (robotIndex >= 0)
        {
            for (int i = 0; i < RobotsManager.instance.robotsSequence.Length; i++)
            {
                if (RobotsManager.instance.robotsSequence[robotIndex] == RobotsManager.ROBOT_TYPE.BOSS)
                {
                    bossKillMoney = RobotsManager.instance.GetBossKillRewardForCurrentLevel();
                    break;
                }
                else if (RobotsManager.instance.robotsSequence[robotIndex] == RobotsManager.ROBOT_TYPE.MEGA_BOSS)
                {
                    megaBossKillMoney = RobotsManager.instance.GetMegaBossKillRewardForCurrentLevel();
                    break;
                }
            }
        }

        // The amount is nine minion rewards plus any boss bonus, then scaled by 0.7. For example,
        // a minion reward of 100 with a boss reward of 500 gives 1400 before scaling.
        totalCoinsToReward = (minionKillMoney * 9) + bossKillMoney + megaBossKillMoney;
        totalCoinsToReward = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(totalCoinsToReward, 0.7f);
        totalCoinsStr = GeneralManager.instance.ConvertBigIntegerToString(totalCoinsToReward);
        // The text tells the player the amount they get without the ad; CallBackAfterVideoAd pays
        // double this amount.
        rewardScreen_VideoAdCoins_Des.text = "You are rewarded " + totalCoinsStr + " coins. Watch a short video to get it doubled.";

        // The panel's animation starts from the drone's drop point, converted from world space to
        // screen space through the main camera.
        rewardScreen_VideoAdCoins.GetComponent<PanelMoveInMoveOutAnimation>().animStartPos = GameManager.instance.mainCam.WorldToScreenPoint(DroneManager.instance.finalDropPos);
        rewardScreen_VideoAdCoins.SetActive(true);
    }

    void ShowRewardScreen_Chocolate()
    {
        rewardScreen_chocolate.GetComponent<PanelMoveInMoveOutAnimation>().animStartPos = GameManager.instance.mainCam.WorldToScreenPoint(DroneManager.instance.finalDropPos);
        rewardScreen_chocolate.SetActive(true);
    }

    void ShowRewardScreen_Coins()
    {
		// The panel is activated before its amount and text are filled in, but both are set in the
		// same call, before the next frame is drawn.
		rewardScreen_Coins.GetComponent<PanelMoveInMoveOutAnimation>().animStartPos = GameManager.instance.mainCam.WorldToScreenPoint(DroneManager.instance.finalDropPos);
		rewardScreen_Coins.SetActive(true);

		BigInteger minionKillMoney = RobotsManager.instance.GetMinionKillRewardForCurrentLevel();
		BigInteger bossKillMoney = 0;
		BigInteger megaBossKillMoney = 0;

		int robotIndex = RobotsManager.instance.GetRobotSequenceIndex();
		if (robotIndex >= 0)
		{
			for (int i = 0; i < RobotsManager.instance.robotsSequence.Length; i++)
			{
				if (RobotsManager.instance.robotsSequence[robotIndex] == RobotsManager.ROBOT_TYPE.BOSS)
				{
					bossKillMoney = RobotsManager.instance.GetBossKillRewardForCurrentLevel();
					break;
				}
				else if (RobotsManager.instance.robotsSequence[robotIndex] == RobotsManager.ROBOT_TYPE.MEGA_BOSS)
				{
					megaBossKillMoney = RobotsManager.instance.GetMegaBossKillRewardForCurrentLevel();
					break;
				}
			}
		}

		totalCoinsToReward = (minionKillMoney * 9) + bossKillMoney + megaBossKillMoney;
		totalCoinsToReward = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(totalCoinsToReward, 0.7f);
		totalCoinsStr = GeneralManager.instance.ConvertBigIntegerToString(totalCoinsToReward);
		rewardScreen_Coins_Des.text = "You are rewarded " + totalCoinsStr + " coins";
    }

    public void DroneRewardClaimPressed_Coins()
    {
        // The claim button pays directly and hides the panel and screen without the move-out
        // animation used by RemoveScreen.
        GenericNotification.instance.ShowNotification("Rewarded " + totalCoinsStr + " coins");
        GeneralManager.instance.AddToTotalIron(totalCoinsToReward);
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD);
        AnalyticsManager.instance.LogDesignEvent("DroneTracking:RewardCollecting:Coins");
        rewardScreen_Coins.SetActive(false);
        gameObject.SetActive(false);
    }

    public void DroneRewardClaimPressed_Chocolates()
    {
        // Adds one to the current chocolate count rather than setting a fixed value.
        Ability_Chocolate.instance.SetChocolateCount(Ability_Chocolate.instance.GetChocolateCount() + 1);
        GenericNotification.instance.ShowNotification("1 Gold Rush rewarded");
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD);
        AnalyticsManager.instance.LogDesignEvent("DroneTracking:RewardCollecting:Chocolate");
        rewardScreen_chocolate.SetActive(false);
        gameObject.SetActive(false);
    }

    public void DroneRewardClaimPressed_DoubleVideoAdCoins()
    {
        ShowRewardedVideoAd();
    }

    /// <summary>
    /// Cancel routes through RemoveScreen, so the open panel's reward is still granted. On the
    /// video panel this means the single, undoubled amount.
    /// </summary>
    public void DroneRewardClaimCancelPressed()
    {
        RemoveScreen();
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void ShowRewardedVideoAd()
    {
        // The placement ID tells AdsManager which rewarded slot this is; this class pays nothing
        // here, and the doubled payout is made only in CallBackAfterVideoAd.
        AdsManager.instance.ShowRewardedVideoAd(AdsManager.VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_DOUBLE_COINS_ON_DRONE_REWARD_SCREEN);
    }

    public void CallBackAfterVideoAd()
    {
        // Doubles the amount stored when the video-ad panel opened, for example 980 becomes 1960.
        // The field is overwritten, so a second call would double it again.
        totalCoinsToReward = totalCoinsToReward * 2;
        GeneralManager.instance.AddToTotalIron(totalCoinsToReward);
        totalCoinsStr = GeneralManager.instance.ConvertBigIntegerToString(totalCoinsToReward);
        GenericNotification.instance.ShowNotification("Rewarded " + totalCoinsStr + " coins");
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD);
        AnalyticsManager.instance.LogDesignEvent("DroneTracking:RewardCollecting:VideoAdCoins");
        rewardScreen_VideoAdCoins.SetActive(false);
        gameObject.SetActive(false);
    }
}
