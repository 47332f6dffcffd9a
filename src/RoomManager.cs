/*
 * Runs the room scene. It keeps one of twenty character objects active, walks it around a
 * rectangular area, spawns food and sweets pickups, steps through the tutorial and plays the
 * transformation sequence. Start loads master tables and saved state from UserData and
 * EncryptedPlayerPrefs, padding saved unlock arrays to the table sizes, and Update then runs each
 * frame to advance the tutorial, the walk cycle and the pop-up checks. Slots in foodObjIds and
 * sweetsObjIds are set to 1 when filled and count as free while 0. The akubiMoving, akubiEating
 * and akubiMetamorphosis flags gate walking, and iTween oncomplete callbacks chain the steps by
 * method name, so renaming those methods breaks the chain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MonoBehaviour on the scene's GameManager object; onClickShopButton reaches it again through that
/// object's name.
/// </summary>
public class RoomManager : MonoBehaviour
{
	// あくびの初速度を可変できるようにする
	public float akubiSpeed = 0.5f;
	
	public GameObject akubi;
	/// <summary>
	/// Twenty scene objects found as AkubiMoveArea/Akubi_0 to Akubi_19 and indexed by form ID;
	/// Start leaves only the one matching akubiMetamorphosisId active.
	/// </summary>
	private GameObject[] _akubi;
	private Animator akubiAnimator;
	/// <summary>
	/// Set by akubiEat and cleared by akubiEatEnd once every overlapping eat has finished; while
	/// true, akubiMove does nothing.
	/// </summary>
	public bool akubiEating;
	/// <summary>
	/// True from the start of a walk until the idle pause after it ends. Update starts a new walk
	/// only when this, akubiEating and akubiMetamorphosis are all false.
	/// </summary>
	public bool akubiMoving;
    /// <summary>
    /// True from akubiMetamorphosisStart until akubiMetamorphosisEnd, which runs once the player
    /// closes the transformation window.
    /// </summary>
    public bool akubiMetamorphosis;

	// あくびが移動できるエリア
	private GameObject akubiMoveArea;
    /// <summary>
    /// Read once in Start from the UIWidget on AkubiMoveArea; random walk targets are drawn from 0
    /// up to these values in local coordinates.
    /// </summary>
    private float akubiMoveAreaWidth { get; set; }
    private float akubiMoveAreaHeight { get; set; }

    //あくび変身
    private int akubiMetamorphosisId { get; set; }

    /// <summary>
    /// Local copy of u.AkubiStep that selects interior sprites and filters ingredients; refreshed
    /// in Start and updateAkubi.
    /// </summary>
    private int akubiStep { get; set; }


    // 食材のポップアップ間隔
    public float foodPopInterval = 5f;

    // ユーザーデータ
    UserData u;

    // 最後にポップアップした時間
    public DateTime foodLastUpdateDate;

    // 食材のプレハブ
    public GameObject foodPrefab;

    // スイーツのプレハブ
    public GameObject sweetsPrefab;

    // 食材のポップアップの表示位置
    private GameObject foodPopArea;

    // スイーツのポップアップの表示位置
    private GameObject sweetsPopArea;

    // 最大ポップアップ数
    public int foodPopMax = 20;

    // 最大ポップアップ数
    public int sweetsPopMax = 4;

	// マスタ：食材
    public List<Dictionary<string, string>> mstIngredient;
    /// <summary>
    /// Filtered copy of mstIngredient rebuilt by makeValidityIngredient, holding only rows the
    /// current step unlocks, each with its weight already adjusted.
    /// </summary>
    private List<Dictionary<string,string>> _mstIngredient = new List<Dictionary<string,string>>();
    private DateTime _mstIngredientDateTime = new DateTime();
    /// <summary>
    /// Sum of the adjusted weights in _mstIngredient; the exclusive upper bound of the weighted
    /// roll in popFood.
    /// </summary>
    private int ingredientWeightMax;

	// ポップアップするごとにIDを記録する
    public int[] foodObjIds;
	// ユーザーが解除している食材ID
	public int[] IngredientIds;
	// マスタ：食べ物
    public List<Dictionary<string, string>> mstSweets;
	
	/// <summary>
	/// One entry per sweets slot (sweetsPopMax, 4 by default); popSweets sets an entry to 1 and a
	/// slot counts as free while it holds 0.
	/// </summary>
	public int[] sweetsObjIds;
	/// <summary>
	/// Index is the sweets ID and the value is how many of that sweet are still waiting to appear;
	/// popSweetsCheck takes one away for each sweet it places.
	/// </summary>
	public int[] User_SweetsIds;

    // あくびが待機してるかどうか
    private int WaitingSec;
	private DateTime WaitingStartTime;
	
	// 画面に表示されたご飯を食べた回数分スイーツを補充するため
	private DateTime PortionWaitTime;
	/// <summary>
	/// Counts overlapping akubiEat calls so only the matching last akubiEatEnd clears the eating
	/// state.
	/// </summary>
	private int eatingSweetsCount;
	
	/// <summary>
	/// Sound effect IDs; the breathing branch of akubiRandAction plays one chosen at random.
	/// </summary>
	private string[] akubiWaitingSE = new string[] {"03-1", "04-2", "05-1", "06-1", "08-1", "09-2", "10-2", "11-2", "13-2", "16-2", "21-1", "26-1"};
	
    // マスタ : 変身
    public List<Dictionary<string, string>> mstMetamorphosis;
	
	/// <summary>
	/// Bars filled by updateStatus as each stat divided by the cap for the current step.
	/// </summary>
	private UI2DSprite statusChubbyBar;
	private UI2DSprite statusBrainBar;
	private UI2DSprite statusMovementBar;
	private UILabel statusCoinText;
	private UILabel statusTicketText;
	
	/// <summary>
	/// updateInterior assigns the sprite for the current step to wall, floor and table.
	/// </summary>
	private UI2DSprite wall;
	private UI2DSprite floor;
	private UI2DSprite window;
	private UI2DSprite table;
	private UI2DSprite sofa;
	private UI2DSprite rack;
    
	/// <summary>
	/// Transformation overlay; doAkubiMetamorphosisAnim looks up its three children by path each
	/// time it runs and the chained steps then animate them.
	/// </summary>
	public GameObject metamorphosisWindow;
	private GameObject metamorphosisAkubiTo;
	private GameObject metamorphosisAkubiName;
	private GameObject metamorphosisAkubiMaxWarning;
	
	public GameObject openingWindow;
	public GameObject tutorialWindow;
	
	/// <summary>
	/// Shown while a portion boost is active; TimeLabel shows the remaining boost time as mm:ss.
	/// </summary>
	public GameObject portionInfoWindow;
	public GameObject portionTimeLabel;
	
	/// <summary>
	/// Update switches its speed between 0 and 1 to pause or play the shop button animation
	/// depending on whether any sweets slot is filled.
	/// </summary>
	public Animator shopButtonAnimator;
	
	// 変身演出フラグ
    private bool akubiMetamorphosisAnim;
    
    /// <summary>
    /// The tutorial pointer. tutorialShow stops Update from repeating a step's setup every frame
    /// until that step's end method clears it, and mstTutorialText is loaded on first use and
    /// indexed by tutorial ID.
    /// </summary>
    private GameObject tutorialYubi;
    private bool tutorialShow;
    private List<Dictionary<string,string>> mstTutorialText = new List<Dictionary<string,string>>();

	// Use this for initialization
	private void Start()
	{
		// The order below matters: u must be set first, the character array must be filled before
		// akubi is used, and the status bars must be found before updateStatus reads them.
		u = SingletonMonoBehaviour<UserData>.Instance;
		
		SingletonMonoBehaviour<AdManager>.Instance.showAll();
		
		mstMetamorphosis = DataManager.GetDataWithLabel("m_metamorphosis");
        // Pads the saved picture book flags to the transformation table size so writes by form ID
        // stay in range. With no saved flags, entry 0 is marked. Example: 3 saved flags and 10
        // rows give a 10-entry array with the first 3 copied.
        if (u.PictureBookIds.Length < mstMetamorphosis.Count) {
	        int[] ids = new int[mstMetamorphosis.Count];
	        if (u.PictureBookIds.Length == 0) {
	            ids[0] = 1;
	        } else {
				Array.Copy(u.PictureBookIds, ids, u.PictureBookIds.Length);
	        }
	        u.PictureBookIds = ids;
        }

        akubiMetamorphosisId = u.AkubiMetamorphosisId;
        
        // GameObject.Find only returns active objects, so every Akubi_i must exist and be active
        // in the scene when Start runs; all but the current form are then deactivated.
        _akubi = new GameObject[20];
        for (int i = 0, len = _akubi.Length; i < len; ++i) {
	        _akubi[i] = GameObject.Find("AkubiMoveArea/Akubi_" + i);
	        if (i == akubiMetamorphosisId) {
		        _akubi[i].SetActive(true);
		        akubi = _akubi[i];
	        } else {
	        	_akubi[i].SetActive(false);
	        }
        }
	    // Restores the last saved walk target as the starting position.
	    akubi.transform.localPosition = u.AkubiPosition;
		
		portionInfoWindow = GameObject.Find("PortionInfo");
		portionTimeLabel = portionInfoWindow.transform.FindChild("TimeLabel").gameObject;
		portionInfoWindow.SetActive(false);
		
		shopButtonAnimator = GameObject.Find("Furniture/Shop").GetComponent(typeof(Animator)) as Animator;
		// Starts paused; Update sets the speed to 1 once a sweet sits on the table.
		shopButtonAnimator.speed = 0f;
		
		// あくびにアタッチしてるアニメーション
		akubiAnimator = akubi.GetComponent(typeof(Animator)) as Animator;
	    akubiMoveArea = GameObject.Find("AkubiMoveArea");
	    sweetsPopArea = GameObject.Find("Table");
		// あくびが動けるエリアの大きさを取得
		UIWidget moveAreaWidget = akubiMoveArea.GetComponent<UIWidget>();
		akubiMoveAreaWidth = moveAreaWidget.width;
		akubiMoveAreaHeight = moveAreaWidget.height;

		akubiStep = u.AkubiStep;
		akubiAnimator.speed = akubiSpeed;

		statusChubbyBar = GameObject.Find("StatusChubby/Bar").GetComponent<UI2DSprite>();
		statusBrainBar = GameObject.Find("StatusBrain/Bar").GetComponent<UI2DSprite>();
		statusMovementBar = GameObject.Find("StatusMovement/Bar").GetComponent<UI2DSprite>();
		
		statusCoinText = GameObject.Find("Coin/CoinText").GetComponent<UILabel>();
		
		updateStatus();

		wall = GameObject.Find("Wall").GetComponent<UI2DSprite>();
		floor = GameObject.Find("Floor").GetComponent<UI2DSprite>();
		table = GameObject.Find("Table").GetComponent<UI2DSprite>();

        updateInterior();

		foodPopArea = GameObject.Find("Food pop area");
		
		mstIngredient = DataManager.GetDataWithLabel("m_ingredient");
        // Pads the saved ingredient unlock flags to the master table size with zeros and writes
        // the padded array back straight away.
        int[] _ingredientIds = EncryptedPlayerPrefs.GetIntArray("User_IngredientIds");
        if (_ingredientIds.Length < mstIngredient.Count) {
            int[] ids = new int[mstIngredient.Count];
            Array.Copy(_ingredientIds, ids, _ingredientIds.Length);
            _ingredientIds = ids;
            EncryptedPlayerPrefs.SetIntArray("User_IngredientIds", _ingredientIds);
            EncryptedPlayerPrefs.Save();
        }
		
		mstSweets = DataManager.GetDataWithLabel("m_sweets");
        // Same padding for the per-sweets counts, so new sweets types start with a count of 0.
        User_SweetsIds = EncryptedPlayerPrefs.GetIntArray("User_SweetsIds");
        if (User_SweetsIds.Length < mstSweets.Count) {
            int[] ids = new int[mstSweets.Count];
            Array.Copy(User_SweetsIds, ids, User_SweetsIds.Length);
			User_SweetsIds = ids;
            EncryptedPlayerPrefs.SetIntArray("User_SweetsIds", User_SweetsIds);
            EncryptedPlayerPrefs.Save();
        }

        // Both need foodPopArea and sweetsPopArea, because restored objects are parented to them.
        loadFoods();
        loadSweets();
        
        // Applies a transformation whose target ID was saved but not yet played; returns at once
        // when none is pending.
        akubiMetamorphosisStart();
        
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BPM132");

		// Tutorial ID 0 means the opening window has not been closed yet; closeOpeningWindow moves
		// the ID to 1.
		if (u.TutorialId == 0) {
			SingletonMonoBehaviour<AdManager>.Instance.hideAll();
			openingWindow.SetActive(true);
		}
		// Seeds the boost countdown so the first frame does not subtract time since the default
		// DateTime.
		PortionWaitTime = DateTime.Now;
		
		SingletonMonoBehaviour<AdManager>.Instance.ga.analytics.TrackAppview("Screen_Room");
	}

    private void Update()
    {
    
		// While the opening window is up, nothing else in Update runs and ads are hidden again
		// every frame.
		if (u.TutorialId == 0) {
			SingletonMonoBehaviour<AdManager>.Instance.hideAll();
			return;
		}
		// Only IDs 1, 2, 4, 5, 6 and 8 have a setup method here, and other IDs show no tutorial
		// window.
		if (u.TutorialId == 1 && !tutorialShow) {
			Tutorial1();
		} else if (u.TutorialId == 2 && !tutorialShow) {
			Tutorial2();
		} else if (u.TutorialId == 4 && !tutorialShow) {
			Tutorial4();
		} else if (u.TutorialId == 5 && !tutorialShow) {
			Tutorial5();
		} else if (u.TutorialId == 6 && !tutorialShow) {
			Tutorial6();
		} else if (u.TutorialId == 8 && !tutorialShow) {
			Tutorial8();
		}


		// akubiMove returns at once while a walk, eat or transformation is in progress, so calling
		// it every frame only starts a walk when the character is idle.
		akubiMove();

		popFoodCheck();


		popSweetsCheck();
		
		// The speed is written only when it has to change, e.g. from 0 to 1 when the first sweets
		// slot fills.
		bool existsSweets = false;
		for (int i = 0, len = sweetsObjIds.Length; i < len; ++i) {
			if (sweetsObjIds[i] == 1) {
				existsSweets = true;
				break;
			}
		}
		if (shopButtonAnimator.speed == 0f && existsSweets) {
			shopButtonAnimator.speed = 1f;
		} else if (shopButtonAnimator.speed == 1f && !existsSweets) {
			shopButtonAnimator.speed = 0f;
		}

		// Ends the idle pause from akubiRandAction once its random duration has passed, so a later
		// frame can start the next walk.
		if (WaitingSec > 0)
		{
			// 息する間隔
			if ((DateTime.Now - WaitingStartTime).TotalSeconds > WaitingSec) {
				WaitingSec = 0;
				akubiRandActionEnd();
			}
		}
    }

    private void OnDestroy()
    {
        Debug.Log("OnDestroy : RoomManager");
    }

    private void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit : RoomManager");
    }

    void OnApplicationPause(bool pause)
    {
        Debug.Log("OnApplicationPause : RoomManager : " + pause);
    }

	/// <summary>
	/// Each fill is stat divided by the cap for the current step; e.g. ChubbyVal 30 with a cap of
	/// 120 gives 0.25. The stat is cast to float so the division is not truncated.
	/// checkMetamorphosis calls back into this method after zeroing the stats, so that nested check
	/// runs with all four stats at 0.
	/// </summary>
	public void updateStatus()
	{
			statusChubbyBar.fillAmount = (float)u.ChubbyVal / u.AkubiMaxParam[u.AkubiStep];
			statusBrainBar.fillAmount = (float)u.BrainVal / u.AkubiMaxParam[u.AkubiStep];
			statusMovementBar.fillAmount = (float)u.MovementVal / u.AkubiMaxParam[u.AkubiStep];
			
			statusCoinText.text = u.Coin.ToString();
	
			if (checkMetamorphosis()) {
			    akubiMetamorphosisStart();
			}
	}
	
    /// <summary>
    /// Indexes the ResourceManager sprite arrays by akubiStep, so each array needs an entry for
    /// every step value.
    /// </summary>
    public void updateInterior() {
        wall.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.spWall[akubiStep];
        floor.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.spFloor[akubiStep];
        table.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.spTable[akubiStep];
    }

    /// <summary>
    /// During a portion boost the interval is divided by the multiplier, e.g. 5 s / 2 = 2.5 s. The
    /// boost counts down in milliseconds by the time between frames. Only gaps under one second are
    /// subtracted, so a longer gap such as a pause does not use up boost time.
    /// </summary>
    private void popFoodCheck() {
		float currentPopInterval = foodPopInterval;
		if (u.PortionEndTime > 0 && u.PortionMagnifications > 0) {
			currentPopInterval = foodPopInterval / u.PortionMagnifications;
			portionInfoWindow.SetActive(true);
			if (DateTime.Now > PortionWaitTime) {
				TimeSpan diff = DateTime.Now - PortionWaitTime;
				if (diff.TotalSeconds < 1) {
					u.PortionEndTime -= (float)diff.TotalMilliseconds;
				}
				PortionWaitTime = DateTime.Now;
			} else {
				PortionWaitTime = DateTime.Now;
			}
			TimeSpan t = TimeSpan.FromMilliseconds(u.PortionEndTime);
			portionTimeLabel.GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
		} else if (u.PortionEndTime <= 0 && u.PortionMagnifications > 0) {
			u.PortionMagnifications = 0;
			portionInfoWindow.SetActive(false);
		}
		
		// popFood resets foodLastUpdateDate on every spawn, so this measures the time since the
		// last spawn.
		TimeSpan diffPopTime = DateTime.Now - foodLastUpdateDate;
		if (diffPopTime.TotalSeconds < currentPopInterval) {
			return;
		}
		
		int exitsObjNum = 0;
		for (int i = 0, len = foodObjIds.Length; i < len; ++i) {
			if (foodObjIds[i] == 1) {
				exitsObjNum++;
			}
		}
		if (exitsObjNum >= foodPopMax) {
			return;
		}
		
		// Spawns one food per whole interval elapsed, e.g. 12 s at 5 s gives 2, and stops early
		// when no slot is free. The first popFood resets the timer, so any leftover fraction of an
		// interval is dropped.
		int cnt = (int)Math.Floor(diffPopTime.TotalSeconds / currentPopInterval);
		for (int i = 0; i < cnt; i++) {
			int objId = getFoodObjEmptyId();
			if (objId < 0) {
				break;
			}
			popFood();
		}
		
    }
    
    /// <summary>
    /// Fills the lowest free slot and stores the spawn time as DateTime binary text, which
    /// loadFoods uses to work out how many spawns were missed.
    /// </summary>
    private void popFood()
    {
        int objId = getFoodObjEmptyId();
        if (objId < 0) {
			return;
        }
		foodObjIds[objId] = 1;
        foodLastUpdateDate = DateTime.Now;
        EncryptedPlayerPrefs.SetString("foodLastUpdateDate", foodLastUpdateDate.ToBinary().ToString());
        
        // Rebuilds the weighted table first so the roll below uses weights for the current step
        // and time of day.
        makeValidityIngredient();
        
		int ingredientId = 0;
        // This rolls into the summed weights that makeValidityIngredient has just rebuilt. The
        // first ingredient whose running total exceeds the roll is picked. If none is found,
        // ingredientId stays 0.
        int rand = UnityEngine.Random.Range(0, ingredientWeightMax);
        // Example: weights 10 and 30 give a maximum of 40; a roll of 0 to 9 picks the first row
        // and 10 to 39 the second.
        int _weightTotal = 0;
        foreach (var item in _mstIngredient)
        {
	        _weightTotal += int.Parse(item["weight"]);
	        if (_weightTotal > rand) {
	            ingredientId = int.Parse(item["id"]);
	            break;
	        }
        }
        
        GameObject food = Instantiate(foodPrefab) as GameObject;
        food.transform.parent = foodPopArea.transform;
        food.transform.localScale = new Vector2(140f, 140f);
		// Placed at random within ±3000 by ±1000 in the food area's local space, independent of
		// the walk area.
		food.transform.localPosition = new Vector2(UnityEngine.Random.Range(-3000f, 3000f), UnityEngine.Random.Range(-1000f, 1000f));
		// Passes the slot index so the food can be matched to its slot in foodObjIds, along with
		// the rolled ingredient ID.
		food.GetComponent<Food>().doPopup(objId, ingredientId);
    }
    
    /// <summary>
    /// Drops rows whose step_conditions exceed the current step. A row with an HH:MM start and end
    /// window has its weight tripled while the current time lies strictly inside it; e.g. weight 5
    /// with 12:00 to 13:00 becomes 15 at 12:30. Both ends are built on today's date, so a window
    /// whose end is earlier than its start never matches.
    /// </summary>
    private void makeValidityIngredient() {
        DateTime nowDate = DateTime.Now;
        nowDate.AddSeconds(-1 * nowDate.Second);
        if (nowDate == _mstIngredientDateTime) {
	        return;
        }
        
        _mstIngredient.Clear();
        ingredientWeightMax = 0;
        foreach (var _data in mstIngredient)
        {
	        if (akubiStep < int.Parse(_data["step_conditions"])) {
		        continue;
	        }
	        int weight = int.Parse(_data["weight"]);
	        // An empty start, or a start equal to the end, means no window; a value that does not
	        // split into exactly two parts on the colon is ignored.
	        if (!_data["disp_start_date"].Equals(String.Empty) && !_data["disp_start_date"].Equals(_data["disp_end_date"])) {
	            string[] _start = _data["disp_start_date"].Split(':');
	            string[] _end = _data["disp_end_date"].Split(':');
	            if (_start.Length == 2 && _end.Length == 2) {
		            DateTime startDate = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, int.Parse(_start[0]), int.Parse(_start[1]), 0);
		            DateTime endDate = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, int.Parse(_end[0]), int.Parse(_end[1]), 0);
		            if (startDate < nowDate && endDate > nowDate) {
			            weight *= 3;
		            }
	            }
	        }

			ingredientWeightMax += weight;
			// Copies the row so the adjusted weight does not overwrite the master data.
			Dictionary<string, string> _ingredientdata = new Dictionary<string, string>(_data);
			_ingredientdata["weight"] = weight.ToString();
			_mstIngredient.Add(_ingredientdata);
		}

    }

    /// <summary>
    /// Goes through sweets types in the order DataManager.Shuffle returns and places at most one of
    /// each type per call while free slots remain. The inner loop runs only when a type's count is
    /// above 0 and exits after one placement. This runs every frame, so waiting sweets fill empty
    /// table slots almost at once.
    /// </summary>
    private void popSweetsCheck()
    {
		int[] seq = Enumerable.Range(0, User_SweetsIds.Length).ToArray();
		int[] shuffled = DataManager.Shuffle(seq);
		
		foreach (int i in shuffled)
		{
			for (int j = 0, len = User_SweetsIds[i]; j < len; j++) {
				int objId = getSweetsObjEmptyId();
				if (objId < 0) {
					break;
				}
				// The count is lowered before placement, and popSweets stores the updated array.
				User_SweetsIds[i]--;
				popSweets(objId, i);
				break;
			}
		}

    }
    
    /// <summary>
    /// Slots 0 to 3 have fixed table positions at the top, right, bottom and left; any other index
    /// falls back to the centre.
    /// </summary>
    private void popSweets(int _objId, int _sweetsId) {
		sweetsObjIds[_objId] = 1;
        // Stores the lowered counts under User_SweetsIds so a reload does not place the same sweet
        // again.
        EncryptedPlayerPrefs.SetIntArray("User_SweetsIds", User_SweetsIds);
        
        GameObject sweets = Instantiate(sweetsPrefab) as GameObject;
        sweets.transform.parent = sweetsPopArea.transform;
        sweets.transform.localScale = new Vector2(1f, 1f);
        switch (_objId) {
	        case 0:
				sweets.transform.localPosition = new Vector2(-50f, 450f);
	            break;
	        case 1:
				sweets.transform.localPosition = new Vector2(1000f, -100f);
	            break;
	        case 2:
				sweets.transform.localPosition = new Vector2(-50f, -700f);
	            break;
	        case 3:
				sweets.transform.localPosition = new Vector2(-1000f, -100f);
	            break;
	        default:
				sweets.transform.localPosition = new Vector2(0f, 0f);
	            break;
        }
        sweets.GetComponent<Sweets>().doPopup(_objId, _sweetsId);
    }
    
    /// <summary>
    /// Linear scan that returns the lowest free slot index, or -1 when every slot is filled;
    /// getSweetsObjEmptyId does the same for sweets.
    /// </summary>
    private int getFoodObjEmptyId() {
		for (int i = 0, len = foodObjIds.Length; i < len; ++i) {
			if (foodObjIds[i] == 0) {
				return i;
			}
		}
		return -1;
    }
    
    private int getSweetsObjEmptyId() {
		for (int i = 0, len = sweetsObjIds.Length; i < len; ++i) {
			if (sweetsObjIds[i] == 0) {
				return i;
			}
		}
		return -1;
    }

    /// <summary>
    /// Picks a random point in the walk area, faces left or right by comparing it with the current
    /// x, and tweens there at 400 units per second. The target goes into u.AkubiPosition before the
    /// walk starts, so the saved position is the destination. On arrival iTween calls akubiMoveEnd
    /// on this object by name.
    /// </summary>
    private void akubiMove()
    {
        if (akubiMoving || akubiEating || akubiMetamorphosis) {
            return;
        }
        akubiMoving = true;
    
		//「X=◯, Y=△」移動したい
		float x = UnityEngine.Random.Range(0, akubiMoveAreaWidth);
		float y = UnityEngine.Random.Range(0, akubiMoveAreaHeight);
		
		if (akubi.transform.localPosition.x > x) {
			akubiAnimator.Play("akubi_walk_left_"+ akubiMetamorphosisId);
		} else {
			akubiAnimator.Play("akubi_walk_right_" + akubiMetamorphosisId);
		}
		// Stops any running tween on the character so two MoveTo tweens do not compete.
		iTween.Stop(akubi);
		
		u.AkubiPosition = new Vector2(x, y);
		
		iTween.MoveTo(akubi, iTween.Hash(
				"islocal", true,
				"position", new Vector3(x, y),
				"speed", 400f,
				// アニメーション終了時に指定した「関数」を呼び出す
				"oncompletetarget", gameObject,
				"oncomplete", "akubiMoveEnd",

	    		"easeType", iTween.EaseType.linear));

    }

    private void akubiMoveEnd()
    {
        iTween.Stop(akubi);

		akubiRandAction();
    }

    /// <summary>
    /// Rolls 0 to 999. Below 300 (30%) it stands still, from 300 to 899 (60%) it stands and plays a
    /// random sound, and from 900 up (10%) it walks again at once. Both idle branches wait 5 to 14
    /// whole seconds, because the integer Random.Range excludes its maximum.
    /// </summary>
    public void akubiRandAction()
    {
		int rand = UnityEngine.Random.Range(0, 1000);

        if (rand < 300)
        {
            // 立ち止まる
            akubiAnimator.Play("akubi_walk_front_" + akubiMetamorphosisId);
            WaitingSec = UnityEngine.Random.Range(5, 15);
        }
        else if (rand < 900)
        {
            // 息する
            akubiAnimator.Play("akubi_walk_front_" + akubiMetamorphosisId);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(akubiWaitingSE[UnityEngine.Random.Range(0, akubiWaitingSE.Length)], 0.8f);
			WaitingSec = UnityEngine.Random.Range(5, 15);
		}
		else
		{
			// Clearing akubiMoving lets the next Update start a new walk without waiting.
			akubiMoving = false;
			WaitingSec = 0;
        }

        // Set in every branch; Update reads it only while WaitingSec is above 0.
        WaitingStartTime = DateTime.Now;

    }

    public void akubiRandActionEnd()
    {
        akubiMoving = false;
    }
	
	/// <summary>
	/// Every call raises eatingSweetsCount, but only the first one stops the walk, plays the sound
	/// and starts the eat animation; later calls only raise the count that akubiEatEnd must bring
	/// back to 0.
	/// </summary>
	public void akubiEat()
	{
	    eatingSweetsCount++;
	    if (akubiEating) {
		    return;
	    }
	    
	    SingletonMonoBehaviour<AudioManager>.Instance.StopSE();
    	SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("07-1", 0.8f);
        iTween.Stop(akubi);
        akubiEating = true;
        
        akubiAnimator.Play("akubi_eat_" + akubiMetamorphosisId);
	}
	
    /// <summary>
    /// Clears eating and moving only when the last outstanding eat ends; e.g. two akubiEat calls
    /// need two akubiEatEnd calls.
    /// </summary>
    public void akubiEatEnd()
    {
        eatingSweetsCount--;
        if (eatingSweetsCount > 0) {
	        return;
	    }
	    
        akubiEating = false;
        akubiMoving = false;
    }
    
    // 変身開始
    public void akubiMetamorphosisStart() {
        // Applies the target saved by checkMetamorphosis. A negative AkubiMetamorphosisToId means
        // nothing is pending, and a transformation already under way is not restarted.
        if (u.AkubiMetamorphosisToId < 0) {
	        return;
        }
        if (akubiMetamorphosis) {
	        return;
        }
        // Freezes the character facing front and sets akubiMoving so akubiMove stays idle until
        // akubiMetamorphosisEnd.
        iTween.Stop(akubi);
        akubiAnimator.Play("akubi_walk_front_"+ akubiMetamorphosisId);
        akubiMoving = true;
        akubiMetamorphosis = true;
        
        // 変身期間はオートセーブしない。変身中に止まらないように。
        u.AutoSave = false;
        
        // Commits the new form: its step comes from the row's step_id, the pending ID is set to -1
        // so this runs once, the picture book entry is marked and all four stats restart at 0.
        u.AkubiMetamorphosisId = u.AkubiMetamorphosisToId;
        u.AkubiStep = Int32.Parse(mstMetamorphosis[u.AkubiMetamorphosisId]["step_id"]);
        u.AkubiMetamorphosisToId = -1;
        u.PictureBookIds[u.AkubiMetamorphosisId] = 1;
        u.ChubbyVal = 0;
		u.BrainVal = 0;
		u.MovementVal = 0;
		u.FailureVal = 0;
		
        updateInterior();
		// The save runs with AkubiMetamorphosisToId already at -1, so a reload does not play this
		// transformation again.
		u.save();
        updateStatus();
        
        // Passes the new form ID to MissionData.setItem.
        SingletonMonoBehaviour<MissionData>.Instance.setItem(4, u.AkubiMetamorphosisId);

        // The visible character object is swapped later, in updateAkubi, after the player closes
        // the window.
        doAkubiMetamorphosisAnim(u.AkubiMetamorphosisId);
    }
    
    /// <summary>
    /// First of the steps chained by iTween oncomplete names. The new form's picture appears as a
    /// black silhouette at scale 6 and grows to 12 over 1.5 s. The name and warning labels start
    /// transparent, and the last step fades the name in.
    /// </summary>
    private void doAkubiMetamorphosisAnim(int mId) {
	    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
	    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("01-1", 0.8f);
	    SingletonMonoBehaviour<AdManager>.Instance.hideAll();
		akubiMetamorphosisAnim = true;
		akubi.SetActive(false);
		metamorphosisWindow.SetActive(true);
    
		metamorphosisAkubiTo = GameObject.Find("MetamorphosisWindow/AkubiTo");
		metamorphosisAkubiTo.transform.localPosition = new Vector2(0f, 0f);
		UI2DSprite akubiToSprite = metamorphosisAkubiTo.GetComponent<UI2DSprite>();
		akubiToSprite.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.spPictureBook[mId];
		akubiToSprite.color = new Color(0, 0, 0, 1f);
		akubiToSprite.transform.localScale = new Vector3(6f, 6f, 1f);
		akubiToSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		metamorphosisAkubiName = GameObject.Find("MetamorphosisWindow/AkubiName");
		UILabel akubiNameLabel = metamorphosisAkubiName.GetComponent<UILabel>();
		akubiNameLabel.text = mstMetamorphosis[mId]["name"];
		akubiNameLabel.alpha = 0f;
		
		metamorphosisAkubiMaxWarning = GameObject.Find("MetamorphosisWindow/MaxWarning");
		UILabel akubiMaxWarningLabel = metamorphosisAkubiMaxWarning.GetComponent<UILabel>();
		akubiMaxWarningLabel.alpha = 0f;
		
		
		iTween.ScaleTo(metamorphosisAkubiTo, iTween.Hash(
				"islocal", true,
				"y", 12f,
				"x", 12f,
				"delay", 0f, 
				"time", 1.5f,
				// アニメーション終了時に指定した「関数」を呼び出す
				"oncompletetarget", gameObject,
				"oncomplete", "doAkubiMetamorphosisAnim2",
	    		"easeType", iTween.EaseType.easeInQuad
	    		));
		
	    
    }

    /// <summary>
    /// Second step: replaces the silhouette colour, enlarges the sprite to 24 and slides it in from
    /// the lower left at -45 degrees over 0.5 s.
    /// </summary>
    private void doAkubiMetamorphosisAnim2() {
	    SingletonMonoBehaviour<AdManager>.Instance.hideAll();
        iTween.Stop(metamorphosisAkubiTo);
    
		UI2DSprite akubiToSprite = metamorphosisAkubiTo.GetComponent<UI2DSprite>();
		akubiToSprite.color = new Color(255f, 255f, 255f, 1f);
		akubiToSprite.transform.localScale = new Vector3(24f, 24f, 1f);
		akubiToSprite.transform.localPosition = new Vector3(-6500f, -2000f, 1f);
		akubiToSprite.transform.localRotation = Quaternion.Euler(0f, 0f, -45f);
		
		iTween.MoveTo(metamorphosisAkubiTo, iTween.Hash(
				"islocal", true,
				"position", new Vector3(-3500f, 0f, 0f),
				"time", 0.5f,
				// アニメーション終了時に指定した「関数」を呼び出す
				"oncompletetarget", gameObject,
				"oncomplete", "doAkubiMetamorphosisAnim3",
	    		"easeType", iTween.EaseType.linear));

    }

    /// <summary>
    /// Third step: the same slide mirrored, from the lower right at 45 degrees.
    /// </summary>
    private void doAkubiMetamorphosisAnim3() {
	    SingletonMonoBehaviour<AdManager>.Instance.hideAll();
        iTween.Stop(metamorphosisAkubiTo);
		UI2DSprite akubiToSprite = metamorphosisAkubiTo.GetComponent<UI2DSprite>();
		akubiToSprite.transform.localPosition = new Vector3(6500f, -2000f, 1f);
		akubiToSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
		
		iTween.MoveTo(metamorphosisAkubiTo, iTween.Hash(
				"islocal", true,
				"position", new Vector3(3500f, 0f, 0f),
				"time", 0.5f,
				// アニメーション終了時に指定した「関数」を呼び出す
				"oncompletetarget", gameObject,
				"oncomplete", "doAkubiMetamorphosisAnim4",
	    		"easeType", iTween.EaseType.linear));

    }

    /// <summary>
    /// Fourth step: the sprite starts invisible below the window and rises over 3 s after a 0.2 s
    /// delay, while a 0.2 s ValueTo fades its alpha in through updateAlpha.
    /// </summary>
    private void doAkubiMetamorphosisAnim4() {
	    SingletonMonoBehaviour<AdManager>.Instance.hideAll();
        iTween.Stop(metamorphosisAkubiTo);
		UI2DSprite akubiToSprite = metamorphosisAkubiTo.GetComponent<UI2DSprite>();
		akubiToSprite.transform.localPosition = new Vector3(0f, -9000f, 1f);
		akubiToSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		akubiToSprite.alpha = 0;
		
		iTween.MoveTo(metamorphosisAkubiTo, iTween.Hash(
				"islocal", true,
				"position", new Vector3(0f, -5000f, 0f),
				"delay", 0.2f, 
				"time", 3f,
				// アニメーション終了時に指定した「関数」を呼び出す
				"oncompletetarget", gameObject,
				"oncomplete", "doAkubiMetamorphosisAnimEnd",
	    		"easeType", iTween.EaseType.easeOutCubic));
	    iTween.ValueTo(metamorphosisAkubiTo, iTween.Hash(
	    		"from", 0f,
	    		"to", 1f,
	    		"time", 0.2f,
				"onupdatetarget", gameObject,
	    		"onupdate", "updateAlpha"
	    		));
    }
    
    /// <summary>
    /// Final step: settles the sprite at scale 12 in the centre and fades it and the name in over 1
    /// s. When the step is 4 it also shows the warning label with each | turned into a line break.
    /// Clearing akubiMetamorphosisAnim here is what lets a tap close the window.
    /// </summary>
    public void doAkubiMetamorphosisAnimEnd() {
	    SingletonMonoBehaviour<AdManager>.Instance.hideAll();
        iTween.Stop(metamorphosisAkubiTo);
		UI2DSprite akubiToSprite = metamorphosisAkubiTo.GetComponent<UI2DSprite>();
		akubiToSprite.transform.localScale = new Vector3(12f, 12f, 1f);
		akubiToSprite.transform.localPosition = new Vector3(0f, 0f, 1f);
		akubiToSprite.alpha = 0;
	    iTween.ValueTo(metamorphosisAkubiTo, iTween.Hash(
	    		"from", 0f,
	    		"to", 1f,
	    		"time", 1f,
				"onupdatetarget", gameObject,
	    		"onupdate", "updateAlpha"
	    		));
	    iTween.ValueTo(metamorphosisAkubiName, iTween.Hash(
	    		"from", 0f,
	    		"to", 1f,
	    		"time", 1f,
				"onupdatetarget", gameObject,
	    		"onupdate", "updateAlphaAkubiName"
	    		));
	    if (u.AkubiStep == 4) {
			UILabel akubiMaxWarningLabel = metamorphosisAkubiMaxWarning.GetComponent<UILabel>();
			akubiMaxWarningLabel.alpha = 1f;
			akubiMaxWarningLabel.text = akubiMaxWarningLabel.text.Replace("|", "\n");
	    }
	    
		akubiMetamorphosisAnim = false;
    }
    
    /// <summary>
    /// Per-frame onupdate targets for the ValueTo fades; each call looks up the component again.
    /// </summary>
    private void updateAlpha(float value) {
		UI2DSprite akubiToSprite = metamorphosisAkubiTo.GetComponent<UI2DSprite>();
		akubiToSprite.alpha = value;
    }

    private void updateAlphaAkubiName(float value) {
		UILabel akubiNameLabel = metamorphosisAkubiName.GetComponent<UILabel>();
		akubiNameLabel.alpha = value;
    }

    /// <summary>
    /// Ignored until the sequence finishes. Closing stops both fades, swaps in the new character,
    /// hides the window and brings back the music and ads.
    /// </summary>
    public void onClickMetamorphosisWindow() {
	    if (akubiMetamorphosisAnim) {
		    return;
	    }
	    
        iTween.Stop(metamorphosisAkubiTo);
        iTween.Stop(metamorphosisAkubiName);
        updateAkubi(u.AkubiMetamorphosisId);
        metamorphosisWindow.SetActive(false);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BPM132");
	    SingletonMonoBehaviour<AdManager>.Instance.showAll();
    
    }

    /// <summary>
    /// Hides the old form, activates the object for mId at the old position and rebinds the
    /// Animator. akubiMetamorphosisId must still hold the old ID when the old object is hidden, so
    /// it is updated only afterwards. The interior is then redrawn for the new step and the
    /// movement flags are cleared.
    /// </summary>
    private void updateAkubi(int mId) {
    	Vector3 currectPos = akubi.transform.localPosition;
        akubi.SetActive(false);
        _akubi[akubiMetamorphosisId].SetActive(false);
        akubi = _akubi[mId];
        akubi.transform.localPosition = currectPos;
        akubi.SetActive(true);
        akubiAnimator = akubi.GetComponent(typeof(Animator)) as Animator;
        akubiStep = u.AkubiStep;
        akubiAnimator.speed = akubiSpeed;
        akubiMetamorphosisId = mId;
        updateInterior();
        akubiMetamorphosisEnd();
    }

    public void akubiMetamorphosisEnd()
    {
        // Clearing both flags lets akubiMove start walking again on the next frame.
        akubiMoving = false;
        akubiMetamorphosis = false;
    }

	//あくび「さん」状態でメモリが変身する状態かをチェック
	public bool checkMetamorphosis()
	{
        // Looks for rows whose parent_id is the current form and returns at the first row whose
        // four thresholds are all met, so table order decides between several eligible rows. It
        // only records the target and saves; the caller runs akubiMetamorphosisStart. Example:
        // ChubbyVal 50 against thresholds 40, 0, 0 and 0 matches.
        foreach (var mst in mstMetamorphosis)
        {
            // parent_id is compared as text, so it must be written exactly as the integer prints,
            // e.g. 3 and not 03.
            if (mst["parent_id"] == u.AkubiMetamorphosisId.ToString()) {
                if (u.ChubbyVal >= Int32.Parse(mst["chubby_val"]) && u.BrainVal >= Int32.Parse(mst["brain_val"]) && u.MovementVal >= Int32.Parse(mst["movement_val"]) && u.FailureVal >= Int32.Parse(mst["failure_val"])) {
			        Debug.Log("AkubiMetamorphosis to : " + mst["id"]);
			        
			        // 変身期間はオートセーブしない。変身中に止まらないように。
			        u.AutoSave = false;
			
			        // ここでは次の形態IDを保存するまで
			        u.ChubbyVal = 0;
			        u.BrainVal = 0;
			        u.MovementVal = 0;
			        u.FailureVal = 0;
			        // Calls updateStatus with the stats at 0 to redraw empty bars; the target ID
			        // is set only after this call.
			        updateStatus();
			    
			        u.AkubiMetamorphosisToId = Int32.Parse(mst["id"]);
			        u.save();
	                return true;
	            }
            }
        }
        return false;
    }
    
    public void onClickShopButton() {
		// チュートリアル・ショップを開く部分
	    if (SingletonMonoBehaviour<UserData>.Instance.TutorialId == 4) {
	    	return;
	    }
		
		GameObject[] sweets = GameObject.FindGameObjectsWithTag("Sweets");
		if (sweets.Length > 0) {
        	SingletonMonoBehaviour<AudioManager>.Instance.StopSE();
        	SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("18-2", 0.8f);
			foreach (GameObject sweet in sweets) {
				sweet.GetComponent<Sweets>().buy();
			}
		}

        //チュートリアルが食材を捕まえる場面
		if (SingletonMonoBehaviour<UserData>.Instance.TutorialId == 5) {
			GameObject.Find("GameManager").GetComponent<RoomManager>().Tutorial1End5();
		}

	}

	public void closeOpeningWindow()
	{
		// Moves the tutorial to step 1; the next Update then runs Tutorial1.
		u.TutorialId = 1;
		SingletonMonoBehaviour<AdManager>.Instance.showAll();
		openingWindow.SetActive(false);
	}

	
    /// <summary>
    /// Shows the first text and tops the room up to 10 foods, then loops the pointer along
    /// TutorialYubiPath1 at 2 s per lap after a 1 s delay. Example: with 4 foods present, 6 more
    /// are popped, each limited by the free-slot check in popFood.
    /// </summary>
    private void Tutorial1()
    {
		Debug.Log("doTutorial1");
		tutorialShow = true;
		tutorialWindow.SetActive(true);
        tutorialYubi = GameObject.Find("Tutorial/Yubi");
		tutorialYubi.SetActive(true);

		if (mstTutorialText.Count == 0) {
			mstTutorialText = DataManager.GetDataWithLabel("m_tutorial_text");
		}
		// mstTutorialText is indexed by tutorial ID, so the table row order must match the step
		// numbers.
		tutorialWindow.transform.FindChild("Label").GetComponent<UILabel>().text = mstTutorialText[1]["text"];

		// チュートリアル中はフードを呼びやすくしたい
		int exitsObjNum = 0;
		for (int i = 0, len = foodObjIds.Length; i < len; ++i) {
			if (foodObjIds[i] == 1) {
				exitsObjNum++;
			}
		}
		if (exitsObjNum < 10) {
			for(int i = 0, len = 10 - exitsObjNum; i < len; i++) {
				popFood();
			}
		}
		
		Vector3[] path = iTweenPath.GetPath("TutorialYubiPath1");
		tutorialYubi.transform.position = path[0];

		iTween.MoveTo(tutorialYubi, iTween.Hash(
				"path", path, 
				"time", 2.0f, 
				"delay", 1.0f, 
				"looptype", iTween.LoopType.loop, 
	    		"easeType", iTween.EaseType.linear));

    }
    
    /// <summary>
    /// Each end method stops the pointer tween, hides the window, clears tutorialShow and sets the
    /// next ID. The end methods move 1 to 2, 2 to 3, 4 to 5, 5 to 8, 6 to 7 and 8 to 9.
    /// </summary>
    public void Tutorial1End() {
        iTween.Stop(tutorialYubi);
				
		tutorialWindow.SetActive(false);

		tutorialShow = false;
		u.TutorialId = 2;
    }
    
    /// <summary>
    /// Text-only step that hides the pointer. The null checks cover a session where Tutorial1 has
    /// not run and so never found the pointer.
    /// </summary>
    private void Tutorial2()
    {
		Debug.Log("doTutorial2");
		 tutorialShow = true;
		tutorialWindow.SetActive(true);
		if (tutorialYubi == null) {
			tutorialYubi = GameObject.Find("Tutorial/Yubi");
		}
		if (tutorialYubi != null) {
			tutorialYubi.SetActive(false);
		}
		
		if (mstTutorialText.Count == 0) {
			mstTutorialText = DataManager.GetDataWithLabel("m_tutorial_text");
		}
		tutorialWindow.transform.FindChild("Label").GetComponent<UILabel>().text = mstTutorialText[2]["text"];

    }
    
    public void Tutorial1End2() {
				
		tutorialWindow.SetActive(false);

		tutorialShow = false;
		u.TutorialId = 3;
    }
    
    /// <summary>
    /// Puts the pointer at a fixed spot and rocks it between 15 and 45 degrees in a ping-pong loop;
    /// steps 5, 6 and 8 repeat this with other positions and texts.
    /// </summary>
    private void Tutorial4()
    {
		Debug.Log("doTutorial4");
		tutorialShow = true;
		tutorialWindow.SetActive(true);
		
		if (tutorialYubi == null) {
			tutorialYubi = GameObject.Find("Tutorial/Yubi");
		}
		tutorialYubi.SetActive(true);
		tutorialYubi.transform.localPosition = new Vector2(249f, 3726f);
		tutorialYubi.transform.localRotation = Quaternion.Euler(0f, 0f, 15f);
		iTween.RotateTo(tutorialYubi, iTween.Hash(
				"rotation", new Vector3(0f, 0f, 45f),
				"time", 0.3f, 
				"delay", 0.1f, 
				"looptype", iTween.LoopType.pingPong, 
	    		"easeType", iTween.EaseType.easeInOutQuad));
		
		if (mstTutorialText.Count == 0) {
			mstTutorialText = DataManager.GetDataWithLabel("m_tutorial_text");
		}
		tutorialWindow.transform.FindChild("Label").GetComponent<UILabel>().text = mstTutorialText[4]["text"];

    }

    public void Tutorial1End4() {
        iTween.Stop(tutorialYubi);
				
		tutorialWindow.SetActive(false);

		tutorialShow = false;
		u.TutorialId = 5;
    }

    /// <summary>
    /// onClickShopButton ends this step when the player taps the shop.
    /// </summary>
    private void Tutorial5()
    {
		Debug.Log("doTutorial5");
		tutorialShow = true;
		tutorialWindow.SetActive(true);
		
		if (tutorialYubi == null) {
			tutorialYubi = GameObject.Find("Tutorial/Yubi");
		}
		tutorialYubi.SetActive(true);
		tutorialYubi.transform.localPosition = new Vector2(5132f, 5875f);
		tutorialYubi.transform.localRotation = Quaternion.Euler(0f, 0f, 15f);
		iTween.RotateTo(tutorialYubi, iTween.Hash(
				"rotation", new Vector3(0f, 0f, 45f),
				"time", 0.3f, 
				"delay", 0.1f, 
				"looptype", iTween.LoopType.pingPong, 
	    		"easeType", iTween.EaseType.easeInOutQuad));
		
		if (mstTutorialText.Count == 0) {
			mstTutorialText = DataManager.GetDataWithLabel("m_tutorial_text");
		}
		tutorialWindow.transform.FindChild("Label").GetComponent<UILabel>().text = mstTutorialText[5]["text"];

    }

    public void Tutorial1End5() {
        iTween.Stop(tutorialYubi);
				
		tutorialWindow.SetActive(false);

		tutorialShow = false;
		u.TutorialId = 8;
    }

    private void Tutorial6()
    {
		Debug.Log("doTutorial6");
		tutorialShow = true;
		tutorialWindow.SetActive(true);
		
		if (tutorialYubi == null) {
			tutorialYubi = GameObject.Find("Tutorial/Yubi");
		}
		tutorialYubi.SetActive(true);
		tutorialYubi.transform.localPosition = new Vector2(-2000f, -4400f);
		tutorialYubi.transform.localRotation = Quaternion.Euler(0f, 0f, 15f);
		iTween.RotateTo(tutorialYubi, iTween.Hash(
				"rotation", new Vector3(0f, 0f, 45f),
				"time", 0.3f, 
				"delay", 0.1f, 
				"looptype", iTween.LoopType.pingPong, 
	    		"easeType", iTween.EaseType.easeInOutQuad));
		
		if (mstTutorialText.Count == 0) {
			mstTutorialText = DataManager.GetDataWithLabel("m_tutorial_text");
		}
		tutorialWindow.transform.FindChild("Label").GetComponent<UILabel>().text = mstTutorialText[6]["text"];

    }

    public void Tutorial1End6() {
        iTween.Stop(tutorialYubi);
				
		tutorialWindow.SetActive(false);

		tutorialShow = false;
		u.TutorialId = 7;
    }

    private void Tutorial8()
    {
		Debug.Log("doTutorial8");
		tutorialShow = true;
		tutorialWindow.SetActive(true);
		
		if (tutorialYubi == null) {
			tutorialYubi = GameObject.Find("Tutorial/Yubi");
		}
		tutorialYubi.SetActive(true);
		tutorialYubi.transform.localPosition = new Vector2(725f, -3788f);
		tutorialYubi.transform.localRotation = Quaternion.Euler(0f, 0f, 15f);
		iTween.RotateTo(tutorialYubi, iTween.Hash(
				"rotation", new Vector3(0f, 0f, 45f),
				"time", 0.3f, 
				"delay", 0.1f, 
				"looptype", iTween.LoopType.pingPong, 
	    		"easeType", iTween.EaseType.easeInOutQuad));
		
		if (mstTutorialText.Count == 0) {
			mstTutorialText = DataManager.GetDataWithLabel("m_tutorial_text");
		}
		tutorialWindow.transform.FindChild("Label").GetComponent<UILabel>().text = mstTutorialText[8]["text"];

    }

    public void Tutorial1End8() {
        iTween.Stop(tutorialYubi);
				
		tutorialWindow.SetActive(false);

		tutorialShow = false;
		u.TutorialId = 9;
    }

	/// <summary>
	/// Resizes the slot array to foodPopMax and recreates saved foods from Food_objId_i and
	/// Food_v2_i. It then pops one food per base interval missed since the saved spawn time,
	/// without the portion multiplier; e.g. 60 s at 5 s gives up to 12, limited by free slots.
	/// Last, it resets the timer to now.
	/// </summary>
	public void loadFoods()
	{
		foodObjIds = new int[foodPopMax];
		string _foodLastUpdateDate = EncryptedPlayerPrefs.GetString("foodLastUpdateDate");
		if (_foodLastUpdateDate != String.Empty) {
	        foodLastUpdateDate = DateTime.FromBinary(Convert.ToInt64(_foodLastUpdateDate));
	    }

		for (int i = 0, len = foodObjIds.Length; i < len; ++i) {
		    //食材
			int objId = EncryptedPlayerPrefs.GetInt("Food_objId_" + i, -1);
			if (objId < 0) {
			    continue;
            }
	    	Vector2 pos = EncryptedPlayerPrefs.GetVector2("Food_v2_" + i, new Vector2(0f, 0f));
			// (0, 0) is also the default returned when nothing is stored, so a food saved at
			// exactly that position is not restored.
			if (pos.x == 0f && pos.y == 0f) {
			    continue;
            }
			foodObjIds[i] = 1;
			GameObject food = Instantiate(foodPrefab) as GameObject;
			food.transform.parent = foodPopArea.transform;
			food.transform.localScale = new Vector2(140f, 140f);
			food.transform.localPosition = pos;
			food.GetComponent<Food>().load(i, objId);
		}
		
		// A default DateTime means no spawn time was ever saved, so no catch-up runs on a first
		// launch.
		if (foodLastUpdateDate.CompareTo(new DateTime()) != 0) {
			TimeSpan diffTime = DateTime.Now - foodLastUpdateDate;
			int cnt = (int)Math.Floor(diffTime.TotalSeconds / foodPopInterval);
			for (var i = 0; i < cnt; i++) {
				int objId = getFoodObjEmptyId();
				if (objId < 0) {
					break;
				}
				popFood();
			}
		}
		foodLastUpdateDate = DateTime.Now;
	}
	
	/// <summary>
	/// Restores saved sweets from the Sweets_ keys the same way as loadFoods, but with no catch-up;
	/// waiting sweets are placed later by popSweetsCheck.
	/// </summary>
	public void loadSweets()
	{
		sweetsObjIds = new int[sweetsPopMax];
		for (int i = 0, len = sweetsObjIds.Length; i < len; ++i) {
		    //スイーツ
			int objId = EncryptedPlayerPrefs.GetInt("Sweets_objId_" + i, -1);
			if (objId < 0) {
			    continue;
            }
	    	Vector2 pos = EncryptedPlayerPrefs.GetVector2("Sweets_v2_" + i, new Vector2(0f, 0f));
			if (pos.x == 0f && pos.y == 0f) {
			    continue;
            }
			sweetsObjIds[i] = 1;
			GameObject sweets = Instantiate(sweetsPrefab) as GameObject;
			sweets.transform.parent = sweetsPopArea.transform;
			sweets.transform.localScale = new Vector2(1f, 1f);
			sweets.transform.localPosition = pos;
			sweets.GetComponent<Sweets>().load(i, objId);
		}
	
	}
}
