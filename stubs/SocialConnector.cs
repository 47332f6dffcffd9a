// Stand-in for the SocialConnector sharing plug-in: records and logs each message it is asked to
// share; no share sheet opens.
using System.Collections.Generic;
using UnityEngine;

public static class SocialConnector
{
	public enum ServiceType { Twitter, Facebook, Line }

	public static readonly List<string> posts = new List<string>();

	public static void PostMessage(ServiceType type, string message)
	{
		posts.Add(type + ": " + message);
		Debug.Log("SocialConnector: " + type + ": " + message);
	}
}
