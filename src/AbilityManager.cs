/*
 * Coordinates the five ability singletons. It forwards unlock checks to them and, every 101
 * frames, shows or hides the cooldown-cut button depending on whether any ability is cooling down
 * and a rewarded ad is available. Before showing the button it sets where the button's animation
 * starts. ReduceCooldDownTimes hides the button and shortens every ability's cooldown.
 */
using UnityEngine;

public class AbilityManager : MonoBehaviour {

    public enum ABILITY_STATE
    {
        COOLING_DOWN,
        ENABLED,
        READY_TO_USE,
        LOCKED,
        NONE
    };

    /// <summary>
    /// This is assigned in Awake, so other scripts can read it only after this object has awoken.
    /// </summary>
    public static AbilityManager instance = null;

    public ButtonPositionAssigner cutDownCoolDownButtonPosAssigner;
    public GameObject cutDownCoolDownTimeButton;

    public RectTransform abilityButton_GodMode;
    public RectTransform abilityButton_SpaceRidge;

    public RectTransform abilityButton_Artillary;
    public RectTransform abilityButton_EMPBolt;
    public RectTransform abilityButton_GoldRush;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void CheckForAbilityUnlock()
    {
        Ability_SpaceRidge.instance.CheckForAbilityUnlock();
        Ability_Chocolate.instance.CheckForAbilityUnlock();
        Ability_ArtillaryStrike.instance.CheckForAbilityUnlock();
        Ability_EMPBolt.instance.CheckForAbilityUnlock();
        Ability_GodMode.instance.CheckForAbilityUnlock();
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    /// <summary>
    /// This throttles the check in Update. cnt counts 1 to 101, the test cnt &gt; 100 passes at
    /// 101, and cnt then resets to 0, so the check runs once every 101 frames.
    /// </summary>
    int cnt = 0;
	// Update is called once per frame
	void Update ()
    {
        cnt++;

        if (cnt > 100)
        {
            cnt = 0;

            if (IsAnyAbilityCoolingDown() && AdsManager.instance.IsRewardedVideoAdAvailable())
            {
                // The priority order is fixed, so if Artillary and EMPBolt are both cooling down,
                // the animation starts from the Artillary button.
                if (Ability_ArtillaryStrike.instance.IsCoolingDown())
                {
                    cutDownCoolDownButtonPosAssigner.animStartPos = abilityButton_Artillary.position;
                }
                else if (Ability_SpaceRidge.instance.IsCoolingDown())
                {
                    cutDownCoolDownButtonPosAssigner.animStartPos = abilityButton_SpaceRidge.position;
                }
                else if (Ability_Chocolate.instance.IsCoolingDown())
                {
                    // The Chocolate ability uses the GoldRush button's position.
                    cutDownCoolDownButtonPosAssigner.animStartPos = abilityButton_GoldRush.position;
                }
                else if (Ability_EMPBolt.instance.IsCoolingDown())
                {
                    cutDownCoolDownButtonPosAssigner.animStartPos = abilityButton_EMPBolt.position;
                }
                else if (Ability_GodMode.instance.IsCoolingDown())
                {
                    cutDownCoolDownButtonPosAssigner.animStartPos = abilityButton_GodMode.position;
                }

                cutDownCoolDownTimeButton.SetActive(true);
            }
            else
            {
                // The button is hidden when no ability is cooling down or no rewarded ad is
                // available.
                cutDownCoolDownTimeButton.SetActive(false);
            }
        }
    }

    public bool IsAnyAbilityCoolingDown()
    {
        // Stops at the first ability found cooling down.
        return Ability_ArtillaryStrike.instance.IsCoolingDown() ||
            Ability_SpaceRidge.instance.IsCoolingDown() ||
            Ability_Chocolate.instance.IsCoolingDown() ||
            Ability_EMPBolt.instance.IsCoolingDown() ||
            Ability_GodMode.instance.IsCoolingDown();
    }

    public void ReduceCooldDownTimes()
    {
        // The button is hidden first, and the next throttled check in Update shows it again only
        // if some ability is still cooling down.
        cutDownCoolDownTimeButton.SetActive(false);

        Ability_ArtillaryStrike.instance.ReduceCoolDownTime();
        Ability_Chocolate.instance.ReduceCoolDownTime();
        Ability_SpaceRidge.instance.ReduceCoolDownTime();
        Ability_GodMode.instance.ReduceCoolDownTime();
        Ability_EMPBolt.instance.ReduceCoolDownTime();
    }
}
