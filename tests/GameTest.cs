using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's engine afresh, with a new prefs file and Define's statics reset,
/// and reads what the game printed.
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
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Player.Setup(RuntimePlatform.LinuxPlayer, prefs);
	}

	public void Dispose() {
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("LANG", lang);
		File.Delete(prefs);
	}

	protected static void Run(params string[] commands) {
		foreach (string command in commands) {
			Player.Command(command);
		}
	}

	protected static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
}
