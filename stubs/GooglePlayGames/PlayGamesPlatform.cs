// Stand-in for Google Play Games: sign-in, and saved games kept in local files.
using System;
using System.IO;

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		/// <summary>Folder of the saved games (cloud_&lt;name&gt;.txt); the host sets it to its save folder.</summary>
		public static string folder = ".";

		public static bool IsAuthenticated { get; private set; }

		public static void Activate()
		{
		}

		public static void Authenticate(Action<bool> callback)
		{
			IsAuthenticated = true;
			callback(true);
		}

		public static void SaveGame(string name, string data)
		{
			File.WriteAllText(SavePath(name), data);
		}

		/// <summary>Answers (true, data) with the saved game, or (false, null) when there is none.</summary>
		public static void LoadGame(string name, Action<bool, string> callback)
		{
			string path = SavePath(name);
			if (File.Exists(path))
				callback(true, File.ReadAllText(path));
			else
				callback(false, null);
		}

		static string SavePath(string name)
		{
			return Path.Combine(folder, "cloud_" + name + ".txt");
		}
	}
}
