// Stand-in for the Unity engine: Time, Screen, Application, Debug, Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	// Set by EngineLoop.Frame; timeScale is only stored.
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time { get { return (float)EngineLoop.time; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get { return EngineLoop.frameCount; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, tvOS = 31 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static string version { get; set; } = "1.0";
		public static string bundleIdentifier { get; set; } = "com.example.game";
		public static string dataPath { get; set; } = AppContext.BaseDirectory;
		public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		// Host: when set, internetReachability returns it instead of asking the machine.
		public static NetworkReachability? internetReachabilityOverride;
		public static NetworkReachability internetReachability
		{
			get
			{
				if (internetReachabilityOverride.HasValue) return internetReachabilityOverride.Value;
				return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}

		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested;

		/// <summary>
		/// Unlike Unity, which hands the URL to the system to open, this stub only prints it and
		/// appends it to OpenedURLs for the host to read.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			OpenedURLs.Add(url);
		}

		/// <summary>
		/// Unity ends the player here and ignores the call in the editor; this stub only prints and
		/// sets QuitRequested.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("Quit");
			QuitRequested = true;
		}
	}

	public static class Debug
	{
		// Host: where logs go (TextWriter.Null silences them).
		public static TextWriter output = Console.Out;
		public static void Log(object message) { output.WriteLine(message); }
		public static void LogWarning(object message) { output.WriteLine("Warning: " + message); }
		public static void LogError(object message) { output.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { output.WriteLine(exception); }
	}

	public class TextAsset : Object
	{
		internal byte[] data;
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		// Host: the folder that stands for the project's Resources folders.
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		// Only text assets: <folder>/<path>.<any extension>, or null.
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
			string full = Path.Combine(folder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				return (T)(Object)new TextAsset { name = Path.GetFileName(full), data = File.ReadAllBytes(file) };
			return null;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
