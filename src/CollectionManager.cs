/*
 * Builds the collection screen from master data. At Start it clones one of three grid templates
 * for each collection type, lays the clones out side by side, hides the pieces the player owns,
 * and fills the profile labels and avatar. Touch handlers receive the string parameters written
 * into each clone's TouchMessage send objects: "type,piece" for a piece, or a zero-based index for
 * a filter. They route these to the description window or the enlarged collection window. The
 * order in Start matters, because InitCollection walks the list that InitCollectionType builds.
 * Icon and invitation-code changes go to the server through JsonManager operations, and their
 * callbacks update the windows.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using ObveZa.MonoBehaviour.WWW.Json;

public class CollectionManager : MonoBehaviour
{
	/// <summary>
	/// One entry per collection type, as returned by GetCollectionMstTypeCount; each entry's Count
	/// picks the template grid.
	/// </summary>
	private List<Mst_Collection> list_collectionTypeNo;
		
	public MessageWindow messageWindow;
	public UILabel message;
	

	/// <summary>
	/// Horizontal spacing, in local units, between adjacent collection grids.
	/// </summary>
	private const int positionX = 560;
	/// <summary>
	/// Static, so it outlives scene loads; when set, the next back press returns to stage select
	/// and clears it.
	/// </summary>
	public static bool backStageSelectFlg;

	public CollectionIndex index4;
	public CollectionIndex index9;
	public CollectionIndex index16;
	public GameObject DragDummy;

	/// <summary>
	/// Clones are stored in the same order as list_collectionTypeNo, so index i holds collection
	/// type i + 1.
	/// </summary>
	private List<CollectionIndex> listCollection;

	public MessageWindow collectionWindow;
	public GameObject collectionWindowPanel;
	public UILabel collectionWindowTitleLabel;
	public GameObject Fillter;
	public GameObject openResisteredButton;

	/// <summary>
	/// The enlarged copy shown in the collection window; only the latest copy is held, and Close
	/// destroys it.
	/// </summary>
	GameObject clone;

	public UISprite avatar;
	public UILabel clearStageLabel;
	public UILabel nameLabel;
	public UILabel starLabel;
	public UILabel idLabel;
	public UILabel collectionLabel;
	public UISprite avatar2;

	public AvaterIcon[] avaterIcons;

	public MessageWindow iconWindow;

	public MessageWindow resisterewindow;
	public UIInput inputResistered_id;
	public MessageWindow massagewindow;
	public UILabel massageTitleLabel;

	/// <summary>
	/// Shape of the invitation response read by GetJson; errorCode is consulted only when status is
	/// false.
	/// </summary>
	[System.Serializable]
	public class Status
	{
		public bool status;
		public int errorCode;
	}
	
	/// <summary>
	/// Kept as a field so SendResistered_idFinish can read the response of the request that
	/// SendResistered_id started.
	/// </summary>
	JsonOperation operation;
	public MessageWindow namewindow;

	public UIInput uiInput;
	// Use this for initialization
	void Start ()
	{
		
		InitCollectionType();
		InitCollection();
		InitMyPage();
		InitIcon();
		InitResisterdButton();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	private void InitCollectionType()
	{
		// Without master data nothing is built; InitCollection checks the same condition and also
		// returns.
		if (SaveData.instance.oRMAccessMst == null || SaveData.instance.oRMAccessMst.dbManager == null)
			return;
		listCollection = new List<CollectionIndex>();
		list_collectionTypeNo = SaveData.instance.oRMAccessMst.GetCollectionMstTypeCount();

		for (int i = 0; i < list_collectionTypeNo.Count; i++)
		{
			GameObject obj = null;
			// The piece count of a type selects the template with that many pieces; for example, 9
			// clones index9.
			switch (list_collectionTypeNo[i].Count)
			{
				case 4:
					obj = (GameObject)Instantiate(index4.gameObject);
					break;
				case 9:
					obj = (GameObject)Instantiate(index9.gameObject);
					break;
				case 16:
					obj = (GameObject)Instantiate(index16.gameObject);
					break;
				case 25:
					break;
			}
			obj.gameObject.name = "Collection" + (i+1);
			CollectionIndex collection = obj.GetComponent<CollectionIndex>();
			obj.transform.parent = index4.transform.parent;
			obj.transform.localScale = index4.transform.localScale;
			// Grids line up to the right of index4's position; the third type (i = 2) sits 2 * 560
			// = 1120 units to the right.
			obj.transform.localPosition = index4.transform.localPosition + Vector3.right * i * positionX;
			for (int j = 0; j < collection.peacesList.Count; j++)
			{
				// Each piece sends "typeNo,pieceNo", both one-based, which CallMassage splits to
				// look up its description; for example, i = 1 and j = 4 gives "2,5".
				collection.peacesList[j].gameObject.GetComponent<TouchMessage>().sendObjects[0].stringParam = (i + 1) + "," + (j + 1);
			}
			// Backgrounds cycle through four sprites, so type 5 (i = 4) uses bg_collection1 again.
			collection.backGround.spriteName = "bg_collection" + ((i % 4)+1);
			// The filter sends the zero-based index, which TouchCollection parses back into
			// listCollection.
			collection.filter.GetComponent<TouchMessage>().sendObjects[0].stringParam = i.ToString();
			
			listCollection.Add(collection);
		}

		// Places the drag area 410 units past the last grid; with three types it sits 2 * 560 +
		// 410 = 1530 units right of index4.
		DragDummy.transform.localPosition = index4.transform.localPosition +
											Vector3.right * ((list_collectionTypeNo.Count - 1) * positionX + 410);
		
		// The templates are hidden only after every clone has been made from them, so only the
		// clones remain visible.
		index4.gameObject.SetActive(false);
		index9.gameObject.SetActive(false);
		index16.gameObject.SetActive(false);
	}
	
	private void InitCollection()
	{
		if (SaveData.instance.oRMAccessMst == null || SaveData.instance.oRMAccessMst.dbManager == null)
			return;
		for (int i = 0; i < listCollection.Count; i++)
		{
			for (int j = 0; j < listCollection[i].peacesList.Count; j++)
			{
				// A non-null record for (type, piece) means the player owns it, so its Peaces
				// object is deactivated at once rather than faded.
				if (SaveData.instance.oRMAccess.GetCollectionTypeNo(i + 1, j + 1) != null)
				{
					listCollection[i].peacesList[j].backGroundOff();
				}
			}
		}
	}

	//ToMode
	public static void TouchBackButton()
	{
		// The flag is cleared as it is used, so later back presses go to ModeSelect.
		if (backStageSelectFlg)
		{
			backStageSelectFlg = false;
			SceneManager2.instance.Load("StageSelect000");
		}
		else
		{
			SceneManager2.instance.Load("ModeSelect");
		}
	}

	/// <summary>
	/// Instance form of the static handler, with the same routing.
	/// </summary>
	public void TouchBackButton2()
	{
		if (backStageSelectFlg)
		{
			backStageSelectFlg = false;
			SceneManager2.instance.Load("StageSelect000");
		}
		else
		{
			SceneManager2.instance.Load("ModeSelect");
		}
	}
	void CallMassage(string str)
	{
		if (SaveData.instance.oRMAccessMst == null || SaveData.instance.oRMAccessMst.dbManager == null)
			return;
		// Expects "type,piece" as written in InitCollectionType; both parts are passed on as
		// strings.
		string[] strs = str.Split(',');
		Mst_Collection res = SaveData.instance.oRMAccessMst.GetCollectionMstTypeno(strs[0], strs[1]);
		// Stored descriptions contain literal backslash-n pairs, which become real line breaks for
		// the label.
		message.text = res.Description.Replace("\\n","\n");
		messageWindow.Open();
	}
	void TouchCollection(string no)
	{
		// no is the zero-based index from a filter; the copy includes the grid's current piece
		// states, so owned pieces stay hidden in the window too.
		clone = (GameObject)Instantiate(listCollection[int.Parse(no)].gameObject);
		CollectionIndex collection = clone.GetComponent<CollectionIndex>();
		clone.transform.parent = collectionWindowPanel.transform;
		clone.transform.localPosition = new Vector3(0,0,-300);
		clone.transform.localScale = new Vector3(0.8f,0.8f,1f);
		// The copy's own filter is hidden and the screen-level Fillter is shown; Close turns
		// Fillter back off.
		collection.filter.SetActive(false);
		Fillter.SetActive(true);
		
		string collectionNo = string.Empty;
		// The one-based number picks the Japanese title; numbers above 20 leave it empty.
		switch (int.Parse(no)+1)
		{
			case 1:
				collectionNo = "壱の伝 ";
				break;
			case 2:
				collectionNo = "弐の伝 ";
				break;
			case 3:
				collectionNo = "参の伝 ";
				break;
			case 4:
				collectionNo = "肆の伝 ";
				break;
			case 5:
				collectionNo = "伍の伝 ";
				break;
			case 6:
				collectionNo = "陸の伝 ";
				break;
			case 7:
				collectionNo = "漆の伝 ";
				break;
			case 8:
				collectionNo = "捌の伝 ";
				break;
			case 9:
				collectionNo = "玖の伝 ";
				break;
			case 10:
				collectionNo = "拾の伝 ";
				break;
			case 11:
				collectionNo = "拾壱の伝 ";
				break;
			case 12:
				collectionNo = "拾弐の頁 ";
				break;
			case 13:
				collectionNo = "拾参の頁 ";
				break;
			case 14:
				collectionNo = "拾肆の頁 ";
				break;
			case 15:
				collectionNo = "拾伍の頁 ";
				break;
			case 16:
				collectionNo = "拾陸の頁 ";
				break;
			case 17:
				collectionNo = "拾漆の頁 ";
				break;
			case 18:
				collectionNo = "拾捌の頁 ";
				break;
			case 19:
				collectionNo = "拾玖の伝 ";
				break;
			case 20:
				collectionNo = "弐拾の伝 ";
				break;
		}
		// Other countries get "Collection" plus the one-based number; for example, no = "2" gives
		// Collection3.
		collectionWindowTitleLabel.text = Global.country == "JP" ? collectionNo : "Collection" + ((int.Parse(no) + 1).ToString());

		collectionWindow.Open();
	}
	void Close()
	{
		// Destroying immediately removes the copy before the next TouchCollection makes a new one.
		DestroyImmediate(clone);
		Fillter.SetActive(false);
		collectionWindow.Close();
	}

	void InitMyPage()
	{
		// The cleared-stage count is the number of entries in stageStars.
		clearStageLabel.text = SaveData.instance.data.stageStars.Count.ToString();
		nameLabel.text = SaveData.instance.data.userName;
		starLabel.text = WorldManager.getStageStarsNumAll().ToString();
		idLabel.text = SaveData.instance.data.precentId;
		// The owned-piece count comes from the player's collection records.
		collectionLabel.text =  SaveData.instance.oRMAccess.GetCollection().Count.ToString();
	}

	void ChangeIcon(string id)
	{
		// The id is stored before the sprite search, so an id with no matching icon is still saved
		// while the avatars keep their sprites; EnterIcon later sends this stored id.
		SaveData.instance.data.iconId = int.Parse(id);
		for (int i = 0; i < avaterIcons.Length; i++)
		{
			if (avaterIcons[i].id == int.Parse(id))
			{
				avatar.spriteName = avaterIcons[i].IconSprite.spriteName;
				avatar2.spriteName = avaterIcons[i].IconSprite.spriteName;
				break;
			}
		}
	}

	/// <summary>
	/// Applies the saved iconId to both avatar sprites; an id with no match leaves them unchanged.
	/// </summary>
	void InitIcon()
	{
		for (int i = 0; i < avaterIcons.Length; i++)
		{
			if (avaterIcons[i].id == SaveData.instance.data.iconId)
			{
				avatar.spriteName = avaterIcons[i].IconSprite.spriteName;
				avatar2.spriteName = avaterIcons[i].IconSprite.spriteName;
				break;
			}
		}
	}

	void EnterIcon()
	{
		// Success and failure both call SaveUserStatusFinish, so the icon window closes whatever
		// the result, and the local id is kept either way.
		JsonOperation json = JsonManager.Create(
			URL.UpdateUserStatus,
			SaveUserStatusFinish,
			SaveUserStatusFinish,
			"device_id", Global.deviceId,
			"icon_id", SaveData.instance.data.iconId.ToString()
		);
		json.Start();
	}

	void SaveUserStatusFinish()
	{
		iconWindow.Close();
	}
	void OpenNameWindow()
	{
		uiInput.text = SaveData.instance.data.userName;
		namewindow.Open();
	}
	void CloseNameWindow()
	{
		namewindow.Close();
		// The window closes first; then the input text is saved locally, shown, and passed on
		// through MainManager.
		SaveUserName();
	}
	
	void SaveUserName()
	{
		SaveData.instance.data.userName = uiInput.text;

		nameLabel.text = SaveData.instance.data.userName;
		SaveData.instance.Save();
		MainManager.instance.InitUserStatus();
	}

	void InitResisterdButton()
	{
		// The invitation entry button is hidden unless Global.invitationFlag is set.
		if (Global.invitationFlag == false)
		{
			openResisteredButton.SetActive(false);
		}
	}
	
	void OpenResistereWindow()
	{
		resisterewindow.Open();
	}
	
	void SendResistered_id()
	{
		// Sends the typed code with the device id; the callbacks read the response from operation.
		operation = JsonManager.Create(
			URL.SendUserInvitation,
			SendResistered_idFinish, SendResistered_idFaild,
			"device_id", Global.deviceId,
			"resistered_id", inputResistered_id.text);
			operation.Start();
	}

	void SendResistered_idFinish()
	{
		Status res = operation.GetJson<Status>();
		// A true status means the code was accepted; otherwise errorCode 1 to 6 picks the message,
		// and any other code leaves the label's previous text.
		if (res.status == true)
		{
			resisterewindow.Close();
			
			massagewindow.Open();
			massageTitleLabel.text =Global.country == "JP" ? "入力が完了しました。" : "Input is complete";
		}
		else
		{
			switch (res.errorCode)
			{
				case 1 :
					massageTitleLabel.text = Global.country == "JP" ? "無効なコードです。": "Invalid code";
					break;
				case 2 :
					massageTitleLabel.text = Global.country == "JP" ? "このコードはすでに\n入力されています。" : "The code has already been entered";
					break;
				case 3 :
					massageTitleLabel.text = Global.country == "JP" ? "このコードはすでに\n使用されています。" : "This code has been used already";
					break;
				case 4 :
					massageTitleLabel.text = Global.country == "JP" ? "サーバーエラーです。" : "Is a server error";
					break;
				case 5 :
					massageTitleLabel.text = Global.country == "JP" ? "登録人数が\n上限に達しています。" : "Number of registrants has\n reached its upper limit.";
					break;
				case 6 :
					massageTitleLabel.text = Global.country == "JP" ? "相手の登録人数が\n上限に達しています。" : "Registration number of \nthe other party has reached its \nupper limit.";
					break;

			}
			massagewindow.Open();
		}
	}
	/// <summary>
	/// Transport failure only shows a message; the invitation window stays open.
	/// </summary>
	void SendResistered_idFaild()
	{
		massageTitleLabel.text =Global.country == "JP" ? "通信エラーです。":"Communication error";
		massagewindow.Open();
	}
	
	void CloseResistereWindow()
	{
		resisterewindow.Close();
	}
}
