/*
 * Fades the coin label's UILabel out over one second, while a delayed iTween move calls complete,
 * which stops the tweens and destroys the label.
 */
using UnityEngine;

public class SellCoin : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The move keeps x and y and only sets z to 0, so the label is destroyed 1.5 s after the call,
	/// half a second after the fade ends.
	/// </summary>
	public void doAnimation(){
		Debug.Log("SellCoin:doAnimation");
		//アニメーション
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(this.transform.position.x, this.transform.position.y, 0), "time", 1f,"delay",0.5f,"oncomplete","complete", "easeType", iTween.EaseType.easeOutQuad));
		//フェードアウト
		iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"time",1f,"onupdate","updateAlpha"));
	}

	private void updateAlpha(float value){
		gameObject.GetComponent<UILabel>().alpha = value;
	}

	public void complete(){
		iTween.Stop(this.gameObject);
		Destroy(this.gameObject);
	}
}
