/*
 * Button handlers for the picture book screen. The close buttons shrink the detail or input popup
 * by playing its scale tween in reverse. The transform button saves the chosen entry to user data
 * and loads the Room scene.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void Click_PopUpDetail_CloseButton () {
		GameObject grid = GameObject.Find ("ScrollViewGrid");
		// Sets x back to -2400 and keeps y, undoing the move to x 10000 that Click_DetailButton
		// makes when the popup opens.
		grid.transform.localPosition = new Vector3(-2400,grid.transform.localPosition.y,0);


		TweenScale close_ts = GameObject.Find("PopUpDetail").GetComponent<TweenScale>();
		// The tween is enabled before PlayReverse so it also runs when it has been switched off.
		close_ts.enabled = true;
		close_ts.PlayReverse();
		
	}

	public void Click_PopUpDetail_TransformButton () {
		GameObject GameManager = GameObject.Find ("GameManager");
		PictureBookManager pbm = GameManager.GetComponent<PictureBookManager> ();
		// now_id holds the entry last opened by DetailPrefabControl.Click_DetailButton, so this
		// button transforms into that entry.
		SingletonMonoBehaviour<UserData>.Instance.AkubiMetamorphosisToId = pbm.now_id;
		
		Application.LoadLevel ("Room");
	}

	public void Click_InputContribute_CloseButton () {

		TweenScale close_ts = GameObject.Find("InputContribute").GetComponent<TweenScale>();
		close_ts.enabled = true;
		close_ts.PlayReverse();
	}
}
