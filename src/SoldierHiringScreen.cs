/*
 * Runs the hire-and-upgrade panel as a two-tab view over soldier items and leader ability items,
 * driven by SoldiersManager's current page index. On enable it picks the tab, shows the current
 * page's soldier item at once and turns the others on one per frame, then fills in the squad
 * count. The arrow buttons page whichever list is visible. Update sets which arrows show from that
 * page index, and OnDisable hides every item and clears all highlights and tutorial arrows so the
 * next opening starts hidden. Dismissing a soldier goes through a confirmation popup and closes
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SoldierHiringScreen : MonoBehaviour
{

	/// <summary>
	/// One entry per soldier, matched to the current page through soldierId rather than list
	/// position.
	/// </summary>
	public List<SoldierHiringMenuItem> items = new List<SoldierHiringMenuItem> ();
	public List<GameObject> itemsOfAbilities = new List<GameObject> ();
    public ScrollRect scrollRect;
    public GameObject dismissConfirmPopup;


    RectTransform rectTrform;

	[HideInInspector]
	Vector3 animStartPos;

    public GameObject hireSoldiersList, upgradeAbilitiesList;
    public GameObject hireSoldiersTabButton, upgradeAbilitiesTabButton;
    public GameObject hireSoldiersButton, upgradeAbilitiesButton;

    public ScrollSnapRect scrollSnapRect_Soldiers;
    public ScrollSnapRect scrollSnapRect_Abilities;

    public Text squadDetails;

    public GameObject leftArrowButton, rightArrowButton;

    /// <summary>
    /// Starts above the threshold of 10 so the first Update (20 + 1 = 21) sets the arrows at once
    /// instead of waiting 11 frames.
    /// </summary>
    private int counter = 20;

    void Awake()
    {
        rectTrform = GetComponent<RectTransform>();
        // Both arrows stay hidden until the first arrow refresh in Update shows the right ones.
        leftArrowButton.SetActive(false);
        rightArrowButton.SetActive(false);
    }

    void OnDisable()
    {
        RateUsManager.instance.CheckForRateUs();
        // The highlighted slot id is cast to int and used as an index into slotList, so it must
        // fall inside that list's range.
        SlotManager.instance.slotList[((int)SlotManager.instance.highlightedSlotId)].UnHighlightSlot();
        Leader.instance.UnHighlightSlot();
        FTUEManager.instance.hireButtonFTUEArrow.SetActive(false);
        FTUEManager.instance.upgradeButtonForLeaderFTUEArrow.SetActive(false);
        FTUEManager.instance.dismissButtonFTUEArrow.SetActive(false);
        FTUEManager.instance.closeButtonFTUEArrow.SetActive(false);
        // Every item is turned off here because OnEnable turns the current one on first and then
        // the rest.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < itemsOfAbilities.Count; i++)
        {
            itemsOfAbilities[i].gameObject.SetActive(false);
        }
        SlotManager.instance.UnHighLightSlot();
        LeaderUpgradeScreen.instance.UnHighLightAbility();
    }

    public void LeftArrowButtonPressed()
    {
        // The active list decides which snap rect moves; if neither list is active the press does
        // nothing.
        if (hireSoldiersList.activeSelf)
        {
            scrollSnapRect_Soldiers.PreviousScreen();
        }
        else if (upgradeAbilitiesList.activeSelf)
        {
            scrollSnapRect_Abilities.PreviousScreen();
        }
    }

    public void RightArrowButtonPressed()
    {
        if (hireSoldiersList.activeSelf)
        {
            scrollSnapRect_Soldiers.NextScreen();
        }
        else if (upgradeAbilitiesList.activeSelf)
        {
            scrollSnapRect_Abilities.NextScreen();
        }
    }

    public void ShowHireSoldiersTab()
    {
        // Stores 1 for the soldiers tab; ShowAbilitiesTab stores 0.
        PlayerPrefs.SetInt("IS_SOLDIERS_TAB_ACTIVE", 1);
        hireSoldiersList.SetActive(true);
        upgradeAbilitiesList.SetActive(false);

        hireSoldiersTabButton.SetActive(true);
        upgradeAbilitiesTabButton.SetActive(false);

        // The button for the tab on screen is hidden and the one for the other tab is shown.
        hireSoldiersButton.SetActive(false);
        upgradeAbilitiesButton.SetActive(true);
        LeaderUpgradeScreen.instance.UnHighLightAbility();
        SlotManager.instance.UnHighLightSlot();
        // Moves the slot highlight to the soldier mapped from the current page.
        SlotManager.instance.HighlightSlot(SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen));

    }

    public void ShowAbilitiesTab()
    {
        // While the tutorial locks the screen or shows its close arrow, the switch is refused and
        // the lists, buttons and saved tab value all stay as they were.
        if (FTUEManager.instance.IsScreenLocked() || FTUEManager.instance.closeButtonFTUEArrow.activeSelf)
        {
            return;
        }
        PlayerPrefs.SetInt("IS_SOLDIERS_TAB_ACTIVE", 0);
        hireSoldiersList.SetActive(false);
        upgradeAbilitiesList.SetActive(true);

        hireSoldiersTabButton.SetActive(false);
        upgradeAbilitiesTabButton.SetActive(true);

        hireSoldiersButton.SetActive(true);
        upgradeAbilitiesButton.SetActive(false);

        SlotManager.instance.UnHighLightSlot();
        SlotManager.instance.UnHighLightSlot();
        // Uses the same page index as an ability index, so both tabs share one page position.
        LeaderUpgradeScreen.instance.HighLightAbility(SoldiersManager.instance.currentPageInHiringScreen);
    }

    void OnEnable()
    {
        // Swiping is turned off while the tutorial locks the screen, which leaves only the arrows
        // for paging.
        if (FTUEManager.instance.IsScreenLocked())
        {
            scrollRect.horizontal = false;
        }
        else
        {
            scrollRect.horizontal = true;
        }
        AdsManager.instance.ShowInterstitial();
        SoldiersManager.SOLDIER_ID sId = SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen);
		for (int i = 0; i < items.Count; i++) {
			if (items[i].soldierId == sId) {
				items [i].gameObject.SetActive (true);
			}
		}

        // The coroutine turns on the remaining soldier items one per frame.
        StartCoroutine(EnableAll());

		for (int i = 0; i < itemsOfAbilities.Count; i++) {
			itemsOfAbilities[i].gameObject.SetActive (true);
		}

        // SOLDIERS_LIST picks the soldiers tab and any other value picks abilities.
        if (MenuController.instance.solidersOrAbilitiesList == MenuController.SolidersOrAbilitiesList.SOLDIERS_LIST)
        {
            ShowHireSoldiersTab();
        }
        else
        {
            ShowAbilitiesTab();
        }
        UpdateSquadDetails();

    }

    public void UpdateSquadDetails()
    {
        // With 3 soldiers hired this shows "SQUAD-3/8".
        squadDetails.text = "SQUAD-" + SoldiersManager.instance.GetTotalHiredSoldiersCount() + "/8";
    }

    IEnumerator EnableAll()
    {
        SoldiersManager.SOLDIER_ID sId = SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen);
        for (int i = 0; i < items.Count; i++)
        {
            // Skips the current page's item, which OnEnable has already turned on.
            if (items[i].soldierId != sId)
            {
                items[i].gameObject.SetActive(true);
                yield return null;
            }
        }
    }

	// Move the Soldier Hiring Panel Out
    public void RemoveSoldierHiringMenu()
	{
		// Do Nothing if Already Panel is Removed
		if (!gameObject.activeSelf)
		{
			return;
		}

		gameObject.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
	}

    /// <summary>
    /// When run as a coroutine, turns the panel off 0.4 seconds later.
    /// </summary>
    IEnumerator RemovePanel()
    {
        yield return new WaitForSeconds(0.4f);
        gameObject.SetActive(false);
    }

    public void ConfirmationPopUp_OkPressed()
    {
        dismissConfirmPopup.SetActive(false);
        // The soldier dismissed is the one on the current page. Turning the panel off next runs
        // OnDisable, and the barracks count is refreshed after the dismissal.
        SoldiersManager.instance.DismissSoldier(SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen));
        gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
        SoldiersManager.instance.UpdateSolidersCountOnBarracksButton();
    }

    public void ConfirmationPopUp_CancelPressed()
    {
        dismissConfirmPopup.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void DismissButtonPressed()
    {
        dismissConfirmPopup.SetActive(true);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void UpdateValues()
    {
        SoldiersManager.SOLDIER_ID sId = SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen);
        for (int i = 0; i < items.Count; i++)
        {
            // Only the item for the current page is refreshed; the others keep their old values.
            if (items[i].soldierId == sId)
            {
                items[i].UpdateValues();
            }
        }
    }

    void Update()
    {
        // Counts frames so the arrow check runs about once every 11 frames: counter climbs from 0
        // and passes 10 on the eleventh frame.
        counter++;

        if (counter > 10)
        {
            if (hireSoldiersList.activeSelf)
            {
                // The soldiers tab ends at NONE on the left and FEMALE_PLASMA_TORCH on the right,
                // so the arrow that points past an end is hidden.
                if (SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen) == SoldiersManager.SOLDIER_ID.NONE)
                {
                    leftArrowButton.SetActive(false);
                }
                else
                {
                    leftArrowButton.SetActive(true);
                }

                if (SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen) == SoldiersManager.SOLDIER_ID.FEMALE_PLASMA_TORCH)
                {
                    rightArrowButton.SetActive(false);
                }
                else
                {
                    rightArrowButton.SetActive(true);
                }
            }
            else if (upgradeAbilitiesList.activeSelf)
            {
                

                // The abilities tab treats pages 0 to 4 as its range.
                if (SoldiersManager.instance.currentPageInHiringScreen == 0)
                {
                    leftArrowButton.SetActive(false);
                }
                else
                {
                    leftArrowButton.SetActive(true);
                }

                if (SoldiersManager.instance.currentPageInHiringScreen == 4)
                {
                    rightArrowButton.SetActive(false);
                }
                else
                {
                    rightArrowButton.SetActive(true);
                }
            }

            counter = 0;
        }

    }
}
