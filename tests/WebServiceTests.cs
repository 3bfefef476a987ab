using System;
using System.Linq;
using ObveZa.Android;
using UnityEngine;
using Xunit;

public class WebServiceTests {

	/// <summary>
	/// Flag 1 carries a draw percentage, flags 2 and 3 a text and a link each, and flag 4 only a
	/// link. The first test expects flag 4's link as the more link and, for the JP country, flag
	/// 2's pair as the back button's neutral choice.
	/// </summary>
	const string Ads = "{\"adList\":[{\"id\":1,\"percentage\":100},{\"id\":2,\"string01\":\"他のゲーム\",\"string02\":\"http://jp.test/\"},"
		+ "{\"id\":3,\"string01\":\"More\",\"string02\":\"http://en.test/\"},{\"id\":4,\"string02\":\"http://more.test/\"}]}";

	/// <summary>
	/// Because a request reads "POST path params", start may be the path alone or the path followed
	/// by its leading parameters. Requests waits for pending answers first, so a request sent this
	/// frame is counted.
	/// </summary>
	static bool Sent(TestGame game, string start) {
		return game.Requests().Any(r => r.StartsWith("POST " + start));
	}

	[Fact]
	public void StartReportsTheStatusAndAppliesTheAdFlags() {
		// The device id starts empty; from then on the game uses the id the status answer gives,
		// which is why later requests are matched on dev-7.
		using (TestGame game = new TestGame(deviceId: "")) {
			game.Answer("user/updateUserStatus", "{\"user_id\":7,\"deviceId\":\"dev-7\",\"resistered_id\":\"ABC\",\"invitationFlag\":true}");
			game.Answer("user/loadAdStatus", Ads);
			// Waiting on both the request and moreUrl makes sure the ad answer was applied, not
			// merely asked for.
			game.Until(() => Sent(game, "user/loadAdStatus") && TitleManager.moreUrl != null);
			Host.Frame();
			SaveData.Data data = SaveData.instance.data;
			Assert.Equal("ABC", data.precentId);
			Assert.Equal(7, data.user_id);
			Assert.Equal("dev-7", Global.deviceId);
			Assert.True(Global.invitationFlag);
			Assert.Equal(1, data.loginTotal);
			Assert.Equal("http://more.test/", TitleManager.moreUrl);
			Assert.Equal("他のゲーム", AndroidManager.Instance.GetComponent<AndroidBackButton>().neutralText);
			Assert.Equal("http://jp.test/", MainManager.instance.backButtonNeutralUrl);
			// Flag 1's percentage of 100 makes the interstitial draw hit, which shows only in the
			// host's output.
			Assert.Contains("InterstitialAdManager.AutoShowCreate", game.output.ToString());
			// The first start sends no action; the first login's action, category 0, goes out on
			// the next start below.
			Assert.False(Sent(game, "history/insertUserAction"));

			// The next start sends the first login's action; flag 1's draw missing, the absent flag 7 counts as 0.
			game.Answer("user/loadAdStatus", Ads.Replace("100", "0").Replace("more.test", "more2.test"));
			game.Restart();
			game.Until(() => Sent(game, "history/insertUserAction device_id=dev-7&action_category=0"));
			game.Until(() => TitleManager.moreUrl == "http://more2.test/");
			Host.Frames(2);
			// The count lives in the save on the same data folder, so the restart raises it from 1
			// to 2.
			Assert.Equal(2, SaveData.instance.data.loginTotal);

			// To the background: the login history and the status.
			Program.Run("pause");
			Assert.True(Sent(game, "history/insertUserLogin device_id=dev-7&total_playtime="));
			// Two matches: the restart's report and the pause's. The first start's report went out
			// before dev-7 was answered, so its device_id doesn't match.
			Assert.Equal(2, game.Requests().Count(r => r.StartsWith("POST user/updateUserStatus device_id=dev-7")));
		}
	}

	static string Entry(int id, int dispType, int oneTime, int incentiveType, string textNg = "", int intervalType = -1, int intervalVolume = 0) {
		// Every list begins with an inactive id 0 entry, so the dialog must pick the active one.
		// incentiveVolume is fixed at 5, the amount each granted reward is checked against. An
		// empty textNg is the one-button case.
		return "{\"incentive_list\":[{\"id\":0,\"activeFlg\":0},{\"id\":" + id + ",\"activeFlg\":1,\"dispType\":" + dispType
			+ ",\"intervalType\":" + intervalType + ",\"intervalVolume\":" + intervalVolume + ",\"isOneTimeOnly\":" + oneTime
			+ ",\"incentiveType\":" + incentiveType + ",\"incentiveVolume\":5,\"title\":\"T\",\"message\":\"M\",\"textOk\":\"OK\",\"textNg\":\""
			+ textNg + "\",\"url\":\"http://gift.test/\"}]}";
	}

	// Asks for the dialog of a disp type (each once a run) with the given answer; true when it opened.
	static bool Opens(TestGame game, int dispType, string answer) {
		// The answer is written before asking so the request finds it; the two frames let the
		// answer arrive and the dialog open.
		game.Answer("user/loadIncentiveFlgResource", answer);
		MainManager.instance.OpenInformationDialog(dispType);
		Host.Frames(2);
		return MainManager.instance.informationDialog.openFlag;
	}

	[Fact]
	public void InformationDialogGrantsItsRewardAndRecordsTheDigit() {
		using (TestGame game = new TestGame()) {
			Host.Frames(2);
			MainManager m = MainManager.instance;
			int diamonds = SaveData.instance.data.diamondPoint;
			// oneTime -1 is the one-time case and incentive type 21 grants diamonds, checked below
			// as plus 5.
			Assert.True(Opens(game, 0, Entry(3, 0, -1, 21)));
			Assert.Equal("T", m.informationDialogTitle.text);
			Assert.Equal("M", m.informationDialog.text);
			Assert.Equal("OK", m.informationDialogPositiveLabel.text);
			// No "no" text: one button, centred.
			Assert.False(m.informationDialogNegativeObject.activeSelf);
			Assert.Equal(0f, m.informationDialogPositiveObject.transform.localPosition.x);

			Host.Tap(m.informationDialogPositiveObject);
			Assert.False(m.informationDialog.openFlag);
			Assert.Equal(diamonds + 5, SaveData.instance.data.diamondPoint);
			// incentiveParam keeps one decimal digit per answered id, at 10^(id-1), so id 3 sets
			// 100.
			Assert.Equal(100, SaveData.instance.incentiveParam);
			Assert.Contains("http://gift.test/", Host.OpenedUrls);

			// A one-time entry once answered stays closed.
			Assert.False(Opens(game, 1, Entry(3, 0, -1, 21)));
			// Any other entry opens again with both buttons; its "yes" grants lives, and a digit already set stays.
			int lives = SaveData.instance.data.chancePoint;
			Assert.True(Opens(game, 2, Entry(3, 0, 0, 3, "NO")));
			Assert.True(m.informationDialogNegativeObject.activeSelf);
			Host.Tap(m.informationDialogPositiveObject);
			Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);
			Assert.Equal(100, SaveData.instance.incentiveParam);
		}
	}

	[Fact]
	public void InformationDialogRules() {
		using (TestGame game = new TestGame()) {
			Host.Frames(2);
			MainManager m = MainManager.instance;
			// The digit of a one-time entry's id already answered "yes" keeps it closed; another id's digit is added.
			SaveData.instance.incentiveParam = 10;
			// Id 2's digit is the 10 already stored, so this one-time entry stays closed.
			Assert.False(Opens(game, 0, Entry(2, 0, -1, 1)));
			int tickets = SaveData.instance.data.continuePoint;
			Assert.True(Opens(game, 1, Entry(1, 0, -1, 1, "NO")));
			Host.Tap(m.informationDialogPositiveObject);
			// 10 plus id 1's digit, 10^0 = 1, gives 11, while the ticket count rises by the
			// entry's 5.
			Assert.Equal(11, SaveData.instance.incentiveParam);
			Assert.Equal(tickets + 5, SaveData.instance.data.continuePoint);
			// Shown only on every third login (this is the first).
			Assert.False(Opens(game, 2, Entry(4, 0, 0, 1, "NO", -1, 3)));

			// "No" counts for a one-time entry only, and grants nothing.
			game.Restart();
			Host.Frames(2);
			m = MainManager.instance;
			tickets = SaveData.instance.data.continuePoint;
			Assert.True(Opens(game, 0, Entry(5, 0, -1, 1, "NO")));
			Host.Tap(m.informationDialogNegativeObject);
			// GetDialogNo reads an id's digit: 1 after a one-time entry's "no", and 0 for the
			// repeatable entry below.
			Assert.Equal(1, SaveData.instance.GetDialogNo(5));
			Assert.True(Opens(game, 1, Entry(6, 0, 0, 1, "NO")));
			Host.Tap(m.informationDialogNegativeObject);
			Assert.Equal(0, SaveData.instance.GetDialogNo(6));
			Assert.Equal(tickets, SaveData.instance.data.continuePoint);
			// Shown only past the cleared stage count.
			Assert.False(Opens(game, 2, Entry(4, 0, 0, 1, "NO", 0)));

			// The version check: the current version asks for disp type 0 in its place; a newer one opens.
			game.Restart();
			Host.Frames(2);
			Assert.False(Opens(game, 1, Entry(7, 3, 0, 0, "NO", 21)));
			Assert.True(Sent(game, "user/loadIncentiveFlgResource device_id=device-1&country_code=jp&disp_type=0"));
			Assert.True(Opens(game, 2, Entry(7, 3, 0, 0, "NO", 22)));
		}
	}

	/// <summary>
	/// Goes from the title to the mode select by tapping, the path on which the first-start windows
	/// and the login bonus request happen.
	/// </summary>
	static ModeSelectManager ModeSelect(TestGame game) {
		Host.Frames(30);
		Program.Run("tap StartButton");
		game.Until(() => Application.loadedLevelName == "ModeSelect");
		Host.Frames(2);
		return UnityEngine.Object.FindObjectOfType(typeof(ModeSelectManager)) as ModeSelectManager;
	}

	[Fact]
	public void FirstStartAsksForTheNameAndTheCodeThenTheLoginBonus() {
		using (TestGame game = new TestGame()) {
			game.Answer("user/sendUserInvitation", "{\"status\":true}");
			game.Until(() => Application.loadedLevelName == "Title");
			ModeSelectManager ms = ModeSelect(game);
			Assert.True(ms.namewindow.openFlag);
			Program.Run("type NameInput Taro");
			Program.Run("tap NameOkButton");
			Assert.Equal("Taro", SaveData.instance.data.userName);
			Assert.True(ms.resisterewindow.openFlag);
			Program.Run("type ResisteredIdInput XYZ");
			Program.Run("tap ResisteredSendButton");
			Host.Frame();
			Assert.True(Sent(game, "user/updateUserStatus device_id=device-1&country_code=JP&user_name=Taro&"));
			Assert.True(Sent(game, "user/sendUserInvitation device_id=device-1&resistered_id=XYZ"));
			Assert.Equal("入力が完了しました。", ms.massageTitleLabel.text);
			Assert.False(ms.resisterewindow.openFlag);
			// Once this pref is set, later starts skip the name window, as the restart below
			// checks.
			Assert.Equal(1, PlayerPrefs.GetInt("InitNameKey"));
			Assert.True(Sent(game, "user/checkUtil"));

			// Later starts go straight to the login bonus.
			game.Restart();
			game.Until(() => Application.loadedLevelName == "Title");
			ms = ModeSelect(game);
			Assert.False(ms.namewindow.openFlag);
			// The second checkUtil is the restart's login bonus request, sent with no window
			// first.
			game.Until(() => game.Requests().Count(r => r.StartsWith("POST user/checkUtil")) == 2);

			// The ranking's name window saves the name the same way, once.
			SceneManager2.instance.Load("Ranking");
			game.Until(() => Application.loadedLevelName == "Ranking");
			Host.Frames(2);
			Program.Run("type InputName Hana");
			Program.Run("tap OkButton");
			Host.Frame();
			Assert.Equal("Hana", SaveData.instance.data.userName);
			Assert.Equal("Hana", (UnityEngine.Object.FindObjectOfType(typeof(RankingManager)) as RankingManager).uiInput.text);
			Assert.True(Sent(game, "user/updateUserStatus device_id=device-1&country_code=JP&user_name=Hana&"));
			Assert.Equal(1, PlayerPrefs.GetInt("AlreadyNameInputFlag"));
		}
	}

	[Theory]
	[InlineData("JP", new[] { "無効なコードです。", "このコードはすでに\n入力されています。", "このコードはすでに\n使用されています。", "サーバーエラーです。", "登録人数が\n上限に達しています。", "相手の登録人数が\n上限に達しています。", "通信エラーです。" })]
	[InlineData("US", new[] { "Invalid code", "The code has already been entered", "This code has been used already", "Is a server error", "Number of registrants has\n reached its upper limit.", "Registration number of \nthe other party has reached its \nupper limit.", "Communication error" })]
	public void InvitationCodeErrorsKeepTheWindowOpen(string country, string[] messages) {
		using (TestGame game = new TestGame(country: country)) {
			game.Until(() => Application.loadedLevelName == "Title");
			ModeSelectManager ms = ModeSelect(game);
			// No name is typed, yet the registered-id window opens, as each step of the loop
			// asserts.
			Program.Run("tap NameOkButton");
			for (int code = 1; code <= 7; code++) {
				// Code 7: no answer (404), the failure callback.
				if (code < 7) {
					game.Answer("user/sendUserInvitation", "{\"status\":false,\"errorCode\":" + code + "}");
				} else {
					System.IO.File.Delete(System.IO.Path.Combine(game.dataPath, "answers", "user", "sendUserInvitation.json"));
				}
				Program.Run("tap ResisteredSendButton");
				Host.Frame();
				Assert.Equal(messages[code - 1], ms.massageTitleLabel.text);
				Assert.True(ms.resisterewindow.openFlag);
			}
			// checkUtil, the login bonus request, isn't sent while the code step is unfinished,
			// whatever error it ended in.
			Assert.False(Sent(game, "user/checkUtil"));
			// Skipping the code goes on to the login bonus.
			Program.Run("tap ResisteredSkipButton");
			Host.Frame();
			Assert.True(Sent(game, "user/checkUtil"));
		}
	}

	// Opens the mode select after the first start's windows, with the day the last login bonus reached.
	static LoginBonus LoginBonusDay(TestGame game, string answer, int lastDay, int totalDays) {
		if (answer != null) {
			game.Answer("user/checkUtil", answer);
		}
		PlayerPrefs.SetInt("InitNameKey", 1);
		SaveData.instance.data.continueLoginTotal = lastDay;
		SaveData.instance.data.totalLoginDay = totalDays;
		Host.LoadScene("ModeSelect");
		Host.Frames(4);
		return (UnityEngine.Object.FindObjectOfType(typeof(ModeSelectManager)) as ModeSelectManager).loginBonusWindow;
	}

	[Fact]
	public void LoginBonusCountsTheDaysAndGrantsTheDaysItem() {
		using (TestGame game = new TestGame()) {
			Host.Frames(2);
			SaveData.Data data = SaveData.instance.data;
			int lives = data.chancePoint, tickets = data.continuePoint, stars = data.expenseStar;
			LoginBonus bonus = LoginBonusDay(game, "{\"bonus_flg\":1,\"is_renzoku\":1}", 1, 4);
			Assert.True(bonus.gameObject.activeSelf);
			// A continued run adds one day to both counts, 1 to 2 and 4 to 5, and day 2's item is
			// a continue ticket.
			Assert.Equal(2, data.continueLoginTotal);
			Assert.Equal(5, data.totalLoginDay);
			Assert.Equal("連続ログイン2日目", bonus.continueLabel.text);
			Assert.Equal("通算ログイン5日目", bonus.totalLabel.text);
			Assert.Equal(tickets + 1, data.continuePoint);
			Assert.Equal("login_bonus_frame_2", bonus.transform.FindChild("Window/bonus_1_0/BonusFrame").GetComponent<UISprite>().spriteName);
			// The logo fades in, then the window opens.
			game.Until(() => bonus.window.transform.localScale.y >= 0.99f);

			// Day 4 is a star; day 8 starts the week again with a life.
			LoginBonusDay(game, "{\"bonus_flg\":1,\"is_renzoku\":1}", 3, 5);
			Assert.Equal(stars - 1, data.expenseStar);
			LoginBonusDay(game, "{\"bonus_flg\":1,\"is_renzoku\":1}", 7, 6);
			Assert.Equal(8, data.continueLoginTotal);
			Assert.Equal(lives + 1, data.chancePoint);
			// A broken run starts again on day 1.
			LoginBonusDay(game, "{\"bonus_flg\":1,\"is_renzoku\":0}", 5, 7);
			// is_renzoku 0 resets the run to day 1, whose item is a life, so lives now stand two
			// above the start.
			Assert.Equal(1, data.continueLoginTotal);
			Assert.Equal(lives + 2, data.chancePoint);
			// No bonus today: the window stays closed and nothing counts.
			bonus = LoginBonusDay(game, "{\"bonus_flg\":0,\"is_renzoku\":1}", 5, 7);
			Assert.False(bonus.gameObject.activeSelf);
			// With bonus_flg 0 the counts stay as set, 5 and 7, and no item is granted.
			Assert.Equal(5, data.continueLoginTotal);
			Assert.Equal(7, data.totalLoginDay);
		}
		using (TestGame game = new TestGame(country: "US")) {
			Host.Frames(2);
			LoginBonus bonus = LoginBonusDay(game, "{\"bonus_flg\":1,\"is_renzoku\":1}", 2, 2);
			Assert.Equal("Day 3 consecutive login.", bonus.continueLabel.text);
			Assert.Equal("Day 3 total login.", bonus.totalLabel.text);
		}
	}

	[Fact]
	public void UnreachableServiceGrantsNothing() {
		using (TestGame game = new TestGame()) {
			// The service answers an error.
			Host.Frames(3);
			Assert.Contains("user/loadAdStatus\ndevice_id = device-1\ncountry_code = JP\nerror = 404", game.output.ToString());
			Assert.Contains("LoadIncentiveFlagFailure", game.output.ToString());
			Assert.False(MainManager.instance.informationDialog.openFlag);
			LoginBonus bonus = LoginBonusDay(game, null, 1, 1);
			Assert.False(bonus.gameObject.activeSelf);
			Assert.Equal(1, SaveData.instance.data.totalLoginDay);

			// The service can't be reached.
			game.server.Stop();
			int lives = SaveData.instance.data.chancePoint;
			Assert.False(Opens(game, 0, Entry(1, 0, 0, 3)));
			Assert.Equal(lives, SaveData.instance.data.chancePoint);
			bonus = LoginBonusDay(game, "{\"bonus_flg\":1,\"is_renzoku\":1}", 1, 1);
			Assert.False(bonus.gameObject.activeSelf);
			Assert.Equal(1, SaveData.instance.data.continueLoginTotal);
		}
	}
}
