/*
 * Forwards messages to Debug.Log only while the static output flag is true, which it is not at
 * start.
 */
using UnityEngine;

public static class MyDebug {
	
	//defineは信用ならないのでフラグ
	public static bool output = false;
	
	public static void Log(object message) {
		if (IsEnable()) {
			Debug.Log(message);
		}
	}

	public static void Log(object message, Object context) {
		if (IsEnable()) {
			Debug.Log(message, context);
		}
	}

	static bool IsEnable() {
		return output;
	}
}
