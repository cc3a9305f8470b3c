// Stand-in for the ad network (ChartboostSDK): an interstitial prints where it would show.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation ("Home Screen");
		readonly string name;
		CBLocation (string name) { this.name = name; }
		public override string ToString () => name;
	}

	public static class Chartboost
	{
		public static void showInterstitial (CBLocation location) => Console.WriteLine ("ad: interstitial at " + location);
	}
}
