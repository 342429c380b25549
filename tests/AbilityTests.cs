/*
 * Tests for the five abilities: using them, upgrading them, getting more Gold Rush charges and
 * cutting their cooldowns. Each test starts a game from a save with Saved.Start, given a level, an
 * iron amount and optionally a callback that sets more PlayerPrefs keys. It then runs scripted
 * steps through play.Do ("press <object> <method>", "tap", "wait <seconds>"). It checks the
 * results through the Saved readers, the ability singletons and the text that play.Screen() lists.
 * Every test ends with play.NoErrors().
 */
using System;
using System.IO;
using UnityEngine;
using IronGiant;
using Xunit;

namespace Tests
{
	/// <summary>The five abilities: use, upgrade, more Gold Rush, cut cooldowns.</summary>
	public class AbilityTests
	{
		[Fact]
		public void GoldRushSpendsAChargePaysEachTapThenCoolsDown()
		{
			var play = Saved.Start(20, "1000");
			play.Do("press Ability_Chocolate ActivateAbility");
			// A fresh save holds three charges (three remain in the cooldown test, where nothing
			// is spent), so one activation leaves two.
			Assert.Equal(2, Ability_Chocolate.instance.GetChocolateCount());
			BigInteger reward = Ability_Chocolate.instance.GetRewardAmount();
			play.Do("tap");
			// During Gold Rush a single tap adds exactly GetRewardAmount to the starting 1000.
			Assert.Equal(new BigInteger(1000) + reward, Saved.Iron());
			Assert.Contains("IronEarnTextAnim", play.Screen());

			// Thirty seconds on, the active time is over. The timer text only has to start with
			// 00:59:5, so any remaining time from 59:50 to 59:59 of the hour passes.
			play.Do("wait 30");
			Assert.Equal(AbilityManager.ABILITY_STATE.COOLING_DOWN, Ability_Chocolate.instance.state);
			Assert.Contains("Ability_Chocolate/chocolateButtonText: 00:59:5", play.Screen());
			// A tap while cooling down pays nothing, so the iron stays at 1000 plus the one
			// reward.
			play.Do("tap");
			Assert.Equal(new BigInteger(1000) + reward, Saved.Iron());
			play.NoErrors();
		}

		[Fact]
		public void ArtilleryStoresTheTapsAndItsMissilesDealThem()
		{
			var play = Saved.Start(20, "0", () => PlayerPrefs.SetString("CURRENT_LEVEL_MINION_HP", "100000"));
			// A fixed seed makes the random rolls of the taps repeat from run to run.
			UnityEngine.Random.InitState(3);
			play.Do("press Ability_ArtillaryStrike ActivateAbility", "tap", "tap", "tap");
			Assert.Contains("tapCounter: 3x HIT!!!", play.Screen());
			// The three taps are only counted; the robot's health is untouched until the missiles
			// fall.
			Assert.Equal(new BigInteger(100000), Saved.RobotHealth());

			play.Do("wait 10");
			// At level 20 a plain tap deals 20 (see the God Mode test), so the three stored taps
			// must take at least 60. The bound is "<=" so that larger hits still pass.
			Assert.True(Saved.RobotHealth() <= new BigInteger(100000 - 60));
			Assert.Equal(AbilityManager.ABILITY_STATE.COOLING_DOWN, Ability_ArtillaryStrike.instance.state);
			Assert.Contains("artillaryStikeButtonText: 00:59:5", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void EmpCostsIronItsBoltLandsAndTheSoldiersHoldFire()
		{
			// The robot gets 100000 health and one hired soldier in slot 0, whose shots lower the
			// health during the first four seconds.
			var play = Saved.Start(20, "1500", () => {
				PlayerPrefs.SetString("CURRENT_LEVEL_MINION_HP", "100000");
				PlayerPrefs.SetString("SLOT_0OccupiedBy", "FEMALE_SMG");
			});
			play.Do("wait 4");
			Assert.True(Saved.RobotHealth() < new BigInteger(100000));
			play.Do("press Ability_EMPBolt ActivateAbility");
			BigInteger health = Saved.RobotHealth();
			// The EMP took 1000 of the 1500 iron, and its next cost reads 10K.
			Assert.Equal(new BigInteger(500), Saved.Iron());
			Assert.Equal("10K", Play.Find("empBoltCurrentCost").GetComponent<UnityEngine.UI.Text>().text);
			play.Do("wait 1.5");
			// For the 1.5 seconds after the press the health does not move: the soldiers hold
			// fire.
			Assert.Equal(health, Saved.RobotHealth());
			// The active time is over before the bolt's hit ends: the ability cools down from then on
			play.Do("wait 0.15");
			Assert.Equal(AbilityManager.ABILITY_STATE.COOLING_DOWN, Ability_EMPBolt.instance.state);

			play.Do("wait 0.85");
			Assert.Equal(AbilityManager.ABILITY_STATE.COOLING_DOWN, Ability_EMPBolt.instance.state);
			// 2.5 seconds after the press the timer starts at 00:29:5, so the EMP cools down for
			// half an hour.
			Assert.Contains("empText: 00:29:5", play.Screen());
			play.Do("wait 4");
			// Four seconds later the health falls again, so the soldiers fire once more.
			Assert.True(Saved.RobotHealth() < health);
			play.NoErrors();
		}

		[Fact]
		public void SpaceRidgeBringsBossesOneAfterAnother()
		{
			// With a tap damage of 1000000, every tap kills the robot on screen, so each boss
			// falls to one tap.
			var play = Saved.Start(20, "0", () => PlayerPrefs.SetString("TAP_DAMAGE", "1000000"));
			play.Do("press Ability_SpaceRidge ActivateAbility", "wait 1");
			for (int boss = 0; boss < 3; boss++)
			{
				// Each of the three robots after the activation is a boss, not a minion; the
				// two-second wait lets the next one arrive.
				Assert.NotEqual(RobotsManager.ROBOT_TYPE.MINION, RobotsManager.instance.activeRobot.GetRobotType());
				play.Do("tap", "wait 2");
			}
			// Each boss killed raises the level by one: 20 + 3 = 23.
			Assert.Equal(23, Player.instance.GetPlayerLevel());
			play.Do("wait 20");
			Assert.Equal(AbilityManager.ABILITY_STATE.COOLING_DOWN, Ability_SpaceRidge.instance.state);
			// The 01:59:5 timer means a two-hour cooldown.
			Assert.Contains("abilitySpaceRidgeButtonText: 01:59:5", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void GodModeRaisesTheTapDamageWhileOn()
		{
			var play = Saved.Start(20, "0", () => PlayerPrefs.SetString("CURRENT_LEVEL_MINION_HP", "100000"));
			// Seed 1 fixes whether the taps land as critical hits, so both tap damages below are
			// exact.
			UnityEngine.Random.InitState(1);
			play.Do("tap");
			BigInteger health = Saved.RobotHealth();
			// A plain tap at level 20 deals 20: 100000 − 20 = 99980.
			Assert.Equal(new BigInteger(100000 - 20), health);
			play.Do("press Ability_GodMode ActivateAbility", "tap");
			// With God Mode on, the same tap deals 40, twice the plain 20, and the damage text
			// shows that 40.
			Assert.Equal(health - new BigInteger(40), Saved.RobotHealth());
			Assert.Contains("normalTxt: 40", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void AnAbilityPressedWhileCoolingDownDoesNothing()
		{
			var play = Saved.Start(20, "100000", () => {
				// Each of the five abilities is saved as cooling down with an unlock time 30
				// minutes ahead.
				foreach (string key in new[] { "CHOCOLATE", "ARTILLARY", "EMP", "SPACERIDGE", "GODMODE" })
				{
					PlayerPrefs.SetInt("IS_COOLING_DOWN_" + key, 1);
					PlayerPrefs.SetString("UNLOCK_TIME_" + key, Saved.In(30));
				}
			});
			foreach (string ability in new[] { "Ability_Chocolate", "Ability_ArtillaryStrike", "Ability_EMPBolt", "Ability_SpaceRidge", "Ability_GodMode" })
				play.Do("press " + ability + " ActivateAbility");
			// No charge was spent (still three) and no iron was taken for the EMP (still 100000).
			Assert.Equal(3, Ability_Chocolate.instance.GetChocolateCount());
			Assert.Equal(new BigInteger(100000), Saved.Iron());
			Assert.True(AbilityManager.instance.IsAnyAbilityCoolingDown());
			Assert.True(Ability_GodMode.instance.IsCoolingDown() && Ability_SpaceRidge.instance.IsCoolingDown() && Ability_EMPBolt.instance.IsCoolingDown()
				&& Ability_ArtillaryStrike.instance.IsCoolingDown() && Ability_Chocolate.instance.IsCoolingDown());
			play.NoErrors();
		}

		[Fact]
		public void AnAbilityWithoutChargesOrIronIsRefused()
		{
			// No Gold Rush charges, and 999 iron is one short of the EMP's 1000 cost seen in the
			// EMP test.
			var play = Saved.Start(20, "999", () => PlayerPrefs.SetInt("CHOCOLATE_COUNT", 0));
			play.Do("press Ability_Chocolate ActivateAbility");
			Assert.Contains("No More Chocolates", play.Screen());
			play.Do("press Ability_EMPBolt ActivateAbility");
			Assert.Contains("No Enough Coins", play.Screen());
			Assert.Equal(AbilityManager.ABILITY_STATE.READY_TO_USE, Ability_Chocolate.instance.state);
			Assert.Equal(AbilityManager.ABILITY_STATE.READY_TO_USE, Ability_EMPBolt.instance.state);
			Assert.Equal(new BigInteger(999), Saved.Iron());
			play.NoErrors();
		}

		[Fact]
		public void HoldingAnAbilityButtonOpensTheTabWhereFourAreUpgraded()
		{
			var play = Saved.Start(20, "100000");
			// Half a second of holding is not yet enough to open the screen; the further 0.6
			// seconds, 1.1 in all, before the release is.
			play.Do("press AbilityGodModeMenuButton ButtonPointerDown", "wait 0.5");
			Assert.False(Play.Find("SoldierHiringScreen").activeSelf);
			play.Do("wait 0.6", "press AbilityGodModeMenuButton ButtonPointerUp");
			Assert.True(Play.Find("SoldierHiringScreen").activeSelf);
			Assert.Equal(MenuController.SolidersOrAbilitiesList.ABILITIES_LIST, MenuController.instance.solidersOrAbilitiesList);
			// Read before any upgrade: 105. Once God Mode reaches level 2 it rises to 110 below.
			Assert.Equal(105, Ability_GodMode.instance.nextLevelTapDamagePercentIncrement);

			play.Do("press Ability_Chocolate Ability_Chocolate_PointerDown", "press Ability_Chocolate Ability_Chocolate_PointerUp",
				"press Ability_ArtillaryStrike Ability_ArtillaryStrike_PointerDown", "press Ability_ArtillaryStrike Ability_ArtillaryStrike_PointerUp",
				"press Ability_SpaceRidge Ability_SpaceRidge_PointerDown", "press Ability_SpaceRidge Ability_SpaceRidge_PointerUp",
				"press Ability_GodMode Activity_GodMode_PointerDown", "press Ability_GodMode Activity_GodMode_PointerUp");
			// Gold Rush 500 (+10% of it next), Artillery 520, Space Ridge 1040, God Mode 1100
			Assert.Equal(new BigInteger(100000 - 500 - 520 - 1040 - 1100), Saved.Iron());
			// The next costs grow from the costs just paid: Artillery 520 to 540, Space Ridge 1040
			// to 1080 (shown as "1.08K") and God Mode 1100 to 1210 ("1.21K"). The EMP was not
			// upgraded, so it stays at level 1.
			string screen = play.Screen();
			Assert.Equal(110, Ability_GodMode.instance.nextLevelTapDamagePercentIncrement);
			Assert.Equal(60, Ability_GodMode.instance.nextLevelCriticalTapDamagePercentIncrement);
			foreach (string shown in new[] { "level_Chocolate: 2", "level_Artillary: 2", "level_FastForward: 2", "level_GodMode: 2", "level_EMPBolt: 1",
				"abilityChocolate_val2_Val: 11%", "nextLevelCost_Chocolate: 550", "abilityArtillary_val1_Val: +12 Sec", "nextLevelCost_Artillary: 540",
				"abilityFastForward_val1_Val: 3", "nextLevelCost_SpaceRidge: 1.08K", "abilityGodMode_val2_Val: 105%", "nextLevelCost_GodMode: 1.21K" })
				Assert.Contains(shown, screen);

			// Held down, the button upgrades again and again
			play.Do("press Ability_Chocolate Ability_Chocolate_PointerDown", "wait 1", "press Ability_Chocolate Ability_Chocolate_PointerUp");
			// Held down for one second, the Gold Rush button upgrades more than once past the
			// level 2 reached above.
			Assert.True(Ability_Chocolate.instance.GetCurrentLevel() > 3);
			play.NoErrors();
		}

		[Fact]
		public void AButtonLetGoWhileTheTutorialLocksTheScreenUpgradesNothingLater()
		{
			// The save puts the tutorial at its upgrade-the-leader step, which locks the screen,
			// with level 20 and 100000 iron.
			var play = Saved.Start(("CURRENT_FTUE_STATE", (int)FTUEManager.FTUE_STATE.FTUE_UPGRADE_LEADER), ("PLAYER_LEVEL", 20), ("TOTAL_COINS", "100000"));
			Assert.True(FTUEManager.instance.IsScreenLocked());
			play.Do("press Ability_Chocolate Ability_Chocolate_PointerDown", "press Ability_Chocolate Ability_Chocolate_PointerUp",
				"press Ability_ArtillaryStrike Ability_ArtillaryStrike_PointerDown", "press Ability_ArtillaryStrike Ability_ArtillaryStrike_PointerUp",
				"press Ability_SpaceRidge Ability_SpaceRidge_PointerDown", "press Ability_SpaceRidge Ability_SpaceRidge_PointerUp",
				"press Ability_GodMode Activity_GodMode_PointerDown", "press Ability_GodMode Activity_GodMode_PointerUp");
			// The step done, the screen unlocks
			play.Do("press MenuController ShowUpgradeMenu", "press Card_Leader UpgradeButtonPointerDown", "press Card_Leader UpgradeButtonPointerUp",
				"press MenuController SoldierHireingMenu_CancelPressed", "wait 2");
			// Only after the leader upgrade and the menu cancel, plus two seconds, is the screen
			// unlocked.
			Assert.False(FTUEManager.instance.IsScreenLocked());
			Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Ability_Chocolate.instance.GetCurrentLevel(), Ability_ArtillaryStrike.instance.GetCurrentLevel(),
				Ability_SpaceRidge.instance.GetCurrentLevel(), Ability_GodMode.instance.GetCurrentLevel() });
			// The four releases during the lock did not upgrade anything, then or once the screen
			// unlocked. Only the leader upgrade's 30 iron was spent.
			Assert.Equal(new BigInteger(100000 - 30), Saved.Iron());
			play.NoErrors();
		}

		[Fact]
		public void AnUpgradeWithoutEnoughIronIsRefused()
		{
			// 499 iron is one short of the 500 that the first Gold Rush upgrade costs in the
			// upgrade test.
			var play = Saved.Start(20, "499");
			play.Do("press MenuController ShowAbilitiesUpgradeMenu", "press Ability_Chocolate Ability_Chocolate_PointerDown", "press Ability_Chocolate Ability_Chocolate_PointerUp");
			Assert.Contains("No Enough Coins", play.Screen());
			Assert.Equal(1, Ability_Chocolate.instance.GetCurrentLevel());
			Assert.Equal(new BigInteger(499), Saved.Iron());
			play.NoErrors();
		}

		[Fact]
		public void AVideoGivesMoreGoldRush()
		{
			var play = Saved.Start(20, "0");
			play.Do("press Ability_Chocolate GetMoreChocolates");
			// AdNetwork.shown records each ad shown; the last entry names the rewarded placement
			// for more charges.
			Assert.Equal("rewarded:REWARDED_VIDEO_PLACEMENT_GET_MORE_CHOCOLATE", AdNetwork.shown[AdNetwork.shown.Count - 1]);
			// The video adds one charge to the three a fresh save holds: 3 + 1 = 4.
			Assert.Equal(4, Ability_Chocolate.instance.GetChocolateCount());
			Assert.Contains("Ability_Chocolate/availableChocolates: 4", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void AVideoTakesTwoHoursOffEveryCooldown()
		{
			// The timers below show that Saved.In counts minutes: God Mode unlocks 180 minutes
			// ahead and Gold Rush 150.
			var play = Saved.Start(20, "0", () => {
				PlayerPrefs.SetInt("IS_COOLING_DOWN_GODMODE", 1);
				PlayerPrefs.SetString("UNLOCK_TIME_GODMODE", Saved.In(180));
				PlayerPrefs.SetInt("IS_COOLING_DOWN_CHOCOLATE", 1);
				PlayerPrefs.SetString("UNLOCK_TIME_CHOCOLATE", Saved.In(150));
			});
			play.Do("wait 5");
			// With abilities cooling down, the cut-cooldown button is shown after five seconds.
			Assert.True(Play.Find("cutDownCoolDownTimeButton").activeSelf);
			play.Do("press MenuController ShowCutCooldownPopUp");
			Assert.Contains("Watch an ad to cut down ability cool down times by 2 hours.", play.Screen());
			play.Do("press CutCoolDownTimePanel ShowAdPressed");
			Assert.Equal("rewarded:REWARDED_VIDEO_PLACEMENT_CUT_COOLDOWN_TIME", AdNetwork.shown[AdNetwork.shown.Count - 1]);
			string screen = play.Screen();
			// Two hours off each: 180 − 120 = 60 minutes reads 00:59:5, and 150 − 120 = 30 reads
			// 00:29:5.
			Assert.Contains("godModeText: 00:59:5", screen);
			Assert.Contains("chocolateButtonText: 00:29:5", screen);
			// Once the ad is done, the pop-up is gone from the screen.
			Assert.DoesNotContain("CutCoolDownTimePanel", screen);
			play.NoErrors();
		}

		[Fact]
		public void ACutThatPassesTheUnlockTimeMakesTheAbilityReady()
		{
			var play = Saved.Start(20, "0", () => {
				PlayerPrefs.SetInt("IS_COOLING_DOWN_CHOCOLATE", 1);
				PlayerPrefs.SetString("UNLOCK_TIME_CHOCOLATE", Saved.In(60));
			});
			// Gold Rush is saved as cooling down for 60 minutes, less than the two hours the ad
			// takes off.
			Assert.True(Ability_Chocolate.instance.IsCoolingDown());
			play.Do("press MenuController ShowCutCooldownPopUp", "press CutCoolDownTimePanel ShowAdPressed");
			// The cut passes the unlock time, so the ability is ready at once and a press then
			// activates it.
			Assert.Equal(AbilityManager.ABILITY_STATE.READY_TO_USE, Ability_Chocolate.instance.state);
			play.Do("press Ability_Chocolate ActivateAbility");
			Assert.True(Ability_Chocolate.instance.IsChocolateAbilityActivated());
			play.NoErrors();
		}
	}
}
