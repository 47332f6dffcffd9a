using System.Collections;
using UnityEngine;

/// <summary>
/// An owned ingredient's box on the MakeSweets screen. Dragged onto Select1 or Select2 it takes
/// that slot; dropped elsewhere it leaves its slot and goes back. After MakeSweets the slot boxes
/// fly into the bowl and vanish, and the result opens.
/// </summary>
public class Ingredients : MonoBehaviour
{
	public string id = string.Empty;
	public int key;
	public int num;
	// 0: in the list, 1 or 2: in that slot
	public int select;
	public Vector3 start_position;

	// A box dropped within this world distance of a slot takes it.
	private float dropDistance = 1f;
	private int resultSweetsId;

	void Start()
	{
		start_position = transform.position;
	}

	void OnDrag(Vector2 delta)
	{
		transform.position = transform.position + (Vector3)delta;
	}

	IEnumerator OnPress(bool isDown)
	{
		if (isDown) {
			yield break;
		}
		GameObject gamemanager = GameObject.Find("GameManager");
		MakeSweetsManager msm = gamemanager.GetComponent<MakeSweetsManager>();
		Vector3 select1 = GameObject.Find("Select1").transform.position;
		Vector3 select2 = GameObject.Find("Select2").transform.position;
		int slot = 0;
		if (Vector3.Distance(transform.position, select1) < dropDistance) {
			slot = 1;
		} else if (Vector3.Distance(transform.position, select2) < dropDistance) {
			slot = 2;
		}

		// Leaving a slot empties it and sends the box back to the list.
		if (select != 0) {
			gamemanager.SendMessage("Change_Select_Ingredient", select);
		}
		if (slot == 0) {
			transform.position = start_position;
			yield break;
		}
		// The slot's previous box goes back first.
		gamemanager.SendMessage("Change_Select_Ingredient", slot);
		transform.position = slot == 1 ? select1 : select2;
		// The slot stays empty for one frame, so the manager's Update drops the old pair's result.
		yield return null;
		if (slot == 1) {
			msm.select1_id = id;
			msm.select1_num = num;
		} else {
			msm.select2_id = id;
			msm.select2_num = num;
		}
		select = slot;
		gamemanager.SendMessage(slot == 1 ? "Change_select1_flag" : "Change_select2_flag", true);
		// A full pair is checked afresh at once, in the frame the slot is filled.
		if (msm.Get_select1_flag() && msm.Get_select2_flag()) {
			gamemanager.SendMessage("Check_makesweets");
		}
	}

	private void Select1Move()
	{
		FlyToBowl();
	}

	private void Select2Move(int sweetsId)
	{
		resultSweetsId = sweetsId;
		FlyToBowl();
	}

	private void FlyToBowl()
	{
		Vector3 bowl = GameObject.Find("Result").transform.position;
		iTween.MoveTo(gameObject, iTween.Hash("position", bowl, "time", 0.5f, "oncomplete", "InBowl", "easeType", iTween.EaseType.easeInQuad));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
	}

	/// <summary>
	/// When the second box is in, the result opens with the sweet made, or the failed sweet 0.
	/// </summary>
	private void InBowl()
	{
		Destroy(gameObject);
		if (select != 2) {
			return;
		}
		MakeSweetsManager msm = GameObject.Find("GameManager").GetComponent<MakeSweetsManager>();
		msm.Mask_Result.SetActive(true);
		UI2DSprite sweets = msm.Mask_Result.transform.FindChild("Sweets").GetComponent<UI2DSprite>();
		sweets.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.spSweets[msm.result_flag ? resultSweetsId : 0];
	}
}
