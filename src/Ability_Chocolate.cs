/*
 * Runs the chocolate ability through locked, ready, enabled and cooling-down states, and keeps
 * everything that must survive a restart in PlayerPrefs: the cooldown flag, the unlock time as a
 * string, the charge count, the bonus percent, the upgrade cost and the level. Start rebuilds the
 * state and UI from those keys and from the XML config. Activation spends a charge and sets
 * rewardAmount from the bonus percent and the active robot's kill reward. Update runs the timed
 * transitions and the hold-to-repeat upgrades, and polls ad availability every 101 frames.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using IronGiant;

public class Ability_Chocolate : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened instance wins.
	/// </summary>
	public static Ability_Chocolate instance = null;			

	[HideInInspector]
	public AbilityManager.ABILITY_STATE state = AbilityManager.ABILITY_STATE.LOCKED;
	public Text availableChocolates;

	private StringBuilder sb = new StringBuilder();
	/// <summary>
	/// Read from AbilityActiveTime in Start and measured in seconds, because Update adds
	/// Time.deltaTime against it.
	/// </summary>
	private int abilityDuration;

	[HideInInspector]
	public BigInteger rewardAmount;
	public Text chocolateButtonText;
	/// <summary>
	/// Mirrors the CHOCOLATE_CURRENT_LEVEL_UPGRADE_COST key; SetCurrentLevelUpgradeCost writes
	/// both.
	/// </summary>
	private BigInteger currentLevelCost;
	/// <summary>
	/// Lets CheckForAbilityUnlock run its unlock steps only once after Start finds the player under
	/// the unlock level.
	/// </summary>
	private bool isLocked = true;
	/// <summary>
	/// Measured in minutes, because SetUnlockTime passes it to AddMinutes.
	/// </summary>
	private int coolDownDuration;
	public Image abilityFrame;
	public Image icon;

	public Image fillBar;	
	public Text unlocksAtText;
	public GameObject lockSymbol;

	public GameObject getMoreChocolatesButton;
	/// <summary>
	/// Checked by the periodic poll in Update before it shows the ad button.
	/// </summary>
	private bool enableGetMoreChocolatesButton;

	public GameObject totalAvailabeChocolates;

	public Image abililyButtonWithLight;
	public Image abililyButtonWithoutLight;

	/// <summary>
	/// The COOLING_DOWN countdown in Update reads this cached value, so GetCoolDownTime must load
	/// it from PlayerPrefs before that state is ticked.
	/// </summary>
	private DateTime unlockTime;
	/// <summary>
	/// A span of two hours built from two reads of the clock; ReduceCoolDownTime subtracts it from
	/// the saved unlock time.
	/// </summary>
	private TimeSpan ts_2Hours = DateTime.Now.AddHours(2) - DateTime.Now;
	/// <summary>
	/// -1 marks the level as not loaded yet; GetCurrentLevel treats any value below 1 as unloaded.
	/// </summary>
	private int currentLevel = -1;

	/// <summary>
	/// Seconds the button has been held; 0.4 separates a tap from a hold.
	/// </summary>
	private float tapTime;
	private bool isPointerDown;
	private float elapsedTime;
	/// <summary>
	/// Counts frames past the hold threshold so a hold upgrades on every fourth frame.
	/// </summary>
	private int upgradeCount;

	private int counter;

	void Awake ()
	{
		instance = this;

		// Keeps this object and its timers alive across scene loads.
		DontDestroyOnLoad (this);		
	}

	void EnableLightOnButton ()
	{
		abililyButtonWithLight.enabled = true;
		abililyButtonWithoutLight.enabled = false;
	}

	void DisableLightOnButton ()
	{
		abililyButtonWithLight.enabled = false;
		abililyButtonWithoutLight.enabled = true;
	}

	public bool IsCoolingDown ()
	{
		return (state == AbilityManager.ABILITY_STATE.COOLING_DOWN);
	}

	public int GetUnlockLevel ()
	{
		// Read and parsed again on every call; int.Parse throws if the node text is not an
		// integer.
		XmlNode node = GeneralManager.instance.xmlDoc.SelectSingleNode ("MainData").SelectSingleNode ("Chocolate_Unlock_At");
		int unlockLevel = int.Parse (node.InnerText);
		return unlockLevel;
	}	

	public void CheckForAbilityUnlock ()
	{		
		if (isLocked == true && Player.instance.GetPlayerLevel () >= GetUnlockLevel ()) {
			isLocked = false;
			unlocksAtText.gameObject.SetActive (false);
			EnableLightOnButton ();
			lockSymbol.SetActive (false);
			icon.gameObject.SetActive (true);
			fillBar.gameObject.SetActive (false);
			state = AbilityManager.ABILITY_STATE.READY_TO_USE;
			OneSignalManager.SendTag ("GoldRushAbilityAvailable", "true");
			icon.gameObject.SetActive (true);

			// Clears the flag so the next Start does not treat the ability as cooling down.
			PlayerPrefs.SetInt ("IS_COOLING_DOWN_CHOCOLATE", 0);	

			getMoreChocolatesButton.SetActive (true);
			enableGetMoreChocolatesButton = true;
			totalAvailabeChocolates.SetActive (true);
		}
	}

	public int GetCoolDownTime ()
	{
		// Refreshes the cached unlockTime and returns the whole seconds left, negative once it has
		// passed; with 90.7 s left it returns 90.
		unlockTime = Convert.ToDateTime (PlayerPrefs.GetString ("UNLOCK_TIME_CHOCOLATE"));
		TimeSpan timeDiff = unlockTime - DateTime.Now;
		return (int)timeDiff.TotalSeconds;
	}

	public void ReduceCoolDownTime ()
	{			
		// Acts only in the COOLING_DOWN state, and moves the saved unlock time two hours earlier; with
		// unlock at 15:00 and now 13:30, the new time 13:00 has passed, so the ability becomes
		// ready.
		if (state == AbilityManager.ABILITY_STATE.COOLING_DOWN) {					
			unlockTime = Convert.ToDateTime (PlayerPrefs.GetString ("UNLOCK_TIME_CHOCOLATE"));	
			DateTime updatedTime = unlockTime.Subtract (ts_2Hours);

			if (updatedTime <= DateTime.Now) {
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;
				EnableLightOnButton ();
				OneSignalManager.SendTag ("GoldRushAbilityAvailable", "true");

				chocolateButtonText.gameObject.SetActive (false);
				lockSymbol.SetActive (false);
				icon.gameObject.SetActive (true);
				PlayerPrefs.SetInt ("IS_COOLING_DOWN_CHOCOLATE", 0);
			} else {
				// With unlock at 17:00 the earlier time 15:00 is saved, and the cache is reloaded
				// so the countdown matches it.
				PlayerPrefs.SetString ("UNLOCK_TIME_CHOCOLATE", updatedTime.ToString ());
				GetCoolDownTime ();
			}
		}
	}

	void Start () 
	{		
		XmlNode AbilityChocolateXmlNode = GeneralManager.instance.xmlAbilityChocolate.SelectSingleNode ("AbilityChocolate");

		// The ability stays locked below the XML unlock level; CheckForAbilityUnlock lifts the
		// lock later.
		if (Player.instance.GetPlayerLevel () < GetUnlockLevel ()) {			
			isLocked = true;
			state = AbilityManager.ABILITY_STATE.LOCKED;
			unlocksAtText.gameObject.SetActive (true);
			DisableLightOnButton ();
			lockSymbol.SetActive (true);
			unlocksAtText.text = "Unlocks at level " + GetUnlockLevel ();
			icon.gameObject.SetActive (false);
			fillBar.gameObject.SetActive (false);

			getMoreChocolatesButton.SetActive (false);
			enableGetMoreChocolatesButton = false;
			totalAvailabeChocolates.SetActive (false);

		} else {
			isLocked = false;

			getMoreChocolatesButton.SetActive (true);
			enableGetMoreChocolatesButton = true;
			totalAvailabeChocolates.SetActive (true);

			lockSymbol.SetActive (false);
			unlocksAtText.gameObject.SetActive (false);
			icon.gameObject.SetActive (true);
			fillBar.gameObject.SetActive (false);

			// A flag of 1 means the ability was activated in an earlier session, so the saved
			// unlock time decides between ready and cooling down.
			if (PlayerPrefs.GetInt ("IS_COOLING_DOWN_CHOCOLATE", 0) == 1) {
				DateTime savedUnlockTime = Convert.ToDateTime (PlayerPrefs.GetString ("UNLOCK_TIME_CHOCOLATE"));
				if (savedUnlockTime < DateTime.Now) {
					state = AbilityManager.ABILITY_STATE.READY_TO_USE;
					EnableLightOnButton ();
					OneSignalManager.SendTag ("GoldRushAbilityAvailable", "true");
					icon.gameObject.SetActive (true);
					PlayerPrefs.SetInt ("IS_COOLING_DOWN_CHOCOLATE", 0);
				} else {
					chocolateButtonText.gameObject.SetActive (true);
					lockSymbol.SetActive (true);
					state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
					DisableLightOnButton ();
					icon.gameObject.SetActive (false);
					// Called only to load unlockTime for Update's countdown; the return value is
					// discarded.
					GetCoolDownTime ();
				}
			} else {
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;
				EnableLightOnButton ();
				OneSignalManager.SendTag ("GoldRushAbilityAvailable", "true");
				icon.gameObject.SetActive (true);
				PlayerPrefs.SetInt ("IS_COOLING_DOWN_CHOCOLATE", 0);
			}
		}
		// Both durations are read after the state is set up, and before the first Update needs
		// them.
		coolDownDuration = int.Parse (AbilityChocolateXmlNode.SelectSingleNode ("CoolDownDuration").InnerText);
		abilityDuration = int.Parse (AbilityChocolateXmlNode.SelectSingleNode ("AbilityActiveTime").InnerText);	

		// Seeds the bonus percent from XML only on first run, so upgraded values persist.
		if (PlayerPrefs.HasKey ("CHOCOLATE_CURRENT_BONUS_PERCENT") == false) {			
			int baseBonusPercent = int.Parse (AbilityChocolateXmlNode.SelectSingleNode ("BaseBonusPercent").InnerText);				
			SetCurrentBonusPercent (baseBonusPercent);
		}

		// Seeds the cost only on first run; after that the saved decimal string is parsed back.
		if (PlayerPrefs.HasKey ("CHOCOLATE_CURRENT_LEVEL_UPGRADE_COST") == false) {				
			string baseUpgradeCost = AbilityChocolateXmlNode.SelectSingleNode ("BaseCost").InnerText;
			SetCurrentLevelUpgradeCost (GeneralManager.instance.ConvertToBigInteger (baseUpgradeCost));								
		} else {			
			currentLevelCost = new BigInteger (PlayerPrefs.GetString ("CHOCOLATE_CURRENT_LEVEL_UPGRADE_COST", "0"));			
		}		

		UpdateAvailableChocolates ();		
	}

	public BigInteger GetCurrentLevelUpgradeCost ()
	{
		return currentLevelCost;
	}

	public void SetCurrentLevelUpgradeCost (BigInteger cost)
	{
		currentLevelCost = cost;		
		PlayerPrefs.SetString ("CHOCOLATE_CURRENT_LEVEL_UPGRADE_COST", currentLevelCost.ToString ());
	}

	/// <summary>
	/// Spends currency to raise the level, the cost and the bonus percent together; blocked while
	/// the FTUE screen is locked.
	/// </summary>
	public void UpgradeChocolate ()
	{
		if (FTUEManager.instance.IsScreenLocked () == true) {
			return;
		}

		if (GeneralManager.instance.GetTotalIronBigInteger () >= GetCurrentLevelUpgradeCost ()) {			
			GeneralManager.instance.SubtractFromTotalIron (GetCurrentLevelUpgradeCost ());

			// The increment is computed before the setters run, so it uses the old cost and
			// percent: cost 1000 and 5% give 1050, and the percent then becomes 6.
			BigInteger newLevelUpgradeCost = GetCurrentLevelUpgradeCost () + GetNextLevelUpgradeCostIncrement ();
			SetCurrentLevel (GetCurrentLevel () + 1);
			SetCurrentLevelUpgradeCost (newLevelUpgradeCost);
			SetCurrentBonusPercent (GetCurrentBonusPercent () + 1);
			LeaderUpgradeScreen.instance.UpdateValues ();

			// Reuses the shared StringBuilder to build the analytics event name.
			sb.Remove (0, sb.Length);
			sb.Append ("Upgrade:Ability:GoldRush:");
			sb.Append (Player.instance.GetPlayerLevel ().ToString ());
			AnalyticsManager.instance.LogDesignEvent (sb.ToString ());
		} else {
			GenericNotification.instance.ShowNotification ("No Enough Coins");
		}
	}

	/// <summary>
	/// Returns floor(bonus percent / 100 × current cost); the percent passes through float division
	/// before the BigNumber multiply.
	/// </summary>
	public BigInteger GetNextLevelUpgradeCostIncrement ()
	{		
		BigInteger currentUpdateCost = GetCurrentLevelUpgradeCost ();
		BigNumbers.BigNumber percentage = new BigNumbers.BigNumber (GetCurrentBonusPercent () / 100.0F);
		BigNumbers.BigNumber bigNumberCurrentCost = new BigNumbers.BigNumber (currentUpdateCost.ToString ());

		BigNumbers.BigNumber result = percentage * bigNumberCurrentCost;
		return new BigInteger (GeneralManager.instance.GetBigNumberFloorString (result));		
	}

	public void UpdateAvailableChocolates ()
	{
		availableChocolates.text = GetChocolateCount () + "";
	}

	public int GetChocolateCount ()
	{
		// A player with no saved value starts with 3 charges.
		return PlayerPrefs.GetInt ("CHOCOLATE_COUNT", 3);
	}

	public void SetChocolateCount (int chocolates)
	{
		// Writes the count without clamping it and refreshes the label.
		PlayerPrefs.SetInt ("CHOCOLATE_COUNT", chocolates);
		UpdateAvailableChocolates ();
	}

	public void GetMoreChocolates ()
	{
		// Only starts the ad with the chocolate placement; no charges are added here.
		ShowRewardedVideoAd ();
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public int GetCurrentBonusPercent ()
	{		
		// The default of 1 applies only before Start seeds the value from XML.
		return PlayerPrefs.GetInt ("CHOCOLATE_CURRENT_BONUS_PERCENT", 1);
	}

	public void SetCurrentBonusPercent (int bonusPercent)
	{		
		PlayerPrefs.SetInt ("CHOCOLATE_CURRENT_BONUS_PERCENT", bonusPercent);
	}

	public void SetCurrentLevel (int level)
	{
		currentLevel = level;		
		PlayerPrefs.SetInt ("ABILITY_CHOCOLATE_LEVEL", level);
	}

	/// <summary>
	/// Loads the level lazily. A pending GPGS_NEW_ABILITY_CHOCOLATE_LEVEL value takes precedence:
	/// it is copied to the normal key and then deleted, so it is applied only once.
	/// </summary>
	public int GetCurrentLevel ()
	{
		if (currentLevel < 1) {
			if (PlayerPrefs.HasKey ("GPGS_NEW_ABILITY_CHOCOLATE_LEVEL")) {
				currentLevel = PlayerPrefs.GetInt ("GPGS_NEW_ABILITY_CHOCOLATE_LEVEL", 1);
				SetCurrentLevel (currentLevel);
				PlayerPrefs.DeleteKey ("GPGS_NEW_ABILITY_CHOCOLATE_LEVEL");
			} else {
				currentLevel = PlayerPrefs.GetInt ("ABILITY_CHOCOLATE_LEVEL", 1);
			}
		}
		return currentLevel;
	}

	public bool IsChocolateAbilityActivated ()
	{
		return (state == AbilityManager.ABILITY_STATE.ENABLED);
	}

	public BigInteger GetRewardAmount ()
	{
		return rewardAmount;
	}

	/// <summary>
	/// Sets the reward to floor(bonus percent of the active robot's kill reward): kill reward 250
	/// at 10% gives 25, and kill reward 5 at 10% gives 0, which is raised to 1.
	/// </summary>
	public void CalculateNewRewardAmount ()
	{			
		string amountPerKill = GeneralManager.instance.ConvertBigIntegerToString (RobotsManager.instance.activeRobot.GetKillReward ());
		int currentBonusPercent = GetCurrentBonusPercent ();

		BigInteger killReward = GeneralManager.instance.ConvertToBigInteger (amountPerKill);
		BigNumbers.BigNumber bigNumberKillReward = new BigNumbers.BigNumber (killReward.ToString ());

		BigNumbers.BigNumber percentage = new BigNumbers.BigNumber (currentBonusPercent / 100.0F);
		BigNumbers.BigNumber result = percentage * bigNumberKillReward;
		rewardAmount = new BigInteger (GeneralManager.instance.GetBigNumberFloorString (result));			
		if (rewardAmount <= 0) {
			rewardAmount = 1;
		}
	}

	public void ActivateAbility ()
	{
		// Acts only from READY_TO_USE and spends one charge; with no charges it shows a
		// notification instead.
		if (state == AbilityManager.ABILITY_STATE.READY_TO_USE) {			
			if (GetChocolateCount () > 0) {
				SetChocolateCount (GetChocolateCount () - 1);

				SoundManager.instance.PlayButtonClickSFX ();

				CalculateNewRewardAmount ();

				AchievementsManager.instance.SetTotalChocolateUsedCount (AchievementsManager.instance.GetTotalChocolateUsedCount () + 1);

				state = AbilityManager.ABILITY_STATE.ENABLED;
				fillBar.gameObject.SetActive (true);
				// The cooldown flag and unlock time are saved at activation, so after a restart
				// during the effect the ability counts as cooling down until coolDownDuration
				// minutes after activation.
				PlayerPrefs.SetInt ("IS_COOLING_DOWN_CHOCOLATE", 1);
				SetUnlockTime ();

				fillBar.gameObject.SetActive (true);
				fillBar.rectTransform.localScale = new Vector3 (1, 1, 1);
				// Restarts the timer that Update uses to drain the fill bar.
				elapsedTime = 0;

				AnalyticsManager.instance.LogDesignEvent ("AbilitiesUsedPerLevel:Level_" + Player.instance.GetPlayerLevel () + ":Ability:Chocolate");

				// Sends the availability tag as false once the last charge is spent.
				if (GetChocolateCount () <= 0) {
					OneSignalManager.SendTag ("GoldRushAbilityAvailable", "false");
				}
			} else {
				GenericNotification.instance.ShowNotification ("No More Chocolates");
			}
		}
	}

	public void Ability_Chocolate_PointerDown ()
	{
		// Starts timing the hold; Update advances tapTime only while isPointerDown is true.
		tapTime = 0;
		isPointerDown = true;
	}
		
	public void Ability_Chocolate_PointerUp ()
	{
		if (FTUEManager.instance.IsScreenLocked () == true) {
			isPointerDown = false;
			return;
		}

		// Ignores a release that had no matching press.
		if (isPointerDown == false) {
			return;
		}

		// A release before 0.4 s counts as a tap and gives one upgrade; longer holds were already
		// upgrading in Update.
		if (tapTime < 0.4F) {
			UpgradeChocolate ();
		}

		isPointerDown = false;
	}

	void Update ()
	{
		if (isPointerDown == true) {
			tapTime += Time.deltaTime;

			// Past 0.4 s, upgradeCount rises each frame and an upgrade fires when it passes 3, so
			// one upgrade every fourth frame.
			if (tapTime >= 0.4F) {
				upgradeCount++;

				if (upgradeCount > 3) {					
					upgradeCount = 0;
					UpgradeChocolate ();
				}
			}
		}

		switch (state) {
		case AbilityManager.ABILITY_STATE.COOLING_DOWN:				
			// Shows the remaining time as HH:MM:SS and becomes ready once the saved unlock time
			// has passed.
			TimeSpan timeDiff = unlockTime - DateTime.Now;
			sb.Remove (0, sb.Length);
			sb.Append (timeDiff.Hours.ToString ("D2"));
			sb.Append (":");
			sb.Append (timeDiff.Minutes.ToString ("D2"));
			sb.Append (":");
			sb.Append (timeDiff.Seconds.ToString ("D2"));

			chocolateButtonText.text = sb.ToString ();

			if (timeDiff.TotalSeconds < 0) {
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;
				EnableLightOnButton ();
				OneSignalManager.SendTag ("GoldRushAbilityAvailable", "true");

				chocolateButtonText.gameObject.SetActive (false);
				lockSymbol.SetActive (false);
				icon.gameObject.SetActive (true);
				PlayerPrefs.SetInt ("IS_COOLING_DOWN_CHOCOLATE", 0);
			}
			break;
		case AbilityManager.ABILITY_STATE.READY_TO_USE:				
			break;

		case AbilityManager.ABILITY_STATE.ENABLED:				
			elapsedTime += Time.deltaTime;			
			// The bar drains from full to empty over the effect: with a 30 s duration and 12 s
			// elapsed, the fill is 0.6.
			float progress = elapsedTime / abilityDuration;			
			fillBar.fillAmount = 1 - progress;

			// When the effect ends, the unlock time is restarted from now and the cache is
			// reloaded for the countdown.
			if (elapsedTime > abilityDuration) {
				state = AbilityManager.ABILITY_STATE.COOLING_DOWN;							

				chocolateButtonText.gameObject.SetActive (true);
				lockSymbol.SetActive (true);

				DisableLightOnButton ();

				fillBar.rectTransform.localScale = new Vector3 (1, 1, 1);

				fillBar.gameObject.SetActive (false);
				icon.gameObject.SetActive (false);

				PlayerPrefs.SetInt ("IS_COOLING_DOWN_CHOCOLATE", 1);
				SetUnlockTime ();									
				GetCoolDownTime ();
			}
			break;
		}

		// Checks whether a rewarded ad is available about once every 101 frames instead of on
		// every frame.
		counter++;
		if (counter > 100) {
			counter = 0;
			if (enableGetMoreChocolatesButton == true) {
				if (AdsManager.instance.IsRewardedVideoAdAvailable () == true) {
					getMoreChocolatesButton.SetActive (true);
				} else {
					getMoreChocolatesButton.SetActive (false);
				}
			} else {
				getMoreChocolatesButton.SetActive (false);
			}
		}
	}

	public void SetUnlockTime ()
	{		
		// The unlock time is coolDownDuration minutes from now, saved with ToString; Start and
		// GetCoolDownTime parse it back with Convert.ToDateTime.
		DateTime now = DateTime.Now;				
		now = now.AddMinutes (coolDownDuration);		
		PlayerPrefs.SetString ("UNLOCK_TIME_CHOCOLATE", now.ToString ());
	}

	public void ShowRewardedVideoAd ()
	{
		AdsManager.instance.ShowRewardedVideoAd (AdsManager.VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_GET_MORE_CHOCOLATE);
	}
}
