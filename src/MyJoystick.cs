using UnityEngine;

/// <summary>
/// Touch pad drawn by the GUITexture on the same object. While the pointer is held on the pad,
/// tapCount is 1 and position is the offset from the pad's centre, -1..1 on each axis.
/// </summary>
public class MyJoystick : MonoBehaviour {

	public bool touchEnabled;	// GUIControllerが表示に合わせて切り替える
	public Vector2 position = Vector2.zero;
	public int tapCount;

	void Update () {
		// 画面座標は左下原点
		Rect rect = GetComponent<GUITexture>().GetScreenRect();
		Vector2 touch = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if (touchEnabled && Input.GetMouseButton(0) && rect.Contains(touch)) {
			tapCount = 1;
			position.x = Mathf.Clamp((touch.x - rect.center.x) / (rect.width / 2), -1.0f, 1.0f);
			position.y = Mathf.Clamp((touch.y - rect.center.y) / (rect.height / 2), -1.0f, 1.0f);
		} else {
			tapCount = 0;
			position = Vector2.zero;
		}
	}
}
