// Stand-in for the Google Analytics plug-in: records and logs every hit it is asked to send;
// nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsForApps
{
	public static readonly List<string> hits = new List<string>();

	public GoogleAnalyticsForApps(string profileId, string appName, string appVersion, MonoBehaviour owner)
	{
		Debug.Log("Analytics: connected " + appName + " " + appVersion);
	}

	public void TrackAppview(string screen) { Hit("appview " + screen); }
	public void TrackEvent(string category, string action, string label) { Hit("event " + category + "/" + action + "/" + label); }
	public void TrackEvent(string category, string action, string label, int value) { Hit("event " + category + "/" + action + "/" + label + "/" + value); }
	public void TrackSession(bool start) { Hit("session " + (start ? "start" : "end")); }

	static void Hit(string hit)
	{
		hits.Add(hit);
		Debug.Log("Analytics: " + hit);
	}
}
