using UnityEngine;

/// <summary>
/// Screen size helpers and the ad calls shared by the controllers.
/// </summary>
public static class MyUtility {

	/// <summary>
	/// Display density against 160 dpi; 1 where the dpi is unknown (0).
	/// </summary>
	public static float ScreenScale() {
		if (Screen.dpi == 0) {
			return 1.0f;
		}
		return Screen.dpi / 160.0f;
	}

	/// <summary>
	/// A screen diagonal of 7 inches or more counts as a tablet.
	/// </summary>
	public static bool IsTablet() {
		if (Screen.dpi == 0) {
			return false;
		}
		float inch = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		return inch >= 7.0f;
	}

	/// <summary>
	/// Seconds from first launch before the promotion button and splash ads start: one day.
	/// </summary>
	public static float GetUseAdsTime() {
		return 86400f;
	}

	// 全画面広告（プレイからタイトルへ戻るとき）
	public static void ShowSplash() {
		AdSdk.ShowSplash();
	}

	// プロモーション（アプリウォール）
	public static void ShowWall() {
		AdSdk.ShowWall();
	}
}
