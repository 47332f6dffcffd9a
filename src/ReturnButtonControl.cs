/*
 * Button handlers: one loads the "Room" scene, and the other two page the ingredient tiles forward
 * or back through the manager's wrapping Change_ingredients.
 */
using UnityEngine;

public class ReturnButtonControl : MonoBehaviour {

	public void Click()
	{
		Application.LoadLevel("Room");
	}

	public void Click_NextButton()
	{
		GameObject ManagerObj = GameObject.Find ("GameManager");
		ManagerObj.SendMessage ("Change_ingredients",1);
	}

	public void Click_PrevButton()
	{
		GameObject ManagerObj = GameObject.Find ("GameManager");
		ManagerObj.SendMessage ("Change_ingredients",-1);
	}
}
