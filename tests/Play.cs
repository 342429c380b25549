using System.IO;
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
}
