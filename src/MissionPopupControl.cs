using UnityEngine;

/// <summary>
/// Holds the mission id shown in the detail popup for the claim button.
/// </summary>
public class MissionPopupControl : MonoBehaviour {

	public int id;


	// Use this for initialization
	void Start () {
	}
	

}
