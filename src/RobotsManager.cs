/*
 * Runs the stream of enemy robots: a position in a fixed 60-slot type sequence is kept in
 * PlayerPrefs under ROBOT_SEQUENCE_INDEX, each step picks a random unlocked robot of the next
 * type, and damage passed to ReduceHealthOnAttack counts it down until it dies. Level-scaled HP
 * and kill rewards come from XML multipliers and are cached as PlayerPrefs strings. Start loads
 * the XML and, two frames later, spawns the first robot. Every replacement goes GetNewRobot, then
 * the DestroyAndGetNewRobot coroutine, then GenerateRobot, and isNewRobotOnTheway blocks overlap.
 * Boss fights count down in Update; a timeout or leaving parks the index at -99 until the
 * fight-boss button jumps it back to just before a boss slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.IO;
using GameAnalyticsSDK;
using IronGiant;
using BigNumbers;

public class RobotsManager : MonoBehaviour
{
    // ALL ROBOTS
    public List<Robot> robotsList;
    /// <summary>
    /// Pools of floating text objects, filled in Awake from the children of tapTextsParent and
    /// ironEarnTextsParent. Each pool is used as a ring with its own index, so the child count of
    /// each parent sets how many texts can be on screen at once.
    /// </summary>
    private List<TapDamageTextOnTap> tapDamageTexts = new List<TapDamageTextOnTap>();
    private List<IronEarnTextAnim> ironEarnTextAnims = new List<IronEarnTextAnim>();
    public RobotHealthSlider healthSlider;
    public GameObject healthBarFull;
    public Text ronotNewHealth;
    public Text robotSequenceCounter;
    /// <summary>
    /// Not read or written anywhere in this class; other code may use it through the public field.
    /// </summary>
    [HideInInspector]
    public int MIN_TIMES_LEADER_DPS_REQUIRED_FOR_ATTACK = 16;

    /// <summary>
    /// The values 20 here and for BOSS_ATTACK_PROB_IN_PERCENT are only defaults, because LoadXML
    /// overwrites both from MinionAttackChance and BossAttackChance when Start runs.
    /// </summary>
    [HideInInspector]
    public int MINION_ATTACK_PROB_IN_PERCENT = 20;
    [HideInInspector]
    public int BOSS_ATTACK_PROB_IN_PERCENT = 20;

    /// <summary>
    /// Seconds the leader must go without a recorded hit before the active robot taunts. Awake and
    /// each taunt replace it with a random whole number from 15 to 39.
    /// </summary>
    private float TIME_DELAY_FOR_TAUNT_ANIMATION = 15;
    /// <summary>
    /// LoadXML replaces this with BossAttackDelay from the XML times 60, so the XML value is in
    /// minutes and this field is in seconds (2 in the XML gives 120).
    /// </summary>
    private float BOSS_ATTACK_DELAY = 60;
    private float bossAttackTimeStamp = -1 * (60 * 60);

    /// <summary>
    /// While true, Update counts bossOrMegaBossTimer down each frame. UpdateUIItemsAsPerRobot sets
    /// it for boss and mega-boss robots and clears it for minions; a timeout and
    /// EndSpaceRidgeAbility also clear it.
    /// </summary>
    [HideInInspector]
    public bool isThisBossOrMegaBoss = false;
    /// <summary>
    /// bossOrMegaBossTimer is the seconds left in the current boss fight. bossOrMegaBossTimerFull
    /// keeps the starting value so Update can turn the remainder into a fill fraction for the timer
    /// bar.
    /// </summary>
    private float bossOrMegaBossTimer = 0;
    private float bossOrMegaBossTimerFull = 0;
    public Text bossAndMegaBossTimerText;
    public GameObject bossAndMegaBossTimerBar;
    public Image bossAndMegaBossTimerBarImage;
    public GameObject fightBossButton;
    public GameObject leaveBattleButton;
    public Text currentPlayerLevelText;
    public Text previousPlayerLevelText;
    public Text nextPlayerLevelText;
    public GameObject previousLevelTextBG;
    public GameObject tapTextsParent;
    public GameObject ironEarnTextsParent;
    /// <summary>
    /// Boss fight lengths in seconds for each band of 50 player levels. They stay 0 until LoadXML
    /// reads them, and GetBossMegaBossKillTimer picks one by the current level.
    /// </summary>
    private int BOSS_MEGABOSS_TIMER_LEVEL_0_50;
    private int BOSS_MEGABOSS_TIMER_LEVEL_51_100;
    private int BOSS_MEGABOSS_TIMER_LEVEL_101_150;
    private int BOSS_MEGABOSS_TIMER_LEVEL_151_200;
    private int BOSS_MEGABOSS_TIMER_LEVEL_201_250;
    private int BOSS_MEGABOSS_TIMER_LEVEL_251_300;
    private int BOSS_MEGABOSS_TIMER_LEVEL_301_350;
    private int BOSS_MEGABOSS_TIMER_LEVEL_351_400;
    private int BOSS_MEGABOSS_TIMER_LEVEL_401_450;
    private int BOSS_MEGABOSS_TIMER_LEVEL_451_500;
    public Text bossFightText;
    /// <summary>
    /// Time.time of the last leader hit as seen by the taunt logic in Update. Any write to this
    /// field restarts the taunt wait, and Update itself resets it after each taunt.
    /// </summary>
    [HideInInspector]
    public float lastLeaderHitTime;
    public GameObject flamesHeatForBoss;
    public GameObject bossAppearningText1;
    public GameObject bossAppearningText2;
    public RobotsManager.ROBOT_ID NextRoboID;

    // RobotSequence
    public RobotsManager.ROBOT_TYPE[] robotsSequence = new ROBOT_TYPE[] {
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,

                ROBOT_TYPE.BOSS,

                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,

                ROBOT_TYPE.BOSS,

                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,

                ROBOT_TYPE.BOSS,

                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,

                ROBOT_TYPE.BOSS,

                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,

                ROBOT_TYPE.BOSS,

                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,
                ROBOT_TYPE.MINION,

                ROBOT_TYPE.MEGA_BOSS
        };
    /// <summary>
    /// Display strings that run in parallel with robotsSequence, so both arrays must keep the same
    /// 60 entries. robotsSequence holds five blocks of nine minions each followed by a boss (bosses
    /// at indices 9, 19, 29, 39, 49), then nine minions and a mega boss at index 59. Here the
    /// minion slots read "1/9".."9/9", the boss slots "1/5".."5/5", and the mega-boss slot is
    /// empty. GenerateRobot reads this array at the saved sequence index.
    /// </summary>
    private string[] robotsSequenceCounter = new string[] { "1/9", "2/9", "3/9", "4/9", "5/9", "6/9", "7/9", "8/9", "9/9",
                "1/5", 
           "1/9", "2/9", "3/9", "4/9", "5/9", "6/9", "7/9", "8/9", "9/9",
                "2/5", 
           "1/9", "2/9", "3/9", "4/9", "5/9", "6/9", "7/9", "8/9", "9/9",
                "3/5", 
           "1/9", "2/9", "3/9", "4/9", "5/9", "6/9", "7/9", "8/9", "9/9",
                "4/5", 
           "1/9", "2/9", "3/9", "4/9", "5/9", "6/9", "7/9", "8/9", "9/9",
                "5/5", 
           "1/9", "2/9", "3/9", "4/9", "5/9", "6/9", "7/9", "8/9", "9/9",
                string.Empty};

    private Color GREY_COLOR = new Color(1f, 0.9098039f, 0.2f, 1f);
    private int testIdsIndex = 19;
    private ROBOT_ID[] testIds = new ROBOT_ID[] {
                ROBOT_ID.MINION_SUMOISTNOODLE,
                ROBOT_ID.MINION_SANDMAN,
                ROBOT_ID.MINION_BAYONETPETE,
                ROBOT_ID.MINION_COMMUNISTSMASHER,
                ROBOT_ID.MINION_EXECUTIONER,
                ROBOT_ID.MINION_SUNSHINEGIRL,
                ROBOT_ID.MINION_DRILLER,
                ROBOT_ID.MINION_MAXSTRONG,
                ROBOT_ID.MINION_REDSPARROW,
                ROBOT_ID.MINION_GARAMMASALA,
                ROBOT_ID.MINION_COYOTE,
                ROBOT_ID.MINION_CLEAVER,
                ROBOT_ID.BOSS_SUMOISTNOODLE_SE,
                ROBOT_ID.BOSS_SANDMAN_SE,
                ROBOT_ID.BOSS_BAYONETPETE_SE,
                ROBOT_ID.BOSS_COMMUNISTSMASHER_SE,
                ROBOT_ID.BOSS_EXECUTIONER_SE,
                ROBOT_ID.BOSS_SUNSHINEGIRL_SE,
                ROBOT_ID.BOSS_ROSTOMH,
                ROBOT_ID.BOSS_TITAN,
                ROBOT_ID.BOSS_GUNNER,
                ROBOT_ID.BOSS_CHRISTMASROBOT,
                ROBOT_ID.BOSS_LIBERTY,
                ROBOT_ID.BOSS_XENEA,
                ROBOT_ID.MEGABOSS_GARAMMASALA_SE,
                ROBOT_ID.MEGABOSS_COYOTE_SE,
                ROBOT_ID.MEGABOSS_CLEAVER_SE,
                ROBOT_ID.MEGABOSS_DRILLER_SE,
                ROBOT_ID.MEGABOSS_MAXSTRONG_SE,
                ROBOT_ID.MEGABOSS_REDSPARROW_SE,
                ROBOT_ID.MEGABOSS_STAG,
                ROBOT_ID.MEGABOSS_SLICER,
                ROBOT_ID.MEGABOSS_DAGON,
                ROBOT_ID.MEGABOSS_GAMBA,
                ROBOT_ID.MEGABOSS_LITTLEBOT,
                ROBOT_ID.MEGABOSS_VIKTOR
        };

    /// <summary>
    /// The robot currently on screen. GenerateRobot assigns it, and most methods here dereference
    /// it without a null check, so they rely on GenerateRobot having run at least once.
    /// </summary>
    [HideInInspector]
    // Current Robot
    public Robot activeRobot;
    [HideInInspector]
    public int health = 0;

    /// <summary>
    /// Next slot to use in each text pool. It wraps to 0 after the last child.
    /// </summary>
    private int ironEarnTextAnimsIndex = 0;
    private int tapDamageTextsIndex = 0;
    private bool flag = false;
    private GameObject nextRobot;
    private ResourceRequest asyn;

    /// <summary>
    /// Minion HP growth factors read in Start from the HM1..HM11, HM100, HM200, HM400 and HM600
    /// nodes. UpdateRobotsHPAndKillRewards selects one of them by player level.
    /// </summary>
    private float minionHealthMultiplier1 = 0.0f;
    private float minionHealthMultiplier2 = 0.0f;
    private float minionHealthMultiplier3 = 0.0f;
    private float minionHealthMultiplier4 = 0.0f;
    private float minionHealthMultiplier5 = 0.0f;
    private float minionHealthMultiplier6 = 0.0f;
    private float minionHealthMultiplier7 = 0.0f;
    private float minionHealthMultiplier8 = 0.0f;
    private float minionHealthMultiplier9 = 0.0f;
    private float minionHealthMultiplier10 = 0.0f;
    private float minionHealthMultiplier11 = 0.0f;
    private float minionHealthMultiplier100 = 0.0f;
    private float minionHealthMultiplier200 = 0.0f;
    private float minionHealthMultiplier400 = 0.0f;
    private float minionHealthMultiplier600 = 0.0f;

    /// <summary>
    /// Boss HP growth factors read in Start from BM1..BM10 and copied, in that order, into
    /// listBossHealthMultipliers.
    /// </summary>
    private float bossHealthMultiplier1 = 0.0f;
    private float bossHealthMultiplier2 = 0.0f;
    private float bossHealthMultiplier3 = 0.0f;
    private float bossHealthMultiplier4 = 0.0f;
    private float bossHealthMultiplier5 = 0.0f;
    private float bossHealthMultiplier6 = 0.0f;
    private float bossHealthMultiplier7 = 0.0f;
    private float bossHealthMultiplier8 = 0.0f;
    private float bossHealthMultiplier9 = 0.0f;
    private float bossHealthMultiplier10 = 0.0f;

    private int indexOfBossHealthMultipliers = 0;

    /// <summary>
    /// Progress from 0 to 1 of the health-bar shrink animation run in Update. UpdateHealthBar sets
    /// it to 0 to start a new animation; scale holds the value interpolated in that frame.
    /// </summary>
    private float elapsedTime = 0.0f;
    private float scale;
    private int count = 0;

    /// <summary>
    /// One flag per countdown mark, so each "seconds left" analytics event is posted at most once
    /// per boss fight. ResetBossTimerLeftVars clears all of them when a boss or mega boss appears.
    /// </summary>
    private bool bossTimerTimeLeft_25_SecondsPosted = false;
    private bool bossTimerTimeLeft_20_SecondsPosted = false;
    private bool bossTimerTimeLeft_15_SecondsPosted = false;
    private bool bossTimerTimeLeft_10_SecondsPosted = false;
    private bool bossTimerTimeLeft_5_SecondsPosted = false;
    private bool bossTimerTimeLeft_4_SecondsPosted = false;
    private bool bossTimerTimeLeft_3_SecondsPosted = false;
    private bool bossTimerTimeLeft_2_SecondsPosted = false;
    private bool bossTimerTimeLeft_1_SecondsPosted = false;

    /// <summary>
    /// Set when a taunt plays. Update clears it again on the very next frame, because the taunt
    /// also resets lastLeaderHitTime.
    /// </summary>
    private bool isTauntAnimationPlayed = false;

    private float timeStamp = 0.0f;

    /// <summary>
    /// Ratio of current to original robot health, worked out in UpdateHealthBar and used as the new
    /// health-bar scale.
    /// </summary>
    private decimal coef = 0;
    /// <summary>
    /// Singleton reference set in Awake. Other managers and several methods here call through it.
    /// </summary>
    public static RobotsManager instance = null;

    private static Dictionary<string, int> pf;

    public Vector3 ROBOT_POSITION1 = new Vector3(0f, -1.64f, 5.22f);

    /// <summary>
    /// Scratch values for UpdateHealthBar. They are overwritten on each call, and
    /// currentHealthBigNumber is set back to null at the end of it.
    /// </summary>
    private BigInteger currentHealth = null;
    private BigNumber originalHealth = new BigNumber("5");
    private BigNumber currentHealthBigNumber = new BigNumber("1");
    /// <summary>
    /// True from the moment GetNewRobot starts a swap until GenerateRobot finishes the new robot.
    /// While it is set, damage and hit animations are ignored and further GetNewRobot calls do
    /// nothing.
    /// </summary>
    private bool isNewRobotOnTheway = false;
    /// <summary>
    /// Kill-reward multipliers: two while the three-hour bonus runs, otherwise one.
    /// </summary>
    private BigInteger BIGINTEGER_ONE = new BigInteger(1);
    private BigInteger BIGINTEGER_TWO = new BigInteger(2);

    //FightBossMethodAttemptsPerLevel
    private StringBuilder sbFightBoss = new StringBuilder();
    /// <summary>
    /// Reused builders for analytics event names. Each user clears them with Remove(0, Length)
    /// before appending.
    /// </summary>
    private StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Boss HP factors indexed by (player level - 1) modulo the list size. The list is empty until
    /// Start fills it, so any lookup before Start runs divides by zero.
    /// </summary>
    private List<float> listBossHealthMultipliers = new List<float>();
    /// <summary>
    /// Holds the string that SubtractFromHealth returns. The value "-1" in negative is compared
    /// against it to detect that the robot has died.
    /// </summary>
    private string newRobotHealth = string.Empty;
    private string negative = "-1";
    private StringBuilder sb1 = new StringBuilder();
    private string str = "0";

    /// <summary>
    /// Shows the leave-battle button after half a second, through the coroutine below.
    /// </summary>
    public void EnableLeaveBattleButton()
    {
        StartCoroutine(ShowLeaveBattleButton(0.5f));
    }

    /// <summary>
    /// Does nothing if the button is already visible. Otherwise the sequence counter is hidden
    /// before the wait and hidden again after it, because something else may have re-enabled it
    /// during the wait. The fight-boss button is hidden too, so the two buttons are never shown
    /// together from this path.
    /// </summary>
    private IEnumerator ShowLeaveBattleButton(float sec)
    {
        if (!leaveBattleButton.activeSelf)
        {
            robotSequenceCounter.gameObject.SetActive(false);
            yield return new WaitForSeconds(sec);
            leaveBattleButton.SetActive(true);
            fightBossButton.SetActive(false);
            robotSequenceCounter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the leave button at once. The sequence counter comes back only after the one-second
    /// check below.
    /// </summary>
    public void DisableLeaveBattleButton()
    {
        leaveBattleButton.SetActive(false);
        StartCoroutine(EnableRobotSequenceCounter());
    }

    /// <summary>
    /// After waiting one second, restores the sequence counter only if neither battle button is
    /// visible, so a button that appeared during the wait keeps the counter hidden.
    /// </summary>
    private IEnumerator EnableRobotSequenceCounter()
    {
        yield return new WaitForSeconds(1f);
        if (!fightBossButton.activeSelf && !leaveBattleButton.activeSelf)
            robotSequenceCounter.gameObject.SetActive(true);
    }

    /// <summary>
    /// During the tutorial step that points at the fight-boss button, the tutorial overlay is shown
    /// before the button itself appears.
    /// </summary>
    public void EnableFightBossButton()
    {
        if (FTUEManager.instance.GetCurrentFTUEState() == FTUEManager.FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON)
            FTUEManager.instance.ShowFightBossButtonFTUE();
        StartCoroutine(ShowFightBossButton(0.5f));
    }

    /// <summary>
    /// Mirrors ShowLeaveBattleButton: it only acts when the button is hidden, shows it after sec
    /// seconds, and hides the leave button and the counter.
    /// </summary>
    private IEnumerator ShowFightBossButton(float sec)
    {
        if (!fightBossButton.activeSelf)
        {
            robotSequenceCounter.gameObject.SetActive(false);
            yield return new WaitForSeconds(sec);
            fightBossButton.SetActive(true);
            leaveBattleButton.SetActive(false);
            robotSequenceCounter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only acts while the button is visible. The counter is brought back unless the Space Ridge
    /// ability is running, since that ability keeps the counter hidden.
    /// </summary>
    public void DisableFightBossButton()
    {
        if (fightBossButton.activeSelf)
        {
            fightBossButton.SetActive(false);
            if (!Ability_SpaceRidge.instance.IsAbilitySpaceRidgeActivated())
                robotSequenceCounter.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the singleton and builds the text pools before any Start method runs, so other objects
    /// can use instance and the pools from their own Start.
    /// </summary>
    void Awake()
    {
        instance = this;
        LoadTapDamageTexts();
        LoadIronEarnTexts();

        fightBossButton.SetActive(false);
        // The integer overload of Random.Range excludes its upper bound, so the first taunt delay
        // is 15 to 39 seconds.
        TIME_DELAY_FOR_TAUNT_ANIMATION = UnityEngine.Random.Range(15, 40);
    }

    /// <summary>
    /// Takes each child of ironEarnTextsParent in order and stores its IronEarnTextAnim component
    /// in the pool.
    /// </summary>
    private void LoadIronEarnTexts()
    {
        int count = ironEarnTextsParent.transform.childCount;
        for (int i = 0; i < count; i++)
            ironEarnTextAnims.Add(ironEarnTextsParent.transform.GetChild(i).gameObject.GetComponent<IronEarnTextAnim>());
    }

    /// <summary>
    /// Shows the text in the current pool slot. If that object is still active from an earlier
    /// call, the text is dropped and the index does not move. For example, with 5 children and
    /// index 4, a successful call shows slot 4 and moves the index to 0.
    /// </summary>
    public void ShowIronEarnTexts(string iron)
    {
        if (!ironEarnTextAnims[ironEarnTextAnimsIndex].gameObject.activeSelf)
        {
            ironEarnTextAnims[ironEarnTextAnimsIndex].txt.text = iron;
            ironEarnTextAnims[ironEarnTextAnimsIndex].gameObject.SetActive(true);

            ironEarnTextAnimsIndex++;
            if (ironEarnTextAnimsIndex >= ironEarnTextAnims.Count)
                ironEarnTextAnimsIndex = 0;
        }
    }

    /// <summary>
    /// Takes each child of tapTextsParent in order and stores its TapDamageTextOnTap component in
    /// the pool.
    /// </summary>
    private void LoadTapDamageTexts()
    {
        int count = tapTextsParent.transform.childCount;
        for (int i = 0; i < count; i++)
            tapDamageTexts.Add(tapTextsParent.transform.GetChild(i).gameObject.GetComponent<TapDamageTextOnTap>());
    }

    /// <summary>
    /// Same ring rule as ShowIronEarnTexts: a busy slot drops the text. A critical hit writes to
    /// criticalTxt and shows redImg, a normal hit writes to normalTxt and hides redImg.
    /// isThisForCriticalDamage is set either way so the text component knows which label is in use.
    /// </summary>
    public void ShowNextTapDamageText(string damage, bool isThisCriticalDamage)
    {
        if (!tapDamageTexts[tapDamageTextsIndex].gameObject.activeSelf)
        {
            if (isThisCriticalDamage)
            {
                tapDamageTexts[tapDamageTextsIndex].isThisForCriticalDamage = true;
                tapDamageTexts[tapDamageTextsIndex].redImg.enabled = true;
                tapDamageTexts[tapDamageTextsIndex].criticalTxt.text = damage;
                tapDamageTexts[tapDamageTextsIndex].criticalTxt.color = Color.white;
            }
            else
            {
                tapDamageTexts[tapDamageTextsIndex].isThisForCriticalDamage = false;
                tapDamageTexts[tapDamageTextsIndex].normalTxt.text = damage;
                tapDamageTexts[tapDamageTextsIndex].redImg.enabled = false;
            }
            tapDamageTexts[tapDamageTextsIndex].gameObject.SetActive(true);

            tapDamageTextsIndex++;
            if (tapDamageTextsIndex >= tapDamageTexts.Count)
                tapDamageTextsIndex = 0;
        }
    }


    /// <summary>
    /// Picks the fight length for the player's level in bands of 50 (0-50, 51-100, up to 451-500).
    /// Level 230, for example, returns BOSS_MEGABOSS_TIMER_LEVEL_201_250.
    /// </summary>
    public int GetBossMegaBossKillTimer()
    {
        #region BOSS_MEGABOSS_TIMER
        if (Player.instance.GetPlayerLevel() >= 0 && Player.instance.GetPlayerLevel() <= 50)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_0_50;
        }
        else if (Player.instance.GetPlayerLevel() >= 51 && Player.instance.GetPlayerLevel() <= 100)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_51_100;
        }
        else if (Player.instance.GetPlayerLevel() >= 101 && Player.instance.GetPlayerLevel() <= 150)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_101_150;
        }
        else if (Player.instance.GetPlayerLevel() >= 151 && Player.instance.GetPlayerLevel() <= 200)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_151_200;
        }
        else if (Player.instance.GetPlayerLevel() >= 201 && Player.instance.GetPlayerLevel() <= 250)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_201_250;
        }
        else if (Player.instance.GetPlayerLevel() >= 251 && Player.instance.GetPlayerLevel() <= 300)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_251_300;
        }
        else if (Player.instance.GetPlayerLevel() >= 301 && Player.instance.GetPlayerLevel() <= 350)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_301_350;
        }
        else if (Player.instance.GetPlayerLevel() >= 351 && Player.instance.GetPlayerLevel() <= 400)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_351_400;
        }
        else if (Player.instance.GetPlayerLevel() >= 401 && Player.instance.GetPlayerLevel() <= 450)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_401_450;
        }
        else if (Player.instance.GetPlayerLevel() >= 451 && Player.instance.GetPlayerLevel() <= 500)
        {
            return BOSS_MEGABOSS_TIMER_LEVEL_451_500;
        }
        // Levels above 500, and negative levels, match no band and also get the 451-500 value.
        return BOSS_MEGABOSS_TIMER_LEVEL_451_500;
        #endregion
    }

    /// <summary>
    /// Gives the XML spelling of each robot id; GetRobotIdFromString is the exact reverse.
    /// </summary>
    public string GetStringFromId(ROBOT_ID id)
    {
        switch (id)
        {
            case ROBOT_ID.MINION_SUMOISTNOODLE:
                return "MINION_SUMOISTNOODLE";
            case ROBOT_ID.MINION_SANDMAN:
                return "MINION_SANDMAN";
            case ROBOT_ID.MINION_BAYONETPETE:
                return "MINION_BAYONETPETE";
            case ROBOT_ID.MINION_COMMUNISTSMASHER:
                return "MINION_COMMUNISTSMASHER";
            case ROBOT_ID.MINION_EXECUTIONER:
                return "MINION_EXECUTIONER";
            case ROBOT_ID.MINION_SUNSHINEGIRL:
                return "MINION_SUNSHINEGIRL";
            case ROBOT_ID.MINION_DRILLER:
                return "MINION_DRILLER";
            case ROBOT_ID.MINION_MAXSTRONG:
                return "MINION_MAXSTRONG";
            case ROBOT_ID.MINION_REDSPARROW:
                return "MINION_REDSPARROW";
            case ROBOT_ID.MINION_GARAMMASALA:
                return "MINION_GARAMMASALA";
            case ROBOT_ID.MINION_COYOTE:
                return "MINION_COYOTE";
            case ROBOT_ID.MINION_CLEAVER:
                return "MINION_CLEAVER";
            case ROBOT_ID.BOSS_SUMOISTNOODLE_SE:
                return "BOSS_SUMOISTNOODLE_SE";
            case ROBOT_ID.BOSS_SANDMAN_SE:
                return "BOSS_SANDMAN_SE";
            case ROBOT_ID.BOSS_BAYONETPETE_SE:
                return "BOSS_BAYONETPETE_SE";
            case ROBOT_ID.BOSS_COMMUNISTSMASHER_SE:
                return "BOSS_COMMUNISTSMASHER_SE";
            case ROBOT_ID.BOSS_EXECUTIONER_SE:
                return "BOSS_EXECUTIONER_SE";
            case ROBOT_ID.BOSS_SUNSHINEGIRL_SE:
                return "BOSS_SUNSHINEGIRL_SE";
            case ROBOT_ID.BOSS_ROSTOMH:
                return "BOSS_ROSTOMH";
            case ROBOT_ID.BOSS_TITAN:
                return "BOSS_TITAN";
            case ROBOT_ID.BOSS_GUNNER:
                return "BOSS_GUNNER";
            case ROBOT_ID.BOSS_CHRISTMASROBOT:
                return "BOSS_CHRISTMASROBOT";
            case ROBOT_ID.BOSS_LIBERTY:
                return "BOSS_LIBERTY";
            case ROBOT_ID.BOSS_XENEA:
                return "BOSS_XENEA";
            case ROBOT_ID.MEGABOSS_GARAMMASALA_SE:
                return "MEGABOSS_GARAMMASALA_SE";
            case ROBOT_ID.MEGABOSS_COYOTE_SE:
                return "MEGABOSS_COYOTE_SE";
            case ROBOT_ID.MEGABOSS_CLEAVER_SE:
                return "MEGABOSS_CLEAVER_SE";
            case ROBOT_ID.MEGABOSS_DRILLER_SE:
                return "MEGABOSS_DRILLER_SE";
            case ROBOT_ID.MEGABOSS_MAXSTRONG_SE:
                return "MEGABOSS_MAXSTRONG_SE";
            case ROBOT_ID.MEGABOSS_REDSPARROW_SE:
                return "MEGABOSS_REDSPARROW_SE";
            case ROBOT_ID.MEGABOSS_STAG:
                return "MEGABOSS_STAG";
            case ROBOT_ID.MEGABOSS_SLICER:
                return "MEGABOSS_SLICER";
            case ROBOT_ID.MEGABOSS_DAGON:
                return "MEGABOSS_DAGON";
            case ROBOT_ID.MEGABOSS_GAMBA:
                return "MEGABOSS_GAMBA";
            case ROBOT_ID.MEGABOSS_LITTLEBOT:
                return "MEGABOSS_LITTLEBOT";
            case ROBOT_ID.MEGABOSS_VIKTOR:
                return "MEGABOSS_VIKTOR";
        }
        // Reached only for ROBOT_ID.NONE or a value outside the enum; it logs an error and returns
        // "NONE".
        Debug.LogError("GetStringFromId - it should not be:" + id);
        return "NONE";
    }

    /// <summary>
    /// Turns a RobotId text from the XML into the enum. The match is exact and case-sensitive.
    /// </summary>
    public ROBOT_ID GetRobotIdFromString(string id)
    {

        switch (id)
        {
            case "MINION_SUMOISTNOODLE":
                return ROBOT_ID.MINION_SUMOISTNOODLE;
            case "MINION_SANDMAN":
                return ROBOT_ID.MINION_SANDMAN;
            case "MINION_BAYONETPETE":
                return ROBOT_ID.MINION_BAYONETPETE;
            case "MINION_COMMUNISTSMASHER":
                return ROBOT_ID.MINION_COMMUNISTSMASHER;
            case "MINION_EXECUTIONER":
                return ROBOT_ID.MINION_EXECUTIONER;
            case "MINION_SUNSHINEGIRL":
                return ROBOT_ID.MINION_SUNSHINEGIRL;
            case "MINION_DRILLER":
                return ROBOT_ID.MINION_DRILLER;
            case "MINION_MAXSTRONG":
                return ROBOT_ID.MINION_MAXSTRONG;
            case "MINION_REDSPARROW":
                return ROBOT_ID.MINION_REDSPARROW;
            case "MINION_GARAMMASALA":
                return ROBOT_ID.MINION_GARAMMASALA;
            case "MINION_COYOTE":
                return ROBOT_ID.MINION_COYOTE;
            case "MINION_CLEAVER":
                return ROBOT_ID.MINION_CLEAVER;
            case "BOSS_SUMOISTNOODLE_SE":
                return ROBOT_ID.BOSS_SUMOISTNOODLE_SE;
            case "BOSS_SANDMAN_SE":
                return ROBOT_ID.BOSS_SANDMAN_SE;
            case "BOSS_BAYONETPETE_SE":
                return ROBOT_ID.BOSS_BAYONETPETE_SE;
            case "BOSS_COMMUNISTSMASHER_SE":
                return ROBOT_ID.BOSS_COMMUNISTSMASHER_SE;
            case "BOSS_EXECUTIONER_SE":
                return ROBOT_ID.BOSS_EXECUTIONER_SE;
            case "BOSS_SUNSHINEGIRL_SE":
                return ROBOT_ID.BOSS_SUNSHINEGIRL_SE;
            case "BOSS_ROSTOMH":
                return ROBOT_ID.BOSS_ROSTOMH;
            case "BOSS_TITAN":
                return ROBOT_ID.BOSS_TITAN;
            case "BOSS_GUNNER":
                return ROBOT_ID.BOSS_GUNNER;
            case "BOSS_CHRISTMASROBOT":
                return ROBOT_ID.BOSS_CHRISTMASROBOT;
            case "BOSS_LIBERTY":
                return ROBOT_ID.BOSS_LIBERTY;
            case "BOSS_XENEA":
                return ROBOT_ID.BOSS_XENEA;
            case "MEGABOSS_GARAMMASALA_SE":
                return ROBOT_ID.MEGABOSS_GARAMMASALA_SE;
            case "MEGABOSS_COYOTE_SE":
                return ROBOT_ID.MEGABOSS_COYOTE_SE;
            case "MEGABOSS_CLEAVER_SE":
                return ROBOT_ID.MEGABOSS_CLEAVER_SE;
            case "MEGABOSS_DRILLER_SE":
                return ROBOT_ID.MEGABOSS_DRILLER_SE;
            case "MEGABOSS_MAXSTRONG_SE":
                return ROBOT_ID.MEGABOSS_MAXSTRONG_SE;
            case "MEGABOSS_REDSPARROW_SE":
                return ROBOT_ID.MEGABOSS_REDSPARROW_SE;
            case "MEGABOSS_STAG":
                return ROBOT_ID.MEGABOSS_STAG;
            case "MEGABOSS_SLICER":
                return ROBOT_ID.MEGABOSS_SLICER;
            case "MEGABOSS_DAGON":
                return ROBOT_ID.MEGABOSS_DAGON;
            case "MEGABOSS_GAMBA":
                return ROBOT_ID.MEGABOSS_GAMBA;
            case "MEGABOSS_LITTLEBOT":
                return ROBOT_ID.MEGABOSS_LITTLEBOT;
            case "MEGABOSS_VIKTOR":
                return ROBOT_ID.MEGABOSS_VIKTOR;
        }
        // Any unknown text logs an error and yields NONE. LoadXML uses the result as a list index,
        // and NONE's value 36 is one past the last robot.
        Debug.LogError("It should not be like that GetRobotIdFromString:" + id);
        return ROBOT_ID.NONE;
    }


    /// <summary>
    /// Called on level-up, after the new level has been saved. Each stored HP and reward is the
    /// value already in PlayerPrefs times a factor, so values compound from level to level. Minion
    /// HP at level 5, for example, is the stored level-4 HP times HM5. If a key is missing, the
    /// getter first seeds it from the base values and that seed is then multiplied here.
    /// </summary>
    public void UpdateRobotsHPAndKillRewards()
    {
        XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");

        int playerLevel = Player.instance.GetPlayerLevel();
        // The level used for the minion factor and the reward XML nodes is capped at 40. The boss
        // factor below uses the real level.
        if (playerLevel >= 40)
        {
            playerLevel = 40;
        }
        float minionMultiplier = 0.0f;
        float bossOrMegaBossMultiplier = 0.0f;
        string value = string.Empty;
        #region HealthMultipliers
        // Levels 1 to 11 each have their own minion factor. A level below 1 matches no branch and
        // leaves the factor at 0, which would make the minion HP 0.
        if (playerLevel == 1)
        {
            minionMultiplier = minionHealthMultiplier1;
        }
        else if (playerLevel == 2)
        {
            minionMultiplier = minionHealthMultiplier2;
        }
        else if (playerLevel == 3)
        {
            minionMultiplier = minionHealthMultiplier3;
        }
        else if (playerLevel == 4)
        {
            minionMultiplier = minionHealthMultiplier4;
        }
        else if (playerLevel == 5)
        {
            minionMultiplier = minionHealthMultiplier5;
        }
        else if (playerLevel == 6)
        {
            minionMultiplier = minionHealthMultiplier6;
        }
        else if (playerLevel == 7)
        {
            minionMultiplier = minionHealthMultiplier7;
        }
        else if (playerLevel == 8)
        {
            minionMultiplier = minionHealthMultiplier8;
        }
        else if (playerLevel == 9)
        {
            minionMultiplier = minionHealthMultiplier9;
        }
        else if (playerLevel == 10)
        {
            minionMultiplier = minionHealthMultiplier10;
        }
        else if (playerLevel == 11)
        {
            minionMultiplier = minionHealthMultiplier11;
        }
        else if (playerLevel > 11 && playerLevel <= 100)
        {
            // Because of the cap at 40, every level from 12 upward uses minionHealthMultiplier100.
            minionMultiplier = minionHealthMultiplier100;
        }
        else if (playerLevel > 100 && playerLevel <= 200)
        {
            minionMultiplier = minionHealthMultiplier200;
        }
        else if (playerLevel > 200 && playerLevel <= 400)
        {
            minionMultiplier = minionHealthMultiplier400;
        }
        else if (playerLevel > 400 && playerLevel <= 600)
        {
            minionMultiplier = minionHealthMultiplier600;
        }
        else if (playerLevel > 600)
        {
            minionMultiplier = minionHealthMultiplier600;
        }

        // Cycles through the ten boss factors by the uncapped level. Level 1 uses BM1, level 10
        // uses BM10, level 11 uses BM1 again, and level 23 uses BM3.
        bossOrMegaBossMultiplier = listBossHealthMultipliers[(Player.instance.GetPlayerLevel() - 1) % listBossHealthMultipliers.Count];
        #endregion

        #region HealthMultiplyAndStore
        // The minion, boss and mega-boss HP are each scaled and written back as decimal strings,
        // which the getters below parse on their next call.
        BigInteger healthMinion = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(GetMinionHPForCurrentLevel(), minionMultiplier);
        PlayerPrefs.SetString("CURRENT_LEVEL_MINION_HP", healthMinion.ToString());

        // Mega-boss HP uses the same boss factor as the boss. There is no separate mega-boss
        // factor.
        BigInteger healthBoss = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(GetBossHPForCurrentLevel(), bossOrMegaBossMultiplier);
        PlayerPrefs.SetString("CURRENT_LEVEL_BOSS_HP", healthBoss.ToString());

        BigInteger healthMegaBoss = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(GetMegaBossHPForCurrentLevel(), bossOrMegaBossMultiplier);
        PlayerPrefs.SetString("CURRENT_LEVEL_MEGABOSS_HP", healthMegaBoss.ToString());
        #endregion
        #region KillRewardMultiplyAndStore
        // Reward factors come from nodes named M and BK plus the capped level, so the XML must
        // have M1..M40 and BK1..BK40. A missing node makes SelectSingleNode return null and the
        // InnerText access throws.
        value = mainNode.SelectSingleNode("M" + playerLevel.ToString()).InnerText;
        float multiplyAmountMinion = float.Parse(value, CultureInfo.InvariantCulture);
        BigInteger minionReward = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(GetMinionKillRewardForCurrentLevel(), multiplyAmountMinion);
        PlayerPrefs.SetString("CURRENT_LEVEL_MINION_KILLREWARD", minionReward.ToString());


        // The BK factor scales both the boss reward and the mega-boss reward below.
        value = mainNode.SelectSingleNode("BK" + playerLevel.ToString()).InnerText;
        float multiplyAmountBoss = float.Parse(value, CultureInfo.InvariantCulture);
        BigInteger warBondReward = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(GetBossKillRewardForCurrentLevel(), multiplyAmountBoss);
        PlayerPrefs.SetString("CURRENT_LEVEL_BOSS_KILLREWARD", warBondReward.ToString());

        BigInteger megaBossReward = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(GetMegaBossKillRewardForCurrentLevel(), multiplyAmountBoss);
        PlayerPrefs.SetString("CURRENT_LEVEL_MEGABOSS_KILLREWARD", megaBossReward.ToString());
        #endregion
    }

    //HP
    public BigInteger GetMinionHPForCurrentLevel()
    {
        // Returns the cached minion HP. On first use, when no key exists, it seeds the cache with
        // BaseValue_MinionHP times HM1 and also stores HM1 in minionHealthMultiplier1.
        if (!PlayerPrefs.HasKey("CURRENT_LEVEL_MINION_HP"))
        {
            XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");
            string value = mainNode.SelectSingleNode("BaseValue_MinionHP").InnerText;
            string multiplier = mainNode.SelectSingleNode("HM1").InnerText;
            minionHealthMultiplier1 = float.Parse(multiplier, CultureInfo.InvariantCulture);
            BigInteger initialHealthOfLevel = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(new BigInteger(value), minionHealthMultiplier1);
            PlayerPrefs.SetString("CURRENT_LEVEL_MINION_HP", initialHealthOfLevel.ToString());
            return initialHealthOfLevel;
        }
        return new BigInteger(PlayerPrefs.GetString("CURRENT_LEVEL_MINION_HP", "0"));
    }
    //REWARDS
    public BigInteger GetMinionKillRewardForCurrentLevel()
    {
        // On first use the reward cache is seeded with BaseValue_MinionKillReward unscaled. Later
        // values only change through UpdateRobotsHPAndKillRewards.
        if (!PlayerPrefs.HasKey("CURRENT_LEVEL_MINION_KILLREWARD"))
        {
            XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");
            string value = mainNode.SelectSingleNode("BaseValue_MinionKillReward").InnerText;
            PlayerPrefs.SetString("CURRENT_LEVEL_MINION_KILLREWARD", value);
            return new BigInteger(value);
        }
        return new BigInteger(PlayerPrefs.GetString("CURRENT_LEVEL_MINION_KILLREWARD", "0"));
    }
    //HP
    public BigInteger GetBossHPForCurrentLevel()
    {
        // On first use the base boss HP is scaled by the boss factor for the current level, so
        // Start must have filled listBossHealthMultipliers before this runs.
        if (!PlayerPrefs.HasKey("CURRENT_LEVEL_BOSS_HP"))
        {
            XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");

            string value = mainNode.SelectSingleNode("BaseValue_BossHP").InnerText;

            float healthMultiplier = listBossHealthMultipliers[(Player.instance.GetPlayerLevel() - 1) % listBossHealthMultipliers.Count];

            BigInteger initialHealthOfLevel = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger(new BigInteger(value), healthMultiplier);
            PlayerPrefs.SetString("CURRENT_LEVEL_BOSS_HP", initialHealthOfLevel.ToString());
            return initialHealthOfLevel;
        }
        return new BigInteger(PlayerPrefs.GetString("CURRENT_LEVEL_BOSS_HP", "0"));
    }
    //REWARDS
    public BigInteger GetBossKillRewardForCurrentLevel()
    {
        // Seeds the boss reward cache with BaseValue_BossKillReward on first use.
        if (!PlayerPrefs.HasKey("CURRENT_LEVEL_BOSS_KILLREWARD"))
        {
            XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");
            string value = mainNode.SelectSingleNode("BaseValue_BossKillReward").InnerText;
            PlayerPrefs.SetString("CURRENT_LEVEL_BOSS_KILLREWARD", value);
            return new BigInteger(value);
        }
        return new BigInteger(PlayerPrefs.GetString("CURRENT_LEVEL_BOSS_KILLREWARD", "0"));
    }
    //HP
    public BigInteger GetMegaBossHPForCurrentLevel()
    {
        // The mega-boss HP seed is the unscaled BaseValue_MegaBossHP, unlike the minion and boss
        // seeds.
        if (!PlayerPrefs.HasKey("CURRENT_LEVEL_MEGABOSS_HP"))
        {
            XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");
            string value = mainNode.SelectSingleNode("BaseValue_MegaBossHP").InnerText;

            PlayerPrefs.SetString("CURRENT_LEVEL_MEGABOSS_HP", value);
            return new BigInteger(value);
        }
        return new BigInteger(PlayerPrefs.GetString("CURRENT_LEVEL_MEGABOSS_HP", "0"));
    }
    //REWARDS
    public BigInteger GetMegaBossKillRewardForCurrentLevel()
    {
        // Seeds the mega-boss reward cache with BaseValue_MegaBossKillReward on first use.
        if (!PlayerPrefs.HasKey("CURRENT_LEVEL_MEGABOSS_KILLREWARD"))
        {
            XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");
            string value = mainNode.SelectSingleNode("BaseValue_MegaBossKillReward").InnerText;
            PlayerPrefs.SetString("CURRENT_LEVEL_MEGABOSS_KILLREWARD", value);
            return new BigInteger(value);
        }
        return new BigInteger(PlayerPrefs.GetString("CURRENT_LEVEL_MEGABOSS_KILLREWARD", "0"));
    }

    /// <summary>
    /// Reads the general game XML: each Robot entry sets its robot's unlock level and title, and
    /// the remaining nodes set the attack chances, the attack delay and the ten boss-timer bands.
    /// Start calls it before anything spawns, because the robot pickers filter on unlock level.
    /// </summary>
    private void LoadXML()
    {
        XmlNode mainNode = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData");
        //Robot
        XmlNodeList groups = mainNode.SelectNodes("Robot");
        foreach (XmlNode node in groups)
        {

            // The enum value is used as the index into robotsList, so the list must be ordered
            // exactly as ROBOT_ID. An unknown id gives NONE (36) and the index is out of range.
            RobotsManager.ROBOT_ID id = GetRobotIdFromString(node.SelectSingleNode("RobotId").InnerText);
            Robot robot = robotsList[(int)id];
            robot.SetUnlockAtLevel(int.Parse(node.SelectSingleNode("UnlockAtLevel").InnerText));
            robot.SetTitle(node.SelectSingleNode("RobotName").InnerText);
        }

        // int.Parse uses the current culture. These nodes hold whole numbers, so the culture
        // setting does not affect them.
        MINION_ATTACK_PROB_IN_PERCENT = int.Parse(mainNode.SelectSingleNode("MinionAttackChance").InnerText);
        BOSS_ATTACK_PROB_IN_PERCENT = int.Parse(mainNode.SelectSingleNode("BossAttackChance").InnerText);
        BOSS_ATTACK_DELAY = int.Parse(mainNode.SelectSingleNode("BossAttackDelay").InnerText) * 60;
        #region BOSS_MEGABOSS_TIMER
        // Each timer band is stored as a child Val element under a node that has the same name as
        // the field.
        BOSS_MEGABOSS_TIMER_LEVEL_0_50 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_0_50").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_51_100 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_51_100").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_101_150 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_101_150").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_151_200 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_151_200").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_201_250 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_201_250").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_251_300 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_251_300").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_301_350 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_301_350").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_351_400 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_351_400").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_401_450 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_401_450").SelectSingleNode("Val").InnerText);

        BOSS_MEGABOSS_TIMER_LEVEL_451_500 = int.Parse(mainNode.SelectSingleNode("BOSS_MEGABOSS_TIMER_LEVEL_451_500").SelectSingleNode("Val").InnerText);
        #endregion
    }

    /// <summary>
    /// Rewrites Resources/Test.xml under the project data folder with elements Level_1 to Level_99,
    /// each holding a child C set to 4. If the file does not exist, it does nothing.
    /// </summary>
    public void WriteToXml()
    {
        string path = Application.dataPath + "/Resources/Test.xml";
        XmlDocument xDoc = new XmlDocument();
        if (File.Exists(path))
        {
            xDoc.Load(path);
            XmlElement root = xDoc.DocumentElement;
            // RemoveAll clears the root's children and attributes first, so each run replaces the
            // content instead of appending to it.
            root.RemoveAll();

            for (int i = 1; i < 100; i++)
            {
                XmlElement levelElem = xDoc.CreateElement("Level_" + i);
                XmlElement ironElem = xDoc.CreateElement("C");
                ironElem.InnerText = "" + 4;
                levelElem.AppendChild(ironElem);
                root.AppendChild(levelElem);
            }
            xDoc.Save(path);
        }
    }

    /// <summary>
    /// Picks a minion that is unlocked at the current level and is not the previous robot, so the
    /// same minion never appears twice in a row. At least one such minion must exist; with an empty
    /// list the modulo divides by zero.
    /// </summary>
    ROBOT_ID GenerateMinion(RobotsManager.ROBOT_ID previousRobotId)
    {
        List<Robot> list = new List<Robot>();

        for (int i = 0; i < robotsList.Count; i++)
        {
            if (robotsList[i].GetId() != previousRobotId && robotsList[i].GetRobotType() == ROBOT_TYPE.MINION
                && robotsList[i].GetUnlockAtLevel() <= Player.instance.GetPlayerLevel())
            {
                list.Add(robotsList[i]);
            }
        }
        // A number from 0 to 2344 reduced modulo the candidate count. With 7 candidates and rand
        // 100, for example, it picks index 2.
        int rand = UnityEngine.Random.Range(0, 2345);
        int indexOfRandomMinionFromList = rand % list.Count;
        return list[indexOfRandomMinionFromList].GetId();
    }

    /// <summary>
    /// Same filter as GenerateMinion for bosses. Random.Range(0, count) gives 0 to count-1; with no
    /// candidates it gives 0 and the list index throws.
    /// </summary>
    public ROBOT_ID GenerateBoss(ROBOT_ID previousRobotId)
    {
        List<Robot> list = new List<Robot>();

        for (int i = 0; i < robotsList.Count; i++)
        {
            if (robotsList[i].GetId() != previousRobotId && robotsList[i].GetRobotType() == ROBOT_TYPE.BOSS
                && robotsList[i].GetUnlockAtLevel() <= Player.instance.GetPlayerLevel())
            {
                list.Add(robotsList[i]);
            }
        }

        int count = list.Count;
        int index = UnityEngine.Random.Range(0, count);
        return list[index].GetId();
    }

    /// <summary>
    /// Same selection for mega bosses, with the same requirement that at least one unlocked mega
    /// boss other than the previous one exists.
    /// </summary>
    public ROBOT_ID GenerateMegaBoss(ROBOT_ID previousRobotId)
    {
        List<Robot> list = new List<Robot>();
        for (int i = 0; i < robotsList.Count; i++)
        {
            if (robotsList[i].GetId() != previousRobotId && robotsList[i].GetRobotType() == ROBOT_TYPE.MEGA_BOSS
                && robotsList[i].GetUnlockAtLevel() <= Player.instance.GetPlayerLevel())
            {
                list.Add(robotsList[i]);
            }
        }
        int count = list.Count;
        int index = UnityEngine.Random.Range(0, count);
        return list[index].GetId();
    }

    /// <summary>
    /// Position in robotsSequence of the robot on screen. -1, the default, means no robot has been
    /// placed yet, so the first advance lands on 0. -99 means the player is parked on minions after
    /// a failed or abandoned boss fight.
    /// </summary>
    public int GetRobotSequenceIndex()
    {
        return PlayerPrefs.GetInt("ROBOT_SEQUENCE_INDEX", -1);
    }

    public void SetRobotSequenceIndex(int index)
    {
        PlayerPrefs.SetInt("ROBOT_SEQUENCE_INDEX", index);
    }

    /// <summary>
    /// Looks one slot ahead without changing the saved index. It is false while parked at -99 and
    /// false at the last slot (59), where the next advance wraps to a minion.
    /// </summary>
    public bool IsNextRobotBoss()
    {
        if (GetRobotSequenceIndex() == -99)
        {
            return false;
        }

        if (GetRobotSequenceIndex() + 1 < robotsSequence.Length)
        {
            ROBOT_TYPE type = robotsSequence[GetRobotSequenceIndex() + 1];
            if (type == ROBOT_TYPE.BOSS || type == ROBOT_TYPE.MEGA_BOSS)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Advances the saved index and returns the type at the new slot. While parked at -99 the index
    /// is not advanced: a minion is returned and the fight-boss button is shown again.
    /// </summary>
    ROBOT_TYPE GetNextRobotType()
    {
        if (GetRobotSequenceIndex() == -99)
        {
            EnableFightBossButton();
            return ROBOT_TYPE.MINION;
        }
        SetRobotSequenceIndex(GetRobotSequenceIndex() + 1);
        // Stepping past the end, as after the mega boss at 59, restarts at 50. From then on the
        // game loops over the last block: nine minions, then the mega boss.
        if (GetRobotSequenceIndex() >= robotsSequence.Length)
            SetRobotSequenceIndex(50);
        ROBOT_TYPE type = robotsSequence[GetRobotSequenceIndex()];
        return type;
    }
    RobotsManager.ROBOT_ID nextRobotId = RobotsManager.ROBOT_ID.NONE;
    /// <summary>
    /// Turns the next sequence type into a concrete robot id. For a boss slot reached through the
    /// fight-boss path (generateBoss true), only the button is hidden. Reaching it by normal
    /// progression runs TasksOnBossAvailable for analytics, tags and quest progress.
    /// </summary>
    ROBOT_ID GetNextRobotId(RobotsManager.ROBOT_ID previousRobotId, bool generateBoss = false)
    {
        ROBOT_TYPE type = GetNextRobotType();
        if (type == ROBOT_TYPE.MINION)
        {
            return GenerateMinion(previousRobotId);
        }
        else if (type == ROBOT_TYPE.BOSS)
        {
            if (generateBoss)
            {
                DisableFightBossButton();
                return GenerateBoss(previousRobotId);
            }
            else
            {
                TasksOnBossAvailable();
                return GenerateBoss(previousRobotId);
            }
        }
        else if (type == ROBOT_TYPE.MEGA_BOSS)
        {
            if (generateBoss)
            {
                DisableFightBossButton();
                return GenerateMegaBoss(previousRobotId);
            }
            else
            {
                TasksOnBossAvailable();
                return GenerateMegaBoss(previousRobotId);
            }
        }

        return GenerateMinion(previousRobotId);
    }

    /// <summary>
    /// Refreshes the level labels and switches the UI between minion mode and the boss countdown.
    /// The previous-level label is blank at level 1.
    /// </summary>
    private void UpdateUIItemsAsPerRobot(ROBOT_TYPE type)
    {
        currentPlayerLevelText.text = "" + Player.instance.GetPlayerLevel();
        nextPlayerLevelText.text = "" + (Player.instance.GetPlayerLevel() + 1);
        if (Player.instance.GetPlayerLevel() - 1 >= 1)
        {
            previousPlayerLevelText.text = "" + (Player.instance.GetPlayerLevel() - 1);
        }
        else
        {
            previousPlayerLevelText.text = string.Empty;
        }
        //TAPTOATTACK BUTTON
        if (type == ROBOT_TYPE.MINION)
        {
            // Minions turn off the countdown, the flames and the timer widgets.
            bossFightText.gameObject.SetActive(false);
            isThisBossOrMegaBoss = false;
            flamesHeatForBoss.SetActive(false);
            bossAndMegaBossTimerText.gameObject.SetActive(false);
            bossAndMegaBossTimerBar.SetActive(false);
        }
        else if (type == ROBOT_TYPE.BOSS)
        {
            // The timer widgets and the leave button only show when Space Ridge is off. Update
            // also skips the countdown while Space Ridge is active, so Space Ridge bosses have no
            // time limit.
            isThisBossOrMegaBoss = true;
            ResetBossTimerLeftVars();
            FTUEManager.instance.toughGuyText.SetActive(false);
            if (!Ability_SpaceRidge.instance.IsAbilitySpaceRidgeActivated())
            {
                EnableLeaveBattleButton();
                bossAndMegaBossTimerBar.SetActive(true);
                bossAndMegaBossTimerText.gameObject.SetActive(true);
            }
            else
            {
                bossAndMegaBossTimerBar.SetActive(false);
                bossAndMegaBossTimerText.gameObject.SetActive(false);
                bossAndMegaBossTimerText.gameObject.SetActive(false);
            }
            // The fight length is fixed when the boss appears. The full value is kept for the fill
            // ratio of the timer bar.
            bossOrMegaBossTimer = GetBossMegaBossKillTimer();
            bossOrMegaBossTimerFull = bossOrMegaBossTimer;
            bossFightText.gameObject.SetActive(true);
            // The tough-guy message only plays for the very first boss the player ever meets,
            // tracked by the IS_THIS_FIRST_BOSS preference.
            if (PlayerPrefs.GetInt("IS_THIS_FIRST_BOSS", 0) == 0)
            {
                bossFightText.gameObject.SetActive(true);
                StartCoroutine(ShowToughGuyText());
                PlayerPrefs.SetInt("IS_THIS_FIRST_BOSS", 1);
            }
        }
        else if (type == ROBOT_TYPE.MEGA_BOSS)
        {
            // The mega-boss path resets the timer the same way as the boss path but never plays
            // the first-boss message.
            FTUEManager.instance.toughGuyText.SetActive(false);
            bossFightText.gameObject.SetActive(false);
            isThisBossOrMegaBoss = true;
            ResetBossTimerLeftVars();
            bossOrMegaBossTimer = GetBossMegaBossKillTimer();
            bossOrMegaBossTimerFull = bossOrMegaBossTimer;
            if (!Ability_SpaceRidge.instance.IsAbilitySpaceRidgeActivated())
            {
                EnableLeaveBattleButton();
                bossAndMegaBossTimerBar.SetActive(true);
                bossAndMegaBossTimerText.gameObject.SetActive(true);
            }
            else
            {
                bossAndMegaBossTimerBar.SetActive(false);
                bossAndMegaBossTimerText.gameObject.SetActive(false);
                bossAndMegaBossTimerText.gameObject.SetActive(false);
            }
            bossFightText.gameObject.SetActive(true);
        }
        bossFightText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the tutorial message, then after two seconds starts its slide-out tween.
    /// </summary>
    IEnumerator ShowToughGuyText()
    {
        FTUEManager.instance.toughGuyText.SetActive(true);
        yield return new WaitForSeconds(2f);
        FTUEManager.instance.toughGuyText.GetComponent<TweenForFTUEBoxes>().SlideBackToRightSide();
    }
    //FIGHT BOSS BUTTON
    public void FightBossButtonPressed()
    {
        // While the tutorial locks the screen, only the tutorial step for this button may press
        // it, and that press also closes the tutorial overlay.
        if (FTUEManager.instance.IsScreenLocked())
        {
            if (FTUEManager.instance.GetCurrentFTUEState() == FTUEManager.FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON)
            {
                FTUEManager.instance.HideFightBossButtonFTUE();
            }
            else
            {
                return;
            }
        }

        // EnableFightBoss runs before the analytics and tag updates below, and it sends a "true"
        // tag for the current boss number.
        SoundManager.instance.PlayButtonClickSFX();
        EnableFightBoss();

        sbFightBoss.Remove(0, sbFightBoss.Length);
        sbFightBoss.Append("BossFightAttemptsPerLevel" + ":" + "Level_" + Player.instance.GetPlayerLevel() + ":" + "FightBossPressed");
        sbFightBoss.Append(Player.instance.GetPlayerLevel().ToString());
        AnalyticsManager.instance.LogDesignEvent(sbFightBoss.ToString());

        sb.Remove(0, sb.Length);
        sb.Append("BossFightResult" + ":" + "Level_");
        sb.Append(Player.instance.GetPlayerLevel().ToString());
        sb.Append(":");
        sb.Append("PressedFightBoss");
        AnalyticsManager.instance.LogDesignEvent(sb.ToString());

        //OneSignal tags
        OneSignalManager.SendTag("FirstBossAvailable", "false");
        // These lines set all three boss-available tags back to false. The counter then moves from
        // 1 to 2, 2 to 3, or 3 to 4; at 4 and above it stays where it is.
        OneSignalManager.SendTag("SecondBossAvailable", "false");
        OneSignalManager.SendTag("ThirdBossAvailable", "false");

        #region ONESIGNAL BOSS TRACK
        if (GetBossNumberForOneSignal() == 1)
        {
            SetBossNumberForOneSignal(GetBossNumberForOneSignal() + 1);
        }
        else if (GetBossNumberForOneSignal() == 2)
        {
            SetBossNumberForOneSignal(GetBossNumberForOneSignal() + 1);
        }
        else if (GetBossNumberForOneSignal() == 3)
        {
            SetBossNumberForOneSignal(GetBossNumberForOneSignal() + 1);
        }
        #endregion


    }
    /// <summary>
    /// Runs when normal progression reaches a boss slot. It logs the same events as pressing the
    /// fight-boss button, advances the boss number, counts a fight-boss quest step, and then marks
    /// the boss for the new number as available. For example, number 1 becomes 2 and
    /// SecondBossAvailable is set to true.
    /// </summary>
    private void TasksOnBossAvailable()
    {
        sbFightBoss.Remove(0, sbFightBoss.Length);
        sbFightBoss.Append("BossFightAttemptsPerLevel" + ":" + "Level_" + Player.instance.GetPlayerLevel() + ":" + "FightBossPressed");
        sbFightBoss.Append(Player.instance.GetPlayerLevel().ToString());
        AnalyticsManager.instance.LogDesignEvent(sbFightBoss.ToString());

        sb.Remove(0, sb.Length);
        sb.Append("BossFightResult" + ":" + "Level_");
        sb.Append(Player.instance.GetPlayerLevel().ToString());
        sb.Append(":");
        sb.Append("PressedFightBoss");
        AnalyticsManager.instance.LogDesignEvent(sb.ToString());

        //OneSignal tags
        OneSignalManager.SendTag("FirstBossAvailable", "false");
        OneSignalManager.SendTag("SecondBossAvailable", "false");
        OneSignalManager.SendTag("ThirdBossAvailable", "false");

        #region ONESIGNAL BOSS TRACK
        if (GetBossNumberForOneSignal() == 1)
        {
            SetBossNumberForOneSignal(GetBossNumberForOneSignal() + 1);
        }
        else if (GetBossNumberForOneSignal() == 2)
        {
            SetBossNumberForOneSignal(GetBossNumberForOneSignal() + 1);
        }
        else if (GetBossNumberForOneSignal() == 3)
        {
            SetBossNumberForOneSignal(GetBossNumberForOneSignal() + 1);
        }
        #endregion

        // Happens after the number was advanced, so from number 3 the new value is 4 and no
        // availability tag is set to true.
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_FIGHT_BOSS);
        #region ONESIGNAL BOSS TRACK
        if (GetBossNumberForOneSignal() == 1)
        {
            OneSignalManager.SendTag("FirstBossAvailable", "true");
        }
        else if (GetBossNumberForOneSignal() == 2)
        {
            OneSignalManager.SendTag("SecondBossAvailable", "true");
        }
        else if (GetBossNumberForOneSignal() == 3)
        {
            OneSignalManager.SendTag("ThirdBossAvailable", "true");
        }
        #endregion
    }
    /// <summary>
    /// Starts a boss fight on demand by moving the saved index to the slot just before the next
    /// boss, then swapping robots with generateBoss set.
    /// </summary>
    public void EnableFightBoss()
    {
        DisableFightBossButton();
        EnableLeaveBattleButton();
        // The appearance counter stops at 6. Each value maps to the slot before a boss: 1 gives 8
        // (boss at 9), 2 gives 18, and so on up to 6, which gives 58 (mega boss at 59).
        if (GetBossAppearanceCounter() < 6)
        {
            SetBossAppearanceCounter(GetBossAppearanceCounter() + 1);
        }
        if (GetBossAppearanceCounter() == 1)
        {
            SetRobotSequenceIndex(8);
        }
        else if (GetBossAppearanceCounter() == 2)
        {
            SetRobotSequenceIndex(18);
        }
        else if (GetBossAppearanceCounter() == 3)
        {
            SetRobotSequenceIndex(28);
        }
        else if (GetBossAppearanceCounter() == 4)
        {
            SetRobotSequenceIndex(38);
        }
        else if (GetBossAppearanceCounter() == 5)
        {
            SetRobotSequenceIndex(48);
        }
        else if (GetBossAppearanceCounter() == 6)
        {
            SetRobotSequenceIndex(58);
        }
        // removeToLeft is true, so the minion being replaced gives no reward. The swap is skipped
        // if another one is already under way.
        instance.GetNewRobot(true, true);
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_FIGHT_BOSS);
        #region ONESIGNAL BOSS TRACK
        // Marks the boss for the current boss number as available.
        if (GetBossNumberForOneSignal() == 1)
        {
            OneSignalManager.SendTag("FirstBossAvailable", "true");
        }
        else if (GetBossNumberForOneSignal() == 2)
        {
            OneSignalManager.SendTag("SecondBossAvailable", "true");
        }
        else if (GetBossNumberForOneSignal() == 3)
        {
            OneSignalManager.SendTag("ThirdBossAvailable", "true");
        }
        #endregion
    }

    /// <summary>
    /// Which of the first three bosses the OneSignalManager tags refer to. It starts at 1 and stops
    /// advancing after 4.
    /// </summary>
    public int GetBossNumberForOneSignal()
    {
        return PlayerPrefs.GetInt("BossNumberForOneSignal", 1);
    }
    public void SetBossNumberForOneSignal(int num)
    {
        PlayerPrefs.SetInt("BossNumberForOneSignal", num);
    }
    /// <summary>
    /// Space Ridge version of EnableFightBoss: it moves the index to the slot before the next boss
    /// and swaps with generateBoss set, but shows no leave button and sends no availability tags.
    /// </summary>
    public void EnableSpaceRidge()
    {
        DisableFightBossButton();
        // The counter stays hidden for as long as the ability runs; EndSpaceRidgeAbility shows it
        // again.
        robotSequenceCounter.gameObject.SetActive(false);
        if (GetBossAppearanceCounter() < 6)
        {
            SetBossAppearanceCounter(GetBossAppearanceCounter() + 1);
        }
        if (GetBossAppearanceCounter() == 1)
        {
            SetRobotSequenceIndex(8);
        }
        else if (GetBossAppearanceCounter() == 2)
        {
            SetRobotSequenceIndex(18);
        }
        else if (GetBossAppearanceCounter() == 3)
        {
            SetRobotSequenceIndex(28);
        }
        else if (GetBossAppearanceCounter() == 4)
        {
            SetRobotSequenceIndex(38);
        }
        else if (GetBossAppearanceCounter() == 5)
        {
            SetRobotSequenceIndex(48);
        }
        else if (GetBossAppearanceCounter() == 6)
        {
            SetRobotSequenceIndex(58);
        }
        instance.GetNewRobot(true, true);
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_FIGHT_BOSS);
    }

    /// <summary>
    /// How many boss fights have been started since the last timeout or leave. EnableFightBoss and
    /// EnableSpaceRidge use it to choose which boss slot comes next.
    /// </summary>
    private int GetBossAppearanceCounter()
    {
        return PlayerPrefs.GetInt("BOSS_APPEARANCE_COUNTER", 0);
    }
    private void SetBossAppearanceCounter(int num)
    {
        PlayerPrefs.SetInt("BOSS_APPEARANCE_COUNTER", num);
    }

    /// <summary>
    /// When the ability ends, the boss countdown is cleared and the current robot is removed to the
    /// left without a reward. The next robot comes from wherever the saved index now points.
    /// </summary>
    public void EndSpaceRidgeAbility()
    {
        robotSequenceCounter.gameObject.SetActive(true);
        isThisBossOrMegaBoss = false;

        // Not marked as a boss request, so the next robot follows normal sequence progression.
        GetNewRobot(true);
    }

    //LEAVE BATTLE BUTTON
    public void LeaveBattleButtonPressed()
    {
        // Leaving parks the sequence at -99 and resets the appearance counter to 0, so the next
        // fight-boss press starts again from the first boss slot (index 8).
        leaveBattleButton.SetActive(false);
        SetRobotSequenceIndex(-99);
        SetBossAppearanceCounter(0);
        EnableFightBossButton();
        // The boss leaves to the left with no reward and no kill counted. Because the index is
        // parked, the replacement is a minion.
        GetNewRobot(true, false);
        QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_LEAVE_BOSS_FIGHT);

        sb.Remove(0, sb.Length);
        sb.Append("BossFightResult" + ":" + "Level_");
        sb.Append(Player.instance.GetPlayerLevel().ToString());
        sb.Append(":");
        sb.Append("PressedFightBoss" + ":" + "LeftBossFight");
        AnalyticsManager.instance.LogDesignEvent(sb.ToString());
        SoundManager.instance.PlayButtonClickSFX();
    }

    //Robot
    public void GenerateRobot(RobotsManager.ROBOT_ID previousRobotId = ROBOT_ID.NONE, bool generateBoss = false)
    {

        // The health bar and counter are turned on the first time a robot is generated, in case
        // they start hidden.
        if (!healthBarFull.activeSelf)
        {
            healthBarFull.SetActive(true);
            robotSequenceCounter.gameObject.SetActive(true);
        }

        // This call advances the saved sequence index, so GenerateRobot must run exactly once per
        // robot shown.
        RobotsManager.ROBOT_ID activeRobotId = GetNextRobotId(previousRobotId, generateBoss);
        // Enables the first child of the chosen robot's transform before Init runs.
        robotsList[(int)activeRobotId].transform.GetChild(0).gameObject.SetActive(true);

        activeRobot = robotsList[(int)activeRobotId];
        activeRobot.Init();

        MenuController.instance.robotName.text = activeRobot.GetTitle();
        if (Ability_Chocolate.instance.IsChocolateAbilityActivated())
        {
            Ability_Chocolate.instance.CalculateNewRewardAmount();
        }

        // While parked at -99 the counter text is left as it was, since a negative index cannot be
        // used on the array.
        if (GetRobotSequenceIndex() >= 0)
            robotSequenceCounter.text = robotsSequenceCounter[GetRobotSequenceIndex()];

        UpdateRobotHPOnScreen(activeRobot.GetHealth_String());
        UpdateUIItemsAsPerRobot(activeRobot.GetRobotType());

        isNewRobotOnTheway = false;
        // Saves to the cloud after each new robot, except at level 1.
        if (Player.instance.GetPlayerLevel() > 1)
        {
            GPGSManager.instance.UploadToCloud();
        }
    }

    /// <summary>
    /// Spawns the first robot of the session and replays progress made while the game was closed.
    /// </summary>
    IEnumerator GetFirstRobot()
    {
        // Waits two frames, so the spawn and the reads of other managers happen after their first
        // frame has run.
        yield return null;
        yield return null;

        // Without a saved PLAYER_NAME no robot is generated here, though the bonus check still
        // runs.
        if (PlayerPrefs.HasKey("PLAYER_NAME"))
        {
            lastLeaderHitTime = Time.time;
            // NEXT_BOSS_TIME is read once and then deleted after the spawn. If that time has
            // already passed, the player starts parked on minions (-99).
            if (PlayerPrefs.HasKey("NEXT_BOSS_TIME"))
            {
                DateTime nextBossTime = Convert.ToDateTime(PlayerPrefs.GetString("NEXT_BOSS_TIME"));
                if (nextBossTime < DateTime.Now)
                {
                    SetRobotSequenceIndex(-99);
                }
                else
                {
                    // Offline progress is the soldiers' total DPS times the seconds since
                    // LAST_GAME_TIME, minus the health the saved robot still had. Each remaining
                    // minion's worth advances the index by one, at most 10 times. For example, DPS
                    // 100 for 60 seconds gives 6000; minus 1000 saved health leaves 5000; with
                    // minion HP 2000 the loop advances three times (3000, 1000, -1000) and then
                    // stops.
                    DateTime lastGameTime = Convert.ToDateTime(PlayerPrefs.GetString("LAST_GAME_TIME"));
                    TimeSpan ts = DateTime.Now - lastGameTime;
                    // Convert.ToInt32 rounds the seconds to a whole number. The result is passed
                    // through a string because the BigInteger is built from text.
                    BigInteger totalHealth = SoldiersManager.instance.GetSoldiersTotalDPS() * new BigInteger(Convert.ToInt32(ts.TotalSeconds).ToString());
                    totalHealth = totalHealth - new BigInteger(PlayerPrefs.GetString("CURR_ROBOT_HEALTH", "0"));
                    for (int i = 0; i < 10; i++)
                    {
                        if (totalHealth > 0)
                        {
                            totalHealth = totalHealth - instance.GetMinionHPForCurrentLevel();
                            SetRobotSequenceIndex(GetRobotSequenceIndex() + 1);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // GenerateRobot advances the index once more, so the first robot shown is the one
                // after the last slot skipped offline.
                GenerateRobot(ROBOT_ID.NONE);
                PlayerPrefs.DeleteKey("NEXT_BOSS_TIME");
            }
            else
            {
                GenerateRobot(ROBOT_ID.NONE, false);
            }
        }


        BonusManager.instance.CheckForBonus();
    }
    /// <summary>
    /// Order matters: LoadXML sets the unlock levels and timers, the multipliers and the boss list
    /// are filled next, and only then is the first spawn scheduled, because HP lookups index
    /// listBossHealthMultipliers.
    /// </summary>
    void Start()
    {
        LoadXML();

        string value = string.Empty;
        // All factors are parsed with the invariant culture, so the XML must use a dot as the
        // decimal separator whatever the device locale.
        XmlNode mainNode = GeneralManager.instance.xmlDocRobotHpAndRewards.SelectSingleNode("RobotHPAndReward");
        value = mainNode.SelectSingleNode("HM1").InnerText;
        minionHealthMultiplier1 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM2").InnerText;
        minionHealthMultiplier2 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM3").InnerText;
        minionHealthMultiplier3 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM4").InnerText;
        minionHealthMultiplier4 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM5").InnerText;
        minionHealthMultiplier5 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM6").InnerText;
        minionHealthMultiplier6 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM7").InnerText;
        minionHealthMultiplier7 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM8").InnerText;
        minionHealthMultiplier8 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM9").InnerText;
        minionHealthMultiplier9 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM10").InnerText;
        minionHealthMultiplier10 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM11").InnerText;
        minionHealthMultiplier11 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM100").InnerText;
        minionHealthMultiplier100 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM200").InnerText;
        minionHealthMultiplier200 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM400").InnerText;
        minionHealthMultiplier400 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("HM600").InnerText;
        minionHealthMultiplier600 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM1").InnerText;
        bossHealthMultiplier1 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM2").InnerText;
        bossHealthMultiplier2 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM3").InnerText;
        bossHealthMultiplier3 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM4").InnerText;
        bossHealthMultiplier4 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM5").InnerText;
        bossHealthMultiplier5 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM6").InnerText;
        bossHealthMultiplier6 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM7").InnerText;
        bossHealthMultiplier7 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM8").InnerText;
        bossHealthMultiplier8 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM9").InnerText;
        bossHealthMultiplier9 = float.Parse(value, CultureInfo.InvariantCulture);

        value = mainNode.SelectSingleNode("BM10").InnerText;
        bossHealthMultiplier10 = float.Parse(value, CultureInfo.InvariantCulture);

        // Order matters: the list position is (level - 1) mod 10, so BM1 must come first.
        listBossHealthMultipliers.Add(bossHealthMultiplier1);
        listBossHealthMultipliers.Add(bossHealthMultiplier2);
        listBossHealthMultipliers.Add(bossHealthMultiplier3);
        listBossHealthMultipliers.Add(bossHealthMultiplier4);
        listBossHealthMultipliers.Add(bossHealthMultiplier5);
        listBossHealthMultipliers.Add(bossHealthMultiplier6);
        listBossHealthMultipliers.Add(bossHealthMultiplier7);
        listBossHealthMultipliers.Add(bossHealthMultiplier8);
        listBossHealthMultipliers.Add(bossHealthMultiplier9);
        listBossHealthMultipliers.Add(bossHealthMultiplier10);


        StartCoroutine(GetFirstRobot());
    }

    /// <summary>
    /// Plays the hit reaction only while the robot is attached and no swap is under way.
    /// </summary>
    public void ShowHitAnimation()
    {
        if (activeRobot.GetIsRobotAttached() && !isNewRobotOnTheway)
        {
            activeRobot.Hit();
        }
    }

    /// <summary>
    /// For each soldier unlocked at the current level whose id has no _IsHired preference set,
    /// sends an Unlocked_Unhired_ tag named after the soldier's title. This method only sets such
    /// tags to true.
    /// </summary>
    private void UpdateUnlockedAndUnhiredSoldiersTags()
    {
        int count = SoldiersManager.instance.soldiersList.Count;
        for (int i = 0; i < count; i++)
        {
            if (Player.instance.GetPlayerLevel() >= SoldiersManager.instance.soldiersList[i].GetUnlockAtLevel())
            {
                string id = SoldiersManager.instance.GetSoldierIdString(SoldiersManager.instance.soldiersList[i].GetId());
                if (PlayerPrefs.GetInt(id + "_IsHired", 0) == 0)
                {
                    OneSignalManager.SendTag("Unlocked_Unhired_" + SoldiersManager.instance.soldiersList[i].GetTitle(), "true");
                }
            }
        }
    }
    /// <summary>
    /// Minions killed during the current level, starting at 1. It is only used to number the
    /// analytics events and is reset to 1 on level-up.
    /// </summary>
    public int GetKilledMinionCount()
    {
        return PlayerPrefs.GetInt("KilledMinionCount", 1);
    }
    public void SetKilledMinionCount(int count)
    {
        PlayerPrefs.SetInt("KilledMinionCount", count);
    }
    /// <summary>
    /// Applies damage to the active robot. SubtractFromHealth returns the new health text, or "-1"
    /// once the robot is dead. On death, minions only log analytics, while bosses and mega bosses
    /// raise the player level and refresh everything that depends on it. Either way a new robot is
    /// requested afterwards.
    /// </summary>
    public void ReduceHealthOnAttack(BigInteger damage)
    {
        if (activeRobot.GetIsRobotAttached() && !isNewRobotOnTheway)
        {
            newRobotHealth = activeRobot.SubtractFromHealth(damage);
            // The label and bar are only updated while health is still above zero.
            if (!newRobotHealth.Equals(negative))
            {
                if (activeRobot.GetHealth_BigInteger() > 0)
                    UpdateRobotHPOnScreen(newRobotHealth);
            }
            else
            {
                // Each minion kill posts "Minion N Killed" with the running count and then
                // increments it.
                if (instance.activeRobot.GetRobotType() == ROBOT_TYPE.MINION)
                {
                    #region ANALYTICS
                    //KilledMinionCount
                    sb.Remove(0, sb.Length);
                    sb.Append("MinionsKilledPerLevel" + ":" + "MinionsKilledInLevel_");
                    sb.Append(Player.instance.GetPlayerLevel().ToString());
                    sb.Append(":");
                    sb.Append("Minion ");
                    sb.Append(GetKilledMinionCount());
                    sb.Append(" Killed");
                    AnalyticsManager.instance.LogDesignEvent(sb.ToString());
                    SetKilledMinionCount(GetKilledMinionCount() + 1);
                    #endregion
                }
                else if (instance.activeRobot.GetRobotType() == ROBOT_TYPE.BOSS || instance.activeRobot.GetRobotType() == ROBOT_TYPE.MEGA_BOSS)
                {
                    // Closes the progression event for the old level before the level is raised,
                    // then opens one for the new level.
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level_" + Player.instance.GetPlayerLevel());
                    sb.Remove(0, sb.Length);
                    sb.Append("BossFightResult" + ":" + "Level_");
                    sb.Append(Player.instance.GetPlayerLevel().ToString());
                    sb.Append(":");
                    sb.Append("PressedFightBoss" + ":" + "KilledBoss");
                    AnalyticsManager.instance.LogDesignEvent(sb.ToString());


                    // The level must be raised before the unlock checks and
                    // UpdateRobotsHPAndKillRewards, because they read the new level.
                    Player.instance.SetPlayerLevel(Player.instance.GetPlayerLevel() + 1);
                    SetKilledMinionCount(1);

                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level_" + Player.instance.GetPlayerLevel());
                    SoldiersManager.instance.CalculateTotalUnlockedSoldiers();
                    SoldiersManager.instance.UpdateSolidersCountOnBarracksButton();
                    MenuController.instance.CheckForFTUEMessageOnSoldierUnlocked();

                    DroneManager.instance.CheckForDroneEnable();
                    SlotManager.instance.CheckForSlotUnlock();
                    AbilityManager.instance.CheckForAbilityUnlock();

                    // The new level's HP and rewards are cached here, but the dying boss's kill
                    // reward is read by DestroyAndGetNewRobot from the robot itself.
                    instance.UpdateRobotsHPAndKillRewards();
                    UpdateUnlockedAndUnhiredSoldiersTags();
                    DisableLeaveBattleButton();
                }

                // While Space Ridge runs and has spawned fewer bosses than its limit for this
                // level, another boss is brought in at once and the count is raised. Otherwise a
                // normal swap follows, which pays the kill reward.
                if (Ability_SpaceRidge.instance.IsAbilitySpaceRidgeActivated() && Ability_SpaceRidge.instance.GetTotalSpawnedBosses() < Ability_SpaceRidge.instance.GetCurrentLevelBossSpawnCount())
                {
                    EnableSpaceRidge();
                    Ability_SpaceRidge.instance.SetTotalSpawnedBosses(Ability_SpaceRidge.instance.GetTotalSpawnedBosses() + 1);
                }
                else
                {
                    instance.GetNewRobot();
                }
            }
        }
    }


    /// <summary>
    /// Re-arms all countdown analytics marks for a new boss fight.
    /// </summary>
    private void ResetBossTimerLeftVars()
    {
        bossTimerTimeLeft_25_SecondsPosted = false;
        bossTimerTimeLeft_20_SecondsPosted = false;
        bossTimerTimeLeft_15_SecondsPosted = false;
        bossTimerTimeLeft_10_SecondsPosted = false;
        bossTimerTimeLeft_5_SecondsPosted = false;
        bossTimerTimeLeft_4_SecondsPosted = false;
        bossTimerTimeLeft_3_SecondsPosted = false;
        bossTimerTimeLeft_2_SecondsPosted = false;
        bossTimerTimeLeft_1_SecondsPosted = false;
    }

    /// <summary>
    /// Posts an event named after the player's level and the whole number of seconds left.
    /// </summary>
    private void LogBossTimerLeftEvent(int num)
    {
        sb.Remove(0, sb.Length);
        sb.Append("BossKillingTime" + ":" + "PlayerLevel_");
        sb.Append(Player.instance.GetPlayerLevel().ToString());
        sb.Append(":");
        sb.Append("TimeLeft" + ":");
        sb.Append(num.ToString());
        sb.Append(" Seconds");
        AnalyticsManager.instance.LogDesignEvent(sb.ToString());
    }

    /// <summary>
    /// Each frame it runs the boss countdown, advances the health-bar shrink animation, and decides
    /// whether the idle robot should taunt.
    /// </summary>
    void Update()
    {
        // The countdown stops while Space Ridge is active, so those bosses have no time limit.
        if (isThisBossOrMegaBoss && !Ability_SpaceRidge.instance.IsAbilitySpaceRidgeActivated())
        {
            bossOrMegaBossTimer = bossOrMegaBossTimer - Time.deltaTime;
            // On timeout, the fight is lost: the index is parked at -99, the appearance counter is
            // reset, the fight-boss button comes back, and the boss leaves without a reward.
            if (bossOrMegaBossTimer < 0)
            {
                isThisBossOrMegaBoss = false;
                // Clearing isThisBossOrMegaBoss first keeps this branch from running again on
                // later frames while the swap is in progress.
                SetRobotSequenceIndex(-99);
                SetBossAppearanceCounter(0);
                EnableFightBossButton();
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level_" + Player.instance.GetPlayerLevel());
                instance.GetNewRobot(true, false);

                sb.Remove(0, sb.Length);
                sb.Append("BossFightResult" + ":" + "Level_");
                sb.Append(Player.instance.GetPlayerLevel().ToString());
                sb.Append(":");
                sb.Append("PressedFightBoss" + ":" + "CouldNotKillBoss");
                AnalyticsManager.instance.LogDesignEvent(sb.ToString());
            }
            else
            {
                // "F1" shows one decimal place (12.34 seconds shows as 12.3). The fill fraction is
                // the remaining time over the starting time, so 15 of 60 seconds gives 0.25.
                bossAndMegaBossTimerText.text = bossOrMegaBossTimer.ToString("F1");
                bossAndMegaBossTimerBarImage.fillAmount = bossOrMegaBossTimer / bossOrMegaBossTimerFull;

                // Because this is an else-if chain, at most one mark is posted per frame, and a
                // jump past several marks posts them on consecutive frames. For a fight that
                // starts at 12 seconds, the 25, 20 and 15 events still post on its first three
                // frames.
                if (!bossTimerTimeLeft_25_SecondsPosted && bossOrMegaBossTimer <= 25)
                {
                    LogBossTimerLeftEvent(25);
                    bossTimerTimeLeft_25_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_20_SecondsPosted && bossOrMegaBossTimer <= 20)
                {
                    LogBossTimerLeftEvent(20);
                    bossTimerTimeLeft_20_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_15_SecondsPosted && bossOrMegaBossTimer <= 15)
                {
                    LogBossTimerLeftEvent(15);
                    bossTimerTimeLeft_15_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_10_SecondsPosted && bossOrMegaBossTimer <= 10)
                {
                    LogBossTimerLeftEvent(10);
                    bossTimerTimeLeft_10_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_5_SecondsPosted && bossOrMegaBossTimer <= 5)
                {
                    LogBossTimerLeftEvent(5);
                    bossTimerTimeLeft_5_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_4_SecondsPosted && bossOrMegaBossTimer <= 4)
                {
                    LogBossTimerLeftEvent(4);
                    bossTimerTimeLeft_4_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_3_SecondsPosted && bossOrMegaBossTimer <= 3)
                {
                    LogBossTimerLeftEvent(3);
                    bossTimerTimeLeft_3_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_2_SecondsPosted && bossOrMegaBossTimer <= 2)
                {
                    LogBossTimerLeftEvent(2);
                    bossTimerTimeLeft_2_SecondsPosted = true;
                }
                else if (!bossTimerTimeLeft_1_SecondsPosted && bossOrMegaBossTimer <= 1)
                {
                    LogBossTimerLeftEvent(1);
                    bossTimerTimeLeft_1_SecondsPosted = true;
                }
            }
        }

        // The bar moves from the old scale to the new one over 0.25 seconds, since progress grows
        // by four times the frame time. Going from 1.0 to 0.6, for example, it shows 0.8 after
        // 0.125 seconds.
        if (elapsedTime < 1)
        {
            elapsedTime = elapsedTime + Time.deltaTime * 4f;
            if (elapsedTime > 1)
            {
                elapsedTime = 1;
            }
            scale = Mathf.Lerp(healthSilderOldScale, healthSilderNewScale, elapsedTime);
            healthSlider.SetScale(scale);
        }

        // Once the leader has gone without a hit for longer than the current delay, an attached
        // robot taunts. A fresh delay is drawn and the hit time is reset, so the next frame takes
        // the else branch and clears the flag. Without hits, taunts then repeat every 15 to 39
        // seconds.
        if (Time.time - lastLeaderHitTime > TIME_DELAY_FOR_TAUNT_ANIMATION && !isTauntAnimationPlayed)
        {
            if (activeRobot != null)
            {
                if (activeRobot.GetIsRobotAttached())
                {
                    activeRobot.PlayTauntAnimation();
                    isTauntAnimationPlayed = true;
                    TIME_DELAY_FOR_TAUNT_ANIMATION = UnityEngine.Random.Range(15, 40);
                    lastLeaderHitTime = Time.time;
                }
            }
        }
        else
        {
            isTauntAnimationPlayed = false;
        }
    }

    /// <summary>
    /// Writes the health text to ronotNewHealth and refreshes the bar from the active robot.
    /// </summary>
    public void UpdateRobotHPOnScreen(string hp)
    {
        ronotNewHealth.text = hp;
        UpdateHealthBar();
    }

    /// <summary>
    /// Start and end scales for the bar animation in Update. A full-health robot snaps both to 1.
    /// </summary>
    private float healthSilderNewScale = 1.0f;
    private float healthSilderOldScale = 1.0f;

    /// <summary>
    /// Works out the new bar scale as current health over original health, using BigNumber
    /// arithmetic (multiplying by the original raised to the power -1) and converting the result
    /// through a full decimal string. A robot back at full health snaps the bar to 1. Otherwise the
    /// animation restarts from the last target: going from 500 to 350 health after a previous
    /// target of 0.9 animates from 0.9 to 0.7.
    /// </summary>
    private void UpdateHealthBar()
    {
        if (activeRobot.GetIsRobotAttached())
        {
            currentHealth = instance.activeRobot.GetHealth_BigInteger();
            originalHealth = instance.activeRobot.GetOriginalHealth_BigNumber();
            currentHealthBigNumber = new BigNumber(currentHealth.ToString());
            if (currentHealthBigNumber > 0)
            {
                // The decimal conversion uses the invariant culture so that the decimal point in
                // ToFullString parses the same way on any device locale.
                coef = Convert.ToDecimal((currentHealthBigNumber * originalHealth.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
            }
            else
            {
                coef = 0;
            }

            // A zero original health leaves the bar as it was.
            if (originalHealth > 0)
            {
                if (currentHealthBigNumber == originalHealth)
                {
                    healthSilderNewScale = 1.0f;
                    healthSilderOldScale = 1.0f;
                    healthSlider.SetScale(healthSilderOldScale);
                }
                else
                {
                    healthSilderOldScale = healthSilderNewScale;
                    healthSilderNewScale = ((float)coef);
                    elapsedTime = 0;
                }
            }
        }
        // The temporary value is dropped after every call, whether or not the robot was attached.
        currentHealthBigNumber = null;
    }

    /// <summary>
    /// Entry point for replacing the active robot. A second call while a swap is pending is
    /// ignored. With removeToLeft the robot is removed without a reward; with generateBoss the next
    /// robot is treated as a requested boss.
    /// </summary>
    public void GetNewRobot(bool removeToLeft = false, bool generateBoss = false)
    {
        if (!isNewRobotOnTheway)
        {
            isNewRobotOnTheway = true;
            activeRobot.PlayDeathAnimation();
            StartCoroutine(DestroyAndGetNewRobot(removeToLeft, generateBoss));
        }
    }

    /// <summary>
    /// Pays out and counts the kill unless the robot is leaving to the left, removes the old robot,
    /// shows the boss warning if needed, waits half a second, then builds the next robot.
    /// </summary>
    IEnumerator DestroyAndGetNewRobot(bool removeToLeft = false, bool generateBoss = false)
    {
        // The id and type are captured before DeInit, so GenerateRobot can avoid picking the same
        // robot again and the mega-boss achievement can be counted.
        ROBOT_ID previousRobot = activeRobot.GetId();
        ROBOT_TYPE previousRobotType = activeRobot.GetRobotType();

        if (!removeToLeft)
        {
            BigInteger mult;
            if (BonusManager.instance.Is3HrsBonusRunning())
            {
                mult = BIGINTEGER_TWO;
            }
            else
            {
                mult = BIGINTEGER_ONE;
            }
            // During the three-hour bonus the reward is doubled, so a 150 reward becomes 300.
            BigInteger reward = activeRobot.GetKillReward() * mult;
            IronTextAnimationManager.instance.ShowIronAddAnimation(reward);
            AchievementsManager.instance.SetTotalRobotsKillCounter(AchievementsManager.instance.GetTotalRobotsKillCounter() + 1);
        }
        UpdateRobotHPOnScreen(activeRobot.GetHealth_String());
        // Mega-boss kills are counted separately, but only real kills, not a mega boss leaving
        // after a timeout or a leave.
        if (!removeToLeft && previousRobotType == ROBOT_TYPE.MEGA_BOSS)
        {
            AchievementsManager.instance.SetTotalMegaBossKillCounter(AchievementsManager.instance.GetTotalMegaBossKillCounter() + 1);
        }

        activeRobot.DeInit(removeToLeft);

        Leader.instance.PlayReloadAnimation();
        // The warning texts show when the next slot is a boss, or when a boss was explicitly
        // requested. Soldiers also stop and play their reload animation.
        if (IsNextRobotBoss())
        {
            SoldiersManager.instance.StopAndPlayReloadAnimation();
            bossAppearningText1.SetActive(true);
            bossAppearningText2.SetActive(true);
        }
        if (generateBoss)
        {
            SoldiersManager.instance.StopAndPlayReloadAnimation();
            bossAppearningText1.SetActive(true);
            bossAppearningText2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }

        // isNewRobotOnTheway stays true until GenerateRobot finishes, so damage arriving during
        // the half-second wait is ignored.
        GenerateRobot(previousRobot, generateBoss);
    }

    /// <summary>
    /// Each value is also the index of that robot in robotsList, so the Inspector list must follow
    /// this order. NONE (36) is the marker for no previous robot.
    /// </summary>
    public enum ROBOT_ID
    {
        MINION_SUMOISTNOODLE = 0,
        MINION_SANDMAN = 1,
        MINION_BAYONETPETE = 2,
        MINION_COMMUNISTSMASHER = 3,
        MINION_EXECUTIONER = 4,
        MINION_SUNSHINEGIRL = 5,
        MINION_DRILLER = 6,
        MINION_MAXSTRONG = 7,
        MINION_REDSPARROW = 8,
        MINION_GARAMMASALA = 9,
        MINION_COYOTE = 10,
        MINION_CLEAVER = 11,
        BOSS_SUMOISTNOODLE_SE = 12,
        BOSS_SANDMAN_SE = 13,
        BOSS_BAYONETPETE_SE = 14,
        BOSS_COMMUNISTSMASHER_SE = 15,
        BOSS_EXECUTIONER_SE = 16,
        BOSS_SUNSHINEGIRL_SE = 17,
        BOSS_ROSTOMH = 18,
        BOSS_TITAN = 19,
        BOSS_GUNNER = 20,
        BOSS_CHRISTMASROBOT = 21,
        BOSS_LIBERTY = 22,
        BOSS_XENEA = 23,
        MEGABOSS_GARAMMASALA_SE = 24,
        MEGABOSS_COYOTE_SE = 25,
        MEGABOSS_CLEAVER_SE = 26,
        MEGABOSS_DRILLER_SE = 27,
        MEGABOSS_MAXSTRONG_SE = 28,
        MEGABOSS_REDSPARROW_SE = 29,
        MEGABOSS_STAG = 30,
        MEGABOSS_SLICER = 31,
        MEGABOSS_DAGON = 32,
        MEGABOSS_GAMBA = 33,
        MEGABOSS_LITTLEBOT = 34,
        MEGABOSS_VIKTOR = 35,
        NONE = 36
    }

    public enum ROBOT_TYPE
    {
        MINION = 0,
        BOSS = 1,
        MEGA_BOSS = 2,
        NONE = 3
    }
}
