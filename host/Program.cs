using System;
using UnityEngine;

/// <summary>
/// Starts the game and reads commands from standard input until it ends; see README.md.
/// Settings: GAME_SAVE_DIR (the save folder, default "save"), GAME_VERSION (the build's version, default "1.0").
/// </summary>
public static class Program
{
	public static void Main()
	{
		Application.version = Environment.GetEnvironmentVariable("GAME_VERSION") ?? Application.version;
		var game = new Game(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save", Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && game.Command(line))
		{
		}
		game.Quit();
	}
}
