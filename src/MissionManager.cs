/*
 * Builds the mission list screen. Start creates one hidden row for each master mission and fills
 * in its title, reward amount, progress and reward icon. It marks achieved rows, counts them for
 * the completion percentage, and then applies the saved filter. Change_list re-reads the user
 * progress and shows or hides rows for the "all", "incomplete" or "complete" filter. Row i of the
 * user progress must match row i of the master list, because both are read with the same index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {

	/// <summary>
	/// This is static, so the chosen filter outlives the Mission scene reloads that follow the
	/// receive and close buttons.
	/// </summary>
	public static string now_mission_type = "all";
	private List<Dictionary<string, string>> m_mission_list = new List<Dictionary<string, string>> ();
	/// <summary>
	/// One entry per mission, with AchievementFlg (1 = achieved) and RewardFlg (1 = received), in
	/// the same order as m_mission_list.
	/// </summary>
	private List<Dictionary<string, int>> u_mission_list;


	public GameObject MissionWindowPrefab;
	public GameObject scrollview;
	public GameObject table;

	int file_id;
	string file_name;
	string sp_name;
	
	private UnityEngine.Sprite resource_sprite;
	UI2DSprite target_sprite;
	private UnityEngine.Sprite mission_complete_sprite;
	private UnityEngine.Sprite mission_receive_sprite;
	
	private List<GameObject> mMissionPrefabs = new List<GameObject>();

	void Start () {

		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackAppview("Screen_Mission");

		m_mission_list = DataManager.GetDataWithLabel ("m_mission");
		u_mission_list = SingletonMonoBehaviour<MissionData>.Instance.getUserMissionData();
		
		mission_complete_sprite = DataManager.GetSprite ("Sprites/mission_1", "mission_1_1");

		int complete_num = 0;


		for (int i = 0; i < m_mission_list.Count; i++) {
			GameObject prefab = NGUITools.AddChild(this.table, this.MissionWindowPrefab);
			MissionPrefabControl childScript = prefab.GetComponent<MissionPrefabControl> ();

			// The row keeps the mission's id. Its click handler later uses the id as an index into
			// m_mission.
			childScript.id = int.Parse(m_mission_list[i] ["id"]);
			UIWidget receive_sprite = prefab.transform.FindChild("ReceiveSprite").GetComponent<UIWidget>();
			receive_sprite.alpha = 0;

			UILabel name = prefab.transform.FindChild("MissionName").GetComponent<UILabel>();
			name.text = m_mission_list[i]["title"];
			UILabel num = prefab.transform.FindChild("MissionBonusNum").GetComponent<UILabel>();
			num.text = m_mission_list[i]["amount"];
			UILabel status = prefab.transform.FindChild("MissionStatus").GetComponent<UILabel>();
			// For conditions_id 1 to 3 the target is param_2, and for 8 it is param_1. Any other
			// condition shows no progress text.
			if(int.Parse(m_mission_list[i]["conditions_id"]) <= 3){
				status.text = u_mission_list[i]["AchievementNum"] + "/" + m_mission_list[i]["param_2"];
			}else if(m_mission_list[i]["conditions_id"] == "8"){
				status.text = u_mission_list[i]["AchievementNum"] + "/" + m_mission_list[i]["param_1"];
			} else {
				status.text = string.Empty;
			}

			UILabel amount = prefab.transform.FindChild("MissionBonusNum").GetComponent<UILabel>();
			amount.text = m_mission_list[i]["amount"];

			target_sprite = prefab.transform.FindChild("ItemThumbnail").GetComponent<UI2DSprite> ();
			if(m_mission_list[i] ["reward_type"] == "1"){
				file_name = "main_1";
				sp_name = file_name+ "_15";
				resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
				target_sprite.sprite2D = resource_sprite;
			}else if(m_mission_list[i] ["reward_type"] == "2"){
				// Furniture icons are in sheets of nine. For example, item 10 gives ceil(11/9) =
				// 2, so sheet furniture_2 and sprite furniture_2_1. Item 8 gives furniture_1_8.
				file_id = (int)System.Math.Ceiling((int.Parse(m_mission_list[i] ["reward_item_id"]) + 1)/9f);
				file_name = "furniture_"+file_id;
				sp_name = file_name+ "_" + (int.Parse(m_mission_list[i] ["reward_item_id"]) - ((file_id-1)*9f));
				resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
				target_sprite.sprite2D = resource_sprite;
			}else if(m_mission_list[i] ["reward_type"] == "3"){
				file_name = "accounting_items_0";
				sp_name = file_name + "_" + m_mission_list[i] ["reward_item_id"];
				resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
				target_sprite.sprite2D = resource_sprite;
			}else if(m_mission_list[i] ["reward_type"] == "4"){
				file_name = "accounting_items_0";
				sp_name = file_name + "_4";
				resource_sprite = DataManager.GetSprite ("Sprites/" + file_name, sp_name);
				target_sprite.sprite2D = resource_sprite;
			}

			// An achieved mission counts toward the percentage. It can still be received only when
			// RewardFlg is 0, which is what enables the popup's receive button.
			if(u_mission_list[i]["AchievementFlg"] == 1){
				complete_num++;
				target_sprite = prefab.GetComponent<UI2DSprite> ();
				target_sprite.sprite2D = mission_complete_sprite;
				if(u_mission_list[i]["RewardFlg"] == 0){
					childScript.reward_flag = true;
				} else if(u_mission_list[i]["RewardFlg"] == 1){
					// ReceiveSprite starts at alpha 0, so this shows the received mark.
					receive_sprite.alpha = 100;
				}
			}


			mMissionPrefabs.Add (prefab);
			// All rows start hidden, and Change_list decides which ones to show.
			prefab.SetActive (false);
		}

		UILabel percent_label = GameObject.Find("PercentLabel").GetComponent<UILabel>();
		// Rounds up. For example, 3 of 7 achieved gives ceil(42.86) = 43%.
		int percent = (int)System.Math.Ceiling(complete_num * 100f/m_mission_list.Count);
		percent_label.text = percent + "%";

		Change_list (now_mission_type);
	}
	
	/// <summary>
	/// A null type keeps the stored filter. The show and hide branches compare the argument itself.
	/// </summary>
	public void Change_list(string type = null){
	
		int i = 0;
		if (type != null) {
			now_mission_type = type;
		}
		// Progress is re-read here, so rows reflect MissionData as it is at the time of the call.
		u_mission_list = SingletonMonoBehaviour<MissionData>.Instance.getUserMissionData();
		// Achieved rows get this sprite, which replaces the one that Start set.
		mission_complete_sprite = DataManager.GetSprite ("Sprites/mission_1", "mission_1_2");
		mission_receive_sprite = DataManager.GetSprite ("Sprites/mission_1", "mission_1_0");
		foreach (GameObject prefab in mMissionPrefabs) {
			if(type == "incomplete"){	
				// Incomplete shows rows whose AchievementFlg is 0 and leaves their sprites as they
				// are.
				if(u_mission_list[i]["AchievementFlg"] == 0){
					prefab.SetActive(true);
				}else{
					prefab.SetActive(false);
				}
			} else if(type == "complete"){
				if(u_mission_list[i]["AchievementFlg"] == 1){	
					target_sprite = prefab.GetComponent<UI2DSprite> ();
					target_sprite.sprite2D = mission_complete_sprite;
					
					if(u_mission_list[i]["RewardFlg"] == 1){
						UIWidget receive_sprite = prefab.transform.FindChild("ReceiveSprite").GetComponent<UIWidget>();
						receive_sprite.alpha = 100;
					}else{
						prefab.GetComponent<MissionPrefabControl>().reward_flag = true;
					}
					prefab.SetActive(true);
				}else{
					prefab.SetActive(false);
				}
			} else if(type == "all"){			
				if(u_mission_list[i]["AchievementFlg"] == 1){	
					target_sprite = prefab.GetComponent<UI2DSprite> ();
					target_sprite.sprite2D = mission_complete_sprite;
					
					if(u_mission_list[i]["RewardFlg"] == 1){
						UIWidget receive_sprite = prefab.transform.FindChild("ReceiveSprite").GetComponent<UIWidget>();
						receive_sprite.alpha = 100;
					}else{
						prefab.GetComponent<MissionPrefabControl>().reward_flag = true;
					}
				}
				// Under "all", every row is shown, and only achieved rows are restyled.
				prefab.SetActive(true);
			}
			i++;
		}
		// The table is repositioned and the scroll view reset after the visibility changes, so
		// hidden rows leave no gaps and the view starts at the top.
		table.GetComponent<UITable> ().Reposition ();
		scrollview.GetComponent<UIScrollView>().ResetPosition();
	}
	

}
