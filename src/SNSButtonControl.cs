using UnityEngine;
using System.Collections.Generic;

public class SNSButtonControl : MonoBehaviour {

	/// <summary>
	/// This is kept as a field so the text survives the asynchronous init and login callbacks until
	/// AndroidFacebook posts it.
	/// </summary>
	string sns_text = string.Empty;

	public void Click_SubmitButton () {

		GameObject gamemanager = GameObject.Find("GameManager");
		string type = gamemanager.GetComponent<PictureBookManager>().sns_type;

		if(type == "line"){
			sns_text = gamemanager.GetComponent<PictureBookManager>().line_text;
			SocialConnector.PostMessage(SocialConnector.ServiceType.Line, sns_text);
		} else if(type == "twitter"){
			sns_text = gamemanager.GetComponent<PictureBookManager>().twitter_text;
			SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter, sns_text);
		} else if(type == "facebook"){
			// The user's text goes first, followed by the entry text on the next line. input_text
			// is then cleared, so the next contribution starts empty.
			sns_text = string.Format ("{0}\n{1}", gamemanager.GetComponent<PictureBookManager>().input_text, gamemanager.GetComponent<PictureBookManager>().facebook_text.Replace("|","\n"));
			gamemanager.GetComponent<PictureBookManager>().input_text = string.Empty;
			AndroidFacebook();
		}


		TweenScale close_ts = GameObject.Find("InputContribute").GetComponent<TweenScale>();
		close_ts.PlayReverse();
	}



	public void Click_PopUpDetail_LineButton () {

		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackEvent("SNS", "LINE", "Share");

		GameObject gamemanager = GameObject.Find("GameManager");
		UILabel debag_text = GameObject.Find("TextLabel").GetComponent<UILabel>();
		sns_text = gamemanager.GetComponent<PictureBookManager>().line_text.Replace("|","\n");
		debag_text.text = sns_text;
		gamemanager.GetComponent<PictureBookManager>().sns_type = "line";

		// The text is URL-escaped as UTF-8, so line breaks and non-ASCII characters survive inside
		// the URL.
		Application.OpenURL ("line://msg/text/" + WWW.EscapeURL(sns_text, System.Text.Encoding.UTF8));
	}



	public void Click_PopUpDetail_TwitterButton () {

		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackEvent("SNS", "Twitter", "Share");
		GameObject gamemanager = GameObject.Find("GameManager");
		UILabel debag_text = GameObject.Find("TextLabel").GetComponent<UILabel>();
		sns_text = gamemanager.GetComponent<PictureBookManager>().twitter_text.Replace("|","\n");
		debag_text.text = sns_text;
		gamemanager.GetComponent<PictureBookManager>().sns_type = "twitter";

		SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter,sns_text);
	}



	public void Click_PopUpDetail_FacebookButton () {

		GameObject gamemanager = GameObject.Find("GameManager");
		gamemanager.GetComponent<PictureBookManager>().sns_type = "facebook";

		// Only Android collects an extra message and posts through the SDK. Other platforms hand
		// the text to SocialConnector directly.
		if (Application.platform == RuntimePlatform.Android) {
			UILabel debag_text = GameObject.Find("TextLabel").GetComponent<UILabel>();
			debag_text.text = gamemanager.GetComponent<PictureBookManager>().input_text;
		
			TweenScale open_ts = GameObject.Find("InputContribute").GetComponent<TweenScale>();
			open_ts.enabled = true;
			open_ts.PlayForward();
		} else {
			SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackEvent("SNS", "Facebook", "Share");
			SocialConnector.PostMessage(SocialConnector.ServiceType.Facebook, gamemanager.GetComponent<PictureBookManager>().facebook_text.Replace("|","\n"));
		}

	}



	void CallFBInit()
	{
		// OnInitComplete calls AndroidFacebook again, so the post continues once the SDK is ready.
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	
	//初期化完了して呼び出される
	void OnInitComplete()
	{
		AndroidFacebook ();
	}
	
	
	void OnHideUnity(bool isGameShown)
	{
	}



	void CallFBLogin()
	{
		// Asks for the publish_actions permission that the feed post in AndroidFacebook needs.
		FB.Login("email,publish_actions", LoginCallback);
	}
	
	
	void LoginCallback(FBResult result)
	{
		// Calls AndroidFacebook again whatever the result. A successful login then reaches the
		// feed post.
		AndroidFacebook ();
	}



	void FeedCallback(FBResult result)
	{
		if (result.Error != null)
		{
			print("FeedCallback " + result.Error);
		}
		else
		{
			print("FeedCallback success");
			// The share is counted only after the feed post reports no error.
			SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackEvent("SNS", "Facebook", "Share");
		}
	}


	public void AndroidFacebook(){

		// Each missing step, either init or login, is started here, and its callback re-enters
		// this method. A post happens only when the SDK is initialized and logged in.
		if(FB.IsInitialized)
		{
			if(FB.IsLoggedIn)
			{
    		  Dictionary<string, string> postData = new Dictionary<string,string>();
				postData.Add("message", sns_text);
			FB.API("/me/feed", Facebook.HttpMethod.POST, FeedCallback, postData);
			}
			else
			{
				CallFBLogin();
			}
		}
		else
		{
			CallFBInit();
		}
	}

}
