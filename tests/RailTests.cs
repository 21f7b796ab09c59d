/*
 * Checks rail drawing in the Main scene, which starts with one looping train on a circle of radius
 * 30 around (2, 0, -36), along with the train selector and tunnels. With prefKeySelectTrain saved
 * as 0 a finished stroke makes a train at once; otherwise the selector grid slides up and a slot
 * picks the type. main.trains holds the newest train first.
 */
using UnityEngine;
using Xunit;

public class RailTests : GameTest
{
	[Fact]
	public void MainStartsWithALoopingTrainOnACircle() {
		MainController main = StartMain();
		Train train = Assert.Single(main.trains);
		Assert.True(train.isLoop);
		foreach (Train.Section section in train.sections) {
			Assert.Equal(30f, Vector3.Distance(section.center, new Vector3(2, 0, -36)), 2);
		}
		Assert.NotNull(GameObject.Find("Rail"));
	}

	[Fact]
	public void DrawingARailWithSelectionOffMakesATrainThatFits() {
		Saved("prefKeySelectTrain int 0");
		MainController main = StartMain();
		Drag(300, 600, 1000, 600, 40);
		Assert.Equal(2, main.trains.Count);
		// Two trains: the starting loop and the new line, which sits at index 0.
		Train train = main.trains[0];
		Assert.False(train.isLoop);
		for (int i = 1; i < train.sections.Length; i++) {
			Assert.Equal(1f, Vector3.Distance(train.sections[i].center, train.sections[i - 1].center), 2);
		}
		Assert.InRange(train.trainBoxes.Length, Define.minTrainCount[train.type], Define.maxTrainCount[train.type]);
		Assert.Contains("audio: one shot se_rail_write", Printed());
		Assert.Contains("audio: one shot se_rail_add", Printed());
	}

	[Fact]
	public void ShortLinesAreExtendedAtBothEndsAndLongOnesAreNot() {
		Saved("prefKeySelectTrain int 0");
		MainController main = StartMain();
		Drag(600, 650, 800, 650);
		Train shortLine = main.trains[0];
		// Drawn from x 600 to 800, the line gets 10 to 50 sections of its own plus 70 added at
		// each end, so 150 to 190 in all.
		Assert.InRange(shortLine.sections.Length, 70 + 10 + 70, 70 + 50 + 70);
		// Section 70 is the first drawn one, and 69 lies one unit before it on x, so the added
		// start continues along the line.
		Assert.Equal(shortLine.sections[70].center.x - 1, shortLine.sections[69].center.x, 1);
		Drag(100, 650, 1200, 650, 60);
		// At most 139, under the 140 that two added ends alone would give, so a long stroke gets
		// none.
		Assert.InRange(main.trains[0].sections.Length, 51, 139);
	}

	[Fact]
	public void ALongLineEndingNearItsStartClosesIntoALoop() {
		Saved("prefKeySelectTrain int 0");
		MainController main = StartMain();
		Run("move 640 450", "down");
		// The stroke starts at angle 0, (640, 450), and its 36 steps of 10 degrees trace an
		// ellipse 300 by 150 around (640, 600) back to that point, each move spread over 2 frames.
		for (int angle = 10; angle <= 360; angle += 10) {
			float rad = angle * Mathf.PI / 180;
			Run("move " + (int)(640 + 300 * Mathf.Sin(rad)) + " " + (int)(600 - 150 * Mathf.Cos(rad)) + " 2");
		}
		Run("wait 5");
		Assert.Equal(Color.red, Find<LineRenderer>("touchLine").material.color);
		Run("up");
		Train loop = main.trains[0];
		Assert.True(loop.isLoop);
		Assert.Equal(loop.sections[0].center, loop.sections[loop.sections.Length - 1].center);
	}
}

public class SelectorTests : GameTest
{
	static int SlotX(int slot) { return 172 + 94 * (slot % 10) + 45; }
	/// <summary>
	/// Slots form rows of ten cells 94 by 84 from (172, 357), aimed at their centres: slot 3 is
	/// (499, 397) and slot 13 is (499, 481).
	/// </summary>
	static int SlotY(int slot) { return 357 + 84 * (slot / 10) + 40; }

	[Fact]
	public void TrainSelectorSlidesUpAndMakesTheChosenType() {
		MainController main = StartMain();
		Drag(300, 600, 1000, 600, 40);
		Assert.Single(main.trains);
		Run("wait 12");
		Assert.Equal(342f, Find<SelectTrainController>("MainController").menuGroupRect.y, 1);
		Tap(SlotX(3), SlotY(3));
		Assert.Equal(2, main.trains.Count);
		Assert.Equal(2, main.trains[0].type);
		Assert.False(Find<SelectTrainController>("MainController").isShowTrainSelectMenu);
	}

	[Fact]
	public void LockedSlotsDoNothingSlotZeroAndATapOutsideMakeRandomTrains() {
		MainController main = StartMain();
		Drag(300, 600, 1000, 600, 40);
		Run("wait 12");
		// SlotX(13) - 45 is 454, the left edge of locked slot 13's cell, where the GUI dump must
		// list an entry starting "TRQ (".
		Assert.Contains("TRQ (" + (SlotX(13) - 45), Gui());
		Tap(SlotX(13), SlotY(13));
		Run("wait 5");
		Assert.Single(main.trains);
		Tap(640, 100);
		Assert.Equal(2, main.trains.Count);
		Assert.InRange(main.trains[0].type, 0, Define.trainTypeCurrentMax - 1);
		Run("wait 5");
		Drag(300, 600, 1000, 600, 40);
		Run("wait 12");
		Tap(SlotX(0), SlotY(0));
		Assert.Equal(3, main.trains.Count);
		Assert.False(Find<SelectTrainController>("MainController").isShowTrainSelectMenu);
	}

	[Fact]
	public void AtMostEightTrainsNewestFirstTheOldestGoes() {
		Saved("prefKeySelectTrain int 0");
		MainController main = StartMain();
		GameObject first = main.trains[0].myGameObject;
		for (int i = 0; i < 8; i++) {
			// Together with the starting loop these eight strokes would make nine trains, so the
			// first must be dropped.
			Drag(300, 600 - i * 10, 1000, 600 - i * 10, 40);
		}
		Assert.Equal(8, main.trains.Count);
		Assert.DoesNotContain(main.trains, train => train.myGameObject == first);
		Assert.Equal(8, System.Text.RegularExpressions.Regex.Matches(Host.Dump(), "Rail \\(").Count);
		Assert.True(main.trains[0].sections[0].center.z > main.trains[1].sections[0].center.z);
	}
}

public class TunnelTests : GameTest
{
	[Fact]
	public void ATapOnARailAddsATunnelToThatTrain() {
		MainController main = StartMain();
		Tap(640, 265);
		Train train = main.trains[0];
		GameObject tunnel = Assert.Single(train.tunnels);
		Assert.Same(train.myGameObject.transform, tunnel.transform.parent);
		// -6 is -36 + 30, the starting circle's point of greatest z.
		Assert.Equal(-6f, tunnel.transform.position.z, 0);
		Assert.Contains("audio: one shot se_tunnel_add", Printed());
	}

	[Fact]
	public void ATapOnTheGroundAddsNoTunnel() {
		MainController main = StartMain();
		Tap(640, 600);
		Assert.Empty(main.trains[0].tunnels);
		Assert.DoesNotContain("se_tunnel_add", Printed());
	}
}
