using UnityEngine;

// The tutorial: leads a new player step by step. A step that waits for its button locks the screen (IsScreenLocked),
// and the callers then refuse every other menu. The step reached is saved, so a restart resumes it.
public class FTUEManager : MonoBehaviour {

	// The order matters: states before FTUE_DISMISS_SOLDIER hide the Dismiss button, states after it show it
	public enum FTUE_STATE
	{
		FTUE_TAP_TO_ATTACK,
		FTUE_FIRST_SOLDIER_HIRE,
		FTUE_SECOND_SOLDIER_HIRE,
		FTUE_THIRD_SOLDIER_HIRE,
		FTUE_FIRST_SOLDIER_UPGRADE,
		FTUE_SECOND_SOLDIER_UPGRADE,
		FTUE_THIRD_SOLDIER_UPGRADE,
		FTUE_UPGRADE_LEADER,
		FTUE_FIGHT_BOSS_BUTTON,
		FTUE_DISMISS_SOLDIER,
		FTUE_HIRE_AFTER_DISMISS,
		FTUE_DONE
	}

	public static FTUEManager instance = null;

	public GameObject barracksButtonArrow;
	public GameObject closeButtonFTUEArrow;
	public GameObject dismissButtonFTUEArrow;
	public GameObject hireButtonFTUEArrow;
	public GameObject upgradeButtonForLeaderFTUEArrow;
	public GameObject fightBossButtonFTUEArrow;

	public GameObject tapToAttackInfoScreen;
	public GameObject hireFirstSoliderInfoScreen;
	public GameObject hireSecondSoliderInfoScreen;
	public GameObject hireThirdSoliderInfoScreen;
	public GameObject upgradeFirstSoliderInfoScreen;
	public GameObject upgradeSecondSoliderInfoScreen;
	public GameObject upgradeThirdSoliderInfoScreen;
	public GameObject upgradeLeaderInfoScreen;
	public GameObject dismissInfoScreen;
	public GameObject hireAfterDismissInfoScreen;

	// Carries TweenForFTUEBoxes; RobotsManager shows it for the first boss
	public GameObject toughGuyText;

	private FTUE_STATE currentState;
	private bool isScreenLocked;

	void Awake()
	{
		instance = this;
		currentState = (FTUE_STATE)PlayerPrefs.GetInt ("CURRENT_FTUE_STATE", 0);
		HideAllScreens ();
		closeButtonFTUEArrow.SetActive (false);
		fightBossButtonFTUEArrow.SetActive (false);
		toughGuyText.SetActive (false);
	}

	void Start()
	{
		ShowTapToAttackFTUE ();
	}

	// Each step locks the screen once the player can do it and no panel is open, and lets go again if the player no longer can
	void Update()
	{
		if (currentState == FTUE_STATE.FTUE_TAP_TO_ATTACK || currentState == FTUE_STATE.FTUE_DONE)
		{
			return;
		}
		if (!isScreenLocked && IsStepAlreadyDone ())
		{
			SetCurrentFTUEState (currentState + 1);
			return;
		}
		if (currentState == FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON)
		{
			if (!isScreenLocked && RobotsManager.instance.fightBossButton.activeSelf)
			{
				ShowFightBossButtonFTUE ();
			}
			return;
		}
		bool canDoStep = CanDoStep ();
		if (isScreenLocked && !canDoStep)
		{
			isScreenLocked = false;
			HideAllScreens ();
		}
		else if (!isScreenLocked && canDoStep && !GameManager.instance.lockTap)
		{
			isScreenLocked = true;
			GetStepScreen ().SetActive (true);
			barracksButtonArrow.SetActive (true);
		}
	}

	// Steps the player has made happen already, or that can no longer happen
	bool IsStepAlreadyDone()
	{
		switch (currentState)
		{
		case FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE:
			return SoldiersManager.instance.soldiersList [0].IsHired () || SlotManager.instance.AreAllSlotsOccupied ();
		case FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE:
			return SoldiersManager.instance.soldiersList [1].IsHired () || SlotManager.instance.AreAllSlotsOccupied ();
		case FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE:
			return SoldiersManager.instance.soldiersList [2].IsHired () || SlotManager.instance.AreAllSlotsOccupied ();
		case FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE:
			return !SoldiersManager.instance.soldiersList [0].IsHired ();
		case FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE:
			return !SoldiersManager.instance.soldiersList [1].IsHired ();
		case FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE:
			return !SoldiersManager.instance.soldiersList [2].IsHired ();
		case FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON:
			// A player who never lets a boss go still gets to the dismiss step
			return SoldiersManager.instance.GetTotalUnlockedSoldiers () > 8;
		}
		return false;
	}

	// Whether the player can do the step now: it is affordable, or there is someone to dismiss
	bool CanDoStep()
	{
		switch (currentState)
		{
		case FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE:
			return GeneralManager.instance.GetTotalIronBigInteger () >= SoldiersManager.instance.soldiersList [0].GetHireCostBigInteger ();
		case FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE:
			return GeneralManager.instance.GetTotalIronBigInteger () >= SoldiersManager.instance.soldiersList [1].GetHireCostBigInteger ();
		case FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE:
			return GeneralManager.instance.GetTotalIronBigInteger () >= SoldiersManager.instance.soldiersList [2].GetHireCostBigInteger ();
		case FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE:
			return GeneralManager.instance.GetTotalIronBigInteger () >= SoldiersManager.instance.soldiersList [0].GetNextLevelUpgradeCost ();
		case FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE:
			return GeneralManager.instance.GetTotalIronBigInteger () >= SoldiersManager.instance.soldiersList [1].GetNextLevelUpgradeCost ();
		case FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE:
			return GeneralManager.instance.GetTotalIronBigInteger () >= SoldiersManager.instance.soldiersList [2].GetNextLevelUpgradeCost ();
		case FTUE_STATE.FTUE_UPGRADE_LEADER:
			return GeneralManager.instance.GetTotalIronBigInteger () >= Leader.instance.GetNextLevelUpgradeCost ();
		case FTUE_STATE.FTUE_DISMISS_SOLDIER:
			return SoldiersManager.instance.GetTotalUnlockedSoldiers () > 8 && SoldiersManager.instance.GetTotalHiredSoldiersCount () > 0;
		case FTUE_STATE.FTUE_HIRE_AFTER_DISMISS:
			return SoldiersManager.instance.GetUnlockedAndAvailableSoldiersCount () > 0 && !SlotManager.instance.AreAllSlotsOccupied ();
		}
		return false;
	}

	GameObject GetStepScreen()
	{
		switch (currentState)
		{
		case FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE:
			return hireFirstSoliderInfoScreen;
		case FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE:
			return hireSecondSoliderInfoScreen;
		case FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE:
			return hireThirdSoliderInfoScreen;
		case FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE:
			return upgradeFirstSoliderInfoScreen;
		case FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE:
			return upgradeSecondSoliderInfoScreen;
		case FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE:
			return upgradeThirdSoliderInfoScreen;
		case FTUE_STATE.FTUE_UPGRADE_LEADER:
			return upgradeLeaderInfoScreen;
		case FTUE_STATE.FTUE_DISMISS_SOLDIER:
			return dismissInfoScreen;
		}
		return hireAfterDismissInfoScreen;
	}

	public FTUE_STATE GetCurrentFTUEState()
	{
		return currentState;
	}

	void SetCurrentFTUEState(FTUE_STATE state)
	{
		currentState = state;
		PlayerPrefs.SetInt ("CURRENT_FTUE_STATE", (int)state);
	}

	// Ends the step the player has just done and moves on
	void StepDone(GameObject screen, FTUE_STATE nextState)
	{
		screen.SetActive (false);
		isScreenLocked = false;
		SetCurrentFTUEState (nextState);
	}

	public bool IsScreenLocked()
	{
		return isScreenLocked;
	}

	// Robots hold their attacks until the squad is hired and upgraded and the leader upgraded
	public bool CanRobotAttackAsPerFTUEState()
	{
		return currentState >= FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON;
	}

	public bool Get_IsUpgradeButtonForLeaderArrowShown()
	{
		return PlayerPrefs.GetInt ("IsUpgradeButtonForLeaderArrowShown", 0) == 1;
	}

	public void Set_IsUpgradeButtonForLeaderArrowShown(bool isShown)
	{
		PlayerPrefs.SetInt ("IsUpgradeButtonForLeaderArrowShown", isShown ? 1 : 0);
	}

	// After the player has entered a name
	public void ShowTapToAttackFTUE()
	{
		if (currentState == FTUE_STATE.FTUE_TAP_TO_ATTACK && PlayerPrefs.HasKey ("PLAYER_NAME"))
		{
			tapToAttackInfoScreen.SetActive (true);
		}
	}

	// GameManager: the leader has attacked the robot
	public void TapToAttackDone()
	{
		if (currentState == FTUE_STATE.FTUE_TAP_TO_ATTACK)
		{
			StepDone (tapToAttackInfoScreen, FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE);
		}
	}

	public void ShowNewSoldierUnlockedAndAvailableMessage()
	{
		GenericNotification.instance.ShowNotification ("New soldier unlocked");
		barracksButtonArrow.SetActive (true);
	}

	// The Fight Boss button shows: the player must press it (unless a panel is open, then the next showing asks)
	public void ShowFightBossButtonFTUE()
	{
		if (GameManager.instance.lockTap)
		{
			return;
		}
		isScreenLocked = true;
		fightBossButtonFTUEArrow.SetActive (true);
	}

	public void HideFightBossButtonFTUE()
	{
		StepDone (fightBossButtonFTUEArrow, FTUE_STATE.FTUE_DISMISS_SOLDIER);
	}

	// After a hire or an upgrade: clears the step's arrows and screens, unless a step still waits
	public void HideAllScreens()
	{
		if (isScreenLocked)
		{
			return;
		}
		barracksButtonArrow.SetActive (false);
		hireButtonFTUEArrow.SetActive (false);
		dismissButtonFTUEArrow.SetActive (false);
		upgradeButtonForLeaderFTUEArrow.SetActive (false);
		tapToAttackInfoScreen.SetActive (false);
		hireFirstSoliderInfoScreen.SetActive (false);
		hireSecondSoliderInfoScreen.SetActive (false);
		hireThirdSoliderInfoScreen.SetActive (false);
		upgradeFirstSoliderInfoScreen.SetActive (false);
		upgradeSecondSoliderInfoScreen.SetActive (false);
		upgradeThirdSoliderInfoScreen.SetActive (false);
		upgradeLeaderInfoScreen.SetActive (false);
		dismissInfoScreen.SetActive (false);
		hireAfterDismissInfoScreen.SetActive (false);
	}

	public void RemoveHireFirstSoldierInfoScreen()
	{
		StepDone (hireFirstSoliderInfoScreen, FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE);
	}

	public void RemoveHireSecondSoldierInfoScreen()
	{
		StepDone (hireSecondSoliderInfoScreen, FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE);
	}

	public void RemoveHireThirdSoldierInfoScreen()
	{
		StepDone (hireThirdSoliderInfoScreen, FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE);
	}

	public void RemoveUpgradeFirstSoldierInfoScreen()
	{
		StepDone (upgradeFirstSoliderInfoScreen, FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE);
	}

	public void RemoveUpgradeSecondSoldierInfoScreen()
	{
		StepDone (upgradeSecondSoliderInfoScreen, FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE);
	}

	public void RemoveUpgradeThirdSoldierInfoScreen()
	{
		StepDone (upgradeThirdSoliderInfoScreen, FTUE_STATE.FTUE_UPGRADE_LEADER);
	}

	public void SetScreenUnlocked_UpgradeLeader()
	{
		StepDone (upgradeLeaderInfoScreen, FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON);
	}

	public void RemoveDismissInfoScreen()
	{
		StepDone (dismissInfoScreen, FTUE_STATE.FTUE_HIRE_AFTER_DISMISS);
	}

	public void RemoveHireAfterDismissInfoScreen()
	{
		StepDone (hireAfterDismissInfoScreen, FTUE_STATE.FTUE_DONE);
	}
}
