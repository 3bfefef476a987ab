using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests {

	const string Event = "{\"EventInfoBean\":{\"eventId\":3,\"eventName\":\"星祭り\",\"eventNameEn\":\"Star fest\",\"description01\":\"集めよう\",\"description01En\":\"Collect\","
		+ "\"eventStartDatetime\":\"05/31 00\",\"eventEndDatetime\":\"06/11 23\",\"ttlStartDatetime\":\"06/01 10\",\"ttlEndDatetime\":\"06/10 20\"}}";

	/// <summary>
	/// A started game whose ad flag 21 shows every weekday row and the event world button.
	/// </summary>
	static TestGame Game(string country = "JP") {
		TestGame game = new TestGame(country: country);
		game.Answer("user/loadAdStatus", "{\"adList\":[{\"id\":21,\"percentage\":1,\"state01\":1,\"state02\":1,\"state03\":1,\"state04\":1,\"state05\":1,\"state06\":1}]}");
		game.Restart();
		game.Until(() => Application.loadedLevelName == "Title" && MainManager.instance.adList.adList != null);
		return game;
	}

	/// <summary>
	/// The event window on the server's day and hour, opened.
	/// </summary>
	static EventWindow Open(TestGame game, string currentEvent, int day, int hour) {
		game.Answer("battle/LoadCurrentEvent", currentEvent);
		game.Answer("battle/loadDateTime", "{\"dt_y\":\"2024\",\"dt_M\":\"6\",\"dt_d\":\"" + day + "\",\"dt_h\":\"" + hour + "\",\"dt_m\":\"0\",\"dt_s\":\"0\"}");
		Object.Destroy(GameObject.Find("EventWindow"));
		Host.Frame();
		int asked = game.Requests().Length;
		EventWindow w = Scenes.BuildEventWindow(null, Host.Blank("StageSelect"));
		game.Until(() => game.Requests().Length > asked + (currentEvent.Contains("eventId") ? 1 : 0));
		Host.Frames(2);
		// What the world button's tap asks; a locked button has no collider, so the test asks it itself.
		w.gameObject.SendMessage("OpenEventWindow");
		game.Until(() => w.eventWindow.openFlag);
		return w;
	}

	static string Date(GameObject button) {
		return button.activeSelf ? button.transform.FindChild("Date").GetComponent<UILabel>().text + "/" + button.transform.FindChild("Icon").GetComponent<UISprite>().spriteName : "hidden";
	}

	[Fact]
	public void EventWindowOpensTodaysStagesAndTheEventAndAClearSendsTheStars() {
		using (TestGame game = Game()) {
			EventWindow w = Open(game, Event, 3, 15);
			Assert.Equal(new[] { "残り9時間/frame_9_2", "hidden", "hidden", "hidden", "hidden", "hidden", "残り7日/frame_9_2" },
				System.Array.ConvertAll(new[] { w.mondayButton, w.tuesdayButton, w.wednesdayButton, w.thursdayButton, w.fridayButton, w.saturdaySundayButton, w.event1Button }, Date));
			Assert.Equal("イベントステージ！", w.event1Button.transform.FindChild("Title").GetComponent<UILabel>().text);
			// The event row goes on top, today's under it.
			Assert.True(w.event1Button.transform.localPosition.y > w.mondayButton.transform.localPosition.y);
			Assert.True(w.eventWorldButton.activeSelf);
			// Under 14 stages the event world is locked; the ranking button only shows in the event world.
			Assert.True(w.lockSprite.activeSelf);
			Assert.False(w.eventWorldButtonSprite.GetComponent<BoxCollider>().enabled);
			Assert.False(w.rankingButton.activeSelf);

			for (int i = 0; i < 14; i++) {
				SaveData.instance.data.stageStars.Add(1);
			}
			WorldManager.worldMode = WorldManager.Mode.Event1;
			w = Open(game, Event, 3, 15);
			Assert.Equal("stage_icon_3", w.eventWorldButtonSprite.spriteName);
			Assert.False(w.lockSprite.activeSelf);
			Assert.True(w.rankingButton.activeSelf);

			// An event stage cleared: its stars are sent.
			SaveData.instance.stageStarsData.eventStage1.Add(2);
			WorldManager.SaveStarData(new List<int> { 2, 3 }, 2, 3);
			game.Until(() => CollectionTests.Sent(game, "battle/insertEventUserScore device_id=device-1&user_value01=0&user_value02=0&user_value03=0&user_value04=5&"));
		}
	}

	[Fact]
	public void EventDateRules() {
		using (TestGame game = Game("US")) {
			// Saturday counts to the end of Sunday; more than a day of event left shows days.
			EventWindow w = Open(game, Event, 8, 10);
			Assert.Equal(new[] { "38 hours left/frame_9_2", "hidden", "2 days left/frame_9_2" }, System.Array.ConvertAll(new[] { w.saturdaySundayButton, w.mondayButton, w.event1Button }, Date));
			// Sunday counts to midnight; before the start hour of the first day the event is listed but locked.
			string late = Event.Replace("06/01 10", "06/09 18");
			w = Open(game, late, 9, 15);
			Assert.Equal(new[] { "9 hours left/frame_9_2", "/frame_6_lock3" }, System.Array.ConvertAll(new[] { w.saturdaySundayButton, w.event1Button }, Date));
			Assert.False(w.event1Button.GetComponent<BoxCollider>().enabled);
			// From the end hour of the last day it is locked again; under a day left shows hours.
			w = Open(game, Event, 10, 19);
			Assert.Equal("1 hours left/frame_9_2", Date(w.event1Button));
			w = Open(game, Event, 10, 20);
			Assert.Equal("/frame_6_lock3", Date(w.event1Button));
			// Past the display period, or no event, the row is gone.
			w = Open(game, Event, 12, 0);
			Assert.Equal("hidden", Date(w.event1Button));
			w = Open(game, "{\"EventInfoBean\":null}", 3, 0);
			Assert.Equal("hidden", Date(w.event1Button));
			Assert.Equal("24 hours left/frame_9_2", Date(w.mondayButton));
		}
	}

	[Fact]
	public void EventRankingShowsTheRankingTheInformationAndTheRewards() {
		using (TestGame game = new TestGame()) {
			game.Answer("battle/LoadCurrentEvent", Event);
			game.Answer("battle/LoadEventUserRank", "{\"SelfUserRankDto\":{\"userRank\":2},\"EventUserRankDtoList\":[{\"userName\":\"Hana\",\"countryCode\":\"JP\",\"userValue\":42},"
				+ "{\"userName\":\"Zero\",\"countryCode\":\"FR\",\"userValue\":0},{\"userName\":\"Sam\",\"countryCode\":\"US\",\"userValue\":12}]}");
			game.Answer("battle/LoadEventRewards", "{\"EventRewardBeanList\":[{\"ptNeededStart\":1,\"ptNeededEnd\":10,\"presentCatId\":21,\"presentVolume\":10,\"description\":\"ダイヤ\"},{\"presentCatId\":99}]}");
			CollectionTests.Open(game, "Event");
			EventRankingManager m = (EventRankingManager)Object.FindObjectOfType(typeof(EventRankingManager));
			game.Until(() => m.rankingListGameObject.activeSelf);
			Assert.True(CollectionTests.Sent(game, "battle/LoadEventUserRank device_id=device-1&event_id=3&type_id=4"));
			Assert.Equal("現在の順位 : [2222FF]2位", m.selfRankLabel.text);
			Assert.False(m.messageWindow.activeSelf);
			Assert.False(m.starFilter.activeSelf);
			// Rows without stars are left out, and the next row takes their place.
			Assert.Equal(new[] { "Hana/1st/★42/jp/200", "Sam/3rd/★12/us/110" }, Rows<RankingIndex>(m.indexOriginal, r => r.playerName.text + "/" + r.rank.text + "/" + r.point.text + "/" + r.countrySprite.spriteName + "/" + r.transform.localPosition.y));

			Host.Tap(GameObject.Find("HowToTab"));
			game.Until(() => m.informationWindow.activeSelf);
			Assert.StartsWith("星祭り\n\n◆イベント期間:\n06/01 10 ～ 06/10 20\n\n◆説明:\n集めよう", m.informationLabel.text);
			Assert.False(m.rankingListGameObject.activeSelf);
			Assert.True(m.starFilter.activeSelf);

			Host.Tap(GameObject.Find("GiftTab"));
			game.Until(() => m.rewardWindow.activeSelf);
			Assert.Equal(new[] { "1位 ～ 10位/ダイヤ/10/diamond_3", "0位 ～ 0位/バージョン未対応/0/" }, Rows<RewardIndex>(m.rewardIndexOriginal, r => r.getRankLabel.text + "/" + r.itemNameLabel.text + "/" + r.getCountLabel.text + "/" + r.icon.spriteName));
			Assert.False(m.informationWindow.activeSelf);

			Host.Tap(GameObject.Find("EventRankingManager/BackButton"));
			game.Until(() => Application.loadedLevelName == "StageSelect000");
		}
	}

	[Fact]
	public void WithoutAnEventTheRankingSaysNetworkError() {
		using (TestGame game = new TestGame(country: "US")) {
			CollectionTests.Open(game, "Event");
			EventRankingManager m = (EventRankingManager)Object.FindObjectOfType(typeof(EventRankingManager));
			game.Until(() => m.messageWindow.activeSelf && m.messageText.text == "Network error");
			Assert.Equal(-1, EventRankingManager.eventId);
			Assert.False(m.informationWindow.activeSelf);
			// An error message closes on a tap.
			Host.MouseDown(Vector3.zero);
			Host.Frame();
			Host.MouseUp(Vector3.zero);
			Host.Frames(2);
			Assert.False(m.messageWindow.activeSelf);

			// The rewards and the ranking need the event too.
			Host.Tap(GameObject.Find("GiftTab"));
			Assert.True(m.messageWindow.activeSelf);
			Assert.False(m.rewardWindow.activeSelf);
			Assert.False(CollectionTests.Sent(game, "battle/LoadEventRewards"));

			// The service saying that no event runs: the how-to tab, without an error.
			game.Answer("battle/LoadCurrentEvent", "{\"EventInfoBean\":null}");
			Host.Tap(GameObject.Find("EventRankingManager/BackButton"));
			game.Until(() => Application.loadedLevelName == "StageSelect000");
			Host.Frames(3);
			SceneManager2.instance.Load("Event");
			game.Until(() => Application.loadedLevelName == "Event" && (m = (EventRankingManager)Object.FindObjectOfType(typeof(EventRankingManager))) != null && !m.howToFilter.activeSelf && !m.messageWindow.activeSelf);
			Assert.Equal(-1, EventRankingManager.eventId);
			Assert.False(m.informationWindow.activeSelf);
		}
	}

	static string[] Rows<T>(T original, System.Func<T, string> text) where T : Component {
		List<string> rows = new List<string>();
		Transform parent = original.transform.parent;
		for (int i = 0; i < parent.childCount; i++) {
			T row = parent.GetChild(i).GetComponent<T>();
			if (row != null && row != original && row.gameObject.activeSelf) {
				rows.Add(text(row));
			}
		}
		return rows.ToArray();
	}
}
