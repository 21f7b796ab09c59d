// Stand-in for iTween, the tweening library (not served by NuGet), written from the game's
// calls: ValueTo with from, to, time and onupdate, Hash, and the easeOutExpo easing.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo }

	float from;
	float to;
	float time;
	float elapsed;
	string onupdate;

	// Pairs of name and value.
	public static Hashtable Hash(params object[] args) {
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Sends the eased value to the target's onupdate method every frame, the last time exactly "to".
	public static void ValueTo(GameObject target, Hashtable args) {
		var tween = target.AddComponent<iTween>();
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.time = Convert.ToSingle(args["time"]);
		tween.onupdate = (string)args["onupdate"];
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp(elapsed / time, 0, 1) : 1;
		// easeOutExpo, the only easing the game asks for.
		float value = t >= 1 ? to : from + (to - from) * (1 - (float)Math.Pow(2, -10 * t));
		gameObject.SendMessage(onupdate, value);
		if (t >= 1) {
			Destroy(this);
		}
	}
}
