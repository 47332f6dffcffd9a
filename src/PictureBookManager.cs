/*
 * Sets up the picture book screen. Start pads the saved seen flags to the length of the master
 * metamorphosis list, adds one grid cell per entry, shows the picture for seen entries, disables
 * the button on unseen ones, and writes the seen count. The public fields hold the selected entry
 * and the share texts, which the detail, input and SNS handlers read and write.
 */
using UnityEngine;
using System.Collections.Generic;

public class PictureBookManager : MonoBehaviour {

	/// <summary>
	/// The entry last opened in the detail popup. The transform button copies it into UserData.
	/// </summary>
	public int now_id;

	public GameObject DetailWindowPrefab;
	public string line_text = "line";
	public string twitter_text = "twitter";
	public string facebook_text = "facebook";
	public string input_text = string.Empty;
	/// <summary>
	/// Set by the SNS buttons to "line", "twitter" or "facebook". Click_SubmitButton chooses its
	/// service from this value.
	/// </summary>
	public string sns_type = string.Empty;

	private int[] u_metamorphosis_list;
	public List<Dictionary<string, string>> m_metamorphosis_list = new List<Dictionary<string, string>> ();

	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackAppview("Screen_PictureBook");

		m_metamorphosis_list = DataManager.GetDataWithLabel ("m_metamorphosis");
		u_metamorphosis_list = SingletonMonoBehaviour<UserData>.Instance.PictureBookIds;
		// Padding with zeros marks newly added entries as unseen, and the longer array is saved
		// back so later indexing stays in range.
		if (u_metamorphosis_list.Length < m_metamorphosis_list.Count) {
			int[] tmp = new int[m_metamorphosis_list.Count];
			System.Array.Copy (u_metamorphosis_list, tmp, u_metamorphosis_list.Length);
			u_metamorphosis_list = tmp;
			SingletonMonoBehaviour<UserData>.Instance.PictureBookIds = u_metamorphosis_list;
		}

		GameObject grid = GameObject.Find ("ScrollViewGrid");
		UIGrid sample_grid = grid.GetComponent<UIGrid> ();




		int complete_num = 0;

		for (int i = 0; i < u_metamorphosis_list.Length; i++) {
			GameObject prefab = NGUITools.AddChild(grid, this.DetailWindowPrefab);
			DetailPrefabControl childScript = prefab.GetComponent<DetailPrefabControl> ();
			// The cell gets the master id, which DetailPrefabControl uses as a row index, and its
			// loop position as key.
			int _temp_id = int.Parse(m_metamorphosis_list[i] ["id"]);
			childScript.id = _temp_id;
			childScript.key = i;
			// 変身を体験しているか確認して表示
			if(u_metamorphosis_list[i] == 1){
				complete_num++;
				// Four pictures per sheet. For example, id 4 gives ceil(5/4) = 2, so sheet
				// picture_book_2 and sprite picture_book_1_4.
				int file_id = (int)System.Math.Ceiling((_temp_id + 1)/4f);
				string file_name = "picture_book_" + file_id;
				string sp_name = "picture_book_1_" + m_metamorphosis_list[i]["id"];
				Sprite resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);

				UI2DSprite target_sprite = prefab.transform.FindChild("Figure").GetComponent<UI2DSprite>();
				target_sprite.sprite2D = resource_sprite;
			}else{
				// Unseen entries keep their default look, and their buttons cannot open the detail
				// popup.
				prefab.GetComponent<UIButton>().enabled = false;
			}
		}
		sample_grid.Reposition ();
		
		UILabel comp_label = GameObject.Find("CompleteLabel").GetComponent<UILabel>();
		// For example, "3/12" means three entries seen out of twelve.
		comp_label.text = string.Empty + complete_num + "/" + u_metamorphosis_list.Length;
	}


	public Sprite GetSprite (string fileName, string spriteName)
	{
		// Loads every sprite under the resource path and returns the first with a matching name.
		// Array.Find returns null if none matches.
		Sprite[] sprites = Resources.LoadAll<Sprite> (fileName);
		
		return System.Array.Find (sprites, sprite => sprite.name.Equals (spriteName));
	}
	

	
}
