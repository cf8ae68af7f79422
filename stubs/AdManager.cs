// Stand-in for the game's ad service: it prints what it would show, and reports a rewarded video as watched.
using System;

public static class AdManager
{
	public static bool duringGamePlay;
	static bool isInitialized;

	public static void Init() { isInitialized = true; }

	public static bool IsInterstitialAvailable() { return isInitialized; }

	public static void ShowInterstial()
	{
		Console.WriteLine("Ad: interstitial shown" + (duringGamePlay ? " during game play" : string.Empty));
		duringGamePlay = false;
	}

	public static bool ShowRewardedVideo()
	{
		Console.WriteLine("Ad: rewarded video shown and watched");
		return true;
	}
}
