// Stand-in for the i-mobile ads plug-in: records the registered, started and shown zones and the
// icon views' visibility, and logs them. No ad is shown.
using System.Collections.Generic;
using UnityEngine;

public class IMobileIconParams
{
	public int iconNumber;
	public bool iconTitleEnable;
	public int iconSize;
}

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Icon }

	public static readonly List<string> registered = new List<string>();
	public static readonly List<string> started = new List<string>();
	public static readonly List<string> shown = new List<string>();
	/// <summary>Visibility of each icon view, by the handle show returned.</summary>
	public static readonly Dictionary<int, bool> visible = new Dictionary<int, bool>();

	public static void registerFullScreen(string sid, string pid, string mid) { Register("full screen", mid); }
	public static void registerInline(string sid, string pid, string mid) { Register("inline", mid); }

	static void Register(string kind, string mid)
	{
		registered.Add(mid);
		Debug.Log("i-mobile: registered " + kind + " zone " + mid);
	}

	public static void start(string mid) { started.Add(mid); }

	public static void show(string mid)
	{
		shown.Add(mid);
		Debug.Log("i-mobile: show " + mid);
	}

	public static int show(string mid, AdType type, int top, int left, IMobileIconParams iconParams)
	{
		show(mid);
		int handle = visible.Count + 1;
		visible[handle] = true;
		return handle;
	}

	public static void setVisibility(int handle, bool value)
	{
		if (!visible.ContainsKey(handle) || visible[handle] == value) return;
		visible[handle] = value;
		Debug.Log("i-mobile: icon " + handle + (value ? " shown" : " hidden"));
	}
}
