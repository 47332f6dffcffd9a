/*
 * Handles a tap on one mission row by opening the mission detail popup. It moves every row tagged
 * "mission" aside, gives the popup this row's id for the receive button, and shows the reward
 * amount and icon. The receive button is enabled only when reward_flag is set, which
 * MissionManager does for achieved missions that have not been received.
 */
using UnityEngine;
using System.Collections.Generic;


public class MissionPrefabControl : MonoBehaviour {

	UI2DSprite target_sprite;
	GameObject gamemanager;
	/// <summary>
	/// Mission id. It is used directly as an index into m_mission_list, so it must equal the row's
	/// position.
	/// </summary>
	public int id;
	/// <summary>
	/// Set by MissionManager when the mission is achieved and its reward has not been taken.
	/// </summary>
	public bool reward_flag;
	List<Dictionary<string, string>> m_mission_list = new List<Dictionary<string, string>> ();

	int file_id;
	string file_name;
	string sp_name;
	
	private UnityEngine.Sprite resource_sprite;


	// Use this for initialization
	public void Start () {
		// The master list is loaded in Start, so the click handler needs Start to have run first.
		m_mission_list = DataManager.GetDataWithLabel ("m_mission");
		gamemanager = GameObject.Find ("GameManager");
	}


	public void Click_MissonButton (){

		GameObject[] missions = GameObject.FindGameObjectsWithTag ("mission");
		GameObject ScrollView = GameObject.Find ("Scroll View");

		foreach (GameObject mission in missions) {
			// Moves every row to a fixed position. The close button reloads the Mission scene,
			// which rebuilds the rows in their normal places.
			Vector3 new_position = new Vector3(10000.0f,2000.0f,0);
			mission.transform.localPosition = new_position;
		}


		GameObject PopUpDetail = GameObject.Find ("PopUpDetail");

		MissionPopupControl mpc = GameObject.Find ("PopUpDetail").GetComponent<MissionPopupControl> ();
		// MissionButtonControl.Click_PopUpDetail_RecieveButton reads this id to decide which
		// reward to pay.
		mpc.id = id;

		UILabel reward_label = PopUpDetail.transform.FindChild("RewardLabel").GetComponent<UILabel>();
		reward_label.text = "×" + m_mission_list [id] ["amount"];

		UIButton this_button = PopUpDetail.transform.FindChild("RecieveButton").GetComponent<UIButton> ();
		// When the flag is false, the button is disabled and also given its disabled sprite, so it
		// looks inactive.
		this_button.enabled = reward_flag;
		if (!reward_flag) {
			UI2DSprite button_sprite = this_button.GetComponent<UI2DSprite> ();
			button_sprite.sprite2D = this_button.disabledSprite2D;
		}


		target_sprite = PopUpDetail.transform.FindChild("DetailFigure").GetComponent<UI2DSprite> ();
		// The icon choice matches the one MissionManager uses for list rows. For example,
		// furniture item 9 gives ceil(10/9) = 2, which is furniture_2_0.
		if(m_mission_list [id] ["reward_type"] == "1"){
			file_name = "main_1";
			sp_name = file_name+ "_15";
			resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
			target_sprite.sprite2D = resource_sprite;
		}else if(m_mission_list [id] ["reward_type"] == "2"){
			file_id = (int)System.Math.Ceiling((int.Parse(m_mission_list [id] ["reward_item_id"]) + 1)/9f);
			file_name = "furniture_"+file_id;
			sp_name = file_name+ "_" + (int.Parse(m_mission_list [id] ["reward_item_id"]) - ((file_id-1)*9f));
			resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
			target_sprite.sprite2D = resource_sprite;
		}else if(m_mission_list [id] ["reward_type"] == "3"){
			file_name = "accounting_items_0";
			sp_name = file_name + "_" + m_mission_list [id] ["reward_item_id"];
			resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
			target_sprite.sprite2D = resource_sprite;
		}else if(m_mission_list [id] ["reward_type"] == "4"){
			file_name = "accounting_items_0";
			sp_name = file_name + "_4";
			resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
			target_sprite.sprite2D = resource_sprite;
		}




		TweenScale open_ts = PopUpDetail.GetComponent<TweenScale>();
		open_ts.enabled = true;
		open_ts.PlayForward();

	}












}
