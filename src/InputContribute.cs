/*
 * Copies the current text of the contribution input into PictureBookManager.input_text, where the
 * Facebook submit reads it.
 */
using UnityEngine;

public class InputContribute : MonoBehaviour {

	public void Input_Change(){
		GameObject GameManager = GameObject.Find ("GameManager");
		PictureBookManager pbm = GameManager.GetComponent<PictureBookManager> ();
		
		// UIInput.current is the input whose change callback is running, so this handler has to be
		// called from that callback.
		pbm.input_text = UIInput.current.value;
	}
	

}
