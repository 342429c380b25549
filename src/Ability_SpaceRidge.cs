/*
 * Runs a timed ability button that stays locked until the player's level reaches a level read from
 * XML. Once unlocked, it moves from READY_TO_USE to ENABLED for a set number of seconds, then to
 * COOLING_DOWN until a clock-time unlock moment, then back to READY_TO_USE. The cooldown flag and
 * unlock time are saved in PlayerPrefs, so Start can restore the right state after a restart.
 * Update advances the active timer, counts down the cooldown and turns a held press into repeated
 * upgrades. Each upgrade spends iron and saves the new level, cost, duration and boss count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml;
using System.Text;
using IronGiant;

public class Ability_SpaceRidge : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the single live component.
    /// </summary>
    public static Ability_SpaceRidge instance = null;

    /// <summary>
    /// Cooldown length in minutes, read from XML in Start; SetUnlockTime adds it to the current
    /// time.
    /// </summary>
    int coolDownDuration;
    float elapsedTime;
    public Text abilitySpaceRidgeButtonText;
    public Image abilityFrame;
    public Image icon;
    public Image fillBar;
    public Text unlocksAtText;
    public GameObject lockSymbol;
    int totalSpawnedBosses;
    /// <summary>
    /// Cached cooldown end; Update's countdown reads this field, so it must be reloaded whenever
    /// the saved unlock time changes.
    /// </summary>
    DateTime unlockTime;
    public GameObject spaceRidgeActiveHeaderText;
    public GameObject spaceRidgeTimerGO;
    public Text spaceRidgeTimerText;
    public Image spaceRidgeTimerFillbar;

    public Image abililyButtonWithLight;
    public Image abililyButtonWithoutLight;

    //Long tap stuff
    float tapTime;
    bool isPointerDown;
    /// <summary>
    /// Counts frames while a press is held past the tap threshold; every fourth such frame triggers
    /// one upgrade.
    /// </summary>
    int upgradeCount;

    //Upgrade values
    int currentLevelBossSpawnedCount = -1;

    int duration = 10;

    [HideInInspector]
    public AbilityManager.ABILITY_STATE state = AbilityManager.ABILITY_STATE.LOCKED;

    /// <summary>
    /// Total added through AddToDamage, reset to zero on each activation.
    /// </summary>
    BigInteger damageToAdd = new BigInteger(0);

    bool isLocked = true;
    /// <summary>
    /// -1 means not yet loaded, which sends GetCurrentLevel to PlayerPrefs on first use.
    /// </summary>
    int currentLevel = -1;

    TimeSpan ts_2Hours = (DateTime.Now.AddHours(2) - DateTime.Now);
    StringBuilder sb = new StringBuilder();

    void Awake()
    {
        instance = this;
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

    public int GetUnlockLevel()
    {
        int unlockLevel = int.Parse(
            GeneralManager.instance.xmlDoc.SelectSingleNode("MainData")
            .SelectSingleNode("SpaceRidge_Unlock_At").InnerText
            );

        return unlockLevel;
    }

    public void CheckForAbilityUnlock()
    {
        // The isLocked check makes this run only once: later calls do nothing after the first
        // unlock.
        if (isLocked == true && Player.instance.GetPlayerLevel() >= GetUnlockLevel())
        {
            isLocked = false;

            unlocksAtText.gameObject.SetActive(false);
            EnableLightOnButton();
            lockSymbol.SetActive(false);
            icon.gameObject.SetActive(true);
            fillBar.gameObject.SetActive(false);

            state = AbilityManager.ABILITY_STATE.READY_TO_USE;
            OneSignalManager.SendTag("SpaceRidgeAbilityAvailable", "true");
            icon.gameObject.SetActive(true);

            // Clears any saved cooldown so a restart treats the newly unlocked ability as ready.
            PlayerPrefs.SetInt("IS_COOLING_DOWN_SPACERIDGE", 0);
        }
    }

    /// <summary>
    /// Restores the lock, cooldown and ready state from the player level and saved prefs, then
    /// seeds any missing saved values from the base XML values.
    /// </summary>
    void Start()
    {
        XmlNode abilityAspect = GeneralManager.instance.xmlAbilitySpaceRidge.SelectSingleNode("AbilitySpaceRidge");

        if (Player.instance.GetPlayerLevel() < GetUnlockLevel())
        {
            isLocked = true;
            state = AbilityManager.ABILITY_STATE.LOCKED;

            unlocksAtText.gameObject.SetActive(true);
            DisableLightOnButton();
            lockSymbol.SetActive(true);
            unlocksAtText.text = "Unlocks at level " + GetUnlockLevel();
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

            if (PlayerPrefs.GetInt("IS_COOLING_DOWN_SPACERIDGE", 0) == 1)
            {
                // The unlock time is saved with DateTime.ToString and read back here with
                // Convert.ToDateTime, so both sides use the current culture's format.
                unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_SPACERIDGE"));
                if (unlockTime < DateTime.Now)
                {
                    state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                    EnableLightOnButton();
                    OneSignalManager.SendTag("SpaceRidgeAbilityAvailable", "true");
                    icon.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("IS_COOLING_DOWN_SPACERIDGE", 0);
                }
                else
                {
                    abilitySpaceRidgeButtonText.gameObject.SetActive(true);
                    lockSymbol.SetActive(true);
                    state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
                    DisableLightOnButton();
                    icon.gameObject.SetActive(false);
                    // The return value is not used here; the call reloads the unlockTime field
                    // that Update counts down from.
                    GetCoolDownTime();
                }
            }
            else
            {
                state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                EnableLightOnButton();
                OneSignalManager.SendTag("SpaceRidgeAbilityAvailable", "true");
                icon.gameObject.SetActive(true);
                PlayerPrefs.SetInt("IS_COOLING_DOWN_SPACERIDGE", 0);
            }
        }

        spaceRidgeActiveHeaderText.SetActive(false);
        spaceRidgeTimerGO.SetActive(false);

        coolDownDuration = int.Parse(abilityAspect.SelectSingleNode("CoolDownDuration").InnerText);

        // This marker key shows that the starting duration has already been written, so later
        // restarts keep upgraded durations instead of resetting them to the XML value.
        if (PlayerPrefs.HasKey("AbilityActiveTimeSpaceRidge") == false)
        {
            SetCurrentDuration(int.Parse(abilityAspect.SelectSingleNode("AbilityActiveTime").InnerText));
            PlayerPrefs.SetInt("AbilityActiveTimeSpaceRidge", 1);
        }

        if (PlayerPrefs.HasKey("SPACERIDGE_CURRENT_COST") == false)
        {
            string value = abilityAspect.SelectSingleNode("BaseCost").InnerText;
            SetCurrentCost(value);
        }

        if (PlayerPrefs.HasKey("SPACERIDGE_CURRENT_BOSSCOUNT") == false)
        {
            string value = abilityAspect.SelectSingleNode("BaseBossCount").InnerText;

            SetCurrentLevelBossSpawnCount(int.Parse(value));
        }

    }

    public void SetTotalSpawnedBosses(int count)
    {
        totalSpawnedBosses = count;
    }
    public int GetTotalSpawnedBosses()
    {
        return totalSpawnedBosses;
    }

    public void SetCurrentLevelBossSpawnCount(int count)
    {
        currentLevelBossSpawnedCount = count;
        PlayerPrefs.SetInt("SPACERIDGE_CURRENT_BOSSCOUNT", currentLevelBossSpawnedCount);
    }
    /// <summary>
    /// Lazy load: the first call reads the saved count, defaulting to 1, and later calls return the
    /// cached field.
    /// </summary>
    public int GetCurrentLevelBossSpawnCount()
    {
        if (currentLevelBossSpawnedCount < 0)
        {
            currentLevelBossSpawnedCount = PlayerPrefs.GetInt("SPACERIDGE_CURRENT_BOSSCOUNT", 1);
        }
        return currentLevelBossSpawnedCount;
    }

    /// <summary>
    /// Reads the D value of the next level's node. The next level is capped at 100, so from level
    /// 100 upward it keeps reading Level_100.
    /// </summary>
    public int GetNextLevelDurationPercentIncrement()
    {
        XmlNode abilityAspect = GeneralManager.instance.xmlAbilitySpaceRidge.SelectSingleNode("AbilitySpaceRidge");

		int level = GetCurrentLevel();
		int next = level + 1;
		if (next > 100)
			next = 100;
		string nextLevelKey = "Level_" + next.ToString();
		XmlNode node = abilityAspect.SelectSingleNode(nextLevelKey);
		int nextPercentIncrement = int.Parse(node.SelectSingleNode("D").InnerText);
        return nextPercentIncrement;
    }

    /// <summary>
    /// Same lookup as the duration increment, but reads the C value used as the cost percentage.
    /// </summary>
    public int GetNextLevelCostPercentIncrement()
    {
        XmlNode abilityAspect = GeneralManager.instance.xmlAbilitySpaceRidge.SelectSingleNode("AbilitySpaceRidge");

		int level = GetCurrentLevel();
		int next = level + 1;
		if (next > 100)
			next = 100;
		string nextLevelKey = "Level_" + next.ToString();
		XmlNode node = abilityAspect.SelectSingleNode(nextLevelKey);
		int nextPercentIncrement = int.Parse(node.SelectSingleNode("C").InnerText);
        return nextPercentIncrement;
    }

    /// <summary>
    /// Adds a percentage of the current cost to that cost. For example, a cost of "1000" with C =
    /// 10 gives 0.1 × 1000 = 100, floored, so the next cost is 1100.
    /// </summary>
    public BigInteger GetNextLevelCost()
    {
        int nextLevelCostPercentIncrement = GetNextLevelCostPercentIncrement();
        string curCost = GetCurrentCost();
        BigNumbers.BigNumber bigNumberCurrentCost = new BigNumbers.BigNumber(curCost);
        BigNumbers.BigNumber bigNumberIncrement = new BigNumbers.BigNumber(nextLevelCostPercentIncrement / 100.0f);

        BigNumbers.BigNumber addToCost = bigNumberIncrement * bigNumberCurrentCost;

        BigInteger nextLevelCost = new BigInteger(curCost) + new BigInteger(GeneralManager.instance.GetBigNumberFloorString(addToCost));

        return nextLevelCost;
    }
    public int GetNextLevelDuration()
    {
        return 20;
    }
    public void SetCurrentDuration(int duration)
    {
        PlayerPrefs.SetInt("SPACERIDGE_CURRENT_DURATION", duration);
    }

    public int GetCurrentDuration()
    {
        // Falls back to 5 seconds when no duration has been saved yet.
        return PlayerPrefs.GetInt("SPACERIDGE_CURRENT_DURATION", 5);
    }

    public void SetCurrentCost(string cost)
    {
        PlayerPrefs.SetString("SPACERIDGE_CURRENT_COST", cost);
    }

    public string GetCurrentCost()
    {
        return PlayerPrefs.GetString("SPACERIDGE_CURRENT_COST", "0");
    }

    /// <summary>
    /// Starts the hold timer; Update adds frame time while isPointerDown stays true.
    /// </summary>
    public void Ability_SpaceRidge_PointerDown()
    {
        tapTime = 0;
        isPointerDown = true;
    }

    private void ToggleUIElements(bool show)
    {
        spaceRidgeActiveHeaderText.SetActive(show);
        spaceRidgeTimerGO.SetActive(show);
    }

    /// <summary>
    /// Works only from READY_TO_USE. It starts the active phase and saves the cooldown at once, so
    /// a restart during the active phase comes back as cooling down.
    /// </summary>
    public void ActivateAbility()
    {
        if (state == AbilityManager.ABILITY_STATE.READY_TO_USE)
        {
            AnalyticsManager.instance.LogDesignEvent("AbilitiesUsedPerLevel:Level_" + Player.instance.GetPlayerLevel() + ":Ability:SpaceRidge");
            fillBar.gameObject.SetActive(true);
            fillBar.rectTransform.localScale = new Vector3(1, 1, 1);
            state = AbilityManager.ABILITY_STATE.ENABLED;
            ToggleUIElements(true);
            SetTotalSpawnedBosses(0);
            RobotsManager.instance.EnableSpaceRidge();
            fillBar.gameObject.SetActive(true);
            PlayerPrefs.SetInt("IS_COOLING_DOWN_SPACERIDGE", 1);
            // The unlock time is measured from activation, so the active seconds count toward the
            // cooldown. For example, a 60-minute cooldown ends 60 minutes after the tap.
            SetUnlockTime();

            // Caches the duration so Update's timer uses the value that was current at activation.
            duration = GetCurrentDuration();
            damageToAdd = 0;
            elapsedTime = 0;
            OneSignalManager.SendTag("SpaceRidgeAbilityAvailable", "false");
            SoundManager.instance.PlayButtonClickSFX();
        }
    }

    /// <summary>
    /// A release under 0.4 s counts as a tap and performs a single upgrade. A longer hold has
    /// already been upgrading in Update, so release only clears the flag.
    /// </summary>
    public void Ability_SpaceRidge_PointerUp()
    {
        if (FTUEManager.instance.IsScreenLocked())
        {
            // The press is cleared even when the screen is locked, so the hold does not carry on
            // into a later frame.
            isPointerDown = false;
            return;
        }

        if (!isPointerDown)
        {
            return;
        }

        if (tapTime < 0.4f)
        {
            UpgradeSpaceRidgeAblility();
        }

        isPointerDown = false;
    }

    public int GetNextLevelAbilityDuration()
    {
        return 20;
    }
    /// <summary>
    /// Reloads unlockTime from prefs and returns the whole seconds left. The result is negative
    /// once the unlock time has passed.
    /// </summary>
    public int GetCoolDownTime()
    {
        unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_SPACERIDGE"));
        TimeSpan timeRemaining = unlockTime - DateTime.Now;
        return (int)timeRemaining.TotalSeconds;
    }

    public void SetUnlockTime()
    {
        // The unlock time is also saved to prefs, which lets Start and ReduceCoolDownTime rebuild
        // the cooldown later.
        unlockTime = DateTime.Now;
        unlockTime = unlockTime.AddMinutes(coolDownDuration);
        PlayerPrefs.SetString("UNLOCK_TIME_SPACERIDGE", unlockTime.ToString());
    }

    public void AddToDamage(BigInteger damage)
    {
        damageToAdd += damage;
    }

    public bool IsAbilitySpaceRidgeActivated()
    {
        return state == AbilityManager.ABILITY_STATE.ENABLED;
    }

    public void SetCurrentLevel(int level)
    {
        currentLevel = level;
        PlayerPrefs.SetInt("ABILITY_SPACERIDGE_LEVEL", level);
    }

    /// <summary>
    /// A pending level saved under the GPGS key takes priority once: it is copied into the normal
    /// level key and then deleted. Without either key, the level defaults to 1.
    /// </summary>
    public int GetCurrentLevel()
    {
        if (currentLevel < 0)
        {
            if (PlayerPrefs.HasKey("GPGS_NEW_ABILITY_SPACERIDGE_LEVEL"))
            {
                currentLevel = PlayerPrefs.GetInt("GPGS_NEW_ABILITY_SPACERIDGE_LEVEL", 1);
                SetCurrentLevel(currentLevel);
                PlayerPrefs.DeleteKey("GPGS_NEW_ABILITY_SPACERIDGE_LEVEL");
            }
            else
            {
                currentLevel = PlayerPrefs.GetInt("ABILITY_SPACERIDGE_LEVEL", 1);
            }
        }

        return currentLevel;
    }

    /// <summary>
    /// Moves the saved unlock time two hours earlier. If that lands at or before now, the ability
    /// becomes ready at once.
    /// </summary>
    public void ReduceCoolDownTime()
    {
        if (state == AbilityManager.ABILITY_STATE.COOLING_DOWN)
        {
            DateTime currentUnlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_SPACERIDGE"));
            DateTime newUnlockTime = currentUnlockTime.Subtract(ts_2Hours);

            if (newUnlockTime <= DateTime.Now)
            {
                state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                EnableLightOnButton();
                OneSignalManager.SendTag("SpaceRidgeAbilityAvailable", "true");
                abilitySpaceRidgeButtonText.gameObject.SetActive(false);
                lockSymbol.SetActive(false);
                icon.gameObject.SetActive(true);
                PlayerPrefs.SetInt("IS_COOLING_DOWN_SPACERIDGE", 0);
            }
            else
            {
                PlayerPrefs.SetString("UNLOCK_TIME_SPACERIDGE", newUnlockTime.ToString());
                // Reloads unlockTime so Update's countdown shows the reduced time straight away.
                GetCoolDownTime();
            }
        }
    }

    void Update()
    {
        if (isPointerDown)
        {
            tapTime += Time.deltaTime;

            // Once the hold passes 0.4 s, upgradeCount rises every frame, so an upgrade fires
            // about every fourth frame for as long as the press lasts.
            if (tapTime >= 0.4f)
            {
                upgradeCount++;
                if (upgradeCount > 3)
                {
                    upgradeCount = 0;
                    UpgradeSpaceRidgeAblility();
                }
            }
        }

        switch (state)
        {
            case AbilityManager.ABILITY_STATE.ENABLED:
                elapsedTime += Time.deltaTime;
                // For example, with duration 20 and 5 s elapsed, percent is 0.25: the button bar
                // shows 0.75, the timer bar shows 0.25 and the text shows "5".
                float percent = elapsedTime / duration;
                fillBar.fillAmount = 1 - percent;
                spaceRidgeTimerFillbar.fillAmount = percent;
                spaceRidgeTimerText.text = System.Math.Floor(elapsedTime).ToString();
                // When time runs out, the ability goes straight into cooldown. The unlock time
                // already set in ActivateAbility decides how long that cooldown lasts.
                if (elapsedTime > duration)
                {
                    elapsedTime = 0;
                    fillBar.gameObject.SetActive(false);
                    ToggleUIElements(false);
                    state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
                    abilitySpaceRidgeButtonText.gameObject.SetActive(true);
                    lockSymbol.SetActive(true);
                    DisableLightOnButton();
                    icon.gameObject.SetActive(false);
                    RobotsManager.instance.EndSpaceRidgeAbility();
                }
                break;

            case AbilityManager.ABILITY_STATE.COOLING_DOWN:
                // Shows the remaining time as HH:MM:SS using the hours, minutes and seconds parts
                // of the TimeSpan.
                TimeSpan diff = unlockTime - DateTime.Now;
                sb.Remove(0, sb.Length);
                sb.Append(diff.Hours.ToString("D2"));
                sb.Append(":");
                sb.Append(diff.Minutes.ToString("D2"));
                sb.Append(":");
                sb.Append(diff.Seconds.ToString("D2"));
                abilitySpaceRidgeButtonText.text = sb.ToString();
                // Turning ready here also clears the saved cooldown flag, so a restart does not
                // reload a finished cooldown.
                if (diff.TotalSeconds <= 0)
                {
                    state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                    EnableLightOnButton();
                    OneSignalManager.SendTag("SpaceRidgeAbilityAvailable", "true");
                    icon.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("IS_COOLING_DOWN_SPACERIDGE", 0);
                    abilitySpaceRidgeButtonText.gameObject.SetActive(false);
                    lockSymbol.SetActive(false);
                }
                break;

            case AbilityManager.ABILITY_STATE.READY_TO_USE:
                break;
        }
    }

    /// <summary>
    /// Buys one level if the player's iron covers GetNextLevelCost. The price paid becomes the
    /// saved current cost, so each upgrade's price is built on the previous one.
    /// </summary>
    public void UpgradeSpaceRidgeAblility()
    {
        if (FTUEManager.instance.IsScreenLocked())
        {
            return;
        }

        BigInteger nextLevelCost = GetNextLevelCost();
        if (GeneralManager.instance.GetTotalIronBigInteger() >= nextLevelCost)
        {
            GeneralManager.instance.SubtractFromTotalIron(nextLevelCost);

            // This value is fetched before the level changes, but it does not depend on the level.
            int nextLevelDuration = GetNextLevelDuration();

            SetCurrentLevel(GetCurrentLevel() + 1);
            SetCurrentCost(nextLevelCost.ToString());
            SetCurrentDuration(nextLevelDuration);
            // Raises the saved boss count by one with each level bought.
            SetCurrentLevelBossSpawnCount(GetCurrentLevelBossSpawnCount() + 1);
            // Refreshes the upgrade screen so it shows the new level and cost.
            LeaderUpgradeScreen.instance.UpdateValues();

            sb.Remove(0, sb.Length);
            sb.Append("Upgrade:Ability:SpaceRidge:");
            sb.Append(Player.instance.GetPlayerLevel().ToString());
            AnalyticsManager.instance.LogDesignEvent(sb.ToString());
        }
        else
        {
            GenericNotification.instance.ShowNotification("No Enough Coins");
        }
    }

}
