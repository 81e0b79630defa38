// Stand-in for the Google Analytics plugin: tracking and event hits are written, not sent.
using UnityEngine;

public static class GoogleAnalytics
{
	public static readonly GoogleAnalyticsClient Client = new GoogleAnalyticsClient();

	public static void StartTracking() { Debug.Log("GoogleAnalytics: tracking started"); }
}

public class GoogleAnalyticsClient
{
	public void SendEventHit(string category, string action, string label, int value)
	{
		Debug.Log("GoogleAnalytics: event " + category + "/" + action + " \"" + label + "\" " + value);
	}
}
