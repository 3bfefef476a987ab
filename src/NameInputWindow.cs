/*
 * Asks once for a player name. Start fills the input with the saved name and opens the prompt
 * unless the PlayerPrefs flag is already 1. SaveUserName stores the name, saves, refreshes user
 * status and sets the flag, so the prompt doesn't open again.
 */
using System;
using UnityEngine;

public class NameInputWindow : MonoBehaviour {
	
	private const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";

	public UIInput inputName;
	public MessageWindow window;
	// Use this for initialization
	void Start () {

		//スタート時の処理

		if(PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey,0) == 1) return ;

		inputName.text = SaveData.instance.data.userName;

		window.text = Global.country == "JP" ? "名前を入力してください" : "Please enter your name";

		window.openFlag = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 入力された名前を保存する
	/// </summary>
	void SaveUserName()
	{
		switch(Application.loadedLevelName)
		{
		case "Ranking":
			// In the Ranking scene, the ranking manager's own input field is updated to the new
			// name too.
			var rankingManager = UnityEngine.Object.FindObjectOfType(typeof(RankingManager)) as RankingManager;
			rankingManager.uiInput.text = inputName.text;
			break;
		case "Event":
			break;
		}

		SaveData.instance.data.userName = inputName.text;
		SaveData.instance.Save();
		MainManager.instance.InitUserStatus();
		PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
	}
}
