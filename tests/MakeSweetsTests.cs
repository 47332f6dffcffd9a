/*
 * Drives the sweets-making scene through the GameTest harness and checks it against saved player
 * data. Open seeds an ingredient stock in EncryptedPlayerPrefs before loading the scene. Drop and
 * Make then act the way a player would, with finger drags and button clicks. The assertions read
 * back the manager's fields, the UI widgets and the saved arrays. Keys saved after the first
 * Launch() survive the later scene load, so a test may seed extra keys before calling Open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MakeSweetsTests : GameTest
{
	/// <summary>
	/// Looked up again on every access, so after a scene change it finds whatever manager the new
	/// GameManager object carries.
	/// </summary>
	MakeSweetsManager Manager { get { return Get<MakeSweetsManager>("GameManager"); } }

	/// <summary>MakeSweets past the tutorial with this ingredient stock (by id).</summary>
	void Open(params int[] stock)
	{
		// The first Launch gives User and the prefs a running game to write into before the scene
		// under test is loaded.
		Launch();
		User.TutorialId = 9;
		EncryptedPlayerPrefs.SetIntArray("User_IngredientIds", stock);
		EncryptedPlayerPrefs.Save();
		Launch("MakeSweets");
		// One frame passes so the scene has laid out its boxes before any helper searches for
		// them.
		Frames(1);
	}

	static Ingredients Box(string id)
	{
		// First throws when no box with that id exists, for example when its stock is zero.
		return Tagged("Ingredient").Select(b => b.GetComponent<Ingredients>()).First(b => b.id == id);
	}

	/// <summary>Drags the box by the finger onto the target object (or 3 units up) and lets go.</summary>
	static void Drop(string id, string target)
	{
		GameObject box = Box(id).gameObject;
		// A null target means a drop 3 units straight up, away from both slots, which is how the
		// tests take a box back out of a slot.
		Vector3 to = target != null ? Find(target).transform.position : box.transform.position + new Vector3(0f, 3f, 0f);
		// The drag delta is the world offset with z dropped, so the box ends on the target when
		// the press is released.
		Touch(box, "OnDrag", (Vector2)(to - box.transform.position));
		Touch(box, "OnPress", false);
	}

	void Make(string first, string second)
	{
		Drop(first, "Select1");
		Drop(second, "Select2");
		Send("MakeSweetsButton", "Click");
		// One second of play lets the making sequence finish before the saved arrays are read.
		Play(1f);
	}

	[Fact]
	public void OwnedIngredientsAreListedTenToAPageAndThePagesTurnRound()
	{
		// Eleven boxes come from the first eleven ids; the id at index 11 has stock 0 and gets no
		// box. Id 6 has 1500 in stock, so its label is capped at "999+".
		Open(1, 2, 3, 4, 5, 6, 1500, 8, 9, 10, 11, 0);
		Ingredients[] boxes = Tagged("Ingredient").Select(b => b.GetComponent<Ingredients>()).ToArray();
		Assert.Equal(11, boxes.Length);
		Assert.Equal("999+", Box("6").transform.FindChild("NumLabel").GetComponent<UILabel>().text);
		Assert.Equal("8", Box("7").transform.FindChild("NumLabel").GetComponent<UILabel>().text);
		Near(new Vector3(-3.5f, -3.7f, 0f), boxes[0].transform.position);
		Near(new Vector3(-3.5f, -5.7f, 0f), boxes[5].transform.position);
		// Ten boxes fit on a page, so the eleventh starts parked off screen at (10, 0).
		Near(new Vector3(10f, 0f, 0f), boxes[10].transform.position);

		Send("NextButton", "Click_NextButton");
		Near(new Vector3(-3.5f, -3.7f, 0f), boxes[10].transform.position);
		Near(new Vector3(10f, 0f, 0f), boxes[0].transform.position);
		// From the last page, Next wraps round to the first page, and Prev below wraps back to the
		// last.
		Send("NextButton", "Click_NextButton");
		Near(new Vector3(-3.5f, -3.7f, 0f), boxes[0].transform.position);
		Send("PrevButton", "Click_PrevButton");
		Near(new Vector3(-3.5f, -3.7f, 0f), boxes[10].transform.position);
	}

	[Fact]
	public void DroppingBoxesFillsAndEmptiesTheSlotsAndAFullPairIsChecked()
	{
		Launch();
		// Saving 0 and 6 as the last pair used is what lets the result below show the sweet
		// instead of the question mark.
		EncryptedPlayerPrefs.SetIntArray("User_UseIngredient_1", new[] { 0 });
		EncryptedPlayerPrefs.SetIntArray("User_UseIngredient_2", new[] { 6 });
		EncryptedPlayerPrefs.Save();
		// Open calls Launch again, and the two keys just saved are still read by the new scene.
		Open(3, 0, 0, 0, 0, 0, 3);
		Drop("6", "Select1");
		Assert.Equal(1, Box("6").select);
		Near(Find("Select1").transform.position, Box("6").transform.position);
		// With only one slot filled, the make button stays disabled.
		Assert.False(Get<UIButton>("MakeSweetsButton").isEnabled);

		// Recipe 0 is 0 then 6; the other order matches it too, and the pair was made before.
		Drop("0", "Select2");
		Frames(1);
		Assert.True(Get<UIButton>("MakeSweetsButton").isEnabled);
		Assert.Equal(1, Manager.canmake_sweets_id);
		Assert.Equal("sweets_1_1", Get<UI2DSprite>("Result/Sweets").sprite2D.name);
		Assert.Equal(1f, Get<UI2DSprite>("Result/Sweets").alpha);

		Drop("0", null);
		Frames(1);
		Assert.Equal(0, Box("0").select);
		// A box that leaves its slot returns to where it sat in the list.
		Near(Box("0").start_position, Box("0").transform.position);
		Assert.Equal(string.Empty, Manager.select2_id);
		Assert.False(Get<UIButton>("MakeSweetsButton").isEnabled);
	}

	[Fact]
	public void ABoxDroppedOnAFilledSlotMakesTheNewPair()
	{
		Open(2, 3, 0, 0, 0, 0, 2);
		Drop("0", "Select1");
		Drop("6", "Select2");
		// No pair was saved here, so the pair counts as never made before.
		Assert.Equal(1, Manager.canmake_sweets_id);
		// A pair not made before shows the question mark, not the sweet.
		Assert.Equal(1f, Get<UI2DSprite>("Result/Question").alpha);
		Assert.Equal(0f, Get<UI2DSprite>("Result/Sweets").alpha);

		// 1 and 6 have no recipe: one of each goes into the failed sweet.
		Drop("1", "Select1");
		Assert.Equal(0, Box("0").select);
		Send("MakeSweetsButton", "Click");
		Play(1f);
		Assert.Equal("sweets_1_0", Get<UI2DSprite>("Mask_Result/Sweets").sprite2D.name);
		Assert.Equal(0, EncryptedPlayerPrefs.GetIntArray("User_SweetsIds")[1]);
		// Ids 1 and 6 each lose one unit, going 3 to 2 and 2 to 1. Id 0 was swapped out of its
		// slot, so it keeps its 2.
		Assert.Equal(new[] { 2, 2, 0, 0, 0, 0, 1 }, EncryptedPlayerPrefs.GetIntArray("User_IngredientIds").Take(7));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void MakingRollsEachBatchAndSavesTheStocksTheRecipeAndThePair()
	{
		Open(0, 80, 40);
		Make("1", "2");

		int[] sweets = EncryptedPlayerPrefs.GetIntArray("User_SweetsIds");
		// Stocks of 80 and 40 give 40 rolls. Every roll lands on either the failed sweet (index 0)
		// or the recipe's sweet (index 2). The test expects both outcomes to occur in 40 rolls.
		Assert.Equal(40, sweets[0] + sweets[2]);
		Assert.True(sweets[0] > 0 && sweets[2] > 0);
		Assert.True(Manager.result_flag);
		// Both stocks are used up, 80 of id 1 and 40 of id 2.
		Assert.Equal(new[] { 0, 0, 0 }, EncryptedPlayerPrefs.GetIntArray("User_IngredientIds").Take(3));
		Assert.Equal(new[] { 0, 1, 0 }, EncryptedPlayerPrefs.GetIntArray("User_RecipeFlags"));
		Assert.Equal(new[] { 1 }, EncryptedPlayerPrefs.GetIntArray("User_UseIngredient_1"));
		Assert.Equal(new[] { 2 }, EncryptedPlayerPrefs.GetIntArray("User_UseIngredient_2"));
		Assert.Equal(1, Mission(1, "AchievementFlg"));

		// The boxes flew into the bowl and the result shows the sweet; it leads back to the room.
		Assert.Empty(Tagged("Ingredient"));
		Assert.True(Find("Mask_Result").activeSelf);
		Assert.Equal("sweets_1_2", Get<UI2DSprite>("Mask_Result/Sweets").sprite2D.name);
		Send("Mask_Result/ResultButton", "Result_Click");
		Frames(1);
		Assert.NotNull(Get<RoomManager>("GameManager"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void ATambourineChargeForcesSuccessAndCountsDown()
	{
		Launch();
		User.TambourineCount = 1;
		// Ids 3 and 4 have one unit each, so exactly one batch is rolled and the tambourine charge
		// decides it.
		Open(0, 0, 0, 1, 1);
		Assert.Equal("Remaining:1", Get<UILabel>("TambourineCount/NumLabel").text);
		Make("3", "4");
		Assert.Equal(1, EncryptedPlayerPrefs.GetIntArray("User_SweetsIds")[3]);
		Assert.Equal(0, User.TambourineCount);
		Assert.True(Manager.result_flag);
	}

	[Fact]
	public void APairWithNoRecipeMakesTheFailedSweetAndRestartsTheScreen()
	{
		Open(2, 2);
		Make("0", "1");
		Assert.False(Manager.result_flag);
		int[] sweets = EncryptedPlayerPrefs.GetIntArray("User_SweetsIds");
		// A pair with no recipe still yields at most one failed sweet from its single batch.
		Assert.InRange(sweets[0], 0, 1);
		Assert.Equal(0, sweets.Skip(1).Sum());
		Assert.Equal(new[] { 1, 1 }, EncryptedPlayerPrefs.GetIntArray("User_IngredientIds").Take(2));
		Assert.Equal("sweets_1_0", Get<UI2DSprite>("Mask_Result/Sweets").sprite2D.name);

		Send("Mask_Result/ResultButton", "Result_Click");
		Frames(1);
		Assert.NotNull(Get<MakeSweetsManager>("GameManager"));
		// Here the result button reloads this same scene instead of the room, and its first audio
		// source plays again.
		Assert.True(UnityEngine.Object.FindObjectsOfType<AudioSource>()[0].isPlaying);
	}

	[Fact]
	public void TheRecipePopupListsMadeRecipesAndFillsBothSlots()
	{
		Launch();
		EncryptedPlayerPrefs.SetIntArray("User_RecipeFlags", new[] { 1, 1, 0 });
		EncryptedPlayerPrefs.Save();
		Open(1, 1, 1, 0, 0, 0, 1);
		Drop("1", "Select1");
		Send("RecipeButton", "Click");
		Assert.False(Manager.select1_flag);
		Assert.True(Find("Mask").activeSelf);
		// The assertions take the rows in the order FindObjectsOfType returns them.
		SweetsButtonControl[] rows = UnityEngine.Object.FindObjectsOfType<SweetsButtonControl>();
		Assert.Equal(new[] { "いちごケーキ", "クッキー" }, rows.Select(r => r.transform.FindChild("NameLabel").GetComponent<UILabel>().text));
		Assert.Equal("×2", rows[1].transform.FindChild("Ingredient1Label").GetComponent<UILabel>().text);
		Assert.Equal("material_1_6", rows[0].transform.FindChild("Ingredient2Sprite").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.True(rows[0].GetComponent<UIButton>().isEnabled);
		// Row 0's pair, ids 0 and 6, has one unit of each in stock and its button is enabled; row
		// 1's button is disabled.
		Assert.False(rows[1].GetComponent<UIButton>().isEnabled);

		Send("PopUpRecipe/RecipeScrollView/SweetsButton(Clone)", "Click");
		// Choosing a row replaces the id 1 already sitting in Select1 and fills both slots.
		Assert.Equal(new[] { "0", "6" }, new[] { Manager.select1_id, Manager.select2_id });
		Near(Find("Select2").transform.position, Box("6").transform.position);
		Assert.False(Find("Mask").activeSelf);
		Frames(1);
		Assert.True(Get<UIButton>("MakeSweetsButton").isEnabled);

		Send("RecipeButton", "Click");
		Send("Mask", "Click_Mask");
		Play(0.5f);
		Assert.False(Find("Mask").activeSelf);
		// Closing through the mask shrinks the popup to zero scale over the half second.
		Assert.Equal(Vector3.zero, Find("PopUpRecipe").transform.localScale);
	}
}
