/*
 * Keeps the roster of hireable soldiers for the battle and links it to slots, saved progress and
 * the robot's attacks. On Awake it records itself as the shared instance, then loads soldier stats
 * and victim-weight tables from the game XML, and only after that re-hires soldiers into slots
 * from PlayerPrefs, because hiring recalculates DPS from the loaded stats. Hiring and dismissing
 * switch a soldier's child object on or off, mark the slot, keep a sorted list of hired ids and
 * persist the result. When the robot attacks, a victim is picked at random, weighted by a table
 * chosen by how many hired soldiers are alive, and hit one second later. A timer in Update offers
 * an ad-funded heal for a soldier at or below half health.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using IronGiant;
using System.Text;
using UnityEngine.UI;
using System.Xml;
using System.Globalization;

/// <summary>
/// Soldiers are looked up by casting a SOLDIER_ID to an index into soldiersList, so the inspector
/// order of that list must match the enum order. LoadXML logs an error when a soldier's own id
/// differs from its index.
/// </summary>
public class SoldiersManager : MonoBehaviour {

    /// <summary>
    /// Enum values are used as list indices, as hiring-screen page numbers (value + 1) and as the
    /// sort key for hired soldiers, so reordering or inserting members changes all three. NONE
    /// comes last, with value 20, after the twenty real soldiers.
    /// </summary>
    public enum SOLDIER_ID
    {
        FEMALE_SMG,
        MALE_HUNTING_RIFLE,
        MALE_SNIPER,
        MALE_ASSAULT_RIFLE,
        FEMALE_TASER,
        MALE_MACHINE_GUN,
        MALE_FLAME_THROWER,
        FEMALE_CROSSBOW,
        MALE_GRANADE_LAUNCHER,
        FEMALE_DUAL_SMG,
        FEMALE_BAZOOKA,
        MALE_LASER_PISTOL,
        MALE_MINIGUN,
        MALE_LASER_SNIPER,
        MALE_PLASMA_GUN,
        FEMALE_LONG_RANGE_PLASMA_CANON,
        MALE_RAILGUN,
        FEMALE_QUAD_ROCKET_LAUNCHER,
        MALE_PLASMA_MINIGUN,
        FEMALE_PLASMA_TORCH,
        NONE
    }

    /// <summary>
    /// Burst sizes returned by GetNumOfShots for the soldiers that fire more than one shot per
    /// attack.
    /// </summary>
    public const int SOLDIER_MALE_ASSAULT_RIFLE_SHOTS = 30;
    public const int SOLDIER_MALE_MACHINE_GUN_SHOTS = 50;
    public const int SOLDIER_MALE_PLASMA_GUN_SHOTS = 5;
    public const int SOLDIER_FEMALE_SMG_SHOTS = 12;
    public const int SOLDIER_FEMALE_DUAL_SMG_SHOTS = 20;
    public const int SOLDIER_MALE_PLASMA_MINIGUN_SHOTS = 100;
    public const int SOLDIER_MALE_GRANADE_LAUNCHER_SHOTS = 6;
    public const int SOLDIER_MALE_MINIGUN_SHOTS = 100;

    /// <summary>
    /// PlayerPrefs key prefixes for the eight field slots; RestoreSoldiersOnField appends
    /// "OccupiedBy" to each one and passes the same strings to SlotManager to get slot ids.
    /// </summary>
    private string[] slotIds = new string[] { "SLOT_0",
        "SLOT_1",
        "SLOT_2",
        "SLOT_3",
        "SLOT_4",
        "SLOT_5",
        "SLOT_6",
        "SLOT_7" };

    /// <summary>
    /// Holds the ids of hired soldiers, kept sorted by enum value after every add or remove.
    /// GetVictimSoldier reads it to choose whom the robot hits.
    /// </summary>
    [HideInInspector]
    public List<SoldiersManager.SOLDIER_ID> soldierUnlockOrder = new List<SoldiersManager.SOLDIER_ID>();
    /// <summary>
    /// Set by ShowSoldierHealthBoostButton and read by RefillHealthBarsOnWatchingAd, so the soldier
    /// shown on the button is the one healed.
    /// </summary>
    [HideInInspector]
    public SoldiersManager.SOLDIER_ID soldierToHeal = SOLDIER_ID.NONE;


    public List<Soldier> soldiersList;
    /// <summary>
    /// Cached sum filled by CalculateSoldiersTotalDPS; GetSoldiersTotalDPS returns it without
    /// recomputing.
    /// </summary>
    [HideInInspector]
    public BigInteger soldiersTotalDPS;
    public static SoldiersManager instance = null;

    public Image pic_FEMALE_CROSSBOW;
    public Image pic_FEMALE_BAZOOKA;
    public Image pic_FEMALE_LONG_RANGE_PLASMA_CANON;
    public Image pic_FEMALE_QUAD_ROCKET_LAUNCHER;
    public Image pic_FEMALE_TASER;
    public Image pic_MALE_ASSAULT_RIFLE;
    public Image pic_MALE_GRANADE_LAUNCHER;
    public Image pic_MALE_FLAME_THROWER;
    public Image pic_MALE_MACHINE_GUN;
    public Image pic_MALE_PLASMA_MINIGUN;
    public Image pic_MALE_HUNTING_RIFLE;
    public Image pic_MALE_LASER_PISTOL;
    public Image pic_MALE_PLASMA_GUN;
    public Image pic_MALE_LASER_SNIPER;
    public Image pic_MALE_RAILGUN;
    public Image pic_FEMALE_SMG;
    public Image pic_FEMALE_DUAL_SMG;
    public Image pic_MALE_SNIPER;
    public Image pic_FEMALE_PLASMA_TORCH;
    public Image pic_MALE_MINIGUN;

    [HideInInspector]
    public int currentPageInHiringScreen = 0;

    public GameObject soldierHealthBoostButton;
    public Image soldierToHealPhoto;
    public ButtonPositionAssigner soldierHealthBoostButtonAssigner;
    public Text barracksButtonSoldiersCount;
    public GameObject barracksButtonSoldiersCountGO;
    /// <summary>
    /// -1 means the count has not been read yet; GetTotalUnlockedSoldiers loads it from PlayerPrefs
    /// on first use.
    /// </summary>
    private int totalUnlockedSoldiers = -1;
    /// <summary>
    /// Reused by DismissSoldier to build analytics event names; it is cleared before each use.
    /// </summary>
    private StringBuilder sb = new StringBuilder();
    private float elapsedTime;
    private float elapsedTimeWhileActive;
    /// <summary>
    /// Victim weights from the XML, one list per number of alive hired soldiers: arrayR1R8 has
    /// eight entries for eight alive soldiers, and so on down to arrayR1R1. arrayR0R0 is never
    /// filled, so with no alive soldiers no victim is chosen.
    /// </summary>
    private List<float> arrayR1R8 = new List<float>();
    private List<float> arrayR1R7 = new List<float>();
    private List<float> arrayR1R6 = new List<float>();
    private List<float> arrayR1R5 = new List<float>();
    private List<float> arrayR1R4 = new List<float>();
    private List<float> arrayR1R3 = new List<float>();
    private List<float> arrayR1R2 = new List<float>();
    private List<float> arrayR1R1 = new List<float>();
    private List<float> arrayR0R0 = new List<float>();
    /// <summary>
    /// Seconds between the checks in Update that show or hide the health boost button.
    /// </summary>
    private float delay = 60f;


    /// <summary>
    /// Page 0 of the hiring screen has no soldier; page n shows the soldier whose enum value is n -
    /// 1. For example, page 3 maps to value 2, MALE_SNIPER.
    /// </summary>
    public SOLDIER_ID MapCurrentPageToSoldierId(int currPage)
    {
        if(currPage == 0)
        {
            return SOLDIER_ID.NONE;
        }
        return (SoldiersManager.SOLDIER_ID) (currPage - 1);
    }

    /// <summary>
    /// Inverse of MapCurrentPageToSoldierId: NONE gives page 0 and MALE_SNIPER (2) gives page 3.
    /// </summary>
    public int MapSoldierIdToCurrentPage(SOLDIER_ID soldierId)
    {
        if (soldierId == SOLDIER_ID.NONE)
        {
            return 0;
        }
        return ((int)soldierId + 1);
    }

    /// <summary>
    /// Returns a fixed world position, at z -2, for a soldier's upgrade arrow. NONE or any unlisted
    /// id gets the origin.
    /// </summary>
    public Vector3 GetSoldierUpgradeArrowPos(SOLDIER_ID id)
    {
        switch (id)
        {
            case SOLDIER_ID.FEMALE_CROSSBOW:
                return new Vector3(0.91f, 15.79f, -2);
            case SOLDIER_ID.FEMALE_BAZOOKA:
                return new Vector3(0.71f, 15.99f, -2);
            case SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON:
                return new Vector3(1.01f, 16.0f, -2f);
            case SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER:
                return new Vector3(0.24f, 15.74f, -2);
            case SOLDIER_ID.FEMALE_TASER:
                return new Vector3(0.09f, 16.25f, -2);
            case SOLDIER_ID.MALE_ASSAULT_RIFLE:
                return new Vector3(1.88f, 13.50f, -2);
            case SOLDIER_ID.MALE_GRANADE_LAUNCHER:
                return new Vector3(0.45f, 18.15f, -2);
            case SOLDIER_ID.MALE_FLAME_THROWER:
                return new Vector3(1.33f, 16.82f, -2);
            case SOLDIER_ID.MALE_MACHINE_GUN:
                return new Vector3(1.33f, 14.51f, -2);
            case SOLDIER_ID.MALE_PLASMA_MINIGUN:
                return new Vector3(1.06f, 16.46f, -2);
            case SOLDIER_ID.MALE_HUNTING_RIFLE:
                return new Vector3(1.4f, 17f, -2);
            case SOLDIER_ID.MALE_LASER_PISTOL:
                return new Vector3(0.71f, 17.89f, -2);
            case SOLDIER_ID.MALE_PLASMA_GUN:
                return new Vector3(0.19f, 19.9f, -2);
            case SOLDIER_ID.MALE_LASER_SNIPER:
                return new Vector3(1.22f, 17.0f, -2);
            case SOLDIER_ID.MALE_RAILGUN:
                return new Vector3(1.47f, 16.3f, -2);
            case SOLDIER_ID.FEMALE_SMG:
                return new Vector3(-0.9f, 16.23f, -2);
            case SOLDIER_ID.FEMALE_DUAL_SMG:
                return new Vector3(-1.7f, 16.5f, -2);
            case SOLDIER_ID.MALE_SNIPER:
                return new Vector3(0.8f, 13.25f, -2);
            case SOLDIER_ID.FEMALE_PLASMA_TORCH:
                return new Vector3(0.71f, 16.11f, -2f);
            case SOLDIER_ID.MALE_MINIGUN:
                return new Vector3(0.35f, 17.89f, -2f);

        }
        return new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Animation length in seconds for each soldier; unknown ids and NONE fall back to 1.
    /// </summary>
    public float SoldierAnimationTimeDuration(SoldiersManager.SOLDIER_ID id)
    {
        switch (id)
        {
            case SOLDIER_ID.FEMALE_CROSSBOW:
                return 1.0f;
            case SOLDIER_ID.FEMALE_BAZOOKA:
                return 1.0f;
            case SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON:
                return 3.0f;
            case SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER:
                return 1.0f;
            case SOLDIER_ID.FEMALE_TASER:
                return 1.0f;
            case SOLDIER_ID.MALE_ASSAULT_RIFLE:
                return 3.5f;
            case SOLDIER_ID.MALE_GRANADE_LAUNCHER:
                return 3.0f;
            case SOLDIER_ID.MALE_FLAME_THROWER:
                return 3.0f;
            case SOLDIER_ID.MALE_MACHINE_GUN:
                return 3.0f;
            case SOLDIER_ID.MALE_PLASMA_MINIGUN:
                return 3.0f;
            case SOLDIER_ID.MALE_HUNTING_RIFLE:
                return 1.0f;
            case SOLDIER_ID.MALE_LASER_PISTOL:
                return 1.0f;
            case SOLDIER_ID.MALE_PLASMA_GUN:
                return 3.0f;
            case SOLDIER_ID.MALE_LASER_SNIPER:
                return 1.0f;
            case SOLDIER_ID.MALE_RAILGUN:
                return 1.0f;
            case SOLDIER_ID.FEMALE_SMG:
                return 2.0f;
            case SOLDIER_ID.FEMALE_DUAL_SMG:
                return 4.0f;
            case SOLDIER_ID.MALE_SNIPER:
                return 1.0f;
            case SOLDIER_ID.FEMALE_PLASMA_TORCH:
                return 3.0f;
            case SOLDIER_ID.MALE_MINIGUN:
                return 3.0f;
        }
        return 1;
    }

    /// <summary>
    /// Counts hired soldiers whether or not they are dead.
    /// </summary>
    public int GetTotalHiredSoldiersCount()
    {
        int total = 0;
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].IsHired())
            {
                total++;
            }
        }
        return total;
    }

    /// <summary>
    /// Returns the first soldier in list order whose unlock level equals the player's current level
    /// exactly, so it only finds a soldier unlocked at this level, not earlier. Returns NONE if
    /// there is none.
    /// </summary>
    public SoldiersManager.SOLDIER_ID IsAnySoliderUnlocked()
    {
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (Player.instance.GetPlayerLevel() == soldiersList[i].GetUnlockAtLevel())
            {
                return soldiersList[i].GetId();
            }
        }
        return SoldiersManager.SOLDIER_ID.NONE;

    }

    /// <summary>
    /// A soldier counts when the player's level has reached its unlock level, it is alive, it is
    /// not hired, and the player's iron covers its hire cost. This count drives the barracks badge.
    /// </summary>
    public int GetUnlockedAndAvailableSoldiersCount()
    {
        int total = 0;
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if(Player.instance.GetPlayerLevel() >= soldiersList[i].GetUnlockAtLevel()
               && !soldiersList[i].IsThisSoldierDead()
               && !soldiersList[i].IsHired()
               && soldiersList[i].GetHireCostBigInteger() <= GeneralManager.instance.GetTotalIronBigInteger())
            {
                total++;
            }
        }
        return total;
    }

    /// <summary>
    /// Scans the whole list and keeps the last match, so the result is the unlocked, unhired and
    /// affordable soldier latest in enum order. Unlike GetUnlockedAndAvailableSoldiersCount, it
    /// does not exclude dead soldiers. Returns NONE when nothing matches.
    /// </summary>
    public SOLDIER_ID GetLatestUnlockedUnhiredSoldier()
    {
        SoldiersManager.SOLDIER_ID soldierId = SoldiersManager.SOLDIER_ID.NONE;
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (Player.instance.GetPlayerLevel() >= soldiersList[i].GetUnlockAtLevel()
                && !soldiersList[i].IsHired()
                && soldiersList[i].GetHireCostBigInteger() <= GeneralManager.instance.GetTotalIronBigInteger())
            {
                soldierId = soldiersList[i].GetId();
            }
        }
        return soldierId;
    }

    /// <summary>
    /// Restarts the reload animation on every hired soldier that is alive.
    /// </summary>
    public void StopAndPlayReloadAnimation()
    {
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].IsHired() && !soldiersList[i].IsThisSoldierDead())
            {
                soldiersList[i].StopAndPlayReloadAnimation();
            }
        }
    }

    public bool IsAnySoldierOnField()
    {
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].IsHired() && !soldiersList[i].IsThisSoldierDead())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects the next upgrade cost of each hired, alive soldier and sorts the costs in ascending
    /// order. It returns the cheapest cost the player's iron cannot yet cover, or -1 when every
    /// cost is affordable or no soldier qualifies. For example, with iron 100 and costs 50, 120 and
    /// 300, the first cost above 100 is 120, so 120 is returned.
    /// </summary>
    public BigInteger GetMinimumNextLevelUpgradeCost()
    {
        Dictionary<SOLDIER_ID, BigInteger> upgradeCost = new Dictionary<SOLDIER_ID, BigInteger>();
        List<SOLDIER_ID> idList = new List<SOLDIER_ID>();
        List<BigInteger> costList = new List<BigInteger>();
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].IsHired())
            {
                if (!soldiersList[i].IsThisSoldierDead())
                {
                    
                    upgradeCost.Add(soldiersList[i].GetId(), soldiersList[i].GetNextLevelUpgradeCost());
                    idList.Add(soldiersList[i].GetId());
                    costList.Add(soldiersList[i].GetNextLevelUpgradeCost());
                }
            }
        }
        // The sort drops the link between a cost and its soldier, so the loop below finds the id
        // again by matching the cost in upgradeCost.
        costList.Sort(SortByUpgradeCost);
        int iterator = -1;
        for (int i = 0; i < costList.Count; i++)
        {
            if (GeneralManager.instance.GetTotalIronBigInteger() < costList[i])
            {
                for (int j = 0; j < idList.Count; j++)
                {
                    if (upgradeCost[idList[j]] == costList[i])
                    {
                        // Reads the cost again through the enum-as-index rule instead of returning
                        // costList[i].
                        return soldiersList[(int)idList[j]].GetNextLevelUpgradeCost();
                    }
                }
            }
        }
        return new BigInteger(-1);
    }

    /// <summary>
    /// Ascending comparer for BigInteger, used by List.Sort.
    /// </summary>
    static int SortByUpgradeCost(BigInteger p1, BigInteger p2)
    {
        return p1.CompareTo(p2);
    }
    
        

    /// <summary>
    /// Display names of each soldier's weapon; NONE and unknown ids get "Weapon".
    /// </summary>
    public string GetWeaponName(SoldiersManager.SOLDIER_ID id)
    {
        switch (id)
        {
            case SOLDIER_ID.FEMALE_CROSSBOW:
                return "Cross Bow";
            case SOLDIER_ID.FEMALE_BAZOOKA:
                return "Bazooka";
            case SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON:
                return "Plasma Canon";
            case SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER:
                return "Rocket Launcher";
            case SOLDIER_ID.FEMALE_TASER:
                return "Taser";
            case SOLDIER_ID.MALE_ASSAULT_RIFLE:
                return "Assault Rifle";
            case SOLDIER_ID.MALE_GRANADE_LAUNCHER:
                return "Granade Launcher";
            case SOLDIER_ID.MALE_FLAME_THROWER:
                return "Flame Can";
            case SOLDIER_ID.MALE_MACHINE_GUN:
                return "Machine Gun";
            case SOLDIER_ID.MALE_PLASMA_MINIGUN:
                return "Plasma Minigun";
            case SOLDIER_ID.MALE_HUNTING_RIFLE:
                return "Hunting Rifle";
            case SOLDIER_ID.MALE_LASER_PISTOL:
                return "Laser Pistol";
            case SOLDIER_ID.MALE_PLASMA_GUN:
                return "Plasma Gun";
            case SOLDIER_ID.MALE_LASER_SNIPER:
                return "Laser Sniper";
            case SOLDIER_ID.MALE_RAILGUN:
                return "Railgun";
            case SOLDIER_ID.FEMALE_SMG:
                return "SMG";
            case SOLDIER_ID.FEMALE_DUAL_SMG:
                return "Dual SMG";
            case SOLDIER_ID.MALE_SNIPER:
                return "Sniper";
            case SOLDIER_ID.FEMALE_PLASMA_TORCH:
                return "Plasma Torch";
            case SOLDIER_ID.MALE_MINIGUN:
                return "Minigun";
            default:
                return "Weapon";
        }
    }

    /// <summary>
    /// Number of shots per attack. Only the grenade launcher, machine gun, plasma minigun, plasma
    /// gun and minigun return their burst constants; every other id, including NONE, returns 1.
    /// </summary>
    public int GetNumOfShots(SoldiersManager.SOLDIER_ID id)
    {
        switch (id)
        {
            case SOLDIER_ID.FEMALE_CROSSBOW:
                return 1;
            case SOLDIER_ID.FEMALE_BAZOOKA:
                return 1;
            case SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON:
                return 1;
            case SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER:
                return 1;
            case SOLDIER_ID.FEMALE_TASER:
                return 1;
            case SOLDIER_ID.MALE_ASSAULT_RIFLE:
                return 1;
            case SOLDIER_ID.MALE_GRANADE_LAUNCHER:
                return SOLDIER_MALE_GRANADE_LAUNCHER_SHOTS;
            case SOLDIER_ID.MALE_FLAME_THROWER:
                return 1;
            case SOLDIER_ID.MALE_MACHINE_GUN:
                return SOLDIER_MALE_MACHINE_GUN_SHOTS;
            case SOLDIER_ID.MALE_PLASMA_MINIGUN:
                return SOLDIER_MALE_PLASMA_MINIGUN_SHOTS;
            case SOLDIER_ID.MALE_HUNTING_RIFLE:
                return 1;
            case SOLDIER_ID.MALE_LASER_PISTOL:
                return 1;
            case SOLDIER_ID.MALE_PLASMA_GUN:
                return SOLDIER_MALE_PLASMA_GUN_SHOTS;
            case SOLDIER_ID.MALE_LASER_SNIPER:
                return 1;
            case SOLDIER_ID.MALE_RAILGUN:
                return 1;
            case SOLDIER_ID.FEMALE_SMG:
                return 1;
            case SOLDIER_ID.FEMALE_DUAL_SMG:
                return 1;
            case SOLDIER_ID.MALE_SNIPER:
                return 1;
            case SOLDIER_ID.FEMALE_PLASMA_TORCH:
                return 1;
            case SOLDIER_ID.MALE_MINIGUN:
                return SOLDIER_MALE_MINIGUN_SHOTS;
        }
        return 1;
    }

    /// <summary>
    /// LoadXML must run before RestoreSoldiersOnField, because re-hiring recalculates DPS and so
    /// needs each soldier's stats already set from the XML.
    /// </summary>
    void Awake()
    {
        instance = this;
        LoadXML();
        RestoreSoldiersOnField();
    }

    /// <summary>
    /// Maps a soldier to the portrait assigned in the inspector; NONE and unknown ids fall back to
    /// the FEMALE_SMG portrait.
    /// </summary>
    public Image GetSoldierPic(SOLDIER_ID id)
    {
        switch (id)
        {
            case SOLDIER_ID.FEMALE_CROSSBOW:
                return pic_FEMALE_CROSSBOW;
            case SOLDIER_ID.FEMALE_BAZOOKA:
                return pic_FEMALE_BAZOOKA;
            case SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON:
                return pic_FEMALE_LONG_RANGE_PLASMA_CANON;
            case SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER:
                return pic_FEMALE_QUAD_ROCKET_LAUNCHER;
            case SOLDIER_ID.FEMALE_TASER:
                return pic_FEMALE_TASER;
            case SOLDIER_ID.MALE_ASSAULT_RIFLE:
                return pic_MALE_ASSAULT_RIFLE;
            case SOLDIER_ID.MALE_GRANADE_LAUNCHER:
                return pic_MALE_GRANADE_LAUNCHER;
            case SOLDIER_ID.MALE_FLAME_THROWER:
                return pic_MALE_FLAME_THROWER;
            case SOLDIER_ID.MALE_MACHINE_GUN:
                return pic_MALE_MACHINE_GUN;
            case SOLDIER_ID.MALE_PLASMA_MINIGUN:
                return pic_MALE_PLASMA_MINIGUN;
            case SOLDIER_ID.MALE_HUNTING_RIFLE:
                return pic_MALE_HUNTING_RIFLE;
            case SOLDIER_ID.MALE_LASER_PISTOL:
                return pic_MALE_LASER_PISTOL;
            case SOLDIER_ID.MALE_PLASMA_GUN:
                return pic_MALE_PLASMA_GUN;
            case SOLDIER_ID.MALE_LASER_SNIPER:
                return pic_MALE_LASER_SNIPER;
            case SOLDIER_ID.MALE_RAILGUN:
                return pic_MALE_RAILGUN;
            case SOLDIER_ID.FEMALE_SMG:
                return pic_FEMALE_SMG;
            case SOLDIER_ID.FEMALE_DUAL_SMG:
                return pic_FEMALE_DUAL_SMG;
            case SOLDIER_ID.MALE_SNIPER:
                return pic_MALE_SNIPER;
            case SOLDIER_ID.FEMALE_PLASMA_TORCH:
                return pic_FEMALE_PLASMA_TORCH;
            case SOLDIER_ID.MALE_MINIGUN:
                return pic_MALE_MINIGUN;
        }
        return pic_FEMALE_SMG;
    }

    // Use this for initialization
    void Start()
    {

       // Runs in Start, after every Awake, so the player's level and the soldier unlock levels set
       // in LoadXML can be read.
       CalculateTotalUnlockedSoldiers();
       UpdateSolidersCountOnBarracksButton();
    }


    /// <summary>
    /// Counts soldiers whose unlock level the player has reached, counting hired and dead ones too,
    /// then saves the count through SetTotalUnlockedSoldiers.
    /// </summary>
    public void CalculateTotalUnlockedSoldiers()
    {
        int count = 0;
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (Player.instance.GetPlayerLevel() >= instance.soldiersList[i].GetUnlockAtLevel())
            {
                count++;
            }
        }
        SetTotalUnlockedSoldiers(count);
    }

    /// <summary>
    /// Lazy read: the first call loads the saved value (0 if it was never saved), and later calls
    /// return the cached field.
    /// </summary>
    public int GetTotalUnlockedSoldiers()
    {
        if(totalUnlockedSoldiers < 0)
        {
            totalUnlockedSoldiers = PlayerPrefs.GetInt("TOTAL_UNLOCKED_SOLDIERS", 0);
        }
        return totalUnlockedSoldiers;
    }

    /// <summary>
    /// Writes both PlayerPrefs and the cache, so GetTotalUnlockedSoldiers does not need to read
    /// PlayerPrefs again.
    /// </summary>
    public void SetTotalUnlockedSoldiers(int num)
    {
        PlayerPrefs.SetInt("TOTAL_UNLOCKED_SOLDIERS", num);
        totalUnlockedSoldiers = num;
    }

    /// <summary>
    /// Rebuilds the field from saved data in two passes. The first pass turns each
    /// "GPGS_NEW_SOLDIER_ISHIRED" + id entry, whose value is a slot key, into that slot's
    /// "OccupiedBy" entry, then deletes it. The second pass hires whichever soldier each slot's
    /// "OccupiedBy" entry names.
    /// </summary>
    void RestoreSoldiersOnField()
    {
        for (int i = 0; i < soldiersList.Count; i++)
        {
            // Adding an enum to a string uses its member name, so the key ends with a value such
            // as "FEMALE_SMG".
            if (PlayerPrefs.HasKey("GPGS_NEW_SOLDIER_ISHIRED" + soldiersList[i].GetId()))
            {
                string hireId = PlayerPrefs.GetString("GPGS_NEW_SOLDIER_ISHIRED" + soldiersList[i].GetId());
                // This overwrites any soldier already recorded for that slot, so for the same slot
                // the soldier from this pass takes precedence.
                PlayerPrefs.SetString(hireId + "OccupiedBy", instance.GetSoldierIdString(soldiersList[i].GetId()));
                PlayerPrefs.DeleteKey("GPGS_NEW_SOLDIER_ISHIRED" + soldiersList[i].GetId());
            }
        }

        //Iterate the slots and verify all slot status
        for(int i = 0; i < slotIds.Length; i++)
        {
            if (PlayerPrefs.HasKey(slotIds[i] + "OccupiedBy"))
            {
                // The saved string goes back through GetSoldierIdFromString, so it must be one of
                // the names produced by GetSoldierIdString.
                HireSoldier(SlotManager.instance.GetSlotIdFromString(slotIds[i]), GetSoldierIdFromString(PlayerPrefs.GetString(slotIds[i] + "OccupiedBy")));
            }
        }
        // Refreshes the badge, since the hires above change the count of hired soldiers.
        UpdateSolidersCountOnBarracksButton();
    }

    /// <summary>
    /// Adds up the DPS of every hired soldier; only IsHired is checked, so dead soldiers that are
    /// still hired are included. Hiring and dismissing both call this.
    /// </summary>
    public void CalculateSoldiersTotalDPS()
    {
        soldiersTotalDPS = 0;
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if(soldiersList[i].IsHired())
            {
                soldiersTotalDPS = soldiersTotalDPS + soldiersList[i].GetDPS_BigInteger();
            }
        }
    }

    public BigInteger GetSoldiersTotalDPS()
    {
        return soldiersTotalDPS;
    }

    /// <summary>
    /// Turns an id into the string form used in PlayerPrefs keys and values and in analytics
    /// events. NONE gives the text "null".
    /// </summary>
    public string GetSoldierIdString(SOLDIER_ID id)
    {
        switch (id)
        {
            case SOLDIER_ID.FEMALE_CROSSBOW:
                return "FEMALE_CROSSBOW";
            case SOLDIER_ID.FEMALE_BAZOOKA:
                return "FEMALE_BAZOOKA";
            case SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON:
                return "FEMALE_LONG_RANGE_PLASMA_CANON";
            case SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER:
                return "FEMALE_QUAD_ROCKET_LAUNCHER";
            case SOLDIER_ID.FEMALE_TASER:
                return "FEMALE_TASER";
            case SOLDIER_ID.MALE_ASSAULT_RIFLE:
                return "MALE_ASSAULT_RIFLE";
            case SOLDIER_ID.MALE_GRANADE_LAUNCHER:
                return "MALE_GRANADE_LAUNCHER";
            case SOLDIER_ID.MALE_FLAME_THROWER:
                return "MALE_FLAME_THROWER";
            case SOLDIER_ID.MALE_MACHINE_GUN:
                return "MALE_MACHINE_GUN";
            case SOLDIER_ID.MALE_PLASMA_MINIGUN:
                return "MALE_PLASMA_MINIGUN";
            case SOLDIER_ID.MALE_HUNTING_RIFLE:
                return "MALE_HUNTING_RIFLE";
            case SOLDIER_ID.MALE_LASER_PISTOL:
                return "MALE_LASER_PISTOL";
            case SOLDIER_ID.MALE_PLASMA_GUN:
                return "MALE_PLASMA_GUN";
            case SOLDIER_ID.MALE_LASER_SNIPER:
                return "MALE_LASER_SNIPER";
            case SOLDIER_ID.MALE_RAILGUN:
                return "MALE_RAILGUN";
            case SOLDIER_ID.FEMALE_SMG:
                return "FEMALE_SMG";
            case SOLDIER_ID.FEMALE_DUAL_SMG:
                return "FEMALE_DUAL_SMG";
            case SOLDIER_ID.MALE_SNIPER:
                return "MALE_SNIPER";
            case SOLDIER_ID.FEMALE_PLASMA_TORCH:
                return "FEMALE_PLASMA_TORCH";
            case SOLDIER_ID.MALE_MINIGUN:
                return "MALE_MINIGUN";

        }
        return "null";
    }

    /// <summary>
    /// Inverse of GetSoldierIdString, also used for ids read from the XML. An unknown string logs
    /// an error and returns NONE.
    /// </summary>
    public SOLDIER_ID GetSoldierIdFromString(string id)
    {
        switch (id)
        {
            case "FEMALE_CROSSBOW":
                return SOLDIER_ID.FEMALE_CROSSBOW;
            case "FEMALE_BAZOOKA":
                return SOLDIER_ID.FEMALE_BAZOOKA;
            case "FEMALE_LONG_RANGE_PLASMA_CANON":
                return SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON;
            case "FEMALE_QUAD_ROCKET_LAUNCHER":
                return SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER;
            case "FEMALE_TASER":
                return SOLDIER_ID.FEMALE_TASER;
            case "MALE_ASSAULT_RIFLE":
                return SOLDIER_ID.MALE_ASSAULT_RIFLE;
            case "MALE_GRANADE_LAUNCHER":
                return SOLDIER_ID.MALE_GRANADE_LAUNCHER;
            case "MALE_FLAME_THROWER":
                return SOLDIER_ID.MALE_FLAME_THROWER;
            case "MALE_MACHINE_GUN":
                return SOLDIER_ID.MALE_MACHINE_GUN;
            case "MALE_PLASMA_MINIGUN":
                return SOLDIER_ID.MALE_PLASMA_MINIGUN;
            case "MALE_HUNTING_RIFLE":
                return SOLDIER_ID.MALE_HUNTING_RIFLE;
            case "MALE_LASER_PISTOL":
                return SOLDIER_ID.MALE_LASER_PISTOL;
            case "MALE_PLASMA_GUN":
                return SOLDIER_ID.MALE_PLASMA_GUN;
            case "MALE_LASER_SNIPER":
                return SOLDIER_ID.MALE_LASER_SNIPER;
            case "MALE_RAILGUN":
                return SOLDIER_ID.MALE_RAILGUN;
            case "FEMALE_SMG":
                return SOLDIER_ID.FEMALE_SMG;
            case "FEMALE_DUAL_SMG":
                return SOLDIER_ID.FEMALE_DUAL_SMG;
            case "MALE_SNIPER":
                return SOLDIER_ID.MALE_SNIPER;
            case "FEMALE_PLASMA_TORCH":
                return SOLDIER_ID.FEMALE_PLASMA_TORCH;
            case "MALE_MINIGUN":
                return SOLDIER_ID.MALE_MINIGUN;
            
        }
        Debug.LogError("It Should not come here id:" + id);

        return SOLDIER_ID.NONE;

    }

    /// <summary>
    /// Activates the soldier's first child object, configures it for the slot, moves it to that
    /// slot's position and marks the slot as occupied by this soldier. It then recomputes total DPS
    /// and saves "&lt;ID&gt;_IsHired" = 1.
    /// </summary>
    public void HireSoldier(SlotManager.SLOT_ID slotId, SOLDIER_ID soldierId)
    {
        // Child 0 of each soldier object is the visible unit that gets turned on and placed in the
        // slot.
        GameObject soldierToActivate = soldiersList[(int)soldierId].transform.GetChild(0).gameObject;
        soldierToActivate.SetActive(true);
        soldiersList[(int)soldierId].ConfigureAttachedSoldier(soldierToActivate, slotId);
        for (int i = 0; i < SlotManager.instance.slotList.Count; i++)
        {
            if (SlotManager.instance.slotList[i].GetSlotId() == slotId)
            {
                soldierToActivate.transform.position = SlotManager.instance.slotList[i].GetSlotPosition();
                SlotManager.instance.slotList[i].SetIsOccupied(true, soldierId);
                // Adding happens for each slot whose id matches slotId.
                AddSoldierToHiredSoldiersList(soldierId);
            }
        }
        CalculateSoldiersTotalDPS();
        OneSignalManager.SendTag("Unlocked_Unhired_" + instance.soldiersList[(int)soldierId].GetTitle(), "false");
        PlayerPrefs.SetInt(instance.GetSoldierIdString(soldierId) + "_IsHired", 1);

        // The FIRST_LAUNCH flag makes these two analytics events fire only on the first hire ever,
        // recording the player level and which soldier was hired.
        if(PlayerPrefs.GetInt("FIRST_LAUNCH:FirstHire", 0) == 0)
        {
            AnalyticsManager.instance.LogDesignEvent("FIRST_LAUNCH:FirstHire:" + Player.instance.GetPlayerLevel());
            AnalyticsManager.instance.LogDesignEvent("FIRST_LAUNCH:FirstHire:" + instance.GetSoldierIdString(soldierId));
            PlayerPrefs.SetInt("FIRST_LAUNCH:FirstHire", 1);
        }
    }

    /// <summary>
    /// Ascending comparer by enum value, which keeps soldierUnlockOrder in id order rather than in
    /// hiring order.
    /// </summary>
    static int SortById(SOLDIER_ID p1, SOLDIER_ID p2)
    {
        return p1.CompareTo(p2);
    }


    /// <summary>
    /// Appends the id and then re-sorts, so the list stays ordered by enum value; a duplicate id
    /// stays in as a second entry.
    /// </summary>
    private void AddSoldierToHiredSoldiersList(SOLDIER_ID soldierId)
    {
        soldierUnlockOrder.Add(soldierId);
        soldierUnlockOrder.Sort(SortById);
    }

    /// <summary>
    /// List.Remove takes out only the first matching entry.
    /// </summary>
    private void RemoveSoldierFromHiredSoldiersList(SOLDIER_ID soldierId)
    {
        soldierUnlockOrder.Remove(soldierId);
        soldierUnlockOrder.Sort(SortById);
    }

    /// <summary>
    /// Undoes HireSoldier for the slot that holds this soldier: the slot is freed, the id is
    /// dropped from the hired list and the child object is deactivated. Total DPS is then
    /// recomputed, the dismiss quest is advanced and an analytics event is logged.
    /// </summary>
    public void DismissSoldier(SoldiersManager.SOLDIER_ID id)
    {
        GameObject soldierToDeactivate = soldiersList[(int)id].transform.GetChild(0).gameObject;
        soldiersList[(int)id].DeConfigureAttachedSoldier();
        for (int i = 0; i < SlotManager.instance.slotList.Count; i++)
        {
            if (SlotManager.instance.slotList[i].GetAssociatedSoldierId() == id)
            {
                SlotManager.instance.slotList[i].SetIsOccupied(false, id);
                RemoveSoldierFromHiredSoldiersList(soldiersList[(int)id].GetId());
                // Hides the heal button once no remaining hired, alive soldier is at or below half
                // health.
                if(!IsHealthBelow50Percent())
                {
                    DisableSoldierHealthBoostButton();
                }
            }
        }
        soldierToDeactivate.SetActive(false);
        CalculateSoldiersTotalDPS();
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_DISMISS_SOLDIER);
        // Builds "DismissSoldier:<ID>:<level>" in the shared builder after clearing it.
        sb.Remove(0, sb.Length);
        sb.Append("DismissSoldier:");
        sb.Append(GetSoldierIdString(id));
        sb.Append(":");
        sb.Append(Player.instance.GetPlayerLevel());
        AnalyticsManager.instance.LogDesignEvent(sb.ToString());

        // Dismissing during the dismiss tutorial step closes that tutorial's info screen.
        if(FTUEManager.instance.GetCurrentFTUEState() == FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER)
        {
            FTUEManager.instance.RemoveDismissInfoScreen();
        }
    }

    /// <summary>
    /// Finds the hired, alive soldier with the lowest DPS. The first match sets the baseline, and
    /// the strict greater-than test keeps the earlier soldier on ties. Returns NONE if no soldier
    /// is hired and alive.
    /// </summary>
    public SoldiersManager.SOLDIER_ID GetLowestDPSSoldier()
    {
        BigInteger lowestDPS = new BigInteger(0);
        bool isStart = false;
        int index = 0;
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].IsHired() && !soldiersList[i].IsThisSoldierDead())
            {
                if(!isStart)
                {
                    lowestDPS = soldiersList[i].GetDPS_BigInteger();
                    index = i;
                    isStart = true;
                }
                if (lowestDPS > soldiersList[i].GetDPS_BigInteger())
                {
                    lowestDPS = soldiersList[i].GetDPS_BigInteger();
                    index = i;
                }
            }
        }
        if(isStart)
        {
            return soldiersList[index].GetId();
        }

        return SoldiersManager.SOLDIER_ID.NONE;
    }

    
    /// <summary>
    /// Weighted random pick of the soldier the robot hits. The weight table is chosen by the number
    /// of alive hired soldiers, and the weights are added up in soldierUnlockOrder order until the
    /// sum goes above the roll. For example, with two alive soldiers and weights 40 and 60, a roll
    /// of 30 picks the first soldier (30 &lt; 40) and a roll of 70 picks the second (70 &lt; 100).
    /// </summary>
    SOLDIER_ID GetVictimSoldier()
    {
        if(soldierUnlockOrder.Count == 0)
        {
            return SoldiersManager.SOLDIER_ID.NONE;
        }
        List<SOLDIER_ID> aliveSoldiers = new List<SOLDIER_ID>();
        for (int i = 0; i < soldierUnlockOrder.Count; i++)
        {
            if(!soldiersList[(int)soldierUnlockOrder[i]].IsThisSoldierDead())
            {
                aliveSoldiers.Add(soldierUnlockOrder[i]);
            }
        }


        // Random.Range with int arguments excludes the upper bound, so the roll is 1 to 99.
        int chance = UnityEngine.Random.Range(1, 100);
        float chanceSum = 0;
        List<float> arrayList = null;
        if (aliveSoldiers.Count == 8)
        {
            arrayList = arrayR1R8;
        }
        else if (aliveSoldiers.Count == 7)
        {
            arrayList = arrayR1R7;
        }
        else if (aliveSoldiers.Count == 6)
        {
            arrayList = arrayR1R6;
        }
        else if (aliveSoldiers.Count == 5)
        {
            arrayList = arrayR1R5;
        }
        else if (aliveSoldiers.Count == 4)
        {
            arrayList = arrayR1R4;
        }
        else if (aliveSoldiers.Count == 3)
        {
            arrayList = arrayR1R3;
        }
        else if (aliveSoldiers.Count == 2)
        {
            arrayList = arrayR1R2;
        }
        else if (aliveSoldiers.Count == 1)
        {
            arrayList = arrayR1R1;
        }
        else
        {
            arrayList = arrayR0R0;
        }
        if (arrayList.Count > 0)
        {
            for (int i = 0; i < arrayList.Count; i++)
            {
                chanceSum += arrayList[i];
                if (chance < chanceSum)
                {
                    return aliveSoldiers[i];
                }
            }
        }
        // Reached when there are no alive soldiers, or when the roll is not below the total of the
        // weights.
        return SoldiersManager.SOLDIER_ID.NONE;
    }


    /// <summary>
    /// Chooses a victim and plays the robot's left, right or center attack animation to match that
    /// soldier's slot side. The coroutine then applies the hit. Returns without doing anything when
    /// no victim is chosen.
    /// </summary>
    public void MakeSoldierDie(bool isAttackByBoss)
    {
        SOLDIER_ID victimSoldier = GetVictimSoldier();
        if(victimSoldier == SOLDIER_ID.NONE)
        {
            return;
        }
        // Reads slotList by casting the soldier's attached slot id to an index, which assumes the
        // slot list order matches the slot id order.
        if(SlotManager.instance.slotList[(int)soldiersList[(int)victimSoldier].attachedSlotId].slotSide == SlotManager.SLOT_SIDE.LEFT_SIDE)
        {
            RobotsManager.instance.activeRobot.PlayLeftAttackAnimation();
        }
        else if (SlotManager.instance.slotList[(int)soldiersList[(int)victimSoldier].attachedSlotId].slotSide == SlotManager.SLOT_SIDE.RIGHT_SIDE)
        {
            RobotsManager.instance.activeRobot.PlayRightAttackAnimation();
        }
        else
        {
            RobotsManager.instance.activeRobot.PlayCenterAttackAnimation();
        }
        StartCoroutine(MakeHit(victimSoldier, isAttackByBoss));
    }

    /// <summary>
    /// The one-second wait lets the robot's attack animation play before damage lands. The hit is
    /// skipped if by then the robot is dying or appearing.
    /// </summary>
    IEnumerator MakeHit(SOLDIER_ID victimSoldier, bool isAttackByBoss)
    {
        yield return new WaitForSeconds(1f);
        if (!RobotsManager.instance.activeRobot.IsDyingOrAppearing())
        {
            soldiersList[(int)victimSoldier].HitSoldierByRobot(isAttackByBoss);
        }
    }

    /// <summary>
    /// Matches the pressed object by its GameObject name and forwards the press to the first
    /// soldier with that name.
    /// </summary>
    public void SoldierPressed(string soldierGOName)
    {
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].gameObject.name.Equals(soldierGOName))
            {
                soldiersList[i].SoldierPressed();
                return;
            }
        }
    }

    /// <summary>
    /// Reads every Soldier node under MainData and sets its title, base cost, unlock level, initial
    /// damage and time per attack on the list entry indexed by its UniqueId. Block health is always
    /// set to 10. The method then loads the victim weight tables and applies any saved "SAD#"
    /// health penalties.
    /// </summary>
    void LoadXML()
    {
        XmlNode mainElement = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData");

        XmlNodeList soldierList = mainElement.SelectNodes("Soldier");
        foreach (XmlNode soldierElm in soldierList)
        {
            SoldiersManager.SOLDIER_ID id = GetSoldierIdFromString(soldierElm.SelectSingleNode("UniqueId").InnerText);
            soldiersList[(int)id].SetTitle(soldierElm.SelectSingleNode("SoldierName").InnerText);
            soldiersList[(int)id].SetBaseCost(soldierElm.SelectSingleNode("BaseCost").InnerText);
            string hb = soldierElm.SelectSingleNode("HB").InnerText;
            soldiersList[(int)id].SetBlockHealth(10);
            soldiersList[(int)id].SetUnlockAtLevel(System.Int32.Parse(soldierElm.SelectSingleNode("UnlockAtLevel").InnerText));
            soldiersList[(int)id].SetInitialDamage(soldierElm.SelectSingleNode("DI").InnerText);
            // InvariantCulture makes the decimal point parse the same way on devices with other
            // locale settings.
            soldiersList[(int)id].SetTIME_PER_ATTACK(float.Parse(soldierElm.SelectSingleNode("TimePerAttack").InnerText, CultureInfo.InvariantCulture));

            if (id != soldiersList[(int)id].GetId())
            {
                Debug.LogError("This should not happen- ids mismatch");
            }
        }

        // Table RnRm holds one weight per alive soldier when m soldiers are alive; these lists are
        // appended to, so this method must only run once per instance.
        XmlNode r1R8 = mainElement.SelectSingleNode("R1R8");
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R2").InnerText, CultureInfo.InvariantCulture));
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R3").InnerText, CultureInfo.InvariantCulture));
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R4").InnerText, CultureInfo.InvariantCulture));
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R5").InnerText, CultureInfo.InvariantCulture));
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R6").InnerText, CultureInfo.InvariantCulture));
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R7").InnerText, CultureInfo.InvariantCulture));
        arrayR1R8.Add(float.Parse(r1R8.SelectSingleNode("R8").InnerText, CultureInfo.InvariantCulture));

        XmlNode r1R7 = mainElement.SelectSingleNode("R1R7");
        arrayR1R7.Add(float.Parse(r1R7.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));
        arrayR1R7.Add(float.Parse(r1R7.SelectSingleNode("R2").InnerText, CultureInfo.InvariantCulture));
        arrayR1R7.Add(float.Parse(r1R7.SelectSingleNode("R3").InnerText, CultureInfo.InvariantCulture));
        arrayR1R7.Add(float.Parse(r1R7.SelectSingleNode("R4").InnerText, CultureInfo.InvariantCulture));
        arrayR1R7.Add(float.Parse(r1R7.SelectSingleNode("R5").InnerText, CultureInfo.InvariantCulture));
        arrayR1R7.Add(float.Parse(r1R7.SelectSingleNode("R6").InnerText, CultureInfo.InvariantCulture));
        arrayR1R7.Add(float.Parse(r1R7.SelectSingleNode("R7").InnerText, CultureInfo.InvariantCulture));

        XmlNode r1R6 = mainElement.SelectSingleNode("R1R6");
        arrayR1R6.Add(float.Parse(r1R6.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));
        arrayR1R6.Add(float.Parse(r1R6.SelectSingleNode("R2").InnerText, CultureInfo.InvariantCulture));
        arrayR1R6.Add(float.Parse(r1R6.SelectSingleNode("R3").InnerText, CultureInfo.InvariantCulture));
        arrayR1R6.Add(float.Parse(r1R6.SelectSingleNode("R4").InnerText, CultureInfo.InvariantCulture));
        arrayR1R6.Add(float.Parse(r1R6.SelectSingleNode("R5").InnerText, CultureInfo.InvariantCulture));
        arrayR1R6.Add(float.Parse(r1R6.SelectSingleNode("R6").InnerText, CultureInfo.InvariantCulture));

        XmlNode r1R5 = mainElement.SelectSingleNode("R1R5");
        arrayR1R5.Add(float.Parse(r1R5.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));
        arrayR1R5.Add(float.Parse(r1R5.SelectSingleNode("R2").InnerText, CultureInfo.InvariantCulture));
        arrayR1R5.Add(float.Parse(r1R5.SelectSingleNode("R3").InnerText, CultureInfo.InvariantCulture));
        arrayR1R5.Add(float.Parse(r1R5.SelectSingleNode("R4").InnerText, CultureInfo.InvariantCulture));
        arrayR1R5.Add(float.Parse(r1R5.SelectSingleNode("R5").InnerText, CultureInfo.InvariantCulture));

        XmlNode r1R4 = mainElement.SelectSingleNode("R1R4");
        arrayR1R4.Add(float.Parse(r1R4.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));
        arrayR1R4.Add(float.Parse(r1R4.SelectSingleNode("R2").InnerText, CultureInfo.InvariantCulture));
        arrayR1R4.Add(float.Parse(r1R4.SelectSingleNode("R3").InnerText, CultureInfo.InvariantCulture));
        arrayR1R4.Add(float.Parse(r1R4.SelectSingleNode("R4").InnerText, CultureInfo.InvariantCulture));

        XmlNode r1R3 = mainElement.SelectSingleNode("R1R3");
        arrayR1R3.Add(float.Parse(r1R3.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));
        arrayR1R3.Add(float.Parse(r1R3.SelectSingleNode("R2").InnerText, CultureInfo.InvariantCulture));
        arrayR1R3.Add(float.Parse(r1R3.SelectSingleNode("R3").InnerText, CultureInfo.InvariantCulture));

        XmlNode r1R2 = mainElement.SelectSingleNode("R1R2");
        arrayR1R2.Add(float.Parse(r1R2.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));
        arrayR1R2.Add(float.Parse(r1R2.SelectSingleNode("R2").InnerText, CultureInfo.InvariantCulture));

        XmlNode r1R1 = mainElement.SelectSingleNode("R1R1");
        arrayR1R1.Add(float.Parse(r1R1.SelectSingleNode("R1").InnerText, CultureInfo.InvariantCulture));

        // Checks saved entries "SAD#0" to "SAD#99". Each is "<ID>#<time>": if the current time is
        // past the saved time, that soldier loses one health block. The entry is deleted either
        // way, so it applies at most once.
        for (int i = 0; i < 100; i++)
        {
            if (PlayerPrefs.HasKey("SAD#" + i.ToString()))
            {
                string[] savedParts = PlayerPrefs.GetString("SAD#" + i.ToString()).Split('#');
                SoldiersManager.SOLDIER_ID soldierId = GetSoldierIdFromString(savedParts[0]);
                // Convert.ToDateTime parses using the current culture.
                DateTime saveTime = Convert.ToDateTime(savedParts[1]);
                if (DateTime.Now > saveTime)
                {
                    soldiersList[(int)soldierId].SetCurrentHealthBarBlocks(soldiersList[(int)soldierId].GetCurrentHealthBarBlocks() - 1);
                }
                PlayerPrefs.DeleteKey("SAD#" + i.ToString());
            }
        }
    }

    /// <summary>
    /// Picks at random one hired, alive soldier at or below 50% health as soldierToHeal and shows
    /// its portrait on the heal button. Only when the button is hidden does it compute the screen
    /// point of that soldier's slot as the button's animation start and then show it.
    /// </summary>
    public void ShowSoldierHealthBoostButton()
    {
        List<SoldiersManager.SOLDIER_ID> candSoldiers = new List<SoldiersManager.SOLDIER_ID>();
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].IsHired() && soldiersList[i].GetHealthInPercent() <= 50f && !soldiersList[i].IsThisSoldierDead())
            {
                candSoldiers.Add(soldiersList[i].GetId());
            }
        }
        if (candSoldiers.Count > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so every index from 0 to
            // Count - 1 can be picked.
            soldierToHeal = candSoldiers[UnityEngine.Random.Range(0, candSoldiers.Count)];
            soldierToHealPhoto.sprite = SoldiersManager.instance.GetSoldierPic(soldierToHeal).sprite;
            if (!soldierHealthBoostButton.activeSelf)
            {
                soldierHealthBoostButtonAssigner.animStartPos = GameManager.instance.mainCam.WorldToScreenPoint(SlotManager.instance.slotList[(int)soldiersList[(int)soldierToHeal].attachedSlotId].GetSlotPosition());
                soldierHealthBoostButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hiding goes through the button's position assigner rather than calling SetActive directly.
    /// </summary>
    public void DisableSoldierHealthBoostButton()
    {
        soldierHealthBoostButtonAssigner.RemoveButton();
    }

    /// <summary>
    /// Reward for watching the ad: hides the button, refills soldierToHeal to 10 health blocks (the
    /// value LoadXML gives every soldier), redraws the health bar and advances the heal quest.
    /// </summary>
    public void RefillHealthBarsOnWatchingAd()
    {
        DisableSoldierHealthBoostButton();
        soldiersList[(int)soldierToHeal].SetCurrentHealthBarBlocks(10f);
        soldiersList[(int)soldierToHeal].SetHealthFillBarScale();
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_HEAL_SOLDIER);
    }

    /// <summary>
    /// True if any hired, alive soldier is at or below half health; this decides both whether
    /// Update offers the heal and whether DismissSoldier hides the button.
    /// </summary>
    public bool IsHealthBelow50Percent()
    {
        for (int i = 0; i < soldiersList.Count; i++)
        {
            if (soldiersList[i].IsHired() && !soldiersList[i].IsThisSoldierDead() && soldiersList[i].GetHealthInPercent() <= 50f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows the barracks badge with the number of soldiers that can be hired right now, and hides
    /// it when that number is 0.
    /// </summary>
    public void UpdateSolidersCountOnBarracksButton()
    {
        int count = GetUnlockedAndAvailableSoldiersCount();
        if(count > 0)
        {
            barracksButtonSoldiersCountGO.gameObject.SetActive(true);
            barracksButtonSoldiersCount.text = GetUnlockedAndAvailableSoldiersCount().ToString();
        }
        else
        {
            barracksButtonSoldiersCountGO.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Time.deltaTime is in seconds, so with delay at 60 this check runs about once a minute.
        // Between checks the button stays as it is.
        elapsedTime += Time.deltaTime;
        if (elapsedTime > delay)
        {
            elapsedTime = 0f;
            // The heal is offered only when a soldier needs it and a rewarded ad is ready;
            // otherwise the button is hidden.
            if (IsHealthBelow50Percent() && AdsManager.instance.IsRewardedVideoAdAvailable())
            {
                ShowSoldierHealthBoostButton();
                elapsedTimeWhileActive = 0f;
            }
            else
            {
                DisableSoldierHealthBoostButton();
            }
        }
    }
}
