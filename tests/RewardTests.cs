/*
 * Drives the game's rewards through the same command-driven game: drone drops, daily quests and
 * their day reward, achievement tiers, offline earnings, the 3-hour boost, and the rate-us prompt.
 * Helpers seed PlayerPrefs through Saved.Start before startup, because startup reads values such
 * as the quest date, the last game time and the boost end time. Ads that play are recorded in
 * AdNetwork.shown and opened URLs in Application.OpenedURLs, so tests check which placement ran.
 * Tests that change network reachability set it back to null in finally.
 */
using System;
using System.Linq;
using IronGiant;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The drone, daily quests, achievements, the offline bonus, the 3-hour boost, rate us.</summary>
	public class RewardTests
	{
		// A game whose randomness the seed fixes, with the drone tapped once it flies in
		static Play TapTheDrone(int seed)
		{
			// The seed comes before startup, so when the drone flies in and which reward it drops
			// follow from it. Seeds 6, 0, 4 and 15 give the four rewards tested below.
			UnityEngine.Random.InitState(seed);
			// Minion HP 100000 keeps the robot alive, so no kill adds iron beyond the drone's
			// reward.
			var play = Saved.Start(20, "0", () => PlayerPrefs.SetString("CURRENT_LEVEL_MINION_HP", "100000"));
			// Polls one game second at a time until the drone is active.
			while (!Play.Find("Drone").activeSelf)
				play.Do("wait 1");
			play.Do("tap Drone", "wait 2");
			return play;
		}

		[Fact]
		public void ATapOnTheDroneDropsARewardThatAVideoDoubles()
		{
			var play = TapTheDrone(6);
			// 70% of nine minions' reward: 0.7 x 9 x 10
			Assert.Contains("You are rewarded 63 coins. Watch a short video to get it doubled.", play.Screen());
			// The video doubles the 63 to 126 and closes the panel; the quest counts one drone
			// reward.
			play.Do("press DroneRewardScreen DroneRewardClaimPressed_DoubleVideoAdCoins");
			Assert.Equal("rewarded:REWARDED_VIDEO_PLACEMENT_DOUBLE_COINS_ON_DRONE_REWARD_SCREEN", AdNetwork.shown.Last());
			Assert.Equal(new BigInteger(126), Saved.Iron());
			Assert.False(Play.Find("DroneRewardScreen").activeSelf);
			Assert.Equal(1, QuestManager.instance.GetCollectDroneRewardCount());
			play.NoErrors();
		}

		[Fact]
		public void TheOtherDroneRewardsPayAsTheirPanelSays()
		{
			var play = TapTheDrone(6);
			// Cancelling still pays the single 63.
			play.Do("press DroneRewardScreen DroneRewardClaimCancelPressed", "wait 1");
			Assert.Equal(new BigInteger(63), Saved.Iron());
			Assert.False(Play.Find("DroneRewardScreen").activeSelf);
			Assert.Equal(1, QuestManager.instance.GetCollectDroneRewardCount());

			// Seed 0 drops the coins panel, and its claim pays the same 63.
			play = TapTheDrone(0);
			Assert.Contains("DroneRewardScreen/rewardScreen_Coins_Des: You are rewarded 63 coins", play.Screen());
			play.Do("press DroneRewardScreen DroneRewardClaimPressed_Coins");
			Assert.Equal(new BigInteger(63), Saved.Iron());
			Assert.Equal(1, QuestManager.instance.GetCollectDroneRewardCount());

			play = TapTheDrone(4);
			play.Do("press DroneRewardScreen DroneRewardClaimPressed_Chocolates");
			Assert.Equal(4, Ability_Chocolate.instance.GetChocolateCount());
			Assert.Equal(1, QuestManager.instance.GetCollectDroneRewardCount());

			// +50% on the tap damage, 20: no panel
			play = TapTheDrone(15);
			// This reward shows the boost object at once instead of a panel.
			Assert.True(Play.Find("tapDamageIncrese50GO").activeSelf);
			Assert.False(Play.Find("DroneRewardScreen").activeSelf);
			Assert.Equal(1, QuestManager.instance.GetCollectDroneRewardCount());
			BigInteger health = Saved.RobotHealth();
			play.Do("tap");
			// 20 × 1.5 = 30 taken off by one tap.
			Assert.Equal(new BigInteger(30), health - Saved.RobotHealth());
			play.NoErrors();
		}

		static Play QuestsOfToday(int day, Action prefs)
		{
			// TODAYS_DATE is set to today, so startup keeps the seeded day and quests. The quest
			// list is colon-separated with a trailing colon. A tap damage of 1000 lets a single
			// tap finish a minion in these tests.
			return Saved.Start(20, "0", () => {
				PlayerPrefs.SetInt("CURRENT_DAY_NUMBER", day);
				PlayerPrefs.SetString("TODAYS_DATE", DateTime.Today.ToString());
				PlayerPrefs.SetString("ACTIVE_QUEST_IDS", "QUEST_KILL_MINION:QUEST_HIRE_NEW_SOLDIER:QUEST_DISMISS_SOLDIER:QUEST_HEAL_SOLDIER:QUEST_KILL_BOSS:");
				PlayerPrefs.SetString("TAP_DAMAGE", "1000");
				// Runs last, so a test's own entries override the defaults above.
				prefs();
			});
		}

		[Fact]
		public void TheDayRewardIsClaimedWhenTheFiveQuestsAreDone()
		{
			var play = QuestsOfToday(1, () => {
				// Four quests already done at 2 each; killing minions stands at 1 of 2.
				foreach (string quest in new[] { "QUEST_HIRE_NEW_SOLDIER", "QUEST_DISMISS_SOLDIER", "QUEST_HEAL_SOLDIER", "QUEST_KILL_BOSS" })
					PlayerPrefs.SetInt(quest, 2);
				PlayerPrefs.SetInt("QUEST_KILL_MINION", 1);
			});
			play.Do("press MenuController ShowQuestScreen");
			string screen = play.Screen();
			// A stored day of 1 is shown as Day Num:2.
			Assert.Contains("QuestMenuScreen/dayNum: Day Num:2", screen);
			Assert.Contains("QuestMenuScreen/quest1Des: Kill 2 minions", screen);
			Assert.Contains("QuestMenuScreen/quest1Status: 1/2", screen);
			Assert.Contains("QuestMenuScreen/quest5Status: COMPLETED", screen);
			// Four quests done plus half of the fifth is 4.5 of 5, or 90%.
			Assert.Contains("QuestManager/questButtonPercentage: 90%", screen);
			play.Do("press QuestMenuScreen RemoveQuestMenu", "press MenuController ShowQuestRewardScreen");
			// The claim button stays hidden while a quest is open, and pressing claim anyway pays
			// nothing.
			Assert.False(QuestManager.instance.questRewardScreen.claimButton.activeSelf);
			play.Do("press QuestRewardScreen ClaimPressed");
			Assert.Equal(new BigInteger(0), Saved.Iron());
			play.Do("back");

			// One tap and a second's wait finish the minion quest, completing all five.
			play.Do("tap", "wait 1", "press MenuController ShowQuestScreen");
			Assert.Contains("QuestMenuScreen/quest1Status: COMPLETED", play.Screen());
			play.Do("press MenuController ShowQuestRewardScreen");
			BigInteger iron = Saved.Iron();
			// Day 2 pays twice the level's gold
			BigInteger reward = StoreManager.instance.GetCurrentLevelGold() * 2;
			Assert.Contains("QuestRewardScreen/rewardDes: Day 2 reward: " + GeneralManager.instance.ConvertBigIntegerToString(reward) + " coins", play.Screen());
			play.Do("press QuestRewardScreen ClaimPressed");
			Assert.Equal(iron + reward, Saved.Iron());
			Assert.False(Play.Find("QuestRewardScreen").activeSelf);
			// The amount is kept under the stored day number, 1, not the shown 2.
			Assert.Equal(reward.ToString(), PlayerPrefs.GetString("REWARD_AMOUNT_DAY1"));

			play = play.Restart();
			// After a restart, a second claim for the same day pays nothing more.
			play.Do("press MenuController ShowQuestRewardScreen", "press QuestRewardScreen ClaimPressed");
			Assert.Equal(iron + reward, Saved.Iron());
			play.NoErrors();
		}

		[Fact]
		public void ANewDayBringsNewQuestsAndAMissedDayStartsTheWeekAgain()
		{
			// Day 2 with yesterday's date: startup sees the next day in a row.
			var play = QuestsOfToday(2, () => {
				PlayerPrefs.SetString("TODAYS_DATE", DateTime.Today.AddDays(-1).ToString());
				PlayerPrefs.SetInt("QUEST_KILL_MINION", 3);
				PlayerPrefs.SetString("REWARD_AMOUNT_DAY2", "270");
			});
			// The day advances to 3, counts reset, the date becomes today, and five distinct new
			// quests are chosen. The earlier day's reward entry is kept.
			Assert.Equal(3, QuestManager.instance.GetCurrentDayNumber());
			Assert.Equal(0, QuestManager.instance.GetKillMinionCount());
			Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("TODAYS_DATE"));
			Assert.Equal(5, PlayerPrefs.GetString("ACTIVE_QUEST_IDS").Split(':', StringSplitOptions.RemoveEmptyEntries).Distinct().Count());
			Assert.True(PlayerPrefs.HasKey("REWARD_AMOUNT_DAY2"));
			play.Do("press MenuController ShowQuestScreen");
			Assert.Contains("Day Num:4", play.Screen());

			play.game.Quit();
			// A date three days back means missed days: the week restarts at day 0, stored rewards
			// are cleared, and the new list lacks QUEST_REVIVE_SOLDIER.
			PlayerPrefs.SetString("TODAYS_DATE", DateTime.Today.AddDays(-3).ToString());
			PlayerPrefs.Save();
			play = new Play(play.folder);
			Assert.Equal(0, QuestManager.instance.GetCurrentDayNumber());
			Assert.False(PlayerPrefs.HasKey("REWARD_AMOUNT_DAY2"));
			Assert.DoesNotContain("QUEST_REVIVE_SOLDIER", PlayerPrefs.GetString("ACTIVE_QUEST_IDS"));
			play.NoErrors();
		}

		[Fact]
		public void AnAchievementTierIsAnnouncedClaimedAndTheNextOneShown()
		{
			var play = Saved.Start(4, "0");
			// One chocolate use reaches the first tier; the wait lets its notification appear and
			// raises the icon count to 1.
			play.Do("press Ability_Chocolate ActivateAbility", "wait 5");
			Assert.Contains("notificationAnim/message: Use Chocolate 1 Times", play.Screen());
			Assert.Equal(1, PlayerPrefs.GetInt("COUNT_FOR_ACHIEVEMENTS_ICON"));

			play.Do("press MenuController ShowAchievementsMenu");
			// Opening the achievements menu plays an interstitial ad.
			Assert.Equal("interstitial", AdNetwork.shown.Last());
			Assert.Contains("achUseChocolateXXTimes/progressBarText: 1/1", play.Screen());
			// The claim pays 100 and moves the card to the 5-use tier, keeping the progress of 1.
			play.Do("press achUseChocolateXXTimes ClaimPressed");
			string screen = play.Screen();
			Assert.Equal(new BigInteger(100), Saved.Iron());
			Assert.Contains("100 Coins rewarded", screen);
			Assert.Contains("achUseChocolateXXTimes/title: Use Chocolate 5 Times", screen);
			Assert.Contains("achUseChocolateXXTimes/progressBarText: 1/5", screen);
			play.Do("press AchievementsPanel CloseAchievementsPanel");
			screen = play.Screen();
			Assert.DoesNotContain("AchievementsPanel", screen);
			Assert.DoesNotContain("unRewardedAchCount", screen);
			play.NoErrors();
		}

		[Fact]
		public void AClaimBeforeTheTierIsReachedDoesNothing()
		{
			var play = Saved.Start(4, "0");
			// Claims at zero progress pay nothing and leave both stored tier levels at 0.
			play.Do("press MenuController ShowAchievementsMenu", "press achKillXXRobots ClaimPressed", "press achUseChocolateXXTimes ClaimPressed");
			Assert.Equal(new BigInteger(0), Saved.Iron());
			Assert.Equal(0, achievementLevel("KILL_XX_ROBOTS") + achievementLevel("USE_CHOCOLATE_XX_TIMES"));
			Assert.Contains("achKillXXRobots/progressBarText: 0/10", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void ATierReachedExactlyIsAnnouncedAndClaimable()
		{
			// Leader level 10 and soldier DPS 100 (300 damage every 3 seconds): both first tiers exactly
			var play = Saved.Start(10, "0", () => {
				PlayerPrefs.SetString("SLOT_0OccupiedBy", "FEMALE_SMG");
				PlayerPrefs.SetString("SOLDIER_DAMAGEFEMALE_SMG", "300");
			});
			// Six seconds let the soldier's damage register, so both exact first tiers are
			// announced, raising the icon count to 2.
			play.Do("wait 6");
			Assert.Equal(2, PlayerPrefs.GetInt("COUNT_FOR_ACHIEVEMENTS_ICON"));
			play.Do("press MenuController ShowAchievementsMenu");
			Assert.Contains("achReachXXSoldierDPS/progressBarText: 100/100", play.Screen());
			// The overlay over an unclaimable button stays hidden when progress equals the target.
			Assert.False(AchievementsManager.instance.achReachXXSoldierDPS.claimButtonOverlay.gameObject.activeSelf);
			play.NoErrors();
		}

		static int achievementLevel(string id)
		{
			// Reads the stored tier level, defaulting to 0 when none has been claimed.
			return PlayerPrefs.GetInt("Level_" + id, 0);
		}

		// An hour away with a soldier of 40 damage a second: 1440 minions of 100 health, 10 iron each
		static Play BackAfterAnHour()
		{
			return Saved.Start(20, "0", () => {
				PlayerPrefs.SetString("SLOT_0OccupiedBy", "FEMALE_SMG");
				// Saved.In(-60) backdates the last game time by an hour.
				PlayerPrefs.SetString("LAST_GAME_TIME", Saved.In(-60));
			});
		}

		[Fact]
		public void TheIronEarnedAwayIsPaidOnClaim()
		{
			var play = BackAfterAnHour();
			BigInteger bonus = GameManager.instance.offlineBonusAmount;
			// 14400 plus a small margin, since time passes between seeding the date and computing
			// the bonus.
			Assert.True(bonus >= new BigInteger(14400) && bonus < new BigInteger(14500));
			Assert.Contains("ClaimOfflineBonusPanel/des: You have collected " + GeneralManager.instance.ConvertBigIntegerToString(bonus) + " coins when you were offline.", play.Screen());
			// The boost offer stays away while the offline panel is up.
			Assert.DoesNotContain("ClaimBoostFor2HrsPanel", play.Screen());
			// Declining the video still pays the bonus once; the video doubles it.
			play.Do("press ClaimOfflineBonusPanel NoPressed");
			Assert.Equal(bonus, Saved.Iron());
			Assert.DoesNotContain("ClaimOfflineBonusPanel", play.Screen());

			play = BackAfterAnHour();
			bonus = GameManager.instance.offlineBonusAmount;
			play.Do("press ClaimOfflineBonusPanel WatchAdPressed");
			Assert.Equal("rewarded:REWARDED_VIDEO_PLACEMENT_CLAIM_OFFLINE_BONUS", AdNetwork.shown.Last());
			Assert.Equal(bonus * new BigInteger(2), Saved.Iron());
			Assert.DoesNotContain("ClaimOfflineBonusPanel", play.Screen());
			play.NoErrors();
		}

		static BigInteger KillAMinion(Play play)
		{
			// The iron one tap and a second's wait earn, which is one kill's reward when the tap
			// kills.
			BigInteger iron = Saved.Iron();
			play.Do("tap", "wait 1");
			return Saved.Iron() - iron;
		}

		[Fact]
		public void AVideoStartsTheBoostOrLengthensItAndKillsPayDouble()
		{
			// closeBoostOffer false leaves the boost offer open for the test to answer.
			var play = Saved.Start(20, "0", () => PlayerPrefs.SetString("TAP_DAMAGE", "1000"), false);
			Assert.True(Play.Find("ClaimBoostFor2HrsPanel").activeSelf);
			play.Do("press ClaimBoostFor2HrsPanel WatchAdPressed");
			Assert.Equal("rewarded:REWARDED_VIDEO_PLACEMENT_ACTIVATE_BOOST_FOR_3_HOURS", AdNetwork.shown.Last());
			Assert.False(Play.Find("ClaimBoostFor2HrsPanel").activeSelf);
			DateTime end = Convert.ToDateTime(PlayerPrefs.GetString("Hrs3Boost_EndTime"));
			// The boost's end time is set about 180 minutes ahead.
			Assert.InRange((end - DateTime.Now).TotalMinutes, 179, 180);
			// A kill pays 20 while the boost runs, double the usual 10.
			Assert.Equal(new BigInteger(20), KillAMinion(play));

			play = play.Restart();
			// Watching again during the boost adds 3 hours to the saved end time, not to now.
			play.Do("press ClaimBoostFor2HrsPanel WatchAdPressed");
			Assert.Contains("Duration increased by 3 hours.", play.Screen());
			Assert.Equal(end.AddHours(3).ToString(), PlayerPrefs.GetString("Hrs3Boost_EndTime"));

			play = play.Restart();
			// Declining leaves the end time as it was.
			play.Do("press ClaimBoostFor2HrsPanel NoPressed");
			Assert.DoesNotContain("ClaimBoostFor2HrsPanel", play.Screen());
			Assert.Equal(end.AddHours(3).ToString(), PlayerPrefs.GetString("Hrs3Boost_EndTime"));
			play.NoErrors();
		}

		[Fact]
		public void TheDoublingEndsWhenTheBoostsTimeIsUp()
		{
			var play = Saved.Start(20, "0", () => {
				PlayerPrefs.SetString("TAP_DAMAGE", "1000");
				// The boost is seeded to end a minute from now.
				PlayerPrefs.SetString("Hrs3Boost_EndTime", Saved.In(1));
			});
			Assert.Equal(new BigInteger(20), KillAMinion(play));
			// A minute later, as the saved end time tells
			PlayerPrefs.SetString("Hrs3Boost_EndTime", Saved.In(-0.01));
			// With the end time passed, the next kill pays the plain 10, so the saved end time is
			// read at each kill.
			Assert.Equal(new BigInteger(10), KillAMinion(play));
			play.NoErrors();
		}

		[Fact]
		public void RateUsAsksOnceTheLevelIsReachedAndPaysForARating()
		{
			// Reachability is forced on, because the prompt also waits for the network.
			Application.internetReachabilityOverride = NetworkReachability.ReachableViaLocalAreaNetwork;
			try
			{
				var play = Saved.Start(10, "0");
				// Closing the achievements panel is when the prompt appears, at level 10.
				play.Do("press MenuController ShowAchievementsMenu", "press AchievementsPanel CloseAchievementsPanel");
				Assert.Contains("gameLikedPanel/question: Do you like the game?", play.Screen());
				play.Do("press RateUsManager GameLikedYesPressed");
				string screen = play.Screen();
				Assert.DoesNotContain("gameLikedPanel", screen);
				// (9 minions + a boss) x the multiplier 1
				Assert.Contains("rateUsPanel/totalRewardAmountText: 240", screen);
				// Rating opens the store page for the app's bundle id. Iron stays 0 until the
				// two-second wait pays the 240.
				play.Do("press RateUsManager RateUsNowPressed");
				Assert.Equal("market://details?id=" + Application.bundleIdentifier, Application.OpenedURLs.Last());
				Assert.Equal(new BigInteger(0), Saved.Iron());
				play.Do("wait 2");
				Assert.Equal(new BigInteger(240), Saved.Iron());
				Assert.Contains("240 coins awarded", play.Screen());

				play = play.Restart();
				// After a restart the same steps no longer ask.
				play.Do("press MenuController ShowAchievementsMenu", "press AchievementsPanel CloseAchievementsPanel");
				Assert.DoesNotContain("gameLikedPanel", play.Screen());
				play.NoErrors();
			}
			finally
			{
				// Reset so later tests see the default reachability.
				Application.internetReachabilityOverride = null;
			}
		}

		[Fact]
		public void RateUsWaitsForItsLevelAndTheNetworkAndNoClosesIt()
		{
			// No network, so level 10 alone does not bring the prompt.
			Application.internetReachabilityOverride = NetworkReachability.NotReachable;
			try
			{
				var play = Saved.Start(10, "0");
				play.Do("press MenuController ShowAchievementsMenu", "press AchievementsPanel CloseAchievementsPanel");
				Assert.False(Play.Find("gameLikedPanel").activeSelf);

				Application.internetReachabilityOverride = NetworkReachability.ReachableViaLocalAreaNetwork;
				// Network on, but level 9 is below the prompt's level.
				play = Saved.Start(9, "0");
				play.Do("press MenuController ShowAchievementsMenu", "press AchievementsPanel CloseAchievementsPanel");
				Assert.False(Play.Find("gameLikedPanel").activeSelf);

				play = Saved.Start(10, "0");
				// Answering No closes the prompt for good: the minute count is 0, the prompt is
				// not shown again, and no iron is paid.
				play.Do("press MenuController ShowAchievementsMenu", "press AchievementsPanel CloseAchievementsPanel", "press RateUsManager GameLikedNoPressed");
				Assert.False(Play.Find("gameLikedPanel").activeSelf);
				Assert.Equal(0, PlayerPrefs.GetInt("NUM_OF_MINS_ELAPSED"));
				play.Do("press MenuController ShowAchievementsMenu", "press AchievementsPanel CloseAchievementsPanel");
				Assert.False(Play.Find("gameLikedPanel").activeSelf);
				Assert.Equal(new BigInteger(0), Saved.Iron());
				play.NoErrors();
			}
			finally
			{
				// Reset so later tests see the default reachability.
				Application.internetReachabilityOverride = null;
			}
		}
	}
}
