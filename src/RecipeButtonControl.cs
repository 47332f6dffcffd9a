/*
 * Builds a scrollable list of the recipes the player has made, from the same saved recipe flags
 * and stock that MakeSweetsManager writes under "User_". Each entry shows the sweet's name and
 * sprite, both ingredient sprites and amounts, and passes ids and current stock to its
 * SweetsButtonControl. Click clears the manager's selection slots and opens the recipe popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RecipeButtonControl : MonoBehaviour
{
	
	public GameObject SweetsButtonWindowPrefab;

	private List<Dictionary<string, string>> m_recipe_list = new List<Dictionary<string, string>> ();
	private List<Dictionary<string, string>> m_sweets_list = new List<Dictionary<string, string>> ();
	private int[] u_maderecipe_list; //ID順のレシピ作成済みフラグリスト
	private int[] u_ingredient_list; //ID順のアイテム所持数リスト
	private GameObject scrollview;
	private UIScrollView ui_scrollview;

	private int file_id;
	private string file_name;
	private string sp_name;
	private Sprite resource_sprite;
	private UI2DSprite target_sprite;
	
	private void Start ()
	{
		scrollview = GameObject.Find ("RecipeScrollView");
		ui_scrollview = scrollview.GetComponent<UIScrollView> ();

		//mstレシピ
		m_recipe_list = DataManager.GetDataWithLabel ("m_recipe");
		//u型レシピ
		u_maderecipe_list = EncryptedPlayerPrefs.GetIntArray ("User_RecipeFlags");//保存されているデータを取得して使っていく
		//取得済み配列長をデータの長さの合わせて作りなおす
		if (u_maderecipe_list.Length < m_recipe_list.Count) {
			int[] flagBuff = new int[m_recipe_list.Count];
			Array.Copy(u_maderecipe_list,flagBuff,u_maderecipe_list.Length);
			u_maderecipe_list = flagBuff;
			EncryptedPlayerPrefs.SetIntArray ("User_RecipeFlags", u_maderecipe_list);
			EncryptedPlayerPrefs.Save ();
		}

		//mstお菓子
		m_sweets_list = DataManager.GetDataWithLabel ("m_sweets");
		//ユーザアイテム（材料所持数）

		u_ingredient_list = EncryptedPlayerPrefs.GetIntArray ("User_IngredientIds");//保存されているデータを取得して使っていく
		
		
		// posY starts at 4000 and drops by 2000 before each entry, so the first made recipe sits
		// at 2000, the next at 0, then -2000.
		float posY = 4000f;
		for (int i = 0; i < m_recipe_list.Count; i++) {
			
			//レシピを作ったことがあるか確認
			if (u_maderecipe_list [i] == 1) {
				GameObject box = NGUITools.AddChild (scrollview, SweetsButtonWindowPrefab);
				SweetsButtonControl sweetsControl = box.GetComponent<SweetsButtonControl> ();

				sweetsControl.recipe_id = m_recipe_list [i] ["id"];
				sweetsControl.ingredient_id_1 = m_recipe_list [i] ["ingredient_id_1"];
				sweetsControl.ingredient_num_1 = u_ingredient_list [int.Parse (m_recipe_list [i] ["ingredient_id_1"])];
				sweetsControl.ingredient_id_2 = m_recipe_list [i] ["ingredient_id_2"];
				sweetsControl.ingredient_num_2 = u_ingredient_list [int.Parse (m_recipe_list [i] ["ingredient_id_2"])];

				//name
				UILabel SweetsNameLabel = box.transform.FindChild ("NameLabel").GetComponent<UILabel> ();
				// The recipe's sweets_id serves as a row index into the sweets table.
				SweetsNameLabel.text = m_sweets_list [int.Parse (m_recipe_list [i] ["sweets_id"])] ["name"];
				
				//ingredient1
				UILabel ingredient1NumLabel = box.transform.FindChild ("Ingredient1Label").GetComponent<UILabel> ();
				ingredient1NumLabel.text = "×" + m_recipe_list [i] ["ingredient_num_1"];
				
				//ingredient2
				UILabel ingredient2NumLabel = box.transform.FindChild ("Ingredient2Label").GetComponent<UILabel> ();
				ingredient2NumLabel.text = "×" + m_recipe_list [i] ["ingredient_num_2"];
				
				//sweetsimage------
				//ファイル番号
				file_id = (int)Math.Ceiling ((double)(int.Parse (m_recipe_list [i] ["sweets_id"]) + 1) / 9);
				file_name = "sweets_" + file_id;
				sp_name = "sweets_1_" + m_recipe_list [i] ["sweets_id"];
				resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
				
				target_sprite = box.transform.FindChild ("SweetsSprite").GetComponent<UI2DSprite> ();
				target_sprite.sprite2D = resource_sprite;
				
				//ingredient1image------
				file_id = (int)Math.Ceiling ((double)(int.Parse (m_recipe_list [i] ["ingredient_id_1"]) + 1) / 9f);
				file_name = "material_" + file_id;
				sp_name = file_name + "_" + (int.Parse (m_recipe_list [i] ["ingredient_id_1"]) - (file_id - 1) * 9);
				resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
				
				target_sprite = box.transform.FindChild ("Ingredient1Sprite").GetComponent<UI2DSprite> ();
				target_sprite.sprite2D = resource_sprite;
				
				//ingredient2image------
				file_id = (int)Math.Ceiling ((double)(int.Parse (m_recipe_list [i] ["ingredient_id_2"]) + 1) / 9f);
				file_name = "material_" + file_id;
				sp_name = file_name + "_" + (int.Parse (m_recipe_list [i] ["ingredient_id_2"]) - (file_id - 1) * 9);
				resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
				
				target_sprite = box.transform.FindChild ("Ingredient2Sprite").GetComponent<UI2DSprite> ();
				target_sprite.sprite2D = resource_sprite;
				
				posY = posY - 2000f;
				
				box.transform.localPosition = new Vector3 (0, posY, 0);
				
				//足りなかったら作れないので、選択肢にすら出さないようにする
				//材料足りているかな
				if (sweetsControl.ingredient_num_1 < int.Parse (m_recipe_list [i] ["ingredient_num_1"]) || sweetsControl.ingredient_num_2 < int.Parse (m_recipe_list [i] ["ingredient_num_2"])) {
					UIButton btn = box.GetComponent<UIButton> ();
					btn.enabled = false;
					box.GetComponent<UI2DSprite> ().sprite2D = btn.disabledSprite2D;
				}
			}
		}
		
		//最初に戻す
		ui_scrollview.ResetPosition ();
		
	}
	
	public void Click ()
	{
		//ゲームマネージャー取ってくる
		GameObject ManagerObj = GameObject.Find ("GameManager");
		MakeSweetsManager manager = ManagerObj.GetComponent<MakeSweetsManager> ();
		// The mask comes up first, then each filled slot is cleared through SendMessage so the
		// manager's private Change_Select_Ingredient runs.
		manager.Mask.SetActive (true);
		//一端各素材を1にして作り方を解除しておく
		if (manager.select1_flag == true) {
			ManagerObj.SendMessage ("Change_Select_Ingredient", 1);
		}
		if (manager.select2_flag == true) {
			ManagerObj.SendMessage ("Change_Select_Ingredient", 2);
		}
		
		ui_scrollview.ResetPosition ();
		
		// Plays the popup's scale tween forward to open it.
		TweenScale scaler = GameObject.Find("PopUpRecipe").GetComponent<TweenScale>();//tweenをたたく
		scaler.enabled = true;
		scaler. PlayForward();
	}
}
