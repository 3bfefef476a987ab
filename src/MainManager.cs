using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ObveZa.MonoBehaviour.Singleton;
using ObveZa.MonoBehaviour.WWW.Json;
using ObveZa.Android;
using ObveZa.Android.Ad;

public class MainManager : MonoBehaviour {

	public static MainManager instance {
		get;
		private set;
	}

	[System.Serializable]
	public class UserStatus {
		public int user_id;
		public string deviceId;
		public string user_state01;
		public string user_state02;
		public string user_state03;
		public string user_state04;
		public string user_state05;
		public string user_state06;
		public string user_state07;
		public string user_state08;
		public string user_state09;
		public string user_state10;
		public bool invitationFlag;
		public bool status;
		public bool eof;

		public string resistered_id;
	}

	public UnityEngine.AudioSource touchSound;

	public MessageWindow messageWindow;

	UserStatus userStatus;
	JsonOperation userStatusOperation;
	bool sendUserStatus;

	[System.Serializable]
	public class AdList {
		
		[System.Serializable]
		public class Ad {
			public int id;
			public int appearanceId;
			public int percentage;
			public int state01;
			public int state02;
			public int state03;
			public int state04;
			public int state05;
			public int state06;
			public string string01;
			public string string02;
		}

		public Ad[] adList;
	}
	public AdList adList;
	
	JsonOperation adStatusOperation;
	
	AndroidBackButton androidBackButton;
	public string backButtonNeutralUrl;

	JsonOperation firstLoginOperation;

	JsonOperation userLoginOperation;
	bool sendUserLogin;

	[System.Serializable]
	public class IncentiveFlag {

		[System.Serializable]
		public class Attribute {
			public int id;
			public int activeFlg;
			public string startDatetime;
			public string endDatetime;
			public int dispType;
			public int intervalType;
			public int intervalVolume;
			public int stateCode;
			public int textCode;
			public int isOneTimeOnly;
			public int incentiveType;
			public int incentiveVolume;
			public string title;
			public string message;
			public string textOk;
			public string textNg;
			public string imageName;
			public string url;
		}

		public Attribute[] incentive_list;
	}

	IncentiveFlag incentiveFlag;
	int incentiveDispType;

	float dialogOpenTimer;
	
	int attributeIndex;

	public MessageWindow informationDialog;
	public UILabel informationDialogTitle;
	public TouchMessage positiveMessage;
	public TouchMessage positiveMessageVerCheck;
	public GameObject informationDialogPositiveObject;
	public GameObject informationDialogNegativeObject;
	public UILabel informationDialogPositiveLabel;
	public UILabel informationDialogNegativeLabel;
	public Vector3 positivePos;
	public Vector3 negativePos;
	
	JsonOperation incentiveFlagOperation;

	public enum IncentiveParamsType {
		TitleRate,
		StageStartRate,
		StageResultRate,

		TitleVerCheck,

		Max
	}

	public bool debugFlag;
	public bool debugPrintFlag;

	public bool clearFlag;
	
	public SaveData saveData;

	public GameObject debugView;

	public static bool sendTimePlayUnlockFlag;

	public static AudioSource bgm = null;

	List<JsonOperation> operationList = new List<JsonOperation>();

	bool[] incentiveMessageEndFlags = new bool[(int)IncentiveParamsType.Max];

	void Awake() {

		InitInstance();
		
		InitDebug();

		InitStagePlayLockTimer ();
	}

	// Use this for initialization
	void Start () {

		InitBGM();

		InitChancePoint();
		
		InitUserStatus();
		
		InitAdvertisement();
		
		InitFirstLogin();
		
		InitUserLogin();
		
		InitPlayTime();
		
		InitInformationDialog ();
		
		OpenInformationDialog((int)IncentiveParamsType.TitleVerCheck);

		FacebookManager.LoginCompleteRegister
		(
			(result)=>
			{
				Service.UpdateFacebookUser();
			}
		);

		//ランダムフレンド招待で招待ランダムフレンドへ招待
		FacebookAppRequestButton.CallbackUniqueRegister
		(
			SaveData.AppRequestChancePoint
		);
	}
	
	// Update is called once per frame
	void Update () {

		UpdatePlayTime();

		UpdateChancePoint();

		UpdateInformationDialog();

		UpdateStagePlayLockTimer ();
	}
	
	void LateUpdate () {
		
	}
	
	void FixedUpdate () {
		
	}
	
	void OnDestroy() {
		
	}
	
	void OnEnable() {
		
	}
	
	void OnDisable() {
		
	}
	
	void OnApplicationPause(bool pause) {
		
		if(pause) {
			SaveUserStatus();
			SaveUserLogin();
			
			SetNotification();
		}
		else {
			startTime = (int)Time.realtimeSinceStartup;
			
			InitPlayTime();

			InitChancePoint();

			InitStagePlayLockTimer();

			InitNotification();
		}
	}
	
	void OnApplicationFocus(bool focus) {
		
	}

	void OnApplicationQuit() {
	}

	void InitInstance() {

		if(instance != null) {
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	void InitBGM() {
		
		bgm = gameObject.GetComponent<AudioSource>();
		if (SaveData.instance.data.muteFlag == false) {
			bgm.Play ();
		}
	}

	public void ApplicationQuit() {
		SaveUserStatus();
		SaveUserLogin();
		SetNotification ();

		StartCoroutine( Wait () );
	}

	public IEnumerator Wait() {

		while(sendUserStatus || sendUserLogin) {
			yield return null;
		}

		MediationAdManager.DestroyAd();
		Application.Quit();
	}

	void InitChancePoint () {
		SaveData.instance.data.addChanceTimer -= (DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / 10000000;
		while (SaveData.instance.data.addChanceTimer < 0) {
			if (SaveData.instance.data.chancePoint < SaveData.chanceMax + SaveData.instance.data.addChance) {
				SaveData.instance.data.chancePoint ++;
				SaveData.instance.data.addChanceTimer += SaveData.addChanceTime;
			} else {
				SaveData.instance.data.addChanceTimer = SaveData.addChanceTime;
				break;
			}
		}
	}

	void UpdateChancePoint() {

		if(SaveData.instance.data.chancePoint < SaveData.chanceMax + SaveData.instance.data.addChance) {
			SaveData.instance.data.addChanceTimer -= Time.deltaTime;

			if(SaveData.instance.data.addChanceTimer < 0) {
				SaveData.instance.data.chancePoint ++;
				SaveData.instance.data.addChanceTimer = SaveData.addChanceTime;
			}
		}
		else {
			SaveData.instance.data.addChanceTimer = SaveData.addChanceTime;
		}
	}
	
	void InitPlayTime () {
		playTimeTotal = SaveData.instance.data.playTime;
	}
	
	void UpdatePlayTime () {
		playTimeTotal += Time.deltaTime;
	}
	
	void AddJsonOperation(JsonOperation operation) {
		if(operation.success == null) {
			operation.success = new List<Action>();
		}
		if(operation.failure == null) {
			operation.failure = new List<Action>();
		}

		operation.success.Add(JsonOperationFinish);
		operation.failure.Add(JsonOperationFinish);

		operationList.Add(operation);

		if(operationList.Count == 1) {
			operationList[0].Start();
			operationList.Remove(operationList[0]);
		}
	}

	void JsonOperationFinish() {
		if(operationList.Count > 0) {
			var operation = operationList[0];
			operationList.Remove(operationList[0]);
			operation.Start();
		}
	}

	public double playTimeTotal {get; private set;}

	#region ユーザーステータス
	public void InitUserStatus() {
		SaveUserStatus();
	}
	
	void SaveUserStatus() {
		
		//デバッグの時は通信をしない
		if(debugFlag) {
			return;
		}

		userStatusOperation	= JsonManager.Create(URL.UpdateUserStatus, 
														SaveUserStatusFinish, 
														SaveUserStatusFailure,
														"device_id", Global.deviceId, 
														"country_code", Global.country,
														"user_name",		SaveData.instance.data.userName,
														"icon_id",			SaveData.instance.data.iconId.ToString(), 
														"user_state01",	SaveData.instance.data.stageStars.Count.ToString(), 
														"user_state02",	SaveData.instance.data.playTime.ToString(), 
														"user_state03",	SaveData.instance.data.endressScore.ToString(), 
														"user_state04",	WorldManager.getStageStarsNumAll().ToString(),
														"user_state05",	SaveData.instance.data.expenseStar.ToString(),
														"app_ver",	"3");
		userStatusOperation.Start();
		sendUserStatus = true;
	}
	
	void SaveUserStatusFinish () {

		if(userStatusOperation.GetJson<UserStatus>() != null) {
			UserStatus userStatus = userStatusOperation.GetJson<UserStatus>();
			
			SaveData.instance.data.precentId = userStatus.resistered_id;
			
			if(string.IsNullOrEmpty(SaveData.instance.data.deviceId)) {
				
				SaveData.instance.data.user_id = userStatus.user_id;
				SaveData.instance.data.deviceId = userStatus.deviceId;
				
				Global.deviceId = userStatus.deviceId;
			}
			
			Global.invitationFlag = userStatus.invitationFlag;
			
			SaveData.instance.Save();
		}

		sendUserStatus = false;
	}

	void SaveUserStatusFailure () {

		sendUserStatus = false;
	}
	#endregion
	
	#region 広告管理
	void InitAdvertisement() {

		adStatusOperation	= JsonManager.Create(URL.LoadAdStatus, 
													LoadAdvertisementFlagSuccess, 
													LoadAdvertisementFlagFailure,
										            "device_id", Global.deviceId, 
										            "country_code", Global.country);
		adStatusOperation.Start();

		if(DontDestroySingleton<AndroidManager>.Instance != null) {
			androidBackButton = DontDestroySingleton<AndroidManager>.Instance.GetComponent<AndroidBackButton>();
		}
	}
	
	void LoadAdvertisementFlagSuccess() {
		
		//非ログイン状態の時は、リストに要素が無い
		//(端末が最初起動になるのは、バージョンアップぐらいしかありえないので、
		//非ログイン状態での最初の起動時の処理は省いた)

		adList = adStatusOperation.GetJson<AdList>();

		var ad = GetAdFlag(1);
		if(ad != null) {
			if(DontDestroySingleton<InterstitialAdManager>.Instance != null) {

				if(UnityEngine.Random.Range(0, 100) < ad.percentage) {
					DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
				}
				else if (UnityEngine.Random.Range(0, 100 - ad.percentage) < (MainManager.instance.GetAdFlag(7)?.percentage ?? 0)) {
					ExchangerPluginAndroid.ShowFullScreen (false, false);
				}
				else if (UnityEngine.Random.Range(0, 100 - ad.percentage - (MainManager.instance.GetAdFlag(7)?.percentage ?? 0)) < (MainManager.instance.GetAdFlag(10)?.percentage ?? 0)) {
					AppExTradeManager.Show ();
				}
				else if (UnityEngine.Random.Range(0, 100 - ad.percentage - (MainManager.instance.GetAdFlag(7)?.percentage ?? 0) - (MainManager.instance.GetAdFlag(10)?.percentage ?? 0)) < (MainManager.instance.GetAdFlag(26)?.percentage ?? 0)) {
					if (UserDataManager.GetCountry ().ToLower () == "jp") {
						ImobileInterstitialAdManager.Create(true, false, true);
					}
					else {
						if (MainManager.instance.GetAdFlag(26).state01 == 1) {
							DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
						}
						else if (MainManager.instance.GetAdFlag(26).state01 == 2) {
							ExchangerPluginAndroid.ShowFullScreen (false, false);
						}
					}
				}
			}
		}
		else if(DontDestroySingleton<InterstitialAdManager>.Instance != null) {
		
			int percentage = 0;
			if(UnityEngine.Random.Range(0, 100) < percentage) {
				DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
			}
			else if (UnityEngine.Random.Range(0, 100 - percentage) < percentage) {
				ExchangerPluginAndroid.ShowFullScreen (false, false);
			}
		}
		
		if(androidBackButton != null) {
			androidBackButton.neutralGameObject = this.gameObject;
			androidBackButton.neutralMethod = "AndroidBackButtonNeutral";

			var country = Global.country;
			if(country == "JP") {
				ad = GetAdFlag(2);
				if(ad != null) {
					androidBackButton.neutralText = ad.string01;
					backButtonNeutralUrl = ad.string02;
				}
			}
			else {
				ad = GetAdFlag(3);
				if(ad != null) {
					androidBackButton.neutralText = ad.string01;
					backButtonNeutralUrl = ad.string02;
				}
			}
		}

		ad = GetAdFlag(4);
		if(ad != null) {
			TitleManager.moreUrl = ad.string02;
		}
	}

	public AdList.Ad GetAdFlag(int id) {

		if(adList != null) {
			for(int i=0; i<adList.adList.Length; i++) {
				if(adList.adList[i].id == id) {
					return adList.adList[i];
				}
			}
		}
		return null;
	}

	void LoadAdvertisementFlagFailure() {
		
		int percentage = 0;
		if(DontDestroySingleton<InterstitialAdManager>.Instance != null && UnityEngine.Random.Range(0, 100) < percentage) {
			DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
		}
		adStatusOperation.DebugLog();
	}
	
	void AndroidBackButtonNeutral() {
		
		Application.OpenURL(backButtonNeutralUrl);
	}
	#endregion

	#region 初回起動管理
	void InitFirstLogin () {
		
		//初回ログイン
		if(SaveData.instance.data.loginTotal == 1) {
			firstLoginOperation	= JsonManager.Create(URL.InsertUserAction, 
														"device_id", Global.deviceId,
														"action_category", "0");
			firstLoginOperation.Start();
		}
	}
	#endregion

	#region ログイン・ログアウト管理
	public int startTime{get; private set;}
	void InitUserLogin () {

		//ログインカウント
		SaveData.instance.data.loginTotal++;
		//プレイ時間
		startTime = (int)Time.realtimeSinceStartup; 
	}
	
	void SaveUserLogin () {

		//終了送信が処理が終了されない事があるので、アプリ終了後に送信
		sendUserLogin = true;
		
		SaveData.instance.data.playTime += (int)(Time.realtimeSinceStartup) - startTime;
		SaveData.instance.data.logoutTime = DateTime.Now.Ticks;
		SaveData.instance.Save();

		//最後にログインした時間を保存する。
		userLoginOperation	= JsonManager.Create(URL.InsertUserLogin, 
													SaveUserLoginSuccess,
													SaveUserLoginFailure,
													"device_id", Global.deviceId,
													"total_playtime", ((int)(Time.realtimeSinceStartup) - startTime).ToString(),
													"app_ver",	"3");
		userLoginOperation.Start();
	}

	void SaveUserLoginSuccess() {
		sendUserLogin = false;
	}

	void SaveUserLoginFailure() {
		sendUserLogin = false;
	}
	#endregion

	#region お知らせダイアログ管理
	
	void InitInformationDialog() {
		
		positivePos = informationDialogPositiveObject.transform.localPosition;
		negativePos = informationDialogNegativeObject.transform.localPosition;;
	}
	
	public void OpenInformationDialog(int dispType) {
		
		Debug.Log("OpenInformationDialog");
		
		if(incentiveMessageEndFlags[dispType] == true) {
			return;
		}
		incentiveMessageEndFlags[dispType] = true;
		
		incentiveDispType = dispType;
		incentiveFlagOperation	= JsonManager.Create(URL.LoadIncentiveFlgResource, 
														LoadIncentiveFlagSuccess,
														LoadIncentiveFlagFailure,
														"device_id", Global.deviceId, 
														"country_code", Global.country.ToLower(),
														"disp_type", incentiveDispType.ToString());
		#if UNITY_EDITOR
		incentiveFlagOperation.forcibly = true;
		#endif
		incentiveFlagOperation.Start();
	}
	
	void UpdateInformationDialog() {

		if(dialogOpenTimer > 0) {
			dialogOpenTimer -= Time.deltaTime;
			if(dialogOpenTimer <= 0) {
				informationDialog.Open();
			}
		}
	}
	
	void LoadIncentiveFlagSuccess() {
		
		Debug.Log("LoadIncentiveFlagSuccess");
		
		incentiveFlag = incentiveFlagOperation.GetJson<IncentiveFlag>();
		if(incentiveFlag == null || incentiveFlag.incentive_list == null || incentiveFlag.incentive_list.Length <= 0) {
			return;
		}
		
		attributeIndex = -1;
		for(int i=0; i<incentiveFlag.incentive_list.Length; i++) {
			if(incentiveFlag.incentive_list[i].activeFlg == 1) {
				attributeIndex = i;
				break;
			}
		}
		if(attributeIndex == -1) {
			return;
		}

		var attribute = incentiveFlag.incentive_list[attributeIndex];

		var verCheck = attribute.dispType == (int)IncentiveParamsType.TitleVerCheck;

		////指定回数目でなければ終了
		if(attribute.intervalVolume > 0) {
			if(SaveData.instance.data.loginTotal % attribute.intervalVolume != 0) {
				
				CheckLatestVersion(verCheck);
				return;
			}
		}
		
		//一度でも表示した場合は表示しない
		if(attribute.isOneTimeOnly == -1) {
			
			if(SaveData.instance.GetDialogOkIdList(attribute.id) == true) {
				CheckLatestVersion(verCheck);
				return;
			}
			
			if(SaveData.instance.GetDialogNoIdList(attribute.id) == true) {
				CheckLatestVersion(verCheck);
				return;
			}
		}

		//バージョンチェック
		if(verCheck == false) {
			
			//一度でも押した場合は表示しない
			int param = SaveData.instance.incentiveParam;
			int num = attribute.id - 1;
			int mult = 1;
			if(attribute.isOneTimeOnly == -1 && num >= 0) {
				for(int i=0; i<num; i++) {
					mult *= 10;
				}
				if(param >= mult) {
					param /= mult;
					if(param % 10 == (int)DialogParams.PositiveClick) {
						CheckLatestVersion(verCheck);
						return;
					}
				}
			}
		} else {

			if(attribute.intervalType <= 21) {
				CheckLatestVersion(verCheck);
				return;
			}

			positiveMessage.onClickFlag = false;
			positiveMessageVerCheck.onClickFlag = true;
		}
		//ステージ指定クリアでなければ終了
		if (verCheck == false) {
			if(attribute.intervalType >= SaveData.instance.data.stageStars.Count) {
				
				CheckLatestVersion(verCheck);
				return;
			}
			
			positiveMessage.onClickFlag = true;
			positiveMessageVerCheck.onClickFlag = false;
		}

		informationDialogTitle.text = attribute.title;
		informationDialog.text = attribute.message;
		
		informationDialogPositiveObject.transform.localPosition = positivePos;
		informationDialogNegativeObject.transform.localPosition = negativePos;
		if(string.IsNullOrEmpty(attribute.textOk) || attribute.textCode == 2) {
			informationDialogPositiveObject.SetActive(false);
			var ve = informationDialogNegativeObject.transform.localPosition;
			ve.x = 0;
			informationDialogNegativeObject.transform.localPosition = ve;
		}
		else {
			informationDialogPositiveObject.SetActive(true);
			informationDialogPositiveLabel.text = attribute.textOk;
		}
		if(string.IsNullOrEmpty(attribute.textNg) || attribute.textCode == 1) {
			informationDialogNegativeObject.SetActive(false);
			var ve = informationDialogPositiveObject.transform.localPosition;
			ve.x = 0;
			informationDialogPositiveObject.transform.localPosition = ve;
		}
		else {
			informationDialogNegativeObject.SetActive(true);
			informationDialogNegativeLabel.text = attribute.textNg;
		}
		
		if((string.IsNullOrEmpty(attribute.textOk) == false && attribute.textCode != 2) || 
		   (string.IsNullOrEmpty(attribute.textNg) == false && attribute.textCode != 1)) {
			
			informationDialog.Open();
		}
	}
	
	void LoadIncentiveFlagFailure() {
		Debug.Log("LoadIncentiveFlagFailure");
	}

	void CheckLatestVersion(bool verCheck) {
		if(verCheck == false) {
			return;
		}
		
		OpenInformationDialog((int)IncentiveParamsType.TitleRate);
	}
	
	void InformationDialogPositive() {
		
		var attribute = incentiveFlag.incentive_list[attributeIndex];
		
		//一度でも押した場合は表示しない
		if(attribute.isOneTimeOnly == -1) {
			SaveData.instance.SaveDialogOkIdList(attribute.id, true);
		}

		//参照しているidの桁と同じインデックスに１を入れています
		//表示されている桁の数を参照し1以外なら変更する。
		int param = SaveData.instance.incentiveParam;
		int num = attribute.id - 1;
		int mult = 1;
		if(num >= 0) {
			for(int i=0; i<num; i++) {
				mult *= 10;
			}
			if(param >= mult) {
				param /= mult;
				if(param % 10 == (int)DialogParams.NegativeClick) {
					SaveData.instance.incentiveParam += mult;
				}
			}
			else {
				SaveData.instance.incentiveParam += mult;
			}
		}
		
		switch(attribute.incentiveType) {
		case 1:
			SaveData.instance.data.continuePoint += attribute.incentiveVolume;
			break;
		case 3:
			SaveData.instance.data.chancePoint += attribute.incentiveVolume;
			break;
		case 21:
			SaveData.instance.data.diamondPoint += attribute.incentiveVolume;
			break;
		}
		
		Application.OpenURL(attribute.url);
	}
	
	void InformationDialogNeutral() {
	}
	
	void InformationDialogNegative() {
		
		var attribute = incentiveFlag.incentive_list[attributeIndex];
		
		//一度でも押した場合は表示しない
		if(attribute.isOneTimeOnly == -1) {
			SaveData.instance.SaveDialogNoIdList(attribute.id);
		}
	}
	#endregion
	
	#region デバッグ用
	void InitDebug () {
		
		if(clearFlag == true) {
			saveData.data = new SaveData.Data();
			saveData.Save();
		}
		if(debugFlag == true) {
			for(int i=0; i<StageData.stageTotal; i++) {
				saveData.data.stageStars.Add(1);
			}
			for(int i=0; i<DifficultStageData.stageTotal; i++) {
				saveData.stageStarsData.difficult.Add(1);
			}

			saveData.data.chancePoint = 1000;
			saveData.data.hammerPoint = 5;
			saveData.data.continuePoint = 3;
		}
		
		if(debugPrintFlag == true) {
			if(debugView.gameObject.activeSelf == false) {
				debugView.gameObject.SetActive(true);
			}
		}
	}
	#endregion
	void SetNotification() {

		if(DontDestroySingleton<MyNotificationManager>.Instance != null) {
			if(SaveData.instance.data.chancePoint < SaveData.chanceMax + SaveData.instance.data.addChance && SaveData.instance.data.notificationFlag == false) {
				DontDestroySingleton<MyNotificationManager>.Instance.SetOneTimeNotificationFromApp(NOTIFICATION_TYPE.CHANCE, (int)((SaveData.chanceMax + SaveData.instance.data.addChance - SaveData.instance.data.chancePoint - 1) * SaveData.addChanceTime + SaveData.instance.data.addChanceTimer) * 1000);
			}
		}
	}

	void InitNotification() {

		if(DontDestroySingleton<MyNotificationManager>.Instance != null) {
			DontDestroySingleton<MyNotificationManager>.Instance.Init(false);
		}
	}
	
	void OpenTwitter() {
	}

	void InitStagePlayLockTimer() {

		if (SaveData.instance.data.playLockTimer > 0) {
			SaveData.instance.data.playLockTimer -= (DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / 10000000;
			if (SaveData.instance.data.playLockTimer <= 0) {
				SaveData.instance.data.playLockTimer = 1;
			}
		}
	}

	void UpdateStagePlayLockTimer() {

		if (SaveData.instance.data.playLockTimer > 0) {
			SaveData.instance.data.playLockTimer -= Time.deltaTime;
			if (SaveData.instance.data.playLockTimer <= 0) { 
				SaveData.instance.data.playLockTimer = -1;
				SaveData.instance.data.playLockStage += 50;
				if (MainManager.sendTimePlayUnlockFlag == false) {
					JsonOperation operation = JsonManager.Create(URL.InsertUserAction, 
			                                "device_id", Global.deviceId,
			                                "action_state01", ""+SaveData.instance.data.stageStars.Count,
			                                "action_category", "7",
													"app_ver",	"3");
					operation.Start ();
				}
			} 
		} else {
			if (SaveData.instance.data.playLockStage <= SaveData.instance.data.stageStars.Count) {
				if (SaveData.instance.data.playLockTimer < 0) {
					if (((SaveData.instance.data.stageStars.Count - SaveData.instance.data.playLockStage) < 1)) {
						SaveData.instance.data.playLockTimer = 3600 * 48;
					}
				}
			}
		}
	}
}
