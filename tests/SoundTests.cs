/*
 * Turns title music off, then reloads the title on the same prefs file to check the setting
 * persisted and bgm1 stays silent.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	[Fact]
	public void BgmSettingIsSavedAndHonouredAtTheNextStart() {
		Host.LoadScene("Title");
		Run("wait 1");
		Find<MySound>("mySound").setIsPlayBGM(false);
		Player.Setup(RuntimePlatform.LinuxPlayer, prefs);
		output.GetStringBuilder().Clear();
		Host.LoadScene("Title");
		Run("wait 1");
		Assert.False(Find<MySound>("mySound").isPlayBGM);
		Assert.DoesNotContain("audio: play bgm1", Printed());
	}
}
