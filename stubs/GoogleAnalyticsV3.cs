// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): no analytics service is reached;
// each event is logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log ("Analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
