/*
 * Exercises the Main scene's menu, opened by a tap at (1220, 60): its toggles must be saved and
 * read back after a restart, and Home must reach Title with a splash ad only when ads are on. The
 * Android back key, ambient sounds and MyDebug output are checked as well.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuTogglesAreSavedAndReadBackAtTheNextStart() {
		StartMain();
		Tap(1220, 60);
		Run("wait 1");
		Assert.Contains("Button \"Train Selector Off\"", Gui());
		Tap(640, 105);
		Tap(640, 190);
		Tap(640, 275);
		Assert.Contains("audio: stop bgm1", Printed());
		Assert.Null(GameObject.Find("StageSet"));
		Tap(640, 32);
		Assert.False(Find<GUIController>("MainController").showMenu);

		// Setting the player up again on the same prefs file and clearing the output makes the
		// next StartMain a fresh start that reads what this run saved.
		Player.Setup(RuntimePlatform.LinuxPlayer, prefs);
		output.GetStringBuilder().Clear();
		StartMain();
		GUIController gui = Find<GUIController>("MainController");
		Assert.False(gui.isSelectTrain);
		Assert.False(gui.isShowScene);
		Assert.Null(GameObject.Find("StageSet"));
		Assert.DoesNotContain("play bgm1", Printed());
		Tap(1220, 60);
		Tap(640, 275);
		Assert.Contains("audio: play bgm1 (loop)", Printed());
		Tap(640, 190);
		Assert.NotNull(GameObject.Find("StageSet"));
		Tap(100, 600);
		Assert.False(gui.showMenu);
	}

	[Fact]
	public void HomeGoesToTheTitleWithASplashAdWhenAdsAreOn() {
		StartMain();
		Tap(1220, 60);
		Tap(640, 360);
		Assert.Equal("Title", Host.SceneName);
		Assert.DoesNotContain("ad: splash", Printed());
		Define.useAds = true;
		StartMain();
		Tap(1220, 60);
		Tap(640, 360);
		Assert.Equal("Title", Host.SceneName);
		Assert.Contains("ad: splash", Printed());
	}

	[Fact]
	public void AndroidBackKeyInMainGoesToTheTitle() {
		Player.Setup(RuntimePlatform.Android, prefs);
		Define.useAds = true;
		StartMain();
		Run("key Escape");
		Assert.Equal("Title", Host.SceneName);
		Assert.Contains("ad: splash", Printed());
		Assert.False(Host.QuitRequested);
	}

	[Fact]
	public void AmbientSoundComesEvery15To30SecondsWhileTrainsRun() {
		StartMain();
		// The first ambient sound must fall between frames 446 and 455, none may follow in the
		// next 440, and after the tap at (60, 180) none in 500 frames.
		Run("wait 445");
		Assert.DoesNotContain("se_env", Printed());
		Run("wait 10");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Printed(), "one shot se_env"));
		Run("wait 440");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Printed(), "one shot se_env"));
		Tap(60, 180);
		Run("wait 500");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Printed(), "one shot se_env"));
	}

	[Fact]
	public void MyDebugLogsOnlyWhileOutputIsOn() {
		StartMain();
		Assert.DoesNotContain("train.make", Printed());
		MyDebug.output = true;
		StartMain();
		Assert.Contains("train.make", Printed());
	}
}
