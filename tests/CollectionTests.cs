/*
 * Drives the Collection scene through the test host and checks its picture book, profile page,
 * invitation-code window and back button. The tests tap objects found by path, then read labels,
 * sprite names, window open flags and the requests the game posted. Each test builds its own
 * TestGame in a using block and waits for Title before acting. Tap steps one frame after each tap,
 * so the handler has run before the next assertion.
 */
using System;
using UnityEngine;
using Xunit;

public class CollectionTests {

	/// <summary>
	/// Loads a scene as the game does, once Title is up.
	/// </summary>
	internal static void Open(TestGame game, string scene) {
		game.Until(() => Application.loadedLevelName == "Title");
		// Three more frames run after each wait, so the scene that just came up has stepped past
		// its first frames before the caller looks at it.
		Host.Frames(3);
		SceneManager2.instance.Load(scene);
		game.Until(() => Application.loadedLevelName == scene);
		Host.Frames(3);
	}

	/// <summary>
	/// Matches by prefix against the logged lines of the form "POST path body". For example,
	/// Sent(game, "user/updateUserStatus device_id=device-1&amp;icon_id=3") is true when some POST
	/// to that path began with exactly those fields.
	/// </summary>
	internal static bool Sent(TestGame game, string request) {
		return Array.Exists(game.Requests(), r => r.StartsWith("POST " + request));
	}

	static void Tap(string path) {
		Host.Tap(GameObject.Find(path));
		Host.Frame();
	}

	[Fact]
	public void BookShowsAPageATypeWithOwnedPiecesUncovered() {
		using (TestGame game = new TestGame()) {
			game.Until(() => Application.loadedLevelName == "Title");
			// Piece 3 of page 2 and piece 16 of page 3 are owned before the scene opens, so the
			// book is built with those two covers removed.
			SaveData.instance.oRMAccess.UpdateCollection(2, 3);
			SaveData.instance.oRMAccess.UpdateCollection(3, 16);
			Open(game, "Collection");

			CollectionManager m = (CollectionManager)UnityEngine.Object.FindObjectOfType(typeof(CollectionManager));
			// Pages 1, 2 and 3 hold 4, 9 and 16 pieces.
			Assert.Equal(new[] { 4, 9, 16 }, Array.ConvertAll(new[] { 1, 2, 3 }, i => GameObject.Find("Book/Collection" + i).GetComponent<CollectionIndex>().peacesList.Count));
			Assert.Equal("bg_collection2", GameObject.Find("Collection2/BackGround").GetComponent<UISprite>().spriteName);
			Assert.Null(GameObject.Find("Book/Index4"));
			// An owned piece's cover is gone, the others stay.
			Assert.Null(GameObject.Find("Book/Collection2/Peace3"));
			Assert.Null(GameObject.Find("Book/Collection3/Peace16"));
			Assert.NotNull(GameObject.Find("Book/Collection2/Peace2"));
			// With the two pieces owned above, the label reads 2.
			Assert.Equal("2", m.collectionLabel.text);

			// A covered piece tells how it is won, on two lines.
			Tap("Book/Collection2/Peace7");
			// Piece 7 of page 2 is still covered, so the tap opens the message window, with the
			// stage and the condition on separate lines.
			Assert.True(m.messageWindow.openFlag);
			Assert.Equal("Stage 11\nVertical lines x1", m.message.text);

			// A page enlarged, then closed.
			Tap("Book/Collection3/Filter");
			Assert.True(m.collectionWindow.openFlag);
			// In Japan the enlarged page's title is the Japanese one, trailing space included; the
			// US test below expects Collection2 for page 2 instead.
			Assert.Equal("参の伝 ", m.collectionWindowTitleLabel.text);
			// The enlarged page is a copy named Collection3(Clone) under the window's panel, and
			// the copy carries no Filter child.
			Assert.NotNull(GameObject.Find("CollectionWindow/Panel/Collection3(Clone)"));
			Assert.Null(GameObject.Find("Collection3(Clone)/Filter"));
			// Tapping Fillter closes the window, and the enlarged copy is removed with it.
			Tap("Fillter");
			Assert.False(m.collectionWindow.openFlag);
			Assert.Null(GameObject.Find("Collection3(Clone)"));
		}
	}

	[Fact]
	public void MyPageChangesTheAvatarAndTheName() {
		using (TestGame game = new TestGame()) {
			game.Until(() => Application.loadedLevelName == "Title");
			// Three cleared stages with 3, 2 and 1 stars give the clear label 3 and the star label
			// 6 checked below, and precentId is shown as the id.
			SaveData.instance.data.stageStars.AddRange(new[] { 3, 2, 1 });
			SaveData.instance.data.precentId = "AB12";
			Open(game, "Collection");
			CollectionManager m = (CollectionManager)UnityEngine.Object.FindObjectOfType(typeof(CollectionManager));
			// The order is clear count, name, star total and id; the name is Player until one is
			// set.
			Assert.Equal(new[] { "3", "Player", "6", "AB12" }, new[] { m.clearStageLabel.text, m.nameLabel.text, m.starLabel.text, m.idLabel.text });

			Tap("MyPage/Avatar");
			// Picking icon 3 changes the avatar and the saved iconId at once, before Enter. Enter
			// then closes the window and posts the new icon.
			Tap("IconWindow/Icon3");
			Assert.Equal("avatar_3", m.avatar.spriteName);
			Assert.Equal(3, SaveData.instance.data.iconId);
			Tap("IconWindow/EnterButton");
			game.Until(() => !m.iconWindow.openFlag);
			Assert.True(Sent(game, "user/updateUserStatus device_id=device-1&icon_id=3"));

			Tap("MyPage/NameButton");
			// The name window starts with the current name. After Ok, three frames let the new
			// name reach the label and the save data, and the post carries the country code as
			// well.
			Assert.Equal("Player", m.uiInput.text);
			m.uiInput.text = "Neko";
			Tap("NameWindow/OkButton");
			Host.Frames(3);
			Assert.Equal("Neko", m.nameLabel.text);
			Assert.Equal("Neko", SaveData.instance.data.userName);
			Assert.True(Sent(game, "user/updateUserStatus device_id=device-1&country_code=JP&user_name=Neko"));
		}
	}

	[Fact]
	public void InvitationCodeAnswersEachWithItsMessage() {
		using (TestGame game = new TestGame()) {
			Open(game, "Collection");
			CollectionManager m = (CollectionManager)UnityEngine.Object.FindObjectOfType(typeof(CollectionManager));
			// Each round queues the server's answer and opens the registration window. It enters
			// the code XY99, sends it and returns the title of the message window that comes up.
			// Closing the message window each time lets the next round's wait see it open afresh.
			Func<string, string> send = answer => {
				if (answer != null) {
					game.Answer("user/sendUserInvitation", answer);
				}
				m.resisterewindow.Open();
				m.inputResistered_id.text = "XY99";
				Tap("ResistereWindow/SendButton");
				game.Until(() => m.massagewindow.openFlag);
				m.massagewindow.Close();
				return m.massageTitleLabel.text;
			};
			// The service down: a communication error.
			Assert.Equal("通信エラーです。", send(null));
			// A refused code leaves the registration window open, and only the answer with a true
			// status closes it.
			Assert.Equal("このコードはすでに\n使用されています。", send("{\"status\":false,\"errorCode\":3}"));
			Assert.True(m.resisterewindow.openFlag);
			Assert.Equal("相手の登録人数が\n上限に達しています。", send("{\"status\":false,\"errorCode\":6}"));
			Assert.Equal("入力が完了しました。", send("{\"status\":true,\"errorCode\":0}"));
			Assert.False(m.resisterewindow.openFlag);
			// Every round sent the same form, so the posted fields are checked once here.
			Assert.Contains("POST user/sendUserInvitation device_id=device-1&resistered_id=XY99", game.Requests());
		}
	}

	[Fact]
	public void OutsideJapanTitlesInEnglishAndBackGoesWhereItCameFrom() {
		// The country US takes the game's non-Japan path, seen here in the English page title.
		using (TestGame game = new TestGame(country: "US")) {
			Open(game, "Collection");
			Tap("Book/Collection2/Filter");
			Assert.Equal("Collection2", ((CollectionManager)UnityEngine.Object.FindObjectOfType(typeof(CollectionManager))).collectionWindowTitleLabel.text);
			Tap("Fillter");

			// With backStageSelectFlg set, Back leads to StageSelect000 and the flag is cleared;
			// without it, Back from a freshly loaded Collection leads to ModeSelect.
			CollectionManager.backStageSelectFlg = true;
			Tap("CollectionManager/BackButton");
			game.Until(() => Application.loadedLevelName == "StageSelect000");
			Assert.False(CollectionManager.backStageSelectFlg);
			Host.Frames(3);
			SceneManager2.instance.Load("Collection");
			game.Until(() => Application.loadedLevelName == "Collection");
			Host.Frames(3);
			Tap("CollectionManager/BackButton");
			game.Until(() => Application.loadedLevelName == "ModeSelect");
		}
	}
}
