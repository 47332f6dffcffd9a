/*
 * Fronts two ad SDKs as a persistent singleton: AdMob banners and interstitials through
 * AdMobManager, and i-mobile icon and full-screen ads through IMobileSdkAdsUnityPlugin. Awake
 * keeps only the singleton instance alive across scenes and finds the AdMob component. Start
 * delays i-mobile registration by five seconds, after which the show and hide methods switch the
 * AdMob banner together with the icon handle saved during registration. Interstitials are held
 * back by a call counter, and the surviving instance ends the analytics session when destroyed.
 */
using UnityEngine;
using System.Collections;

public class AdManager : SingletonMonoBehaviour<AdManager> {
	private AdMobManager AdMob = null;

	/// <summary>
	/// Number of showInterstitial calls needed before an interstitial is actually shown.
	/// </summary>
	private int WaitingCnt = 4;							// 広告出力待ち回数
	private int ShowCnt = 0;							// 広告出力カウンタ

	private int IMobileIcon1;							// アイコン識別子
	private int IMobileIcon2;							// アイコン識別子

	public CGoogleAnalytics ga;

	public bool showRewardCode;

	// Use this for initialization
	public void Awake () {
		if (this != SingletonMonoBehaviour<AdManager>.Instance) {
			// Destroy(this) removes only this component, so the GameObject stays; returning here
			// keeps a duplicate from calling DontDestroyOnLoad or looking up AdMob.
			Destroy (this);
			return;
		}
		DontDestroyOnLoad (gameObject);

		// AdMobスクリプト取得
		AdMob = GameObject.Find( "AdMobManager" ).GetComponent<AdMobManager>();

		// 縦横のピクセル数を取得する
		Debug.Log( "Screen:w=" + Screen.width + " h=" + Screen.height );
		Debug.Log( "deviceModel:" + SystemInfo.deviceModel );
		Debug.Log( "Screen.dpi:" + Screen.dpi );
	}
	
	// Use this for initialization
	public void Start() {
		StartCoroutine("waitInitIMobileSDK");
	}

	public void OnDestroy() {
		// The instance that lives on ends the analytics session; a duplicate leaves it running.
		// Reading ga.analytics may connect first when autoConnect is on.
		if (this != SingletonMonoBehaviour<AdManager>.Instance) {
			return;
		}
		ga.analytics.TrackSession (false);
	}
	
	IEnumerator waitInitIMobileSDK() {
		// Until this wait ends, IMobileIcon1 still holds its default 0, so show and hide calls
		// made earlier pass that value to the plugin.
		yield return new WaitForSeconds(5);
		initIMobileSDK();
	}

	public void showAll() {
		AdMob.show();
		IMobileSdkAdsUnityPlugin.setVisibility (IMobileIcon1, true);

		if( Screen.dpi<160 ) {
		}
	}

	public void showButtom() {
		AdMob.show();
		IMobileSdkAdsUnityPlugin.setVisibility (IMobileIcon1, false);

		if( Screen.dpi<160 ) {
		}
	}

	public void showBannerOnly() {
		AdMob.show();
		IMobileSdkAdsUnityPlugin.setVisibility (IMobileIcon1, false);
	}

	public void hideAll() {
		AdMob.hide();
		IMobileSdkAdsUnityPlugin.setVisibility (IMobileIcon1, false);
	}

	public void showInterstitial () {
		// With WaitingCnt at 4, calls 1 to 3 only count, call 4 shows an interstitial and resets
		// the counter to 0, and call 5 starts the next round.
		ShowCnt++;
		Debug.Log( "showInterstitial cnt:" + ShowCnt );
		if( ShowCnt >= WaitingCnt ) {
			Debug.Log( "showInterstitial" );
			ShowCnt = 0;
			// Goes through the static AdMobManager.instance rather than the AdMob field found in
			// Awake.
			AdMobManager.instance.showInterstitial ();
		}

		// リフレッシュを行う
		if( ShowCnt == 1 ) {
			AdMobManager.instance.refresh ();
		}
	}

	public void setRewardCodeFlg () {
	}

	IEnumerator _setRewardCodeFlg () {
		showRewardCode = false;
		string url = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";
		Hashtable header = new Hashtable();
		header.Add("Accept-Language", "ja");
		WWW www = new WWW(url, null, header);
		yield return www;

		if (www.error == null) {
			Debug.Log("Get Success");
			Debug.Log("www.text: " + www.text);
			if (System.Text.RegularExpressions.Regex.IsMatch(www.text, "^1(/*)")) {
				showRewardCode = true;
			}
			else {
				showRewardCode = false;
			}
		} else {
			Debug.Log("Get Failure");
			showRewardCode = false;
		}
	}

	/// <summary>
	/// Registers three i-mobile spots in turn: a full-screen spot shown at once, an inline spot
	/// drawn as one 52-pixel icon whose handle is kept for the show and hide methods, and a second
	/// full-screen spot that is only started here and shown later by showWallAd.
	/// </summary>
	public void initIMobileSDK() {
		// Sid,Pid,Mid
		string Sid = "YOUR_SID";	// メディア識別子
		string Pid = "";			// Start識別子
		string Mid = "";			// ゾーン識別子

		// アイコンW
		Pid = "YOUR_PID";
		Mid = "YOUR_ICON_W_MID";
		IMobileSdkAdsUnityPlugin.registerFullScreen (Sid, Pid, Mid);
		IMobileSdkAdsUnityPlugin.start (Mid);
		IMobileSdkAdsUnityPlugin.show(Mid);

		// アイコンN
		Pid = "YOUR_PID";
		Mid = "YOUR_ICON_N_MID";
		IMobileSdkAdsUnityPlugin.registerInline (Sid, Pid, Mid);
		IMobileSdkAdsUnityPlugin.start (Mid);

		IMobileIconParams IMobileIcon1Params = new IMobileIconParams();
		IMobileIcon1Params.iconNumber = 1;
		IMobileIcon1Params.iconTitleEnable = false;
		IMobileIcon1Params.iconSize = 52;
		int px = 75;				// 位置調整座標
		int py = 10;				// 位置調整座標
		IMobileIcon1 = IMobileSdkAdsUnityPlugin.show (Mid, IMobileSdkAdsUnityPlugin.AdType.Icon, py, px, IMobileIcon1Params);

		// 全画面
		Pid = "YOUR_PID";
		Mid = "YOUR_FULLSCREEN_MID";
		IMobileSdkAdsUnityPlugin.registerFullScreen (Sid, Pid, Mid);
		IMobileSdkAdsUnityPlugin.start (Mid);
	}

	public void showWallAd() {
		// This ID must match the last spot registered and started in initIMobileSDK.
		IMobileSdkAdsUnityPlugin.show ("YOUR_FULLSCREEN_MID");
	}

	/// <summary>
	/// PartyTrackに対応
	/// </summary>
	public void setPartytrack() {
		Debug.Log ("setPartytrack Android");
	}
}
