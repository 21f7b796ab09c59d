/*
 * Tests the timed unlock of train types and the help pager, each starting the main scene from
 * preferences seeded with Saved. For unlocks, prefKeyTAD holds a time string and prefKeyTTCM the
 * unlocked type count; the tests check dispAddTrainInfo, the saved count, the item camera, the
 * shown model, and the printed sound and GUI text. The help tests check that help opens by itself
 * on a first Japanese-language play and that its buttons change at the first and last pages.
 */
using UnityEngine;
using Xunit;

public class UnlockTests : GameTest
{
	[Fact]
	public void ANewTrainTypeUnlocksOnceItsIntervalHasPassed() {
		// A time 61 seconds in the past, written in Define.dateTimeFormat, is past the interval;
		// the next test uses 50 seconds, which is not.
		Saved("prefKeyTAD string " + System.DateTime.UtcNow.AddSeconds(-61).ToString(Define.dateTimeFormat));
		MainController main = StartMain();
		Assert.True(main.dispAddTrainInfo);
		// The count rises from 12, the value the next test sees when nothing unlocks, to 13, and
		// the TR1301 model is shown.
		Assert.Equal(13, PlayerPrefs.GetInt("prefKeyTTCM", 0));
		Assert.True(GameObject.Find("itemCamera").camera.enabled);
		Assert.Equal("TR1301(Clone)", Assert.Single(GameObject.FindGameObjectsWithTag("trainInfoObj")).name);
		Assert.Contains("one shot se_train_add", Printed());
		Run("wait 1");
		Assert.Contains("You unlocked a  \\nnew train!", Gui());
		// Tapping at 640,600 closes the display, turns off the camera and removes the model, but
		// adds no train; 30 more waits do not reopen it.
		Tap(640, 600);
		Assert.False(main.dispAddTrainInfo);
		Assert.False(GameObject.Find("itemCamera").camera.enabled);
		Assert.Empty(GameObject.FindGameObjectsWithTag("trainInfoObj"));
		Assert.Single(main.trains);
		Run("wait 30");
		Assert.False(main.dispAddTrainInfo);
	}

	[Fact]
	public void NothingUnlocksBeforeTheIntervalOrFromAnUnparsableTime() {
		Saved("prefKeyTAD string " + System.DateTime.UtcNow.AddSeconds(-50).ToString(Define.dateTimeFormat));
		Assert.False(StartMain().dispAddTrainInfo);
		// A date with no time does not parse, so nothing unlocks and the count stays at 12.
		Saved("prefKeyTAD string 2020/01/01");
		Assert.False(StartMain().dispAddTrainInfo);
		Assert.Equal(12, Define.trainTypeCurrentMax);
	}

	[Fact]
	public void UnlocksStopAt29Types() {
		// From 28 types an old time unlocks the 29th; at 29 nothing unlocks, yet prefKeyTAD is
		// still rewritten.
		Saved("prefKeyTTCM int 28\nprefKeyTAD string 20200101000000");
		Assert.True(StartMain().dispAddTrainInfo);
		Assert.Equal(29, Define.trainTypeCurrentMax);
		Saved("prefKeyTTCM int 29\nprefKeyTAD string 20200101000000");
		MainController main = StartMain();
		Assert.False(main.dispAddTrainInfo);
		Assert.Equal(29, PlayerPrefs.GetInt("prefKeyTTCM", 0));
		Assert.NotEqual("20200101000000", PlayerPrefs.GetString("prefKeyTAD", null));
	}
}

public class HelpTests : GameTest
{
	[Fact]
	public void HelpPagerOpensByItselfOnTheFirstJapanesePlayAndPages() {
		// Help opens by itself between 44 and 46 waits; once the player is set up again as
		// LinuxPlayer, it stays closed for 60 waits.
		Language("ja_JP.UTF-8");
		HelpController help = StartMain().helpController;
		Run("wait 44");
		Assert.False(help.isShowHelp);
		Run("wait 2");
		Assert.True(help.isShowHelp);
		Assert.Contains("help1.png", Gui());
		Tap(1230, 360);
		Run("wait 1");
		Assert.Equal(2, help.helpId);
		Assert.Contains("help2.png", Gui());
		Tap(1230, 50);
		Assert.False(help.isShowHelp);

		Player.Setup(RuntimePlatform.LinuxPlayer, prefs);
		help = StartMain().helpController;
		Run("wait 60");
		Assert.False(help.isShowHelp);
	}

	[Fact]
	public void HelpButtonsChangeAtThePageBounds() {
		Language("ja_JP.UTF-8");
		// With prefKeyFirstPlay saved as 0, help is opened by tapping 1220,60 and then 640,360.
		Saved("prefKeyFirstPlay int 0");
		HelpController help = StartMain().helpController;
		Tap(1220, 60);
		Tap(640, 360);
		Assert.True(help.isShowHelp);
		Run("wait 1");
		Assert.DoesNotContain("\"Prev\"", Gui());
		Assert.Contains("nextFig", Gui());
		// Indexed by page number, so entries 0 and 1 go unused; each entry names the figures that
		// must be drawn on that page.
		string[] expected = { "", "", "prevFig nextFig", "prevFig nextFig", "prevFig nextFig", "prevFig next2Fig", "prevFig next2Fig", "prev2Fig next2Fig", "prev2Fig" };
		for (int page = 2; page <= 8; page++) {
			Tap(1230, 360);
			Run("wait 1");
			Assert.Equal(page, help.helpId);
			foreach (string figure in expected[page].Split(' ')) {
				Assert.Contains(figure + " (", Gui());
			}
		}
		// Page 8 has no Next button and a further tap stays on 8; eight taps on the left edge go
		// back to page 1 and stop there.
		Assert.DoesNotContain("\"Next\"", Gui());
		Tap(1230, 360);
		Assert.Equal(8, help.helpId);
		for (int i = 0; i < 8; i++) {
			Tap(50, 360);
		}
		Assert.Equal(1, help.helpId);
	}
}
