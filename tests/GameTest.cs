using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's engine afresh, with a new prefs file and Define's statics reset,
/// drives it with the player's commands and reads what the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
	readonly TextWriter console = Console.Out;
	readonly string lang = Environment.GetEnvironmentVariable("LANG");

	protected GameTest() {
		Console.SetOut(output);
		Define.trainTypeCurrentMax = 12;
		Define.nextTrainType = -1;
		Define.lastAddedDateTime = default(DateTime);
		Define.useAds = false;
		MyDebug.output = false;
		Language("en_US.UTF-8");
		Player.Setup(RuntimePlatform.LinuxPlayer, prefs);
	}

	public void Dispose() {
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("LANG", lang);
		File.Delete(prefs);
	}

	protected static void Language(string lang) { Environment.SetEnvironmentVariable("LANG", lang); }

	// Saved before the engine starts, as by an earlier run.
	protected void Saved(string prefsText, RuntimePlatform platform = RuntimePlatform.LinuxPlayer) {
		File.WriteAllText(prefs, prefsText.Replace(' ', '\t'));
		Player.Setup(platform, prefs);
	}

	protected static void Run(params string[] commands) {
		foreach (string command in commands) {
			Player.Command(command);
		}
	}

	// Rests on the point for a frame, as a finger would, then presses and releases there.
	protected static void Tap(int x, int y) { Run("move " + x + " " + y, "down", "up"); }

	protected static void Drag(int x1, int y1, int x2, int y2, int steps = 20) {
		Run("move " + x1 + " " + y1, "down", "move " + x2 + " " + y2 + " " + steps, "up");
	}

	protected static MainController StartMain() {
		Host.LoadScene("Main");
		Run("wait 1");
		return Find<MainController>("MainController");
	}

	protected static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string Gui() {
		string dump = Host.Dump();
		return dump.Substring(dump.IndexOf("GUI:"));
	}

	protected string Printed() { return output.ToString(); }
}
