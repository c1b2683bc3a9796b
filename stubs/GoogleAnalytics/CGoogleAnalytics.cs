// Stand-in for the Google Analytics plug-in component CGoogleAnalytics (on the scene object
// "GoogleAnalyticsManager") and its tracker: the tracker prints what it would send.
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour
{
	public GoogleAnalyticsTracker analytics = new GoogleAnalyticsTracker();
}

public class GoogleAnalyticsTracker
{
	public void TrackAppview(string name)
	{
		Debug.Log("GoogleAnalytics.TrackAppview " + name);
	}

	public void TrackSession(bool start)
	{
		Debug.Log("GoogleAnalytics.TrackSession " + (start ? "start" : "end"));
	}

	public void TrackEvent(string category, string action, string label, int value)
	{
		Debug.Log("GoogleAnalytics.TrackEvent " + category + " / " + action + " / " + label + " / " + value);
	}
}
