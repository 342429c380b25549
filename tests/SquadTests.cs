/*
 * Checks the squad screens and the tutorial. Each test starts the game from given saved keys with
 * Saved.Start, presses buttons through Do, and reads soldiers, slots and iron from the managers'
 * instances. Several tests restart to show that hires, dismissals and tutorial steps are kept in
 * the saved keys. Iron is compared as the string form of GeneralManager's big integer, and Smg is
 * the first entry of the soldier list, which these tests treat as FEMALE_SMG.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The squad and the tutorial: barracks, hire, upgrade, dismiss, revive, heal, slots, FTUE.</summary>
	public class SquadTests
	{
		static Soldier Smg { get { return SoldiersManager.instance.soldiersList[0]; } }

		static string Iron()
		{
			// The big integer becomes its plain digits, so 950 compares as "950" and not in the
			// shortened form that ConvertBigIntegerToString gives the screen.
			return GeneralManager.instance.GetTotalIronBigInteger().ToString();
		}

		[Fact]
		public void TheBarracksOpensOnTheLatestAffordableSoldierAndPages()
		{
			var play = Saved.Start(("TOTAL_COINS", "200"));
			// The ad count is taken before the barracks opens, so Skip followed by Single requires
			// exactly one new ad, and it must be an interstitial.
			int ads = AdNetwork.shown.Count;
			play.Do("press MenuController ShowUpgradeMenu");
			Assert.Equal("interstitial", AdNetwork.shown.Skip(ads).Single());
			// With 200 iron, the barracks opens on MALE_HUNTING_RIFLE's page and shows an empty
			// squad of 8.
			Assert.Equal(SoldiersManager.SOLDIER_ID.MALE_HUNTING_RIFLE, SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen));
			Assert.Contains("SoldierHiringScreen/squadDetails: SQUAD-0/8", play.Screen());
			play.Do("press SoldierHiringScreen RightArrowButtonPressed", "press SoldierHiringScreen LeftArrowButtonPressed", "press SoldierHiringScreen LeftArrowButtonPressed");
			Assert.Equal(1, SoldiersManager.instance.currentPageInHiringScreen);
			// The abilities tab shows the abilities list and hides the hire list.
			play.Do("press SoldierHiringScreen ShowAbilitiesTab");
			Assert.True(Play.Find("upgradeAbilitiesList").activeSelf && !Play.Find("hireSoldiersList").activeSelf);
			play.Do("press SoldierHiringScreen ShowHireSoldiersTab", "press MenuController SoldierHireingMenu_CancelPressed", "wait 1");
			Assert.DoesNotContain("SoldierHiringScreen", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void TappingASoldierOpensItsCard()
		{
			// A sniper in slot 0 stands on the field, and tapping it opens the hiring screen on
			// its own page.
			var play = Saved.Start(("SLOT_0OccupiedBy", "MALE_SNIPER"));
			play.Do("tap Soldier_MALE_SNIPER");
			Assert.True(Play.Find("SoldierHiringScreen").activeSelf);
			Assert.Equal(SoldiersManager.SOLDIER_ID.MALE_SNIPER, SoldiersManager.instance.MapCurrentPageToSoldierId(SoldiersManager.instance.currentPageInHiringScreen));
			play.NoErrors();
		}

		[Fact]
		public void AHiredSoldierTakesTheFreeSlotAndKeepsItAfterARestart()
		{
			var play = Saved.Start(("TOTAL_COINS", "1000"));
			// The hire costs 50, the hireCostText shown on this card in the next test, so 1000
			// iron drops to 950 and the soldier takes the first free slot, slot 0.
			play.Do("press MenuController ShowUpgradeMenu", "press Card_FEMALE_SMG HireButtonPressed", "wait 1");
			Assert.Equal("950", Iron());
			Assert.Equal(SoldiersManager.SOLDIER_ID.FEMALE_SMG, SlotManager.instance.slotList[0].GetAssociatedSoldierId());
			// Once the soldier is hired, the first child of its transform is switched on.
			Assert.True(Smg.transform.GetChild(0).gameObject.activeSelf);
			play.Do("press MenuController ShowUpgradeMenu");
			Assert.Contains("SQUAD-1/8", play.Screen());
			play = play.Restart();
			Assert.True(Smg.IsHired());
			Assert.Equal(SoldiersManager.SOLDIER_ID.FEMALE_SMG, SlotManager.instance.slotList[0].GetAssociatedSoldierId());
			play.NoErrors();
		}

		[Fact]
		public void PagingFromAHiredSoldierToAnUnhiredOneHiresIntoAFreeSlot()
		{
			// Slot 0 is taken by the sniper, so the hire made two pages left of the sniper's card
			// goes into slot 1, the next free one.
			var play = Saved.Start(("TOTAL_COINS", "1000"), ("SLOT_0OccupiedBy", "MALE_SNIPER"));
			play.Do("tap Soldier_MALE_SNIPER", "press SoldierHiringScreen LeftArrowButtonPressed", "press SoldierHiringScreen LeftArrowButtonPressed");
			Assert.Contains("Card_FEMALE_SMG/hireButton/hireCostText: 50", play.Screen());
			play.Do("press Card_FEMALE_SMG HireButtonPressed");
			Assert.Equal(SoldiersManager.SOLDIER_ID.FEMALE_SMG, SlotManager.instance.slotList[1].GetAssociatedSoldierId());
			var card = Play.Find("Card_FEMALE_SMG").GetComponent<SoldierHiringMenuItem>();
			// After the hire, the card swaps its hire button for the upgrade button.
			Assert.True(card.UpgradeButton.activeSelf && !card.hireButton.activeSelf);
			play.NoErrors();
		}

		[Fact]
		public void AHireWithoutEnoughIronOrBeforeItsLevelIsRefused()
		{
			// 1399 iron is too little for MALE_ASSAULT_RIFLE, and FEMALE_TASER is not yet open at
			// this level; none of the presses may spend any iron.
			var play = Saved.Start(("TOTAL_COINS", "1399"));
			play.Do("press MenuController ShowUpgradeMenu", "press Card_FEMALE_TASER HireButtonPressed");
			Assert.Equal("1399", Iron());
			play.Do("press Card_MALE_ASSAULT_RIFLE HireButtonPressed", "press Card_MALE_ASSAULT_RIFLE HireButtonPressed");
			Assert.Contains("No Enough Coins", play.Screen());
			Assert.False(SoldiersManager.instance.soldiersList[4].IsHired());
			Assert.Equal(1, SoldiersManager.instance.GetTotalHiredSoldiersCount());
			play.NoErrors();
		}

		[Fact]
		public void WithoutAFreeSlotNoOneIsHiredUntilALevelOpensOne()
		{
			// Level 2 with slots 0 to 2 filled leaves slot 3 locked, and with TAP_DAMAGE 1000000
			// the test expects one tap to reach level 3.
			var play = Saved.Start(("TOTAL_COINS", "5000"), ("PLAYER_LEVEL", 2), ("ROBOT_SEQUENCE_INDEX", 8), ("TAP_DAMAGE", "1000000"),
				("SLOT_0OccupiedBy", "FEMALE_SMG"), ("SLOT_1OccupiedBy", "MALE_HUNTING_RIFLE"), ("SLOT_2OccupiedBy", "MALE_SNIPER"));
			Assert.True(SlotManager.instance.slotList[3].lockSymbol.activeSelf);
			play.Do("press MenuController ShowUpgradeMenu", "press Card_MALE_ASSAULT_RIFLE HireButtonPressed");
			Assert.Contains("Squad is full", play.Screen());
			Assert.False(SoldiersManager.instance.soldiersList[3].IsHired());
			// The menu is closed before the tap, and the level is read after a two-second wait.
			play.Do("press MenuController SoldierHireingMenu_CancelPressed", "wait 1", "tap", "wait 2");
			Assert.Equal(3, Player.instance.GetPlayerLevel());
			Assert.False(SlotManager.instance.slotList[3].lockSymbol.activeSelf);
			// The iron is set back to 5000 before the second try at the same hire.
			PlayerPrefs.SetString("TOTAL_COINS", "5000");
			play.Do("press MenuController ShowUpgradeMenu", "press Card_MALE_ASSAULT_RIFLE HireButtonPressed");
			// Level 3 unlocks slot 3, so the hire that was refused now lands there.
			Assert.Equal(SoldiersManager.SOLDIER_ID.MALE_ASSAULT_RIFLE, SlotManager.instance.slotList[3].GetAssociatedSoldierId());
			play.NoErrors();
		}

		[Fact]
		public void HoldingUpgradeRaisesTheSoldierWhileTheIronLasts()
		{
			var play = Saved.Start(("TOTAL_COINS", "300"), ("SLOT_0OccupiedBy", "FEMALE_SMG"));
			// Holding the button for three seconds repeats upgrades until the iron falls below the
			// next level's cost, so 300 iron buys more than three levels.
			play.Do("tap Soldier_FEMALE_SMG", "press Card_FEMALE_SMG UpgradeButtonPointerDown", "wait 3", "press Card_FEMALE_SMG UpgradeButtonPointerUp");
			Assert.True(Smg.GetCurrentLevel() > 3);
			Assert.True(GeneralManager.instance.GetTotalIronBigInteger() < Smg.GetNextLevelUpgradeCost());
			Assert.True(Smg.GetDPS_BigInteger() > 40);
			// With only slot 0 filled, the squad's total DPS is expected to equal Smg's DPS alone.
			Assert.Equal(Smg.GetDPS_BigInteger(), SoldiersManager.instance.GetSoldiersTotalDPS());
			Assert.Contains("Card_FEMALE_SMG/UpgradeButton/upgradeCostText: " + GeneralManager.instance.ConvertBigIntegerToString(Smg.GetNextLevelUpgradeCost()), play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void ADismissedSoldiersSlotStaysFreeAndCancelChangesNothing()
		{
			var play = Saved.Start(("SLOT_0OccupiedBy", "FEMALE_SMG"));
			// Cancel on the confirmation popup leaves the soldier hired, and only OK dismisses.
			play.Do("tap Soldier_FEMALE_SMG", "press Card_FEMALE_SMG DismissButtonPressed", "press SoldierHiringScreen ConfirmationPopUp_CancelPressed");
			Assert.True(Smg.IsHired());
			play.Do("press Card_FEMALE_SMG DismissButtonPressed", "press SoldierHiringScreen ConfirmationPopUp_OkPressed");
			Assert.False(Smg.IsHired() || SlotManager.instance.slotList[0].IsOccupied());
			play = play.Restart();
			Assert.False(Smg.IsHired() || SlotManager.instance.slotList[0].IsOccupied());
			play.NoErrors();
		}

		[Fact]
		public void ADeadSoldierIsRevivedForIron()
		{
			// The soldier starts dead with 0 health. 249 iron is one short: the later press at 250
			// revives and leaves 0 iron, so the revive costs 250 here.
			var play = Saved.Start(("TOTAL_COINS", "249"), ("SLOT_0OccupiedBy", "FEMALE_SMG"), ("IsThisSoldierDeadFEMALE_SMG", 1), ("HEALTH_FEMALE_SMG", 0f));
			Assert.True(SlotManager.instance.slotList[0].deathSymbol.activeSelf);
			play.Do("tap Soldier_FEMALE_SMG", "press Card_FEMALE_SMG ReviveButtonPressed");
			Assert.Contains("No Enough Coins", play.Screen());
			Assert.True(Smg.IsThisSoldierDead());
			PlayerPrefs.SetString("TOTAL_COINS", "250");
			play.Do("press Card_FEMALE_SMG ReviveButtonPressed");
			Assert.False(Smg.IsThisSoldierDead() || SlotManager.instance.slotList[0].deathSymbol.activeSelf);
			Assert.Equal("0", Iron());
			play.NoErrors();
		}

		[Fact]
		public void AWoundedSoldierIsHealedByWatchingAnAd()
		{
			// Seeding Unity's random generator with 3 fixes the random draws the game makes during
			// this run.
			UnityEngine.Random.InitState(3);
			// Of the wounded soldiers, only the hired one is healed
			var play = Saved.Start(("SLOT_0OccupiedBy", "FEMALE_SMG"), ("HEALTH_FEMALE_SMG", 4f),
				("HEALTH_MALE_HUNTING_RIFLE", 2f), ("HEALTH_MALE_SNIPER", 2f), ("HEALTH_MALE_ASSAULT_RIFLE", 2f));
			play.Do("wait 61");
			Assert.True(Play.Find("SoldiersHealthBoostButton").activeSelf);
			play.Do("press SoldiersHealthBoostButton ShowAdToRefillHealthOfSoldiers");
			// The heal goes through a rewarded ad with the soldier-health placement;
			// HEALTH_FEMALE_SMG started at 4 and the bar then reads 10 blocks.
			Assert.Equal("rewarded:REWARDED_VIDEO_PLACEMENT_SOLDIER_HEALTH_BOOST_BUTTON", AdNetwork.shown.Last());
			Assert.Equal(10f, Smg.GetCurrentHealthBarBlocks());
			Assert.False(Play.Find("SoldiersHealthBoostButton").activeSelf);
			play.NoErrors();
		}

		[Fact]
		public void TheTutorialLeadsTheFirstHiresAndUpgrades()
		{
			// State 0 shows the tap-to-attack screen, and 2000 iron pays for the three hires and
			// four upgrades below.
			var play = Saved.Start(("CURRENT_FTUE_STATE", 0), ("TOTAL_COINS", "2000"));
			Assert.True(FTUEManager.instance.tapToAttackInfoScreen.activeSelf);
			play.Do("tap");
			Assert.Equal(FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE, FTUEManager.instance.GetCurrentFTUEState());
			Assert.True(FTUEManager.instance.IsScreenLocked() && FTUEManager.instance.hireFirstSoliderInfoScreen.activeSelf);
			foreach (string soldier in new[] { "FEMALE_SMG", "MALE_HUNTING_RIFLE", "MALE_SNIPER" })
				play.Do("press MenuController ShowUpgradeMenu", "press Card_" + soldier + " HireButtonPressed", "wait 1");
			Assert.Equal(FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_UPGRADE, FTUEManager.instance.GetCurrentFTUEState());
			// Each upgrade is a press and release on the card, then the menu is closed; one
			// upgrade each for the three soldiers and the leader moves the tutorial to the
			// fight-boss step and leaves the leader at level 2.
			foreach (string card in new[] { "FEMALE_SMG", "MALE_HUNTING_RIFLE", "MALE_SNIPER", "Leader" })
				play.Do("press MenuController ShowUpgradeMenu", "press Card_" + card + " UpgradeButtonPointerDown", "press Card_" + card + " UpgradeButtonPointerUp",
					"press MenuController SoldierHireingMenu_CancelPressed", "wait 1");
			Assert.Equal(FTUEManager.FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON, FTUEManager.instance.GetCurrentFTUEState());
			Assert.Equal(2, Leader.instance.GetCurrentLevel());
			play.NoErrors();
		}

		[Fact]
		public void TheTutorialLeadsFromTheFightBossButtonToTheHireAfterADismiss()
		{
			var play = Saved.Start(("CURRENT_FTUE_STATE", (int)FTUEManager.FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON), ("PLAYER_LEVEL", 10), ("ROBOT_SEQUENCE_INDEX", -99),
				("TAP_DAMAGE", "1000000"), ("TOTAL_COINS", "100"), ("SLOT_0OccupiedBy", "FEMALE_SMG"), ("IS_RATING_DONE", 1));
			Assert.True(FTUEManager.instance.IsScreenLocked() && FTUEManager.instance.fightBossButtonFTUEArrow.activeSelf);
			// While the fight-boss arrow is up, the barracks stays shut.
			play.Do("press MenuController ShowUpgradeMenu");
			Assert.False(Play.Find("SoldierHiringScreen").activeSelf);
			play.Do("press RobotsManager FightBossButtonPressed", "wait 1");
			Assert.Equal(FTUEManager.FTUE_STATE.FTUE_DISMISS_SOLDIER, FTUEManager.instance.GetCurrentFTUEState());
			// The dismiss step waits for a ninth soldier, unlocked at level 11
			Assert.False(FTUEManager.instance.IsScreenLocked());
			// One tap with TAP_DAMAGE 1000000 and a two-second wait raise the level, and after
			// that the dismiss step locks the screen.
			play.Do("tap", "wait 2");
			Assert.True(FTUEManager.instance.IsScreenLocked() && FTUEManager.instance.dismissInfoScreen.activeSelf);
			// Dismissing the only hired soldier and confirming moves on to the hire-after-dismiss
			// step, and hiring the same soldier back ends the tutorial.
			play.Do("press MenuController ShowUpgradeMenu", "press Card_FEMALE_SMG DismissButtonPressed", "press SoldierHiringScreen ConfirmationPopUp_OkPressed", "wait 1");
			Assert.Equal(FTUEManager.FTUE_STATE.FTUE_HIRE_AFTER_DISMISS, FTUEManager.instance.GetCurrentFTUEState());
			Assert.True(FTUEManager.instance.hireAfterDismissInfoScreen.activeSelf);
			play.Do("press MenuController ShowUpgradeMenu", "press Card_FEMALE_SMG HireButtonPressed", "wait 1");
			Assert.Equal(FTUEManager.FTUE_STATE.FTUE_DONE, FTUEManager.instance.GetCurrentFTUEState());
			Assert.False(FTUEManager.instance.IsScreenLocked());
			play.NoErrors();
		}

		[Fact]
		public void AWaitingStepRefusesOtherMenusAndSurvivesARestart()
		{
			var play = Saved.Start(("CURRENT_FTUE_STATE", (int)FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE), ("TOTAL_COINS", "50"));
			Assert.True(FTUEManager.instance.IsScreenLocked());
			// The store and quest buttons are refused, so the second line of the screen lists no
			// open panels.
			play.Do("press MenuController ShowStoreScreen", "press MenuController ShowQuestScreen");
			Assert.Equal("panels: ", play.Screen().Split('\n')[1]);
			// The barracks opens, but the abilities tab is refused and the hire list stays shown.
			play.Do("press MenuController ShowUpgradeMenu", "press SoldierHiringScreen ShowAbilitiesTab");
			Assert.True(Play.Find("hireSoldiersList").activeSelf);
			// The step is kept in CURRENT_FTUE_STATE, so the restart returns to it with the lock
			// and its info screen.
			play = play.Restart();
			Assert.Equal(FTUEManager.FTUE_STATE.FTUE_FIRST_SOLDIER_HIRE, FTUEManager.instance.GetCurrentFTUEState());
			Assert.True(FTUEManager.instance.IsScreenLocked() && FTUEManager.instance.hireFirstSoliderInfoScreen.activeSelf);
			play.NoErrors();
		}
	}
}
