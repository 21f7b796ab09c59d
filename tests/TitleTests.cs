/*
 * Loads the Title scene to check its camera orbit and Play button, the first-launch clock that
 * turns ads on after a day, the web and help buttons, and the Android back key.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void TitleScreenOrbitsTheCameraAndPlayLoadsMain() {
		Host.LoadScene("Title");
		Run("wait 10");
		Assert.Contains("Button \"Play\"", Gui());
		Assert.DoesNotContain("\"Help\"", Gui());
		// Ten frames in, the orbiting camera has moved off x 0.
		Assert.NotEqual(0f, Camera.mainCamera.transform.position.x, 1);
		Tap(640, 425);
		Assert.Equal("Main", Host.SceneName);
		Run("wait 1");
		Assert.NotNull(GameObject.Find("MainController"));
		Assert.Contains("audio: play bgm1", Printed());
	}

	[Fact]
	public void AdsClockStoresTheFirstLaunchAndTurnsOnADayLater() {
		Host.LoadScene("Title");
		Run("wait 1");
		// The first load stores the launch time as 14 digits under prefKeyIDTFA, with ads still
		// off.
		Assert.Matches("^[0-9]{14}$", PlayerPrefs.GetString("prefKeyIDTFA", null));
		Assert.False(Define.useAds);
		Assert.DoesNotContain("Promotion", Gui());

		Saved("prefKeyIDTFA string " + System.DateTime.UtcNow.AddDays(-1).ToString(Define.dateTimeFormat));
		Host.LoadScene("Title");
		Run("wait 1");
		Assert.True(Define.useAds);
		Tap(640, 535);
		Assert.Contains("ad: promotion app wall", Printed());
	}

	[Fact]
	public void AdsStayOffUntilADayHasPassedOrWhenTheDateDoesNotParse() {
		Saved("prefKeyIDTFA string " + System.DateTime.UtcNow.AddHours(-23).ToString(Define.dateTimeFormat));
		Host.LoadScene("Title");
		Assert.False(Define.useAds);
		Define.useAds = true;
		// Ads were forced on before this load, so false shows that a stored value not in the
		// 14-digit form turns them off.
		Saved("prefKeyIDTFA string 2020-01-01");
		Host.LoadScene("Title");
		Assert.False(Define.useAds);
	}

	[Fact]
	public void AppIntroButtonOpensTheWebPage() {
		Host.LoadScene("Title");
		Tap(210, 55);
		Assert.Contains("OpenURL: " + Define.webURL, Printed());
	}

	[Fact]
	public void AndroidBackKeyOnTheTitleQuits() {
		Host.LoadScene("Title");
		Run("key Escape");
		// Escape quits only once the player is set up as Android.
		Assert.False(Host.QuitRequested);
		Player.Setup(RuntimePlatform.Android, prefs);
		Host.LoadScene("Title");
		Run("key Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void HelpIsOfferedInJapaneseOnly() {
		Language("ja_JP.UTF-8");
		Host.LoadScene("Title");
		Tap(1170, 55);
		Run("wait 1");
		Assert.True(Find<HelpController>("TitleController").isShowHelp);
		Assert.Contains("help1.png", Gui());
		// (640, 425) is where Play sits, yet while help is shown the tap stays on Title.
		Tap(640, 425);
		Assert.Equal("Title", Host.SceneName);
		Tap(1230, 50);
		Run("wait 1");
		Assert.False(Find<HelpController>("TitleController").isShowHelp);
	}
}
