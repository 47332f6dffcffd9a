/*
 * Button handlers for the mission screen. The filter buttons ask the GameManager object to rebuild
 * the list. The receive button pays out the mission's reward into user data or saved prefs, marks
 * the reward as taken, and reloads the Mission scene so the list is rebuilt. The mission id comes
 * from the popup's MissionPopupControl, which MissionPrefabControl fills in.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionButtonControl : MonoBehaviour {

	GameObject gamemanager;
	
	// Use this for initialization
	void Start () {
		gamemanager = GameObject.Find ("GameManager");
	}
	
	public void Click_AllButton () {
		// SendMessage calls Change_list on every component of GameManager that has it. The string
		// becomes the filter stored in MissionManager.now_mission_type.
		gamemanager.SendMessage ("Change_list", "all");
	}


	public void Click_IncompleteButton () {
		gamemanager.SendMessage ("Change_list", "incomplete");
	}

	public void Click_CompleteButton () {
		gamemanager.SendMessage ("Change_list", "complete");
	}


	public void Click_PopUpDetail_CloseButton () {
		// Reloading the scene rebuilds the list in its normal layout and keeps the chosen filter
		// in the static field.
		Application.LoadLevel ("Mission");
		
	}


	public void Click_PopUpDetail_RecieveButton () {

		UIButton this_button = GameObject.Find ("PopUpDetail").transform.FindChild ("RecieveButton").GetComponent<UIButton> ();
		// The button is disabled and shows its disabled sprite first, so a second tap cannot pay
		// the same reward again.
		this_button.enabled = false;
		UI2DSprite target_sprite = this_button.GetComponent<UI2DSprite> ();
		target_sprite.sprite2D = this_button.disabledSprite2D;

		int id = GameObject.Find ("PopUpDetail").GetComponent<MissionPopupControl> ().id;

		// The id is used as a row index here, so mission ids must equal their row position in
		// m_mission.
		List<Dictionary<string, string>> mission_list = DataManager.GetDataWithLabel ("m_mission");

		if (mission_list [id] ["reward_type"] == "1") {
			// Reward type 1 adds the amount to Coin. The new total is then passed to MissionData
			// under 8, the same number that MissionManager treats as a conditions_id shown against
			// param_1.
			SingletonMonoBehaviour<UserData>.Instance.Coin += int.Parse (mission_list [id] ["amount"]);
			SingletonMonoBehaviour<MissionData>.Instance.setItem(8,SingletonMonoBehaviour<UserData>.Instance.Coin);
		}
		// 家具
		else if (mission_list [id] ["reward_type"] == "2") {
			int reward_item_id = int.Parse (mission_list [id] ["reward_item_id"]);
			int[] u_furniture_list = EncryptedPlayerPrefs.GetIntArray ("User_ItemIds");
			// The saved array is widened so that reward_item_id fits; its values are kept.
			if (u_furniture_list.Length <= reward_item_id) {
				int[] tmp = new int[reward_item_id + 1];
				System.Array.Copy (u_furniture_list, tmp, u_furniture_list.Length);
				u_furniture_list = tmp;
			}
			// A value of 1 at the furniture id marks that item as owned.
			u_furniture_list [reward_item_id] = 1;
			EncryptedPlayerPrefs.SetIntArray ("User_ItemIds", u_furniture_list);
			EncryptedPlayerPrefs.Save ();
		}
		else if (mission_list [id] ["reward_type"] == "3") {
			List<Dictionary<string, string>> items = DataManager.GetDataWithLabel ("m_charges_item");
			int[] u_item_list = EncryptedPlayerPrefs.GetIntArray ("User_ChagesItemIds");
			// The saved counts are first widened to the number of chargeable items, with zeros for
			// new slots, so that indexing by reward_item_id stays in range.
			if (u_item_list.Length < items.Count) {
				int[] tmp = new int[items.Count];
				System.Array.Copy (u_item_list, tmp, u_item_list.Length);
				u_item_list = tmp;
				EncryptedPlayerPrefs.SetIntArray ("User_ChagesItemIds", u_item_list);
				EncryptedPlayerPrefs.Save ();
			}
			int reward_item_id = int.Parse (mission_list [id] ["reward_item_id"]);
			// Counts add up. For example, a stored 2 with amount "3" becomes 5.
			u_item_list [reward_item_id] += int.Parse (mission_list [id] ["amount"]);
			EncryptedPlayerPrefs.SetIntArray ("User_ChagesItemIds", u_item_list);
			EncryptedPlayerPrefs.Save ();
		}
		// チケット
		else if (mission_list [id] ["reward_type"] == "4") {
			SingletonMonoBehaviour<UserData>.Instance.Ticket += int.Parse (mission_list [id] ["amount"]);

		}
		// This runs for every reward type, including types with no matching branch, which pay
		// nothing.
		SingletonMonoBehaviour<MissionData>.Instance.getReward (id);
		


		Application.LoadLevel ("Mission");
	}










}
