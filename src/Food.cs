/**
 *  食材管理
 */
using UnityEngine;
using System.Collections;
using System;

public class Food : MonoBehaviour
{
	/// <summary>
	/// Pot position read in playFirstMove and reused by playSecondMove as the final target; stored
	/// as Vector2, so z is dropped.
	/// </summary>
	private Vector2 tsuboPoint;

	public int foodId;
	/// <summary>
	/// Scale captured in load before it is zeroed, and used by doStartMove as the grow-in target.
	/// </summary>
	private Vector3 myScale;

	/// <summary>
	/// First-come guard: once true, later presses and drags do nothing, so each food is collected
	/// only once.
	/// </summary>
	public bool getted {
		get;
		set;
	}
	public int objId {
		get;
		set;
	}
	public void Start()
	{
		getted = false;
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{

	}

	private void OnPress(bool isDown)
	{
		doPlayMove ();
	}

	/// <summary>
	/// Collects this food and also any Food or Sweets under the moving touch, so one swipe can
	/// gather several items.
	/// </summary>
	private void OnDrag(Vector2 delta){
		
		doPlayMove ();

		// current is null when the touch is over no object.
		if (!UICamera.currentTouch.current)
			return;

		if (UICamera.currentTouch.current.tag.Equals ("Food")) {
			Food food = UICamera.currentTouch.current.GetComponent<Food> ();
			food.doPlayMove ();
		}

		if (UICamera.currentTouch.current.tag.Equals ("Sweets")) {
			Sweets sweets = UICamera.currentTouch.current.GetComponent<Sweets> ();
			sweets.doPlayMove ();
		}

	}


	/// <summary>
	/// Saves the ids and local position before load so the food can be restored by load later.
	/// </summary>
	public void doPopup(int _objId,int _foodId)
	{
		objId = _objId;
		foodId = _foodId;

		/* データを保存*/
		save ();

		load (_objId,_foodId);

	}

	public void load(int _objId,int _foodId)
	{
		objId = _objId;
		foodId = _foodId;

		// Must be read before zeroing; a second load on the same object would record a zero scale.
		myScale = transform.localScale;

		//サイズを0にする
		transform.localScale = new Vector3(0,0,0);

		//食材の見た目セット
		Sprite sp = SingletonMonoBehaviour<ResourceManager> .Instance.spMaterial[foodId];
		UI2DSprite sprite = this.GetComponent<UI2DSprite>();
		sprite.sprite2D = sp;

		doStartMove ();
	}

	//===========================

	//元の大きさまで拡大
	private void doStartMove()
	{
		iTween.ScaleTo(gameObject, iTween.Hash(
			"scale", myScale,
			"time",1f,
			"oncomplete", "playStayMove",
			"easeType", iTween.EaseType.easeInOutBack
			));
	}

	//２秒ごとに元の位置に戻す
	private void playStayMove()
	{
		Vector3[] paths = new Vector3[2];
		// Bobs 0.3 up and back down, looping every 2 seconds until playFirstMove stops it.
		paths[0].Set(transform.position.x, transform.position.y+0.3f, 0);
		paths[1].Set(transform.position.x, transform.position.y, 0);
		iTween.MoveTo
			( // 動く対象のオブジェクトを指定
			 gameObject, 
			 // iTween に渡すオプションは Hashtable で管理する
			 iTween.Hash(
				 "path", paths, 
				 "time", 2f,
				 "easeType", iTween.EaseType.linear,
				 "looptype", iTween.LoopType.loop
				 )
			);
	}

	//君を取るの早い者勝ちだぜ
	public void doPlayMove()
	{

		//もう取られてたら・・・
		if (getted == true) {
			return;
		}

		getted = true;

		//取得時の処理
		UserGet();

		//アイテムの動き開始
		playFirstMove ();
		
	}

	//取られた  最初の動き
	private void playFirstMove()
	{

		// Cancels the looping bob so it does not fight the flight path.
		iTween.Stop (this.gameObject);

		//壺の座標を取る
		tsuboPoint = GameObject.Find ("Tsubo").transform.position;

		Vector3[] paths = new Vector3[3];
		// Arc waypoints: food at x=0 with the pot at (4,1) gives (2,3.5), then (3.8,2.2), then
		// (4,2).
		paths[0].Set(this.transform.position.x + ((tsuboPoint.x - this.transform.position.x)/2), tsuboPoint.y+2.5f, 0);
		paths[1].Set(tsuboPoint.x-0.2f, tsuboPoint.y+1.2f, 0);
		paths[2].Set(tsuboPoint.x, tsuboPoint.y+1f, 0);
		iTween.MoveTo
			( // 動く対象のオブジェクトを指定
			 gameObject, 
			 // iTween に渡すオプションは Hashtable で管理する
			 iTween.Hash(
				 "path", paths, 
				 "time", 1f,
				 "oncomplete","playSecondMove",
				 "easeType", iTween.EaseType.easeOutQuad
				 )
			);
		
	}

	//取られた  壺をめがけて落ちてゆく
	private void playSecondMove()
	{

		iTween.Stop (this.gameObject);

		SingletonMonoBehaviour<AudioManager> .Instance.PlaySE("sozai_ok",0.2f);

		iTween.MoveTo(gameObject, iTween.Hash(
			"position", new Vector3(tsuboPoint.x, tsuboPoint.y, 0),
			"time",0.5f,
			"oncomplete", "complete",
			"easeType", iTween.EaseType.easeOutCirc
			));
		// Shrinks over the same 0.5 s as the move; only the move's oncomplete calls complete,
		// which destroys the object.
		iTween.ScaleTo(gameObject, iTween.Hash(
			"scale", new Vector3(0,0,0),
			"time",0.5f,
			"easeType", iTween.EaseType.easeOutCirc
			));
	}

	//終了時の処理
	private void complete()
	{

		iTween.Stop(this.gameObject);

		Destroy(gameObject);
	}

	//次のシーンに渡す情報の保存
	private void save()
	{
		// Keys include objId so each spawned slot has its own record; UserGet deletes both keys on
		// collection.
		EncryptedPlayerPrefs.SetInt("Food_objId_" + objId, foodId);
		EncryptedPlayerPrefs.SetVector2("Food_v2_" + objId, transform.localPosition);
		EncryptedPlayerPrefs.Save();

	}

	/*
	 * 取得した際の処理
	 * 画面から削除
	 */
	private void UserGet()
	{

		//ルーム情報があるオブジェクト取得
		RoomManager roomManager = GameObject.Find("GameManager").GetComponent<RoomManager>();

		//GM上からIdを削除
		roomManager.foodObjIds[objId]=0;

		//食材idに加算
		int[] IngredientIds = EncryptedPlayerPrefs.GetIntArray("User_IngredientIds");

		// Grows the stored array when foodId is past its end: a length of 3, foodId 5 and 10
		// master entries gives a 10-slot array with the old 3 copied.
		if(IngredientIds.Length <= foodId)
		{
			int[] newIngredientIds = new int[roomManager.mstIngredient.Count];

			Array.Copy(IngredientIds, newIngredientIds, IngredientIds.Length);

			IngredientIds = newIngredientIds;			
		}


		IngredientIds[foodId] += 1;
		EncryptedPlayerPrefs.SetIntArray("User_IngredientIds",IngredientIds);
		// Keeps RoomManager's copy in step with the saved counts.
		roomManager.IngredientIds = IngredientIds;
		//取得した時点で消しちゃおう
		EncryptedPlayerPrefs.DeleteKey("Food_objId_" + objId);
		EncryptedPlayerPrefs.DeleteKey("Food_v2_" + objId);
		EncryptedPlayerPrefs.Save();
		//ミッション
		SingletonMonoBehaviour<MissionData> .Instance.setItem(1,foodId);

		//チュートリアル
		if (SingletonMonoBehaviour<UserData> .Instance.TutorialId == 1) {
			//宝箱
			roomManager.Tutorial1End();
		}
	}
}
