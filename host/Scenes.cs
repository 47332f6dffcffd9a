// The scenes: Boot builds the persistent managers; each scene method builds only the objects the
// scripts find by name or are handed through public fields, with the components they use.
// No layout and no art: positions are the few the scripts' movements rely on.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// The objects laid out in NGUI pixels (a pixel is a thousandth of a world unit here).
	static readonly Vector3 Pixels = new Vector3(0.001f, 0.001f, 1f);

	/// <summary>A fresh start of the game: saved progress is read from prefsPath.</summary>
	public static void Start(string prefsPath, string firstScene)
	{
		Engine.Reset(prefsPath);
		SystemLanguage language;
		RuntimePlatform platform;
		// An unset variable or a name that is not an enum member leaves the value as it was;
		// matching is case-sensitive, so "Japanese" sets the language and "japanese" does not.
		if (Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), out language)) Application.systemLanguage = language;
		if (Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out platform)) Application.platform = platform;
		// Each name maps to its builder, and the firstScene passed in must be one of these five
		// names.
		Engine.RegisterScene("Room", Room);
		Engine.RegisterScene("MakeSweets", MakeSweets);
		Engine.RegisterScene("Mission", Mission);
		Engine.RegisterScene("PictureBook", PictureBook);
		Engine.RegisterScene("Info", Info);
		// Boot's managers are built before the first scene; those whose Awake calls
		// DontDestroyOnLoad stay across scene loads, where scene scripts reach them through
		// Instance.
		Engine.Build(Boot);
		Engine.LoadNow(firstScene);
		Engine.Step(1f / 30f);
	}

	public static void Boot()
	{
		Obj("UserData", typeof(UserData));
		GameObject ad = Obj("AdManager", typeof(AdManager), typeof(CGoogleAnalytics));
		// AdManager's ga field points at the analytics component added beside it on the same
		// object.
		ad.GetComponent<AdManager>().ga = ad.GetComponent<CGoogleAnalytics>();
		ad.GetComponent<CGoogleAnalytics>().appname = "PetSweets";
		Obj("AdMobManager", typeof(AdMobManager));
		Obj("AudioManager", typeof(AudioManager));
		Obj("ResourceManager", typeof(ResourceManager));
		Obj("MissionData", typeof(MissionData));
	}

	static void Room()
	{
		// These are made before the RoomManager below so they can be handed to it; the tags Food
		// and Sweets are set on the prefabs themselves.
		GameObject food = Prefab("Food", "Food", typeof(Food), typeof(UI2DSprite));
		GameObject sweets = Prefab("Sweets", "Sweets", typeof(Sweets), typeof(UI2DSprite));
		sweets.GetComponent<Sweets>().SellCoin = Prefab("SellCoin", "Untagged", typeof(UILabel), typeof(SellCoin));

		RoomManager rm = Obj("GameManager", typeof(RoomManager)).GetComponent<RoomManager>();
		rm.foodPrefab = food;
		rm.sweetsPrefab = sweets;
		UIWidget area = Obj("AkubiMoveArea", typeof(UIWidget)).GetComponent<UIWidget>();
		// 2000 by 1500 NGUI pixels, which at the Pixels scale of 0.001 is 2 by 1.5 world units.
		area.width = 2000;
		area.height = 1500;
		area.transform.localPosition = new Vector3(-1f, -1f, 0f);
		area.transform.localScale = Pixels;
		// Twenty sprites, Akubi_0 to Akubi_19, go under the move area, and Obj creates each one
		// since none exists yet.
		for (int i = 0; i < 20; i++) {
			Obj("AkubiMoveArea/Akubi_" + i, typeof(Animator), typeof(UI2DSprite));
		}
		Obj("PortionInfo/TimeLabel", typeof(UILabel));
		Obj("Furniture/Shop", typeof(Animator));
		foreach (string status in new[] { "StatusChubby", "StatusBrain", "StatusMovement" }) {
			Obj(status + "/Bar", typeof(UI2DSprite));
		}
		Obj("Coin/CoinText", typeof(UILabel));
		Obj("Wall", typeof(UI2DSprite));
		Obj("Floor", typeof(UI2DSprite));
		Transform table = Obj("Table", typeof(UI2DSprite)).transform;
		table.localPosition = new Vector3(0f, -2f, 0f);
		table.localScale = Pixels;
		Obj("Food pop area").transform.localScale = Pixels;
		// The window and its children are built while active and hidden only afterwards, so it
		// starts the scene closed.
		rm.metamorphosisWindow = Obj("MetamorphosisWindow");
		Obj("MetamorphosisWindow/AkubiTo", typeof(UI2DSprite));
		Obj("MetamorphosisWindow/AkubiName", typeof(UILabel));
		// Localization.Get returns the key itself when the csv has no row or column for it, so a
		// missing text shows as "max warning".
		Obj("MetamorphosisWindow/MaxWarning", typeof(UILabel)).GetComponent<UILabel>().text = Localization.Get("max warning");
		rm.metamorphosisWindow.SetActive(false);
		rm.openingWindow = Obj("OpeningWindow");
		rm.openingWindow.SetActive(false);
		rm.tutorialWindow = Obj("Tutorial");
		rm.tutorialWindow.transform.localScale = Pixels;
		Obj("Tutorial/Yubi");
		Obj("Tutorial/Label", typeof(UILabel));
		rm.tutorialWindow.SetActive(false);
		// pathName is set to the object's own name; the three nodes run from x -2, up to y 0.5 in
		// the middle and back down at x 2.
		iTweenPath path = Obj("TutorialYubiPath1", typeof(iTweenPath)).GetComponent<iTweenPath>();
		path.pathName = "TutorialYubiPath1";
		path.nodes.AddRange(new[] { new Vector3(-2f, 0f, 0f), new Vector3(0f, 0.5f, 0f), new Vector3(2f, 0f, 0f) });
		// Tsubo at x 2.5 and Dessert at x -2.5 sit mirrored at the same height, y -3.
		Obj("Tsubo", typeof(Tsubo), typeof(UI2DSprite)).transform.localPosition = new Vector3(2.5f, -3f, 0f);
		Review review = Obj("Review", typeof(Review)).GetComponent<Review>();
		review.reviewPopup = Obj("Review/ReviewPopup");
		Obj("Review/ReviewPopup/ReviewPopupLabel", typeof(UILabel));
		Obj("Dessert", typeof(Dessert), typeof(UI2DSprite)).transform.localPosition = new Vector3(-2.5f, -3f, 0f);
	}

	static void MakeSweets()
	{
		// Ingredients looks up GameManager, Select1, Select2 and Result by name, so those objects
		// below must keep these names.
		GameObject box = Prefab("IngredientBox", "Ingredient", typeof(Ingredients), typeof(UI2DSprite));
		Child(box, "NumLabel", typeof(UILabel));
		GameObject row = Prefab("SweetsButton", "Untagged", typeof(SweetsButtonControl), typeof(UIButton), typeof(UI2DSprite));
		// The same greyed sprite main_1_0 of sheet main_1 also serves the mission receive button.
		row.GetComponent<UIButton>().disabledSprite2D = DataManager.GetSprite("Sprites/main_1", "main_1_0");
		foreach (string name in new[] { "NameLabel", "Ingredient1Label", "Ingredient2Label" }) Child(row, name, typeof(UILabel));
		foreach (string name in new[] { "SweetsSprite", "Ingredient1Sprite", "Ingredient2Sprite" }) Child(row, name, typeof(UI2DSprite));

		MakeSweetsManager msm = Obj("GameManager", typeof(MakeSweetsManager)).GetComponent<MakeSweetsManager>();
		msm.IngredientWindowPrefab = box;
		TweenScale pulse = Obj("MakeSweetsButton", typeof(UIButton), typeof(TweenScale), typeof(MakeSweetsButtonControl)).GetComponent<TweenScale>();
		// from stays at its default of one, so the button pulses between scale 1 and 1.1.
		pulse.to = new Vector3(1.1f, 1.1f, 1f);
		// Result is where FlyToBowl sends the selected boxes, shrinking them to zero over 0.5 s.
		Obj("Result").transform.localPosition = new Vector3(1f, 2f, 0f);
		Obj("Result/Sweets", typeof(UI2DSprite));
		Obj("Result/Question", typeof(UI2DSprite));
		Obj("TambourineCount/NumLabel", typeof(UILabel));
		Obj("Furniture");
		// Select1 at x -2.5 and Select2 at x 4.5 are 7 units apart, far beyond the 1-unit drop
		// distance, so a drop can never be near both slots.
		Obj("Select1", typeof(TweenRotation)).transform.localPosition = new Vector3(-2.5f, -0.5f, 0f);
		Obj("Select2", typeof(TweenRotation)).transform.localPosition = new Vector3(4.5f, -0.5f, 0f);
		// Popup leaves the object at scale 0 with a disabled TweenScale, and the scroll view is
		// added under it afterwards.
		Popup("PopUpRecipe");
		Obj("PopUpRecipe/RecipeScrollView", typeof(UIScrollView));
		Obj("RecipeButton", typeof(RecipeButtonControl)).GetComponent<RecipeButtonControl>().SweetsButtonWindowPrefab = row;
		msm.tutorialWindow = Obj("Tutorial");
		Obj("Tutorial/Finger");
		Obj("Tutorial/TutorialText/Label", typeof(UILabel));
		msm.Mask = Obj("Mask", typeof(CloseButtonControl));
		// InBowl activates Mask_Result and shows the made sweet in its Sweets child, so that child
		// needs a UI2DSprite.
		msm.Mask_Result = Obj("Mask_Result");
		Obj("Mask_Result/Sweets", typeof(UI2DSprite));
		Obj("Mask_Result/ResultButton", typeof(CloseButtonControl));
		foreach (string name in new[] { "ReturnButton", "NextButton", "PrevButton" }) Obj(name, typeof(ReturnButtonControl));
	}

	static void Mission()
	{
		// Rows are tagged mission, and each carries a receive mark, three labels and a thumbnail
		// as direct children.
		GameObject row = Prefab("MissionRow", "mission", typeof(MissionPrefabControl), typeof(UI2DSprite));
		Child(row, "ReceiveSprite", typeof(UI2DSprite));
		foreach (string name in new[] { "MissionName", "MissionBonusNum", "MissionStatus" }) Child(row, name, typeof(UILabel));
		Child(row, "ItemThumbnail", typeof(UI2DSprite));

		MissionManager mm = Obj("GameManager", typeof(MissionManager)).GetComponent<MissionManager>();
		mm.MissionWindowPrefab = row;
		// Both fields hold the GameObjects, not their components, and the Table object sits under
		// Scroll View.
		mm.scrollview = Obj("Scroll View", typeof(UIScrollView));
		mm.table = Obj("Scroll View/Table", typeof(UITable));
		Obj("PercentLabel", typeof(UILabel));
		Popup("PopUpDetail", typeof(MissionPopupControl));
		Obj("PopUpDetail/RewardLabel", typeof(UILabel));
		UIButton receive = Obj("PopUpDetail/RecieveButton", typeof(UIButton), typeof(UI2DSprite), typeof(MissionButtonControl)).GetComponent<UIButton>();
		receive.disabledSprite2D = DataManager.GetSprite("Sprites/main_1", "main_1_0");
		Obj("PopUpDetail/DetailFigure", typeof(UI2DSprite));
		Obj("PopUpDetail/CloseButton", typeof(MissionButtonControl));
		Obj("MissionButtons", typeof(MissionButtonControl));
	}

	static void PictureBook()
	{
		GameObject entry = Prefab("DetailButton", "Untagged", typeof(DetailPrefabControl), typeof(UIButton), typeof(UI2DSprite));
		Child(entry, "Figure", typeof(UI2DSprite));

		Obj("GameManager", typeof(PictureBookManager)).GetComponent<PictureBookManager>().DetailWindowPrefab = entry;
		// On screen at x -2400, where closing the detail puts it back.
		UIGrid grid = Obj("ScrollViewGrid", typeof(UIGrid)).GetComponent<UIGrid>();
		// With the default cell width of 200, four entries fill a row, and the fifth starts the
		// next row at (0, -200).
		grid.maxPerLine = 4;
		grid.transform.localPosition = new Vector3(-2400f, 0f, 0f);
		Obj("CompleteLabel", typeof(UILabel));
		Obj("TextLabel", typeof(UILabel));
		Popup("PopUpDetail");
		Obj("PopUpDetail/DetailFigure", typeof(UI2DSprite));
		Obj("PopUpDetail/NameLabel", typeof(UILabel));
		Obj("PopUpDetail/DiscriptionLabel", typeof(UILabel));
		Obj("PopUpDetail/CloseButton", typeof(ButtonControl));
		Obj("PopUpDetail/TransformButton", typeof(ButtonControl));
		foreach (string name in new[] { "LineButton", "TwitterButton", "FacebookButton" }) Obj("PopUpDetail/" + name, typeof(SNSButtonControl));
		Popup("InputContribute");
		// Each change of the value sends Input_Change to this object, where InputContribute sits;
		// setting the same value again sends nothing.
		Obj("InputContribute/Input", typeof(UIInput), typeof(InputContribute)).GetComponent<UIInput>().onChange = "Input_Change";
		Obj("InputContribute/SubmitButton", typeof(SNSButtonControl));
		Obj("InputContribute/CloseButton", typeof(ButtonControl));
	}

	static void Info()
	{
		InfoManager im = Obj("GameManager", typeof(InfoManager)).GetComponent<InfoManager>();
		im.webView = Obj("WebView", typeof(WebViewObject));
		im.rewardCodeWindow = Obj("RewardCodeWindow");
		im.rewardCodeInputArea = Obj("RewardCodeWindow/InputArea");
		Obj("RewardCodeWindow/InputArea/RewardCodeInput", typeof(UIInput));
		im.rewardCodeAcquisitionArea = Obj("RewardCodeWindow/AcquisitionArea");
		Obj("RewardCodeWindow/AcquisitionArea/ItemImage", typeof(UI2DSprite));
		Obj("RewardCodeWindow/AcquisitionArea/ItemTextLabel", typeof(UILabel));
		// Hidden only after its input and acquisition areas are built inside it; the error window
		// also starts hidden.
		im.rewardCodeWindow.SetActive(false);
		im.rewardCodeErrorWindow = Obj("RewardCodeErrorWindow");
		im.rewardCodeErrorWindow.SetActive(false);
		im.rewardCodeButton = Obj("RewardCodeButton");
		// Eight sprites, accounting_items_0_0 to accounting_items_0_7, go into InfoManager's
		// non-public field by reflection; if that field is renamed, GetField returns null and
		// SetValue throws.
		Sprite[] items = Enumerable.Range(0, 8).Select(i => DataManager.GetSprite("Sprites/accounting_items_0", "accounting_items_0_" + i)).ToArray();
		typeof(InfoManager).GetField("spRewardCodeItems", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(im, items);
		foreach (string sound in new[] { "BGM", "SoundEffect" }) {
			Obj(sound + "/ImageButtonOn");
			Obj(sound + "/ImageButtonOff");
		}
		UILocalizeSprite2D localize = Obj("RoomButton", typeof(UI2DSprite), typeof(UIButton), typeof(UILocalizeSprite2D)).GetComponent<UILocalizeSprite2D>();
		// Frames 0 and 1 of info_1 are the Japanese normal and pressed images, and frames 2 and 3
		// are the English ones.
		localize.spriteNormalJa = DataManager.GetSprite("Sprites/info_1", "info_1_0");
		localize.spritePressedJa = DataManager.GetSprite("Sprites/info_1", "info_1_1");
		localize.spriteNormalEn = DataManager.GetSprite("Sprites/info_1", "info_1_2");
		localize.spritePressedEn = DataManager.GetSprite("Sprites/info_1", "info_1_3");
	}

	/// <summary>The object at a '/'-separated path in the scene, made (with its missing parents) when absent.</summary>
	static GameObject Obj(string path, params Type[] components)
	{
		// Each segment is looked up under the object found so far, starting from the scene roots;
		// the first missing segment is created by Child, and so is every one after it. For
		// example, Obj("Tutorial/Yubi") after Obj("Tutorial") finds Tutorial and creates only
		// Yubi.
		GameObject go = null;
		foreach (string name in path.Split('/')) {
			GameObject found = go == null ? Engine.Roots.FirstOrDefault(r => r.name == name) : go.transform.FindChild(name)?.gameObject;
			go = found ?? Child(go, name);
		}
		// Components go on the last object only and are added on every call, so naming the same
		// path twice with a type adds that type twice.
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		// Always creates a new object, even if the parent already has a child of that name, and
		// with no parent it becomes a root.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static GameObject Prefab(string name, string tag, params Type[] components)
	{
		GameObject go = GameObject.Prefab(name);
		go.tag = tag;
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	// A popup opened by scaling it up: closed (scale 0) at the start.
	static void Popup(string name, params Type[] components)
	{
		// TweenScale is appended after the caller's types, so it is added last.
		TweenScale open = Obj(name, components.Append(typeof(TweenScale)).ToArray()).GetComponent<TweenScale>();
		open.from = Vector3.zero;
		open.transform.localScale = Vector3.zero;
		// Disabled, so it stays at scale 0 until PlayForward enables it; with from at zero and to
		// at its default of one, it then grows to full size over the default 0.3 s duration.
		open.enabled = false;
	}
}
