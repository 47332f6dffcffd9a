/*
 * Controls one sweet placed in the room. doPopup stores its id and position, then load shows it by
 * scaling it up from zero. A touch or drag calls doPlayMove, which checks the tutorial step, the
 * transformation mode and the getted flag before UserGet adds the sweet's stats and eatSweets
 * flies it into akubi's mouth. buy instead adds the sweet's coin value and spawns a SellCoin
 * label. Both paths clear the RoomManager slot and the stored keys, then destroy the object when
 * the move tween ends.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// エサスクリプト
/// </summary>
public class Sweets : MonoBehaviour {

	// ランダム座標
	Vector2 tsuboPoint;

	// 元のスケール
	Vector3 myScale;

	/// <summary>
	/// Assigned in Start from the GameManager object; doPlayMove, buy, eatSweets and UserGet
	/// dereference it, so they rely on Start having run.
	/// </summary>
	RoomManager rm;

	//エサのオブジェクトID
	public int objId{
		get; 
		set;
	}
	//エサの種類
	public int sweetsId{
		get; 
		set;
	}
	/// <summary>
	/// Set as soon as the sweet starts being eaten or sold; doPlayMove and buy return early when it
	/// is true, so a sweet is consumed only once.
	/// </summary>
	public bool getted{ get; set;}

	/// <summary>
	/// Prefab instantiated by buy for the floating coin text; it needs UILabel and SellCoin
	/// components.
	/// </summary>
	public GameObject SellCoin;

	/// <summary>
	/// 開始.
	/// </summary>
	public void Start () {
		getted = false;
		//食事クラスを取得
		rm = GameObject.Find ("GameManager").GetComponent<RoomManager> ();
	}

	void Update () {
	}

	/// <summary>
	/// オブジェクトが破棄されるときに呼ばれます.
	/// </summary>
	void OnDestroy(){
	}

	/// <summary>
	/// エサを食べる
	/// </summary>
	void eatSweets() {
		if (SingletonMonoBehaviour<UserData>.Instance.TutorialId == 4){
			GameObject.Find("GameManager").GetComponent<RoomManager>().Tutorial1End4();
		}

		rm.akubiEat();

		//食べられたら、エサを最前面へ移動させる
		GetComponent<UIWidget>().depth = 20;

		//食べる場所
		Vector2 akubiPos = rm.akubi.transform.position;

		// Arc from the sweet to the mouth: with the sweet at x=0 and akubi at (2, 1), the points
		// are (1, 4.5), (1.8, 3.2) and (2, 3), rising first and then dropping onto the end point.
		Vector3[] pathpoint = new Vector3[3];
		pathpoint[0].Set(this.transform.position.x + ((akubiPos.x - this.transform.position.x) / 2), akubiPos.y + 1.5f + 2, 0F);
		pathpoint[1].Set(akubiPos.x - 0.2f, akubiPos.y + 0.2f + 2, 0F);
		//あくびの口にあたるように、オブジェクトの座標を調節する
		pathpoint[2].Set(akubiPos.x, akubiPos.y + 2, 0.0F);

		//パス移動
		iTween.MoveTo(gameObject,iTween.Hash("path",pathpoint, "time", 1f, "oncomplete","eatSweetsComplete", "easeType", iTween.EaseType.easeOutQuad));

		//スケール変化
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale",new Vector3(0, 0, 0), "time", 1f, "easeType", iTween.EaseType.easeInCubic));
	}

	/// <summary>
	/// エサを食べ終わる
	/// </summary>
	void eatSweetsComplete() {
		// Runs as the path move's oncomplete; the ScaleTo also lasts one second, so the sweet has
		// shrunk to zero when it is destroyed.
		rm.akubiEatEnd();
		iTween.Stop(this.gameObject);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// isDown is ignored, so both press and release try to eat; the getted flag turns the second
	/// call into a no-op.
	/// </summary>
	void OnPress(bool isDown) {
		doPlayMove();
	}
	
	void OnDrag(Vector2 delta) {
		doPlayMove();

		//ドラッグ中に触れたエサも食べさせる
		if (UICamera.currentTouch.current) {
			// The object under the drag changes as the finger moves, so a single drag can eat
			// several Food and Sweets items in turn.
			if (UICamera.currentTouch.current.tag.Equals ("Food")) {
				Food food = UICamera.currentTouch.current.GetComponent<Food> ();
				food.doPlayMove();
			}
			if (UICamera.currentTouch.current.tag.Equals ("Sweets")) {
				Sweets currentSweets = UICamera.currentTouch.current.GetComponent<Sweets> ();
				currentSweets.doPlayMove();
			}
		}
	}

	/// <summary>
	/// エサをポップアップする
	/// </summary>
	public void doPopup(int _objId, int _sweetsId){
		// The ids are set before save so that its keys use the new objId and sweetsId.
		objId = _objId;
		sweetsId = _sweetsId;
		
		//ローカルストレージに保存（エサの座標がわかるように）
		save();
		
		load(_objId, _sweetsId);
	}
	
	public void load(int _objId, int _sweetsId){
		objId = _objId;
		sweetsId = _sweetsId;

		//画像のセット
		myScale = this.transform.localScale;
		// Keep the prefab scale before collapsing to zero; doStartMove grows the sweet back to it.
		this.transform.localScale = new Vector3(0, 0, 0);
		// sweetsId indexes the sprite array directly, so it must be within that array's range.
		Sprite sp = SingletonMonoBehaviour<ResourceManager>.Instance.spSweets[sweetsId];
		UI2DSprite image = GetComponent<UI2DSprite>();
		image.sprite2D = sp;

		doStartMove();
	}

	/// <summary>
	/// 登場アニメーションをする
	/// </summary>
	void doStartMove(){
		//スケール変化
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale",myScale, "time", 1f, "easeType", iTween.EaseType.easeInOutBack));
	}

	/// <summary>
	/// Tutorial step 5 and akubi's transformation mode both block eating.
	/// </summary>
	public void doPlayMove() {
		//TutorialID Check
		if (SingletonMonoBehaviour<UserData>.Instance.TutorialId == 5) {
			return;
		}

		if (rm.akubiMetamorphosis) {return;}
		
		if (getted) {return;}
		getted = true;
		
		// The stats are added and saved before the animation starts.
		UserGet();
		eatSweets ();
	}
	/// <summary>
	/// エサを売却してコインを得る。
	/// </summary>
	public void buy () {
		//あくびが変形するモードがtrueは禁止
		if (rm.akubiMetamorphosis) {return;}
		
		//既に資格ムーブ中のもののは、禁止
		if (getted) {return;}
		getted = true;
		
		//RoomManagerのフードリスト（フードが配置されているかどうかのフラグ）から該当オブジェクトを外す。
		rm.sweetsObjIds[objId] = 0;
		
		//エサのデータを取っておく。
		Dictionary<string, string> outData = rm.mstSweets[sweetsId];
		
		SingletonMonoBehaviour<UserData>.Instance.AutoSave = false;
		
		//UserData更新
		SingletonMonoBehaviour<UserData>.Instance.Coin += int.Parse(outData["coin"]);
		// Mission item 8 receives the new coin total, not the amount gained.
		SingletonMonoBehaviour<MissionData>.Instance.setItem (8, SingletonMonoBehaviour<UserData>.Instance.Coin);

		//フード削除
		EncryptedPlayerPrefs.DeleteKey("Sweets_objId_"+objId);
		// Removes both keys that save wrote for this objId.
		EncryptedPlayerPrefs.DeleteKey("Sweets_v2_"+objId);
		
		SingletonMonoBehaviour<UserData>.Instance.save();
		//ステータス画面更新
		rm.updateStatus();
		
		//コイン用のラベル作成
		GameObject label = Instantiate(SellCoin) as GameObject;
		// The label shares the sweet's parent, so localPosition is in the same space; it starts
		// 800 units above the sweet at triple scale and shows, for example, "+30" for a coin value
		// of 30.
		label.transform.parent = this.transform.parent;
		label.transform.localScale = new Vector2(3, 3);
		label.transform.localPosition = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y + 800);
		label.GetComponent<UILabel> ().text = "+" + outData["coin"];
		label.GetComponent<SellCoin> ().doAnimation ();
		
		//移動
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(this.transform.position.x, this.transform.position.y + 1, 0), "time", 1f, "oncomplete","buySweetsComplete", "easeType", iTween.EaseType.easeOutQuad));
		//フェードアウト
		iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"time",1f,"onupdate","updateAlpha"));
	}
	
	/// <summary>
	/// Target of buy's ValueTo, taking alpha from 1 to 0 over the one-second move.
	/// </summary>
	void updateAlpha(float value){
		gameObject.GetComponent<UI2DSprite>().alpha = value;
	}
	
	
	/// <summary>
	/// エサの売却完了
	/// </summary>
	public void buySweetsComplete() {
		// Runs as the oncomplete of buy's move, one second after the sale.
		iTween.Stop(this.gameObject);
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// エサの保存.
	/// </summary>
	void save() {
		// One slot per objId, holding the sweet type and its local position.
		EncryptedPlayerPrefs.SetInt("Sweets_objId_"+objId, sweetsId);
		EncryptedPlayerPrefs.SetVector2("Sweets_v2_"+objId, this.transform.localPosition);
		EncryptedPlayerPrefs.Save();
	}
	
	/// <summary>
	/// エサの栄養分をユーザーデータに反映する。
	/// </summary>
	void UserGet() {
		//RoomManagerのフードリスト（フードが配置されているかどうかのフラグ）から該当オブジェクトを外す。
		rm.sweetsObjIds[objId] = 0;
		
		//フードの栄養分取っておく。
		Dictionary<string, string> outData = rm.mstSweets[sweetsId];
		
		//食べたフードの栄養分のぶんを、現在の栄養分に足す。
		SingletonMonoBehaviour<UserData>.Instance.AutoSave = false;	
		// The master values are strings; int.Parse throws on a non-numeric entry, which would stop
		// this method before save runs.
		SingletonMonoBehaviour<UserData>.Instance.MovementVal += int.Parse(outData["movement_add"]);
		SingletonMonoBehaviour<UserData>.Instance.BrainVal += int.Parse(outData["brain_add"]);
		SingletonMonoBehaviour<UserData>.Instance.ChubbyVal += int.Parse(outData["chubby_add"]);
		SingletonMonoBehaviour<UserData>.Instance.FailureVal += int.Parse(outData["failure_add"]);

		//フード削除
		EncryptedPlayerPrefs.DeleteKey("Sweets_objId_"+objId);
		EncryptedPlayerPrefs.DeleteKey("Sweets_v2_"+objId);
		
		SingletonMonoBehaviour<UserData>.Instance.save();
		//ステータス画面更新
		rm.updateStatus();
	}
}
