// Stand-in for the web view plug-in: records the address, margins and visibility it is given and
// logs them; no page is loaded.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url = "";
	public string margins = "";
	public bool visible;

	public void Init(Action<string> cb = null) { }

	public void LoadURL(string address)
	{
		url = address;
		Debug.Log("WebView: " + address);
	}

	public void SetMargins(int left, int top, int right, int bottom) { margins = left + "," + top + "," + right + "," + bottom; }

	public void SetVisibility(bool value) { visible = value; }
}
