using System;
using System.IO;
using IronGiant;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Starts the game through the host, in a save folder of the test's own.</summary>
	public class Play
	{
		public readonly string folder;
		public Game game;
		readonly StringWriter output = new StringWriter();

		public Play(string folder = null)
		{
			this.folder = folder ?? Directory.CreateTempSubdirectory("game").FullName;
			Debug.output = TextWriter.Null;
			game = new Game(this.folder, output);
		}

		/// <summary>The same save, started again.</summary>
		public Play Restart()
		{
			game.Quit();
			return new Play(folder);
		}

		public void Do(params string[] commands)
		{
			foreach (string c in commands)
				game.Command(c);
		}

		public string Screen()
		{
			output.GetStringBuilder().Clear();
			game.PrintScreen();
			return output.ToString();
		}

		/// <summary>Starts a new player past the name screen.</summary>
		public static Play Named(string name = "Ann")
		{
			var p = new Play();
			p.Do("type inputField " + name, "press MenuController NameEnterScreenOKPressed");
			return p;
		}

		public static GameObject Find(string name)
		{
			return Game.Find(name);
		}

		public void NoErrors()
		{
			Assert.Empty(EngineLoop.Errors.Select(e => e.ToString()));
		}
	}

	/// <summary>A saved game far into play: a named player past the tutorial, with what the test adds, then the game started on it.</summary>
	static class Saved
	{
		public static Play Start(int level, string iron, Action prefs = null, bool closeBoostOffer = true)
		{
			return Begin(() =>
			{
				PlayerPrefs.SetInt("PLAYER_LEVEL", level);
				PlayerPrefs.SetString("TOTAL_COINS", iron);
				if (prefs != null)
					prefs();
			}, closeBoostOffer);
		}

		public static Play Start(params (string key, object value)[] entries)
		{
			return Begin(() =>
			{
				foreach (var e in entries)
				{
					if (e.value is int)
						PlayerPrefs.SetInt(e.key, (int)e.value);
					else if (e.value is float)
						PlayerPrefs.SetFloat(e.key, (float)e.value);
					else
						PlayerPrefs.SetString(e.key, (string)e.value);
				}
			}, true);
		}

		static Play Begin(Action prefs, bool closeBoostOffer)
		{
			string folder = Directory.CreateTempSubdirectory("game").FullName;
			PlayerPrefs.Open(folder);
			PlayerPrefs.SetString("PLAYER_NAME", "Ann");
			PlayerPrefs.SetInt("CURRENT_FTUE_STATE", (int)FTUEManager.FTUE_STATE.FTUE_DONE);
			prefs();
			PlayerPrefs.Save();
			var play = new Play(folder);
			// The 3-hour boost is offered at the start while ads are available
			if (closeBoostOffer && Play.Find("ClaimBoostFor2HrsPanel").activeSelf)
				play.Do("press ClaimBoostFor2HrsPanel NoPressed");
			return play;
		}

		public static string In(double minutes)
		{
			return DateTime.Now.AddMinutes(minutes).ToString();
		}

		public static BigInteger Iron()
		{
			return GeneralManager.instance.GetTotalIronBigInteger();
		}

		public static BigInteger RobotHealth()
		{
			return RobotsManager.instance.activeRobot.GetHealth_BigInteger();
		}
	}
}
