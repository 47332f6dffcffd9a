/*
 * Handles a click on the pot: it ends tutorial step 2 if that step is active, replaces any playing
 * sound effect, shows only the banner ad, then loads the MakeSweets scene.
 */
using UnityEngine;

public class Tsubo : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Click() {
		if (SingletonMonoBehaviour<UserData>.Instance.TutorialId == 2){
			GameObject.Find("GameManager").GetComponent<RoomManager>().Tutorial1End2();
		}
		SingletonMonoBehaviour<AudioManager>.Instance.StopSE();
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("17-2", 0.8f);
		SingletonMonoBehaviour<AdManager>.Instance.showBannerOnly();
		Application.LoadLevel("MakeSweets");
	}
}
