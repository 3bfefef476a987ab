/*
 * Holds player progress in one static SaveData instance and copies it to and from a local database
 * through ORMAccess. The database has an int table and a string table, keyed by the enum indices.
 * Awake sets the instance and, once per process through the static initFlag, fills the Global
 * device fields and loads data. Save runs on pause, on quit and after chance points change. Dialog
 * choices and an ad key live in PlayerPrefs instead, outside Save.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa;
using ObveZa.Android;
using ObveZa.Basic.Data;
using ObveZa.Network;


public class SaveData : MonoBehaviour {

	/// <summary>
	/// Each value is the Id of a row in the int table. total bounds the save loop, so a new field
	/// needs a value below total and a case in both Save and Load.
	/// </summary>
	public enum tbl_data_int_index : int {
		user_id = 0,
		loginTotal = 1,
		chancePoint = 2,
		continuePoint = 3,
		endressScore = 4,
		hammerPoint = 5,
		rainbowPoint = 6,
		continueLoginTotal = 7,
		totalLoginDay = 8,
		muteFlag = 9,
		notificationFlag = 10,
		addchance = 11, // Int
		diamondPoint = 12,
		slowPoint = 13,
		bombPoint = 14,
		crossPoint = 15,
		iconId = 16,
		expenseStar = 17,
		playLockStage = 18,
		playLockTimer = 19,

		total = 20
	}
	/// <summary>
	/// String table rows. playTime, addChanceTimer and logoutTime are numbers kept as text and
	/// parsed on load.
	/// </summary>
	public enum tbl_data_str_index : int {
		deviceId = 0,
		userName = 1,
		playTime = 2,  // Double
		addChanceTimer = 3, // Float
		logoutTime = 4, // long
		precentID = 5, // string
		total = 6
	}

	/// <summary>
	/// Field initializers are the defaults a new player gets, for example chancePoint 5, iconId 1
	/// and playLockTimer -1. Load keeps them for any row missing from the table.
	/// </summary>
	[System.Serializable]
	public class Data{
		public Data(){
		}
		public int user_id;
		public string deviceId;
		public double playTime;
		public int loginTotal;
		//プレゼント用ポイント(攻撃クリアタイム蓄積秒数)
		public float addChanceTimer = 0;
		//ポイント
		public int chancePoint = 5;
		public int continuePoint = 1;
		public int endressScore;
		public int hammerPoint = 1;
		public int rainbowPoint;
		public int continueLoginTotal;
		public int totalLoginDay;
		//環境
		public string userName = "Player";
		public bool muteFlag = false;
		public bool notificationFlag = false;
		public int addChance = 0; // int
		public int diamondPoint = 0;
		public int slowPoint;
		public int bombPoint;

		public int crossPoint;
		public int iconId = 1;
		public int expenseStar;
		//ログインタイムと時間ベースで付与するチャンス用
		public long logoutTime;
		public string precentId ;

		//ステージ情報
		public List<int> stageStars = new List<int>();
		public List<RankingManager.RankList.Rank> localScoreList = new List<RankingManager.RankList.Rank>();

		public int playLockStage = 50 ;
		public float playLockTimer = -1 ;
	}

	[SerializeField]
	private MainManager mainManager;
	public ORMAccess oRMAccess;
	public ORMAccessMst oRMAccessMst ;

	[System.Serializable]
	public class StageStarsData{
		public List<int> difficult = new List<int>();
		public List<int> eventStage1 = new List<int>();
		public List<int> eventStage2 = new List<int>();
		public List<int> eventStage3 = new List<int>();
		public List<int> eventStage4 = new List<int>();
		public List<int> eventStage5 = new List<int>();
		public List<int> saturday_sunday = new List<int>();
		public List<int> monday = new List<int>();
		public List<int> tuesday = new List<int>();
		public List<int> wednesday = new List<int>();
		public List<int> thursday = new List<int>();
		public List<int> friday = new List<int>();
	}

	public static SaveData instance;
	public Data data;
	public StageStarsData stageStarsData ;

	public const string plesentIconActive_key = "plesentIconActive";

	public const int chanceMax = 5;
	/// <summary>
	/// 600 s, that is, 10 minutes.
	/// </summary>
	public const float addChanceTime = 600;
	public const int playLockStageSpan = 50 ;
	public const float playLockStageUnlockStar = 2.4f ;
	/// <summary>
	/// 48 hours in seconds: 48 × 3600 = 172800.
	/// </summary>
	public const float playLockTime = 48 * 3600 ;
	/// <summary>
	/// The count at which GetDialogNoIdList turns true.
	/// </summary>
	public const int NoSumMax = 5;

	void Awake() {
        AwakeInstance();

        // initFlag is static, so the globals and the load run only for the first SaveData to wake
        // in the process, even if a later scene holds another one.
        if (initFlag){
            InitGlobal();
            InitData();
            initFlag = false;
        }
    }

    static bool initFlag = true;
    public static readonly string dialoginsentiveParam = "dialog_insenttiveparam" ;
    public static readonly string dialogOkIdListKey = "dialog_ok_id_list_Key";
    public static readonly string dialogNoIdListKey = "dialog_no_id_list_Key";



	void Start () {
	
	}
	
	void Update () {
	
	}
	/// <summary>
	/// Saving on pause as well as on quit keeps progress if the process is ended while in the
	/// background.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause){
            Save();
        }
	}

	void OnApplicationQuit() {
        Save();
    }

    /// <summary>
    /// Keeps the first instance. A later one destroys only this component, not its GameObject.
    /// </summary>
    void AwakeInstance(){
        if(instance == null) {
			instance = this;
		} else {
			Destroy(this);
		}
    }

	public void StageSave(int gameMode, int stage, int data){
		if (oRMAccess != null
		    && oRMAccess.dbManager != null) {

			oRMAccess.UpdateStage (gameMode, stage, data);
		}
	}

	public void Save(){
		Save(true) ;
	}
	/// <summary>
	/// Writes every int row, then every string row. Nothing is written in debug mode or before the
	/// database exists.
	/// </summary>
	public void Save(bool commitFlag){
       
        if (mainManager.debugFlag
            ||oRMAccess == null
			||oRMAccess.dbManager == null
		){
            return;
        }

		// Each index from 0 to total-1 is cast to the enum and matched. An index without a case is
		// skipped.
		for (int index = 0; index < (int)tbl_data_int_index.total; index ++){
			switch( (tbl_data_int_index)index ){
			case SaveData.tbl_data_int_index.user_id:
				oRMAccess.UpdateDataInt (index, instance.data.user_id);
				break;
			case SaveData.tbl_data_int_index.loginTotal:
				oRMAccess.UpdateDataInt(index, instance.data.loginTotal);
				break;
			case SaveData.tbl_data_int_index.chancePoint:
				oRMAccess.UpdateDataInt(index, instance.data.chancePoint);
				break;
			case SaveData.tbl_data_int_index.continuePoint:
				oRMAccess.UpdateDataInt(index, instance.data.continuePoint);
				break;
			case SaveData.tbl_data_int_index.endressScore:
				oRMAccess.UpdateDataInt(index, instance.data.endressScore);
				break;

			case SaveData.tbl_data_int_index.hammerPoint:
				oRMAccess.UpdateDataInt(index, instance.data.hammerPoint);
				break;
			case SaveData.tbl_data_int_index.rainbowPoint:
				oRMAccess.UpdateDataInt(index, instance.data.rainbowPoint);
				break;
			case SaveData.tbl_data_int_index.continueLoginTotal:
				oRMAccess.UpdateDataInt(index, instance.data.continueLoginTotal);
				break;
			case SaveData.tbl_data_int_index.totalLoginDay:
				oRMAccess.UpdateDataInt(index, instance.data.totalLoginDay);
				break;
			// Mute and notification flags are stored inverted: true is written as 0 and false as
			// 1. Load maps 0 back to true.
			case SaveData.tbl_data_int_index.muteFlag:
				if (instance.data.muteFlag == true) {
					oRMAccess.UpdateDataInt (index, 0) ;
				} else {
					oRMAccess.UpdateDataInt (index, 1) ;
				}
				break;
			case SaveData.tbl_data_int_index.notificationFlag:
				if (instance.data.notificationFlag == true) {
					oRMAccess.UpdateDataInt (index, 0);
				} else {
					oRMAccess.UpdateDataInt (index, 1);
				}
				break;
			case SaveData.tbl_data_int_index.addchance:
				oRMAccess.UpdateDataInt (index, instance.data.addChance);
				break;
			case SaveData.tbl_data_int_index.diamondPoint:
				oRMAccess.UpdateDataInt (index, instance.data.diamondPoint);
				break;
			case SaveData.tbl_data_int_index.slowPoint:
				oRMAccess.UpdateDataInt (index, instance.data.slowPoint);
				break;
			case SaveData.tbl_data_int_index.bombPoint:
				oRMAccess.UpdateDataInt (index, instance.data.bombPoint);
				break;
			case SaveData.tbl_data_int_index.crossPoint:
				oRMAccess.UpdateDataInt (index, instance.data.crossPoint);
				break;
			case SaveData.tbl_data_int_index.iconId:
				oRMAccess.UpdateDataInt(index, instance.data.iconId);
				break;
			case SaveData.tbl_data_int_index.expenseStar:
				oRMAccess.UpdateDataInt (index, instance.data.expenseStar);
				break;
			case SaveData.tbl_data_int_index.playLockStage:
				oRMAccess.UpdateDataInt(index, instance.data.playLockStage) ;
				break;
			case SaveData.tbl_data_int_index.playLockTimer:
				// The float timer is truncated toward zero for the int table, so 12.7 saves as 12
				// and -1 stays -1.
				oRMAccess.UpdateDataInt(index, (int)instance.data.playLockTimer) ;
				break;
			}
		}
		for (int index = 0; index < (int)tbl_data_str_index.total; index ++){
			switch( (tbl_data_str_index)index ){
			case SaveData.tbl_data_str_index.deviceId:
				oRMAccess.UpdateDataStr (index, instance.data.deviceId);
				break;
			case SaveData.tbl_data_str_index.userName:
				oRMAccess.UpdateDataStr (index, instance.data.userName);
				break;
			case SaveData.tbl_data_str_index.playTime:
				// Invariant culture fixes the decimal separator, so Load's invariant parse reads
				// the value back on any device locale.
				oRMAccess.UpdateDataStr (index, instance.data.playTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
				break;
			case SaveData.tbl_data_str_index.addChanceTimer:
				oRMAccess.UpdateDataStr (index, instance.data.addChanceTimer.ToString(System.Globalization.CultureInfo.InvariantCulture));
				break;
			case SaveData.tbl_data_str_index.logoutTime:
				// Stores the current clock in ticks, not data.logoutTime, so the saved value is
				// the moment of this save.
				oRMAccess.UpdateDataStr (index, System.DateTime.Now.Ticks.ToString() );
				break;
			case SaveData.tbl_data_str_index.precentID:
				oRMAccess.UpdateDataStr (index, instance.data.precentId);
				break;
			}
		}
	}


	public void Commit(){
		ObveZa.Basic.Data.Serialize.Commit();
    }

	public void ScoreSave(int score){
		oRMAccess.UpdateDataScore (score);
	}
	public List<Tbl_Score> GetScore(){
		return oRMAccess.GetDataScore ();
	}



    /// <summary>
    /// Copies device id, country and MAC address into Global. Load may later replace the device id
    /// with the stored one.
    /// </summary>
    void InitGlobal(){
        Global.mono         = this;
        Global.deviceId     = UserDataManager.GetDeviceID();
        Global.country      = UserDataManager.GetCountry();
        Global.macaddress   = UserDataManager.GetMacAddress();


		Debug.Log ("deviceId = " + Global.deviceId) ;
		Debug.Log ("country = " + Global.country) ;

       
    }
	void InitData(){
        Load();
    }

	void Load(){
        // clearFlag also skips loading, which leaves data as it was.
        if (mainManager.debugFlag
            || mainManager.clearFlag
            || oRMAccess == null
			|| oRMAccess.dbManager == null
		) {
            return;
        }

		// Starting from a new Data means any row absent from the table keeps its field default.
		SaveData.Data saveData = new SaveData.Data ();
		List<Tbl_Data_Int> datas_int = oRMAccess.GetDataInt () ;

		for (int index = 0; index < datas_int.Count; index ++) {
			// Rows are matched by Id, not by position, so table order does not matter and unknown
			// Ids are ignored.
			switch (datas_int[index].Id) {
			case (int)SaveData.tbl_data_int_index.user_id:
				saveData.user_id = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.loginTotal:
				saveData.loginTotal = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.chancePoint:
				saveData.chancePoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.continuePoint:
				saveData.continuePoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.endressScore:
				saveData.endressScore = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.hammerPoint:
				saveData.hammerPoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.rainbowPoint:
				saveData.rainbowPoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.continueLoginTotal:
				saveData.continueLoginTotal = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.totalLoginDay:
				saveData.totalLoginDay = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.muteFlag:
				if (datas_int [index].Data == 0){
					saveData.muteFlag = true;
				} else {
					saveData.muteFlag = false;
				}
				break;
			case (int)SaveData.tbl_data_int_index.notificationFlag:
				if (datas_int [index].Data == 0) {
					saveData.notificationFlag = true;
				} else {
					saveData.notificationFlag = false;
				}
				break;
			case (int)SaveData.tbl_data_int_index.addchance:
				saveData.addChance = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.diamondPoint:
				saveData.diamondPoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.slowPoint:
				saveData.slowPoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.bombPoint:
				saveData.bombPoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.crossPoint:
				saveData.crossPoint = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.iconId:
				saveData.iconId = datas_int[index].Data;
				break;
			case (int)SaveData.tbl_data_int_index.expenseStar:
				saveData.expenseStar = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.playLockStage:
				saveData.playLockStage = datas_int [index].Data ;
				break;
			case (int)SaveData.tbl_data_int_index.playLockTimer:
				saveData.playLockTimer = datas_int [index].Data ;
				break;
			}
		}

		List<Tbl_Data_Str> datas_string = oRMAccess.GetDataStr () ;
		for (int index = 0; index < datas_string.Count; index ++) {
			switch (datas_string [index].Id) {
			case (int)SaveData.tbl_data_str_index.deviceId:
				saveData.deviceId = datas_string [index].Data;
				break;
			case (int)SaveData.tbl_data_str_index.userName:
				saveData.userName = datas_string [index].Data;
				break;
			case (int)SaveData.tbl_data_str_index.playTime:
				// A malformed string makes Parse throw, which stops the rest of the load.
				saveData.playTime = double.Parse (datas_string [index].Data, System.Globalization.CultureInfo.InvariantCulture);
				break;
			case (int)SaveData.tbl_data_str_index.addChanceTimer:
				saveData.addChanceTimer = float.Parse (datas_string [index].Data, System.Globalization.CultureInfo.InvariantCulture);
				break;
			case (int)SaveData.tbl_data_str_index.logoutTime:
				// Parsed with the current culture, unlike the two above. The saved text is an
				// integer tick count.
				saveData.logoutTime = long.Parse (datas_string [index].Data);
				break;
			case (int)SaveData.tbl_data_str_index.precentID:
				saveData.precentId = datas_string [index].Data ;
				break;
			}
		}

		if (saveData != null) {
			instance.data = saveData;
		}

		WorldManager.LoadStageData ();

		// A non-empty stored device id overrides the one InitGlobal read from the device.
		if (instance.data.deviceId != null
			&& instance.data.deviceId.Length > 0
        ) {
			Global.deviceId = instance.data.deviceId;
		}
	}

    // MARK: 小物入れ
	public static void AddChancePoint(int add){
        // Does nothing before any SaveData has woken. Otherwise it adds the points and saves at
        // once.
        if (instance == null){
            return;
        }
		instance.data.chancePoint += add;
        instance.Save();
    }

    // Appリクエスト受付処理
    public static void AppRequestChancePoint(FBResult fbr){
        // Adds chance points equal to the number of recipients FacebookManager returns as valid.
        // It then records each non-empty recipient with Service.InsertFacebook, passing 1 if valid
        // and 0 if not. For example, three recipients with two valid give +2 points and records 1,
        // 1, 0. With a null valid list, no points are added and every recipient is recorded with
        // 0.
        if(fbr == null) {
			return ;
		}
	   
		FacebookManager.Result result = FacebookUtility.Deserialize(fbr);
		if( result == null || result.to == null || result.to.Length == 0) {
			return ;
		}
        List<string> validList = FacebookManager.AppDailyUniqueValidRequestUser(result);
        if(validList != null) {
            AddChancePoint(validList.Count);
            // A recipient listed twice is recorded twice. Points come only from validList.Count.
            for(int i = 0, max = result.to.Length; i < max; i++) {
				if(string.IsNullOrEmpty(result.to[i])) {
					continue;
				}

                bool isSendToFacebook = false;
                for(int j = 0, max2 = validList.Count; j < max2; j++) {
                    if(result.to[i] == validList[j]) {
                        isSendToFacebook = true;
                        break;
                    }
                }

                if(isSendToFacebook) {
					Service.InsertFacebook (FB.UserId, result.to [i],
						1, 
						0, 0, 0, 0, "", "", "", "", ""
					);
                } else {
                    Service.InsertFacebook (FB.UserId, result.to [i], 
						0, 
						0, 0, 0, 0, "", "", "", "", ""
                    );

                }
			}
		} else {
			for(int i = 0, max = result.to.Length; i < max; i++) {
				if(string.IsNullOrEmpty(result.to[i])) {
					continue;
				}

				Service.InsertFacebook (FB.UserId, result.to [i],
					0, 
					0, 0, 0, 0, "", "", "", "", ""
                );
            }
        }
    }

	//広告キー
	public int incentiveParam{
		get {
			// Kept in PlayerPrefs, so it is stored independently of Save and the database.
			return PlayerPrefs.GetInt(dialoginsentiveParam, 0 );
		}
		set {
			PlayerPrefs.SetInt(dialoginsentiveParam, value);
		}
	}

	/// <summary>
	/// 選択した状態を保存
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SaveDialogOkIdList(int index, bool flag) {
		// Keys are the prefix plus the index, such as dialog_ok_id_list_Key3 for index 3. The
		// HasKey write is overwritten by the next line.
		if (!PlayerPrefs.HasKey (dialogOkIdListKey + index)) {
			PlayerPrefs.SetInt(dialogOkIdListKey + index ,  0) ;
		}
		PlayerPrefs.SetInt (dialogOkIdListKey + index, flag == true ? 1 : 0);
	}

	/// <summary>
	/// 選択した過去の履歴が正しいかどうか
	/// </summary>
	/// <returns><c>true</c>, if dialog no list was gotten, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public bool GetDialogOkIdList(int index) {
		// Reading creates the key with 0 if it is missing, so an unseen index reads false and
		// leaves a stored entry.
		if (!PlayerPrefs.HasKey (dialogOkIdListKey + index)) {
			PlayerPrefs.SetInt(dialogOkIdListKey + index ,  0) ;
		}
		return PlayerPrefs.GetInt (dialogOkIdListKey + index) >= 1 ? true : false;
	}

	/// <summary>
	/// Nきた日数保存
	/// </summary>
	/// <param name="index">Index.</param>
	public void SaveDialogNoIdList(int index) {
		// Each call adds one to that index's counter, starting from 0.
		PlayerPrefs.SetInt(dialogNoIdListKey + index, GetDialogNo (index) + 1) ;
	}

	/// <summary>
	/// Nきた量を取得
	/// </summary>
	/// <returns><c>true</c>, if dialog no list was gotten, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public bool GetDialogNoIdList(int index) {
		// True once SaveDialogNoIdList has run NoSumMax (5) times for that index.
		return PlayerPrefs.GetInt(dialogNoIdListKey + index, 0) >= 
			NoSumMax ;
	}

	/// <summary>
	/// Nきた量を取得
	/// </summary>
	/// <returns><c>true</c>, if dialog no list was gotten, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public int GetDialogNo(int index) {
		return PlayerPrefs.GetInt(dialogNoIdListKey + index, 0) ;
	}


}
