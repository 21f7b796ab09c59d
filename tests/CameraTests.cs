/*
 * Drives the Main scene's camera through its pivot "cameraTarget" and the main camera, with
 * Distance giving the gap between them. A tap at (60, 60) toggles the on-screen joysticks, held
 * keys pan and turn, held presses at (60, 300) and (60, 420) zoom in and out, and on Android the
 * left pad steers the pivot.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
	static Transform Pivot() { return GameObject.Find("cameraTarget").transform; }
	static float Distance() { return Vector3.Distance(Pivot().position, Camera.mainCamera.transform.position); }

	[Fact]
	public void CameraControlsShowTheJoysticksAndKeysPanAndTurn() {
		StartMain();
		Assert.False(Find<GUITexture>("LeftJoystick").enabled);
		Tap(60, 60);
		Assert.True(Find<GUITexture>("LeftJoystick").enabled);
		Assert.True(Find<MyJoystick>("RightJoystick").touchEnabled);
		Run("key F 10");
		// Ten frames of F bring pivot and camera alike to x of about -8, so panning carries the
		// camera along with its target.
		Assert.Equal(-8f, Pivot().position.x, 1);
		Assert.Equal(-8f, Camera.mainCamera.transform.position.x, 1);
		Run("key LeftArrow 90");
		// After 90 frames of LeftArrow the camera sits 80 to the side of x -8 yet still 100 from
		// the pivot, so turning orbits at a fixed radius.
		Assert.Equal(80f, System.Math.Abs(Camera.mainCamera.transform.position.x + 8), 0);
		Assert.Equal(100f, Distance(), 1);
		// Zooming in while panning keeps the zoom.
		Run("move 60 300", "down", "key F 20", "up");
		Assert.InRange(Distance(), 25f, 90f);
		Tap(60, 60);
		Assert.False(Find<MyJoystick>("LeftJoystick").touchEnabled);
	}

	[Fact]
	public void VerticalTurnStaysBetweenItsLimits() {
		StartMain();
		Run("key UpArrow 300");
		float high = Camera.mainCamera.transform.position.y;
		Assert.InRange(high, 0.85f * Distance(), 0.9f * Distance() + 1);
		Run("key DownArrow 300");
		float low = Camera.mainCamera.transform.position.y;
		Assert.InRange(low, 0.05f * Distance() - 1, 0.1f * Distance());
	}

	[Fact]
	public void ZoomKeepsTheDistanceWithin25And680AndLimitsItsSound() {
		StartMain();
		Tap(60, 60);
		Run("wait 10", "move 60 300", "down", "wait 89", "up");
		Assert.InRange(Distance(), 23.5f, 25f);
		Assert.Equal(6, System.Text.RegularExpressions.Regex.Matches(Printed(), "one shot se_btn_zoomin").Count);
		Run("move 60 420", "down", "wait 500", "up");
		Assert.InRange(Distance(), 680f, 681.5f);
	}

	[Fact]
	public void JoysticksSteerTheCameraOnAndroid() {
		Player.Setup(RuntimePlatform.Android, prefs);
		StartMain();
		Run("move 85 635", "down");
		// Before the tap at (60, 60) shows the pads, a press on the left pad leaves tapCount at 0.
		Assert.Equal(0, Find<MyJoystick>("LeftJoystick").tapCount);
		Run("up");
		Tap(60, 60);
		// The left pad's screen rect is (20, 20, 130, 130) from the bottom-left.
		Run("move 149 571", "down", "wait 9");
		MyJoystick left = Find<MyJoystick>("LeftJoystick");
		Assert.Equal(1, left.tapCount);
		Assert.Equal(1f, left.position.x, 1);
		Assert.Equal(1f, left.position.y, 1);
		Assert.True(Pivot().position.z > -36 + 5);
		Run("move 151 571");
		Assert.Equal(0, left.tapCount);
		Assert.Equal(Vector2.zero.x, left.position.x);
		Run("up");
	}
}
