// Stand-in for the AdMob plug-in's manager: records whether the banner is shown and how many
// interstitials and refreshes were asked for, and logs each change. No ad is shown.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
	public static AdMobManager instance;
	public bool bannerShown;
	public int interstitialCount;
	public int refreshCount;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void show() { Banner(true); }
	public void hide() { Banner(false); }

	void Banner(bool shown)
	{
		if (bannerShown != shown) Debug.Log("AdMob: banner " + (shown ? "shown" : "hidden"));
		bannerShown = shown;
	}

	public void showInterstitial()
	{
		interstitialCount++;
		Debug.Log("AdMob: interstitial");
	}

	public void refresh()
	{
		refreshCount++;
		Debug.Log("AdMob: refresh");
	}
}
