/*
 * Sets up the mode select screen. Start resets the button groups, then opens the name window on
 * first run or activates the login bonus window. It also rolls whether to show two ads for JP
 * users based on server ad flags 15 and 16. The first-run flow goes from name entry
 * (CloseNameWindow saves the name) to the registration-code window. Either a successful code send
 * or closing that window sets InitNameKey to 1 and starts the login bonus, so the name window is
 * not shown again. Update releases window.openFlag after a 0.2-second delay.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class ModeSelectManager : MonoBehaviour {
	public TouchMessage stageButton;
	public LoginBonus loginBonusWindow;
	public GameObject defaultButtons;
	public GameObject loginButtons;
	public MessageWindow window;
	/// <summary>
	/// Countdown used by Update before window.openFlag is set.
	/// </summary>
	private float openTimer = 0.2f;

	public GameFeatTarget gameFeatTarget;
	public UILabel idlabel;
	public UILabel titlelabel;
	public UIInput uiInput;
	public MessageWindow namewindow;
	public MessageWindow resisterewindow;
	public UIInput inputResistered_id;
	public MessageWindow massagewindow;
	public UILabel massageTitleLabel;

	private JsonOperation operation;

	/// <summary>
	/// Reply to the code request; errorCode is read only when status is false.
	/// </summary>
	[System.Serializable]
	public class Status
	{
		/// <summary>
		/// ステータス
		/// true  : 成功
		/// false : 失敗
		/// </summary>
		public bool	status;
		
		/// <summary>
		/// エラーコード
		/// </summary>
		public int		errorCode;
	}
	
	void Start () {
		InitStageButton();
		InitNameWindow();

		window.gameObject.SetActive (false);

		//AppAdの表示条件を確認
		var adFlag = MainManager.instance.GetAdFlag(15);
		// Shown only for JP, with a flag present, when the roll is at most percentage.
		// Random.Range(0,100) gives 0 to 99, so percentage 30 passes on 31 of 100 rolls.
		bool appFlag = ObveZa.Android.UserDataManager.GetCountry() == "JP" && adFlag != null && !(adFlag.percentage < Random.Range(0, 100));
		if(appFlag){
			GameFeatManager.instance.VisibleIconAd ();
		}

		adFlag = MainManager.instance.GetAdFlag(16);
		bool targetFlag = ObveZa.Android.UserDataManager.GetCountry() == "JP" && adFlag != null && !(adFlag.percentage < Random.Range(0, 100));
		//独自の広告を表示
		if(targetFlag){
			gameFeatTarget.gameObject.SetActive (true);
		}else{
			gameFeatTarget.gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once openFlag is true the timer stops counting.
		if(window.openFlag == false) {
			openTimer -= Time.deltaTime;
			if(openTimer <= 0.0f) {
				window.openFlag = true;
			}
		}
	}

	void OnDestroy() {
		// Pairs with VisibleIconAd in Start, so the icon ad is removed when this screen goes away.
		GameFeatManager.instance.InvisibleIconAd ();
	}
	
	//永続ステージボタンを初期化する処理
	void InitStageButton(){
		defaultButtons.SetActive(true);
		loginButtons.SetActive(false);
	}
	
	//ログインボーナスを初期化する処理
	void InitLoginBonus(){

		// Activating the object runs LoginBonus.Start on its first activation, which starts the
		// flag request.
		if(!loginBonusWindow.gameObject.activeSelf){
			loginBonusWindow.gameObject.SetActive(true);
		}
	}

	//ランキングからタイトルに戻ってきた時に、ランキングのフラグを下ろす処理
	void SetRankingToTitle(){
		RankingManager.stageSelectToRankingFlag = false;			//ランキングのフラグをfalseにする
	}


	void InitNameWindow(){
		
		// GetInt returns 0 for a missing key, so a first launch opens the name window.
		if(PlayerPrefs.GetInt("InitNameKey") != 1){
			if(Global.country != "JP"){
				titlelabel.text = "Please register the name";
			}
			uiInput.text = SaveData.instance.data.userName;
			idlabel.text = SaveData.instance.data.precentId;
			namewindow.Open ();
		}else{
			
			InitLoginBonus();
		} 
	}
	
	void CloseNameWindow(){
		namewindow.Close ();
		SaveUserName ();
		// The name is saved before the code window opens, so skipping the code still keeps the
		// name.
		resisterewindow.Open ();
	}
	
	void SaveUserName(){
		
		SaveData.instance.data.userName = uiInput.text;
		SaveData.instance.Save ();
		MainManager.instance.InitUserStatus();
	}
	
	void SendResistered_id(){
		operation = JsonManager.Create(URL.SendUserInvitation,
		                               SendResistered_idFinish,
		                               SendResistered_idFaild,
		                               "device_id", Global.deviceId,
		                               "resistered_id", inputResistered_id.text
		);
		operation.Start();
	}
	
	void SendResistered_idFinish(){
		
		var status = operation.GetJson<Status>();
		// On success the key is set so later launches skip straight to the login bonus.
		if(status.status)
		{
			resisterewindow.Close ();
			massagewindow.Open ();
			
			InitLoginBonus();
			
			PlayerPrefs.SetInt("InitNameKey",1);
			
			massageTitleLabel.text = Global.country == "JP" ? "入力が完了しました。" : "Input is complete";
			
		}else{
			// Error codes 1 to 6 each set a message; any other code leaves the previous title text
			// in the opened window.
			switch(status.errorCode) {
			case 1:
				massageTitleLabel.text = Global.country == "JP" ? "無効なコードです。" : "Invalid code";
				break;
			case 2:
				massageTitleLabel.text = Global.country == "JP" ? "このコードはすでに\n入力されています。" : "The code has already been entered";
				break;
			case 3:
				massageTitleLabel.text = Global.country == "JP" ? "このコードはすでに\n使用されています。" : "This code has been used already";
				break;
			case 4:
				massageTitleLabel.text = Global.country == "JP" ? "サーバーエラーです。" : "Is a server error";
				break;
			case 5:
				massageTitleLabel.text = Global.country == "JP" ? "登録人数が\n上限に達しています。" : "Number of registrants has\n reached its upper limit.";
				break;
			case 6:
				massageTitleLabel.text = Global.country == "JP" ? "相手の登録人数が\n上限に達しています。" : "Registration number of \nthe other party has reached its \nupper limit.";
				break;
			}
			massagewindow.Open ();
		}
	}
	
	void SendResistered_idFaild(){
		massageTitleLabel.text = Global.country == "JP" ? "通信エラーです。" : "Communication error";
		massagewindow.Open ();
	}
	
	void CloseResistereWindow(){
		resisterewindow.Close ();
		// Closing the code window also completes first-run setup and starts the login bonus.
		PlayerPrefs.SetInt("InitNameKey",1);
		
		InitLoginBonus();
	}

}
