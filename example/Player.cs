// The example player: does Unity's part for the game. It builds the scenes "Title" and "Main" in
// code (just the objects the scripts look up, with their inspector fields), registers the assets
// they load (blank placeholders), loads "Title" and steps frames from commands on standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	static float pointerX, pointerY;
	static bool pressed;

	public static void Main(string[] args) {
		Setup(args.Contains("--android") ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer, "playerprefs.txt");
		Host.LoadScene("Title");
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			try {
				Command(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e);
			}
		}
	}

	// A fresh engine: 1280 x 720 at 320 dpi, the scenes and the assets registered.
	public static void Setup(RuntimePlatform platform, string prefsFile) {
		Host.Reset();
		Host.SetScreen(1280, 720, 320);
		Host.SetPlatform(platform);
		Host.SetPrefsFile(prefsFile);
		pointerX = pointerY = 0;
		pressed = false;
		Host.Scene("Title", BuildTitle);
		Host.Scene("Main", BuildMain);

		GameObject sound = Host.Prefab("Prefabs/mySound");
		sound.AddComponent<AudioSource>();
		MySound mySound = sound.AddComponent<MySound>();
		foreach (FieldInfo field in typeof(MySound).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			field.SetValue(mySound, new AudioClip(field.Name, field.Name.StartsWith("bgm") ? 60f : 0.5f));
		}
		mySound.se_envs = new[] { new AudioClip("se_env1", 3f), new AudioClip("se_env2", 3f), new AudioClip("se_env3", 3f) };
		for (int type = 1; type <= Define.trainTypeMax; type++) {
			for (int car = 1; car <= 3; car++) {
				Host.Prefab(string.Format("Prefabs/TR{0:D2}{1:D2}", type, car));
			}
		}
		Host.Prefab("Prefabs/tunnel_2");
		Host.Prefab("Prefabs/EmptyPrefabForRail").AddComponent<MeshFilter>();
		for (int i = 0; i <= Define.trainTypeMax; i++) {
			Host.Asset("TrainSelector/TR" + i, new Texture2D(180, 160) { name = "TR" + i });
		}
		Host.Asset("TrainSelector/TRQ", new Texture2D(180, 160) { name = "TRQ" });
	}

	public static void BuildTitle() {
		GameObject target = Place("cameraTarget", 0, 0, 0);
		MainCamera(0, 30, -100, target);
		var title = new GameObject("TitleController");
		Fill(title.AddComponent<TitleController>());
		Fill(title.AddComponent<HelpController>());
	}

	public static void BuildMain() {
		var main = new GameObject("MainController");
		Fill(main.AddComponent<GUIController>());
		Fill(main.AddComponent<SelectTrainController>());
		Fill(main.AddComponent<HelpController>());
		main.AddComponent<MainController>();
		GameObject target = Place("cameraTarget", 2, 0, -36);
		target.AddComponent<MoveCamera>();
		MainCamera(2, 60, -116, target);
		Place("LeftJoystick", 0, 0, 0).AddComponent<GUITexture>();
		Place("RightJoystick", 1, 0, 0).AddComponent<GUITexture>();
		new GameObject("scenery").transform.parent = new GameObject("StageSet").transform;
		new GameObject("itemCamera").AddComponent<Camera>().enabled = false;
		new GameObject("itemView");
		// 地面: タッチを世界座標にする
		new GameObject("Ground").AddComponent<MeshCollider>().sharedMesh = new Mesh {
			vertices = new[] { new Vector3(-1000, 0, -1000), new Vector3(-1000, 0, 1000), new Vector3(1000, 0, 1000), new Vector3(1000, 0, -1000) },
			triangles = new[] { 0, 1, 2, 0, 2, 3 },
		};
	}

	static GameObject Place(string name, float x, float y, float z) {
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static void MainCamera(float x, float y, float z, GameObject target) {
		GameObject camera = Place("Main Camera", x, y, z);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.LookAt(target.transform.position, Vector3.up);
	}

	// Inspector fields: a new skin for each GUISkin, a blank 240 x 240 texture named after each Texture2D.
	static void Fill(MonoBehaviour behaviour) {
		foreach (FieldInfo field in behaviour.GetType().GetFields()) {
			if (field.FieldType == typeof(GUISkin)) {
				field.SetValue(behaviour, new GUISkin());
			} else if (field.FieldType == typeof(Texture2D)) {
				field.SetValue(behaviour, new Texture2D(240, 240) { name = field.Name });
			}
		}
	}

	// One command: move X Y [N], down [X Y], up, key NAME [N], wait N, dump.
	public static void Command(string line) {
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return;
		}
		switch (words[0]) {
		case "move":
			float fromX = pointerX, fromY = pointerY, toX = float.Parse(words[1]), toY = float.Parse(words[2]);
			int steps = Count(words, 3);
			for (int i = 1; i <= steps; i++) {
				Frame(fromX + (toX - fromX) * i / steps, fromY + (toY - fromY) * i / steps, pressed);
			}
			break;
		case "down":
			Frame(words.Length > 2 ? float.Parse(words[1]) : pointerX, words.Length > 2 ? float.Parse(words[2]) : pointerY, true);
			break;
		case "up":
			Frame(pointerX, pointerY, false);
			break;
		case "key":
			Host.SetKeys((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Wait(Count(words, 2));
			Host.SetKeys();
			break;
		case "wait":
			Wait(Count(words, 1));
			break;
		case "dump":
			Console.Write(Host.Dump());
			break;
		default:
			Console.WriteLine("error: unknown command: " + line);
			break;
		}
	}

	static int Count(string[] words, int index) {
		return words.Length > index ? int.Parse(words[index]) : 1;
	}

	// Frames with the pointer and keys as they are, until the game quits.
	static void Wait(int frames) {
		for (int i = frames; i > 0 && !Host.QuitRequested; i--) {
			Frame(pointerX, pointerY, pressed);
		}
	}

	// The pointer counts from the top-left, like the GUI rects in the dump.
	static void Frame(float x, float y, bool down) {
		pointerX = x;
		pointerY = y;
		pressed = down;
		Host.SetPointer(x, Screen.height - y, down);
		Host.Step();
	}
}
