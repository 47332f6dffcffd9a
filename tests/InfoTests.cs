/*
 * Exercises the Info screen: the BGM and sound-effect switches and how they persist across
 * launches and scenes, the pages opened in the web view, the tell-a-friend share, reward-code
 * redemption and a button whose sprites follow the device language. Submit opens the reward
 * window, types a code into its input and presses submit. Acquired reads back the item sprite name
 * and label of the granted reward, so each code can be checked with one string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InfoTests : GameTest
{
	/// <summary>
	/// Sources come in the order Unity returns them; the tests treat index 0 as the BGM player and
	/// index 1 as the sound-effect player.
	/// </summary>
	static AudioSource[] Sources { get { return UnityEngine.Object.FindObjectsOfType<AudioSource>(); } }

	static void Submit(string code)
	{
		Send("GameManager", "onClickRewardCodeButton");
		Program.Run("type RewardCodeWindow/InputArea/RewardCodeInput " + code);
		Send("GameManager", "onClickRewardCodeSubmitButton");
	}

	static string Acquired { get { return Get<UI2DSprite>("RewardCodeWindow/AcquisitionArea/ItemImage").sprite2D.name + " " + Get<UILabel>("RewardCodeWindow/AcquisitionArea/ItemTextLabel").text; } }

	[Fact]
	public void TheSoundSwitchesStopTheSoundAndAreRemembered()
	{
		Launch("Info");
		Assert.True(Find("BGM/ImageButtonOn").activeSelf);
		Assert.True(Sources[0].isPlaying);
		// Pressing each On button turns that sound off, so the Off images show and the BGM stops.
		Send("GameManager", "onClickBGMButtonOn");
		Send("GameManager", "onClickSEButtonOn");
		Assert.False(Sources[0].isPlaying);
		Assert.True(Find("BGM/ImageButtonOff").activeSelf);
		Assert.True(Find("SoundEffect/ImageButtonOff").activeSelf);

		// A relaunch keeps both switches off, and after moving to Room even a sound effect played
		// on purpose stays silent.
		Launch("Info");
		Assert.True(Find("BGM/ImageButtonOff").activeSelf);
		Assert.False(Find("SoundEffect/ImageButtonOn").activeSelf);
		Send("GameManager", "onClickRoom");
		Frames(1);
		Assert.NotNull(Get<RoomManager>("GameManager"));
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("17-2", 1f);
		Assert.False(Sources[0].isPlaying);
		Assert.False(Sources[1].isPlaying);

		Application.LoadLevel("Info");
		Frames(2);
		// Turning BGM back on restarts playback and sets the AudioManager flag again.
		Send("GameManager", "onClickBGMButtonOff");
		Assert.True(Sources[0].isPlaying);
		Assert.True(SingletonMonoBehaviour<AudioManager>.Instance.SoundBGM);
	}

	[Fact]
	public void ThePagesOpenInTheWebViewAndCloseAgain()
	{
		Launch("Info");
		WebViewObject web = Get<WebViewObject>("WebView");
		string[] pages = { "onClickTermsButton", "onClickPrivacyButton", "onClickHelpButton", "onClickFormButton", "onClickInfoButton" };
		// Each page button must show the active web view with margins 0,120,0,0; the terms and
		// privacy buttons open the same URL.
		string[] urls = pages.Select(page => {
			Send("GameManager", page);
			Assert.True(web.visible && web.gameObject.activeSelf);
			Assert.Equal("0,120,0,0", web.margins);
			return web.url;
		}).ToArray();
		Assert.Equal(new[] { "https://www.google.co.jp/", "https://www.google.co.jp/", "https://info.example/help", "https://info.example/form", "https://info.example/news" }, urls);
		// Closing both hides the web view and deactivates its object.
		Send("GameManager", "onClickWebViewCloseButton");
		Assert.False(web.visible);
		Assert.False(web.gameObject.activeSelf);
	}

	[Fact]
	public void TellAFriendSharesTheIntroductionOnLine()
	{
		Launch("Info");
		Send("GameManager", "onClickIntroductionButton");
		// The share is logged as an analytics event and opens a LINE message URL carrying the
		// URL-encoded invitation.
		Assert.Equal("event SNS/Introduction/Share/0", GoogleAnalyticsForApps.hits.Last());
		Assert.Equal("line://msg/text/" + System.Web.HttpUtility.UrlEncode("Let's raise a pet with sweets!\nCome and play with me."), Application.openedURLs.Last());
	}

	[Fact]
	public void RewardCodesGrantTheirRewardOnceAndOthersShowTheError()
	{
		Launch("Info");
		Send("GameManager", "onClickRewardCodeButton");
		Assert.True(Find("RewardCodeWindow/InputArea").activeSelf);
		Assert.Equal("", Get<UIInput>("RewardCodeWindow/InputArea/RewardCodeInput").value);
		// An empty code and an unknown code both open the error window, which its close button
		// hides again.
		foreach (string wrong in new[] { "", "NOSUCHCODE" }) {
			Submit(wrong);
			Assert.True(Find("RewardCodeErrorWindow").activeSelf);
			Send("GameManager", "onClickRewardCodeErrorCloseButton");
			Assert.False(Find("RewardCodeErrorWindow").activeSelf);
		}

		// Each code grants its own kind: COIN100 gives 100 coins that also count toward mission 5,
		// ITEM2 gives three of index 2 in User_ChagesItemIds, and TICKET5 gives five tickets.
		Submit("COIN100");
		Assert.Equal(100, User.Coin);
		Assert.Equal("accounting_items_0_4 x100", Acquired);
		Assert.Equal(100, SingletonMonoBehaviour<MissionData>.Instance.getUserMissionData()[5]["AchievementNum"]);
		Submit("ITEM2");
		Assert.Equal(new[] { 0, 0, 3 }, EncryptedPlayerPrefs.GetIntArray("User_ChagesItemIds"));
		Assert.Equal("accounting_items_0_2 x3", Acquired);
		Submit("TICKET5");
		Assert.Equal(5, User.Ticket);
		Assert.Equal("accounting_items_0_7 x5", Acquired);

		Send("GameManager", "onClickRewardCodeCloseButton");
		Assert.False(Find("RewardCodeWindow").activeSelf);
		// Redeeming the same code again after closing the window shows the error and leaves the
		// coins at 100 without throwing.
		Submit("COIN100");
		Assert.True(Find("RewardCodeErrorWindow").activeSelf);
		Assert.Equal(100, User.Coin);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void ALocalizedButtonShowsTheDevicesLanguage()
	{
		Launch("Info");
		Assert.Equal("info_1_2", Get<UI2DSprite>("RoomButton").sprite2D.name);
		Assert.Equal("info_1_3", Get<UIButton>("RoomButton").pressedSprite2D.name);
		// The language is reset in finally, so a failing launch cannot leave Japanese set for
		// later tests.
		Application.systemLanguage = SystemLanguage.Japanese;
		try {
			Launch("Info");
		} finally {
			Application.systemLanguage = SystemLanguage.English;
		}
		// Under Japanese the shown and normal sprite is info_1_0 and the pressed one info_1_1;
		// under English they are info_1_2 and info_1_3.
		Assert.Equal("info_1_0", Get<UI2DSprite>("RoomButton").sprite2D.name);
		Assert.Equal("info_1_0", Get<UIButton>("RoomButton").normalSprite2D.name);
		Assert.Equal("info_1_1", Get<UIButton>("RoomButton").pressedSprite2D.name);
	}
}
