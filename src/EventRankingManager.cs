/*
 * Drives the event screen's three tabs (how-to, star ranking and gifts), each filled from its own
 * server request made through JsonManager. Start checks for a current event, stores its id in the
 * static eventId and opens the ranking tab, or opens the how-to tab when there is none. Selecting
 * a tab hides that tab's filter, hides the other tabs' content and sends the tab's request. Its
 * success handler clones a hidden template row for each entry and shows the content; a failure
 * shows a network error that a click can dismiss. One message window is shared by all tabs, and
 * its loading text cannot be closed by a click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class EventRankingManager : MonoBehaviour
{
	private const int indexMax = 100;
	/// <summary>
	/// Vertical spacing between ranking rows: row n sits n × 90 below the template.
	/// </summary>
	private const float indexHeight = 90f;
	/// <summary>
	/// Spacing between reward rows: each sits 105 below the previous one, counted from the reward
	/// template.
	/// </summary>
	private const float rewardIndexHeight = 105f;

	/// <summary>
	/// Vector3計算用
	/// </summary>
	private Vector3 vecTemp;

	public UISprite howToSprite;
	public UISprite rankSprite;
	public UISprite giftSprite;


	/// <summary>
	/// インデックスを生成するために使用する
	/// </summary>
	public RankingIndex indexOriginal;

	/// <summary>
	/// インデックスリスト
	/// </summary>
	private List<RankingIndex> indexList = new List<RankingIndex>();

	/// <summary>
	/// ランクリスト
	/// </summary>
	public RankList rankList;

	/// <summary>
	/// Stays -1 until a ranking response arrives. Values above 0 are shown as a rank, and anything
	/// else as out of range.
	/// </summary>
	public int selfRank = -1;

	public GameObject howToFilter;
	public GameObject giftFilter;
	public GameObject starFilter;

	/// <summary>
	/// Pending ranking request, cleared after a successful response.
	/// </summary>
	private JsonOperation operation;

	public GameObject rankingListGameObject;

	public UILabel selfRankLabel;

	public GameObject messageWindow;
	public UILabel messageText;

	/// <summary>
	/// Active in the resting state. Only error messages turn it off, which lets UpdateMessageWindow
	/// close the window on a click.
	/// </summary>
	public GameObject touchFillter;

	/// <summary>
	/// Caps the ranking at 200 rows; fewer are built when the received list is shorter.
	/// </summary>
	int rankMax = 200;

	/// <summary>
	/// Max stands for no tab selected, so the first SwitchTab call for any tab goes through.
	/// </summary>
	TabMode tabMode = TabMode.Max;

	public EventInformation EventInfo;

	/// <summary>
	/// Static, so the id outlives this object. While it is negative, the star and gift tabs fail at
	/// once without sending a request.
	/// </summary>
	public static int eventId = -1;
	JsonOperation operationInformation;
	public GameObject informationWindow;
	public UILabel informationLabel;


	public EventReward eventReward;
	JsonOperation operationReward;
	public GameObject rewardWindow;
	public UILabel rewardLabel;
	private List<RewardIndex> rewardIndexList = new List<RewardIndex>();
	public RewardIndex rewardIndexOriginal;

	private enum TabMode
	{
		HowTo,
		Star,
		Gift,
		Max,
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
	}
	
	/// <summary>
	/// 起動直後の初期化
	/// ここでインデックスリストを作成する
	/// </summary>
	void Start()
	{
		// StartIndexList has no body. StartTab only starts the asynchronous event check, which
		// picks a tab later. StartMessageWindow then hides the message window and leaves the touch
		// filter on.
		StartIndexList();
		StartTab();
		StartMessageWindow();
	}

	void Update()
	{
		UpdateMessageWindow();
	}
	
	/// <summary>
	/// データベースを読んでインデックスリストを作る
	/// </summary>
	void StartIndexList()
	{
	}
	
	/// <summary>
	/// インデックスリストの作成
	/// </summary>
	public void CreateIndexList()
	{
		//全体の消去
		for (int i = 0; i < indexList.Count; i++)
		{
			// Previous rows are destroyed before rebuilding, so each response replaces the list
			// instead of adding to it.
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear();
		
		//全体の作成
		if (!indexOriginal.gameObject.activeSelf)
		{
			// Clones copy the template's active state, so the template is switched on for cloning
			// and off again at the end; the template itself never shows.
			indexOriginal.gameObject.SetActive(true);
		}

		int rowMax = rankMax;
		// rowMax is the smaller of rankMax and the received length: 150 entries give 150 rows, and
		// 300 give 200.
		if (rowMax > rankList.EventUserRankDtoList.Length)
		{
			rowMax = rankList.EventUserRankDtoList.Length;
		}

		for (int i = 0; i < rowMax; i++)
		{
			// Entries with a zero value get no row, and later rows close the gap, because position
			// uses row while the rank text uses i. For example, with entry 2 skipped, entry 3
			// lands in the third slot (row 2) yet reads 4th.
			if (rankList.EventUserRankDtoList[i].userValue == 0) continue;

			GameObject top = Instantiate(indexOriginal.gameObject) as GameObject;
			top.transform.parent = indexOriginal.transform.parent;
			top.transform.localPosition = indexOriginal.transform.localPosition;
			top.transform.localScale = indexOriginal.transform.localScale;
			
			indexList.Add(top.GetComponent<RankingIndex>());
			int row = indexList.Count - 1;
			
			if (rankList.EventUserRankDtoList[i] != null)
			{
				indexList[row].playerName.text = rankList.EventUserRankDtoList[i].userName;
				// Rank text comes from the list position plus one, not from userRank.
				// 1st, 2nd, 3rd, 4th ...; 11th to 13th take th.
				string suffix = "th";
				// Trace: 12 gives 12 % 100 / 10 = 1, so th. 22 gives 2, and 22 % 10 = 2 picks nd.
				// 111 gives 1 again and stays th.
				if ((i + 1) % 100 / 10 != 1 && (i + 1) % 10 >= 1 && (i + 1) % 10 <= 3)
				{
					suffix = new string[] { "st", "nd", "rd" }[(i + 1) % 10 - 1];
				}
				indexList[row].rank.text = ((i + 1).ToString()) + suffix;
				indexList[row].date.text = string.Empty;
				indexList[row].point.text = "★" + (rankList.EventUserRankDtoList[i].userValue).ToString();
				indexList[row].country.text = rankList.EventUserRankDtoList[i].countryCode;
				// Flag sprites are looked up by the lowercased code, so JP becomes jp.
				indexList[row].countrySprite.spriteName = rankList.EventUserRankDtoList[i].countryCode.ToLower();
			}
			
			vecTemp = indexList[row].transform.localPosition;
			// Row 0 stays at the template's height, and row 3 sits 270 below it.
			vecTemp.y = indexOriginal.transform.localPosition.y - (row * indexHeight);
			indexList[row].transform.localPosition = vecTemp;
		}
		
		indexOriginal.gameObject.SetActive(false);
	}

	private void StartTab()
	{
		// Reward rows are cloned from this template while it is inactive, and each clone is
		// activated on its own, so the template itself never shows.
		if (rewardIndexOriginal.gameObject.activeSelf)
		{
			rewardIndexOriginal.gameObject.SetActive(false);
		}
		CheckEvent();
	}

	private void SwitchTab(string tabName)
	{
		switch (tabName)
		{
		//ハウツータブをクリックしたとき
		case "HowTo":
			// Choosing the tab that is already open does nothing. tabMode is set before the
			// request, so repeated taps while it loads are ignored too.
			if(tabMode == TabMode.HowTo) break;
			tabMode = TabMode.HowTo;
			hideOtherTab(howToFilter);
			LoadWebDataInformation();
			break;
		//スタートランキングタブをクリックしたとき
		case "Star":
			if(tabMode == TabMode.Star) break;
			tabMode = TabMode.Star;
			hideOtherTab(starFilter);
			LoadWebDataStar();
			break;
		//ギフトタブをクリックしたとき
		case "Gift":
			if(tabMode == TabMode.Gift) break;
			tabMode = TabMode.Gift;
			hideOtherTab(giftFilter);
			LoadWebDataReward();
			break;
		}
	}

	/// <summary>
	/// Every tab other than mainObject gets its filter shown and its content window hidden. The
	/// chosen tab only loses its filter; its content appears later, from its success handler.
	/// </summary>
	private void hideOtherTab(GameObject mainObject)
	{
		if (howToFilter != mainObject)
		{
			if (!howToFilter.activeSelf)
			{
				howToFilter.SetActive(true);
			}
			if (informationWindow.activeSelf)
			{
				informationWindow.SetActive(false);
			}
		}
		if (starFilter != mainObject)
		{
			if (!starFilter.activeSelf)
			{
				starFilter.SetActive(true);
			}
			if (rankingListGameObject.activeSelf)
			{
				rankingListGameObject.SetActive(false);
			}
		}
		if (giftFilter != mainObject)
		{
			if (!giftFilter.activeSelf)
			{
				giftFilter.SetActive(true);
			}
			if (rewardWindow.activeSelf)
			{
				rewardWindow.SetActive(false);
			}
		}
		if (mainObject.activeSelf)
		{
			mainObject.SetActive(false);
		}
	}

	private void LoadWebDataStar()
	{
		// Without a current event no request is made, and the error message shows at once.
		if (eventId < 0)
		{
			LoadWebDataFailure();
			return ;
		}
		
		operation = JsonManager.Create(
			URL.LoadEventUserRank,
			LoadWebDataSuccess,
			LoadWebDataFailure,
			"device_id", Global.deviceId,
			"event_id", eventId.ToString(),
			"type_id", "4" );

		operation.Start();
		// true keeps the touch filter on, so this loading message cannot be closed by a click.
		OpenMessageWindow("Loading...", true);
	}
	
	private void LoadWebDataSuccess()
	{
		//受信データがない場合は、失敗として扱う
		if (operation.GetJson<RankList>() == null)
		{
			LoadWebDataFailure();
			return ;
		}
		
		rankList = operation.GetJson<RankList>();
		
		selfRank = rankList.SelfUserRankDto.userRank;
		//順位を表示する
		if (Global.country == "JP")
		{
			if (selfRank > 0)
			{
				// The [2222FF] prefix is an NGUI colour tag applied to the rank text that follows.
				selfRankLabel.text = "現在の順位 : [2222FF]" + selfRank + "位";
			}
			else
			{
				selfRankLabel.text = "現在の順位 : [2222FF]圏外";
			}
		}
		else
		{
			if (selfRank > 0)
			{
				selfRankLabel.text = "Your rank : [2222FF]" + selfRank;
			}
			else
			{
				selfRankLabel.text = "Your rank : [2222FF]out of range";
			}
		}

		if (!rankingListGameObject.activeSelf)
		{
			rankingListGameObject.SetActive(true);
		}

		// The request is cleared before the list is built from the stored rankList.
		operation = null;
		CreateIndexList();

		CloseMessageWindow();
	}
	
	private void LoadWebDataFailure()
	{
		// false turns the touch filter off, so the next mouse-button release closes this message
		// through UpdateMessageWindow.
		OpenMessageWindow("Network error", false);

		SwitchTab("Star");
	}

	private void StartMessageWindow()
	{
		CloseMessageWindow();
	}

	private void UpdateMessageWindow()
	{
		// Only messages opened with the filter off can be dismissed; a release while loading is
		// ignored.
		if (!touchFillter.activeSelf && Input.GetMouseButtonUp(0))
		{
			CloseMessageWindow();
		}
	}

	private void OpenMessageWindow(string message, bool fillterFlag)
	{
		if (!messageWindow.activeSelf)
		{
			messageWindow.SetActive(true);
		}
		if (touchFillter.activeSelf != fillterFlag)
		{
			touchFillter.SetActive(fillterFlag);
		}
		messageText.text = message;
	}

	private void CloseMessageWindow()
	{
		if (messageWindow.activeSelf)
		{
			messageWindow.SetActive(false);
		}
		// Closing always restores the touch filter, which is the state that blocks click-to-close
		// for the next message.
		if (!touchFillter.activeSelf)
		{
			touchFillter.SetActive(true);
		}
	}

	// ----------------------------------------------------------------
	// 説明タブ
	// ----------------------------------------------------------------

	private void LoadWebDataInformation()
	{
		// Unlike the star and gift requests, this one does not use eventId, so it is sent even
		// while eventId is -1.
		operationInformation = JsonManager.Create(
			URL.LoadCurrentEvent,
			LoadWebDataInformationSuccess,
			LoadWebDataInformationFailure,
			"device_id", Global.deviceId);
		
		operationInformation.Start();
		OpenMessageWindow("Loading...", true);
	}
	
	private void LoadWebDataInformationSuccess()
	{
		//受信データがない場合は、失敗として扱う
		if (operationInformation.GetJson<EventInformation>() == null)
		{
			LoadWebDataInformationFailure();
			return ;
		}
		
		EventInfo = operationInformation.GetJson<EventInformation>();
		
		operationInformation = null;

		CloseMessageWindow();
		
		// With no current event, the message window closes, the information window stays hidden
		// and eventId keeps its value.
		if (EventInfo.EventInfoBean == null) return ;

		if (Global.country == "JP")
		{
			// Each section heading appears only for a non-null description. A null description
			// concatenates as empty, which leaves just the blank lines.
			informationLabel.text = EventInfo.EventInfoBean.eventName + "\n\n◆イベント期間:\n" + 
				EventInfo.EventInfoBean.ttlStartDatetime + " ～ " +  EventInfo.EventInfoBean.ttlEndDatetime + "\n\n" + 
				(EventInfo.EventInfoBean.description01 != null ? "◆説明:\n" : string.Empty) + EventInfo.EventInfoBean.description01 + "\n\n" +
					(EventInfo.EventInfoBean.description02 != null ? "◆ルール:\n" : string.Empty) + EventInfo.EventInfoBean.description02 + "\n\n" +
			(EventInfo.EventInfoBean.description03 != null ? "◆注意事項:\n" : string.Empty) + EventInfo.EventInfoBean.description03 + "\n\n" ;
		}
		else
		{
			informationLabel.text = EventInfo.EventInfoBean.eventNameEn + "\n\nEvent period:\n" + 
				EventInfo.EventInfoBean.ttlStartDatetime + " ～ " +  EventInfo.EventInfoBean.ttlEndDatetime + "\n\n" + 
				(EventInfo.EventInfoBean.description01En != null ? "◆Information:\n" : string.Empty) + EventInfo.EventInfoBean.description01En + "\n\n" +
					(EventInfo.EventInfoBean.description02En != null ? "◆Rule:\n" : string.Empty) + EventInfo.EventInfoBean.description02En + "\n\n" +
					(EventInfo.EventInfoBean.description03En != null ? "◆Notes:\n" : string.Empty) + EventInfo.EventInfoBean.description03En + "\n\n";
		}
		
		
		if (!informationWindow.activeSelf)
		{
			informationWindow.SetActive(true);
		}

		// Storing the id here lets later star or gift requests run even after the start-up check
		// reset eventId to -1.
		eventId = EventInfo.EventInfoBean.eventId;


	}
	
	private void LoadWebDataInformationFailure()
	{
		OpenMessageWindow("Network error", false);

		SwitchTab("HowTo");
	}
	
	// ----------------------------------------------------------------
	// ギフトタブ
	// ----------------------------------------------------------------

	private void LoadWebDataReward()
	{

		if (eventId < 0)
		{
			LoadWebDataRewardFailure();
			return ;
		}

		//インデックスリストの全削除
		for (int i = 0; i < rewardIndexList.Count; i++)
		{
			// Old reward rows are destroyed before the request is sent, so the gift list stays
			// empty if the request fails.
			Destroy(rewardIndexList[i].gameObject);
		}
		rewardIndexList.Clear();

		operationReward = JsonManager.Create(
			URL.LoadEventRewards,
			LoadWebDataRewardSuccess,
			LoadWebDataRewardFailure,
			"device_id", Global.deviceId,
			"event_id", eventId.ToString());
		
		operationReward.Start();
		OpenMessageWindow("Loading...", true);
	}
	
	private void LoadWebDataRewardSuccess()
	{

		//受信データがない場合は、失敗として扱う
		if (operationReward.GetJson<EventReward>() == null)
		{
			LoadWebDataRewardFailure();
			return ;
		}
		
		eventReward = operationReward.GetJson<EventReward>();

		operationReward = null;

		CloseMessageWindow();

		// Rows are built before rewardWindow is shown.
		CreateRewardIndex(eventReward);

		if (!rewardWindow.activeSelf)
		{
			rewardWindow.SetActive(true);
		}
	}
	
	private void LoadWebDataRewardFailure()
	{
		OpenMessageWindow("Network error", false);
		
		SwitchTab("Gift");
	}

	/// <summary>
	/// インデックスのプレハブを生成・初期化する
	/// </summary>
	private void CreateRewardIndex(EventReward data)
	{
		//順位の表示で英語版は「Rank」の文言を付ける
		string countryRank = Global.country == "JP" ? string.Empty : "Rank.";
		string rankUnit = Global.country == "JP" ? "位" : string.Empty;

		for(int i = 0; i < data.EventRewardBeanList.Length; i++)
		{
			// Instantiate on the component returns the clone's RewardIndex. At this point
			// rewardIndexList.Count is the new row's index, so the third row (Count 2) goes 210
			// below the template.
			var index = Instantiate(rewardIndexOriginal) as RewardIndex;
			index.transform.parent = rewardIndexOriginal.transform.parent;
			index.transform.localScale = rewardIndexOriginal.transform.localScale;
			index.transform.localPosition = rewardIndexOriginal.transform.localPosition + Vector3.down * rewardIndexHeight * rewardIndexList.Count;

			index.gameObject.SetActive(true);

			index.id = data.EventRewardBeanList[i].id;
			index.presentType = data.EventRewardBeanList[i].presentCatId;
			index.elementVolume = data.EventRewardBeanList[i].presentVolume;
			index.getCountLabel.text = index.elementVolume.ToString();

			// For example, start 1 and end 10 read 1位 ～ 10位 in Japan and Rank.1 ～ 10 elsewhere.
			index.getRankLabel.text = countryRank + data.EventRewardBeanList[i].ptNeededStart + rankUnit + " ～ " + data.EventRewardBeanList[i].ptNeededEnd + rankUnit;

			if (Global.country == "JP")
			{
				index.itemNameLabel.text = data.EventRewardBeanList[i].description;
			}
			else
			{
				index.itemNameLabel.text = data.EventRewardBeanList[i].descriptionEn;
			}

			// presentCatId is cast to BuyButton.Category to pick the icon sprite.
			switch ((BuyButton.Category)index.presentType)
			{
			case BuyButton.Category.ContinueTicket:
				index.icon.spriteName = "continue";
				break;
			case BuyButton.Category.LifeUp:
				index.icon.spriteName = "life";
				break;
			case BuyButton.Category.Hammer:
				index.icon.spriteName = "sword";
				break;
			case BuyButton.Category.Rainbow:
				index.icon.spriteName = "block_19_1";
				break;
			case BuyButton.Category.LifeLimitPlus:
				index.icon.spriteName = "add_life";
				break;
			case BuyButton.Category.Diamond_1:
				index.icon.spriteName = "diamond_3";
				break;
			case BuyButton.Category.StageUnlock:
				index.icon.spriteName = "frame_6_1";
				break;
			case BuyButton.Category.DifficultStageUnlock:
				index.icon.spriteName = "frame_6_6";
				break;
			default:
				//未対応のプレゼントは、バージョンアップ前のユーザーには未定義の文字を出す
				index.itemNameLabel.text = Global.country == "JP" ? "バージョン未対応" : "Version not supported";
				break;
			}
			rewardIndexList.Add(index);
		}
	}


	private void TouchBackButton()
	{
		// Goes through SceneManager2, which fades out before it loads the stage select scene.
		SceneManager2.instance.Load("StageSelect000");
	}

	#region//CheckEvent 現在継続中のイベントが存在するか

	JsonOperation operationCheckEvent;

	/// <summary>
	/// Asks for the current event without showing a loading message; the result decides which tab
	/// opens first.
	/// </summary>
	public void CheckEvent()
	{
		operationCheckEvent = JsonManager.Create(
			URL.LoadCurrentEvent,
			CheckEventSuccess,
			CheckEventFailure,
			"device_id", Global.deviceId);
		
		operationCheckEvent.Start();
	}

	private void CheckEventSuccess()
	{
		if (operationCheckEvent.GetJson<EventInformation>() == null)
		{
			// An empty response returns here without choosing a tab.
			return ;
		}
		
		EventInformation eventInfo = operationCheckEvent.GetJson<EventInformation>();

		operationCheckEvent = null;

		// No current event: as a failed check.
		if (eventInfo.EventInfoBean == null)
		{
			CheckEventFailure();
			return ;
		}

		// eventId is set before SwitchTab so the star request that follows has an id to send.
		eventId = eventInfo.EventInfoBean.eventId;

		//ここまで来たら最初のタブへ
		SwitchTab("Star");
	}

	private void CheckEventFailure()
	{
		// Resetting to -1 makes the star and gift tabs fail at once until an event id arrives from
		// the information request.
		eventId = -1;

		//ここまで来たら最初のタブへ
		SwitchTab("HowTo");
	}

	#endregion
	
	#region//データ
	
	/// <summary>
	/// Response shapes read through GetJson: RankList for the ranking, EventInformation for the
	/// current event and EventReward for the reward list.
	/// </summary>
	[Serializable]
	public class RankList
	{
		public SelfRank SelfUserRankDto;
		/// <summary>
		/// Rows come in received order, and the displayed rank is taken from this order.
		/// </summary>
		public EventUserRankList[] EventUserRankDtoList;

		[Serializable]
		public class SelfRank
		{
			public string deviceId;
			public int userRank;
			public string userName;
			public string countryCode;
			public int userValue;
		}
		
		[Serializable]
		public class EventUserRankList
		{
			public string deviceId;
			public int userRank;
			public string userName;
			public string countryCode;
			public int userValue;
		}
	}

	
	[Serializable]
	public class EventInformation
	{
		public EventInfoDto EventInfoBean;
		
		[Serializable]
		public class EventInfoDto
		{
			public int eventId;
			public string eventName;
			public int rankingType01;
			public int rankingType02;
			public int rankingType03;
			public string eventStartDatetime;
			public string eventEndDatetime;
			public string ttlStartDatetime;
			public string ttlEndDatetime;
			public string description01;
			public string description02;
			public string description03;
			public int rewardFlag;
			public int activeFlag;

			public string eventNameEn;
			public string description01En;
			public string description02En;
			public string description03En;
		}
	}

		
	[Serializable]
	public class EventReward
	{
		public EventRewardDto[] EventRewardBeanList;
		[Serializable]
		public class EventRewardDto
		{
			public int id;
			public string eventId;
			public int rankingCatId;
			public int rankingStatus01;
			/// <summary>
			/// These two values are printed as the lower and upper ends of the range on each reward
			/// row.
			/// </summary>
			public int ptNeededStart;
			public int ptNeededEnd;
			public int presentCatId;
			public int presentId;
			public int presentVolume;
			public string description;
			public string descriptionEn;
		}
	}
	
	#endregion
}
