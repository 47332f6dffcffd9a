/*
 * Plays the Room scene: ingredients pop on a timer and after time away, a tap or a drag sends each
 * to the pot, stocked sweets go on the table and feed the pet, stat thresholds transform it, the
 * shop sells the table, and the tutorial runs from the opening through MakeSweets to its end. It
 * also checks that a portion boost counts down, the pet wanders, a dessert is eaten and the review
 * popup asks at set starts. Most tests call LaunchPastTutorial, then set saved values or
 * RoomManager fields such as foodLastUpdateDate and advance frames so the room reacts. StockSweets
 * saves a sweets stock and relaunches, so the table is built from it.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
	RoomManager Room { get { return Get<RoomManager>("GameManager"); } }

	void StockSweets(params int[] stock)
	{
		// Each index is a sweet id and its value a count; the room moves the stock onto the table
		// and zeroes it.
		EncryptedPlayerPrefs.SetIntArray("User_SweetsIds", stock);
		EncryptedPlayerPrefs.Save();
		Launch();
		Frames(2);
	}

	static string[] CoinLabels()
	{
		// The labels are sorted so the assertion does not depend on object order.
		return UnityEngine.Object.FindObjectsOfType<SellCoin>().Select(c => c.GetComponent<UILabel>().text).OrderBy(t => t).ToArray();
	}

	Sweets[] Table { get { return Tagged("Sweets").Select(s => s.GetComponent<Sweets>()).ToArray(); } }

	[Fact]
	public void IngredientsPopOnTheIntervalUpToTheMaxAndAfterAnAbsence()
	{
		LaunchPastTutorial();
		Assert.Empty(Tagged("Food"));
		// Moving the last update 11 seconds back pops two ingredients on the next frame.
		Room.foodLastUpdateDate = DateTime.Now.AddSeconds(-11);
		Frames(1);
		Vector3[] popped = Tagged("Food").Select(f => f.transform.localPosition).ToArray();
		Assert.Equal(2, popped.Length);

		// A restart brings them back where they were, and the 16 seconds away pop three more.
		EncryptedPlayerPrefs.SetString("foodLastUpdateDate", DateTime.Now.AddSeconds(-16).ToBinary().ToString());
		EncryptedPlayerPrefs.Save();
		Launch();
		Assert.Equal(5, Tagged("Food").Length);
		Assert.Equal(popped, Tagged("Food").Take(2).Select(f => f.transform.localPosition));

		// A long absence fills the room only up to foodPopMax.
		Room.foodLastUpdateDate = DateTime.Now.AddSeconds(-500);
		Frames(2);
		Assert.Equal(Room.foodPopMax, Tagged("Food").Length);
	}

	[Fact]
	public void ATapOrADragSendsIngredientsToThePotOnceEach()
	{
		LaunchPastTutorial();
		Room.foodLastUpdateDate = DateTime.Now.AddSeconds(-15);
		Play(1f);
		Food[] foods = Tagged("Food").Select(f => f.GetComponent<Food>()).ToArray();
		// Two drags on one food and a press and release on another; the checks after two seconds
		// show that every food left the room and that each was counted once.
		UICamera.currentTouch.current = foods[1].gameObject;
		Touch(foods[0].gameObject, "OnDrag", new Vector2(0.1f, 0f));
		Touch(foods[0].gameObject, "OnDrag", new Vector2(0.1f, 0f));
		UICamera.currentTouch.current = null;
		Touch(foods[2].gameObject, "OnPress", true);
		Touch(foods[2].gameObject, "OnPress", false);
		Play(2f);

		Assert.Empty(Tagged("Food"));
		// The expected stock has one per collected food at its id, and mission 0 tracks the count
		// of ingredient 0.
		int[] expected = new int[Room.mstIngredient.Count];
		foreach (Food f in foods) expected[f.foodId]++;
		Assert.Equal(expected, EncryptedPlayerPrefs.GetIntArray("User_IngredientIds"));
		Assert.Equal(expected[0], Mission(0));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void SweetsInStockGoOnTheTableAndATapFeedsOne()
	{
		LaunchPastTutorial();
		StockSweets(0, 2, 0, 0);
		// Stock 0,2,0,0 puts two of sweet 1 on the table at these two positions, and the saved
		// stock drops to zero.
		Assert.Equal(new[] { new Vector3(-50f, 450f, 0f), new Vector3(1000f, -100f, 0f) }, Table.Select(s => s.transform.localPosition));
		Assert.Equal(new[] { 0, 0, 0, 0 }, EncryptedPlayerPrefs.GetIntArray("User_SweetsIds"));

		// A press starts the eat animation; 1.5 seconds later one sweet is left, eating is over
		// and the stats stand at 2, 2 and 4, with the chubby bar at 0.4 and the brain bar at 0.2.
		Touch(Table[0].gameObject, "OnPress", true);
		Assert.Equal("akubi_eat_0", Get<Animator>("AkubiMoveArea/Akubi_0").state);
		Play(1.5f);
		Assert.Single(Table);
		Assert.False(Room.akubiEating);
		Assert.Equal(new[] { 2, 2, 4 }, new[] { User.MovementVal, User.BrainVal, User.ChubbyVal });
		Assert.Equal(0.4f, Get<UI2DSprite>("StatusChubby/Bar").fillAmount);
		Assert.Equal(0.2f, Get<UI2DSprite>("StatusBrain/Bar").fillAmount);
	}

	[Fact]
	public void ReachingAFormsThresholdsTransformsThePet()
	{
		LaunchPastTutorial();
		StockSweets(0, 2, 0, 0);
		Touch(Table[0].gameObject, "OnPress", true);
		Play(1.5f);
		// Feeding the second sweet crosses a form's thresholds and opens the metamorphosis window,
		// which ignores clicks until six seconds have passed.
		Touch(Table[0].gameObject, "OnPress", true);

		Assert.True(Find("MetamorphosisWindow").activeSelf);
		Assert.Equal("ぷっくり", Get<UILabel>("MetamorphosisWindow/AkubiName").text);
		Send("GameManager", "onClickMetamorphosisWindow");
		Assert.True(Find("MetamorphosisWindow").activeSelf);

		Play(6f);
		Send("GameManager", "onClickMetamorphosisWindow");
		Assert.False(Find("MetamorphosisWindow").activeSelf);
		Assert.True(Find("AkubiMoveArea/Akubi_1").activeSelf);
		Assert.False(Find("AkubiMoveArea/Akubi_0").activeSelf);
		// Form 1 becomes current and is marked met in the picture book; the wall sprite changes
		// and mission 2 is achieved.
		Assert.Equal(1, User.AkubiMetamorphosisId);
		Assert.Equal(1, User.AkubiStep);
		Assert.Equal(1, User.PictureBookIds[1]);
		Assert.Equal("wall_1", Get<UI2DSprite>("Wall").sprite2D.name);
		Assert.Equal(1, Mission(2, "AchievementFlg"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void TheShopSellsEverySweetOnTheTable()
	{
		LaunchPastTutorial();
		// Stock 0,1,1,0 puts one of sweets 1 and 2 on the table; the shop sells them for 10 and 5,
		// and the labels and the table clear within two seconds.
		StockSweets(0, 1, 1, 0);
		Send("GameManager", "onClickShopButton");

		Assert.Equal(15, User.Coin);
		Assert.Equal("15", Get<UILabel>("Coin/CoinText").text);
		Assert.Equal(new[] { "+10", "+5" }, CoinLabels());
		Assert.Equal(15, Mission(3));
		Play(2f);
		Assert.Empty(Table);
		Assert.Empty(CoinLabels());
	}

	[Fact]
	public void TheTutorialLeadsFromTheOpeningThroughMakingSweetsToTheEnd()
	{
		// TutorialId marks each stage: 1 after the opening, 2 after the first tap, 3 in
		// MakeSweets, 4 after making sweets, 5 after the first feed and 9 at the end.
		Launch();
		Assert.True(Find("OpeningWindow").activeSelf);
		Assert.Equal(0, User.TutorialId);
		Send("GameManager", "closeOpeningWindow");
		Assert.Equal(1, User.TutorialId);
		Assert.False(Find("OpeningWindow").activeSelf);
		Assert.Equal("Tap the ingredients to drop them in the pot!", Get<UILabel>("Tutorial/Label").text);
		Assert.Equal(10, Tagged("Food").Length);
		Assert.True(Find("Tutorial/Yubi").activeSelf);
		// The ingredients grow in before a finger can reach them.
		Play(1f);
		Touch(Tagged("Food")[0], "OnPress", true);
		Assert.Equal(2, User.TutorialId);
		Assert.Equal("Tap the pot to make sweets!", Get<UILabel>("Tutorial/Label").text);
		Assert.False(Find("Tutorial/Yubi").activeSelf);
		Send("Tsubo", "Click");
		Frames(1);
		Assert.NotNull(Get<MakeSweetsManager>("GameManager"));
		Assert.Equal(3, User.TutorialId);

		// MakeSweets lends two each of ingredients 0 and 6 and a finger shows the drags.
		Frames(1);
		Assert.Equal(new[] { "2", "2" }, Tagged("Ingredient").Select(b => b.transform.FindChild("NumLabel").GetComponent<UILabel>().text));
		Assert.Equal("Drag the ingredients onto the plates!", Get<UILabel>("Tutorial/TutorialText/Label").text);
		Vector3 finger = Find("Tutorial/Finger").transform.position;
		Play(1.2f);
		Assert.NotEqual(finger, Find("Tutorial/Finger").transform.position);
		// The stock read before the drags must match the one after making sweets, so the
		// tutorial's ingredients do not draw on it.
		int[] stock = EncryptedPlayerPrefs.GetIntArray("User_IngredientIds");
		Program.Run("drag Furniture/IngredientBox(Clone) 1 3.2");
		Program.Run("drag Furniture/IngredientBox(Clone)#1 6.3 3.2");
		Frames(1);
		Assert.False(Find("Tutorial/Finger").activeSelf);
		Assert.Equal("Make the sweets and feed them to your pet!", Get<UILabel>("Tutorial/TutorialText/Label").text);
		Send("MakeSweetsButton", "Click");
		Assert.Equal(4, User.TutorialId);
		Assert.Equal(2, EncryptedPlayerPrefs.GetIntArray("User_SweetsIds")[1]);
		Assert.Equal(stock, EncryptedPlayerPrefs.GetIntArray("User_IngredientIds"));
		Play(1f);
		Send("Mask_Result/ResultButton", "Result_Click");
		Frames(2);
		Assert.NotNull(Get<RoomManager>("GameManager"));
		Assert.Equal(4, User.TutorialId);
		Assert.Equal("Make the sweets and feed them to your pet!", Get<UILabel>("Tutorial/Label").text);

		Send("GameManager", "onClickShopButton");
		Assert.Equal(2, Table.Length);
		Touch(Table[0].gameObject, "OnPress", true);
		Assert.Equal(5, User.TutorialId);
		Assert.Equal("Sell the sweets at the shop!", Get<UILabel>("Tutorial/Label").text);
		Play(1.5f);
		// A press during step 5 does not move the tutorial on; selling at the shop does and gives
		// 10 coins.
		Touch(Table[0].gameObject, "OnPress", true);
		Assert.Equal(5, User.TutorialId);
		Send("GameManager", "onClickShopButton");
		Assert.Equal(10, User.Coin);
		Frames(1);
		Assert.Equal("That is the end of the tutorial!", Get<UILabel>("Tutorial/Label").text);
		Send("GameManager", "Tutorial1End8");
		Assert.Equal(9, User.TutorialId);
		Assert.False(Find("Tutorial").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void APortionBoostShowsItsTimeQuickensPopsAndRunsOut()
	{
		LaunchPastTutorial();
		// A doubling boost whose PortionEndTime is 65500 shows 01:05 on its label, and a last
		// update three seconds back pops one ingredient.
		User.PortionMagnifications = 2;
		User.PortionEndTime = 65500f;
		Room.foodLastUpdateDate = DateTime.Now.AddSeconds(-3);
		Frames(1);
		Assert.True(Find("PortionInfo").activeSelf);
		Assert.Equal("01:05", Get<UILabel>("PortionInfo/TimeLabel").text);
		Assert.Single(Tagged("Food"));

		// With PortionEndTime at 100, three frames spaced by 150 ms sleeps run the boost out: the
		// magnification drops to 0 and the info hides.
		User.PortionEndTime = 100f;
		for (int i = 0; i < 3; i++) {
			Thread.Sleep(150);
			Frames(1);
		}
		Assert.Equal(0, User.PortionMagnifications);
		Assert.False(Find("PortionInfo").activeSelf);
	}

	[Fact]
	public void ThePetWalksToAPointInItsAreaThenPausesAndWalksAgain()
	{
		LaunchPastTutorial();
		// A fixed seed makes the walk target repeatable; the target is saved as AkubiPosition and
		// lies within 2000 by 1500.
		UnityEngine.Random.InitState(3);
		Frames(1);
		Animator animator = Get<Animator>("AkubiMoveArea/Akubi_0");
		Assert.Matches("akubi_walk_(left|right)_0", animator.state);
		Vector2 target = User.AkubiPosition;
		Assert.InRange(target.x, 0f, 2000f);
		Assert.InRange(target.y, 0f, 1500f);

		// After seven seconds the pet has reached the target and faces front; calling
		// akubiRandActionEnd ends the pause and a new walk starts.
		Play(7f);
		Assert.Equal("akubi_walk_front_0", animator.state);
		Near(target, Find("AkubiMoveArea/Akubi_0").transform.localPosition);
		Assert.True(Room.akubiMoving);
		Room.akubiRandActionEnd();
		Frames(1);
		Assert.Matches("akubi_walk_(left|right)_0", animator.state);
	}

	[Fact]
	public void ATappedDessertIsEatenByThePet()
	{
		LaunchPastTutorial();
		Send("Dessert", "onClick");
		Assert.True(Room.akubiEating);
		Assert.Equal("akubi_eat_0", Get<Animator>("AkubiMoveArea/Akubi_0").state);
		Play(1.5f);
		Assert.False(Room.akubiEating);
		// The eaten dessert is destroyed, so Find throws for it.
		Assert.Throws<ArgumentException>(() => Find("Dessert"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void TheReviewPopupAsksOnTheThirdStartAndAfterLaterAgain()
	{
		// Over seven launches the popup shows on the 3rd; Later asks again on the 6th, where
		// Review opens the store page, and it is not shown on the 7th.
		bool[] asked = new bool[7];
		for (int i = 0; i < 7; i++) {
			Launch();
			asked[i] = Find("Review/ReviewPopup").activeSelf;
			if (i == 2) {
				Assert.Equal("Enjoying the game?\nPlease rate it!", Get<UILabel>("Review/ReviewPopup/ReviewPopupLabel").text);
				Send("Review", "Click_Later");
			}
			if (i == 5) Send("Review", "Click_Review");
		}
		Assert.Equal(new[] { false, false, true, false, false, true, false }, asked);
		Assert.Equal("market://details?id=jp.example.app", Application.openedURLs.Last());
	}
}
