/*
 * Fills the picture book detail popup for one entry and opens it. It shifts the grid aside, takes
 * the entry's master row from PictureBookManager, loads its picture, writes the name and
 * description, and stores the entry id and its sns_details text on the manager so the transform
 * and share buttons can use them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailPrefabControl : MonoBehaviour {

	public int id;
	public int key;
	private Dictionary<string, string> metamorphosis_data = new Dictionary<string, string> ();

	// Use this for initialization
	void Start () {
	}
	

	public void Click_DetailButton(){

		GameObject ScrollView = GameObject.Find ("ScrollViewGrid");
		ScrollView.transform.localPosition
			= new Vector3(10000,ScrollView.transform.localPosition.y,0);

		GameObject PopUpDetail = GameObject.Find ("PopUpDetail");

		GameObject GameManager = GameObject.Find ("GameManager");
		PictureBookManager pbm = GameManager.GetComponent<PictureBookManager> ();
		// The id is used as a row index, so metamorphosis ids must match their 0-based position in
		// the master list.
		metamorphosis_data = pbm.m_metamorphosis_list [id];

		
		// Each sheet holds four pictures. For example, ids 0 to 3 give picture_book_1, and id 5
		// gives ceil(6/4) = 2, which is picture_book_2.
		int file_id = (int)System.Math.Ceiling((id + 1)/4f);
		string file_name = "picture_book_" + file_id;
		string sp_name = "picture_book_1_" + id;
		Sprite resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);

		UI2DSprite target_sprite = PopUpDetail.transform.FindChild("DetailFigure").gameObject.GetComponent<UI2DSprite>();
		target_sprite.sprite2D = resource_sprite;

		
		UILabel name = PopUpDetail.transform.FindChild("NameLabel").gameObject.GetComponent<UILabel>();
		name.text = metamorphosis_data["name"];
		UILabel target_label = PopUpDetail.transform.FindChild("DiscriptionLabel").gameObject.GetComponent<UILabel>();
		target_label.text = metamorphosis_data["picture_book_details"];


		pbm.now_id = id;
		// All three share texts start as the same sns_details string. The SNS buttons replace "|"
		// in it with line breaks.
		pbm.line_text = metamorphosis_data["sns_details"];
		pbm.twitter_text = metamorphosis_data["sns_details"];
		pbm.facebook_text = metamorphosis_data["sns_details"];

		TweenScale open_ts = PopUpDetail.GetComponent<TweenScale>();
		open_ts.enabled = true;
		open_ts.PlayForward();

	}






	
}
