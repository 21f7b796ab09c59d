// Stand-in for the ad network's SDK that MyUtility hands on to: it prints the ad that would show.
// No network.
using System;

public static class AdSdk
{
	// The interstitial shown when leaving play for the title.
	public static void ShowSplash() { Console.WriteLine("ad: splash (interstitial)"); }

	// The promotion app wall.
	public static void ShowWall() { Console.WriteLine("ad: promotion app wall"); }
}
