/*
 * Drives the game through Play scripts and checks four areas: the settings switches, the back
 * key's exit prompt, restoring a cloud save into a fresh folder, and the tags and events sent to
 * OneSignal and GameAnalytics. Each test starts from Play.Named or new Play, sends commands
 * through Do, and reads the visible state through Screen and Play.Find. Restart checks that saved
 * keys carry over. NewStartWithCloudSave builds the cloud case that three tests share, and every
 * test here ends with NoErrors.
 */
using System.IO;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Settings, the back key and exit, the cloud save, push tags and analytics.</summary>
	public class SettingsTests
	{
		[Fact]
		public void TheSettingsSwitchesAreSavedAndGateSoundAndMusic()
		{
			var play = Play.Named();
			play.Do("press MenuController SettingsMenuPressed");
			// At first sound effects are on and music is off, and with music off the background
			// track sits at volume 0.
			Assert.Contains("SettingsManager/sfxStatusText: ON", play.Screen());
			Assert.Contains("SettingsManager/musicStatusText: OFF", play.Screen());
			Assert.Equal(0f, SoundManager.instance.normalBGMusic.volume);

			// Each press flips one switch, so music turns on and sound effects turn off; the
			// asserts below read both the live volume and the saved keys.
			play.Do("press SettingsManager MusicButtonPressed", "press SettingsManager SFXButtonPressed");
			Assert.Equal(0.1f, SoundManager.instance.normalBGMusic.volume);
			Assert.Equal(1, PlayerPrefs.GetInt("ENABLE_MUSIC"));
			Assert.Equal(0, PlayerPrefs.GetInt("ENABLE_SFX"));
			Assert.Contains("SettingsManager/sfxStatusText: OFF", play.Screen());
			// The click sound is stopped by hand, so isPlaying after the cancel press shows only
			// whether that press played it, which it must not with effects off.
			SoundManager.instance.buttonClickSFX.Stop();
			play.Do("press SettingsManager CancelPressed", "wait 1");
			Assert.False(SoundManager.instance.buttonClickSFX.isPlaying);
			Assert.DoesNotContain("SettingsManager", play.Screen());

			// After the restart both switches come back from ENABLE_SFX and ENABLE_MUSIC:
			// warstartSFX stays silent and the music keeps volume 0.1.
			play = play.Restart();
			Assert.False(SoundManager.instance.warstartSFX.isPlaying);
			Assert.Equal(0.1f, SoundManager.instance.normalBGMusic.volume);
			play.NoErrors();
		}

		[Fact]
		public void TheBackKeyAsksToExitAndTheExitScreenQuits()
		{
			var play = Play.Named();
			play.Do("back");
			Assert.Contains("ExitMenuScreen", play.Screen());
			play.Do("press ExitMenuScreen ExitScreenNoPressed", "wait 1");
			Assert.DoesNotContain("ExitMenuScreen", play.Screen());
			// Two backs in a row open the prompt and close it again, so it is gone after them.
			play.Do("back", "back", "wait 1");
			Assert.DoesNotContain("ExitMenuScreen", play.Screen());
			play.Do("back");
			// The exit press is sent with game.Command instead of Do, and the test expects it to
			// return false while Application.QuitRequested turns true.
			Assert.False(play.game.Command("press ExitMenuScreen ExitScreenExitPressed"));
			Assert.True(Application.QuitRequested);
			play.NoErrors();
		}

		[Fact]
		public void TheBackKeyClosesTheStoreBeforeTheSettings()
		{
			var play = Play.Named();
			// The store opens over the settings panel, and one back closes only the store.
			play.Do("press MenuController SettingsMenuPressed", "press MenuController ShowStoreScreen", "back", "wait 1");
			Assert.DoesNotContain("StorePanel", play.Screen());
			Assert.Contains("SettingsManager", play.Screen());
			// The second back closes the settings without bringing up the exit prompt.
			play.Do("back", "wait 1");
			Assert.DoesNotContain("SettingsManager", play.Screen());
			Assert.DoesNotContain("ExitMenuScreen", play.Screen());
			play.NoErrors();
		}

		/// <summary>A level-8 player with a soldier of level 5 in SLOT_2, Artillery at level 3, 40 robots killed and 3 taps,
		/// whose progress went to the cloud; then a new start on another device: no local progress, that cloud save.</summary>
		static Play NewStartWithCloudSave()
		{
			var play = Play.Named();
			// The three taps are what the restore test later expects back as a tap counter of 3.
			play.Do("wait 2", "tap", "tap", "tap");
			// These keys are set after the taps, and the restart that follows writes them into
			// cloud_SavedGame.txt; the restore test checks each one.
			PlayerPrefs.SetInt("PLAYER_LEVEL", 8);
			PlayerPrefs.SetString("SLOT_2OccupiedBy", "FEMALE_SMG");
			PlayerPrefs.SetInt("SOLDIER_LEVEL_FEMALE_SMG", 5);
			PlayerPrefs.SetInt("ABILITY_ARTILLARY_LEVEL", 3);
			PlayerPrefs.SetInt("TOTAL_ROBOTS_KILLED", 40);
			play = play.Restart();
			play.game.Quit();
			// The new folder holds only the cloud file, so the new Play sees the cloud save but no
			// local progress.
			string device = Directory.CreateTempSubdirectory("game").FullName;
			File.Copy(Path.Combine(play.folder, "cloud_SavedGame.txt"), Path.Combine(device, "cloud_SavedGame.txt"));
			// A new process there: AchievementsManager has no instance until its Start
			AchievementsManager.instance = null;
			return new Play(device);
		}

		[Fact]
		public void ANewStartOffersTheCloudSaveAndRefusingItWarnsOfTheLoss()
		{
			var play = NewStartWithCloudSave();
			// While the offer box is open, the main screen stays hidden.
			Assert.False(Play.Find("main").activeSelf);
			Assert.Contains("ApplyDownloadedSaveBox", play.Screen());
			play.Do("press GPGSManager ApplyDownloadedSaveNoPressed");
			Assert.DoesNotContain("ApplyDownloadedSaveBox", play.Screen());
			Assert.Contains("warningOfDataLost", play.Screen());
			// The warning waits for OK, so three seconds alone do not bring up the main screen.
			play.Do("wait 3");
			Assert.False(Play.Find("main").activeSelf);

			play.Do("press GPGSManager WarningOfDataLostOKPressed", "wait 1");
			Assert.True(Play.Find("main").activeSelf);
			// Refusing leaves a fresh game at level 1 that asks for a name.
			Assert.Contains("MenuController/currentPlayerLevelText: 1", play.Screen());
			Assert.Contains("EnterNameScreen", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void AcceptingTheCloudSaveRestoresItThroughTheKeys()
		{
			var play = NewStartWithCloudSave();
			play.Do("press GPGSManager ApplyDownloadedSaveYesPressed", "wait 3");
			Assert.True(Play.Find("main").activeSelf);
			// Each value set in NewStartWithCloudSave comes back through its own key: level 8,
			// FEMALE_SMG in slot 2 at level 5, Artillery at level 3, 40 robots killed and 3 taps.
			Assert.Contains("MenuController/currentPlayerLevelText: 8", play.Screen());
			Assert.Equal(SoldiersManager.SOLDIER_ID.FEMALE_SMG, SlotManager.instance.slotList[2].GetAssociatedSoldierId());
			Assert.Equal(5, SoldiersManager.instance.soldiersList[(int)SoldiersManager.SOLDIER_ID.FEMALE_SMG].GetCurrentLevel());
			Assert.Equal(3, Ability_ArtillaryStrike.instance.GetCurrentLevel());
			Assert.Equal(40, PlayerPrefs.GetInt("TOTAL_ROBOTS_KILLED"));
			Assert.Equal("3", AchievementsManager.instance.GetTotalTapCounter().ToString());

			// After the name is entered, a restart reads the restored keys from local storage and
			// keeps level 8 and the slot.
			play.Do("type inputField Ann", "press MenuController NameEnterScreenOKPressed");
			play = play.Restart();
			Assert.Contains("MenuController/currentPlayerLevelText: 8", play.Screen());
			Assert.Equal(SoldiersManager.SOLDIER_ID.FEMALE_SMG, SlotManager.instance.slotList[2].GetAssociatedSoldierId());
			play.NoErrors();
		}

		[Fact]
		public void NoRestoreIsOfferedWhenTheCloudIsEmptyOrTheGameIsUnderway()
		{
			// A plain new Play has no cloud save, so GPGSManager lets the game go ahead straight
			// to the main screen.
			var play = new Play();
			Assert.True(GPGSManager.instance.goAheadByGPGS);
			Assert.True(Play.Find("main").activeSelf);
			Assert.False(Play.Find("ApplyDownloadedSaveBox").activeSelf);

			play = NewStartWithCloudSave();
			play.Do("press GPGSManager ApplyDownloadedSaveYesPressed", "wait 3", "type inputField Ann", "press MenuController NameEnterScreenOKPressed");
			// Once the cloud save has been accepted and a name entered, the next start finds local
			// progress and offers no restore.
			play = play.Restart();
			Assert.True(Play.Find("main").activeSelf);
			Assert.False(Play.Find("ApplyDownloadedSaveBox").activeSelf);
			play.NoErrors();
		}

		[Fact]
		public void PushTagsAndAnalyticsEventsReachTheirServices()
		{
			// Both collections gather what the game sends, so they are cleared first and only this
			// test's entries count.
			OneSignal.tags.Clear();
			GameAnalytics.events.Clear();
			var play = Play.Named();
			Assert.Equal("ONESIGNAL_APP_ID", OneSignal.builder.appID);
			Assert.Contains("design:FIRST_LAUNCH:EnterName", GameAnalytics.events);

			// These keys take effect on the restart (tutorial done, GPGS_NEW_PLAYER_LEVEL 8,
			// TOTAL_COINS 1000), and the test expects them to yield the PlayerLevel and
			// GoldRushAbilityAvailable tags and a PlayerLevelUp event for 8.
			PlayerPrefs.SetInt("CURRENT_FTUE_STATE", (int)FTUEManager.FTUE_STATE.FTUE_DONE);
			PlayerPrefs.SetInt("GPGS_NEW_PLAYER_LEVEL", 8);
			PlayerPrefs.SetString("TOTAL_COINS", "1000");
			play = play.Restart();
			Assert.Equal("8", OneSignal.tags["PlayerLevel"]);
			Assert.Equal("true", OneSignal.tags["GoldRushAbilityAvailable"]);
			Assert.Contains("design:PlayerLevelUp:8", GameAnalytics.events);

			// Hiring FEMALE_SMG sets the Unlocked_Unhired tag keyed by that soldier's title to
			// false and logs a HireSoldier event that carries the level 8.
			play.Do("press MenuController ShowUpgradeMenu", "press Card_FEMALE_SMG HireButtonPressed");
			Assert.Equal("false", OneSignal.tags["Unlocked_Unhired_" + SoldiersManager.instance.soldiersList[(int)SoldiersManager.SOLDIER_ID.FEMALE_SMG].GetTitle()]);
			Assert.Contains("design:HireSoldier:FEMALE_SMG:8", GameAnalytics.events);
			play.NoErrors();
		}
	}
}
