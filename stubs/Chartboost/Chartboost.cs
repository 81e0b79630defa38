// Stand-in for the Chartboost plugin (interstitials and more apps): each call writes what it did.
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string m_name;

		CBLocation(string name) { m_name = name; }
		public override string ToString() { return m_name; }
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost: cache interstitial at " + location); }
		public static void cacheMoreApps(CBLocation location) { Debug.Log("Chartboost: cache more apps at " + location); }
		public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost: show interstitial at " + location); }
		public static void showMoreApps(CBLocation location) { Debug.Log("Chartboost: show more apps at " + location); }
	}

	public static class CBExternal
	{
		/// <summary>No Chartboost view is open to take the back press.</summary>
		public static bool onBackPressed() { return false; }
	}
}
