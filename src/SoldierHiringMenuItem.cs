/*
 * Drives one card on the squad hiring screen, showing either the leader or the soldier picked by
 * soldierId. The card reads live figures from the Leader, SoldiersManager, GeneralManager and
 * FTUEManager singletons and does not store game state of its own. UpdateAllValues fills in the
 * whole card, including name, weapon and picture; it runs in Awake and can be called from outside.
 * UpdateValues refreshes only the numbers, button states and tints, and it runs every few dozen
 * frames from Update. The button handlers change the game state, call UpdateValues to redraw, and
 * send analytics and tutorial signals. A pointer-down and pointer-up pair, together with Update,
 * turns a hold on the upgrade button into repeated upgrades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using IronGiant;

public class SoldierHiringMenuItem : MonoBehaviour
{
	// Set in inspector based on the SoldierHiringMenuItem game object's place
	// Slot 0
	// SLOT 5	  SLOT 4	SLOT 3
	//		SLOT 2		SLOT 1
	public SoldiersManager.SOLDIER_ID soldierId;
	/// <summary>
	/// When true, the refresh and upgrade paths read only from Leader.instance and return before
	/// any soldier list lookup. The hire, revive, dismiss and OnEnable paths still use soldierId.
	/// </summary>
	public bool isThisLeader;//set from inspector
	public Text nameText;
	public Text currentDamageText;
	public Text currentDpsText;
	public Text hireCostText;
	/// <summary>
	/// Hire cost cached by the last refresh that found the soldier unhired. Only the hire button
	/// tint reads it; HireButtonPressed reads the cost from the soldier list again.
	/// </summary>
	BigInteger hireCost;
	public Text upgradeCostText;
	public Image soldierPic;
	public Text levelNumberText;
	public GameObject hireButton;
	public GameObject UpgradeButton;
	public GameObject DismissButton;
	public Text unlocksAtLevelText;
	public GameObject lockSymbol;
	/// <summary>
	/// Cost of the next level, cached by each refresh and again after each upgrade.
	/// UpgradeButtonPressed checks iron against this cached value, so it is only as current as the
	/// last refresh or upgrade.
	/// </summary>
	BigInteger upgradeCost;
	public Image hireButton_Green,hireButton_Orange,hireButton_Overlay;
	public Text speedValText;
	public Text weaponNameText;
	public Text reviveCost;
	public GameObject reviveButton;
	public Text weaponTitle, damageTitle, dpsTitle;
	public GameObject healthBar;
	public Image fillBar;
	public Text damageValPart1, damageValPartPlus, damageValPart2;
	public GameObject maxedOutText;
	/// <summary>
	/// Number of idle frames between automatic refreshes in Update. OnEnable replaces it before the
	/// first Update.
	/// </summary>
	float updateDelay = 100;

	/// <summary>
	/// One builder shared by every analytics event on this card. Each use clears it first, so no
	/// text carries over from an earlier event.
	/// </summary>
	System.Text.StringBuilder sb = new System.Text.StringBuilder();

	public Image upgradeButton_Green,upgradeButton_Orange,upgradeButton_Overlay;
	public Image reviveButton_Green,reviveButton_Orange;
	public Image upgradeButtonImage;
	public Image hireButtonImage;
	public Image reviveButtonImage;

	public SoldierHiringScreen soldierHiringScreen;

	/// <summary>
	/// cnt counts idle frames toward updateDelay. upgradeCount counts frames held past the
	/// one-second mark.
	/// </summary>
	int cnt = 0,upgradeCount=0;
	/// <summary>
	/// Seconds the upgrade button has been held, counted in Update while isPointerDown is true.
	/// </summary>
	float tapTime;
	bool isPointerDown;

	void Awake()
	{
		// The full refresh here sets name, weapon and picture, because UpdateValues never sets
		// those for soldiers.
		UpdateAllValues ();
	}

	/// <summary>
	/// Light refresh of numbers, visibility and tints. Unlike UpdateAllValues it skips name, weapon
	/// and picture, and at the end it asks soldierHiringScreen to refresh its squad details.
	/// </summary>
	public void UpdateValues()
	{
		// The leader's layout is set by UpdateAllValues, so this branch only refreshes text and
		// the upgrade tint. It returns before the soldier code and before UpdateSquadDetails.
		if (isThisLeader) {
			damageValPart1.text = Leader.instance.GetCurrentTapDamageString ();
			// The second damage field shows the gain from the next level, not a total. For
			// example, a current damage of 120 and a next-level damage of 150 display as 120 + 30.
			damageValPart2.text = GeneralManager.instance.ConvertBigIntegerToString (Leader.instance.GetNextLevelDamageValue () - Leader.instance.GetCurrentTapDamageBigInteger ());
			upgradeCost = Leader.instance.GetNextLevelUpgradeCost ();
			upgradeCostText.text = GeneralManager.instance.ConvertBigIntegerToString (upgradeCost);

			levelNumberText.text = "Level : " + Leader.instance.GetCurrentLevel ();

			nameText.text = PlayerPrefs.GetString("PLAYER_NAME","User");

			weaponNameText.text = "Solo Gun";
			if (UpgradeButton.activeSelf) {
				// Orange means the player cannot afford it. Equal amounts count as affordable: 500
				// iron against a cost of 500 gives green.
				if (GeneralManager.instance.GetTotalIronBigInteger () < upgradeCost) {
					upgradeButtonImage.sprite = upgradeButton_Orange.sprite;
				} else {
					upgradeButtonImage.sprite = upgradeButton_Green.sprite;
					if(FTUEManager.instance.Get_IsUpgradeButtonForLeaderArrowShown()==false)
					{	
						// The leader arrow is shown only while the hiring screen's current page
						// maps to SOLDIER_ID.NONE, and only until the shown flag is set in
						// UpgradeButtonPressed.
						if(SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen)==SoldiersManager.SOLDIER_ID.NONE)
						{	
							if(FTUEManager.instance.upgradeButtonForLeaderFTUEArrow.activeSelf==false)
							{
								StartCoroutine (ShowLeaderUpgradeFTUEArrow());
							}
						}
					}
				}
			}
			return;
		}

		// Every lookup below indexes soldiersList with the enum value of soldierId, so that value
		// must be a valid index into the list.
		if (SoldiersManager.instance!=null && SoldiersManager.instance.soldiersList!=null) {
			levelNumberText.text = "Level : " + SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentLevel ();

			currentDpsText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetDPS_String ();
			speedValText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetTIME_PER_ATTACK ().ToString();

			// Three exclusive states decide the buttons: not hired shows Hire, hired and alive
			// shows Upgrade, and hired but dead shows Revive.
			if (!SoldiersManager.instance.soldiersList [(int)soldierId].IsHired ()) {
				
				// ToggleData(true) turns on every data element and all three buttons, so each
				// branch then turns off what its state does not use.
				ToggleData (true);
				hireButton.SetActive (true);			//hirecost
				hireCost = SoldiersManager.instance.soldiersList [(int)soldierId].GetHireCostBigInteger ();
				hireCostText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetHireCostString ();

				//damageValue
				hireButton_Overlay.gameObject.SetActive (false);
				UpgradeButton.SetActive (false);
				reviveButton.SetActive (false);

				currentDamageText.gameObject.SetActive (true);
				damageValPart1.gameObject.SetActive (false);//not
				damageValPart2.gameObject.SetActive (false);//hired
				damageValPartPlus.gameObject.SetActive (false);//yet
				currentDamageText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentDamage_String ();


			} else if (!SoldiersManager.instance.soldiersList [(int)soldierId].IsThisSoldierDead ()) {
				//hired,aliveNow
				ToggleData (true);
				// The gain between these two values feeds the second damage field, in the same way
				// as the leader's figures.
				BigInteger nextLevelDmgVal = SoldiersManager.instance.soldiersList [(int)soldierId].GetNextLevelDamageValue ();
				BigInteger currentDmgVal = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentTapDamageBigInteger ();

				//damageValue
				currentDamageText.gameObject.SetActive (false);
				damageValPart1.gameObject.SetActive (true);
				damageValPart2.gameObject.SetActive (true);
				damageValPartPlus.gameObject.SetActive (true);
				damageValPart1.text = GeneralManager.instance.ConvertBigIntegerToString (currentDmgVal);
				damageValPart2.text = GeneralManager.instance.ConvertBigIntegerToString (nextLevelDmgVal - currentDmgVal);

				//upgradecost
				upgradeCost = SoldiersManager.instance.soldiersList [(int)soldierId].GetNextLevelUpgradeCost ();
				upgradeCostText.text = GeneralManager.instance.ConvertBigIntegerToString (upgradeCost);

				hireButton.SetActive (false);
				UpgradeButton.SetActive (true);
				reviveButton.SetActive (false);


			} else {
				//dead
				ToggleData (true);
				hireButton.SetActive (false);
				UpgradeButton.SetActive (false);
				reviveButton.SetActive (true);

				reviveCost.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetReviveCost_String ();

				//damageValue
				currentDamageText.gameObject.SetActive (true);
				damageValPart1.gameObject.SetActive (false);
				damageValPart2.gameObject.SetActive (false);
				damageValPartPlus.gameObject.SetActive (false);
				currentDamageText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentDamage_String ();


			}

			// This check runs after the state branch so that it overrides it. A card that is
			// unhired and above the player's level loses all its data, including the Hire button
			// the branch just enabled.
			if(!SoldiersManager.instance.soldiersList [(int)soldierId].IsHired () && Player.instance.GetPlayerLevel () < SoldiersManager.instance.soldiersList [(int)soldierId].GetUnlockAtLevel ()){
				// ToggleData(false) also hides the lock symbol and the unlock text, so those two
				// must be turned back on afterwards and not before.
				ToggleData (false);

				unlocksAtLevelText.gameObject.SetActive(true);
				lockSymbol.SetActive(true);

				unlocksAtLevelText.text = "(Unlocks at level "+SoldiersManager.instance.soldiersList [(int)soldierId].GetUnlockAtLevel()+")";

			} else {
					lockSymbol.SetActive(false);
					unlocksAtLevelText.gameObject.SetActive(false);
			}
		}

		// Green also points the hire arrow while the screen is locked in one of the seven hire or
		// upgrade tutorial states. The coroutine only starts while the arrow is still inactive.
		if (UpgradeButton.activeSelf) {

			if (GeneralManager.instance.GetTotalIronBigInteger () < upgradeCost) {
				upgradeButtonImage.sprite = upgradeButton_Orange.sprite;
			} else {
				upgradeButtonImage.sprite = upgradeButton_Green.sprite;
				if(FTUEManager.instance.IsScreenLocked())
				{
					// A match on any of these seven tutorial states is enough to point the arrow.
					if(FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_HIRE_AFTER_DISMISS || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE)
					{
						if(FTUEManager.instance.hireButtonFTUEArrow.activeSelf==false)
						{
							StartCoroutine (ShowHireButtonFTUEArrow());
						}
					}
				}
			}
		}

		// On a locked card the Hire button was hidden above, so the card gets no tint and no
		// arrow.
		if (hireButton.activeSelf) {
			if (GeneralManager.instance.GetTotalIronBigInteger () < hireCost) {
				hireButton_Overlay.gameObject.SetActive (false);
				hireButtonImage.sprite = hireButton_Orange.sprite;
			} else {
				hireButton_Overlay.gameObject.SetActive (false);
				hireButtonImage.sprite = hireButton_Green.sprite;
				if(FTUEManager.instance.IsScreenLocked())
				{
					if(FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_HIRE_AFTER_DISMISS || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE)
					{
						if(FTUEManager.instance.hireButtonFTUEArrow.activeSelf==false)
						{
							StartCoroutine (ShowHireButtonFTUEArrow());
						}
					}
				}
			}
		}

		if (reviveButton.activeSelf) {
			// The revive cost is read fresh here rather than cached like the hire and upgrade
			// costs.
			if (GeneralManager.instance.GetTotalIronBigInteger () < SoldiersManager.instance.soldiersList [(int)soldierId].GetReviveCost_BigInteger ()) {
				reviveButtonImage.sprite = reviveButton_Orange.sprite; 
			} else {
				reviveButtonImage.sprite = reviveButton_Green.sprite;
			}
		}


		DismissButton.SetActive (false);//done to avoid blink on each update for first time for all
		// These comparisons rely on the declaration order of FTUE_STATE. States declared before
		// the dismiss step keep the button hidden, and states after it show it for every hired
		// soldier.
		if (FTUEManager.instance.GetCurrentFTUEState () == FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER) {
					// During the dismiss step, the button appears only when more than 8 soldiers
					// are unlocked, this soldier is hired and the tutorial has locked the screen.
					// In any other case it stays hidden from the reset above.
					if (SoldiersManager.instance.GetTotalUnlockedSoldiers () > 8 && SoldiersManager.instance.soldiersList [(int)soldierId].IsHired ()) {
							if (FTUEManager.instance.IsScreenLocked ()) {
									//for the first FTUE state show dismiss button
									if (FTUEManager.instance.dismissButtonFTUEArrow.activeSelf == false) {
											StartCoroutine (ShowDissmissButtonFTUEArrow ());
									}
									DismissButton.SetActive (true);
							}
					} else {
							DismissButton.SetActive (false);
					}
					
		} else if (FTUEManager.instance.GetCurrentFTUEState () > FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER) {
				if (SoldiersManager.instance.soldiersList [(int)soldierId].IsHired ()) {
						DismissButton.SetActive (true);
				} else {
						DismissButton.SetActive (false);
				}
		} else if (FTUEManager.instance.GetCurrentFTUEState () < FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER) {
				DismissButton.SetActive (false);
		}



		//health bar
		float currentBlocks = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentHealthBarBlocks ();
		float totalBlocks=SoldiersManager.instance.soldiersList [(int)soldierId].GetTotalBlockHealth ();
		// Fill is the share of health blocks left. For example, 3 blocks out of 5 gives a fill
		// amount of 0.6.
		fillBar.fillAmount = currentBlocks/totalBlocks;


		// Level 1000 is treated as the cap. An alive hired soldier at the cap shows the maxed
		// label and loses the "+gain" part, and the label then blocks UpgradeButtonPressed.
		if (SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentLevel () >= 1000) {
			//maxedOut..
			if (SoldiersManager.instance.soldiersList [(int)soldierId].IsHired () && !SoldiersManager.instance.soldiersList[(int)soldierId].IsThisSoldierDead()) {
					maxedOutText.SetActive (true);
					damageValPartPlus.gameObject.SetActive (false);
					damageValPart2.gameObject.SetActive (false);
			} else {
					maxedOutText.SetActive (false);
			}
		}
		// Reached only by soldier cards, because the leader branch returned earlier.
		soldierHiringScreen.UpdateSquadDetails ();
	}


	/// <summary>
	/// Shows the arrow half a second after the coroutine starts, and only if the arrow was inactive
	/// when it started. The final yield just ends the coroutine.
	/// </summary>
	IEnumerator ShowHireButtonFTUEArrow()
	{
		if(FTUEManager.instance.hireButtonFTUEArrow.activeSelf==false)
		{
			yield return new WaitForSeconds(0.5f);
			FTUEManager.instance.hireButtonFTUEArrow.SetActive(true);
		}
		yield return null;
	}

	/// <summary>
	/// Same delayed reveal as ShowHireButtonFTUEArrow, applied to the dismiss arrow.
	/// </summary>
	IEnumerator ShowDissmissButtonFTUEArrow()
	{
		if(FTUEManager.instance.dismissButtonFTUEArrow.activeSelf==false)
		{
			yield return new WaitForSeconds(0.5f);
			FTUEManager.instance.dismissButtonFTUEArrow.SetActive(true);
		}
		yield return null;
	}
	/// <summary>
	/// Same delayed reveal as ShowHireButtonFTUEArrow, applied to the leader upgrade arrow.
	/// </summary>
	IEnumerator ShowLeaderUpgradeFTUEArrow()
	{
		if(FTUEManager.instance.upgradeButtonForLeaderFTUEArrow.activeSelf==false)
		{
			yield return new WaitForSeconds(0.5f);
			FTUEManager.instance.upgradeButtonForLeaderFTUEArrow.SetActive(true);
		}
		yield return null;
	}

	/// <summary>
	/// Full refresh. It does everything UpdateValues does and also sets title, weapon name and
	/// picture, but it does not call UpdateSquadDetails.
	/// </summary>
	public void UpdateAllValues()//called from some outside function to update values when necessary like hire screen scroll end
	{
		// The leader card always shows the split damage fields and only the Upgrade button. It has
		// no DPS, health bar, hire, revive or dismiss controls.
		if (isThisLeader) {
			currentDamageText.gameObject.SetActive (false);
			damageValPart1.gameObject.SetActive (true);
			damageValPart2.gameObject.SetActive (true);
			damageValPartPlus.gameObject.SetActive (true);
			damageValPart1.text = Leader.instance.GetCurrentTapDamageString ();
			damageValPart2.text = GeneralManager.instance.ConvertBigIntegerToString (Leader.instance.GetNextLevelDamageValue () - Leader.instance.GetCurrentTapDamageBigInteger ());
			upgradeCost = Leader.instance.GetNextLevelUpgradeCost ();
			upgradeCostText.text = GeneralManager.instance.ConvertBigIntegerToString (upgradeCost);
			levelNumberText.text = "Level : " + Leader.instance.GetCurrentLevel ();
			// The leader's name comes from the saved player name, with "User" when none is stored.
			nameText.text = PlayerPrefs.GetString("PLAYER_NAME","User");
			weaponNameText.text = "Solo Gun";
			dpsTitle.gameObject.SetActive(false);
			currentDpsText.gameObject.SetActive(false);
			DismissButton.SetActive (false);
			UpgradeButton.SetActive (true);
			reviveButton.SetActive (false);
			hireButton.SetActive (false);
			healthBar.SetActive (false);
			fillBar.gameObject.SetActive (false);

			if (UpgradeButton.activeSelf) {
				if (GeneralManager.instance.GetTotalIronBigInteger () < upgradeCost) {
					upgradeButtonImage.sprite = upgradeButton_Orange.sprite;
				} else {
					upgradeButtonImage.sprite = upgradeButton_Green.sprite;
					if(FTUEManager.instance.Get_IsUpgradeButtonForLeaderArrowShown()==false)
					{	
						if(SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen)==SoldiersManager.SOLDIER_ID.NONE)
						{	if(FTUEManager.instance.upgradeButtonForLeaderFTUEArrow.activeSelf==false)
							{
								StartCoroutine (ShowLeaderUpgradeFTUEArrow());
							}
						}
					}
				}
			}
			
			return;
		}
		
		if (SoldiersManager.instance!=null && SoldiersManager.instance.soldiersList!=null) {
			nameText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetTitle();
			
			levelNumberText.text = "Level : " + SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentLevel ();
			
			currentDpsText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetDPS_String ();
			speedValText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetTIME_PER_ATTACK ().ToString();

			weaponNameText.text = SoldiersManager.instance.GetWeaponName(soldierId);
			
			// The picture is copied as a sprite from the Image that SoldiersManager returns for
			// this id.
			soldierPic.sprite = SoldiersManager.instance.GetSoldierPic(soldierId).sprite;
			if (!SoldiersManager.instance.soldiersList [(int)soldierId].IsHired ()) {
				
				ToggleData (true);
				hireButton.SetActive (true);			//hirecost
				hireCost = SoldiersManager.instance.soldiersList [(int)soldierId].GetHireCostBigInteger ();
				hireCostText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetHireCostString ();
				
				//damageValue
				hireButton_Overlay.gameObject.SetActive (false);
				UpgradeButton.SetActive (false);
				DismissButton.SetActive(false);
				reviveButton.SetActive (false);
				
				currentDamageText.gameObject.SetActive (true);
				damageValPart1.gameObject.SetActive (false);//not
				damageValPart2.gameObject.SetActive (false);//hired
				damageValPartPlus.gameObject.SetActive (false);//yet
				currentDamageText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentDamage_String ();
				
				
				
			} else if (!SoldiersManager.instance.soldiersList [(int)soldierId].IsThisSoldierDead ()) {
				//hired,aliveNow
				ToggleData (true);
				BigInteger nextLevelDmgVal = SoldiersManager.instance.soldiersList [(int)soldierId].GetNextLevelDamageValue ();
				BigInteger currentDmgVal = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentTapDamageBigInteger ();
				
				//damageValue
				currentDamageText.gameObject.SetActive (false);
				damageValPart1.gameObject.SetActive (true);
				damageValPart2.gameObject.SetActive (true);
				damageValPartPlus.gameObject.SetActive (true);
				damageValPart1.text = GeneralManager.instance.ConvertBigIntegerToString (currentDmgVal);
				damageValPart2.text = GeneralManager.instance.ConvertBigIntegerToString (nextLevelDmgVal - currentDmgVal);
				
				//upgradecost
				upgradeCost = SoldiersManager.instance.soldiersList [(int)soldierId].GetNextLevelUpgradeCost ();
				upgradeCostText.text = GeneralManager.instance.ConvertBigIntegerToString (upgradeCost);
				
				hireButton.SetActive (false);
				UpgradeButton.SetActive (true);
				// This Dismiss state is overridden a few lines below, where the button is hidden
				// and then shown again only under the tutorial-state rules.
				DismissButton.SetActive(true);
				reviveButton.SetActive (false);
				
				
			} else {
				//dead
				ToggleData (true);
				hireButton.SetActive (false);
				UpgradeButton.SetActive (false);
				reviveButton.SetActive (true);
				DismissButton.SetActive(true);
				
				reviveCost.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetReviveCost_String ();
				
				//damageValue
				currentDamageText.gameObject.SetActive (true);
				damageValPart1.gameObject.SetActive (false);
				damageValPart2.gameObject.SetActive (false);
				damageValPartPlus.gameObject.SetActive (false);
				currentDamageText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentDamage_String ();
				
				
			}
			
			if(!SoldiersManager.instance.soldiersList [(int)soldierId].IsHired () && Player.instance.GetPlayerLevel () < SoldiersManager.instance.soldiersList [(int)soldierId].GetUnlockAtLevel ()){
				ToggleData (false);
				
				unlocksAtLevelText.gameObject.SetActive(true);
				lockSymbol.SetActive(true);
				
				unlocksAtLevelText.text = "(Unlocks at level "+SoldiersManager.instance.soldiersList [(int)soldierId].GetUnlockAtLevel()+")";
				
			} else {
				lockSymbol.SetActive(false);
				unlocksAtLevelText.gameObject.SetActive(false);
			}
		}
		
		if (UpgradeButton.activeSelf) {
			
			if (GeneralManager.instance.GetTotalIronBigInteger () < upgradeCost) {
				upgradeButtonImage.sprite = upgradeButton_Orange.sprite;
			} else {
				upgradeButtonImage.sprite = upgradeButton_Green.sprite;
				if(FTUEManager.instance.IsScreenLocked())
				{
					if(FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_HIRE_AFTER_DISMISS || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE)
					{
						if(FTUEManager.instance.hireButtonFTUEArrow.activeSelf==false)
						{
							StartCoroutine (ShowHireButtonFTUEArrow());
						}
					}
				}
			}
		}
		
		if (hireButton.activeSelf) {
			if (GeneralManager.instance.GetTotalIronBigInteger () < hireCost) {
				hireButton_Overlay.gameObject.SetActive (false);
				hireButtonImage.sprite = hireButton_Orange.sprite;
			} else {
				hireButton_Overlay.gameObject.SetActive (false);
				hireButtonImage.sprite = hireButton_Green.sprite;
				if(FTUEManager.instance.IsScreenLocked())
				{
					if(FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_HIRE_AFTER_DISMISS || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_HIRE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE || FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE)
					{
						if(FTUEManager.instance.hireButtonFTUEArrow.activeSelf==false)
						{
							StartCoroutine (ShowHireButtonFTUEArrow());
						}
					}
				}
			}
		}
		
		if (reviveButton.activeSelf) {
			if (GeneralManager.instance.GetTotalIronBigInteger () < SoldiersManager.instance.soldiersList [(int)soldierId].GetReviveCost_BigInteger ()) {
				reviveButtonImage.sprite = reviveButton_Orange.sprite; 
			} else {
				reviveButtonImage.sprite = reviveButton_Green.sprite;
			}
		}


		// Every path ends at the same tutorial-state rules, so the button's final state does not
		// depend on which branch ran above.
		DismissButton.SetActive (false);//done to avoid blink on each update for first time for all
		if(FTUEManager.instance.GetCurrentFTUEState ()==FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER){
			if(SoldiersManager.instance.GetTotalUnlockedSoldiers() > 8   && SoldiersManager.instance.soldiersList [(int)soldierId].IsHired () ){
				if(FTUEManager.instance.IsScreenLocked())
				{
					//for the first FTUE state show dismiss button
					if(FTUEManager.instance.dismissButtonFTUEArrow.activeSelf==false)
					{
						StartCoroutine (ShowDissmissButtonFTUEArrow());
					}
					DismissButton.SetActive(true);
				}
			}else{
				DismissButton.SetActive(false);
			}
			
		}else if(FTUEManager.instance.GetCurrentFTUEState ()>FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER){
			if(SoldiersManager.instance.soldiersList [(int)soldierId].IsHired () ){
				DismissButton.SetActive(true);
			}else{
				DismissButton.SetActive(false);
			}
		}else if(FTUEManager.instance.GetCurrentFTUEState ()<FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER){
			DismissButton.SetActive(false);
		}
		
		
		
		//health bar
		float currentBlocks = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentHealthBarBlocks ();
		float totalBlocks = SoldiersManager.instance.soldiersList [(int)soldierId].GetTotalBlockHealth ();
		fillBar.fillAmount = currentBlocks/totalBlocks;
		
		
		if (SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentLevel () >= 1000) {
			//maxedOut..
			if (SoldiersManager.instance.soldiersList [(int)soldierId].IsHired () && !SoldiersManager.instance.soldiersList[(int)soldierId].IsThisSoldierDead()) {
				maxedOutText.SetActive (true);
				damageValPartPlus.gameObject.SetActive (false);
				damageValPart2.gameObject.SetActive (false);
			} else {
				maxedOutText.SetActive (false);
			}
		}
	}
	
	
	
	public void DismissButtonPressed()
	{
		// Only the card whose soldier is on the current page forwards the dismiss to the screen.
		// The barracks count is refreshed in every case.
		if(soldierId == SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen))
			soldierHiringScreen.DismissButtonPressed ();
		SoldiersManager.instance.UpdateSolidersCountOnBarracksButton ();
	}
	
	void OnEnable()
	{
		// The integer overload of Random.Range excludes its upper bound, so the delay is 50 to 149
		// frames. This spreads the idle refreshes of different cards over different frames.
		updateDelay = Random.Range (50, 150);
		// Only the card for the current page refreshes on enable; other cards wait for their idle
		// timer in Update.
		if(soldierId == SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen))
			UpdateValues ();
	}

	void Update()
	{
		// While the button is held, the idle refresh pauses and time is counted toward a long
		// press.
		if(isPointerDown)
		{
			tapTime += Time.deltaTime;
			// Past one second, every fourth frame fires one upgrade. At 60 frames per second that
			// gives about 15 upgrades per second for as long as the button is held.
			if(tapTime>=1)
			{
				upgradeCount++;
				if(upgradeCount>3)
				{
					UpgradeButtonPressed (true);
					upgradeCount=0;
				}
			}
		}else{
			cnt++;
			// With updateDelay at 50, UpdateValues runs on the 51st idle frame, and then the count
			// starts over.
			if (cnt > updateDelay) {
				UpdateValues ();
				cnt = 0;
			}
		}
	}
	
	/// <summary>
	/// Shows or hides all the data elements and the hire, upgrade and revive buttons together.
	/// DismissButton and maxedOutText are not included, so callers set those separately.
	/// </summary>
	public void ToggleData (bool show)
	{
		weaponNameText.gameObject.SetActive (show);
		currentDpsText.gameObject.SetActive (show);
		currentDamageText.gameObject.SetActive (show);
		levelNumberText.gameObject.SetActive (show);
		hireButton.SetActive (show);
		hireButton_Overlay.gameObject.SetActive (show);
		UpgradeButton.SetActive (show);
		reviveButton.SetActive (show);
		weaponTitle.gameObject.SetActive (show);
		damageTitle.gameObject.SetActive (show);
		lockSymbol.SetActive (show);
		dpsTitle.gameObject.SetActive (show);
		unlocksAtLevelText.gameObject.SetActive (show);
		healthBar.SetActive (show);
		fillBar.gameObject.SetActive (show);
	}

	public void UpgradeButtonPointerDown()
	{
		// Resets the timer so each press is measured from zero.
		tapTime = 0f;
		isPointerDown = true;
	}

	public void UpgradeButtonPointerUp()
	{
		if (!isPointerDown)
			return;

		// A release before one second counts as a tap and does one upgrade with a click sound. A
		// longer hold has already been upgrading in Update, so the release only stops it.
		if(tapTime < 1f)
		{
			UpgradeButtonPressed (false);
			SoundManager.instance.PlayButtonClickSFX();
		}

		isPointerDown = false;
		tapTime = 0f;
	}

	public void GoToStore(BigInteger costToCompare)
	{
	}

	/// <summary>
	/// isLongPress comes from the hold loop in Update. It changes only the message on failure: for
	/// the leader, a long press always gives the notification instead of GoToStore.
	/// </summary>
	public void UpgradeButtonPressed(bool isLongPress)
	{	
		// At the level cap, and during the locked dismiss tutorial step, the call does nothing,
		// not even play a sound.
		if(maxedOutText.activeSelf)
			return;

		if(FTUEManager.instance.IsScreenLocked() && FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER)
			return;


		if (isThisLeader) {
			//only modify the leader
			if (GeneralManager.instance.GetTotalIronBigInteger () >= upgradeCost) {
				if(FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_UPGRADE_LEADER)
				{
					// The first leader upgrade during its tutorial step unlocks the screen and
					// points the player at the close button.
					FTUEManager.instance.SetScreenUnlocked_UpgradeLeader();
					FTUEManager.instance.closeButtonFTUEArrow.SetActive(true);
				}

				// After the upgrade, the cached cost and texts are read again so that a fast hold
				// loop compares against the new price.
				Leader.instance.UpgradeLeader ();
				upgradeCost = Leader.instance.GetNextLevelUpgradeCost ();
				upgradeCostText.text = GeneralManager.instance.ConvertBigIntegerToString (upgradeCost);
				levelNumberText.text ="Level : "+ Leader.instance.GetCurrentLevel ();
				currentDamageText.text = GeneralManager.instance.ConvertBigIntegerToString (Leader.instance.GetNextLevelDamageValue ());
				// Marks the leader arrow as shown, so refreshes stop starting the arrow coroutine.
				FTUEManager.instance.Set_IsUpgradeButtonForLeaderArrowShown(true);
				sb.Remove(0,sb.Length);
				sb.Append("Upgrade:Leader:");
				sb.Append(Player.instance.GetPlayerLevel().ToString());
				AnalyticsManager.instance.LogDesignEvent(sb.ToString());
				Leader.instance.ShowUpgradeEffect();
				FTUEManager.instance.HideAllScreens();
			} else if (isLongPress) {
				GenericNotification.instance.ShowNotification ("No Enough Coins");
			} else {
				if(FTUEManager.instance.CanRobotAttackAsPerFTUEState())
					GoToStore (upgradeCost);
				else
					GenericNotification.instance.ShowNotification ("No Enough Coins");
			}
			// The leader path refreshes and plays the upgrade sound whether or not the upgrade
			// happened, then returns before the soldier code.
			UpdateValues();
			SoundManager.instance.PlayUpgradeSFX();
			return;
		}
		if (GeneralManager.instance.GetTotalIronBigInteger () >= upgradeCost) {
			// Iron is taken before the upgrade, so the cost read afterwards is the price of the
			// following level.
			GeneralManager.instance.SubtractFromTotalIron (upgradeCost);
			SoldiersManager.instance.soldiersList [(int)soldierId].UpgradeSoldier ();
			BigInteger nextLevelDmgVal = SoldiersManager.instance.soldiersList [(int)soldierId].GetNextLevelDamageValue ();
			BigInteger currentDmgVal = SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentTapDamageBigInteger ();
			//damageValue
			currentDamageText.text = "+"+GeneralManager.instance.ConvertBigIntegerToString (nextLevelDmgVal-currentDmgVal);
			upgradeCost = SoldiersManager.instance.soldiersList [(int)soldierId].GetNextLevelUpgradeCost ();
			upgradeCostText.text = GeneralManager.instance.ConvertBigIntegerToString (upgradeCost);
			nameText.text = SoldiersManager.instance.soldiersList [(int)soldierId].GetTitle ();
			levelNumberText.text = "Level : " + SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentLevel ();
			QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_UPGRADE_SOLDIER);
			sb.Remove(0,sb.Length);
			sb.Append("Upgrade:Soldier:");
			sb.Append(SoldiersManager.instance.GetSoldierIdString(soldierId));
			sb.Append(":");
			sb.Append(Player.instance.GetPlayerLevel().ToString());
			AnalyticsManager.instance.LogDesignEvent(sb.ToString());
			// The upgrade effect plays on the slot the soldier is attached to, found through its
			// attachedSlotId.
			SlotManager.instance.slotList[(int)SoldiersManager.instance.soldiersList [(int)soldierId].attachedSlotId].ShowUpgradeEffect();

			// Shows the maxed label right after the upgrade, so a hold loop stops at the cap
			// without waiting for a refresh.
			if (SoldiersManager.instance.soldiersList [(int)soldierId].GetCurrentLevel () >= 1000) {
				maxedOutText.SetActive (true);
			}

			// Only the first active upgrade tutorial screen is removed, checked in order first,
			// second, third.
			if (FTUEManager.instance.upgradeFirstSoliderInfoScreen.activeSelf) {
				FTUEManager.instance.closeButtonFTUEArrow.SetActive(true);
				FTUEManager.instance.RemoveUpgradeFirstSoldierInfoScreen ();
			}
			else if (FTUEManager.instance.upgradeSecondSoliderInfoScreen.activeSelf) {
				FTUEManager.instance.RemoveUpgradeSecondSoldierInfoScreen ();
				FTUEManager.instance.closeButtonFTUEArrow.SetActive(true);
			}
			else if (FTUEManager.instance.upgradeThirdSoliderInfoScreen.activeSelf) {
				FTUEManager.instance.RemoveUpgradeThirdSoldierInfoScreen ();
				FTUEManager.instance.closeButtonFTUEArrow.SetActive(true);
			}
			
			FTUEManager.instance.HideAllScreens();

			UpdateValues();
		} else if (isLongPress && !FTUEManager.instance.CanRobotAttackAsPerFTUEState()) {
			GenericNotification.instance.ShowNotification ("No Enough Coins");
		} else if(FTUEManager.instance.CanRobotAttackAsPerFTUEState()) {
			GoToStore (upgradeCost);
		} else {
			GenericNotification.instance.ShowNotification ("No Enough Coins");
		}
		// Plays on every call that gets past the early returns, whether or not the upgrade
		// succeeded.
		SoundManager.instance.PlayUpgradeSFX();
	}
	public void ReviveButtonPressed()
	{
		// A soldier still locked by player level cannot be revived, and the call then plays no
		// sound.
		if (Player.instance.GetPlayerLevel () < SoldiersManager.instance.soldiersList [(int)soldierId].GetUnlockAtLevel ()) {
			return;
		}
		if (SoldiersManager.instance.soldiersList [(int)soldierId].GetReviveCost_BigInteger () <= GeneralManager.instance.GetTotalIronBigInteger ()) {
			//Revive
			GeneralManager.instance.SubtractFromTotalIron (SoldiersManager.instance.soldiersList [(int)soldierId].GetReviveCost_BigInteger ());
			// The hiring menu is closed before the soldier's health and alive flag are restored.
			MenuController.instance.soldierHiringMenu.GetComponent<SoldierHiringScreen> ().RemoveSoldierHiringMenu ();
			
			// Refills health, updates the health bar scale, and then clears the dead flag, so the
			// soldier returns with a full bar.
			SoldiersManager.instance.soldiersList [(int)soldierId].RechargeHealthFull ();
			SoldiersManager.instance.soldiersList [(int)soldierId].SetHealthFillBarScale ();
			SoldiersManager.instance.soldiersList [(int)soldierId].SetIsSoldierDead (false);
			QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_REVIVE_SOLDIER);
			AnalyticsManager.instance.LogDesignEvent("ReviveSoldier:"+SoldiersManager.instance.GetSoldierIdString(soldierId));
			
		} else {
			GenericNotification.instance.ShowNotification ("No Enough Coins");
		}
		// The refresh, barracks count and click sound run after both success and failure.
		UpdateValues();
		SoldiersManager.instance.UpdateSolidersCountOnBarracksButton ();
		SoundManager.instance.PlayButtonClickSFX();
	}

	public void HireButtonPressed()
	{
		// A soldier still locked by player level cannot be hired, and the call then plays no
		// sound.
		if (Player.instance.GetPlayerLevel () < SoldiersManager.instance.soldiersList [(int)soldierId].GetUnlockAtLevel ()) {
			return;
		}

		if (SoldiersManager.instance.soldiersList [(int)soldierId].GetHireCostBigInteger () <= GeneralManager.instance.GetTotalIronBigInteger ()) {
			MenuController.instance.ingamePanel.RemoveOffersButton();
			//on sucess hire
			if (!SoldiersManager.instance.soldiersList [(int)soldierId].IsHired ()) {
				GeneralManager.instance.SubtractFromTotalIron (SoldiersManager.instance.soldiersList [(int)soldierId].GetHireCostBigInteger ());
				MenuController.instance.SoldierHireingMenu_HirePressed (soldierId);
				
				// A saved flag for each soldier id separates the first hire from later rehires in
				// analytics. It is set to 1 after the first hire is logged.
				if(PlayerPrefs.GetInt("IS_THIS_FIRST_HIRE_"+SoldiersManager.instance.GetSoldierIdString(soldierId),0)==0){
					sb.Remove(0,sb.Length);
					sb.Append("HireSoldier:");
					sb.Append(SoldiersManager.instance.GetSoldierIdString(soldierId));
					sb.Append(":");
					sb.Append(Player.instance.GetPlayerLevel());
					AnalyticsManager.instance.LogDesignEvent(sb.ToString());
					PlayerPrefs.SetInt("IS_THIS_FIRST_HIRE_"+SoldiersManager.instance.GetSoldierIdString(soldierId),1);
				}else{
					sb.Remove(0,sb.Length);
					sb.Append("ReHireSoldier:");
					sb.Append(SoldiersManager.instance.GetSoldierIdString(soldierId));
					sb.Append(":");
					sb.Append(Player.instance.GetPlayerLevel());
					AnalyticsManager.instance.LogDesignEvent(sb.ToString());
				}
				// The after-dismiss tutorial is chosen by its state; the other three hire tutorial
				// screens are chosen by which one is active, in order.
				if(FTUEManager.instance.GetCurrentFTUEState()==FTUEManager.FTUE_STATE.FTUE_HIRE_AFTER_DISMISS){
					FTUEManager.instance.RemoveHireAfterDismissInfoScreen();
				}else if (FTUEManager.instance.hireFirstSoliderInfoScreen.activeSelf) {
					FTUEManager.instance.RemoveHireFirstSoldierInfoScreen ();
				}
				else if (FTUEManager.instance.hireSecondSoliderInfoScreen.activeSelf) {
					FTUEManager.instance.RemoveHireSecondSoldierInfoScreen ();
				}
				else if (FTUEManager.instance.hireThirdSoliderInfoScreen.activeSelf) {
					FTUEManager.instance.RemoveHireThirdSoldierInfoScreen ();
				}
				FTUEManager.instance.HideAllScreens();
			}
		} else {
			GenericNotification.instance.ShowNotification ("No Enough Coins");
		}
		// The refresh shows the new hired state and the lower iron total, and the barracks count
		// is updated to match.
		UpdateValues();
		SoldiersManager.instance.UpdateSolidersCountOnBarracksButton ();
		SoundManager.instance.PlayButtonClickSFX();
	}
	
}
