/*
 * Holds the player's saved progress in one singleton that survives scene loads. Each value is
 * mirrored into EncryptedPlayerPrefs under a key made of "User_" plus the property name. Awake
 * keeps only the instance that Instance returns, sets the localization language from the system
 * language, turns AutoSave on and then loads every field with its default. Each setter stores the
 * field and writes its key, and while AutoSave is on it calls save(). save() rewrites the two
 * arrays and then commits everything to storage.
 */
using UnityEngine;

public class UserData : SingletonMonoBehaviour<UserData>
{
    // チュートリアル
    [SerializeField]
    private int tutorialId;

    // アジュビ
    [SerializeField]
    private int akubiMetamorphosisId;
    [SerializeField]
    private int akubiMetamorphosisToId; // フラグ変更のため、IDがマイナス値の場合は変更中
    [SerializeField]
    private int akubiStep;
    [SerializeField]
    private Vector2 akubiPosition;

    // コイン
    [SerializeField]
    private int coin;

    // チケット
    [SerializeField]
    private int ticket;

    // パラメーター
    [SerializeField]
    private int movementVal;
    [SerializeField]
    private int brainVal;
    [SerializeField]
    private int chubbyVal;
    [SerializeField]
    private int failureVal;

    // 壁紙、床紙、窓、テーブル、ソファー、本棚
    [SerializeField]
    private int wall;
    [SerializeField]
    private int floor;
    [SerializeField]
    private int window;
    [SerializeField]
    private int table;
    [SerializeField]
    private int sofa;
    [SerializeField]
    private int rack;

    // 図鑑フラグ
    [SerializeField]
    private int[] pictureBookIds;

    // 鈴の数
    [SerializeField]
    private int tambourineCount;

    // サンドスクイーズ拡大
    [SerializeField]
    private int portionMagnifications;
    [SerializeField]
    private float portionEndTime;

    // Soomlaの課金済みフラグ
    [SerializeField]
    private int soomlaStoreFlag;

    // レビューの回数
    [SerializeField]
    private int reviewCount;

    // 受け取ったサーバからのプレゼント
    [SerializeField]
    private int[] gotRewardCodeIds;

    //キーの文字列
    private string keyPrefix = "User_";

    /// <summary>
    /// Public and held per instance, so code with the UserData can change these five values for the
    /// running session. save() and load() never touch them, so changes last only until the app
    /// restarts.
    /// </summary>
    public int[] AkubiMaxParam = new int[] {
            10,
            30,
            50,
            100,
            0
    };

    /// <summary>
    /// セーブの自動実行を行うか.
    /// データの変更をしており保存させたくないときはfalseにする
    /// </summary>
    [HideInInspector]
    public bool AutoSave { get; set; }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake()
    {
        // データの二重作成を防ぐ
        if (this != SingletonMonoBehaviour<UserData>.Instance)
        {
            // Destroy(this) removes only this component, not its GameObject. The return skips
            // language setup, DontDestroyOnLoad and loading for the duplicate.
            Object.Destroy(this);
            return;
        }

        //言語切り替え
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            // Every system language except Japanese falls back to English.
            Localization.language = "Japanese";
        } else {
            Localization.language = "English";
        }

        //シーン切り替えの時に削除されないように設定
        Object.DontDestroyOnLoad(gameObject);

        // 自動保存を有効にする
        AutoSave = true;

        // 値のロード
        load();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
    }

    /// <summary>
    /// チュートリアルが終了している段階を保持します
    /// </summary>
    public int TutorialId
    {
        get
        {
            return tutorialId;
        }
        set
        {
            tutorialId = value;
            // Writing the key alone does not commit it. The commit happens in
            // EncryptedPlayerPrefs.Save, which only save() calls.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "TutorialId", value);
            // With AutoSave false, several changes are written but committed together. For
            // example, Coin = 100 then Ticket = 3 writes both keys, and one later save() commits
            // both. save() also sets AutoSave back to true, so the next single change saves at
            // once.
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// アジュビの名前付きのスプライトのIDを保持します
    /// </summary>
    public int AkubiMetamorphosisId
    {
        get
        {
            return akubiMetamorphosisId;
        }
        set
        {
            akubiMetamorphosisId = value;
            // The key string must match the one in load() exactly. If a property is renamed, the
            // string can stay as it is and old saves still load. If the string is changed,
            // existing saved data under the old key is no longer read.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "AkubiMetamorphosisId", value);
            if (AutoSave) {
                save();
            }
        }
    }
    
    /// <summary>
    /// アジュビの変化先のスプライトのIDを保持します
    /// </summary>
    public int AkubiMetamorphosisToId
    {
        get
        {
            return akubiMetamorphosisToId;
        }
        set
        {
            akubiMetamorphosisToId = value;
            // load() gives this -1 when the key is missing, so a new player starts in the negative
            // range that the field comment describes.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "AkubiMetamorphosisToId", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 大人になる時間を保持します
    /// </summary>
    public int AkubiStep
    {
        get
        {
            return akubiStep;
        }
        set
        {
            akubiStep = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "AkubiStep", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// アジュビの名前付きのスプライトの位置を保持します
    /// </summary>
    public Vector2 AkubiPosition
    {
        get
        {
            return akubiPosition;
        }
        set
        {
            akubiPosition = value;
            // A Vector2 goes through SetVector2. When the key is missing, load() returns (0, 500)
            // rather than the origin.
            EncryptedPlayerPrefs.SetVector2(keyPrefix + "AkubiPosition", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 所持コインを保持します
    /// </summary>
    public int Coin
    {
        get
        {
            return coin;
        }
        set
        {
            coin = value;
            // There is no range check, so a negative or overflowed coin total is stored as given.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Coin", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 所持チケットを保持します
    /// </summary>
    public int Ticket
    {
        get
        {
            return ticket;
        }
        set
        {
            ticket = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Ticket", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 運動の値:パラメータ用
    /// </summary>
    public int MovementVal
    {
        get
        {
            return movementVal;
        }
        set
        {
            // The four parameter values follow the same pattern. Nothing in this class compares
            // them to AkubiMaxParam or clamps them.
            movementVal = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "MovementVal", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 脳の値:パラメータ用
    /// </summary>
    public int BrainVal
    {
        get
        {
            return brainVal;
        }
        set
        {
            brainVal = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "BrainVal", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// ぷっくりの値:パラメータ用
    /// </summary>
    public int ChubbyVal
    {
        get
        {
            return chubbyVal;
        }
        set
        {
            chubbyVal = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "ChubbyVal", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// ひっこみじあんの値:パラメータ用
    /// </summary>
    public int FailureVal
    {
        get
        {
            return failureVal;
        }
        set
        {
            failureVal = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "FailureVal", value);
            if (AutoSave)
            {
                save();
            }
        }
    }

    /// <summary>
    /// 壁紙取得
    /// </summary>
    public int Wall
    {
        get
        {
            return wall;
        }
        set
        {
            wall = value;
            // Each of the six room items stores one int, and load() gives each of them 0 when its
            // key is missing.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Wall", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 床取得
    /// </summary>
    public int Floor
    {
        get
        {
            return floor;
        }
        set
        {
            floor = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Floor", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 窓
    /// </summary>
    public int Window
    {
        get
        {
            return window;
        }
        set
        {
            window = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Window", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// テーブル
    /// </summary>
    public int Table
    {
        get
        {
            return table;
        }
        set
        {
            table = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Table", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// ソファー
    /// </summary>
    public int Sofa
    {
        get
        {
            return sofa;
        }
        set
        {
            sofa = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Sofa", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 本棚
    /// </summary>
    public int Rack
    {
        get
        {
            return rack;
        }
        set
        {
            rack = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Rack", value);
            if (AutoSave) {
                save();
            }
        }
    }

    /// <summary>
    /// 図鑑フラグを保持します
    /// </summary>
    public int[] PictureBookIds
    {
        get
        {
            return pictureBookIds;
        }
        set
        {
            pictureBookIds = value;
            // The field keeps the caller's array reference. Later in-place edits to that array
            // change this field too, and they reach storage at the next save(), which rewrites
            // this array.
            EncryptedPlayerPrefs.SetIntArray(keyPrefix + "PictureBookIds", value);
            if (AutoSave)
            {
                save();
            }
        }
    }

    /// <summary>
    /// 持っている鈴の数
    /// </summary>
    public int TambourineCount
    {
        get
        {
            return tambourineCount;
        }
        set
        {
            tambourineCount = value;
            EncryptedPlayerPrefs.SetInt(keyPrefix + "TambourineCount", value);
            if (AutoSave)
            {
                save();
            }
        }
    }

    /// <summary>
    /// サンドスクイーズ拡大の倍率
    /// </summary>
    public int PortionMagnifications
    {
        get
        {
            return portionMagnifications;
        }
        set
        {
            portionMagnifications = value;
            // PortionMagnifications and PortionEndTime are saved apart. Setting one never resets
            // or checks the other.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "PortionMagnifications", value);
            if (AutoSave)
            {
                save();
            }
        }
    }

    /// <summary>
    /// サンドスクイーズ拡大の終了時間
    /// </summary>
    public float PortionEndTime
    {
        get
        {
            return portionEndTime;
        }
        set
        {
            portionEndTime = value;
            // This float goes through SetFloat here and GetFloat in load(), and both must use the
            // same type for the stored value to read back.
            EncryptedPlayerPrefs.SetFloat(keyPrefix + "PortionEndTime", value);
            if (AutoSave)
            {
                save();
            }
        }
    }

    /// <summary>
    /// SoomlaStoreFlag
    /// </summary>
    public int SoomlaStoreFlag
    {
        get
        {
            return soomlaStoreFlag;
        }
        set
        {
            soomlaStoreFlag = value;
        }
    }

    /// <summary>
    /// レビューの回数
    /// </summary>
    public int ReviewCount
    {
        get
        {
            return reviewCount;
        }
        set
        {
            reviewCount = value;
            // When the key is missing, load() starts this count at 2, not 0.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "ReviewCount", value);
            if (AutoSave)
            {
                save();
            }
        }
    }
    
    /// <summary>
    /// 受け取ったプレゼントコードのを保持します
    /// </summary>
    public int[] GotRewardCodeIds
    {
        get
        {
            return gotRewardCodeIds;
        }
        set
        {
            gotRewardCodeIds = value;
            // The array reference is kept as for PictureBookIds, so in-place edits are saved by
            // the next save().
            EncryptedPlayerPrefs.SetIntArray(keyPrefix + "GotRewardCodeIds", value);
            if (AutoSave)
            {
                save();
            }
        }
    }

    // 不具合解消報酬フラグ 0:なし、1:20個とった、2:人型出現
    [SerializeField]
    private int compensation_flag;
    /// <summary>
    /// 不具合解消の報酬の受け取り状態を保持します
    /// </summary>
    public int Compensation_flag
    {
        get
        {
            return compensation_flag;
        }
        set
        {
            compensation_flag = value;
            // The stored int is not checked against the listed states, so any value is saved as
            // given.
            EncryptedPlayerPrefs.SetInt(keyPrefix + "Compensation_flag", value);
            if (AutoSave)
            {
                save();
            }
        }
    }


    /// <summary>
    /// 暗号化して保存
    /// </summary>
    public void save()
    {
        // 配列はVector3などで保存できないのでこちらで保存
        EncryptedPlayerPrefs.SetIntArray(keyPrefix+"PictureBookIds", pictureBookIds);
        // Both arrays are rewritten on every save, so edits made through the getters' returned
        // arrays are saved too. Scalar fields are not rewritten here; they reach storage only
        // through their own setters.
        EncryptedPlayerPrefs.SetIntArray(keyPrefix+"GotRewardCodeIds", gotRewardCodeIds);

        // 暗号化して保存(実際の保存処理)
        EncryptedPlayerPrefs.Save();

        //自動保存ON
        AutoSave = true;
    }

    /// <summary>
    /// 暗号化して読み込み
    /// </summary>
    void load()
    {
        // Defaults apply only when a key is missing. Most values default to 0, the metamorphosis
        // target to -1, the position to (0, 500) and the review count to 2. Fields are set
        // directly, so no setter runs and nothing is written back during loading.
        tutorialId = EncryptedPlayerPrefs.GetInt(keyPrefix + "TutorialId", 0);
        akubiMetamorphosisId = EncryptedPlayerPrefs.GetInt(keyPrefix + "AkubiMetamorphosisId", 0);
        akubiMetamorphosisToId = EncryptedPlayerPrefs.GetInt(keyPrefix + "AkubiMetamorphosisToId", -1);
        akubiStep = EncryptedPlayerPrefs.GetInt(keyPrefix + "AkubiStep", 0);
        akubiPosition = EncryptedPlayerPrefs.GetVector2(keyPrefix + "AkubiPosition", new Vector2(0, 500));

        coin = EncryptedPlayerPrefs.GetInt(keyPrefix + "Coin", 0);
        ticket = EncryptedPlayerPrefs.GetInt(keyPrefix + "Ticket", 0);

        movementVal = EncryptedPlayerPrefs.GetInt(keyPrefix + "MovementVal", 0);
        brainVal = EncryptedPlayerPrefs.GetInt(keyPrefix + "BrainVal", 0);
        chubbyVal = EncryptedPlayerPrefs.GetInt(keyPrefix + "ChubbyVal", 0);
        failureVal = EncryptedPlayerPrefs.GetInt(keyPrefix + "FailureVal", 0);

        wall = EncryptedPlayerPrefs.GetInt(keyPrefix + "Wall", 0);
        floor = EncryptedPlayerPrefs.GetInt(keyPrefix + "Floor", 0);
        window = EncryptedPlayerPrefs.GetInt(keyPrefix + "Window", 0);
        table = EncryptedPlayerPrefs.GetInt(keyPrefix + "Table", 0);
        sofa = EncryptedPlayerPrefs.GetInt(keyPrefix + "Sofa", 0);
        rack = EncryptedPlayerPrefs.GetInt(keyPrefix + "Rack", 0);

        // Arrays are read with no default. What a missing key yields is decided inside
        // EncryptedPlayerPrefs.GetIntArray.
        pictureBookIds = EncryptedPlayerPrefs.GetIntArray(keyPrefix + "PictureBookIds");

        tambourineCount = EncryptedPlayerPrefs.GetInt(keyPrefix + "TambourineCount", 0);
        
        portionMagnifications = EncryptedPlayerPrefs.GetInt(keyPrefix + "PortionMagnifications", 0);
        portionEndTime = EncryptedPlayerPrefs.GetFloat(keyPrefix + "PortionEndTime", 0);

        soomlaStoreFlag = EncryptedPlayerPrefs.GetInt(keyPrefix + "SoomlaStoreFlag", 0);

        reviewCount = EncryptedPlayerPrefs.GetInt(keyPrefix + "ReviewCount", 2);

        gotRewardCodeIds = EncryptedPlayerPrefs.GetIntArray(keyPrefix + "GotRewardCodeIds");
       
        // A missing key reads as 0, the first state in the field comment.
        compensation_flag = EncryptedPlayerPrefs.GetInt(keyPrefix + "Compensation_flag", 0);
    }
}
