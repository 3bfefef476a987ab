/*
 * Shows either the pending gift list or the gift history in a scrolling panel. GetList and
 * GetHistory both destroy the current rows, put the panel back at the position and clip range
 * saved in Start, and send a request with the device id. Their success callbacks parse the reply
 * into Data. CreateIndex then clones the hidden template row once per entry, stacking the clones
 * downward, and the clip range and drag collider are resized to fit. One jsonOperation field
 * serves both requests, so each callback reads whichever operation was started last.
 */
using UnityEngine;
using System.Collections.Generic;

using ObveZa.MonoBehaviour.WWW.Json;

public class GiftWindow : MonoBehaviour
{
	/// <summary>
	/// This row pitch in local units sets row positions, the clip height and the drag collider
	/// height.
	/// </summary>
	const float indexHeight = 105f;

	/// <summary>
	/// Captured in Start before any rows exist and restored on every reload, so a scrolled panel
	/// starts again from the top.
	/// </summary>
	Vector3 draggablePanelDefaultPosition;
	Vector4 draggablePanelDefaultClipRange;

	public UIPanel draggablePanel;
	public UIDragPanelContents dragCollider;

	public UILabel giftTabLabel;
	public UILabel recordTabLabel;

	public GiftIndex indexOriginal;
	/// <summary>
	/// Rows currently shown; this window creates and destroys them.
	/// </summary>
	List<GiftIndex> indexList = new List<GiftIndex>();

	JsonOperation jsonOperation;

	public GameObject openButton;
	public UILabel newLabel;

	void Start ()
	{
		giftTabLabel.text = (Global.country == "JP") ? "プレゼント" : "GIFT";
		recordTabLabel.text = (Global.country == "JP") ? "りれき" : "RECORD";

		// 最初から存在する、オリジナルは非表示にしておく
		if(indexOriginal.gameObject.activeSelf) {
			// The template stays inactive; each clone is activated on its own in CreateIndex.
			indexOriginal.gameObject.SetActive(false);
		}

		//　初期リスト取得時の位置、クリップ範囲
		draggablePanelDefaultPosition = draggablePanel.transform.localPosition;
		// GetList relies on these defaults, so they are recorded before the first request.
		draggablePanelDefaultClipRange = draggablePanel.clipRange;

		GetList();
	}
	
	void Update () {
	}

	//------------------------------
	//プレゼント一覧取得
	//------------------------------
	void GetList ()
	{
		// ギフトIndex（プレゼントの内容を表示するコンポーネント）をリスト破棄
		for(int i = 0; i < indexList.Count; i++) {
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear();

		// バネ移動を無効にする
		if(draggablePanel.GetComponent<SpringPanel>() != null) {
			// The spring is turned off so it cannot pull the panel away from the position restored
			// just below.
			draggablePanel.GetComponent<SpringPanel>().enabled = false;
		}
		// クリップ範囲を元に戻す
		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		draggablePanel.clipRange = draggablePanelDefaultClipRange;

		jsonOperation = JsonManager.Create(URL.RequestPresentList,
			GetListSuccess,
			"device_id", Global.deviceId
		);
		jsonOperation.Start();
	}

	void GetListSuccess ()
	{
		Data data = jsonOperation.GetJson<Data>();

		CreateIndex(data);

		for(int i = 0; i < indexList.Count; i++) {
			// The pending list blanks the receive-time label and keeps the send time; the history
			// view does the opposite.
			indexList[i].getTimeLabel.text = string.Empty;
		}

		UpdatePanelClipRange();
		UpdateDragCollider();

		// When at least one gift is listed, the new label and the open button are shown, and the
		// preference key is set to 1. An empty list hides both but does not clear the key.
		bool newFlag = (indexList.Count > 0);
		if(newLabel.gameObject.activeSelf != newFlag) {
			newLabel.gameObject.SetActive(newFlag);
		}
		if(indexList.Count > 0) {
			PlayerPrefs.SetInt(SaveData.plesentIconActive_key, 1);
		}
		if(openButton.gameObject.activeSelf != newFlag) {
			openButton.SetActive(newFlag);
		}
	}

	//------------------------------
	//プレゼント履歴一覧取得
	//------------------------------
	void GetHistory ()
	{
		// ギフトIndex（プレゼントの内容を表示するコンポーネント）をリスト破棄
		for(int i = 0; i < indexList.Count; i++) {
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear();

		// バネ移動を無効にする
		if(draggablePanel.GetComponent<SpringPanel>() != null) {
			draggablePanel.GetComponent<SpringPanel>().enabled = false;
		}
		// クリップ範囲を元に戻す
		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		draggablePanel.clipRange = draggablePanelDefaultClipRange;

		jsonOperation = JsonManager.Create(URL.RequestPresentHistory,
			GetHistorySuccess,
			"device_id", Global.deviceId
		);
		jsonOperation.Start();
	}

	void GetHistorySuccess ()
	{
		Data data = jsonOperation.GetJson<Data>();

		CreateIndex(data);
		for(int i = 0; i < indexList.Count; i++) {
			// History rows go through Hide, so they are greyed and lose their get button.
			indexList[i].Hide();
			indexList[i].insertTimeLabel.text = string.Empty;
		}

		UpdatePanelClipRange();
		UpdateDragCollider();
	}

	//------------------------------
	//通常プレゼント、履歴共通のIndex生成
	//------------------------------
	void CreateIndex (Data data)
	{
		// Rows are stacked by the current list count, which starts at zero after a reload, so
		// entry i sits indexHeight*i below the template.
		for(int i = 0; i < data.present_list.Length; i++) {
			GiftIndex giftIndex = Instantiate(indexOriginal) as GiftIndex;

			// Setting the parent keeps the world transform, so the template's local scale is
			// copied back in afterwards.
			giftIndex.transform.parent = indexOriginal.transform.parent;
			giftIndex.transform.localScale = indexOriginal.transform.localScale;
			giftIndex.transform.localPosition = indexOriginal.transform.localPosition +
				Vector3.down * indexHeight * indexList.Count;
			giftIndex.gameObject.SetActive(true);

			giftIndex.textLabel.text = data.present_list[i].userMessage;
			giftIndex.insertTimeLabel.text = data.present_list[i].insertDatetime;
			giftIndex.getTimeLabel.text = data.present_list[i].presentGetTime;

			giftIndex.id = data.present_list[i].id;
			giftIndex.presentType = data.present_list[i].presentType;
			giftIndex.elementId = data.present_list[i].elementId;
			giftIndex.elementVolume = data.present_list[i].elementVolume;
			giftIndex.getCountLabel.text = giftIndex.elementVolume.ToString();

			// The icon is chosen by category. Collection keeps the template's sprite. An unknown
			// category shows a not-supported message and loses its get button.
			switch((BuyButton.Category)giftIndex.presentType) {
				case BuyButton.Category.ContinueTicket:
					giftIndex.icon.spriteName = "continue";
					break;
				case BuyButton.Category.LifeUp:
					giftIndex.icon.spriteName = "life";
					break;
				case BuyButton.Category.Hammer:
					giftIndex.icon.spriteName = "sword";
					break;
				case BuyButton.Category.Rainbow:
					giftIndex.icon.spriteName = "block_19_1";
					break;
				case BuyButton.Category.LifeLimitPlus:
					giftIndex.icon.spriteName = "add_life";
					break;
				case BuyButton.Category.Slow:
					giftIndex.icon.spriteName = "block_21_1";
					break;
				case BuyButton.Category.Bomb:
					giftIndex.icon.spriteName = "block_16_1";
					break;
				case BuyButton.Category.Cross:
					giftIndex.icon.spriteName = "block_14_1";
					break;
				case BuyButton.Category.ExpenseStar:
					giftIndex.icon.spriteName = "result_star_1";
					break;
				case BuyButton.Category.Diamond_1:
					giftIndex.icon.spriteName = "diamond_3";
					break;
				case BuyButton.Category.StageUnlock:
					giftIndex.icon.spriteName = "frame_6_1";
					break;
				case BuyButton.Category.Collection:
					break;
				case BuyButton.Category.DifficultStageUnlock:
					giftIndex.icon.spriteName = "frame_6_6";
					break;
				default:
					giftIndex.textLabel.text = (Global.country == "JP") ? "バージョン未対応" : "Version not supported";
					Destroy(giftIndex.getButton.gameObject);
					break;
			}

			indexList.Add(giftIndex);
		}
	}

	void UpdatePanelClipRange ()
	{
		// Only fewer than 5 rows shrink the clip; with 5 or more, the default range restored on
		// reload stays. With 2 rows the center y is 105*2*-0.5+15 = -90 and the height is 210+30 =
		// 240.
		if(indexList.Count < 5) {
			draggablePanel.clipRange = new Vector4(draggablePanel.clipRange.x, indexHeight * indexList.Count * -0.5f + 15f, draggablePanel.clipRange.z, indexHeight * indexList.Count + 30f);
		}
	}

	void UpdateDragCollider ()
	{
		// The collider height equals the total row height, for example 3 rows give 315.
		dragCollider.transform.localScale = new Vector3(dragCollider.transform.localScale.x, indexHeight * indexList.Count, dragCollider.transform.localScale.z);
	}

	void ClickOpenButton ()
	{
		// The new label is hidden before the list reloads; GetListSuccess shows it again if any
		// gifts come back.
		if(newLabel.gameObject.activeSelf) {
			newLabel.gameObject.SetActive(false);
		}
		GetList();
	}

	/// <summary>
	/// Mirrors the JSON reply shared by the list and history requests; CreateIndex reads only
	/// present_list.
	/// </summary>
	[System.Serializable]
	public class Data
	{
		int page_max;
		public Present[] present_list;

		[System.Serializable]
		public class Present
		{
			public int		id;						// プレゼントID
			public int		userId;					// ユーザーID
			public int		senderId;				// 送信者ID
			public int		presentType;			// プレゼント種類
			public int		elementId;				// プレゼント要素ID
			public int		elementVolume;			// プレゼント要素量
			public int		isPending;				// 受け取り保留フラグ
			public string	insertDatetime;			// プレゼント送信日
			public string	presentGetTime;			// プレゼント受取時
			public string	userMessage;			// メッセージ
		}
	}
}
