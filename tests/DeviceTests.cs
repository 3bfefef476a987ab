/*
 * Runs the game in the test host with a recording device layer and checks its Android-facing
 * behaviour: the back and menu keys with their dialogs and ad exits, the settings window, device
 * values, pause notifications, the fetched icon and start-up plug-in calls. Most tests start
 * through Title, which waits for the Title scene and forty more frames. Press always steps two
 * frames after a key. Assertions read Device.Dialog (the dialog's strings by position),
 * Device.Calls and the output log in call order, the posted requests, Host.OpenedUrls and
 * Host.QuitRequested.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using ObveZa.Android;
using ObveZa.MonoBehaviour.More;
using UnityEngine;
using Xunit;

public class DeviceTests {

	static TestGame Title(string country = "JP") {
		TestGame game = new TestGame(country: country);
		game.Until(() => Application.loadedLevelName == "Title");
		// The forty frames make sure the calls made while Title starts are already recorded when a
		// test looks at Device.Calls or the output.
		Host.Frames(40);
		return game;
	}

	static void Press(KeyCode key) {
		Host.PressKey(key);
		Host.Frames(2);
	}

	[Fact]
	public void BackKeyAsksAndQuitsOnceStatusAndLoginAreAnswered() {
		using (TestGame game = Title("US")) {
			// Both start-up requests get a successful answer, and the quit is expected to wait for
			// them.
			game.Answer("user/updateUserStatus", "{\"user_id\":1,\"status\":true}");
			game.Answer("history/insertUserLogin", "{\"status\":true}");
			Press(KeyCode.Escape);
			// The dialog's title, message and positive button sit at positions 0 to 2 and the
			// negative button at 8; the country US gets English text.
			Assert.Equal(new[] { "Exit", "Exit the app?", "Yes" }, Device.Dialog[0..3]);
			Assert.Equal("No", Device.Dialog[8]);

			Assert.True(Device.Choose("positive"));
			Assert.Null(Device.Dialog);
			// Choosing yes does not quit in the same frame. Before quitting, the game must post
			// the login history and a second status update, and destroy the ad before
			// Application.Quit, as the order in the output shows.
			Assert.False(Host.QuitRequested);
			game.Until(() => Host.QuitRequested);
			string[] requests = game.Requests();
			Assert.Contains(requests, r => r.StartsWith("POST history/insertUserLogin device_id=device-1"));
			Assert.Equal(2, Array.FindAll(requests, r => r.StartsWith("POST user/updateUserStatus")).Length);
			string output = game.output.ToString();
			Assert.True(output.IndexOf("MediationAdManager.DestroyAd") < output.IndexOf("Application.Quit"));
		}
	}

	[Fact]
	public void BackKeyBySceneAndAdFlag() {
		using (TestGame game = Title()) {
			// Each pair is a scene and where Back should lead from it. Scenes are registered empty
			// so only the back-key handling decides, and 60 frames let the load finish. From
			// Stage, Back stays in Stage.
			foreach (string[] step in new[] {
				new[] { "ModeSelect", "Title" }, new[] { "StageSelect000", "ModeSelect" }, new[] { "Ranking", "ModeSelect" },
				new[] { "Collection", "ModeSelect" }, new[] { "Stage", "Stage" } }) {
				Host.RegisterScene(step[0], () => { });
				Host.LoadScene(step[0]);
				Press(KeyCode.Escape);
				Host.Frames(60);
				Assert.Equal(step[1], Application.loadedLevelName);
			}
			// None of these steps opened the exit dialog.
			Assert.Null(Device.Dialog);
			CollectionManager.backStageSelectFlg = true;
			Host.LoadScene("Collection");
			Press(KeyCode.Escape);
			game.Until(() => Application.loadedLevelName == "StageSelect000");

			// Elsewhere the ads are tried by flags 8, 17 and 18; a miss leaves the next its share.
			Host.LoadScene("Title");
			// Flag 8 at 100 percent makes Back show that ad's finish screen as the last device
			// call.
			MainManager.AdList.Ad metaps = new MainManager.AdList.Ad { id = 8, percentage = 100 };
			MainManager.instance.adList = new MainManager.AdList { adList = new[] { metaps } };
			Press(KeyCode.Escape);
			Assert.Equal("Metaps.showFinishScreen(False, False)", Device.Calls[Device.Calls.Count - 1]);
			// A percentage of -1 makes flag 8 a miss, so Back moves on to the next entry, flag 17
			// here and flag 18 below. The first goes to the output log, the second to
			// Device.Calls, and neither opens the dialog.
			metaps.percentage = -1;
			MainManager.instance.adList.adList = new[] { metaps, new MainManager.AdList.Ad { id = 17, percentage = 100 } };
			Press(KeyCode.Escape);
			Assert.Contains("NendAppExitDialog.Open(終了する, AndroidManager, Positive, , , 戻る, )", game.output.ToString());
			MainManager.instance.adList.adList = new[] { metaps, new MainManager.AdList.Ad { id = 18, percentage = 100 } };
			Press(KeyCode.Escape);
			Assert.Equal("AppExitDialog.Open(exit-dialog, 終了する, AndroidManager, Positive, , , 戻る, )", Device.Calls[Device.Calls.Count - 1]);
			Assert.Null(Device.Dialog);

			// With only the missed flag left, Back falls to the game's own dialog in Japanese.
			MainManager.instance.adList.adList = new[] { metaps };
			Press(KeyCode.Escape);
			Assert.Equal(new[] { "確認", "アプリを終了しますか？", "はい" }, Device.Dialog[0..3]);
			// A neutral choice is refused, the negative one closes the dialog, and the game keeps
			// running.
			Assert.False(Device.Choose("neutral"));
			Assert.True(Device.Choose("negative"));
			Host.Frames(60);
			Assert.False(Host.QuitRequested);
		}
	}

	[Fact]
	public void MenuKeyAsksAtMostOnceASecondAndOnlyOnAndroid() {
		using (TestGame game = Title()) {
			// After the first press, a second one 22 frames later opens nothing, and a third 34
			// frames after the first opens the dialog again.
			Press(KeyCode.Menu);
			Assert.Equal(new[] { "終了しますか？", "", "はい" }, Device.Dialog[0..3]);
			Device.Dialog = null;
			Host.Frames(20);
			Press(KeyCode.Menu);
			Assert.Null(Device.Dialog);
			Host.Frames(10);
			Press(KeyCode.Menu);
			// chancePoint is changed after the dialog opened and then read back from the stored
			// table, so the write must happen on the quit path.
			SaveData.instance.data.chancePoint = 2;
			Assert.True(Device.Choose("positive"));
			Host.Frame();
			Assert.True(Host.QuitRequested);
			// Quitting saves.
			Assert.Equal(2, SaveData.instance.oRMAccess.GetDataInt((int)SaveData.tbl_data_int_index.chancePoint).Data);
		}
		// Platform is static host state. It is changed for the second game only and restored in
		// finally, so later tests still run as Android.
		Host.Platform = RuntimePlatform.LinuxPlayer;
		try {
			using (TestGame game = Title()) {
				Press(KeyCode.Menu);
				Assert.Null(Device.Dialog);
				// Without the device's plug-in the device values are empty.
				Assert.Equal(string.Empty, Global.deviceId);
				Assert.Equal(string.Empty, Global.country);
			}
		} finally {
			Host.Platform = RuntimePlatform.Android;
		}
	}

	static void Tap(string name) {
		Host.Tap(GameObject.Find(name));
		Host.Frame();
	}

	static string Sprite(string name) {
		return GameObject.Find(name).GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void SettingsTurnSoundAndNotificationsAndOpenThePrivacyPage() {
		using (TestGame game = Title()) {
			// A test scene whose builder only calls Scenes.AddSetting(null).
			Host.RegisterScene("SettingTest", () => Scenes.AddSetting(null));
			Host.LoadScene("SettingTest");
			Host.Frame();
			Tap("SettingButton");
			// In Japan the label sprites are tx_setting_4 and tx_setting_5; with the country US
			// they are 2 and 3, as checked at the end.
			Assert.Equal("tx_setting_4", Sprite("SoundLabel"));
			Assert.Equal("tx_setting_5", Sprite("NotificationLabel"));
			Assert.True(MainManager.bgm.isPlaying);
			Assert.NotNull(GameObject.Find("SoundCheck"));
			// SoundButton toggles: the first tap mutes, stops the music and removes the SoundCheck
			// mark, and the second tap undoes all three.
			Tap("SoundButton");
			Assert.True(SaveData.instance.data.muteFlag);
			Assert.False(MainManager.bgm.isPlaying);
			Assert.Null(GameObject.Find("SoundCheck"));
			Tap("SoundButton");
			Assert.True(MainManager.bgm.isPlaying);
			Assert.NotNull(GameObject.Find("SoundCheck"));

			// A true notificationFlag goes with the NotificationCheck mark gone, and the pause
			// test below expects no notification while it is true.
			Tap("NotificationButton");
			Assert.True(SaveData.instance.data.notificationFlag);
			Assert.Null(GameObject.Find("NotificationCheck"));
			Tap("PolicyButton");
			Assert.Equal("http://policy-site.example/policy.html", Host.OpenedUrls[Host.OpenedUrls.Count - 1]);
			Tap("CloseButton");
			Assert.Null(GameObject.Find("SettingWindow"));

			// Global.country is changed directly and the scene rebuilt, so the labels follow the
			// country when the window is built again.
			Global.country = "US";
			Host.LoadScene("SettingTest");
			Host.Frame();
			Tap("SettingButton");
			Assert.Equal("tx_setting_2", Sprite("SoundLabel"));
			Assert.Equal("tx_setting_3", Sprite("NotificationLabel"));
		}
	}

	[Fact]
	public void DeviceValuesAreReadOnceAndAStoredIdWins() {
		using (TestGame game = new TestGame(deviceId: "device-1")) {
			// The answer carries a stored deviceId that the game saves. UserDataManager still
			// returns the device's own id, and the country is asked of the device just once in
			// all. After a restart, the stored id becomes Global.deviceId.
			game.Answer("user/updateUserStatus", "{\"user_id\":7,\"deviceId\":\"stored-7\",\"status\":true}");
			game.Until(() => SaveData.instance.data.deviceId == "stored-7");
			Assert.Equal("device-1", UserDataManager.GetDeviceID());
			Assert.Equal("JP", UserDataManager.GetCountry());
			Assert.Single(Device.Calls.FindAll(c => c.StartsWith("UserDataManager.getCountry")));
			game.Restart();
			Assert.Equal("stored-7", Global.deviceId);
		}
	}

	[Fact]
	public void PauseSetsTheNextLifeNotification() {
		using (TestGame game = Title()) {
			// With 3 lives and 100 on the timer, pausing must set notification 1 with 700000;
			// resuming re-inits notifications with False.
			SaveData.instance.data.chancePoint = 3;
			SaveData.instance.data.addChanceTimer = 100f;
			Host.Broadcast("OnApplicationPause", true);
			Assert.Contains("MyNotificationManager.setOneTimeNotificationFromApp(1, 700000)", Device.Calls);
			Host.Broadcast("OnApplicationPause", false);
			Assert.Equal("MyNotificationManager.init(False)", Device.Calls[Device.Calls.Count - 1]);

			// None when notifications are off, or at the cap.
			Device.Calls.Clear();
			SaveData.instance.data.notificationFlag = true;
			Host.Broadcast("OnApplicationPause", true);
			SaveData.instance.data.notificationFlag = false;
			SaveData.instance.data.chancePoint = 5;
			Host.Broadcast("OnApplicationPause", true);
			Assert.DoesNotContain(Device.Calls, c => c.StartsWith("MyNotificationManager.setOne"));
		}
	}

	static void Serve(TestGame game, string url, string body) {
		// The file's place follows the URL's path only, so the same path on any host maps to the
		// same file.
		string file = Path.Combine(game.dataPath, "answers", new Uri(url).AbsolutePath.TrimStart('/'));
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, body);
	}

	[Fact]
	public void MoreIconShowsTheFetchedIconAndOpensItsLink() {
		using (TestGame game = Title()) {
			IconManager more = GameObject.Find("MoreIcon").GetComponent<IconManager>();
			// Before any fetch, the renderer shows defaultIcon and a tap opens
			// IconManager.Default.
			Assert.Same(more.defaultIcon, more.GetComponent<MeshRenderer>().material.mainTexture);
			Host.Tap(more.gameObject);
			Assert.Equal(IconManager.Default, Host.OpenedUrls[0]);

			// The next icon is one of ten, asked for as soon as it is built.
			for (int n = 1; n <= 10; n++) {
				// Every variant gets the same link and the four-character body "icon". Whichever
				// variant is picked, the texture below then holds 4 bytes and the tap opens the
				// served link.
				Serve(game, Regex.Replace(more.Url, @"Icon_\d+/", "Icon_" + n + "/"), "http://app.example/page");
				Serve(game, Regex.Replace(more.Icon, @"Icon_\d+/", "Icon_" + n + "/"), "icon");
			}
			Host.LoadScene("Title");
			// Reloading Title builds a new IconManager, so it is looked up again instead of
			// reusing the old reference.
			more = GameObject.Find("MoreIcon").GetComponent<IconManager>();
			game.Until(() => more.mode == IconManager.Mode.Complete);
			Assert.Equal(4, ((Texture2D)more.GetComponent<MeshRenderer>().material.mainTexture).bytes.Length);
			Host.Tap(more.gameObject);
			Assert.Equal("http://app.example/page", Host.OpenedUrls[1]);
		}
	}

	[Fact]
	public void MetapsAndAppExTradeGetTheirCodes() {
		using (TestGame game = Title()) {
			// These start-up calls, with their codes and handler names, are already recorded after
			// Title has run; Show then logs the ad request for space 10 in landscape.
			Assert.Contains("Metaps.setHandlerName(ExchangerPluginAndroid)", Device.Calls);
			Assert.Contains("Metaps.start(metaps-code, False)", Device.Calls);
			Assert.Contains("AppExTradePlugin.setAppExTradePlugin 1 AppExTradeManager", game.output.ToString());
			AppExTradeManager.Show();
			Assert.Contains("AppExTradePlugin.showAdWithSpaceId 10 LANDSCAPE", game.output.ToString());
		}
	}
}
