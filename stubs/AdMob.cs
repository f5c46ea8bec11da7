// Stand-in for the AdMob plugin: no ad service, it prints what it is asked to do.
// An interstitial is ready once it has been requested, and can be shown once.
using System;

public enum AdMobBanner { BANNER }

public enum AdMobLocation { BOTTOM_CENTER }

public static class AdMob
{
	static bool ready;

	public static void init(string androidId, string iosId) { Console.WriteLine("AdMob: init"); }

	public static void createBanner(string androidUnit, string iosUnit, AdMobBanner type, AdMobLocation location)
	{
		Console.WriteLine("AdMob: banner " + type + " at " + location);
	}

	public static void requestInterstital(string androidUnit, string iosUnit)
	{
		Console.WriteLine("AdMob: interstitial requested");
		// Ready at once; a real ad loads first.
		ready = true;
	}

	public static bool isInterstitalReady() { return ready; }

	public static void displayInterstital()
	{
		if (!ready) return;
		ready = false;
		Console.WriteLine("AdMob: interstitial shown");
	}
}
