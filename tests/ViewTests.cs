/*
 * Tests the camera follow view, the speed lever and the trash button by tapping and dragging at
 * screen coordinates on the main scene.
 */
using UnityEngine;
using Xunit;

public class ViewTests : GameTest
{
	static Vector3 CameraPosition() { return Camera.mainCamera.transform.position; }

	[Fact]
	public void FollowViewFollowsATrainAndStopRestoresTheCamera() {
		Saved("prefKeySelectTrain int 0");
		MainController main = StartMain();
		// After this drag the list holds a second train, and the camera position recorded next is
		// what stopping the view must restore.
		Drag(300, 600, 1000, 600, 40);
		Vector3 saved = CameraPosition();
		// Following train 0 switches the music to bgm2; 60 waits later the target sits within 10
		// units of the lead car, with the camera exactly 80 away.
		Tap(1220, 245);
		Assert.Equal(0, main.cameraTarget);
		Assert.Contains("audio: play bgm2 (loop)", Printed());
		Run("wait 60");
		Vector3 car = main.trains[0].trainBoxes[0].transform.position;
		Assert.True(Vector3.Distance(GameObject.Find("cameraTarget").transform.position, car) < 10);
		Assert.Equal(80f, Vector3.Distance(GameObject.Find("cameraTarget").transform.position, CameraPosition()), 0);
		// The buttons at y 367 and 127 each step cameraTarget between trains 0 and 1, wrapping at
		// either end.
		Tap(1220, 367);
		Assert.Equal(1, main.cameraTarget);
		Tap(1220, 367);
		Assert.Equal(0, main.cameraTarget);
		Tap(1220, 127);
		Assert.Equal(1, main.cameraTarget);
		Vector3 before = CameraPosition() - GameObject.Find("cameraTarget").transform.position;
		Drag(600, 400, 700, 400, 5);
		Vector3 after = CameraPosition() - GameObject.Find("cameraTarget").transform.position;
		Assert.True(Vector3.Distance(before, after) > 1);
		Tap(1220, 247);
		Assert.Equal(-1, main.cameraTarget);
		Assert.Equal(saved, CameraPosition());
		// Button click sounds are stripped so that bgm1 must be the last thing printed.
		Assert.EndsWith("audio: play bgm1 (loop)", Printed().Replace("audio: one shot se_btn_common", "").TrimEnd());
	}

	[Fact]
	public void LeverSetsTheFollowedTrainsSpeed() {
		MainController main = StartMain();
		Tap(1220, 245);
		GUIController gui = Find<GUIController>("MainController");
		// Dragging the lever down pins leverY at 1 and stops the train; dragging up gives -1, and
		// near the middle gives 0; after release the train returns to its type's speed.
		Run("move 85 635", "down", "move 85 700 5");
		Assert.Equal(1f, gui.leverY);
		Run("wait 90");
		Assert.Equal(0f, main.trains[0].speed, 0);
		Run("move 85 560 5");
		Assert.Equal(-1f, gui.leverY);
		Run("move 85 628");
		Assert.Equal(0f, gui.leverY);
		Run("wait 90", "up");
		Assert.Equal(Define.trains_speed[main.trains[0].type], main.trains[0].speed, 0);
	}

	[Fact]
	public void TrashRemovesTheNewestTrainAndEndsTheFollowView() {
		Saved("prefKeySelectTrain int 0");
		MainController main = StartMain();
		Drag(300, 600, 1000, 600, 40);
		Train older = main.trains[1];
		Tap(1220, 245);
		// Output is cleared so that only sounds caused by the trash taps are checked.
		output.GetStringBuilder().Clear();
		Tap(60, 180);
		Assert.Same(older, Assert.Single(main.trains));
		Assert.Equal(-1, main.cameraTarget);
		Assert.False(Find<GUIController>("MainController").showTargetCtl);
		// With the follow view already ended by the first trash tap, no stop is printed until the
		// last train is removed.
		Assert.DoesNotContain("stop -", Printed());
		Tap(60, 180);
		Assert.Empty(main.trains);
		Assert.Contains("audio: stop -", Printed());
		Run("wait 10");
		Assert.DoesNotContain("View Button", Gui());
	}
}
