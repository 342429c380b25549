/*
 * Drives the game through the Play and Saved helpers, which send text commands such as "wait N",
 * "tap" and "press Object Method". Checks come from three places: lines of screen text in the form
 * "Object/field: value", saved PlayerPrefs entries, and manager singletons such as
 * RobotsManager.instance. A test starts either a freshly named player or a saved game whose
 * PlayerPrefs are seeded before startup reads them. Where a tap may land as a critical hit,
 * UnityEngine.Random.InitState is called just before it so the outcome is fixed. Every test ends
 * with NoErrors, which fails if the engine loop logged any error.
 */
using System;
using System.Globalization;
using System.IO;
using IronGiant;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The fight: taps, the squad's fire, kills and rewards, bosses, levels, the leader's upgrade, coming back.</summary>
	public class FightTests
	{
		/// <summary>
		/// Reads the active robot's health from the RobotsManager singleton as a plain decimal
		/// string, so asserts can compare it with literals such as "100".
		/// </summary>
		static string Health(Play play)
		{
			return RobotsManager.instance.activeRobot.GetHealth_BigInteger().ToString();
		}

		[Fact]
		public void ATapMakesTheLeaderHitTheRobot()
		{
			var play = Play.Named();
			play.Do("wait 2");
			// Seeding after the wait fixes only the tap's own roll. Seed 1 gives a normal hit of
			// 20, taking the robot from 100 to 80.
			UnityEngine.Random.InitState(1);
			play.Do("tap");
			string screen = play.Screen();
			Assert.Contains("RobotsManager/ronotNewHealth: 80", screen);
			Assert.Contains("TapDamageTextOnTap0/normalTxt: 20", screen);
			Assert.Equal("1", AchievementsManager.instance.GetTotalTapCounter().ToString());
			// The tap stamps lastLeaderHitTime, so it must lie within the last second of game
			// time.
			Assert.True(Time.time - RobotsManager.instance.lastLeaderHitTime < 1f);
			play.NoErrors();
		}

		[Fact]
		public void ATapWhileAPanelIsOpenDoesNothing()
		{
			var play = Play.Named();
			// With the upgrade panel open, the tap must leave the robot at full health.
			play.Do("wait 2", "press MenuController ShowUpgradeMenu", "tap");
			Assert.Equal("100", Health(play));
			// Cancelling closes the panel, and after a second the same tap lands.
			play.Do("press MenuController SoldierHireingMenu_CancelPressed", "wait 1", "tap");
			Assert.NotEqual("100", Health(play));
			play.NoErrors();
		}

		[Fact]
		public void ACriticalHitDoublesTheDamageInRed()
		{
			var play = Play.Named();
			play.Do("wait 2");
			// Seed 14 makes the same first tap critical: 20 doubled to 40 takes 100 to 60.
			UnityEngine.Random.InitState(14);
			play.Do("tap");
			Assert.Equal("60", Health(play));
			var text = Play.Find("TapDamageTextOnTap0").GetComponent<TapDamageTextOnTap>();
			Assert.True(text.isThisForCriticalDamage && text.redImg.enabled);
			Assert.Equal("40", text.criticalTxt.text);
			play.NoErrors();
		}

		[Fact]
		public void AKilledRobotPaysAndTheNextComes()
		{
			var play = Play.Named();
			play.Do("wait 2");
			UnityEngine.Random.InitState(1);
			// Five normal hits of 20 take the first robot from 100 to 0, paying 10 iron, shown in
			// the total and as floating "+10" text.
			play.Do("tap", "tap", "tap", "tap", "tap");
			string screen = play.Screen();
			Assert.Contains("iron: 10", screen);
			Assert.Contains("/txt: +10", screen);
			play.Do("wait 1");
			// A second later the next robot has spawned: the sequence counter reads 2 of 9 and
			// health is back to 100.
			Assert.Contains("RobotsManager/robotSequenceCounter: 2/9", play.Screen());
			Assert.Equal("100", Health(play));
			play.NoErrors();
		}

		[Fact]
		public void ASingleShotSoldierFiresOnItsOwn()
		{
			// The sniper's shots land through the weapon effect
			var play = Saved.Start(("SLOT_0OccupiedBy", "MALE_SNIPER"));
			// Eight seconds with no tap: kills recorded while the tap counter stays at 0 can only
			// come from the sniper.
			play.Do("wait 8");
			Assert.True(PlayerPrefs.GetInt("TOTAL_ROBOTS_KILLED") > 0);
			Assert.Equal("0", AchievementsManager.instance.GetTotalTapCounter().ToString());
			play.NoErrors();
		}

		[Fact]
		public void ASoldiersBurstDealsItsDamageOnce()
		{
			// The SMG's burst ends by 4.4 s, the next begins at 6 s
			var play = Saved.Start(20, "0", () => {
				PlayerPrefs.SetString("CURRENT_LEVEL_MINION_HP", "100000");
				PlayerPrefs.SetString("SLOT_0OccupiedBy", "FEMALE_SMG");
			});
			play.Do("wait 5");
			// This equality holds only if one burst takes off a single tap damage, not that amount
			// once per bullet.
			Assert.Equal(new BigInteger(100000) - SoldiersManager.instance.soldiersList[0].GetCurrentTapDamageBigInteger(), Saved.RobotHealth());
			play.NoErrors();
		}

		[Fact]
		public void OnADeviceThatWritesDecimalsWithACommaTheDataReadsTheSame()
		{
			// Index 8 starts on a boss, and a tap damage of 100000 kills it in one tap, raising
			// the player to level 2.
			var play = Saved.Start(("TOTAL_COINS", "1000"), ("SLOT_0OccupiedBy", "FEMALE_SMG"), ("ROBOT_SEQUENCE_INDEX", 8), ("TAP_DAMAGE", "100000"));
			// de-DE writes 1,10 for 1.10, so any number parsed or formatted through the current
			// culture would change under it.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				// The upgrade's cost and damage steps (1.10 and 1.08), and the next level's HP and rewards
				play.Do("tap Soldier_FEMALE_SMG", "press Card_FEMALE_SMG UpgradeButtonPointerDown", "press Card_FEMALE_SMG UpgradeButtonPointerUp",
					"press MenuController SoldierHireingMenu_CancelPressed", "wait 1", "tap", "wait 2");
			}
			finally
			{
				// Restored in finally because CurrentCulture stays set on the thread for the tests
				// that run after this one.
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			}
			Soldier smg = SoldiersManager.instance.soldiersList[0];
			Assert.Equal(2, smg.GetCurrentLevel());
			// The level-2 cost and damage, then the level-2 HP of 150 and reward of 11, the same
			// values the boss test gets under the invariant culture.
			Assert.Equal("60", smg.GetNextLevelUpgradeCost().ToString());
			Assert.Equal("129", smg.GetCurrentTapDamageBigInteger().ToString());
			Assert.Equal(2, Player.instance.GetPlayerLevel());
			Assert.Equal("150", RobotsManager.instance.GetMinionHPForCurrentLevel().ToString());
			Assert.Equal("11", RobotsManager.instance.GetMinionKillRewardForCurrentLevel().ToString());
			play.NoErrors();
		}

		[Fact]
		public void OnADeviceThatWritesDecimalsWithACommaTheHealthBarShowsTheHealthLeft()
		{
			// HP 1000 and tap damage 250, so one hit, normal or critical, leaves some health but
			// not all.
			var play = Saved.Start(("CURRENT_LEVEL_MINION_HP", "1000"), ("TAP_DAMAGE", "250"));
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				play.Do("tap", "wait 2");
			}
			finally
			{
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			}
			// A normal hit leaves 750, so left is 0.75; a critical hit would give 0.5.
			float left = float.Parse(Saved.RobotHealth().ToString()) / 1000;
			Assert.True(left > 0 && left < 1);
			// The bar's fill must match the health fraction to three decimal places.
			Assert.Equal(left, RobotsManager.instance.healthSlider.rollover.fillAmount, 3);
			play.NoErrors();
		}

		[Fact]
		public void ARobotsLastHitKillsASoldier()
		{
			// The seed comes before startup so the robot's attacks on the soldiers follow a fixed
			// course.
			UnityEngine.Random.InitState(3);
			// Saved.Start stores the float 1f with SetFloat, giving the SMG almost no health.
			var play = Saved.Start(("SLOT_0OccupiedBy", "FEMALE_SMG"), ("HEALTH_FEMALE_SMG", 1f));
			Soldier soldier = SoldiersManager.instance.soldiersList[0];
			// Waits in ten-second steps, at most twelve of them (120 s), stopping as soon as the
			// soldier dies.
			for (int i = 0; i < 12 && !soldier.IsThisSoldierDead(); i++)
				play.Do("wait 10");
			Assert.True(soldier.IsThisSoldierDead());
			Assert.True(SlotManager.instance.slotList[0].deathSymbol.activeSelf);
			play.NoErrors();
		}

		[Fact]
		public void AKilledBossRaisesTheLevelAndTheRobotsHPAndRewards()
		{
			// Index 8 puts a boss up at start; 100000 tap damage kills it with one tap.
			var play = Saved.Start(("ROBOT_SEQUENCE_INDEX", 8), ("TAP_DAMAGE", "100000"));
			Assert.True(RobotsManager.instance.isThisBossOrMegaBoss);
			Assert.Contains("RobotsManager/bossAndMegaBossTimerText", play.Screen());
			play.Do("tap", "wait 2");
			string screen = play.Screen();
			Assert.Contains("MenuController/currentPlayerLevelText: 2", screen);
			Assert.Equal(2, Player.instance.GetPlayerLevel());
			// After the boss, minion HP rises from 100 to 150 and the kill reward from 10 to 11.
			Assert.Equal("150", RobotsManager.instance.GetMinionHPForCurrentLevel().ToString());
			Assert.Equal("11", RobotsManager.instance.GetMinionKillRewardForCurrentLevel().ToString());
			Assert.Contains("RobotsManager/ronotNewHealth: 150", screen);
			play.NoErrors();
		}

		[Fact]
		public void ABossLeavesWhenItsTimeRunsOutAndFightBossBringsItBack()
		{
			var play = Saved.Start(("ROBOT_SEQUENCE_INDEX", 8));
			// Thirty-one seconds outlasts the boss's timer, so an ordinary robot replaces it and
			// the fight-boss button appears.
			play.Do("wait 31");
			Assert.False(RobotsManager.instance.isThisBossOrMegaBoss);
			Assert.True(RobotsManager.instance.fightBossButton.activeSelf);
			play.Do("press RobotsManager FightBossButtonPressed", "wait 1");
			Assert.True(RobotsManager.instance.isThisBossOrMegaBoss);
			Assert.False(RobotsManager.instance.fightBossButton.activeSelf);
			Assert.Contains("RobotsManager/bossAndMegaBossTimerText", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void LeavingTheBattleSendsTheBossAway()
		{
			var play = Saved.Start(("ROBOT_SEQUENCE_INDEX", 8));
			// Leaving sets the sequence index to -99, the same value TheSixthBossIsAMegaBoss seeds
			// to start between bosses.
			play.Do("press RobotsManager LeaveBattleButtonPressed", "wait 1");
			Assert.False(RobotsManager.instance.isThisBossOrMegaBoss);
			Assert.True(RobotsManager.instance.fightBossButton.activeSelf);
			Assert.Equal(-99, RobotsManager.instance.GetRobotSequenceIndex());
			play.NoErrors();
		}

		[Fact]
		public void TheSixthBossIsAMegaBoss()
		{
			// Five bosses already met, so the one the button brings is the sixth.
			var play = Saved.Start(("ROBOT_SEQUENCE_INDEX", -99), ("BOSS_APPEARANCE_COUNTER", 5));
			play.Do("press RobotsManager FightBossButtonPressed", "wait 1");
			Assert.Equal(RobotsManager.ROBOT_TYPE.MEGA_BOSS, RobotsManager.instance.activeRobot.GetRobotType());
			play.NoErrors();
		}

		[Fact]
		public void TheLeadersUpgradeRaisesTapDamageForIron()
		{
			var play = Saved.Start(("TOTAL_COINS", "100"));
			// The Down and Up presses together make one purchase: 100 iron less the cost of 30
			// leaves 70, damage goes from 20 to 22, and the next cost is 33.
			play.Do("press MenuController ShowUpgradeMenu", "press Card_Leader UpgradeButtonPointerDown", "press Card_Leader UpgradeButtonPointerUp");
			Assert.Equal(2, Leader.instance.GetCurrentLevel());
			Assert.Equal("22", Leader.instance.GetCurrentTapDamageString());
			Assert.Equal("70", GeneralManager.instance.GetTotalIronBigInteger().ToString());
			Assert.Contains("Card_Leader/UpgradeButton/upgradeCostText: 33", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void TheLeadersUpgradeWithoutEnoughIronIsRefused()
		{
			var play = Saved.Start(("TOTAL_COINS", "29"));
			// 29 iron is one short of the 30 cost. The two-second hold between Down and Up still
			// ends in refusal, with no level gained and no iron spent.
			play.Do("press MenuController ShowUpgradeMenu", "press Card_Leader UpgradeButtonPointerDown", "wait 2", "press Card_Leader UpgradeButtonPointerUp");
			Assert.Contains("No Enough Coins", play.Screen());
			Assert.Equal(1, Leader.instance.GetCurrentLevel());
			Assert.Equal("29", GeneralManager.instance.GetTotalIronBigInteger().ToString());
			play.NoErrors();
		}

		[Fact]
		public void QuittingSavesWhatTheNextStartCatchesUpOn()
		{
			var play = Saved.Start(("SLOT_0OccupiedBy", "FEMALE_SMG"));
			play.Do("tap");
			string health = Health(play);
			// Quit writes the robot's health, the times and the soldier's away entry into
			// PlayerPrefs.
			play.game.Quit();
			Assert.Equal(health, PlayerPrefs.GetString("CURR_ROBOT_HEALTH"));
			Assert.True(PlayerPrefs.HasKey("LAST_GAME_TIME") && PlayerPrefs.HasKey("NEXT_BOSS_TIME"));
			// SAD#0 holds the soldier id, then "#", then a time.
			Assert.StartsWith("FEMALE_SMG#", PlayerPrefs.GetString("SAD#0"));
			// The first of the robot's hits while away has come due
			PlayerPrefs.SetString("SAD#0", "FEMALE_SMG#" + DateTime.Now.AddMinutes(-1));
			// Saving before the restart lets the new Play read the backdated entry from the same
			// folder.
			PlayerPrefs.Save();
			play = new Play(play.folder);
			// The hit that came due while away shows on the restarted soldier's health bar as 9
			// blocks.
			Assert.Equal(9f, SoldiersManager.instance.soldiersList[0].GetCurrentHealthBarBlocks());
			// Catching up removes both the away entry and the boss time.
			Assert.False(PlayerPrefs.HasKey("SAD#0") || PlayerPrefs.HasKey("NEXT_BOSS_TIME"));
			play.NoErrors();
		}
	}
}
