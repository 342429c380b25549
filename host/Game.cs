using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for one run of the game: builds the scene, runs frames at a fixed step and
/// carries out the typed commands. PlayerPrefs and the cloud saves live in the save folder.
/// </summary>
public class Game
{
	public const float Step = 0.05f;
	public readonly TextWriter output;

	public Game(string saveFolder, TextWriter output)
	{
		this.output = output;
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineLoop.Reset();
		Application.QuitRequested = false;
		PlayerPrefs.Open(saveFolder);
		PlayGamesPlatform.folder = saveFolder;
		SceneBuilder.Build();
		EngineLoop.LoadScene();
		// The splash: the bar fills and the data loads until main is switched on or the splash asks something.
		for (float t = 0; t < 10f && !Find("main").activeSelf && !Find("versionUpgradeOptionalPanel").activeSelf
			&& !Find("versionUpgradeForcedPanel").activeSelf && !Find("ApplyDownloadedSaveBox").activeSelf; t += Step)
			EngineLoop.Frame(Step);
		Run(0.5f);
	}

	public void Run(float seconds)
	{
		for (float t = 0; t < seconds && !Application.QuitRequested; t += Step)
			EngineLoop.Frame(Step);
	}

	public static GameObject Find(string name)
	{
		return EngineLoop.Objects.FirstOrDefault(o => o.name == name);
	}

	/// <summary>Carries out one command; false when the game has ended.</summary>
	public bool Command(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
		case "wait":
			Run(float.Parse(words[1]));
			break;
		case "press":
			Press(Find(words[1]), words[2].Split(' ')[0], words[2].Contains(' ') ? words[2].Substring(words[2].IndexOf(' ') + 1) : null);
			// A finger put down on a button stays there, with no time passing, until the next command (a wait holds it, a PointerUp lifts it)
			if (!words[2].Split(' ')[0].EndsWith("PointerDown"))
				Run(0.5f);
			break;
		case "type":
			GameObject field = Find(words[1]);
			string text = words.Length > 2 ? words[2] : "";
			if (field.GetComponent<InputField>() != null)
				field.GetComponent<InputField>().text = text;
			else
				field.GetComponent<Text>().text = text;
			break;
		case "tap":
			Transform target = words.Length > 1 ? Find(words[1]).transform : null;
			// A soldier stands where its model is: in its slot
			if (target != null && target.GetComponent<Soldier>() != null)
				target = target.GetChild(0);
			Vector3 at = target != null ? GameManager.instance.mainCam.WorldToScreenPoint(target.position) : new Vector3(Screen.width / 2, 1500, 0);
			Input.Tap(at);
			Run(0.5f);
			break;
		case "back":
			Input.PressKey(KeyCode.Escape);
			Run(0.5f);
			break;
		case "screen":
			PrintScreen();
			break;
		case "tags":
			foreach (var tag in OneSignal.tags)
				output.WriteLine(tag.Key + "=" + tag.Value);
			break;
		case "events":
			foreach (string e in GameAnalyticsSDK.GameAnalytics.events)
				output.WriteLine(e);
			break;
		case "ads":
			foreach (string a in AdNetwork.shown)
				output.WriteLine(a);
			break;
		case "pause":
			EngineLoop.Pause(true);
			EngineLoop.Pause(false);
			break;
		case "quit":
			return false;
		default:
			output.WriteLine("unknown command: " + words[0]);
			break;
		}
		return !Application.QuitRequested;
	}

	/// <summary>Calls a public handler on the named object, as its button does.</summary>
	void Press(GameObject go, string handler, string argument)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance);
			if (m == null)
				continue;
			ParameterInfo[] p = m.GetParameters();
			try
			{
				m.Invoke(c, p.Length == 0 ? null : new object[] { Convert.ChangeType(argument, p[0].ParameterType) });
			}
			catch (TargetInvocationException e)
			{
				// As an exception in a button's handler: printed and collected, and the game goes on
				Console.Error.WriteLine(e.InnerException);
				EngineLoop.Errors.Add(e.InnerException);
			}
			return;
		}
		output.WriteLine("no handler " + handler + " on " + go.name);
	}

	/// <summary>What the screen shows: the iron total, the open panels, the buttons and tutorial hints shown, and every text shown.</summary>
	public void PrintScreen()
	{
		var sb = new StringBuilder();
		if (Find("main").activeSelf)
			sb.AppendLine("iron: " + GeneralManager.instance.GetTotalIronString());
		sb.AppendLine("panels: " + string.Join(", ", EngineLoop.Objects.Where(o => o.activeInHierarchy && o.GetComponent<PanelMoveInMoveOutAnimation>() != null).Select(o => o.name)));
		// The buttons that the code shows and hides (an element named ...Button, one that flies in, the drone), and the tutorial's arrows and info screens
		sb.AppendLine("shown: " + string.Join(", ", EngineLoop.Objects.Where(o => o.activeInHierarchy && (IsButton(o) || o.GetComponent<ButtonPositionAssigner>() != null
			|| o.GetComponent<Drone>() != null || o.transform.parent?.GetComponent<FTUEManager>() != null)).Select(o => Label(o.transform))));
		foreach (GameObject o in EngineLoop.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null && o.GetComponent<Text>().text != ""))
			sb.AppendLine(Label(o.transform) + ": " + o.GetComponent<Text>().text);
		output.Write(sb.ToString());
	}

	static bool IsButton(GameObject o)
	{
		return o.name.EndsWith("Button", StringComparison.OrdinalIgnoreCase) && o.GetComponent<MonoBehaviour>() == null;
	}

	/// <summary>An element is named with the object that holds it; a button's label with the button's holder too, e.g. Card_FEMALE_SMG/hireButton/hireCostText.</summary>
	static string Label(Transform t)
	{
		return (IsButton(t.parent.gameObject) ? Label(t.parent) : t.parent.name) + "/" + t.name;
	}

	public void Quit()
	{
		EngineLoop.Pause(true);
		EngineLoop.Quit();
	}
}
