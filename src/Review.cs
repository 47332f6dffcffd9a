/*
 * Shows a review prompt at most once per app run; ReviewCount counts down across runs, and the
 * popup opens only when it reaches zero.
 */
using UnityEngine;

public class Review : MonoBehaviour {

	public GameObject reviewPopup;
	/// <summary>
	/// Static, so it stays false for every later Review instance until the app restarts.
	/// </summary>
	public static bool popup_flag = true;//レビュー確認を1回のみ行うフラグ
	UserData user_data_instance;

	void Start () {
		reviewPopup.SetActive (false);

		user_data_instance = SingletonMonoBehaviour<UserData> .Instance;

		if (popup_flag == true) {

			// A count of 3 or more, such as the 10 set after reviewing, is never decremented, so
			// the prompt stops.
			if (user_data_instance.ReviewCount < 3 && user_data_instance.ReviewCount > 0) {
				user_data_instance.ReviewCount--;
			} else if (user_data_instance.ReviewCount == 0) {
				reviewPopup.transform.FindChild ("ReviewPopupLabel").GetComponent<UILabel> ().text = Localization.Get ("review text").Replace ("|", "\n");
				reviewPopup.SetActive (true);
			}

			popup_flag = false;
		}
	}

	public void Click_Review()
	{
		Application.OpenURL ("market://details?id=jp.example.app");
		user_data_instance.ReviewCount = 10;
		reviewPopup.SetActive (false);
	}

	public void Click_Later()
	{
		// From 2 the count falls to 1, then 0, so the prompt returns on the third run.
		user_data_instance.ReviewCount = 2;
		reviewPopup.SetActive (false);
	}
}
