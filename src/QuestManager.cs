/*
 * Runs a daily set of five quests and keeps all of its state in PlayerPrefs. On Awake it compares
 * today's date with the stored date. A gap of more than one day clears the quest counters and
 * restarts the seven-day cycle at day 0, and a gap of exactly one day clears them and moves to the
 * next day. It then picks five active quest IDs at random, or restores them from a colon-separated
 * string. IncrementQuestNumber adds one to a quest's saved counter, and Update refreshes the quest
 * menu screen and handles a date change while the game is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class QuestManager : MonoBehaviour {
	/// <summary>
	/// These value names are also the PlayerPrefs keys for each quest's counter and the tokens
	/// saved in ACTIVE_QUEST_IDS. Renaming one orphans the saved data, and GetQuestIdFromString
	/// then falls back to its default.
	/// </summary>
	public enum QUEST_ID {
		QUEST_HIRE_NEW_SOLDIER,
		QUEST_UPGRADE_SOLDIER,
		QUEST_DISMISS_SOLDIER,
		QUEST_REVIVE_SOLDIER,
		QUEST_HEAL_SOLDIER,
		QUEST_COLLECT_DRONE_REWARD,
		QUEST_KILL_MINION,
		QUEST_KILL_BOSS,
		QUEST_FIGHT_BOSS,	
		QUEST_LEAVE_BOSS_FIGHT,
		QUEST_REHIRE_SOLDIER,	
	}

	/// <summary>
	/// PlayerPrefs keys: the day index within the 0..6 cycle, and the date string of the last day
	/// quests were set up.
	/// </summary>
	const string CURRENT_DAY_NUMBER = "CURRENT_DAY_NUMBER";
	const string TODAYS_DATE = "TODAYS_DATE";

	/// <summary>
	/// Assigned in Awake, so it holds whichever QuestManager woke last.
	/// </summary>
	public static QuestManager instance = null;

	DateTime currentDayEndDate;
	DateTime questStartDate;

	[HideInInspector]
	public int[] questHireNewSoldierCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questUpgradeSoldierCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questDismissSoldierCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questReviveSoldierCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questHealSoldierCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questCollectDroneRewardCount = {1,2,3,4,5,6,7}; 
	[HideInInspector]
	public int[] questKillMinionCount = { 1, 2, 3, 4, 5, 6, 7 };
	[HideInInspector]
	public int[] questKillBossCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questFightBossCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questLeaveBossFightCount = {1,2,3,4,5,6,7};
	[HideInInspector]
	public int[] questRehireSoldierCount = {1,2,3,4,5,6,7}; 
	
	/// <summary>
	/// The five quests active today, in the order they were drawn or stored. DecideQuestIds fills
	/// it from the tempQuests pool.
	/// </summary>
	[HideInInspector]
	public List<QUEST_ID> currentActiveQuests  = new List<QUEST_ID>();
	[HideInInspector]
	public List<QUEST_ID> tempQuests = new List<QUEST_ID>();
	/// <summary>
	/// One flag per active quest slot. Awake and ResetEntireQuestData reset it to five false
	/// entries, one for each active quest.
	/// </summary>
	[HideInInspector]
	public List<bool> questCompleteStatus = new List<bool>();

	[HideInInspector]
	public int totalActionItems;
	[HideInInspector]
	public int completedActionItems;

	[HideInInspector]
	public float questCompletedPercetage;

	[HideInInspector]
	public float elapsedTimeForQuestOnScreen = 500f;
	[HideInInspector]
	public float TARGET_ELAPSED_TIME = 12f;

	public Image questButtonImage;
	public Text questButtonPercentage;

	public QuestMenuScreen questMenuScreen;
	public QuestRewardScreen questRewardScreen;

	[HideInInspector]
	public bool enableRewardForTheDay;

	/// <summary>
	/// The full pool in enum order. DecideQuestIds copies it into tempQuests before drawing.
	/// </summary>
	QUEST_ID[] availableQuests = 
	{ 
		QUEST_ID.QUEST_HIRE_NEW_SOLDIER, 
		QUEST_ID.QUEST_UPGRADE_SOLDIER,
		QUEST_ID.QUEST_DISMISS_SOLDIER,
		QUEST_ID.QUEST_REVIVE_SOLDIER,
		QUEST_ID.QUEST_HEAL_SOLDIER,
		QUEST_ID.QUEST_COLLECT_DRONE_REWARD,
		QUEST_ID.QUEST_KILL_MINION,
		QUEST_ID.QUEST_KILL_BOSS,
		QUEST_ID.QUEST_FIGHT_BOSS,	
		QUEST_ID.QUEST_LEAVE_BOSS_FIGHT,
		QUEST_ID.QUEST_REHIRE_SOLDIER,
	};

	DateTime savedLastGamePlayedDate;
	DateTime todaysDate;

	/// <summary>
	/// Frame counter for the refresh in Update. Its start value of 500 is already above 250, so the
	/// first Update refreshes the quest screen at once.
	/// </summary>
	int count = 500;

	bool flag = true;

	public GameObject questNotificationOnScreenGO;
	public Text questNotificationOnScreen;

	float elapsedTime;

	public int GetCurrentDayNumber()
	{
		return PlayerPrefs.GetInt(CURRENT_DAY_NUMBER, 0);
	}

	/// <summary>
	/// Values above 6 wrap to 0, so the day cycles 0..6. For example, advancing from day 6 passes 7
	/// and stores 0. When the day becomes 0, the seven per-day reward keys are deleted so the new
	/// cycle starts without recorded rewards.
	/// </summary>
	public void SetCurrentDayNumber(int num)
	{
		if (num > 6) num = 0;

		PlayerPrefs.SetInt(CURRENT_DAY_NUMBER, num);

		if(num == 0)
		{
			PlayerPrefs.DeleteKey("REWARD_AMOUNT_DAY0");
			PlayerPrefs.DeleteKey("REWARD_AMOUNT_DAY1");
			PlayerPrefs.DeleteKey("REWARD_AMOUNT_DAY2");
			PlayerPrefs.DeleteKey("REWARD_AMOUNT_DAY3");
			PlayerPrefs.DeleteKey("REWARD_AMOUNT_DAY4");
			PlayerPrefs.DeleteKey("REWARD_AMOUNT_DAY5");
			PlayerPrefs.DeleteKey("REWARD_AMOUNT_DAY6");
		}
	}

	/// <summary>
	/// DateTime.Today is local midnight. Subtracting two such dates gives whole calendar days, not
	/// time elapsed since last play.
	/// </summary>
	DateTime GetTodaysDate()
	{
		return DateTime.Today;
	}

	void Awake()
	{
		instance = this;

		todaysDate = GetTodaysDate();

		// First run: seed day 0 and today's date, so the parse below finds a value and the
		// difference comes out as 0 days.
		if(!PlayerPrefs.HasKey(CURRENT_DAY_NUMBER))
		{
			PlayerPrefs.SetInt(CURRENT_DAY_NUMBER, 0);
			PlayerPrefs.SetString(TODAYS_DATE, GetTodaysDate().ToString());
		}

		// The date is saved with ToString and parsed with Convert.ToDateTime, both using the
		// current culture. For example, stored Monday and today Wednesday gives Days 2, which
		// restarts at day 0. Stored Monday and today Tuesday gives Days 1, which advances one day.
		savedLastGamePlayedDate = System.Convert.ToDateTime(PlayerPrefs.GetString(TODAYS_DATE, GetTodaysDate().ToString()));
		TimeSpan diff = GetTodaysDate() - savedLastGamePlayedDate;

		// ResetEntireQuestData also writes today's date, so this branch needs no separate save.
		if(diff.Days > 1)
		{
			ResetEntireQuestData();
			SetCurrentDayNumber(0);
		}
		else if(diff.Days == 1)
		{
			ResetEntireQuestData();
			SetCurrentDayNumber(GetCurrentDayNumber() + 1);
			PlayerPrefs.SetString(TODAYS_DATE, GetTodaysDate().ToString());
		}
		// Re-read so Update compares against the date actually saved after any rollover. When the
		// gap is 0 days, the stored date is left as it was.
		savedLastGamePlayedDate = System.Convert.ToDateTime(PlayerPrefs.GetString(TODAYS_DATE));

		questCompleteStatus.Clear();
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);

		// Runs after the reset, so a deleted ACTIVE_QUEST_IDS forces a fresh random pick instead
		// of restoring yesterday's quests.
		DecideQuestIds();
	}

	public void UpdateQuestOnScreen(string txt)
	{
		questNotificationOnScreen.text = txt;
	}

	/// <summary>
	/// Hides the notification object 1.5 seconds later through a coroutine.
	/// </summary>
	public void RemoveQuestNotificationOnScreen()
	{
		StartCoroutine(DisableQuestNotificationOnScreen());
	}

	IEnumerator DisableQuestNotificationOnScreen()
	{
		yield return new WaitForSeconds(1.5f);
		questNotificationOnScreenGO.SetActive(false);
	}

	/// <summary>
	/// Shows the notification, saves today's date, deletes the stored active-quest list and zeroes
	/// all eleven counters. It does not change the day number; callers set that afterwards.
	/// </summary>
	void ResetEntireQuestData()
	{
		questNotificationOnScreenGO.SetActive(true);

		PlayerPrefs.SetString(TODAYS_DATE, GetTodaysDate().ToString());
		PlayerPrefs.DeleteKey("ACTIVE_QUEST_IDS");
		
		SetHireNewSoliderCount(0);
		SetUpgradeSoliderCount(0);
		SetDismissSoliderCount(0);
		SetReviveSoliderCount(0);
		SetHealSoliderCount(0);
		SetCollectDroneRewardCount(0);
		SetKillMinionCount(0);
		SetKillBossCount(0);
		SetFightBossCount(0);
		SetLeaveBossFightCount(0);
		SetRehireSoldierCount(0);
		
		questCompleteStatus.Clear();
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);
		questCompleteStatus.Add(false);
	}

	/// <summary>
	/// The pool excludes revive on day 0, leaving 10 candidates, and holds all 11 on other days.
	/// </summary>
	void DecideQuestIds()
	{
		tempQuests.Clear();
		if(GetCurrentDayNumber() != 0)
		{
			for (int i = 0; i < availableQuests.Length; ++i)
			{
				tempQuests.Add(availableQuests[i]);
			}
		}
		else
		{
			for (int i = 0; i < availableQuests.Length; ++i)
			{
				if(availableQuests[i] != QuestManager.QUEST_ID.QUEST_REVIVE_SOLDIER)
				{
					tempQuests.Add(availableQuests[i]);
				}
			}
		}

		currentActiveQuests.Clear();
		if(!PlayerPrefs.HasKey("ACTIVE_QUEST_IDS"))
		{
			StringBuilder sb = new StringBuilder();

			// Draws five distinct IDs without replacement. Each pick is removed from tempQuests,
			// so the pool shrinks from 11 to 6 (or from 10 to 5 on day 0). The saved string ends
			// with a colon, e.g. "QUEST_KILL_BOSS:QUEST_HEAL_SOLDIER:...:". Splitting it gives six
			// parts, the last one empty.
			for (int i = 0; i < 5; ++i)
			{
				int randomNum = UnityEngine.Random.Range(0, tempQuests.Count);
				QUEST_ID qid = tempQuests[randomNum];
				currentActiveQuests.Add(qid);

				sb.Append(qid.ToString());
				sb.Append(":");

				tempQuests.Remove(qid);
			}

			SetActiveQuestIds(sb);
		}
		else
		{
			// Restores the five saved tokens in order and ignores the empty sixth part after the
			// trailing colon.
			string[] ids = GetActiveQuestIds().Split(':');
			currentActiveQuests.Add(GetQuestIdFromString(ids[0]));
			currentActiveQuests.Add(GetQuestIdFromString(ids[1]));
			currentActiveQuests.Add(GetQuestIdFromString(ids[2]));
			currentActiveQuests.Add(GetQuestIdFromString(ids[3]));
			currentActiveQuests.Add(GetQuestIdFromString(ids[4]));
		}
	}

	/// <summary>
	/// Inverse of QUEST_ID.ToString for every enum value. Any unmatched string returns
	/// QUEST_COLLECT_DRONE_REWARD.
	/// </summary>
	QUEST_ID GetQuestIdFromString(string str)
	{
		switch(str)
		{
			case "QUEST_HIRE_NEW_SOLDIER" : return QUEST_ID.QUEST_HIRE_NEW_SOLDIER;
			case "QUEST_UPGRADE_SOLDIER" : return QUEST_ID.QUEST_UPGRADE_SOLDIER;
			case "QUEST_DISMISS_SOLDIER" : return QUEST_ID.QUEST_DISMISS_SOLDIER;
			case "QUEST_REVIVE_SOLDIER" : return QUEST_ID.QUEST_REVIVE_SOLDIER;
			case "QUEST_HEAL_SOLDIER" : return QUEST_ID.QUEST_HEAL_SOLDIER;
			case "QUEST_COLLECT_DRONE_REWARD" : return QUEST_ID.QUEST_COLLECT_DRONE_REWARD;
			case "QUEST_KILL_MINION" : return QUEST_ID.QUEST_KILL_MINION;
			case "QUEST_KILL_BOSS" : return QUEST_ID.QUEST_KILL_BOSS;
			case "QUEST_FIGHT_BOSS" : return QUEST_ID.QUEST_FIGHT_BOSS;
			case "QUEST_LEAVE_BOSS_FIGHT" : return QUEST_ID.QUEST_LEAVE_BOSS_FIGHT;
			case "QUEST_REHIRE_SOLDIER" : return QUEST_ID.QUEST_REHIRE_SOLDIER;

		}
		return QUEST_ID.QUEST_COLLECT_DRONE_REWARD;
	}

	void SetActiveQuestIds(StringBuilder sb)
	{
		PlayerPrefs.SetString("ACTIVE_QUEST_IDS", sb.ToString());
	}

	string GetActiveQuestIds()
	{
		return PlayerPrefs.GetString("ACTIVE_QUEST_IDS", string.Empty);
	}

	/// <summary>
	/// Each counter is an int in PlayerPrefs keyed by its quest's enum name, and reads 0 when the
	/// key is missing.
	/// </summary>
	public void SetHireNewSoliderCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_HIRE_NEW_SOLDIER", num);
	}
	public int GetHireNewSoliderCount()
	{
		return PlayerPrefs.GetInt("QUEST_HIRE_NEW_SOLDIER", 0);
	}
	
	public void SetUpgradeSoliderCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_UPGRADE_SOLDIER", num);
	}
	public int GetUpgradeSoliderCount()
	{
		return PlayerPrefs.GetInt("QUEST_UPGRADE_SOLDIER", 0);
	}
	
	public void SetDismissSoliderCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_DISMISS_SOLDIER", num);
	}
	public int GetDismissSoliderCount()
	{
		return PlayerPrefs.GetInt("QUEST_DISMISS_SOLDIER", 0);
	}
	
	public void SetReviveSoliderCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_REVIVE_SOLDIER", num);
	}
	public int GetReviveSoliderCount()
	{
		return PlayerPrefs.GetInt("QUEST_REVIVE_SOLDIER", 0);
	}
	
	public void SetHealSoliderCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_HEAL_SOLDIER", num);
	}
	public int GetHealSoliderCount()
	{
		return PlayerPrefs.GetInt("QUEST_HEAL_SOLDIER", 0);
	}
	
	public int GetCollectDroneRewardCount()
	{
		return PlayerPrefs.GetInt("QUEST_COLLECT_DRONE_REWARD", 0);
	}
	
	public void SetCollectDroneRewardCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_COLLECT_DRONE_REWARD", num);
	}
	
	public int GetKillMinionCount()
	{
		return PlayerPrefs.GetInt("QUEST_KILL_MINION", 0);
	}
	
	public void SetKillMinionCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_KILL_MINION", num);
	}

	public int GetKillBossCount()
	{
		return PlayerPrefs.GetInt("QUEST_KILL_BOSS", 0);
	}
	
	public void SetKillBossCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_KILL_BOSS", num);
	}
	
	public int GetFightBossCount()
	{
		return PlayerPrefs.GetInt("QUEST_FIGHT_BOSS", 0);
	}

	public void SetFightBossCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_FIGHT_BOSS", num);
	}

	public int GetLeaveBossFightCount()
	{
		return PlayerPrefs.GetInt("QUEST_LEAVE_BOSS_FIGHT", 0);
	}
	
	public void SetLeaveBossFightCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_LEAVE_BOSS_FIGHT", num);
	}

	public int GetRehireSoldierCount()
	{
		return PlayerPrefs.GetInt("QUEST_REHIRE_SOLDIER", 0);
	}
	
	public void SetRehireSoldierCount(int num)
	{
		PlayerPrefs.SetInt("QUEST_REHIRE_SOLDIER", num);
	}

	/// <summary>
	/// Does a read-modify-write of the saved counter for any quest ID, whether or not it is active
	/// today. Counts persist across sessions until ResetEntireQuestData zeroes them.
	/// </summary>
	public void IncrementQuestNumber(QUEST_ID questId)
	{
		switch(questId)
		{
			case QUEST_ID.QUEST_HIRE_NEW_SOLDIER:
                SetHireNewSoliderCount(GetHireNewSoliderCount() + 1);
				break;

			case QUEST_ID.QUEST_UPGRADE_SOLDIER:
                SetUpgradeSoliderCount(GetUpgradeSoliderCount() + 1);
				break;

			case QUEST_ID.QUEST_DISMISS_SOLDIER:
                SetDismissSoliderCount(GetDismissSoliderCount() + 1);
				break;

			case QUEST_ID.QUEST_REVIVE_SOLDIER:
                SetReviveSoliderCount(GetReviveSoliderCount() + 1);
				break;

			case QUEST_ID.QUEST_HEAL_SOLDIER:
                SetHealSoliderCount(GetHealSoliderCount() + 1);
				break;

			case QUEST_ID.QUEST_COLLECT_DRONE_REWARD:
                SetCollectDroneRewardCount(GetCollectDroneRewardCount() + 1);
				break;

			case QUEST_ID.QUEST_KILL_MINION:
                SetKillMinionCount(GetKillMinionCount() + 1);
				break;

			case QUEST_ID.QUEST_KILL_BOSS:
                SetKillBossCount(GetKillBossCount() + 1);
				break;

			case QUEST_ID.QUEST_FIGHT_BOSS:
                SetFightBossCount(GetFightBossCount() + 1);
				break;

			case QUEST_ID.QUEST_LEAVE_BOSS_FIGHT:
                SetLeaveBossFightCount(GetLeaveBossFightCount() + 1);
				break;

			case QUEST_ID.QUEST_REHIRE_SOLDIER:
                SetRehireSoldierCount(GetRehireSoldierCount() + 1);
				break;

		}
	}

	// Use this for initialization
	void Start () {
	}


	// Update is called once per frame
	void Update () {
		// Refreshes the menu once every 251 frames: count resets to 0 and the next refresh fires
		// when it reaches 251.
		count++;

		if(count > 250)
		{
			questMenuScreen.UpdateQuests();
			count = 0;
		}

		elapsedTimeForQuestOnScreen += Time.deltaTime;

		// Handles midnight passing while the game runs. The counters are cleared, the day
		// advances, the daily reward flag is turned off, and the date is saved and re-read. New
		// quests are then drawn and the screen is refreshed. Re-reading savedLastGamePlayedDate
		// brings the gap back to 0, so this block runs once per day change.
		if((GetTodaysDate() - savedLastGamePlayedDate).Days == 1)
		{
			flag = true;
			ResetEntireQuestData();
			SetCurrentDayNumber(GetCurrentDayNumber() + 1);
			enableRewardForTheDay = false;
			PlayerPrefs.SetString(TODAYS_DATE, GetTodaysDate().ToString());
			savedLastGamePlayedDate = System.Convert.ToDateTime(PlayerPrefs.GetString(TODAYS_DATE, GetTodaysDate().ToString()));
			DecideQuestIds();
			questMenuScreen.UpdateQuests();
		}
	}
}
