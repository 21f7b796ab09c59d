/*
 * Tests Train: building one from a point list with make, its speed cycle run frame by frame
 * through the main scene, and setTrainPos at the ends of open and looped lines. Tests set the
 * static Define fields trainTypeCurrentMax and nextTrainType before calling make, and make clears
 * nextTrainType to -1 once it has used it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrainTests : GameTest
{
	/// <summary>
	/// Points lie one unit apart along the x axis, so a line of n points runs from x 0 to n-1.
	/// </summary>
	static List<Vector3> Line(int points) {
		var line = new List<Vector3>();
		for (int i = 0; i < points; i++) {
			line.Add(new Vector3(i, 0, 0));
		}
		return line;
	}

	[Fact]
	public void MakeTakesATypeThatFitsAndCapsItsCars() {
		Define.trainTypeCurrentMax = 3;
		Define.nextTrainType = 1;
		var train = new Train();
		Assert.True(train.make(Line(100)));
		Assert.Equal(1, train.type);
		Assert.Equal(Define.maxTrainCount[1], train.trainBoxes.Length);
		Assert.Equal(-1, Define.nextTrainType);
		Assert.Equal(new Vector3(10, 1.5f, 0), train.trainBoxes[0].transform.position);
		Assert.Equal("TR0203(Clone)", train.trainBoxes[1].name);

		// 40 points of width 10 make 3 cars: type 2 (3 to 5) fits, type 6 (5 to 10) does not.
		Define.nextTrainType = 6;
		Assert.True(train.make(Line(40)));
		Assert.NotEqual(6, train.type);
		Assert.InRange(train.trainBoxes.Length, Define.minTrainCount[train.type], 3);
	}

	[Fact]
	public void MakeGivesUpAfter300TriesWhenNoTypeFits() {
		var train = new Train();
		// With Define left at its defaults, a 10-point line gets no train, and make returns false
		// without creating myGameObject.
		Assert.False(train.make(Line(10)));
		Assert.Null(train.myGameObject);
	}

	[Fact]
	public void TrainsRunAccelerateCruiseBrakeAndStopInTurn() {
		Define.nextTrainType = 0;
		Train train = StartMain().trains[0];
		int frames = 1;
		// Waits until type 0 first reaches its cruise speed; this must take 29 to 31 waits.
		for (; train.speed < Define.trains_speed[0]; frames++) {
			Run("wait 1");
		}
		Assert.InRange(frames, 29, 31);
		Vector3 cruising = train.trainBoxes[0].transform.position;
		// For 149 more waits the speed must never drop below cruise, and the lead car must cover
		// more than 50 units.
		for (int i = 0; i < 5 * 30 - 1; i++) {
			Run("wait 1");
			Assert.True(train.speed >= Define.trains_speed[0]);
		}
		Assert.True(Vector3.Distance(cruising, train.trainBoxes[0].transform.position) > 50);
		// Braking to zero then takes 30 to 32 waits, the train holds still for 59 waits, and after
		// "wait 2" it is moving again.
		for (frames = 0; train.speed > 0; frames++) {
			Run("wait 1");
		}
		Assert.InRange(frames, 30, 32);
		for (int i = 0; i < 2 * 30 - 1; i++) {
			Run("wait 1");
			Assert.Equal(0f, train.speed);
		}
		Run("wait 2");
		Assert.True(train.speed > 0);
	}

	[Fact]
	public void OpenLinesTurnBackAtTheEndAndLoopsWrap() {
		Define.nextTrainType = 0;
		var line = new Train();
		line.make(Line(30));
		line.speed = 30;
		// direction stays true until the lead car reaches the far end, x 28 or more on a line
		// ending at 29; 20 more steps bring it back below 15.
		while (line.direction) {
			line.setTrainPos();
		}
		Assert.True(line.trainBoxes[0].transform.position.x >= 28);
		for (int i = 0; i < 20; i++) {
			line.setTrainPos();
		}
		Assert.True(line.trainBoxes[0].transform.position.x < 15);

		Define.nextTrainType = 0;
		// A loop never flips direction in 40 steps, and its lead car's lowest x reaches 0 as it
		// wraps past the start.
		var loop = new Train { isLoop = true };
		loop.make(Line(30));
		loop.speed = 30;
		float lowest = 30;
		for (int i = 0; i < 40; i++) {
			loop.setTrainPos();
			lowest = System.Math.Min(loop.trainBoxes[0].transform.position.x, lowest);
		}
		Assert.True(loop.direction);
		Assert.Equal(0f, lowest, 3);
	}
}
