/*
 * Applies a chosen recipe in the sweets screen. Each object tagged Ingredient is put in slot 1 or
 * slot 2 if its id matches one of the recipe's ingredients, and MakeSweetsManager is given that id
 * and count. Any other ingredient returns to its start position. The recipe popup then closes, the
 * mask hides, and GameManager is told to refresh the ingredients.
 */
using UnityEngine;

public class SweetsButtonControl : MonoBehaviour {
	public string recipe_id = string.Empty;
	public string ingredient_id_1 = string.Empty;
	public string ingredient_id_2 = string.Empty;
	public int ingredient_num_1;
	public int ingredient_num_2;
	Vector3 select1_position;
	Vector3 select2_position;

	// Use this for initialization
	public void Start () {
		// The slot positions are cached in Start, so Select1 and Select2 must exist when this
		// object starts.
		select1_position = GameObject.Find ("Select1").transform.position;
		select2_position = GameObject.Find ("Select2").transform.position;
	}
	
	public void Click () {

		GameObject gamemanager = GameObject.Find ("GameManager");
		MakeSweetsManager msm = gamemanager.GetComponent<MakeSweetsManager> ();

		GameObject[] ingredients = GameObject.FindGameObjectsWithTag ("Ingredient");
		for(int i=0;i<ingredients.Length;i++){

			Ingredients ig = ingredients[i].GetComponent<Ingredients>();

			// The first match is checked first. If both recipe ids are equal, every match goes to
			// slot 1.
			if(ig.id == ingredient_id_1){
				msm.select1_id = ingredient_id_1;
				msm.select1_num = ingredient_num_1;
				ingredients[i].transform.position = select1_position;
				ig.select = 1;
				// SendMessage runs Change_select1_flag on all components of GameManager that
				// define it.
				gamemanager.SendMessage("Change_select1_flag",true);
			}else if(ig.id == ingredient_id_2){
				msm.select2_id = ingredient_id_2;
				msm.select2_num = ingredient_num_2;
				ingredients[i].transform.position = select2_position;
				ig.select = 2;
				gamemanager.SendMessage("Change_select2_flag",true);
			} else {
				// Clearing select and restoring start_position undoes any earlier placement of
				// this ingredient.
				ig.select = 0;
				ingredients[i].transform.position = ig.start_position;
			}
		}

		TweenScale ts = GameObject.Find ("PopUpRecipe").GetComponent<TweenScale>();
		ts.PlayReverse ();
		msm.Mask.SetActive (false);

		gamemanager.SendMessage ("Change_ingredients", 0);


	}
}
