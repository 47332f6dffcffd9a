using System;
using UnityEngine;
using System.Collections.Generic;

/**
 * お知らせ画面処理
 */
public class InfoManager : MonoBehaviour {

	private AudioManager am;
	private GameObject BGMButtonOn;
	private GameObject BGMButtonOff;
	private GameObject SEButtonOn;
	private GameObject SEButtonOff;

	/**
	 * WebView
	 */
	public GameObject webView;
	private WebViewObject webViewObject;

	/**
	 * リワードコード
	 */
	public GameObject rewardCodeWindow;
	public GameObject rewardCodeErrorWindow;
	public GameObject rewardCodeInputArea;
	public GameObject rewardCodeAcquisitionArea;
	public GameObject rewardCodeButton;
	[SerializeField]
	Sprite[] spRewardCodeItems;

	/**
	 * 初期化
	 */
	private bool isStart = true;
	void Start ()
	{
		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackAppview("Screen_Info");

		this.am = SingletonMonoBehaviour<AudioManager>.Instance;
		this.am.load();

		this.webViewObject = this.webView.GetComponent<WebViewObject>();
		this.webView.SetActive(false);

		// 音楽初期設定
		this.BGMButtonOn = GameObject.Find("BGM/ImageButtonOn");
		this.BGMButtonOff = GameObject.Find("BGM/ImageButtonOff");
		if (this.am.SoundBGM) {
			this.onClickBGMButtonOff();
		} else {
			this.onClickBGMButtonOn();
		}

		this.SEButtonOn = GameObject.Find("SoundEffect/ImageButtonOn");
		this.SEButtonOff = GameObject.Find("SoundEffect/ImageButtonOff");
		this.SEButtonOff.SetActive(false);
		if (this.am.SoundSE) {
			this.onClickSEButtonOff();
		} else {
			this.onClickSEButtonOn();
		}
		this.setRewardCodeButtonActive();
		isStart = false;
	}

	/**
	 * 毎フレーム処理
	 */
	private void Update () {}

	/**
	 * BGMボタンがオフになった
	 */
	public void onClickBGMButtonOn ()
	{
		if (!this.isStart) {
			this.am.SoundBGM = false;
		}

		this.BGMButtonOn.SetActive(false);
		this.BGMButtonOff.SetActive(true);
		this.am.StopBGM();
	}

	/**
	 * BGMボタンがオンになった
	 */
	public void onClickBGMButtonOff ()
	{
		if (!this.isStart) {
			this.am.SoundBGM = true;
		}

		this.BGMButtonOn.SetActive(true);
		this.BGMButtonOff.SetActive(false);
		this.am.PlayBGM("BPM132");
	}

	/**
	 * SEオフボタンクリック
	 */
	public void onClickSEButtonOn ()
	{

		if (!this.isStart) {
			this.am.SoundSE = false;
		}

		this.SEButtonOn.SetActive(false);
		this.SEButtonOff.SetActive(true);
		this.am.StopSE();
	}

	/**
	 * SEオンボタンクリック
	 */
	public void onClickSEButtonOff ()
	{
		if (!this.isStart) {
			this.am.SoundSE = true;
		}

		this.SEButtonOn.SetActive(true);
		this.SEButtonOff.SetActive(false);
	}

	/**
	 * ルームボタンクリック
	 */
	public void onClickRoom()
	{
		Application.LoadLevel("Room");
	}

	/**
	 * 利用規約ボタンクリック
	 */
	public void onClickTermsButton()
	{
		string url = Application.systemLanguage == SystemLanguage.Japanese ? "https://www.google.co.jp/" : "https://www.google.co.jp/";

		#if UNITY_EDITOR_OSX
		Application.OpenURL(url);
		#else
		openWebView(url);
		#endif
	}

	/**
	 * プライバシーポリシーボタンクリック
	 */
	public void onClickPrivacyButton()
	{
		string url = Application.systemLanguage == SystemLanguage.Japanese ? "https://www.google.co.jp/" : "https://www.google.co.jp/";

		#if UNITY_EDITOR_OSX
		Application.OpenURL(url);
		#else
		openWebView(url);
		#endif
	}

	/**
	 * ヘルプボタンクリック
	 */
	public void onClickHelpButton()
	{
		string url = Application.systemLanguage == SystemLanguage.Japanese ? "https://info.example/help" : "https://info.example/help";

		#if UNITY_EDITOR_OSX
		Application.OpenURL(url);
		#else
		openWebView(url);
		#endif
	}

	/**
	 * フォームボタンクリック
	 */
	public void onClickFormButton()
	{
		string url = Application.systemLanguage == SystemLanguage.Japanese ? "https://info.example/form" : "https://info.example/form";

		#if UNITY_EDITOR_OSX
		Application.OpenURL(url);
		#else
		openWebView(url);
		#endif
	}

	/**
	 * お報せボタンクリック
	 */
	public void onClickInfoButton()
	{
		string url = Application.systemLanguage == SystemLanguage.Japanese ? "https://info.example/news" : "https://info.example/news";

		#if UNITY_EDITOR_OSX
		Application.OpenURL(url);
		#else
		openWebView(url);
		#endif
	}

	/**
	 * 友達に教えるボタンクリック
	 */
	public void onClickIntroductionButton()
	{
		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackEvent("SNS", "Introduction", "Share", 0);
		String txt = Localization.Get("info introduction body").Replace("|", "\n");       
		Application.OpenURL("line://msg/text/" + WWW.EscapeURL (txt, System.Text.Encoding.UTF8));
	}

	/**
	 * リワードコードボタンクリック
	 */
	public void onClickRewardCodeButton()
	{
		this.rewardCodeWindow.SetActive(true);
		this.rewardCodeInputArea.SetActive(true);
		this.rewardCodeAcquisitionArea.SetActive(false);

		GameObject go = GameObject.Find("RewardCodeInput");
		if (go != null) {
			go.GetComponent<UIInput>().value = string.Empty;
		}
	}

	/**
	 * リワードコードクローズボタンクリック
	 */
	public void onClickRewardCodeCloseButton()
	{
		GameObject go = GameObject.Find("RewardCodeInput");
		if (go != null) {
			go.GetComponent<UIInput>().value = string.Empty;
		}

		this.rewardCodeWindow.SetActive(false);
	}

	/**
	 * リワードコード決定ボタンクリック
	 */
	public void onClickRewardCodeSubmitButton()
	{
		UIInput input = GameObject.Find("RewardCodeInput").GetComponent<UIInput>();
		Debug.Log("code:" + input.value);

		if (string.IsNullOrEmpty(input.value)) {
			this.rewardCodeErrorWindow.SetActive(true);
			return;
		}

		List<Dictionary<string,string>> list = DataManager.GetDataWithLabel("m_reward_code");
		UserData user = SingletonMonoBehaviour<UserData>.Instance;

		/* ユーザデータリワードコード取得データと比較して足りなければ補う */
		if (user.GotRewardCodeIds.Length < list.Count) {
			int[] gotRewardCodeIds = new int[list.Count];
			Array.Copy(user.GotRewardCodeIds, gotRewardCodeIds, user.GotRewardCodeIds.Length);
			user.GotRewardCodeIds = gotRewardCodeIds;
			user.save();
		}

		foreach (Dictionary<string,string> data in list) {
			if (data["code"] == input.value) {
				int rewardCodeId = int.Parse(data["id"]);
				if (user.GotRewardCodeIds[rewardCodeId] > 0) {
					this.rewardCodeErrorWindow.SetActive(true);
					return;
				}

				if (input != null) {
					input.value = string.Empty;
				}

				int type = int.Parse(data["reward_type"]);
				this.rewardCodeInputArea.SetActive(false);
				this.rewardCodeAcquisitionArea.SetActive(true);

				if (type == 1) {
					/* コイン */
					GameObject.Find("ItemImage").GetComponent<UI2DSprite>().sprite2D = this.spRewardCodeItems[4];
					GameObject.Find("ItemTextLabel").GetComponent<UILabel>().text = "x" + data["amount"];

					user.AutoSave = false;
					user.Coin += int.Parse(data["amount"]);
					user.GotRewardCodeIds[rewardCodeId] = 1;
					user.save();
					SingletonMonoBehaviour<MissionData>.Instance.setItem(8, user.Coin);
				}
				else if (type == 2) {
				}
				else if (type == 3) {
					/* アイテム */
					int itemId = int.Parse(data["reward_item_id"]);
					GameObject.Find("ItemImage").GetComponent<UI2DSprite>().sprite2D = this.spRewardCodeItems[itemId];
					GameObject.Find("ItemTextLabel").GetComponent<UILabel>().text = "x" + data["amount"];

					int[] chagesItemIds = EncryptedPlayerPrefs.GetIntArray("User_ChagesItemIds");
					List<Dictionary<string,string>> items = DataManager.GetDataWithLabel("m_charges_item");
					if (chagesItemIds.Length < items.Count) {
						int[] tmp = new int[items.Count];
						Array.Copy(chagesItemIds, tmp, chagesItemIds.Length);
						chagesItemIds = tmp;
					}
					chagesItemIds[itemId] += int.Parse(data["amount"]);
					EncryptedPlayerPrefs.SetIntArray("User_ChagesItemIds", chagesItemIds);
					EncryptedPlayerPrefs.Save();

					user.AutoSave = false;
					user.GotRewardCodeIds[rewardCodeId] = 1;
					user.save();
				}
				else if (type == 4) {
					/* スタミナ */
					GameObject.Find("ItemImage").GetComponent<UI2DSprite>().sprite2D = this.spRewardCodeItems[7];
					GameObject.Find("ItemTextLabel").GetComponent<UILabel>().text = "x" + data["amount"];

					user.AutoSave = false;
					user.Ticket += int.Parse(data["amount"]);
					user.GotRewardCodeIds[rewardCodeId] = 1;
					user.save();
				}
				return;
			}
		}

		this.rewardCodeErrorWindow.SetActive(true);
	}

	/**
	 * リワードコードエラークローズボタンクリック
	 */
	public void onClickRewardCodeErrorCloseButton()
	{
		this.rewardCodeErrorWindow.SetActive(false);
	}

	/**
	 * クリックしても処理しない
	 */
	public void onClickNone()
	{
	}

	/**
	 * WebView閉じるボタンクリック
	 */
	public void onClickWebViewCloseButton ()
	{
		this.webViewObject.SetVisibility(false);
		this.webView.SetActive(false);
	}

	/**
	 * WebView
	 */
	private void openWebView (string url)
	{
		this.webView.SetActive(true);
		this.webViewObject.Init(
			cb: (msg) => 
		{
			Debug.Log(msg);
		});
		this.webViewObject.LoadURL(url);
		this.webViewObject.SetMargins(0, 120, 0, 0);
		this.webViewObject.SetVisibility(true);
	}

	/**
	 * リワードコードボタン表示設定
	 */
	public void setRewardCodeButtonActive()
	{
		this.rewardCodeButton.SetActive(true);
	}
}
