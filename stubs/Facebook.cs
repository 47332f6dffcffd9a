// Stand-in for the Facebook SDK: Init calls back initialized, Login calls back logged in, API
// records and logs the request and calls back without error. Nothing reaches Facebook.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { POST }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error;
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static readonly List<string> requests = new List<string>();

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		callback(new FBResult());
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		string request = method + " " + query + " " + string.Join("&", formData);
		requests.Add(request);
		Debug.Log("Facebook: " + request);
		callback(new FBResult());
	}
}
