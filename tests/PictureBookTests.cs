/*
 * Checks the picture book: a grid of six forms in which only met forms are enabled and pictured,
 * the detail popup and the return to the grid, transforming the pet from the popup, and sharing a
 * form's text on LINE, Twitter and Facebook. Open leaves the tutorial behind, marks form 2 as met
 * and saves before relaunching into the PictureBook scene, so the grid is built from the saved
 * flags. Detail presses one entry's button to open its popup.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PictureBookTests : GameTest
{
	/// <summary>The picture book of a player who has met forms 0 and 2.</summary>
	void Open()
	{
		LaunchPastTutorial();
		User.PictureBookIds[2] = 1;
		User.save();
		Launch("PictureBook");
	}

	static void Detail(int id)
	{
		Send("ScrollViewGrid/DetailButton(Clone)#" + id, "Click_DetailButton");
	}

	static PictureBookManager Book { get { return Get<PictureBookManager>("GameManager"); } }

	[Fact]
	public void TheGridShowsEveryFormUnlockedOnesWithTheirPicture()
	{
		Open();
		// Entries are taken in FindObjectsOfType order and indexed as form ids; locked entries
		// have no figure sprite.
		DetailPrefabControl[] entries = UnityEngine.Object.FindObjectsOfType<DetailPrefabControl>();
		Assert.Equal(6, entries.Length);
		Assert.Equal(new[] { true, false, true, false, false, false }, entries.Select(e => e.GetComponent<UIButton>().isEnabled));
		Assert.Equal("picture_book_1_2", entries[2].transform.FindChild("Figure").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Null(entries[1].transform.FindChild("Figure").GetComponent<UI2DSprite>().sprite2D);
		Assert.Equal(new Vector3(0f, -200f, 0f), entries[4].transform.localPosition);
		Assert.Equal("2/6", Get<UILabel>("CompleteLabel").text);

		// A saved array of only two entries is padded with zeros to all six forms when the book
		// loads, and the count stays at 2/6.
		User.PictureBookIds = new[] { 1, 1 };
		Launch("PictureBook");
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, User.PictureBookIds);
		Assert.Equal("2/6", Get<UILabel>("CompleteLabel").text);
	}

	[Fact]
	public void AnEntryOpensItsDetailAndCloseBringsTheGridBack()
	{
		Open();
		Vector3 start = Find("ScrollViewGrid").transform.localPosition;
		Detail(2);
		Play(0.5f);
		Assert.Equal(Vector3.one, Find("PopUpDetail").transform.localScale);
		// While the popup is open the grid is moved out to x 10000; on close it returns to its
		// starting position.
		Assert.Equal(10000f, Find("ScrollViewGrid").transform.localPosition.x);
		Assert.Equal("picture_book_1_2", Get<UI2DSprite>("PopUpDetail/DetailFigure").sprite2D.name);
		Assert.Equal("かしこ", Get<UILabel>("PopUpDetail/NameLabel").text);
		Assert.Equal("本を読むのが好き。", Get<UILabel>("PopUpDetail/DiscriptionLabel").text);

		Send("PopUpDetail/CloseButton", "Click_PopUpDetail_CloseButton");
		Play(0.5f);
		Assert.Equal(Vector3.zero, Find("PopUpDetail").transform.localScale);
		Assert.Equal(start, Find("ScrollViewGrid").transform.localPosition);
	}

	[Fact]
	public void TransformTurnsThePetIntoTheViewedFormInTheRoom()
	{
		Open();
		Detail(2);
		// Transform switches to the Room scene and plays the metamorphosis into form 2; after it,
		// form 2 is current, the step is 1 and the target id is back to -1.
		Send("PopUpDetail/TransformButton", "Click_PopUpDetail_TransformButton");
		Frames(1);
		Assert.NotNull(Get<RoomManager>("GameManager"));
		Assert.True(Find("MetamorphosisWindow").activeSelf);
		Assert.Equal("かしこ", Get<UILabel>("MetamorphosisWindow/AkubiName").text);
		Play(6f);
		Send("GameManager", "onClickMetamorphosisWindow");
		Assert.True(Find("AkubiMoveArea/Akubi_2").activeSelf);
		Assert.Equal(2, User.AkubiMetamorphosisId);
		Assert.Equal(1, User.AkubiStep);
		Assert.Equal(-1, User.AkubiMetamorphosisToId);
	}

	[Fact]
	public void LineTwitterAndFacebookElsewhereShareTheFormsText()
	{
		Open();
		Detail(2);
		// LINE writes the share text into TextLabel, opens it as an encoded LINE URL and logs an
		// SNS event.
		Send("PopUpDetail/LineButton", "Click_PopUpDetail_LineButton");
		Assert.Equal("かしこに変身しました！\n#PetSweets", Get<UILabel>("TextLabel").text);
		Assert.Equal("line://msg/text/" + System.Web.HttpUtility.UrlEncode("かしこに変身しました！\n#PetSweets"), Application.openedURLs.Last());
		Assert.Equal("event SNS/LINE/Share", GoogleAnalyticsForApps.hits.Last());

		Send("PopUpDetail/TwitterButton", "Click_PopUpDetail_TwitterButton");
		Assert.Equal("Twitter: かしこに変身しました！\n#PetSweets", SocialConnector.posts.Last());
		Assert.Equal("event SNS/Twitter/Share", GoogleAnalyticsForApps.hits.Last());

		// On iPhone, Facebook posts through SocialConnector at once and the message input stays
		// closed; finally restores Android for the tests after this one.
		Application.platform = RuntimePlatform.IPhonePlayer;
		try {
			Send("PopUpDetail/FacebookButton", "Click_PopUpDetail_FacebookButton");
		} finally {
			Application.platform = RuntimePlatform.Android;
		}
		Assert.Equal("Facebook: かしこに変身しました！\n#PetSweets", SocialConnector.posts.Last());
		Assert.Equal("event SNS/Facebook/Share", GoogleAnalyticsForApps.hits.Last());
		Assert.Equal(Vector3.zero, Find("InputContribute").transform.localScale);
	}

	[Fact]
	public void FacebookOnAndroidPostsTheTypedMessageWithTheFormsText()
	{
		Open();
		Detail(2);
		// On Android, Facebook opens the message input instead: the typed text is kept in
		// input_text, put before the form text in the recorded request, and cleared once it is
		// sent.
		Send("PopUpDetail/FacebookButton", "Click_PopUpDetail_FacebookButton");
		Play(0.5f);
		Assert.Equal(Vector3.one, Find("InputContribute").transform.localScale);
		Program.Run("type InputContribute/Input Look at this");
		Assert.Equal("Look at this", Book.input_text);

		Send("InputContribute/SubmitButton", "Click_SubmitButton");
		Assert.Equal("POST /me/feed [message, Look at this\nかしこに変身しました！\n#PetSweets]", FB.requests.Last());
		Assert.Equal("event SNS/Facebook/Share", GoogleAnalyticsForApps.hits.Last());
		Assert.Equal(string.Empty, Book.input_text);
		Play(0.5f);
		Assert.Equal(Vector3.zero, Find("InputContribute").transform.localScale);
	}
}
