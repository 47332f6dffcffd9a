/*
 * Runs the sweets-making screen. Start loads the recipe, ingredient and sweets tables, pads the
 * saved arrays to the table sizes, and lays out owned ingredients as paged tiles. Each frame,
 * Update watches the two slot flags set through Change_select1_flag and Change_select2_flag. Once
 * both are set, Update runs Check_makesweets a single time, which puts a matching recipe, or a
 * fallback record, into sweets_recipe_data and enables the make button. MakeSweets then reads that
 * data, rolls each batch, and saves sweet counts, recipe flags, the pair history and ingredient
 * stock to EncryptedPlayerPrefs. Tutorial stage 3 uses fixed stock, forces success and runs the
 * finger hints.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = System.Random;

public class MakeSweetsManager : MonoBehaviour {

	public GameObject IngredientWindowPrefab;

	[HideInInspector]
	public string select1_id = string.Empty;

	[HideInInspector]
	public string select2_id = string.Empty;

	[HideInInspector]
	public int select1_num;

	[HideInInspector]
	public int select2_num;

	[HideInInspector]
	public int canmake_sweets_id;

	[HideInInspector]
	public bool result_flag;

	[HideInInspector]
	public bool select1_flag;
	[HideInInspector]
	public bool select2_flag;

	public UIButton makesweetsbutton;
	public UIWidget sweets;
	public UIWidget question;

	private UserData u;

	private string keyPrefix = "User_";

	private List<Dictionary<string, string>> mstTutorialText = new List<Dictionary<string, string>>();
	private GameObject tutorialFinger;
	private GameObject tutorialText;

	private bool tutorialShow;
	public GameObject tutorialWindow;

	/// <summary>
	/// True once Check_makesweets has filled sweets_recipe_data; Update uses it so the check runs
	/// once per filled pair, not every frame.
	/// </summary>
	private bool canmake_flag;
	/// <summary>
	/// True when the current pair is already in the saved pair history. It shows the known sweet
	/// instead of the question mark and stops MakeSweets from recording the pair again.
	/// </summary>
	private bool made_flag;

	private List<Dictionary<string, string>> m_recipe_list = new List<Dictionary<string, string>>();
	private List<Dictionary<string, string>> m_sweets_list = new List<Dictionary<string, string>>();

	/// <summary>
	/// The picked recipe row plus the computed make_num, after_select_1_num and after_select_2_num
	/// keys; MakeSweets reads it, so it must be filled before the button is pressed.
	/// </summary>
	private Dictionary<string, string> sweets_recipe_data = new Dictionary<string, string>();
	private int[] u_ingredient_list; //ID順のアイテム所持数リスト
	/// <summary>
	/// Counts per sweets id; index 0 collects failed rolls.
	/// </summary>
	private int[] u_sweets_list;
	/// <summary>
	/// Indexed by recipe id; an entry becomes 1 after the recipe's first success.
	/// </summary>
	private int[] u_recipeflag_list;

	/// <summary>
	/// Parallel arrays: entry i of each holds one side of a recorded pair, so both always grow
	/// together.
	/// </summary>
	private int[] u_useingredient1_list;
	private int[] u_useingredient2_list;

	public GameObject Mask;
	public GameObject Mask_Result;

	/// <summary>
	/// Ten tiles per page in two rows of ingredient_limit / 2 = 5; ingredient_offset is the current
	/// page, starting at 1.
	/// </summary>
	private int ingredient_limit = 10;
	private int ingredient_offset = 1;
	private int ingredient_max_page;


	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackAppview ("Screen_MakeSweets");

		select1_flag = false;
		select2_flag = false;

		makesweetsbutton = GameObject.Find ("MakeSweetsButton").GetComponent("UIButton") as UIButton;
		sweets = GameObject.Find ("Result").transform.FindChild ("Sweets").GetComponent("UIWidget") as UIWidget;
		question = GameObject.Find ("Result").transform.FindChild ("Question").GetComponent("UIWidget") as UIWidget;

		result_flag = false;
		//お菓子作るボタン　グレーアウト
		Change_makesweetsbutton (false);
		Change_result (0);
		
		
		canmake_flag = false;
		made_flag = false;

		u = SingletonMonoBehaviour<UserData>.Instance;
		tutorialFinger = tutorialWindow.transform.FindChild("Finger").gameObject;
		tutorialFinger.SetActive(false);
		tutorialText = tutorialWindow.transform.FindChild("TutorialText").gameObject;
		tutorialWindow.SetActive(false);

		Mask.SetActive (false);
		Mask_Result.SetActive (false);

		//得意げタンバリン残り回数表示
		GameObject tambourine = GameObject.Find ("TambourineCount");
		if (u.TambourineCount > 0) {
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				tambourine.transform.FindChild ("NumLabel").GetComponent<UILabel> ().text = "残り:" + u.TambourineCount;
			} else {
				tambourine.transform.FindChild ("NumLabel").GetComponent<UILabel> ().text = "Remaining:" + u.TambourineCount;
			}
			tambourine.SetActive (true);
		} else {
			tambourine.SetActive (false);
		}

		//mstレシピ
		m_recipe_list = DataManager.GetDataWithLabel ("m_recipe");

		u_useingredient1_list = EncryptedPlayerPrefs.GetIntArray (keyPrefix + "UseIngredient_1");
		u_useingredient2_list = EncryptedPlayerPrefs.GetIntArray (keyPrefix + "UseIngredient_2");

		u_recipeflag_list = EncryptedPlayerPrefs.GetIntArray (keyPrefix + "RecipeFlags");
		// Saved arrays shorter than the table are padded with zeros and saved back, so indexing by
		// table row stays in range; for example, 20 saved flags with 25 recipes gain five zero
		// entries.
		if (u_recipeflag_list.Length < m_recipe_list.Count) {
			int[] flagBuff = new int[m_recipe_list.Count];
			Array.Copy(u_recipeflag_list,flagBuff,u_recipeflag_list.Length);
			u_recipeflag_list = flagBuff;
			EncryptedPlayerPrefs.SetIntArray (keyPrefix + "RecipeFlags", u_recipeflag_list);
			EncryptedPlayerPrefs.Save ();
		}

		//mst素材
		List<Dictionary<string,string>> m_ingredient_list = DataManager.GetDataWithLabel ("m_ingredient");
		
		// Tutorial stage 3 replaces the stock with a fixed array of two each at indexes 0 and 6.
		// This array is never saved, because MakeSweets saves stock only when TutorialId is above
		// 3.
		if (u.TutorialId == 3 ) {
			int[] tutorialArray = new int[m_ingredient_list.Count];
			tutorialArray[0] = 2;
			tutorialArray[6] = 2;
			u_ingredient_list = tutorialArray;
		} else {
			u_ingredient_list = EncryptedPlayerPrefs.GetIntArray (keyPrefix + "IngredientIds");
			//取得済み配列長をデータの長さの合わせて作りなおす
			if (u_ingredient_list.Length < m_ingredient_list.Count) {
				int[] tempArray = new int[m_ingredient_list.Count];
				Array.Copy(u_ingredient_list,tempArray,u_ingredient_list.Length);
				u_ingredient_list = tempArray;
				//save
				EncryptedPlayerPrefs.SetIntArray (keyPrefix + "IngredientIds", u_ingredient_list);
				EncryptedPlayerPrefs.Save ();
			}
		}

		GameObject furnitureBox = GameObject.Find ("Furniture");

		float posX = -5.2f;
		float posY = -3.7f;
		int materialCount = 0;// 所持種類数カウント
		for (int i = 0; i < u_ingredient_list.Length; i++) {

			// Only owned ingredients get a tile; the tile keeps the table id, the array index and
			// the count.
			if (u_ingredient_list [i] > 0) {
				GameObject box = NGUITools.AddChild (furnitureBox, IngredientWindowPrefab);
				Ingredients boxScript = box.GetComponent<Ingredients> ();
				boxScript.id = m_ingredient_list [i] ["id"];
				boxScript.key = i;
				boxScript.num = u_ingredient_list [i];

				//所持数
				UILabel label = box.transform.FindChild ("NumLabel").GetComponent<UILabel> ();
				if (u_ingredient_list [i] > 999) {
					label.text = "999+";
				} else {
					label.text = u_ingredient_list [i].ToString ();
				}

				// Tiles whose running count falls on the current page (counts 0 to 9 at startup)
				// are placed; the rest are parked at (10, 0), the spot Change_ingredients also
				// uses for hidden tiles.
				if (ingredient_limit * (ingredient_offset - 1) <= materialCount && materialCount < ingredient_limit * ingredient_offset) {

					// posX starts at -5.2, so the first tile lands on -3.5 and later ones on -1.8
					// and so on up to 3.3. At count 5, x resets to -3.5 and the row drops from
					// -3.7 to -5.7.
					posX = posX + 1.7f;
					if (materialCount % (ingredient_limit / 2) == 0 && materialCount > 0) {
						posX = -3.5f;
						posY = posY - 2f;
					}
					box.transform.position = new Vector2 (posX, posY);
				} else {
					box.transform.position = new Vector2 (10f, 0);
				}

				//画像
				//ファイル番号
				int file_id = (int)Math.Ceiling ((double)(int.Parse (m_ingredient_list [i] ["id"]) + 1) / 9f);
				string file_name = "material_" + file_id;
				string sp_name = file_name + "_" + (int.Parse (m_ingredient_list [i] ["id"]) - (file_id - 1) * 9);
				Sprite resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);

				UI2DSprite temp_sprite = box.GetComponent<UI2DSprite> ();
				temp_sprite.sprite2D = resource_sprite;
				materialCount++;
			}
		}

		//所持種類数よりページ数を計算（小数点切り上げ）する
		ingredient_max_page = (int)Math.Ceiling((double)materialCount / ingredient_limit);

		//Sweets
		m_sweets_list = DataManager.GetDataWithLabel ("m_sweets");
		//取得済みお菓子
		u_sweets_list = EncryptedPlayerPrefs.GetIntArray (keyPrefix + "SweetsIds");
		//取得済み配列長をデータの長さの合わせて作りなおす
		if (u_sweets_list.Length < m_sweets_list.Count) {
			int[] tempArray = new int[m_sweets_list.Count];
			Array.Copy(u_sweets_list,tempArray,u_sweets_list.Length);
			u_sweets_list = tempArray;
			//save
			EncryptedPlayerPrefs.SetIntArray (keyPrefix + "SweetsIds", u_sweets_list);
			EncryptedPlayerPrefs.Save ();


		}
	}
	
	
	/// <summary>
	/// Consumes sweets_recipe_data from Check_makesweets, so it only makes sense after that check
	/// has enabled the button. The button is disabled at once and only turns back on through
	/// Change_makesweetsbutton.
	/// </summary>
	public void MakeSweets(){
		// 素材を消去
		makesweetsbutton.isEnabled = false;
		
		SingletonMonoBehaviour<AudioManager>.Instance.StopBGM ();
		TweenScale scaleTween = GameObject.Find ("MakeSweetsButton").GetComponent<TweenScale> ();
		scaleTween.ResetToBeginning ();
		scaleTween.enabled = false;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("02-3b", 0.8f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("henshin", 0.8f);

		/*ここで作り方を保存する***/
		if (made_flag == false) {
			ArrayList temp1 = new ArrayList ();
			ArrayList temp2 = new ArrayList ();

			//1レコード目だけ追加
			if (u_useingredient1_list.Length == 0) {
				temp1.Insert (0, int.Parse (select1_id));
				temp2.Insert (0, int.Parse (select2_id));
			} else {
				temp1.AddRange (u_useingredient1_list);
				temp1.Add (int.Parse (select1_id));
				temp2.AddRange (u_useingredient2_list);
				temp2.Add (int.Parse (select2_id));
			}
			u_useingredient1_list = (int[])temp1.ToArray (typeof(int));
			u_useingredient2_list = (int[])temp2.ToArray (typeof(int));

			EncryptedPlayerPrefs.SetIntArray (keyPrefix + "UseIngredient_1", u_useingredient1_list);
			EncryptedPlayerPrefs.SetIntArray (keyPrefix + "UseIngredient_2", u_useingredient2_list);
			EncryptedPlayerPrefs.Save ();
		}
		
		bool recipeBook = false;
		//ここでお菓子作る***----
		Random rand = new Random ();
		// Success percentage from the recipe row. The tutorial forces it to 100, and so does any
		// remaining tambourine use, which is spent on every make while uses remain.
		int probability = int.Parse (sweets_recipe_data ["probability"]);
		if (u.TutorialId == 3) {
			tutorialWindow.SetActive (false);
			probability = 100;
		}

		if (u.TambourineCount > 0) {
			probability = 100;
			u.TambourineCount--;
		}

		SingletonMonoBehaviour<MissionData>.Instance.setItem(2,canmake_sweets_id);

		result_flag = false;

		// One roll per batch: rand.Next(100) returns 0 to 99, and a roll above probability fails.
		// With probability 70, rolls 71 to 99 fail; with 100, no roll fails.
		for (int i = 0; i < int.Parse (sweets_recipe_data ["make_num"]); i++) {

			if (probability < rand.Next (100)) {
				//失敗
				u_sweets_list [0] += 1;
			} else {
				
				if (canmake_sweets_id != 0) {
					//成功
					u_sweets_list [canmake_sweets_id] += 1;
					//成功データがあるのでレシピノートに上書き
					result_flag = true;
					//図鑑開放
					if (sweets_recipe_data.ContainsKey ("id") && u_recipeflag_list [int.Parse (sweets_recipe_data ["id"])] == 0) {
						recipeBook = true;
						u_recipeflag_list [int.Parse (sweets_recipe_data ["id"])] = 1;//1回でも作ると図鑑開放っぽい
					}
				}
			}
		}

		EncryptedPlayerPrefs.SetIntArray (keyPrefix + "SweetsIds", u_sweets_list);
		EncryptedPlayerPrefs.Save ();

		if (recipeBook) {
			EncryptedPlayerPrefs.SetIntArray (keyPrefix + "RecipeFlags", u_recipeflag_list);
			EncryptedPlayerPrefs.Save ();
		}

		//素材----
		if (u.TutorialId > 3) {
			//以前のレシピと比較して所持数を増減する
			for (int b = 0; b < u_ingredient_list.Length; b++) {
				if (b == int.Parse (select1_id)) {
					u_ingredient_list [b] = int.Parse (sweets_recipe_data ["after_select_1_num"]);
				} else if (b == int.Parse (select2_id)) {
					u_ingredient_list [b] = int.Parse (sweets_recipe_data ["after_select_2_num"]);
				}
			}
			EncryptedPlayerPrefs.SetIntArray (keyPrefix + "IngredientIds", u_ingredient_list);
			EncryptedPlayerPrefs.Save ();
		}

		//他素材処理
		GameObject[] Ingredients = GameObject.FindGameObjectsWithTag ("Ingredient");
		for (int i = 0; i < Ingredients.Length; i++) {

			Ingredients ingredient = Ingredients [i].GetComponent<Ingredients> ();

			if (ingredient.select == 1) {
				ingredient.SendMessage ("Select1Move");
			}

			if (ingredient.select == 2) {
				ingredient.SendMessage ("Select2Move", canmake_sweets_id);
			}
		}

		// Moving from stage 3 to 4 turns off the tutorial branches in Start, MakeSweets and
		// Update.
		if (u.TutorialId == 3) {
			u.TutorialId = 4;
		}
	}

	/// <summary>
	/// Filling a slot stops and resets its rotation tween; clearing it plays the tween again.
	/// </summary>
	public void Change_select1_flag(bool flag){
		select1_flag = flag;
		TweenRotation rotateTween = GameObject.Find ("Select1").GetComponent<TweenRotation> ();
		if (flag) {
			rotateTween.ResetToBeginning ();
			rotateTween.enabled = false;
		} else {
			rotateTween.PlayForward ();
		}
	}
	
	public void Change_select2_flag(bool flag){
		select2_flag = flag;
		TweenRotation rotateTween = GameObject.Find ("Select2").GetComponent<TweenRotation> ();
		if (flag) {
			rotateTween.ResetToBeginning ();
			rotateTween.enabled = false;
		} else {
			rotateTween.PlayForward ();
		}
	}
	
	public bool Get_select1_flag(){
		return select1_flag;
	}
	
	public bool Get_select2_flag(){
		return select2_flag;
	}

	/// <summary>
	/// Matches the current pair against each recorded pair in either order, so a recorded (3, 7)
	/// also matches selections 7 and 3.
	/// </summary>
	private void Check_madedata()
	{
		made_flag = false;
		for (int i = 0; i < u_useingredient1_list.Length; i++) {

			if (u_useingredient1_list [i] == int.Parse (select1_id) && u_useingredient2_list [i] == int.Parse (select2_id)) {
				made_flag = true;
			}else if(u_useingredient2_list [i] == int.Parse (select1_id) && u_useingredient1_list [i] == int.Parse (select2_id))
			{
				made_flag = true;
			}
		}
	}
	
	private void Check_makesweets()
	{
		// Runs first so made_flag is set before Change_makesweetsbutton picks the result image.
		Check_madedata ();

		List<Dictionary<string,string>> match_recipe = new List<Dictionary<string,string>>();

		foreach(Dictionary<string,string> data in m_recipe_list){
			int data_select1_num = int.Parse(data["ingredient_num_1"]);
			int data_select2_num = int.Parse(data["ingredient_num_2"]);
			int match_num = 0;
			int after_num1 = 0;
			int after_num2 = 0;
			// A row matches when its two ingredient ids equal the selections in either order and
			// each stock covers its required amount.
			if (data["ingredient_id_1"] == select1_id && data_select1_num <= select1_num){//作れるかチェック
				if (data["ingredient_id_2"] == select2_id && data_select2_num <= select2_num){//作れるかチェック
					
					// Copies the row so the added keys never alter the shared table row.
					Dictionary<string,string> temp = new Dictionary<string,string>(data);

					// The scarcer ingredient limits batches: with stock 7 and 5 and a recipe
					// needing 2 and 3, 7 / 2 = 3 and 5 / 3 = 1, so one batch, leaving 5 and 2.
					match_num = select1_num / data_select1_num;
					if (match_num > select2_num / data_select2_num) {
						match_num = select2_num / data_select2_num;
					}

					after_num1 = select1_num - match_num * data_select1_num;
					after_num2 = select2_num - match_num * data_select2_num;
					
					//その材料でいくつ作成できるか（dataに成功確率も）
					if (!temp.ContainsKey ("make_num")) {
						temp.Add ("make_num", match_num.ToString ());	
					} else {
						temp ["make_num"] = match_num.ToString ();	
					}
					
					//材料1を使ったあとの素材数
					if (!temp.ContainsKey ("after_select_1_num")) {
						temp.Add ("after_select_1_num", after_num1.ToString ());	
					} else {
						temp ["after_select_1_num"] = after_num1.ToString ();	
					}
					
					//材料2を使ったあとの素材数
					if (!temp.ContainsKey ("after_select_2_num")) {
						temp.Add ("after_select_2_num", after_num2.ToString ());	
					} else {
						temp ["after_select_2_num"] = after_num2.ToString ();	
					}
					
					match_recipe.Add (temp);
					canmake_flag = true;
				}
			}else if (data["ingredient_id_2"] == select1_id && data_select2_num <= select1_num){
				if (data["ingredient_id_1"] == select2_id && data_select1_num <= select2_num){

					Dictionary<string,string> temp = new Dictionary<string,string>(data);

					match_num = select1_num / data_select2_num;
					if (match_num > select2_num / data_select1_num) {
						match_num = select2_num / data_select1_num;
					}

					after_num1 = select1_num - match_num * data_select2_num;
					after_num2 = select2_num - match_num * data_select1_num;
					
					//数
					if (!temp.ContainsKey ("make_num")) {
						temp.Add ("make_num", match_num.ToString ());	
					} else {
						temp ["make_num"] = match_num.ToString ();	
					}
					
					//材料1を使ったあとの素材数
					if (!temp.ContainsKey ("after_select_1_num")) {
						temp.Add ("after_select_1_num", after_num1.ToString ());	
					} else {
						temp ["after_select_1_num"] = after_num1.ToString ();	
					}
					
					//材料2を使ったあとの素材数
					if (!temp.ContainsKey ("after_select_2_num")) {
						temp.Add ("after_select_2_num", after_num2.ToString ());	
					} else {
						temp ["after_select_2_num"] = after_num2.ToString ();	
					}

					match_recipe.Add (temp);
					canmake_flag = true;
				}
			}
		}
		
		if (canmake_flag) {

			Random rand = new Random();
			// When several rows match, one is picked at random.
			sweets_recipe_data = match_recipe[rand.Next(match_recipe.Count)];
			canmake_sweets_id = int.Parse(sweets_recipe_data["sweets_id"]);

		} else {
			//作れない場合は失敗して出来た物を作る（カウントすルンルリンをいれとく）
			sweets_recipe_data.Clear();
			if (!sweets_recipe_data.ContainsKey ("sweets_id")) {
				sweets_recipe_data.Add ("sweets_id", "0");	
			} else {
				sweets_recipe_data ["sweets_id"] = "0";	
			}
			if (!sweets_recipe_data.ContainsKey ("ingredient_id_1")) {
				sweets_recipe_data.Add ("ingredient_id_1", select1_id);	
			} else {
				sweets_recipe_data ["ingredient_id_1"] = select1_id;	
			}
			if (!sweets_recipe_data.ContainsKey ("ingredient_num_1")) {
				sweets_recipe_data.Add ("ingredient_num_1", "1");	
			} else {
				sweets_recipe_data ["ingredient_num_1"] = "1";	
			}
			if (!sweets_recipe_data.ContainsKey ("ingredient_id_2")) {
				sweets_recipe_data.Add ("ingredient_id_2", select2_id);	
			} else {
				sweets_recipe_data ["ingredient_id_2"] = select2_id;	
			}
			if (!sweets_recipe_data.ContainsKey ("ingredient_num_2")) {
				sweets_recipe_data.Add ("ingredient_num_2", "1");	
			} else {
				sweets_recipe_data ["ingredient_num_2"] = "1";	
			}
			if (!sweets_recipe_data.ContainsKey ("make_num")) {
				sweets_recipe_data.Add ("make_num", "1");	
			} else {
				sweets_recipe_data ["make_num"] = "1";	
			}
			if (!sweets_recipe_data.ContainsKey ("probability")) {
				sweets_recipe_data.Add ("probability", "0");	
			} else {
				sweets_recipe_data ["probability"] = "0";	
			}
			int temp_select1_num = select1_num - 1;
			if (!sweets_recipe_data.ContainsKey ("after_select_1_num")) {
				sweets_recipe_data.Add ("after_select_1_num", temp_select1_num.ToString());	
			} else {
				sweets_recipe_data ["after_select_1_num"] = temp_select1_num.ToString();	
			}
			int temp_select2_num = select2_num - 1;
			if (!sweets_recipe_data.ContainsKey ("after_select_2_num")) {
				sweets_recipe_data.Add ("after_select_2_num", temp_select2_num.ToString());	
			} else {
				sweets_recipe_data ["after_select_2_num"] = temp_select2_num.ToString();	
			}
			canmake_sweets_id = 0;
			canmake_flag = true;
		}

		Change_makesweetsbutton (canmake_flag);
	}

	//にぎやかいも画面の素材スクロール
	public void Change_ingredients(int offset){

		//ページ数を計算
		ingredient_offset += offset;

		if (ingredient_offset < 1) {
			ingredient_offset = ingredient_max_page;
		} else if (ingredient_offset > ingredient_max_page) {
			ingredient_offset = 1;
		}

		//素材を取得
		GameObject[] Ingredients = GameObject.FindGameObjectsWithTag ("Ingredient");
		
		//コマ送りの計算
		float posX = -3.5f;
		float posY = -3.7f;
		int materialCount = 0;// 現在表示しているコマのログカウント　５個ごとに改行する（yを２つ減らす）
		
		//コマの表示非表示
		for (int i = 0; i < Ingredients.Length; i++) {
			
			Ingredients script = Ingredients[i].GetComponent<Ingredients>();
			
			// Tiles are paged by their place in the tag search result. Every fifth visible tile
			// resets the column and moves down by 2, so x runs -3.5, -1.8, -0.1, 1.6 and 3.3.
			if (ingredient_limit * (ingredient_offset - 1) <= i && i < ingredient_limit * ingredient_offset) {
				
				if (materialCount % (ingredient_limit / 2) == 0 && materialCount > 0) {
					materialCount = 0;
					posY = posY - 2f;
				}
				//表示
				if(script.select == 0)
				{
					Ingredients[i].transform.position = new Vector2 (posX + 1.7f * materialCount, posY);
				}
				script.start_position = new Vector2 (posX + 1.7f * materialCount, posY);
				materialCount++;
				
			} else {
				//非表示
				if(script.select == 0)
				{
					Ingredients[i].transform.position = new Vector2 (10f, 0);
				}
				script.start_position = new Vector2 (10f, 0);
			}
		}
	}
	
	/// <summary>
	/// Sets the button and its scale tween. It then shows the known sweet when made_flag is set and
	/// the question mark otherwise. When the button is disabled, it shows neither and resets
	/// canmake_sweets_id to 0.
	/// </summary>
	private void Change_makesweetsbutton(bool flag)
	{
		makesweetsbutton.isEnabled = flag;
		TweenScale scaleTween = GameObject.Find ("MakeSweetsButton").GetComponent<TweenScale> ();
		int result_type = 2;//0：透明 1：お菓子 2：？
		scaleTween.enabled = flag;
		if (made_flag) {
			//sweets画像作成
			//ファイル番号
			int file_id = (int)Math.Ceiling((double)(canmake_sweets_id + 1) / 9);
			string file_name = "sweets_" + file_id;
			string sp_name = "sweets_1_" + canmake_sweets_id.ToString();
			Sprite resource_sprite = DataManager.GetSprite("Sprites/" + file_name, sp_name);
			UI2DSprite temp_sprite = GameObject.Find("Result").transform.FindChild("Sweets").GetComponent<UI2DSprite>();
			temp_sprite.sprite2D = resource_sprite;
			result_type = 1;
		}
		
		if (flag) {
			scaleTween.PlayForward();
		} else {
			scaleTween.ResetToBeginning();
			result_type = 0;
			canmake_sweets_id = 0;
		}
		Change_result (result_type);
		
	}
	
	/// <summary>
	/// 0 hides both widgets; 1 shows the sweet; 2 shows the question mark.
	/// </summary>
	private void Change_result(int type)
	{
		if (type == 0) {
			question.alpha = 0f;
			sweets.alpha = 0f;
		} else if (type == 1) {
			sweets.alpha = 100f;
			question.alpha = 0f;
		} else if (type == 2) {
			sweets.alpha = 0f;
			question.alpha = 100f;
		}	
	}

	/// <summary>
	/// Clears one slot's id, count and flag, and sends every tile whose select matches back to its
	/// start_position. RecipeButtonControl reaches this private method through SendMessage.
	/// </summary>
	private void Change_Select_Ingredient(int select_num){
		//素材を取得
		GameObject[] Ingredients = GameObject.FindGameObjectsWithTag ("Ingredient");
		
		for (int i = 0; i < Ingredients.Length; i++) {
			
			Ingredients ingredientsClass = Ingredients[i].GetComponent<Ingredients>();
			
			if (select_num == ingredientsClass.select) {
				//素材InitializeAllSelectに共通の処理
				if(select_num == 1){
					select1_id = string.Empty;
					select1_num = 0;
					Change_select1_flag(false);
				}else if(select_num == 2){
					select2_id = string.Empty;
					select2_num = 0;
					Change_select2_flag(false);
				}
				ingredientsClass.select = 0;
				ingredientsClass.transform.position = ingredientsClass.start_position;

			}
		}

	}

	/// <summary>
	/// Shows the first hint and starts the finger loop; tutorialShow keeps Update from calling it
	/// again until the hint ends. The text table loads on first use only.
	/// </summary>
	private void Tutorial3_1()
	{
		tutorialShow = true;
		tutorialWindow.SetActive (true);
		if (!tutorialFinger.activeSelf) {
			tutorialFinger.SetActive(true);
		}
		if(mstTutorialText.Count == 0){
			mstTutorialText = DataManager.GetDataWithLabel("m_tutorial_text");
		}
		tutorialText.transform.FindChild ("Label").GetComponent<UILabel> ().text = mstTutorialText[3]["text"];
		tutorialText.transform.position = new Vector2 (0f,3.5f);
		FingerMove_1();
	}

	/// <summary>
	/// FingerMove_1 and FingerMove_2 each slide the finger along two points. On iTween's
	/// oncomplete, each waits a second and starts the other, looping until Tutorial3_1End stops the
	/// tween.
	/// </summary>
	private void FingerMove_1()
	{
		//check and retrieve ingredient(s)
		Vector3[] paths = new Vector3[2];
		paths[0].Set (-2.5f,-4.5f,0f);
		paths[1].Set (-2.5f,-0.5f,0f); 
		tutorialFinger.transform.position = paths[0];
		iTween.MoveTo(tutorialFinger,iTween.Hash("path",paths,"time",0.5f,"delay",1f,"oncompletetarget",gameObject,"oncomplete","FingerMove_1_2","easeType",iTween.EaseType.linear));
	}

	private IEnumerator FingerMove_1_2()
	{
		yield return new WaitForSeconds(1f);
		FingerMove_2();
	}

	private void FingerMove_2()
	{
		Vector3[] paths = new Vector3[2];
		paths[0].Set (-1f,-4.5f,0f);
		paths[1].Set (4.5f,-0.5f,0f); 
		tutorialFinger.transform.position = paths[0];
		iTween.MoveTo(tutorialFinger,iTween.Hash("path",paths,"time",0.5f,"delay",1f,"oncompletetarget",gameObject,"oncomplete","FingerMove_2_2","easeType",iTween.EaseType.linear));
	}

	private IEnumerator FingerMove_2_2()
	{
		yield return new WaitForSeconds(1f);
		FingerMove_1();
	}

	/// <summary>
	/// Clearing tutorialShow is what lets Update show the second hint in the same frame.
	/// </summary>
	private void Tutorial3_1End()
	{
		iTween.Stop(tutorialFinger);
		tutorialShow = false;
	}

	/// <summary>
	/// Hides the finger and shows the second hint, using text_en unless the system language is
	/// Japanese.
	/// </summary>
	private void Tutorial3_2()
	{
		tutorialFinger.SetActive(false);
		tutorialFinger.transform.position = new Vector2 (10f,0f);
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			tutorialText.transform.FindChild ("Label").GetComponent<UILabel> ().text = mstTutorialText[4]["text"];
		} else {
			tutorialText.transform.FindChild ("Label").GetComponent<UILabel> ().text = mstTutorialText[4]["text_en"];
		}
		tutorialText.transform.position = new Vector2 (0f,-0.5f);
	}


	// Update is called once per frame
	void Update () {

		SingletonMonoBehaviour<AdManager>.Instance.showBannerOnly ();
		
		// With both slots filled in stage 3, the first hint ends before the second shows. The
		// recipe check runs once, because Check_makesweets always leaves canmake_flag true.
		if (select1_flag && select2_flag) {

			//チュートリアル
			if (u.TutorialId == 3 && tutorialShow)
			{
				Tutorial3_1End();
			}
			//チュートリアル
			if (u.TutorialId == 3 && !tutorialShow)
			{
				Tutorial3_2();
			}
			//チェックは処理落ちするので、選ばれたかどうかで判断。ボタンが都度生成されるので参照とかはとれない...
			if (canmake_flag == false) {
				//作り方を確認
				Check_makesweets ();	
			}
			
		} else {
			
			//チュートリアル
			if (u.TutorialId == 3 && !tutorialShow)
			{
				Tutorial3_1();
			}
			// If a slot empties after a check, clearing both flags resets the button and lets the
			// check run again for the next pair.
			if (canmake_flag == true) {
				//材料が揃っていなかったら作るボタン使えないようにする
				canmake_flag = false;	
				made_flag = false;
				Change_makesweetsbutton (false);
			}
		}
	}

}
