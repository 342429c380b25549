/*
 * Decides when to show a two-step rating prompt and grants a coin reward for rating. A minute
 * counter advances in Update only while both panels are hidden. It is saved to PlayerPrefs on
 * pause and quit, and reloaded on resume. CheckForRateUs opens the first panel once the player's
 * level and the counter both pass limits read by LoadXML. The Yes handler computes the reward and
 * opens the second panel. The rate-now handler stores the rating flag and pays that reward after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using IronGiant;

public class RateUsManager : MonoBehaviour
{
    public GameObject gameLikedPanel, rateUsPanel;

    //The Text's
    public Text description;
    public Text question;
    public Text gameLikedScreen_YesText;
    public Text gameLikedScreen_NoText;

    bool isRatingDone = false;

    //RateUs respective 
    public GameObject rateUsRewardObj;
    public Text totalRewardAmountText;

    /// <summary>
    /// Minutes that must pass between prompts; stays 0 until LoadXML runs.
    /// </summary>
    int timeInterval = 0;
    int numOfMinsElapsed = 0;
    int rewardMultiplier = 0;
    /// <summary>
    /// Level threshold; 5000 until LoadXML overwrites it.
    /// </summary>
    int initiateLevelNum = 5000;

    BigInteger totalRewardAmount;

    public static RateUsManager instance = null;

    private float elapsedTime = 0;

    private void Awake()
    {
        instance = this;
        // With no saved value the counter starts at 20000, so a first prompt needs no waiting once
        // the level threshold is met.
        numOfMinsElapsed = PlayerPrefs.GetInt("NUM_OF_MINS_ELAPSED", 20000);
    }
    void Start()
    {
        rateUsRewardObj.SetActive(false);

        if (PlayerPrefs.GetInt("IS_RATING_DONE", 0) == 0)
        {
            isRatingDone = false;
        }
        else
        {
            isRatingDone = true;
        }
    }
    /// <summary>
    /// Function to call rateUsAPI 
    /// </summary>
    public void CheckForRateUs()
    {
        // A stored rating or no connection suppresses the prompt entirely.
        if( isRatingDone || GeneralManager.instance.IsInternetConnected() == false)
        return;
        if (Player.instance.GetPlayerLevel() >= initiateLevelNum && numOfMinsElapsed > timeInterval)
        {
            InitiateRateUs();
        }
    }
    /// <summary>
    /// Each value comes from a child of RateUsData; int.Parse throws if Interval, LevelNum or
    /// RewardMultiplier is not an integer.
    /// </summary>
    public void LoadXML()
    {
        XmlNode rateUsDataNode = GeneralManager.instance.xmlRateUsData.SelectSingleNode("RateUsData");
        timeInterval = int.Parse((rateUsDataNode.SelectSingleNode("Interval").InnerText));
        description.text = rateUsDataNode.SelectSingleNode("DesText").InnerText;
        initiateLevelNum = int.Parse((rateUsDataNode.SelectSingleNode("LevelNum").InnerText));
        rewardMultiplier = int.Parse((rateUsDataNode.SelectSingleNode("RewardMultiplier").InnerText));
        question.text = rateUsDataNode.SelectSingleNode("Question").InnerText;
        gameLikedScreen_YesText.text = rateUsDataNode.SelectSingleNode("Yes").InnerText;
        gameLikedScreen_NoText.text = rateUsDataNode.SelectSingleNode("No").InnerText;
    }
    public void InitiateRateUs()
    {
        gameLikedPanel.SetActive(true);
    }
    public void GameLikedYesPressed()
    {
        // The amount is kept in a field because RewardUser pays this stored value later, so this
        // must run before RateUsNowPressed.
        totalRewardAmount = CalculateTotalRewardAmount();
        totalRewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(totalRewardAmount);

        // A multiplier of zero or less hides the reward display, matching RewardUser, which pays
        // nothing in that case.
        if (rewardMultiplier <= 0)
        {
            rateUsRewardObj.SetActive(false);
        }
        else
        {
            rateUsRewardObj.SetActive(true);
        }
        rateUsPanel.SetActive(true);
        gameLikedPanel.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
        numOfMinsElapsed = 0;
    }
    public void GameLikedNoPressed()
    {
        gameLikedPanel.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
        numOfMinsElapsed = 0;
        PlayerPrefs.SetInt("NUM_OF_MINS_ELAPSED", numOfMinsElapsed);
    }
    /// <summary>
    /// Rate us later option
    /// </summary>
    public void RateUsLaterPressed()
    {
        rateUsPanel.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
        numOfMinsElapsed = 0;
        PlayerPrefs.SetInt("NUM_OF_MINS_ELAPSED", numOfMinsElapsed);
    }
    /// <summary>
    /// Rate us now option
    /// </summary>
    public void RateUsNowPressed()
    {
        rateUsPanel.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
        // Saved at once so CheckForRateUs never prompts again, even after a restart.
        PlayerPrefs.SetInt("IS_RATING_DONE", 1);

        isRatingDone = true;
        numOfMinsElapsed = 0;

        StartCoroutine(RewardUser());
    }

    BigInteger CalculateTotalRewardAmount()
    {
        BigInteger ironGiantReward = RobotsManager.instance.GetMinionKillRewardForCurrentLevel();
        BigInteger butcherReward = RobotsManager.instance.GetBossKillRewardForCurrentLevel();
        BigInteger bossToMinionMultiplier = 9;

        // Example: minion reward 100, boss reward 500, multiplier 2 gives (100*9 + 500)*2 = 2800.
        return ((ironGiantReward * bossToMinionMultiplier) + butcherReward) * rewardMultiplier;
    }

    IEnumerator RewardUser()
    {
        // Waits two seconds after the store page is requested before crediting the coins.
        yield return new WaitForSeconds(2);
        if (rewardMultiplier <= 0)
        {
            yield break;
        }
        if (totalRewardAmount > 0)
        {
            GeneralManager.instance.AddToTotalIron(totalRewardAmount);
            GenericNotification.instance.ShowNotification(GeneralManager.instance.ConvertBigIntegerToString(totalRewardAmount) + " coins awarded");
        }
    }


    void OnDisable()
    {
        numOfMinsElapsed = 0;
    }
    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("NUM_OF_MINS_ELAPSED", numOfMinsElapsed);
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Saving on pause keeps the count if the app is closed while in the background.
            PlayerPrefs.SetInt("NUM_OF_MINS_ELAPSED", numOfMinsElapsed);
        }
        else
        {
            // On resume the saved count replaces the in-memory one, falling back to 20000 if none
            // exists.
            numOfMinsElapsed = PlayerPrefs.GetInt("NUM_OF_MINS_ELAPSED", 20000);
        }
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        // elapsedTime keeps growing while a panel is open, so the pending minute is counted on the
        // first frame after both close.
        if (elapsedTime > 60)
        {
            if (rateUsPanel != null && gameLikedPanel != null)
            {
                if (rateUsPanel.activeSelf == false && gameLikedPanel.activeSelf == false)
                {
                    numOfMinsElapsed = numOfMinsElapsed + 1;
                    elapsedTime = 0;
                }
            }
        }
    }
}
