/*
 * Checks the launch path: the splash leading to the main screen, the update prompts, and the
 * first-run name entry that brings the first robot. The update prompts depend on
 * Application.version and on the MainData.xml read from Resources.folder. Tests that change
 * Application.version or Resources.folder restore them in finally blocks, so later tests see the
 * usual values.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The start, the version prompt and the player's name.</summary>
	public class StartTests
	{
		[Fact]
		public void TheGameStartsAfterTheSplashOnEveryStart()
		{
			var play = new Play();
			Assert.True(Play.Find("main").activeSelf);
			// By the time the main screen shows, the test expects 11 XML loads counted and a full
			// loading bar.
			Assert.Equal(11, GeneralManager.instance.xmlLoadCounter);
			Assert.True(Play.Find("loadingBar").GetComponent<Image>().fillAmount >= 1f);
			Assert.Contains("MenuController/currentPlayerLevelText: 1", play.Screen());
			play = play.Restart();
			Assert.True(Play.Find("main").activeSelf);
			Assert.Contains("MenuController/nextPlayerLevelText: 2", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void AnOptionalUpdateIsOfferedOncePerVersion()
		{
			// 0.9 is below the data's LatestAppVersion of 1.0, so the optional prompt shows
			// instead of the main screen.
			Application.version = "0.9";
			try
			{
				var play = new Play();
				Assert.False(Play.Find("main").activeSelf);
				Assert.Contains("versionUpgradeOptionalPanel", play.Screen());
				play.Do("press SplashScreen VersionUpgradeNowPressed");
				Assert.StartsWith("market://details?id=", Application.OpenedURLs.Last());
				play.Do("press SplashScreen VersionUpgradeNotNowPressed", "wait 1");
				Assert.True(Play.Find("main").activeSelf);
				// After Not now, the restart does not ask again for the same version.
				play = play.Restart();
				Assert.True(Play.Find("main").activeSelf);
				play.NoErrors();
			}
			finally
			{
				Application.version = "1.0";
			}
		}

		[Fact]
		public void AForcedUpdateKeepsTheSplash()
		{
			// The data files are copied to a temp folder so that MainData.xml can be edited
			// without touching the originals in Resources.folder.
			string data = Directory.CreateTempSubdirectory("data").FullName;
			foreach (string file in Directory.GetFiles(Resources.folder))
				File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
			string main = Path.Combine(data, "MainData.xml");
			// The copy marks the update as forced and names 2.0 as the latest, above the running
			// 1.0.
			File.WriteAllText(main, File.ReadAllText(main).Replace("<IsThisForcedUpdate>0<", "<IsThisForcedUpdate>1<").Replace("<LatestAppVersion>1.0<", "<LatestAppVersion>2.0<"));
			string resources = Resources.folder;
			Resources.folder = data;
			try
			{
				var play = new Play();
				// Even after five seconds, the forced panel keeps the game on the splash.
				play.Do("wait 5");
				Assert.False(Play.Find("main").activeSelf);
				Assert.Contains("versionUpgradeForcedPanel", play.Screen());
			}
			finally
			{
				Resources.folder = resources;
			}
		}

		[Fact]
		public void TheNameIsAskedOnceAndTheFirstRobotComes()
		{
			var play = new Play();
			// An empty name is refused with a message, and no robot comes until a name is saved.
			play.Do("press MenuController NameEnterScreenOKPressed");
			string screen = play.Screen();
			Assert.Contains("Please enter name", screen);
			Assert.Contains("EnterNameScreen", screen);
			Assert.Null(RobotsManager.instance.activeRobot);

			// Once a name is given, it is saved to PLAYER_NAME, and the first robot appears at
			// health 100 with its title on the menu.
			play.Do("type inputField Ann", "press MenuController NameEnterScreenOKPressed", "wait 1");
			screen = play.Screen();
			Assert.Equal("Ann", PlayerPrefs.GetString("PLAYER_NAME"));
			Assert.DoesNotContain("EnterNameScreen", screen);
			Assert.Contains("MenuController/robotName: " + RobotsManager.instance.activeRobot.GetTitle(), screen);
			Assert.Contains("RobotsManager/ronotNewHealth: 100", screen);

			play = play.Restart();
			Assert.DoesNotContain("EnterNameScreen", play.Screen());
			play.NoErrors();
		}
	}
}
