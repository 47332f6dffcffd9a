/*
 * Makes a dessert that the akubi eats when tapped. A tap is ignored while RoomManager reports
 * eating. Otherwise RoomManager is told eating has started, and the dessert flies along a curve
 * above the akubi while it shrinks. When the move ends, RoomManager is told eating is over and the
 * dessert is destroyed.
 */
using UnityEngine;

public class Dessert : MonoBehaviour {

	RoomManager gm;

	// Use this for initialization
	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<RoomManager> ();
	}

	void Update () {
	}

	public void onClick () {
		Debug.Log ("onClick");
		if (gm.akubiEating) {
			return;
		}
		eatDessert ();
	}

	void eatDessert () {
		gm.akubiEat ();
		Vector2 akubi_position = gm.akubi.transform.position;
		Vector3[] path = new Vector3[3];
		// Worked example for a dessert at x 4 with the akubi at (0, 1): the path points are (2,
		// 4.5), (-0.2, 3.2) and (0, 3). Set works on each element because array elements are
		// variables, not copies.
		path[0].Set (transform.position.x + (akubi_position.x - transform.position.x) / 2f, akubi_position.y + 1.5f + 2f, 0f);
		path[1].Set (akubi_position.x - 0.2f, akubi_position.y + 0.2f + 2f, 0f);
		path[2].Set (akubi_position.x, akubi_position.y + 2f, 0f);
		// The "complete" callback is attached to the move only, and the move and the scale both
		// last 1 second, so the object is destroyed as the shrink ends.
		iTween.MoveTo (gameObject, iTween.Hash ("path", path, "time", 1f, "oncomplete", "complete", "easeType", iTween.EaseType.easeOutQuad));
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (0f, 0f, 0f), "time", 1f, "easeType", iTween.EaseType.easeInCubic));
	}

	void complete () {
		gm.akubiEatEnd ();
		// Stops any tween still running before Destroy removes the object.
		iTween.Stop (gameObject);
		Destroy (gameObject);
	}
}
