/*
 * Drives the game's menu layer from one singleton instance: each Show method activates a panel
 * GameObject, and most of them return early while FTUEManager reports the screen as locked. Start
 * closes the panels it manages. It then copies offer texts and a delay from GeneralManager's XML
 * into OffersManager, and shows the in-game panel one frame later. The hiring flow spans two
 * calls: ShowUpgradeMenu picks the hiring page and pressedSlotId, and
 * SoldierHireingMenu_HirePressed later hires into that slot. Update maps the Escape key to closing
 * the first open panel in a fixed priority order, or to showing the exit screen when none is open.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

	/// <summary>
	/// Tells the shared soldierHiringMenu which list to show; ShowSoldierHiringMenu and
	/// ShowAbilitiesUpgradeMenu write it just before activating that menu.
	/// </summary>
	public enum SolidersOrAbilitiesList
	{
		SOLDIERS_LIST,
		ABILITIES_LIST,
		NONE
	}
	/// <summary>
	/// Assigned in Awake; other scripts and the hire handler below reach this controller through
	/// it.
	/// </summary>
	public static MenuController instance = null;

	/// <summary>
	/// Set by ShowUpgradeMenu to the first unlocked, unoccupied slot, and cast to int to index
	/// SlotManager.slotList when hiring, so its enum values serve as list positions. If no slot was
	/// free, it keeps its previous value.
	/// </summary>
	[HideInInspector]
	public SlotManager.SLOT_ID pressedSlotId;
	
	[HideInInspector]
	public SoldiersManager.SOLDIER_ID pressedSoldierId;
	
	public GameObject achievementsPanel;
	public GameObject imgamePanel;
	
	public GameObject settingsMenu;
	
	public GameObject soldierHiringMenu;
	public GameObject dismissConfirmPopup;
	public GameObject cutCoolDownTimePopUp;

	public GameObject enterNameScreen;
	
	public Text enteredName;

	public Text currentPlayerLevelText;
	public Text nextPlayerLevelText;
	public Text previousPlayerLevelText;

	public Text robotName;
	
	public InGamePanel ingamePanel;

	public GameObject exitScreen;
	public GameObject storeScreen;
	public GameObject droneRewardScreen;
	public GameObject questScreen;
	public GameObject questRewardScreen;
	
	public GameObject gpgsPanel;

	public GameObject boostFor3HoursPanel;

	public GameObject lightValuePack;
	public GameObject mediumValuePack;
	public GameObject heavyValuePack;

	public InputField inputField;
	
	/// <summary>
	/// Written only by the two Show methods that open soldierHiringMenu.
	/// </summary>
	[HideInInspector]
	public SolidersOrAbilitiesList solidersOrAbilitiesList;

	public GameObject rateUsPanel;
	public GameObject gameLikedPanel;

	void Awake()
	{
		instance = this;

		// Caps the player name typed on the first-launch name screen at 11 characters. It is set
		// in Awake so it is in place before OnEnable can show that screen.
		inputField.characterLimit = 11;
	}
	void Start()
	{
		// Hides the hiring, settings, achievements, cool-down, quest and quest-reward panels, so
		// the scene starts with none of them open whatever their saved state.
		CloseAllScreens (); 
	

		// Each value is read from a child of the MainData node of GeneralManager's loaded XML. A
		// missing child makes SelectSingleNode return null and the InnerText access throw.
		// int.Parse also throws if the delay text is not an integer. Either way, Start stops
		// before the in-game panel coroutine begins.
		OffersManager.instance.timeDelayInHoursInOfferAfterPurchase = int.Parse(GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").
		                                                                        SelectSingleNode("DelayInHoursInOfferAfterPurchase").InnerText);
		OffersManager.instance.lightOfferPackHeading = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").
		                                               SelectSingleNode("LightOfferPackHeading").InnerText;
		OffersManager.instance.mediumOfferPackHeading = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").
		                                               SelectSingleNode("MediumOfferPackHeading").InnerText;
		OffersManager.instance.heavyOfferPackHeading = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").
		                                               SelectSingleNode("HeavyOfferPackHeading").InnerText;
		OffersManager.instance.lightOfferPackDes = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").
		                                               SelectSingleNode("LightOfferPackDes").InnerText;
		OffersManager.instance.mediumOfferPackDes = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").
		                                               SelectSingleNode("MediumOfferPackDes").InnerText;
		OffersManager.instance.heavyOfferPackDes = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").
		                                               SelectSingleNode("HeavyOfferPackDes").InnerText;
	    

		StartCoroutine (StartIngame ());
	}
	/// <summary>
	/// Waits one frame, so the in-game panel and level texts are set only after this frame's Start
	/// calls have run.
	/// </summary>
	IEnumerator StartIngame()
	{
		yield return null;

		imgamePanel.SetActive (true);
		
		UpdatePlayerLevelsOnScreen ();
		
	}
	public void ShowDroneRewardScreen()
	{
		droneRewardScreen.SetActive (true);
	}
	/// <summary>
	/// Opens the hiring menu at a page chosen in three tiers: a fixed soldier during locked FTUE
	/// steps, the latest unlocked unhired soldier when a slot is free, or else page 0.
	/// </summary>
	public void ShowUpgradeMenu()
	{
		// During the locked fight-boss FTUE step the button does nothing, not even the analytics
		// log.
		if (FTUEManager.instance.IsScreenLocked () && FTUEManager.instance.GetCurrentFTUEState () == FTUEManager.FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON)
		{
			return;
		}
		FTUEManager.instance.barracksButtonArrow.SetActive (false);

		AnalyticsManager.instance.LogDesignEvent ("BarracksButtonPressed");
		// In these locked tutorial steps the page is fixed to the soldier at soldiersList index 0
		// for dismissing and for the first upgrade, 1 for the second upgrade and 2 for the third.
		// pressedSlotId is left unchanged.
		if(FTUEManager.instance.IsScreenLocked ())
		{
			if(FTUEManager.instance.GetCurrentFTUEState () == FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER)
			{
				SoldiersManager.instance.currentPageInHiringScreen = SoldiersManager.instance.MapSoldierIdToCurrentPage(SoldiersManager.instance.soldiersList[0].GetId());
				ShowSoldierHiringMenu();
				return;
			}
			else if(FTUEManager.instance.GetCurrentFTUEState () == FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE)
			{
				SoldiersManager.instance.currentPageInHiringScreen = SoldiersManager.instance.MapSoldierIdToCurrentPage(SoldiersManager.instance.soldiersList[0].GetId());
				ShowSoldierHiringMenu();
				return;
			}
			else if(FTUEManager.instance.GetCurrentFTUEState () == FTUEManager.FTUE_STATE.FTUE_SECOND_SOLDIER_UPGRADE)
			{
				SoldiersManager.instance.currentPageInHiringScreen = SoldiersManager.instance.MapSoldierIdToCurrentPage(SoldiersManager.instance.soldiersList[1].GetId());
				ShowSoldierHiringMenu();
				return;
			}
			else if(FTUEManager.instance.GetCurrentFTUEState () == FTUEManager.FTUE_STATE.FTUE_THIRD_SOLDIER_UPGRADE)
			{
				SoldiersManager.instance.currentPageInHiringScreen = SoldiersManager.instance.MapSoldierIdToCurrentPage(SoldiersManager.instance.soldiersList[2].GetId());
				ShowSoldierHiringMenu();
				return;
			}
		}
		SlotManager.SLOT_ID emptySlotId = SlotManager.SLOT_ID.NONE;
		// Scans in list order and stops at the first match: if slot 0 is occupied and slot 1 is
		// unlocked and empty, slot 1 becomes pressedSlotId.
		for (int i = 0; i < SlotManager.instance.slotList.Count; i++) 
		{
			if(SlotManager.instance.slotList[i].IsThisSlotUnLocked() && !SlotManager.instance.slotList[i].IsOccupied())
			{
				emptySlotId = SlotManager.instance.slotList[i].GetSlotId();
				SoldiersManager.instance.currentPageInHiringScreen = SoldiersManager.instance.MapSoldierIdToCurrentPage(SoldiersManager.instance.GetLatestUnlockedUnhiredSoldier());
				pressedSlotId = emptySlotId;
				ShowSoldierHiringMenu();
				return;
			}
		}
		// With no free slot, the menu opens at the first page and pressedSlotId is not touched.
		SoldiersManager.instance.currentPageInHiringScreen = 0;
		ShowSoldierHiringMenu();
	}
	public void ShowStoreScreen()
	{
		AnalyticsManager.instance.LogDesignEvent ("IAP_Button_Pressed");
		if(FTUEManager.instance.IsScreenLocked ())
		{
			return;
		}
		storeScreen.SetActive (true);
		SoundManager.instance.PlayButtonClickSFX ();
	}
	public void CheckForFTUEMessageOnSoldierUnlocked()
	{
		// IsAnySoliderUnlocked yields a soldier id, or NONE when there is nothing to announce.
		SoldiersManager.SOLDIER_ID soldierId = SoldiersManager.instance.IsAnySoliderUnlocked ();
		if(soldierId != SoldiersManager.SOLDIER_ID.NONE)
		{
			FTUEManager.instance.ShowNewSoldierUnlockedAndAvailableMessage ();
		}

		// When the soldier the offer rewards is the one just unlocked, the offers button is
		// removed from the in-game panel.
		if(OffersManager.instance.GetRewardedSoldierId () == soldierId)
		{
			ingamePanel.RemoveOffersButton ();
		}
	}
	/// <summary>
	/// Shows the levels around the player's current one. At level 5 the texts read 4, 5 and 6. At
	/// level 1 the previous text is left blank, because 0 fails the &gt;= 1 test.
	/// </summary>
	public void UpdatePlayerLevelsOnScreen()
	{
		currentPlayerLevelText.text = Player.instance.GetPlayerLevel ().ToString ();
		nextPlayerLevelText.text = (Player.instance.GetPlayerLevel () + 1).ToString();
		
		if((Player.instance.GetPlayerLevel () - 1) >= 1)
		{	
			previousPlayerLevelText.text = (Player.instance.GetPlayerLevel () - 1).ToString();
		}
		else
		{
			previousPlayerLevelText.text = string.Empty;
		}
	}
	/// <summary>
	/// A non-empty name is stored under PLAYER_NAME, the key OnEnable checks; the screen then
	/// closes and a robot is generated. An empty name only shows a notification, and the screen
	/// stays open. The tap-to-attack FTUE and the click sound run in both cases.
	/// </summary>
	public void NameEnterScreenOKPressed()
	{
		if(enteredName.text.Length > 0)
		{
			PlayerPrefs.SetString ("PLAYER_NAME",enteredName.text);
			enterNameScreen.SetActive (false);
			AnalyticsManager.instance.LogDesignEvent("FIRST_LAUNCH:EnterName");

			RobotsManager.instance.GenerateRobot (RobotsManager.ROBOT_ID.NONE,false);
		}
		else
		{
			GenericNotification.instance.ShowNotification("Please enter name");
		}
		FTUEManager.instance.ShowTapToAttackFTUE ();
		SoundManager.instance.PlayButtonClickSFX ();
	}
	/// <summary>
	/// Shows the name screen only when PLAYER_NAME has never been saved, so it keeps appearing
	/// until a first name is accepted.
	/// </summary>
	void OnEnable()
	{
		if(!PlayerPrefs.HasKey ("PLAYER_NAME"))
		{
			AnalyticsManager.instance.LogDesignEvent("FIRST_LAUNCH:EnterNameScreenShown");
			enterNameScreen.SetActive (true);
		}
		else
		{
			enterNameScreen.SetActive (false);
		}
	}
	public void SettingsMenuPressed()
	{
		if(FTUEManager.instance.IsScreenLocked ())
		{
			return;
		}
		SoundManager.instance.PlayButtonClickSFX ();
		settingsMenu.SetActive (true);
	}
	/// <summary>
	/// Reports GameManager's lockTap flag rather than inspecting the panels.
	/// </summary>
	public bool IsAnyPanelActive()
	{
		return GameManager.instance.lockTap;
	}
	public void ShowAbilitiesUpgradeMenu()
	{
		if(FTUEManager.instance.IsScreenLocked ())
		{
			return;
		}
		solidersOrAbilitiesList = SolidersOrAbilitiesList.ABILITIES_LIST;
		soldierHiringMenu.SetActive (true);
	}
	public void ShowCutCooldownPopUp()
	{
		if(FTUEManager.instance.IsScreenLocked ())
		{
			return;
		}
		// Sets the description text each time, before the popup is shown.
		cutCoolDownTimePopUp.GetComponent<CutCoolDownTimePanel> ().des.text = "Watch an ad to cut down ability cool down times by 2 hours.";
		cutCoolDownTimePopUp.SetActive (true);

		SoundManager.instance.PlayButtonClickSFX ();
	}
	private void CloseAllScreens()
	{
		soldierHiringMenu.SetActive (false);
		settingsMenu.SetActive (false);
		achievementsPanel.SetActive (false);
		cutCoolDownTimePopUp.SetActive (false);

		questScreen.SetActive (false);
		questRewardScreen.SetActive (false);
	}
	
	public void ShowQuestScreen()
	{
		if(FTUEManager.instance.IsScreenLocked ())
		{
			return;
		}
		SoundManager.instance.PlayButtonClickSFX ();
		questScreen.SetActive (true);
	}
	/// <summary>
	/// Unlike most Show methods, this one is not gated by the FTUE lock.
	/// </summary>
	public void ShowQuestRewardScreen()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		questRewardScreen.SetActive (true);
	}
	public void ShowAchievementsMenu()
	{
		if(FTUEManager.instance.IsScreenLocked ())
		{
			return;
		}
		SoundManager.instance.PlayButtonClickSFX ();
		achievementsPanel.SetActive (true);
	}
	/// <summary>
	/// Switches the shared menu to the soldier list. Callers such as ShowUpgradeMenu set
	/// SoldiersManager.currentPageInHiringScreen before calling it.
	/// </summary>
	public void ShowSoldierHiringMenu(SoldiersManager.SOLDIER_ID id = SoldiersManager.SOLDIER_ID.NONE)
	{
		solidersOrAbilitiesList = SolidersOrAbilitiesList.SOLDIERS_LIST;
		soldierHiringMenu.SetActive (true);
	}
	/// <summary>
	/// Hires into pressedSlotId if that slot is free, otherwise into SlotManager's highlighted slot
	/// if that one is free. Each success counts toward the hire quest and closes the menu. When
	/// both slots are taken, it shows "Squad is full" only if every slot is occupied, and otherwise
	/// does nothing. It has no FTUE lock check, so tutorial steps can hire.
	/// </summary>
	public void SoldierHireingMenu_HirePressed(SoldiersManager.SOLDIER_ID soldierId)
	{
		SoundManager.instance.PlayButtonClickSFX ();

		if (!SlotManager.instance.slotList[(int)instance.pressedSlotId].IsOccupied ())
		{
			SoldiersManager.instance.HireSoldier(instance.pressedSlotId, soldierId);
			QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_HIRE_NEW_SOLDIER);
			soldierHiringMenu.GetComponent<SoldierHiringScreen>().RemoveSoldierHiringMenu();
			
		} 
		else if(!SlotManager.instance.slotList[(int)SlotManager.instance.highlightedSlotId].IsOccupied ())
		{
			SoldiersManager.instance.HireSoldier(SlotManager.instance.highlightedSlotId, soldierId);
			QuestManager.instance.IncrementQuestNumber(QuestManager.QUEST_ID.QUEST_HIRE_NEW_SOLDIER);
			soldierHiringMenu.GetComponent<SoldierHiringScreen>().RemoveSoldierHiringMenu();
		}
		else if(SlotManager.instance.AreAllSlotsOccupied ())
		{
			GenericNotification.instance.ShowNotification ("Squad is full");
		}
	}
	/// <summary>
	/// Blocked while the FTUE lock is on, so a tutorial step that opened the hiring menu cannot be
	/// dismissed with the cancel button.
	/// </summary>
	public void SoldierHireingMenu_CancelPressed()
	{
		if(FTUEManager.instance.IsScreenLocked ())
		{
			return;
		}
		SoundManager.instance.PlayButtonClickSFX ();

		soldierHiringMenu.GetComponent<SoldierHiringScreen> ().RemoveSoldierHiringMenu ();
	}
	public void SoldierDismissButtonPressed()
	{
	}

	/// <summary>
	/// Handles Escape, which Unity also reports for the Android back button, once per key release.
	/// The else-if chain acts only on the first active panel in this order. Overlays checked
	/// earlier, such as cross promotion and the value packs, close before panels that may sit under
	/// them, and each press closes one panel.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			if(GeneralManager.instance.crossPromotionObject.activeSelf && CrossPromotion.Instance.IsCrossPromotionAdIsBeingShown())
			{
				CrossPromotion.Instance.ClosePromo();
			}
			else if(lightValuePack.activeSelf)
			{
				OffersManager.instance.RemoveLightValuePack();
			}
			else if(mediumValuePack.activeSelf)
			{
				OffersManager.instance.RemoveMediumValuePack();
			}
			else if(heavyValuePack.activeSelf)
			{
				OffersManager.instance.RemoveHeavyValuePack();
			}
			else if(achievementsPanel.activeSelf)
			{
				achievementsPanel.GetComponent<AchievementsPanel>().CloseAchievementsPanel();
			}
			else if(storeScreen.activeSelf)
			{
				storeScreen.GetComponent<StorePanel>().StoreCancelPressed();
			}
			else if(GPGSManager.instance.applyDownloadedSaveBox.activeSelf)
			{
				GPGSManager.instance.ApplyDownloadedSaveNoPressed();
			}
			else if(GPGSManager.instance.warningOfDataLost.activeSelf)
			{
				GPGSManager.instance.WarningOfDataLostOKPressed();
			}
			else if(questRewardScreen.activeSelf)
			{
				questRewardScreen.SetActive(false);
			}
			else if(questScreen.activeSelf)
			{
				questScreen.GetComponent<QuestMenuScreen>().RemoveQuestMenu();
			}
			else if(droneRewardScreen.activeSelf)
			{
				droneRewardScreen.GetComponent<DroneRewardScreen>().RemoveScreen();
			}
			else if(settingsMenu.activeSelf)
			{
				settingsMenu.GetComponent<SettingsManager>().CancelPressed();
			}
			else if(BonusManager.instance.boostFor3HrsPanel.activeSelf)
			{
				BonusManager.instance.boostFor3HrsPanel.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
			}
			else if(cutCoolDownTimePopUp.activeSelf)
			{
				cutCoolDownTimePopUp.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
			}
			else if(BonusManager.instance.claimOfflineBonusPanel.activeSelf)
			{
				BonusManager.instance.claimOfflineBonusPanel.GetComponent<ClaimOfflineBonusPanel>().NoPressed();
			}
			else if(soldierHiringMenu.activeSelf)
			{
				soldierHiringMenu.GetComponent<SoldierHiringScreen>().RemoveSoldierHiringMenu();
			}
			else if(exitScreen.activeSelf)
			{
				exitScreen.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
			}
			else if(rateUsPanel.activeSelf)
			{
				rateUsPanel.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
			}
			else if(gameLikedPanel.activeSelf)
			{
				gameLikedPanel.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
			}
			else if(!exitScreen.activeSelf) 
			{
				exitScreen.SetActive(true);
			}
		}
	}
}
