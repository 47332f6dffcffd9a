/*
 * Drives the game through its test harness and checks the ad and analytics layer: which banner and
 * icon ads show on each screen, how interstitial requests are spaced out and refreshed, when the
 * icon and fullscreen zones register, which screen views and session events are recorded, and that
 * a second ad manager or user-data component removes itself. Each test starts with Launch, then
 * advances time with Play or Frames and sends UI messages with Send. Each assertion reads the
 * recorded state of the ad plugins right after the step before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>
	/// Reads the shared AdManager on every access, so a test sees whichever instance the singleton
	/// holds after a scene change.
	/// </summary>
	static AdManager Ads { get { return SingletonMonoBehaviour<AdManager>.Instance; } }

	/// <summary>
	/// Sums up both ad kinds as two parts joined by a slash; the icon part reads only the zone with
	/// the highest key in the visible map, so a banner shown with that zone hidden gives
	/// "banner/-".
	/// </summary>
	static string Shown
	{
		get
		{
			return (AdMobManager.instance.bannerShown ? "banner" : "-") + "/" + (IMobileSdkAdsUnityPlugin.visible[IMobileSdkAdsUnityPlugin.visible.Keys.Max()] ? "icon" : "-");
		}
	}

	[Fact]
	public void TheBannerAndIconFollowTheScreens()
	{
		Launch();
		// At 5.5 seconds the opening window is still up, so neither ad shows yet.
		Play(5.5f);
		Assert.Equal("-/-", Shown);
		Send("GameManager", "closeOpeningWindow");
		Assert.Equal("banner/icon", Shown);
		Ads.showButtom();
		Assert.Equal("banner/-", Shown);
		Ads.hideAll();
		Assert.Equal("-/-", Shown);
		Ads.showAll();
		// Clicking Tsubo starts the MakeSweets screen, which plays clip 17-2 and shows only the
		// banner; a showAll two frames later still leaves the icon hidden there.
		Send("Tsubo", "Click");
		Assert.Equal("17-2", UnityEngine.Object.FindObjectsOfType<AudioSource>()[1].clip.name);
		Assert.Equal("banner/-", Shown);
		Frames(2);
		Ads.showAll();
		Frames(1);
		Assert.Equal("banner/-", Shown);

		Send("ReturnButton", "Click");
		Frames(1);
		// Starting a metamorphosis to form 1 hides both ads until the window is dismissed after
		// its six seconds.
		User.AkubiMetamorphosisToId = 1;
		Get<RoomManager>("GameManager").akubiMetamorphosisStart();
		Assert.Equal("-/-", Shown);
		Play(6f);
		Send("GameManager", "onClickMetamorphosisWindow");
		Assert.Equal("banner/icon", Shown);
	}

	[Fact]
	public void EveryFourthInterstitialRequestShowsOneAndEachRoundStartsWithARefresh()
	{
		Launch();
		// Counts are kept as differences from the values after Launch, so whatever Launch itself
		// did is excluded.
		int shown = AdMobManager.instance.interstitialCount, refreshed = AdMobManager.instance.refreshCount;
		int[] shownAfter = new int[8], refreshedAfter = new int[8];
		for (int i = 0; i < 8; i++) {
			Ads.showInterstitial();
			shownAfter[i] = AdMobManager.instance.interstitialCount - shown;
			refreshedAfter[i] = AdMobManager.instance.refreshCount - refreshed;
		}
		// Of eight requests, only the 4th and 8th show an interstitial, while refreshes come on
		// the 1st and 5th, the first request of each round of four.
		Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 1, 2 }, shownAfter);
		Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 2, 2 }, refreshedAfter);
	}

	[Fact]
	public void TheIMobileZonesStartFiveSecondsAfterStart()
	{
		Launch();
		// Baseline count of registered zones; nothing new registers by 4.5 seconds, and all three
		// register and start in this order once 5.5 seconds have passed.
		int registered = IMobileSdkAdsUnityPlugin.registered.Count;
		Play(4.5f);
		Assert.Equal(registered, IMobileSdkAdsUnityPlugin.registered.Count);
		Play(1f);
		Assert.Equal(new[] { "YOUR_ICON_W_MID", "YOUR_ICON_N_MID", "YOUR_FULLSCREEN_MID" }, IMobileSdkAdsUnityPlugin.registered.Skip(registered));
		Assert.Equal(new[] { "YOUR_ICON_W_MID", "YOUR_ICON_N_MID", "YOUR_FULLSCREEN_MID" }, IMobileSdkAdsUnityPlugin.started.TakeLast(3));
		Ads.hideAll();
		Assert.False(IMobileSdkAdsUnityPlugin.visible[IMobileSdkAdsUnityPlugin.visible.Keys.Max()]);
		Ads.showWallAd();
		Assert.Equal("YOUR_FULLSCREEN_MID", IMobileSdkAdsUnityPlugin.shown.Last());
	}

	[Fact]
	public void EveryScreenSendsItsViewOverOneConnectionAndQuittingEndsTheSession()
	{
		Launch();
		// The analytics object taken before the scene changes must be the same one afterwards,
		// which shows that one connection serves every screen.
		GoogleAnalyticsForApps connection = Ads.ga.analytics;
		int hits = GoogleAnalyticsForApps.hits.Count;
		foreach (string scene in new[] { "MakeSweets", "Mission", "PictureBook", "Info", "Room" }) {
			Application.LoadLevel(scene);
			Frames(2);
		}
		Assert.Equal(new[] { "appview Screen_MakeSweets", "appview Screen_Mission", "appview Screen_PictureBook", "appview Screen_Info", "appview Screen_Room" },
			GoogleAnalyticsForApps.hits.Skip(hits));
		Assert.Same(connection, Ads.ga.analytics);
		Engine.Quit();
		Assert.Equal("session end", GoogleAnalyticsForApps.hits.Last());
	}

	[Fact]
	public void ASecondAdManagerOrUserDataRemovesItself()
	{
		Launch();
		AdManager first = Ads;
		UserData user = User;
		GameObject later = new GameObject("LaterScene");
		later.AddComponent<CGoogleAnalytics>();
		later.AddComponent<UserData>();
		later.AddComponent<AdManager>().ga = later.GetComponent<CGoogleAnalytics>();
		Frames(1);
		Assert.Null(later.GetComponent<AdManager>());
		Assert.Null(later.GetComponent<UserData>());
		Assert.Same(first, Ads);
		Assert.Same(user, User);
		// The surviving manager still works: closing the opening shows the banner and moves the
		// tutorial to step 1.
		Send("GameManager", "closeOpeningWindow");
		Assert.True(AdMobManager.instance.bannerShown);
		Assert.Equal(1, User.TutorialId);
	}
}
