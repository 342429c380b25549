/*
 * Drives one ability button through four states (locked, ready, enabled and cooling down),
 * switching the light, lock symbol, cost label, icon and fill bar to match. Start reads the unlock
 * level, cooldown minutes, active time and base cost from XML, and resumes a cooldown saved in
 * PlayerPrefs from an earlier session. ActivateAbility spends iron, fires the effect, then
 * multiplies the cost by ten. Update drains the fill bar while the ability is enabled and shows an
 * hh:mm:ss countdown while it cools down. The cooldown end time is stored in PlayerPrefs as a
 * string and copied into unlockTime by GetCoolDownTime, so that call must follow every write
 * before Update shows the timer.
 */
using System.Collections;
using System.Text;
using System;
using IronGiant;
using UnityEngine;
using UnityEngine.UI;

public class Ability_EMPBolt : MonoBehaviour {
    public Text empText;
    public Image abilityFrame;
    public Image icon;
    public Image fillBar;
    public GameObject lockSymbol;
    public Text unlocksAtText;
    /// <summary>
    /// Cached cooldown end time, loaded from "UNLOCK_TIME_EMP" by GetCoolDownTime. Update's
    /// countdown reads only this field, so it goes stale if the saved string changes without a
    /// reload.
    /// </summary>
    DateTime unlockTime;
    /// <summary>
    /// Minutes, read in Start from CoolDownDuration and added to the current time by SetUnlockTime.
    /// </summary>
    int coolDownDuration;
    [HideInInspector]
    public AbilityManager.ABILITY_STATE state = AbilityManager.ABILITY_STATE.LOCKED;
    /// <summary>
    /// Kept apart from state so that CheckForAbilityUnlock performs the unlock steps only once.
    /// </summary>
    bool isLocked = true;
    /// <summary>
    /// Assigned in Awake; if several copies exist, the last one to wake wins.
    /// </summary>
    public static Ability_EMPBolt instance = null;
    public GameObject empBoltCurrentCostGO;
    public Text empBoltCurrentCost;
    /// <summary>
    /// Empty helper object created in Awake and turned toward the target only to obtain a rotation.
    /// </summary>
    GameObject aimGo;
    public Text reducingCostText;
    public Image abililyButtonWithLight;
    public Image abililyButtonWithoutLight;

    /// <summary>
    /// A negative value marks the cost as not yet loaded; GetCurrentCost reloads it while it stays
    /// negative.
    /// </summary>
    BigInteger currentCost = new BigInteger("-1");
    /// <summary>
    /// Writes both the saved string and the cache. The string must parse as a BigInteger.
    /// </summary>
    public void SetCurrentCost(string cost) {
        PlayerPrefs.SetString("EMPBOLT_CURRENT_COST", cost);
        currentCost = new BigInteger(cost);
    }

    void EnableLightOnButton() {
        abililyButtonWithLight.enabled = true;
        abililyButtonWithoutLight.enabled = false;
    }
    void DisableLightOnButton() {
        abililyButtonWithLight.enabled = false;
        abililyButtonWithoutLight.enabled = true;
    }

    /// <summary>
    /// Loads lazily. With no saved key, it seeds the key from BaseCost first, so the "0" default is
    /// reached only if the key is still absent afterwards.
    /// </summary>
    public BigInteger GetCurrentCost() {
        if (currentCost.IsNegative) {
            //Read From XML For First time.
            if (!PlayerPrefs.HasKey("EMPBOLT_CURRENT_COST")) {    //First Time
                var abilityEMPBoltChain = GeneralManager.instance.xmlEmpBolt.SelectSingleNode("AbilityEMPBolt");
                string initalCost = abilityEMPBoltChain.SelectSingleNode("BaseCost").InnerText;
                SetCurrentCost(initalCost);
            }

            currentCost = new BigInteger(PlayerPrefs.GetString("EMPBOLT_CURRENT_COST", "0"));
        }
        return currentCost;
    }

    /// <summary>
    /// Parses the XML on every call; int.Parse throws if the node text is not an integer.
    /// </summary>
    public int GetUnlockLevel() {
        var unlockAtLevelNodeValue = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").SelectSingleNode("EMPBolt_Unlock_At").InnerText;
        int level = int.Parse(unlockAtLevelNodeValue);
        return level;
    }

    public bool IsCoolingDown() {
        return state == AbilityManager.ABILITY_STATE.COOLING_DOWN;
    }

    void Awake() {
        instance = this;
        aimGo = new GameObject();
        reducingCostText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called from outside when the level may have changed. Clearing the cooling flag lets a later
    /// Start treat the ability as ready.
    /// </summary>
    public void CheckForAbilityUnlock() {
        if (isLocked && Player.instance.GetPlayerLevel() >= GetUnlockLevel()) {
            isLocked = false;
            unlocksAtText.gameObject.SetActive(false);
            EnableLightOnButton();
            lockSymbol.SetActive(false);
            empBoltCurrentCostGO.SetActive(true);
            icon.gameObject.SetActive(true);
            fillBar.gameObject.SetActive(false);
            state = AbilityManager.ABILITY_STATE.READY_TO_USE;
            OneSignalManager.SendTag("EMPBoltAbilityAvailable", "true");
            icon.gameObject.SetActive(true);
            PlayerPrefs.SetInt("IS_COOLING_DOWN_EMP", 0);
        }
    }

    void Start() {
        var abilityEMPBoltChain = GeneralManager.instance.xmlEmpBolt.SelectSingleNode("AbilityEMPBolt");
        // Below the unlock level, every control except the lock and its caption is hidden.
        if (Player.instance.GetPlayerLevel() < GetUnlockLevel()) {
            isLocked = true;
            state = AbilityManager.ABILITY_STATE.LOCKED;
            empBoltCurrentCostGO.SetActive(false);
            lockSymbol.SetActive(true);
            unlocksAtText.gameObject.SetActive(true);
            DisableLightOnButton();
            unlocksAtText.text = "Unlocks at level " + GetUnlockLevel();
            icon.gameObject.SetActive(false);
            fillBar.gameObject.SetActive(false);
        } else {
            isLocked = false;
            unlocksAtText.gameObject.SetActive(false);
            lockSymbol.SetActive(false);
            empBoltCurrentCostGO.SetActive(true);
            icon.gameObject.SetActive(true);
            fillBar.gameObject.SetActive(false);

            // A flag of 1 means the saved unlock time is meaningful. A flag of 0 skips reading it.
            if (PlayerPrefs.GetInt("IS_COOLING_DOWN_EMP", 0) == 1) {
                unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_EMP"));
                // The cooldown ran out while the game was closed, so the ability resumes as ready.
                if (unlockTime < DateTime.Now) {
                    state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                    EnableLightOnButton();
                    OneSignalManager.SendTag("EMPBoltAbilityAvailable", "true");
                    icon.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("IS_COOLING_DOWN_EMP", 0);
                } else {
                    empText.gameObject.SetActive(true);
                    lockSymbol.SetActive(true);
                    state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
                    DisableLightOnButton();
                    empBoltCurrentCostGO.SetActive(false);
                    icon.gameObject.SetActive(false);
                    // The return value is ignored; the call only loads unlockTime for Update's
                    // countdown.
                    GetCoolDownTime();
                }
            } else {
                state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                EnableLightOnButton();
                OneSignalManager.SendTag("EMPBoltAbilityAvailable", "true");
                icon.gameObject.SetActive(true);
                PlayerPrefs.SetInt("IS_COOLING_DOWN_EMP", 0);
            }
        }

        // The active time is treated as seconds because Update compares it with a running sum of
        // Time.deltaTime.
        coolDownDuration = int.Parse(abilityEMPBoltChain.SelectSingleNode("CoolDownDuration").InnerText);
        duration = int.Parse(abilityEMPBoltChain.SelectSingleNode("AbilityActiveTime").InnerText);
        // Seeds the cost before the label below shows it on a first run.
        if (!PlayerPrefs.HasKey("EMPBOLT_CURRENT_COST")) {
            string initalCost = abilityEMPBoltChain.SelectSingleNode("BaseCost").InnerText;
            SetCurrentCost(initalCost);
        }

        empBoltCurrentCost.text = GeneralManager.instance.ConvertBigIntegerToString(GetCurrentCost());
    }

    /// <summary>
    /// Acts only when ready and affordable. For example, a cost of 500 with 800 iron subtracts 500
    /// and raises the next cost to 5000.
    /// </summary>
    public void ActivateAbility() {
        if (state == AbilityManager.ABILITY_STATE.READY_TO_USE) {
            if (GetCurrentCost() <= GeneralManager.instance.GetTotalIronBigInteger()) {
                // The rotation toward the active robot's target is handed to the effect as its
                // direction.
                aimGo.transform.LookAt(RobotsManager.instance.activeRobot.hitTargetGO.transform);
                Quaternion rot = aimGo.transform.rotation;
                fillBar.gameObject.SetActive(true);
                fillBar.rectTransform.localScale = new Vector3(1, 1, 1);
                state = AbilityManager.ABILITY_STATE.ENABLED;
                fillBar.gameObject.SetActive(true);
                F3DFXController.instance.EmpBolt(Leader.instance.transform.position + Vector3.up * 0.5f, rot, Leader.instance.transform);
                // The flag and end time are saved at the moment of activation, so a restart during
                // the active phase resumes as a cooldown.
                PlayerPrefs.SetInt("IS_COOLING_DOWN_EMP", 1);
                SetUnlockTime();
                elapsedTime = 0;

                AnalyticsManager.instance.LogDesignEvent("AbilitiesUsedPerLevel:Level_" + Player.instance.GetPlayerLevel() + ":Ability:EMPBolt");
                // Captures the amount being spent before the cost is raised.
                reducingCostText.text = GeneralManager.instance.ConvertBigIntegerToString(GetCurrentCost());

                GeneralManager.instance.SubtractFromTotalIron(GetCurrentCost());
                // Must follow the subtraction, which has to use the old cost.
                SetCurrentCost((GetCurrentCost() * new BigInteger(10)).ToString());

                OneSignalManager.SendTag("EMPBoltAbilityAvailable", "false");
                SoundManager.instance.PlayButtonClickSFX();

                empBoltCurrentCost.text = GeneralManager.instance.ConvertBigIntegerToString(GetCurrentCost());
                reducingCostText.gameObject.SetActive(true);
            } else {
                GenericNotification.instance.ShowNotification("No Enough Coins");
            }
        }
    }

    /// <summary>
    /// Two seconds after the call, enters cooldown and restarts the end time from that moment,
    /// replacing the time saved at activation.
    /// </summary>
    public void MakeDisableEMPBOLT() {
        Leader.instance.Attack(true);
        StartCoroutine(DisableEMPBolt());
    }

    IEnumerator DisableEMPBolt() {
        yield return new WaitForSeconds(2);
        empText.gameObject.SetActive(true);
        lockSymbol.SetActive(true);
        empBoltCurrentCostGO.SetActive(false);
        state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
        DisableLightOnButton();
        icon.gameObject.SetActive(false);

        PlayerPrefs.SetInt("IS_COOLING_DOWN_EMP", 1);
        SetUnlockTime();
        GetCoolDownTime();
        fillBar.gameObject.SetActive(false);
        fillBar.rectTransform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Does not touch unlockTime; GetCoolDownTime must run afterwards to refresh it. The string is
    /// read back with Convert.ToDateTime.
    /// </summary>
    public void SetUnlockTime() {
        DateTime time = DateTime.Now;
        time = time.AddMinutes(coolDownDuration);
        PlayerPrefs.SetString("UNLOCK_TIME_EMP", time.ToString());
    }

    public bool IsEMPBoltActivated() {
        return state == AbilityManager.ABILITY_STATE.ENABLED;
    }

    /// <summary>
    /// Reloads unlockTime and returns the whole seconds left, which are negative once the time has
    /// passed. The cast truncates, so 90.7 becomes 90.
    /// </summary>
    public int GetCoolDownTime() {
        unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_EMP"));
        return (int)(unlockTime - DateTime.Now).TotalSeconds;
    }

    float elapsedTime;
    float duration;
    StringBuilder sb = new StringBuilder();
    void Update() {

        switch (state) {
            case AbilityManager.ABILITY_STATE.COOLING_DOWN:
                TimeSpan timeDifference = unlockTime - DateTime.Now;
                // The builder is reused and cleared every frame instead of building a new string.
                sb.Remove(0, sb.Length);
                sb.Append(timeDifference.Hours.ToString("D2"));
                sb.Append(":");
                sb.Append(timeDifference.Minutes.ToString("D2"));
                sb.Append(":");
                sb.Append(timeDifference.Seconds.ToString("D2"));
                empText.text = sb.ToString();

                // Once the span reaches zero, the ability becomes ready in the same frame that
                // last drew the timer.
                if (timeDifference.TotalSeconds <= 0) {
                    state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                    EnableLightOnButton();
                    OneSignalManager.SendTag("EMPBoltAbilityAvailable", "true");
                    empText.gameObject.SetActive(false);
                    lockSymbol.SetActive(false);
                    empBoltCurrentCostGO.SetActive(true);
                    icon.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("IS_COOLING_DOWN_EMP", 0);
                }
                break;
            case AbilityManager.ABILITY_STATE.READY_TO_USE:

                break;
            case AbilityManager.ABILITY_STATE.ENABLED:
                // elapsedTime is reset to 0 at activation. With a duration of 10 and 2.5 elapsed,
                // the fill is 0.75.
                elapsedTime += Time.deltaTime;
                var ratio = elapsedTime / duration;
                fillBar.fillAmount = 1 - ratio;

                // The end time was already saved at activation, so GetCoolDownTime only reloads it
                // here, and the cooldown counts from activation.
                if (elapsedTime > duration) {
                    empText.gameObject.SetActive(true);
                    lockSymbol.SetActive(true);
                    state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
                    DisableLightOnButton();
                    empBoltCurrentCostGO.SetActive(false);
                    fillBar.rectTransform.localScale = new Vector3(1, 1, 1);
                    fillBar.gameObject.SetActive(false);
                    icon.gameObject.SetActive(false);
                    GetCoolDownTime();
                }
                break;
        }
    }

    /// <summary>
    /// A span of about two hours, computed once when the component is created.
    /// </summary>
    TimeSpan ts_2Hours = DateTime.Now.AddHours(2) - DateTime.Now;
    /// <summary>
    /// Works on the saved time, not the field. For example, with a saved end of 15:30 and a current
    /// time of 14:00, the new end of 13:30 has passed and the ability is ready. A saved end of
    /// 18:00 becomes 16:00 and is saved.
    /// </summary>
    public void ReduceCoolDownTime() {
        if (state == AbilityManager.ABILITY_STATE.COOLING_DOWN) {
            //Code to reduce time by 2 hours
            DateTime unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_EMP"));
            DateTime updatedTime = unlockTime.Subtract(ts_2Hours);
            if (updatedTime <= DateTime.Now) {
                state = AbilityManager.ABILITY_STATE.READY_TO_USE;
                EnableLightOnButton();
                empBoltCurrentCostGO.SetActive(true);
                OneSignalManager.SendTag("EMPBoltAbilityAvailable", "true");
                empText.gameObject.SetActive(false);
                lockSymbol.SetActive(false);
                icon.gameObject.SetActive(true);
                PlayerPrefs.SetInt("IS_COOLING_DOWN_EMP", 0);
            } else {
                PlayerPrefs.SetString("UNLOCK_TIME_EMP", updatedTime.ToString());
                GetCoolDownTime();
            }
        }
    }
}
