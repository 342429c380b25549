/*
 * Runs the God Mode ability: it moves through the states locked, ready, enabled (active) and
 * cooling down, shows each state on its button, and handles paid level upgrades. Start reads the
 * XML config, restores the saved level, cost and cooldown from PlayerPrefs, and works out the
 * upgrade and damage figures. The button's pointer handlers and Update drive the upgrades, either
 * one per short tap or repeated while the button is held. Update also counts down the active time
 * and the cooldown. The unlock time is stored in PlayerPrefs as a string, so a cooldown carries
 * over a restart and ReduceCoolDownTime can shorten it.
 */
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IronGiant;
using System.Xml;
using System.Globalization;

public class Ability_GodMode : MonoBehaviour 
{
	private const string ABILITY_GOD_MODE_COST = "ABILITY_GOD_MODE_COST";

	/// <summary>
	/// Set in Awake so that other scripts can reach the last-awoken component without a reference.
	/// </summary>
	public static Ability_GodMode instance = null;

	/// <summary>
	/// Read from CoolDownDuration in Start and treated as minutes by SetUnlockTime.
	/// </summary>
	private int coolDownDuration;
	/// <summary>
	/// Counted in seconds against Update's elapsedTime; Start replaces the default of 30 with
	/// AbilityActiveTime from the XML.
	/// </summary>
	private int duration = 30;

	private int currentlLevelTapDamagePercentIncrement;
	private int currentLevelCriticalTapDamagePercentIncrement;

	[HideInInspector]
	public int nextLevelTapDamagePercentIncrement;
	[HideInInspector]
	public int nextLevelCriticalTapDamagePercentIncrement;

	private bool isGodModeActivated;
	
	private BigInteger newTapDamage_BigInteger;
	private string newTapDamage_String;

	private BigInteger newCriticalTapDamage_BigInteger;
	private string newCriticalTapDamage_String;

	private BigInteger currentLevelCost;
	private BigInteger nextLevelUpgradeCost;

	/// <summary>
	/// Divisor that turns the whole-number percent increments into a share of the base tap damage.
	/// </summary>
	private BigInteger HUNDRED = new BigInteger (100);

	public Text godModeText;
	public Image abilityFrame;

	[HideInInspector]
	public AbilityManager.ABILITY_STATE state = AbilityManager.ABILITY_STATE.LOCKED;

	public Image icon;
	public Image fillBar;
	
	public GameObject lockSymbol;
	public Text unlocksAtText;

	private DateTime unlockTime;
	private bool isLocked = true;

	public Image abililyButtonWithLight;
	public Image abililyButtonWithoutLight;

	/// <summary>
	/// Taken from two separate DateTime.Now calls, so it comes to about two hours;
	/// ReduceCoolDownTime subtracts it from the stored unlock time.
	/// </summary>
	System.TimeSpan ts_2Hours =  (DateTime.Now.AddHours(2) - DateTime.Now);

	public int GetUnlockLevel()
	{
		// Reads MainData/GodMode_Unlock_At again on every call; int.Parse throws if the text is
		// not a whole number.
		int unlockLevel = int.Parse (GeneralManager.instance.xmlDoc.SelectSingleNode ("MainData").SelectSingleNode ("GodMode_Unlock_At").InnerText);
		return unlockLevel;
	}


	void EnableLightOnButton()
	{
		abililyButtonWithLight.enabled = true;
		abililyButtonWithoutLight.enabled = false;
	}

	void DisableLightOnButton()
	{
		abililyButtonWithLight.enabled = false;
		abililyButtonWithoutLight.enabled = true;
	}

	public bool IsCoolingDown()
	{
		return state == AbilityManager.ABILITY_STATE.COOLING_DOWN;
	}

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// A one-way move from LOCKED to READY_TO_USE once the player reaches the unlock level; it does
	/// nothing after the first success. It clears the saved cooldown flag so that a later Start
	/// does not restore a stale cooldown.
	/// </summary>
	public void CheckForAbilityUnlock()
	{
		if (isLocked) 
		{
			if (Player.instance.GetPlayerLevel () >= GetUnlockLevel ()) {
				isLocked = false;
				unlocksAtText.gameObject.SetActive (false);
				EnableLightOnButton ();
				lockSymbol.SetActive (false);
				icon.gameObject.SetActive (true);
				fillBar.gameObject.SetActive (false);
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;

				OneSignalManager.SendTag ("GodModeAbilityAvailable", "true");

				icon.gameObject.SetActive (true);
				PlayerPrefs.SetInt ("IS_COOLING_DOWN_GODMODE", 0);
			}
		}
		
	}

	/// <summary>
	/// Only acts while cooling down. Example: with 3 hours left, the stored time moves 2 hours
	/// earlier and 1 hour remains; with 1 hour left, the ability becomes ready at once.
	/// </summary>
	public void ReduceCoolDownTime()
	{
		if (state == AbilityManager.ABILITY_STATE.COOLING_DOWN) {
			unlockTime = System.Convert.ToDateTime (PlayerPrefs.GetString ("UNLOCK_TIME_GODMODE"));
			DateTime time = unlockTime.Subtract (ts_2Hours);
			if (time <= System.DateTime.Now) {
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;
				EnableLightOnButton ();
				OneSignalManager.SendTag ("GodModeAbilityAvailable", "true");
				godModeText.gameObject.SetActive (false);
				lockSymbol.SetActive (false);
				icon.gameObject.SetActive (true);
				PlayerPrefs.SetInt ("IS_COOLING_DOWN_GODMODE", 0);
				godModeText.gameObject.SetActive (false);
				lockSymbol.SetActive (false);
			} else {
				// The unlockTime field still holds the unreduced time here; GetCoolDownTime
				// reloads it from the shortened stored string, so Update's countdown shows the new
				// time.
				PlayerPrefs.SetString ("UNLOCK_TIME_GODMODE", time.ToString ());
				GetCoolDownTime ();
			}
		}
	}
	
	/// <summary>
	/// -1 marks "not loaded yet", so the first GetCurrentLevel call reads PlayerPrefs.
	/// </summary>
	private int currentLevel = -1;
	public void SetCurrentLevel (int level)
	{
		currentLevel = level;
		PlayerPrefs.SetInt ("ACTIVITY_GOD_MODE_LEVEL", level);
	}

	public int GetCurrentLevel ()
	{
		// If the GPGS_NEW key exists, it takes priority: it is copied into ACTIVITY_GOD_MODE_LEVEL
		// and then deleted, so this copy happens only once. Otherwise the saved level is used, or
		// 1 by default.
		if (currentLevel < 1) {
			if(PlayerPrefs.HasKey("GPGS_NEW_ABILITY_GODMODE_LEVEL"))
			{
				currentLevel = PlayerPrefs.GetInt ("GPGS_NEW_ABILITY_GODMODE_LEVEL", 1);
				SetCurrentLevel (currentLevel);
				PlayerPrefs.DeleteKey("GPGS_NEW_ABILITY_GODMODE_LEVEL");
			}
			else
			{
				currentLevel = PlayerPrefs.GetInt ("ACTIVITY_GOD_MODE_LEVEL", 1);
			}
		}
		return currentLevel;
	}

	StringBuilder sb = new StringBuilder();
	public void UpgradeActivity_GodMode ()
	{
		if (FTUEManager.instance.IsScreenLocked ()) {
			return;
		}

		// The cost was worked out earlier by Start or by the previous upgrade; a short balance
		// only shows a notification.
		if (GeneralManager.instance.GetTotalIronBigInteger () >= nextLevelUpgradeCost) 
		{
			GeneralManager.instance.SubtractFromTotalIron (nextLevelUpgradeCost);
			XmlNode xmlNode = GeneralManager.instance.xmlAbilityGodMode.SelectSingleNode ("Ability_GodMode"); 

			// The saved level is not capped; only the XML lookup below stops at 99. From level 99
			// up, it reads Level_99 and Level_100 each time.
			SetCurrentLevel (GetCurrentLevel () + 1);

			int currentLevel = GetCurrentLevel ();

			if (currentLevel >= 99) {
				currentLevel = 99;
			}

			//CURRENT
			XmlNode currentLevelXmlNode = xmlNode.SelectSingleNode ("Level_" + currentLevel);

			currentlLevelTapDamagePercentIncrement = int.Parse (currentLevelXmlNode.SelectSingleNode ("TapDamage_PercentIncrement").InnerText);
			currentLevelCriticalTapDamagePercentIncrement = int.Parse (currentLevelXmlNode.SelectSingleNode ("CriticalDamage_PercentIncrement").InnerText);

			//NEXT
			XmlNode nextLevelXmlNode = xmlNode.SelectSingleNode ("Level_" + (currentLevel + 1));
			nextLevelTapDamagePercentIncrement = int.Parse (nextLevelXmlNode.SelectSingleNode ("TapDamage_PercentIncrement").InnerText);
			nextLevelCriticalTapDamagePercentIncrement = int.Parse (nextLevelXmlNode.SelectSingleNode ("CriticalDamage_PercentIncrement").InnerText);

			// The price just paid becomes the current cost. This must come before
			// GetCurrentCostString below, because that call reads the value back from PlayerPrefs.
			SetCurrentCost (nextLevelUpgradeCost.ToString());
			float value = float.Parse(currentLevelXmlNode.SelectSingleNode ("UpgradeCostPercent").InnerText, CultureInfo.InvariantCulture);

			// Next cost = floor(UpgradeCostPercent × current cost). Example: a cost of 1000 with
			// 1.15 gives 1150.
			BigNumbers.BigNumber percentValue = (BigNumbers.BigNumber)value * new BigNumbers.BigNumber (GetCurrentCostString());

			nextLevelUpgradeCost = new BigInteger (GeneralManager.instance.GetBigNumberFloorString(percentValue));

			// Tap damage = base + base × percent / 100, using integer division. Example: base 250
			// with 30 percent gives 250 + 7500/100 = 325.
			newTapDamage_BigInteger = Leader.instance.GetCurrentTapDamageBigInteger() + Leader.instance.GetCurrentTapDamageBigInteger() * new BigInteger(GetCurrentTapDamagePercentIncrement()) / HUNDRED;
			newTapDamage_String = GeneralManager.instance.ConvertBigIntegerToString (newTapDamage_BigInteger);

			// The critical figure adds the leader's critical factor to this level's critical
			// increment before scaling. Example: base 250, factor 50, increment 10 gives 250 +
			// 250×60/100 = 400.
			newCriticalTapDamage_BigInteger = Leader.instance.GetCurrentTapDamageBigInteger() + Leader.instance.GetCurrentTapDamageBigInteger() * new BigInteger(Leader.instance.GetCriticalDamageFactor() + GetCurrentCriticalTapDamagePercentIncrement()) / HUNDRED;
			newCriticalTapDamage_String = GeneralManager.instance.ConvertBigIntegerToString (newCriticalTapDamage_BigInteger); 

			LeaderUpgradeScreen.instance.UpdateValues();

			// Reuses the shared builder by clearing it first; Update also uses it for the
			// countdown text.
			sb.Remove(0, sb.Length);
			sb.Append("Upgrade:Ability:GodMode:");
			sb.Append(Player.instance.GetPlayerLevel().ToString());
			AnalyticsManager.instance.LogDesignEvent(sb.ToString());
		} 
		else 
		{
			GenericNotification.instance.ShowNotification ("No Enough Coins");
		}
	}


	public BigInteger GetNewTapDamage_BigInteger ()
	{
		return newTapDamage_BigInteger;
	}

	public string GetNewTapDamage_String ()
	{
		return newTapDamage_String;
	}
	
	public BigInteger GetNewCriticalTapDamage_BigInteger ()
	{
		return newCriticalTapDamage_BigInteger;
	}
	
	public string GetNewCriticalTapDamage_String ()
	{
		return newCriticalTapDamage_String;
	}

	public BigInteger GetNextLevelUpgradeCost ()
	{
		return nextLevelUpgradeCost;
	}

	public bool IsGodModeActivated ()
	{
		return isGodModeActivated;
	}

	bool isPointerDown;
	/// <summary>
	/// Starts timing a press. Update adds frame time while isPointerDown is set, and that total
	/// decides between a single tap and a held repeat.
	/// </summary>
	public void Activity_GodMode_PointerDown ()
	{
		tapTime = 0;
		isPointerDown = true;
	}

	/// <summary>
	/// A release under 0.4 seconds counts as one tap and buys one upgrade. A longer hold has
	/// already upgraded inside Update, so releasing it buys nothing more. While the screen is
	/// locked, the press is simply cancelled.
	/// </summary>
	public void Activity_GodMode_PointerUp ()
	{
		if (FTUEManager.instance.IsScreenLocked ()) {
			isPointerDown = false;
			return;
		}
		
		if (!isPointerDown) {
			return;
		}
		
		if (tapTime < 0.4f) {
			UpgradeActivity_GodMode ();
		}
		isPointerDown = false;
	}

	/// <summary>
	/// Only works from READY_TO_USE. It recomputes tap damage from the leader's current damage,
	/// resets the timer and the fill bar, and saves a cooldown deadline at once. So if the game
	/// restarts during the active period, Start resumes a cooldown counted from the moment of
	/// activation.
	/// </summary>
	public void ActivateAbility ()
	{
				if (state == AbilityManager.ABILITY_STATE.READY_TO_USE) {
						
						newTapDamage_BigInteger = Leader.instance.GetCurrentTapDamageBigInteger () + Leader.instance.GetCurrentTapDamageBigInteger () * new BigInteger (instance.GetCurrentTapDamagePercentIncrement ()) / HUNDRED;
						newTapDamage_String = GeneralManager.instance.ConvertBigIntegerToString (newTapDamage_BigInteger);

						state = AbilityManager.ABILITY_STATE.ENABLED;
						fillBar.gameObject.SetActive (true);
						PlayerPrefs.SetInt ("IS_COOLING_DOWN_GODMODE", 1);
						isGodModeActivated = true;
						SetUnlockTime ();
						fillBar.gameObject.SetActive (true);

						fillBar.rectTransform.localScale = new Vector3 (1, 1, 1);
						elapsedTime = 0;

						AnalyticsManager.instance.LogDesignEvent ("AbilitiesUsedPerLevel:Level_" + Player.instance.GetPlayerLevel () + ":Ability:GodMode");
						OneSignalManager.SendTag ("GodModeAbilityAvailable", "false");

						SoundManager.instance.PlayButtonClickSFX ();
				}
	}

	/// <summary>
	/// Returns the whole seconds left, or a negative number once the time has passed. It also
	/// reloads the unlockTime field, and several callers use it only for that reload.
	/// </summary>
	public int GetCoolDownTime ()
	{
		unlockTime = System.Convert.ToDateTime (PlayerPrefs.GetString ("UNLOCK_TIME_GODMODE"));
		return (int)(unlockTime - System.DateTime.Now).TotalSeconds;
	}

	/// <summary>
	/// Deadline = now + coolDownDuration minutes. It is saved with DateTime.ToString and read back
	/// by Convert.ToDateTime.
	/// </summary>
	public void SetUnlockTime()
	{
		DateTime currentDate = System.DateTime.Now;
		unlockTime = currentDate.AddMinutes (coolDownDuration);
		PlayerPrefs.SetString ("UNLOCK_TIME_GODMODE", unlockTime.ToString ());
	}

	public int GetDuration ()
	{
		return duration;
	}



	/// <summary>
	/// Sets the starting UI and state from the player level and the saved cooldown flag, and then
	/// loads the XML figures. That loading happens whether the ability is locked or not.
	/// </summary>
	void Start()
	{	
		if(Player.instance.GetPlayerLevel () < GetUnlockLevel())
		{
			isLocked = true;
			state = AbilityManager.ABILITY_STATE.LOCKED;
			unlocksAtText.gameObject.SetActive(true);
			
			DisableLightOnButton ();
			
			lockSymbol.SetActive(true);
			unlocksAtText.text = "Unlocks at level " + GetUnlockLevel ();
			
			icon.gameObject.SetActive(false);
			fillBar.gameObject.SetActive(false);
		}
		else
		{
			isLocked = false;
			unlocksAtText.gameObject.SetActive(false);
			lockSymbol.SetActive(false);
			icon.gameObject.SetActive(true);
			fillBar.gameObject.SetActive(false);
	
				if(PlayerPrefs.GetInt("IS_COOLING_DOWN_GODMODE", 0) == 1)
				{
					// This local variable hides the field; the GetCoolDownTime call in the else
					// branch is what loads the field that Update counts down from.
					DateTime unlockTime = System.Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_GODMODE"));
					
					if(unlockTime < System.DateTime.Now)
					{
						state = AbilityManager.ABILITY_STATE.READY_TO_USE;
						EnableLightOnButton ();
						OneSignalManager.SendTag("GodModeAbilityAvailable", "true");
						icon.gameObject.SetActive(true);
						PlayerPrefs.SetInt("IS_COOLING_DOWN_GODMODE", 0);
					}
					else
					{
						godModeText.gameObject.SetActive(true);
						lockSymbol.SetActive(true);
						state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
						DisableLightOnButton ();
						icon.gameObject.SetActive(false);
						GetCoolDownTime ();
						
					}
				}
				else
				{
					state = AbilityManager.ABILITY_STATE.READY_TO_USE;	
					EnableLightOnButton ();
					OneSignalManager.SendTag("GodModeAbilityAvailable", "true");
					icon.gameObject.SetActive(true);
					PlayerPrefs.SetInt("IS_COOLING_DOWN_GODMODE", 0);
				}

		}

		XmlNode xmlNode = GeneralManager.instance.xmlAbilityGodMode.SelectSingleNode ("Ability_GodMode"); 

		coolDownDuration = int.Parse (xmlNode.SelectSingleNode("CoolDownDuration").InnerText);
		duration = int.Parse (xmlNode.SelectSingleNode("AbilityActiveTime").InnerText);

		// BaseCost seeds the cost only on the first run, so a cost raised by upgrades survives
		// restarts.
		if(!PlayerPrefs.HasKey (ABILITY_GOD_MODE_COST))
		{
			SetCurrentCost (xmlNode.SelectSingleNode("BaseCost").InnerText);
		}

		//CURRENT LEVEL
		XmlNode currentLevelXmlNode = xmlNode.SelectSingleNode ("Level_" + GetCurrentLevel()); 

		currentlLevelTapDamagePercentIncrement = int.Parse(currentLevelXmlNode.SelectSingleNode ("TapDamage_PercentIncrement").InnerText);
		currentLevelCriticalTapDamagePercentIncrement = int.Parse (currentLevelXmlNode.SelectSingleNode ("CriticalDamage_PercentIncrement").InnerText);

		//NEXT
		XmlNode nextLevelXmlNode = xmlNode.SelectSingleNode ("Level_" + (GetCurrentLevel() + 1));
		nextLevelTapDamagePercentIncrement = int.Parse (nextLevelXmlNode.SelectSingleNode ("TapDamage_PercentIncrement").InnerText);
		nextLevelCriticalTapDamagePercentIncrement = int.Parse (nextLevelXmlNode.SelectSingleNode ("CriticalDamage_PercentIncrement").InnerText);

		float value = float.Parse(currentLevelXmlNode.SelectSingleNode ("UpgradeCostPercent").InnerText, CultureInfo.InvariantCulture);
		
		BigNumbers.BigNumber percentValue = (BigNumbers.BigNumber)value * new BigNumbers.BigNumber (GetCurrentCostString());
		
		nextLevelUpgradeCost = new BigInteger (GeneralManager.instance.GetBigNumberFloorString(percentValue));

		newTapDamage_BigInteger = Leader.instance.GetCurrentTapDamageBigInteger() + Leader.instance.GetCurrentTapDamageBigInteger() * new BigInteger(GetCurrentTapDamagePercentIncrement()) / HUNDRED;
		newTapDamage_String = GeneralManager.instance.ConvertBigIntegerToString (newTapDamage_BigInteger);
		
		newCriticalTapDamage_BigInteger = Leader.instance.GetCurrentTapDamageBigInteger() + Leader.instance.GetCurrentTapDamageBigInteger() * new BigInteger(Leader.instance.GetCriticalDamageFactor() +  GetCurrentCriticalTapDamagePercentIncrement()) / HUNDRED;
		newCriticalTapDamage_String = GeneralManager.instance.ConvertBigIntegerToString (newCriticalTapDamage_BigInteger);

		// Keeps the cached BigInteger in step with the saved string, whether that came from
		// BaseCost or from an earlier upgrade.
		currentLevelCost = new BigInteger (GetCurrentCostString());
	}

	public void SetCurrentCost (string cost)
	{
		PlayerPrefs.SetString (ABILITY_GOD_MODE_COST, cost);
		currentLevelCost = new BigInteger (cost);
	}

	public BigInteger GetCurrentCostBigInteger ()
	{
		return currentLevelCost;
	}
	
	/// <summary>
	/// Returns "0" if no cost has been saved yet.
	/// </summary>
	public string GetCurrentCostString ()
	{
		return PlayerPrefs.GetString (ABILITY_GOD_MODE_COST, "0");
	}

	public int GetCurrentTapDamagePercentIncrement ()
	{
		return currentlLevelTapDamagePercentIncrement;
	}

	public int GetCurrentCriticalTapDamagePercentIncrement ()
	{
		return currentLevelCriticalTapDamagePercentIncrement;
	}


	/// <summary>
	/// Counts frames while the button is held past 0.4 seconds. Each fourth such frame buys an
	/// upgrade. The count is not reset on release, so a later hold may upgrade sooner.
	/// </summary>
	private int upgradeCount;
	private float elapsedTime;
	private float tapTime;

	void Update ()
	{
		if (isPointerDown) {
			tapTime += Time.deltaTime;
			
			// Every frame past 0.4 seconds adds to the count; when it goes past 3 it goes back to
			// 0 and one upgrade is attempted.
			if (tapTime >= 0.4f) {
				upgradeCount ++;
				if (upgradeCount > 3) {
					upgradeCount = 0;
					UpgradeActivity_GodMode ();
				}
			}
		}

		switch(state)
		{
			case AbilityManager.ABILITY_STATE.COOLING_DOWN:
			// Only the Hours component is shown, so any whole days left are not displayed.
			TimeSpan ts =  unlockTime - System.DateTime.Now;
			sb.Remove(0, sb.Length);
			sb.Append( ts.Hours.ToString("D2"));
			sb.Append(":");
			sb.Append( ts.Minutes.ToString("D2"));
			sb.Append(":");
			sb.Append( ts.Seconds.ToString("D2"));
				godModeText.text = sb.ToString();

				// Ends the cooldown once the deadline passes, whether it came from SetUnlockTime
				// or was shortened by ReduceCoolDownTime.
				if(ts.TotalSeconds <= 0)
				{
					state = AbilityManager.ABILITY_STATE.READY_TO_USE;
					EnableLightOnButton ();
					OneSignalManager.SendTag("GodModeAbilityAvailable", "true");
					godModeText.gameObject.SetActive(false);
					lockSymbol.SetActive(false);
					icon.gameObject.SetActive(true);
					PlayerPrefs.SetInt("IS_COOLING_DOWN_GODMODE", 0);
					godModeText.gameObject.SetActive(false); 
				}

			break;
		case AbilityManager.ABILITY_STATE.READY_TO_USE:
			break;
		case AbilityManager.ABILITY_STATE.ENABLED:
			elapsedTime += Time.deltaTime;
			// The bar drains from 1 to 0 over duration seconds. Example: 12 seconds into 30 gives
			// a fill of 1 - 0.4 = 0.6.
			float value = elapsedTime / (duration);
			fillBar.fillAmount = 1 - value;
			
			if(elapsedTime >= duration)
			{
				isGodModeActivated = false;
				state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
				DisableLightOnButton ();
				godModeText.gameObject.SetActive(true);
				lockSymbol.SetActive(true);
				icon.gameObject.SetActive(false);
				PlayerPrefs.SetInt("IS_COOLING_DOWN_GODMODE", 1);
				// Resets the deadline so the cooldown starts when the active period ends,
				// replacing the deadline saved at activation.
				SetUnlockTime();
	
				GetCoolDownTime ();
	
				elapsedTime = 0;
				
	
				fillBar.gameObject.SetActive(false);
	
			}
			
			break;
		}
	}
}
