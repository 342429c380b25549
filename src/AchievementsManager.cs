/*
 * Tracks nine achievement categories. At Start it loads five target thresholds and five rewards
 * for each from an XML document and keeps them in a fixed-order list. Every 101 frames it asks
 * each achievement to check for unlock, then refreshes a badge showing the stored
 * unlocked-but-unrewarded count. Lifetime counters for robot kills, mega boss kills, chocolates
 * used and soldier upgrades live directly in PlayerPrefs, while the tap total is held in memory as
 * a BigInteger and written back on pause or quit. GetStringToSave and SetAchReadData pack and
 * unpack those counters, plus each achievement's level and notification counter, as one
 * underscore-separated string, and both read through the static instance that Start assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;
using IronGiant;
using System.Text;

public class AchievementsManager : MonoBehaviour {
	/// <summary>
	/// Stays null until this object's Start runs, so code that reads it earlier, such as another
	/// script's Awake, gets null.
	/// </summary>
	public static AchievementsManager instance = null;

	/// <summary>
	/// The first nine values follow the same order in which Start adds achievements to achList, so
	/// the i-th value matches achList[i]. NONE has no list entry and only serves as the fallback
	/// text in GetAchievementIdAsString.
	/// </summary>
	public enum ACHIEVEMENT_ID{
		KILL_XX_ROBOTS,
		COLLECT_XX_IRON,
		REACH_XX_LEADER_LEVEL,
		REACH_XX_TAP_DAMAGE,
		REACH_XX_SOLDIER_DPS,
		KILL_XX_MEGA_BOSSES,
		TAP_XX_TIMES,
		USE_CHOCOLATE_XX_TIMES,
		LEVELUP_SOLDIERS_XX_TIMES,
		NONE
	};

	/// <summary>
	/// Filled once in Start, in enum order. Save and load address it by fixed positions 0 to 8, so
	/// its order is part of the saved string format.
	/// </summary>
	List<Achievement> achList = new List<Achievement> ();

	/// <summary>
	/// These are assigned in the inspector, and Start replaces their threshold and reward lists
	/// with values read from XML.
	/// </summary>
	public Achievement achKillXXRobots;
	public Achievement achCollectXXIron;
	public Achievement achReachXXLeaderLevel;
	public Achievement achReachXXTapDamage;
	public Achievement achReachXXSoldierDPS;
	public Achievement achKillXXMegaBosses;
	public Achievement achTapXXTimes;
	public Achievement achUseChocolateXXTimes;
	public Achievement achLevelUpSoldiersXXTimes;
	/// <summary>
	/// Written by UpdatTotalIronOnScreen with GeneralManager's formatted iron total.
	/// </summary>
	public Text totalIronText;

	/// <summary>
	/// Badge object that UpdateUnrewardedAchCount shows or hides depending on the stored unlocked
	/// count.
	/// </summary>
	public GameObject unRewardedAchCountBG;
	public Text unRewardedAchCount;

	/// <summary>
	/// Lifetime tap total. Between saves it lives only in memory: Awake loads it from PlayerPrefs,
	/// and only SetTotalTapCounter writes it back.
	/// </summary>
	BigInteger totalTapCounter;

	public RectTransform endPosObject;
	/// <summary>
	/// Frame counter for Update's throttled unlock check, reset to 0 after each check.
	/// </summary>
	int count = 0;

	void Awake(){
		// A missing key yields "0", so a fresh install starts at zero taps.
		totalTapCounter = new BigInteger (PlayerPrefs.GetString ("TOTAL_TAP_COUNTER", "0"));

		// Below 300 taps, each milestone flag is restored on its own, where a stored 0 or a
		// missing key means false and any other int means true. At 300 or more, only the last flag
		// is set, which is enough to make IncrementTotalTapCount skip all milestone comparisons.
		if (totalTapCounter < 300) {
			first15TapCountsAreDone = PlayerPrefs.GetInt ("first15TapCountsAreDone", 0) == 0 ? false : true;
			first30TapCountsAreDone = PlayerPrefs.GetInt ("first30TapCountsAreDone", 0) == 0 ? false : true;
			first45TapCountsAreDone = PlayerPrefs.GetInt ("first45TapCountsAreDone", 0) == 0 ? false : true;
			first60TapCountsAreDone = PlayerPrefs.GetInt ("first60TapCountsAreDone", 0) == 0 ? false : true;
			first75TapCountsAreDone = PlayerPrefs.GetInt ("first75TapCountsAreDone", 0) == 0 ? false : true;
			first90TapCountsAreDone = PlayerPrefs.GetInt ("first90TapCountsAreDone", 0) == 0 ? false : true;
			first105TapCountsAreDone = PlayerPrefs.GetInt ("first105TapCountsAreDone", 0) == 0 ? false : true;
			first120TapCountsAreDone = PlayerPrefs.GetInt ("first120TapCountsAreDone", 0) == 0 ? false : true;
			first135TapCountsAreDone = PlayerPrefs.GetInt ("first135TapCountsAreDone", 0) == 0 ? false : true;
			first150TapCountsAreDone = PlayerPrefs.GetInt ("first150TapCountsAreDone", 0) == 0 ? false : true;
			first165TapCountsAreDone = PlayerPrefs.GetInt ("first165TapCountsAreDone", 0) == 0 ? false : true;
			first180TapCountsAreDone = PlayerPrefs.GetInt ("first180TapCountsAreDone", 0) == 0 ? false : true;
			first195TapCountsAreDone = PlayerPrefs.GetInt ("first195TapCountsAreDone", 0) == 0 ? false : true;
			first210TapCountsAreDone = PlayerPrefs.GetInt ("first210TapCountsAreDone", 0) == 0 ? false : true;
			first225TapCountsAreDone = PlayerPrefs.GetInt ("first225TapCountsAreDone", 0) == 0 ? false : true;
			first240TapCountsAreDone = PlayerPrefs.GetInt ("first240TapCountsAreDone", 0) == 0 ? false : true;
			first255TapCountsAreDone = PlayerPrefs.GetInt ("first255TapCountsAreDone", 0) == 0 ? false : true;
			first270TapCountsAreDone = PlayerPrefs.GetInt ("first270TapCountsAreDone", 0) == 0 ? false : true;
			first285TapCountsAreDone = PlayerPrefs.GetInt ("first285TapCountsAreDone", 0) == 0 ? false : true;
			first300TapCountsAreDone = PlayerPrefs.GetInt ("first300TapCountsAreDone", 0) == 0 ? false : true;
		} else {
			first300TapCountsAreDone = true;
		}
	}

	/// <summary>
	/// Only stores the number. The badge shows it on the next UpdateUnrewardedAchCount call, which
	/// Update makes every 101 frames.
	/// </summary>
	public void SetUnlockedAchievementsCount(int count){
		PlayerPrefs.SetInt ("COUNT_FOR_ACHIEVEMENTS_ICON", count);
	}

	public int GetUnlockedAchievementsCount(){
		return PlayerPrefs.GetInt ("COUNT_FOR_ACHIEVEMENTS_ICON", 0);
	}

	/// <summary>
	/// Returns the enum member's name as text. NONE and any value outside the listed cases fall
	/// through to "NONE".
	/// </summary>
	public string GetAchievementIdAsString(ACHIEVEMENT_ID achId){
		switch (achId) {
		case ACHIEVEMENT_ID.KILL_XX_ROBOTS:
			return "KILL_XX_ROBOTS";
		case ACHIEVEMENT_ID.COLLECT_XX_IRON:
			return "COLLECT_XX_IRON";
		case ACHIEVEMENT_ID.REACH_XX_LEADER_LEVEL:
			return "REACH_XX_LEADER_LEVEL";
		case ACHIEVEMENT_ID.REACH_XX_TAP_DAMAGE:
			return "REACH_XX_TAP_DAMAGE";
		case ACHIEVEMENT_ID.REACH_XX_SOLDIER_DPS:
			return "REACH_XX_SOLDIER_DPS";
		case ACHIEVEMENT_ID.KILL_XX_MEGA_BOSSES:
			return "KILL_XX_MEGA_BOSSES";
		case ACHIEVEMENT_ID.TAP_XX_TIMES:
			return "TAP_XX_TIMES";
		case ACHIEVEMENT_ID.USE_CHOCOLATE_XX_TIMES:
			return "USE_CHOCOLATE_XX_TIMES";
		case ACHIEVEMENT_ID.LEVELUP_SOLDIERS_XX_TIMES:
			return "LEVELUP_SOLDIERS_XX_TIMES";
		default:
			return "NONE";
		}
	}

	/// <summary>
	/// Builds 23 fields joined by '_'. The first five are the lifetime counters for robots, mega
	/// bosses, taps, chocolates and soldier upgrades. Next come the level of achList[0] through
	/// achList[8], then the notification counter of each in the same order. With everything at zero
	/// the result is twenty-three "0" fields and 22 separators. SetAchReadData reads by the same
	/// positions, so both methods must change together.
	/// </summary>
	public string GetStringToSave(){
		StringBuilder sb = new StringBuilder ();
		sb.Append (GetTotalRobotsKillCounter ().ToString ());
		sb.Append ("_");
		sb.Append (GetTotalMegaBossKillCounter ().ToString ());
		sb.Append ("_");
		// The tap total comes from memory rather than PlayerPrefs, so it includes taps that have
		// not yet been persisted.
		sb.Append (GetTotalTapCounter ().ToString ());
		sb.Append ("_");
		sb.Append (GetTotalChocolateUsedCount ().ToString ());
		sb.Append ("_");
		sb.Append (GetSoldiersUpgradeCount ().ToString ());
		sb.Append ("_");
		// Goes through the static instance, so it needs Start to have assigned instance and filled
		// achList. Before that, the access throws instead of returning a partial string.
		sb.Append (instance.achList [0].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [1].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [2].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [3].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [4].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [5].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [6].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [7].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [8].GetLevel ());
		sb.Append ("_");
		sb.Append (instance.achList [0].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [1].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [2].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [3].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [4].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [5].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [6].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [7].GetNotificationCounter ());
		sb.Append ("_");
		sb.Append (instance.achList [8].GetNotificationCounter ());
		return sb.ToString ();
	}

	/// <summary>
	/// Parses a string produced by GetStringToSave by position. Fewer than 23 fields throws an
	/// index exception. A non-integer field makes int.Parse throw partway through, leaving the
	/// fields before it already applied. Each counter setter writes to PlayerPrefs at once.
	/// </summary>
	public void SetAchReadData(string savedData){
		string[] dataArr = savedData.Split ('_');
		SetTotalRobotsKillCounter (int.Parse (dataArr [0]));
		SetTotalMegaBossKillCounter (int.Parse (dataArr [1]));
		// The tap total is passed as text because it is a BigInteger. This call updates both the
		// in-memory counter and PlayerPrefs, but it does not recompute the tap milestone flags.
		SetTotalTapCounter (dataArr [2]);
		SetTotalChocolateUsedCount (int.Parse (dataArr [3]));
		SetSoldiersUpgradeCount (int.Parse (dataArr [4]));
		// Fields 5 to 13 are levels and fields 14 to 22 are notification counters, both in achList
		// order.
		instance.achList [0].SetLevel (int.Parse (dataArr [5]));
		instance.achList [1].SetLevel (int.Parse (dataArr [6]));
		instance.achList [2].SetLevel (int.Parse (dataArr [7]));
		instance.achList [3].SetLevel (int.Parse (dataArr [8]));
		instance.achList [4].SetLevel (int.Parse (dataArr [9]));
		instance.achList [5].SetLevel (int.Parse (dataArr [10]));
		instance.achList [6].SetLevel (int.Parse (dataArr [11]));
		instance.achList [7].SetLevel (int.Parse (dataArr [12]));
		instance.achList [8].SetLevel (int.Parse (dataArr [13]));
		instance.achList [0].SetNotificationCounter (int.Parse (dataArr [14]));
		instance.achList [1].SetNotificationCounter (int.Parse (dataArr [15]));
		instance.achList [2].SetNotificationCounter (int.Parse (dataArr [16]));
		instance.achList [3].SetNotificationCounter (int.Parse (dataArr [17]));
		instance.achList [4].SetNotificationCounter (int.Parse (dataArr [18]));
		instance.achList [5].SetNotificationCounter (int.Parse (dataArr [19]));
		instance.achList [6].SetNotificationCounter (int.Parse (dataArr [20]));
		instance.achList [7].SetNotificationCounter (int.Parse (dataArr [21]));
		instance.achList [8].SetNotificationCounter (int.Parse (dataArr [22]));
	}

	void Start(){
		// The singleton is assigned here rather than in Awake, so save and load through instance
		// only work after this point.
		instance = this;
		// Needs GeneralManager's achievements XML to be loaded already. SelectSingleNode returns
		// null for a missing node, so a missing Achievements element or child makes the chained
		// calls throw a NullReferenceException.
		XmlNode achievementsNode = GeneralManager.instance.xmlDocAchievements.SelectSingleNode ("Achievements");
		XmlNode achNode;

		achNode = achievementsNode.SelectSingleNode ("Ach_KILL_XX_ROBOTS");
		// Each achievement gets two fresh lists of five BigIntegers parsed from element text.
		// Thresholds are read in order from the numbered count-style elements and rewards from
		// Reward1 to Reward5, so list position k in both lists comes from the elements numbered
		// k+1.
		achKillXXRobots.mainNumbersBigIntegers = new List<BigInteger> ();
		achKillXXRobots.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count1").InnerText));
		achKillXXRobots.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count2").InnerText));
		achKillXXRobots.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count3").InnerText));
		achKillXXRobots.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count4").InnerText));
		achKillXXRobots.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count5").InnerText));
		achKillXXRobots.rewards = new List<BigInteger> ();
		achKillXXRobots.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achKillXXRobots.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achKillXXRobots.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achKillXXRobots.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achKillXXRobots.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_COLLECT_XX_IRON");
		achCollectXXIron.mainNumbersBigIntegers = new List<BigInteger> ();
		// This section reads elements named Amoun1 to Amoun5, so the XML must use exactly these
		// names for the iron amounts.
		achCollectXXIron.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Amoun1").InnerText));
		achCollectXXIron.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Amoun2").InnerText));
		achCollectXXIron.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Amoun3").InnerText));
		achCollectXXIron.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Amoun4").InnerText));
		achCollectXXIron.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Amoun5").InnerText));
		achCollectXXIron.rewards = new List<BigInteger> ();
		achCollectXXIron.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achCollectXXIron.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achCollectXXIron.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achCollectXXIron.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achCollectXXIron.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_REACH_XX_LEADER_LEVEL");
		achReachXXLeaderLevel.mainNumbersBigIntegers = new List<BigInteger> ();
		achReachXXLeaderLevel.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Level1").InnerText));
		achReachXXLeaderLevel.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Level2").InnerText));
		achReachXXLeaderLevel.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Level3").InnerText));
		achReachXXLeaderLevel.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Level4").InnerText));
		achReachXXLeaderLevel.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Level5").InnerText));
		achReachXXLeaderLevel.rewards = new List<BigInteger> ();
		achReachXXLeaderLevel.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achReachXXLeaderLevel.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achReachXXLeaderLevel.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achReachXXLeaderLevel.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achReachXXLeaderLevel.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_REACH_XX_TAP_DAMAGE");
		achReachXXTapDamage.mainNumbersBigIntegers = new List<BigInteger> ();
		achReachXXTapDamage.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD1").InnerText));
		achReachXXTapDamage.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD2").InnerText));
		achReachXXTapDamage.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD3").InnerText));
		achReachXXTapDamage.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD4").InnerText));
		achReachXXTapDamage.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD5").InnerText));
		achReachXXTapDamage.rewards = new List<BigInteger> ();
		achReachXXTapDamage.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achReachXXTapDamage.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achReachXXTapDamage.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achReachXXTapDamage.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achReachXXTapDamage.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_REACH_XX_SOLDIER_DPS");
		achReachXXSoldierDPS.mainNumbersBigIntegers = new List<BigInteger> ();
		// Reads children named TD1 to TD5, the same names the tap damage section uses, but from
		// this achievement's own node.
		achReachXXSoldierDPS.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD1").InnerText));
		achReachXXSoldierDPS.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD2").InnerText));
		achReachXXSoldierDPS.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD3").InnerText));
		achReachXXSoldierDPS.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD4").InnerText));
		achReachXXSoldierDPS.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("TD5").InnerText));
		achReachXXSoldierDPS.rewards = new List<BigInteger> ();
		achReachXXSoldierDPS.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achReachXXSoldierDPS.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achReachXXSoldierDPS.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achReachXXSoldierDPS.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achReachXXSoldierDPS.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_KILL_XX_MEGA_BOSSES");
		achKillXXMegaBosses.mainNumbersBigIntegers = new List<BigInteger> ();
		achKillXXMegaBosses.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count1").InnerText));
		achKillXXMegaBosses.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count2").InnerText));
		achKillXXMegaBosses.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count3").InnerText));
		achKillXXMegaBosses.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count4").InnerText));
		achKillXXMegaBosses.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count5").InnerText));
		achKillXXMegaBosses.rewards = new List<BigInteger> ();
		achKillXXMegaBosses.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achKillXXMegaBosses.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achKillXXMegaBosses.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achKillXXMegaBosses.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achKillXXMegaBosses.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_TAP_XX_TIMES");
		achTapXXTimes.mainNumbersBigIntegers = new List<BigInteger> ();
		achTapXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count1").InnerText));
		achTapXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count2").InnerText));
		achTapXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count3").InnerText));
		achTapXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count4").InnerText));
		achTapXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count5").InnerText));
		achTapXXTimes.rewards = new List<BigInteger> ();
		achTapXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achTapXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achTapXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achTapXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achTapXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_USE_CHOCOLATE_XX_TIMES");
		achUseChocolateXXTimes.mainNumbersBigIntegers = new List<BigInteger> ();
		achUseChocolateXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count1").InnerText));
		achUseChocolateXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count2").InnerText));
		achUseChocolateXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count3").InnerText));
		achUseChocolateXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count4").InnerText));
		achUseChocolateXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count5").InnerText));
		achUseChocolateXXTimes.rewards = new List<BigInteger> ();
		achUseChocolateXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achUseChocolateXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achUseChocolateXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achUseChocolateXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achUseChocolateXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		achNode = achievementsNode.SelectSingleNode ("Ach_LEVELUP_SOLDIERS_XX_TIMES");
		achLevelUpSoldiersXXTimes.mainNumbersBigIntegers = new List<BigInteger> ();
		achLevelUpSoldiersXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count1").InnerText));
		achLevelUpSoldiersXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count2").InnerText));
		achLevelUpSoldiersXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count3").InnerText));
		achLevelUpSoldiersXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count4").InnerText));
		achLevelUpSoldiersXXTimes.mainNumbersBigIntegers.Add (new BigInteger (achNode.SelectSingleNode ("Count5").InnerText));
		achLevelUpSoldiersXXTimes.rewards = new List<BigInteger> ();
		achLevelUpSoldiersXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward1").InnerText));
		achLevelUpSoldiersXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward2").InnerText));
		achLevelUpSoldiersXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward3").InnerText));
		achLevelUpSoldiersXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward4").InnerText));
		achLevelUpSoldiersXXTimes.rewards.Add (new BigInteger (achNode.SelectSingleNode ("Reward5").InnerText));

		// The order of these adds fixes the indices used by save and load. Reordering them changes
		// which achievement each saved level and notification counter is applied to.
		achList.Add (achKillXXRobots);
		achList.Add (achCollectXXIron);
		achList.Add (achReachXXLeaderLevel);
		achList.Add (achReachXXTapDamage);
		achList.Add (achReachXXSoldierDPS);
		achList.Add (achKillXXMegaBosses);
		achList.Add (achTapXXTimes);
		achList.Add (achUseChocolateXXTimes);
		achList.Add (achLevelUpSoldiersXXTimes);
	}

	void Update(){
		// count runs 1, 2, up to 101; on the 101st call it passes the test and resets, so the
		// checks run once every 101 frames rather than every frame.
		count++;
		if (count > 100) {
			count = 0;
			for (int i = 0; i < achList.Count; i++) {
				achList [i].CheckForUnlock ();
			}

			// The badge refresh runs right after the unlock checks, in the same throttled pass.
			UpdateUnrewardedAchCount ();
		}
	}

	/// <summary>
	/// The local count here is the stored unlocked total, separate from the frame counter field. A
	/// value of zero or less hides the badge. Otherwise the badge is activated only if it is
	/// inactive, and its text is set to the number.
	/// </summary>
	public void UpdateUnrewardedAchCount(){
		int count = GetUnlockedAchievementsCount ();
		if (count <= 0) {
			unRewardedAchCountBG.SetActive (false);
		} else {
			if (!unRewardedAchCountBG.activeSelf) {
				unRewardedAchCountBG.SetActive (true);
			}
			unRewardedAchCount.text = count.ToString ();
		}
	}

	/// <summary>
	/// Chocolate, mega boss, robot and soldier upgrade counters below are all plain PlayerPrefs
	/// ints that default to 0 when their key is missing.
	/// </summary>
	public int GetTotalChocolateUsedCount(){
		return PlayerPrefs.GetInt ("TOTAL_CHOCOLATES_USED", 0);
	}

	public void SetTotalChocolateUsedCount(int count){
		PlayerPrefs.SetInt ("TOTAL_CHOCOLATES_USED", count);
	}

	public void UpdatTotalIronOnScreen(){
		// The text comes already formatted from GeneralManager.
		totalIronText.text = GeneralManager.instance.GetTotalIronString ();
	}

	public int GetTotalMegaBossKillCounter(){
		return PlayerPrefs.GetInt ("TOTAL_MEGA_BOSS_KILLED", 0);
	}

	public void SetTotalMegaBossKillCounter(int count){
		PlayerPrefs.SetInt ("TOTAL_MEGA_BOSS_KILLED", count);
	}

	public int GetTotalRobotsKillCounter(){
		return PlayerPrefs.GetInt ("TOTAL_ROBOTS_KILLED", 0);
	}

	public void SetTotalRobotsKillCounter(int count){
		PlayerPrefs.SetInt ("TOTAL_ROBOTS_KILLED", count);
	}

	/// <summary>
	/// One flag for each multiple of 15 up to 300 taps. Each is set when the counter equals exactly
	/// that value and is also persisted under a key of the same name. first300TapCountsAreDone also
	/// gates the whole comparison block in IncrementTotalTapCount.
	/// </summary>
	bool first15TapCountsAreDone;
	bool first30TapCountsAreDone;
	bool first45TapCountsAreDone;
	bool first60TapCountsAreDone;
	bool first75TapCountsAreDone;
	bool first90TapCountsAreDone;
	bool first105TapCountsAreDone;
	bool first120TapCountsAreDone;
	bool first135TapCountsAreDone;
	bool first150TapCountsAreDone;
	bool first165TapCountsAreDone;
	bool first180TapCountsAreDone;
	bool first195TapCountsAreDone;
	bool first210TapCountsAreDone;
	bool first225TapCountsAreDone;
	bool first240TapCountsAreDone;
	bool first255TapCountsAreDone;
	bool first270TapCountsAreDone;
	bool first285TapCountsAreDone;
	bool first300TapCountsAreDone;

	/// <summary>
	/// Adds one in memory only; the total reaches PlayerPrefs on pause or quit through
	/// SetTotalTapCounter. Until the 300 flag is set, the new value is compared for equality
	/// against each multiple of 15. For example, tap 45 sets and saves first45, and taps 46 to 59
	/// match nothing. Because the checks are exact matches, a counter that jumps past a milestone,
	/// for example by loading saved data, never sets that milestone's flag.
	/// </summary>
	public void IncrementTotalTapCount(){
		totalTapCounter = totalTapCounter + 1;
		if (!first300TapCountsAreDone) {
			if (totalTapCounter == 15) {
				PlayerPrefs.SetInt ("first15TapCountsAreDone", 1);
				first15TapCountsAreDone = true;
			} else if (totalTapCounter == 30) {
				PlayerPrefs.SetInt ("first30TapCountsAreDone", 1);
				first30TapCountsAreDone = true;
			} else if (totalTapCounter == 45) {
				PlayerPrefs.SetInt ("first45TapCountsAreDone", 1);
				first45TapCountsAreDone = true;
			} else if (totalTapCounter == 60) {
				PlayerPrefs.SetInt ("first60TapCountsAreDone", 1);
				first60TapCountsAreDone = true;
			} else if (totalTapCounter == 75) {
				PlayerPrefs.SetInt ("first75TapCountsAreDone", 1);
				first75TapCountsAreDone = true;
			} else if (totalTapCounter == 90) {
				PlayerPrefs.SetInt ("first90TapCountsAreDone", 1);
				first90TapCountsAreDone = true;
			} else if (totalTapCounter == 105) {
				PlayerPrefs.SetInt ("first105TapCountsAreDone", 1);
				first105TapCountsAreDone = true;
			} else if (totalTapCounter == 120) {
				PlayerPrefs.SetInt ("first120TapCountsAreDone", 1);
				first120TapCountsAreDone = true;
			} else if (totalTapCounter == 135) {
				PlayerPrefs.SetInt ("first135TapCountsAreDone", 1);
				first135TapCountsAreDone = true;
			} else if (totalTapCounter == 150) {
				PlayerPrefs.SetInt ("first150TapCountsAreDone", 1);
				first150TapCountsAreDone = true;
			} else if (totalTapCounter == 165) {
				PlayerPrefs.SetInt ("first165TapCountsAreDone", 1);
				first165TapCountsAreDone = true;
			} else if (totalTapCounter == 180) {
				PlayerPrefs.SetInt ("first180TapCountsAreDone", 1);
				first180TapCountsAreDone = true;
			} else if (totalTapCounter == 195) {
				PlayerPrefs.SetInt ("first195TapCountsAreDone", 1);
				first195TapCountsAreDone = true;
			} else if (totalTapCounter == 210) {
				PlayerPrefs.SetInt ("first210TapCountsAreDone", 1);
				first210TapCountsAreDone = true;
			} else if (totalTapCounter == 225) {
				PlayerPrefs.SetInt ("first225TapCountsAreDone", 1);
				first225TapCountsAreDone = true;
			} else if (totalTapCounter == 240) {
				PlayerPrefs.SetInt ("first240TapCountsAreDone", 1);
				first240TapCountsAreDone = true;
			} else if (totalTapCounter == 255) {
				PlayerPrefs.SetInt ("first255TapCountsAreDone", 1);
				first255TapCountsAreDone = true;
			} else if (totalTapCounter == 270) {
				PlayerPrefs.SetInt ("first270TapCountsAreDone", 1);
				first270TapCountsAreDone = true;
			} else if (totalTapCounter == 285) {
				PlayerPrefs.SetInt ("first285TapCountsAreDone", 1);
				first285TapCountsAreDone = true;
			} else if (totalTapCounter == 300) {
				// Once this is true, every later tap skips the comparisons entirely. Awake also
				// sets it directly when the loaded total is 300 or more.
				PlayerPrefs.SetInt ("first300TapCountsAreDone", 1);
				first300TapCountsAreDone = true;
			}
		}
	}

	public BigInteger GetTotalTapCounter(){
		return totalTapCounter;
	}

	/// <summary>
	/// Updates memory and PlayerPrefs together. str must be text the BigInteger constructor
	/// accepts, since the same string is stored and parsed again in Awake.
	/// </summary>
	public void SetTotalTapCounter(string str){
		totalTapCounter = new BigInteger (str);
		PlayerPrefs.SetString ("TOTAL_TAP_COUNTER", str);
	}

	public int GetSoldiersUpgradeCount(){
		return PlayerPrefs.GetInt ("SOLDIERS_UPGRADE_COUNT", 0);
	}

	public void SetSoldiersUpgradeCount(int count){
		PlayerPrefs.SetInt ("SOLDIERS_UPGRADE_COUNT", count);
	}

	/// <summary>
	/// Saves the tap total only when the app goes to the background, that is when pauseStatus is
	/// true. Resuming writes nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if (pauseStatus) {
			SetTotalTapCounter (totalTapCounter.ToString ());
		}
	}

	void OnApplicationQuit()
	{
		// The same save as on pause, run when the application quits.
		SetTotalTapCounter (totalTapCounter.ToString ());
	}
}
