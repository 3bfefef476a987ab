/*
 * Drives the gift box through canned server answers and checks the entries it builds, what taking
 * a present changes in the save data, and the history tab. Open answers the present list, builds
 * the window, taps its open button and returns the entries that were built from that list. The
 * tests then tap get buttons and compare save fields, sent requests and labels.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GiftTests {

	static string Present(int id, int type, int elementId, int volume) {
		// The insert date is built from the id, so id 1 gives "2024-06-01"; the ids passed here
		// stay below 10 to keep a two-digit day.
		return "{\"id\":" + id + ",\"presentType\":" + type + ",\"elementId\":" + elementId + ",\"elementVolume\":" + volume
			+ ",\"insertDatetime\":\"2024-06-0" + id + "\",\"presentGetTime\":\"2024-06-09\",\"userMessage\":\"gift " + id + "\"}";
	}

	static List<GiftIndex> Open(TestGame game, string list) {
		game.Answer("user/requestPresentList", "{\"present_list\":[" + list + "]}");
		game.Until(() => Application.loadedLevelName == "Title");
		GiftWindow gift = Scenes.BuildGiftWindow(null);
		Transform panel = gift.draggablePanel.transform;
		// The list is read at the start, and again when the box is opened.
		game.Until(() => panel.childCount > 2);
		Host.Tap(gift.openButton);
		// The new entries have started once their Get label is set.
		game.Until(() => GameObject.Find("GiftIndex(Clone)/GetButton/Label") != null && GameObject.Find("GiftIndex(Clone)/GetButton/Label").GetComponent<UILabel>().text != "");
		List<GiftIndex> entries = new List<GiftIndex>();
		for (int i = 0; i < panel.childCount; i++) {
			GiftIndex entry = panel.GetChild(i).GetComponent<GiftIndex>();
			// The template row sits among the panel's children; skipping it, and children without
			// a GiftIndex, leaves only the entries built from the answered list.
			if (entry != null && entry != gift.indexOriginal) {
				entries.Add(entry);
			}
		}
		return entries;
	}

	[Fact]
	public void GiftBoxListsPresentsGivesTheTakenOneAndShowsTheHistory() {
		using (TestGame game = new TestGame()) {
			game.Answer("user/requestPresentHistory", "{\"present_list\":[" + Present(7, 5, 0, 3) + "]}");
			List<GiftIndex> entries = Open(game, Present(1, 3, 0, 2) + "," + Present(2, 21, 0, 5));
			Assert.Equal(2, entries.Count);
			Assert.True(GameObject.Find("GiftButton/NewLabel").activeSelf);
			// An untaken present has an empty get time; type 3 with volume 2 shows "continue" and
			// a count of 2, and taking it adds those 2 to continuePoint below.
			Assert.Equal(new[] { "gift 1", "2024-06-01", "", "2", "continue" }, new[] { entries[0].textLabel.text, entries[0].insertTimeLabel.text, entries[0].getTimeLabel.text, entries[0].getCountLabel.text, entries[0].icon.spriteName });
			Assert.Equal("受け取る", entries[0].getButton.GetComponentInChildren<UILabel>().text);
			Assert.True(entries[1].transform.localPosition.y < entries[0].transform.localPosition.y);

			int tickets = SaveData.instance.data.continuePoint;
			Host.Tap(entries[0].getButton.gameObject);
			Host.Frames(2);
			Assert.Equal(tickets + 2, SaveData.instance.data.continuePoint);
			// The taken entry's button is destroyed, so Unity's null comparison is true, and its
			// icon is dimmed to a red of 0.5.
			Assert.True(entries[0].getButton == null);
			Assert.Equal(0.5f, entries[0].icon.color.r);
			game.Until(() => CollectionTests.Sent(game, "user/requestPresentItem device_id=device-1&present_id=1"));

			Host.Tap(GameObject.Find("GiftBox/RecordTab"));
			// The record tab rebuilds the list: the old entries are destroyed and a clone for the
			// history row appears.
			game.Until(() => entries[1] == null && GameObject.Find("GiftIndex(Clone)") != null);
			Host.Frame();
			GiftIndex record = GameObject.Find("GiftIndex(Clone)").GetComponent<GiftIndex>();
			// A history row shows the get time instead of the insert time, and has no button.
			Assert.Equal(new[] { "gift 7", "", "2024-06-09", "life" }, new[] { record.textLabel.text, record.insertTimeLabel.text, record.getTimeLabel.text, record.icon.spriteName });
			Assert.True(record.getButton == null);
		}
	}

	[Fact]
	public void EachCategoryGivesItsItem() {
		using (TestGame game = new TestGame()) {
			game.Until(() => Application.loadedLevelName == "Title");
			// Spent stars start at 3 with four stars earned, so the give-back can be seen to stop
			// at 0.
			SaveData.instance.data.expenseStar = 3;
			SaveData.instance.data.stageStars.AddRange(new[] { 3, 1 });
			int lives = SaveData.instance.data.chancePoint;
			// Lives and their cap, spent stars given back (never below none), a collection piece, an unknown kind.
			List<GiftIndex> entries = Open(game, Present(1, 13, 0, 2) + "," + Present(2, 17, 0, 5) + "," + Present(3, 18, 2, 4) + "," + Present(4, 99, 0, 1));
			Assert.Equal("バージョン未対応", entries[3].textLabel.text);
			Assert.True(entries[3].getButton == null);
			// Only the first three are tapped, because the unknown kind has no button.
			for (int i = 0; i < 3; i++) {
				Host.Tap(entries[i].getButton.gameObject);
			}
			// addChance ends at 2 although a volume of 5 was offered.
			Assert.Equal(new[] { lives + 2, 2, 0 }, new[] { SaveData.instance.data.chancePoint, SaveData.instance.data.addChance, SaveData.instance.data.expenseStar });
			Assert.NotNull(SaveData.instance.oRMAccess.GetCollectionTypeNo(2, 4));

			// Destroy runs at the end of the frame, so the frames let the old window go before
			// Find looks for new entries.
			Object.Destroy(GameObject.Find("GiftWindow"));
			// A stage unlock raises the first stages to its stars, saves them and builds the scene again.
			Host.Frames(2);
			// Element 2 is the stars and volume 3 the stage count: stage 1 keeps its 3, stage 2
			// rises from 1 to 2, and stage 3 is added with 2, giving [3, 2, 2].
			entries = Open(game, Present(5, 31, 2, 3));
			// Set away from Normal so the unlock can be seen to switch the mode back.
			WorldManager.worldMode = WorldManager.Mode.Difficult;
			Host.Tap(entries[0].getButton.gameObject);
			Assert.Equal(new[] { 3, 2, 2 }, SaveData.instance.data.stageStars.ToArray());
			Assert.Equal(WorldManager.Mode.Normal, WorldManager.worldMode);
			Assert.Equal(2, SaveData.instance.oRMAccess.GetStage(0, 3).Stage_Data);
			// The rebuilt scene destroys the entries, while the level stays Title.
			game.Until(() => entries[0] == null);
			Assert.Equal("Title", Application.loadedLevelName);
		}
	}
}
