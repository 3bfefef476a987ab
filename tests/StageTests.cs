using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageTests {

	// Sets the stage as the stage select's icon does and loads the Stage scene.
	static StageModeManager Play(TestGame game, int stage, WorldManager.Mode mode = WorldManager.Mode.Normal) {
		game.Until(() => Application.loadedLevelName != "Start");
		Host.Frames(2);
		Object old = Object.FindObjectOfType(typeof(StageModeManager));
		WorldManager.worldMode = mode;
		WorldManager.SetStageNumber(stage);
		SceneManager2.instance.Load("Stage");
		StageModeManager m = null;
		game.Until(() => (m = (StageModeManager)Object.FindObjectOfType(typeof(StageModeManager))) != null && m != old);
		Host.Frames(2);
		return m;
	}

	// The first swap that lines up a colour still wanted by a goal (any colour when none does), then the chain.
	static void Swap(StageModeManager m, bool forGoals = false) {
		BlockManager b = m.blockManager;
		List<int> goals = new List<int>();
		for (int i = 0; forGoals && i < m.colorRestTotals.Count; i++) {
			if (m.colorRestTotals[i] > b.colorReleaseCounts[i]) {
				goals.Add(i);
			}
		}
		for (int pass = 0; pass < 2; pass++, goals.Clear()) {
			for (int y = 0; y < b.blockTotalY; y++) {
				for (int x = 0; x < b.blockTotalX; x++) {
					for (int d = 0; d < 2; d++) {
						int x2 = x + 1 - d, y2 = y + d;
						if (x2 < b.blockTotalX && y2 < b.blockTotalY && Lines(b, x, y, x2, y2, goals)) {
							Host.MouseDown(new Vector3(x * 100, y * 100, 0));
							Host.Frame();
							Host.MouseUp(new Vector3(x2 * 100, y2 * 100, 0));
							Host.Frames(2);
							Until(() => b.comboCount == 0);
							return;
						}
					}
				}
			}
		}
	}

	static bool Lines(BlockManager b, int x1, int y1, int x2, int y2, List<int> wanted) {
		int[,] c = new int[b.blockTotalY, b.blockTotalX];
		foreach (Block block in b.blocks) {
			c[block.y, block.x] = block.type == BlockManager.BlockType.Master ? block.blockColor : -1 - block.x - block.y * 100;
		}
		int t = c[y1, x1];
		c[y1, x1] = c[y2, x2];
		c[y2, x2] = t;
		for (int y = 0; y < b.blockTotalY; y++) {
			for (int x = 0; x < b.blockTotalX; x++) {
				bool line = (x + 2 < b.blockTotalX && c[y, x] == c[y, x + 1] && c[y, x] == c[y, x + 2]) ||
					(y + 2 < b.blockTotalY && c[y, x] == c[y + 1, x] && c[y, x] == c[y + 2, x]);
				if (line && (wanted.Count == 0 || wanted.Contains(c[y, x]))) {
					return true;
				}
			}
		}
		return false;
	}

	static void Until(System.Func<bool> condition) {
		for (int i = 0; i < 300 && !condition(); i++) {
			Host.Frame();
		}
		Assert.True(condition());
	}

	// Plays for the goals until the stage is over; pinned moves are set again before each swap.
	static void Finish(StageModeManager m, int pinnedMoves = 0) {
		for (int i = 0; i < 60 && !m.resultFlag; i++) {
			if (pinnedMoves > 0) {
				m.restTouch = pinnedMoves + 1;
			}
			Swap(m, true);
		}
		Assert.True(m.resultFlag);
	}

	static void Click(Vector3 point) {
		Host.MouseDown(point);
		Host.Frame();
		Host.MouseUp(point);
		Host.Frame();
	}

	static void Tap(string name) {
		Host.Tap(GameObject.Find(name));
		Host.Frame();
	}

	static string Request(TestGame game, string part) {
		return game.Requests().LastOrDefault(r => r.Contains(part));
	}

	[Fact]
	public void MovesComeFromTheTableAndEachJudgedSwapCostsOne() {
		using (TestGame game = new TestGame()) {
			StageModeManager m = Play(game, 1);
			Assert.Equal(19, m.restTouch);
			Swap(m);
			Assert.Equal("18", m.restTouchLabel.text);
			// While time is slowed no move is taken.
			Time.timeScale = 0.5f;
			Swap(m);
			Time.timeScale = 1;
			Assert.Equal(18, m.restTouch);

			// One fewer under stage 50, two fewer from 50 to 100, as stored above.
			int[,] cases = { { 49, 1 }, { 50, 2 }, { 100, 2 }, { 101, 0 } };
			for (int i = 0; i < cases.GetLength(0); i++) {
				m = Play(game, cases[i, 0]);
				Assert.Equal(int.Parse(StageData.Get(cases[i, 0] - 1, StageData.DataOffset.TouchTotal)) - cases[i, 1], m.restTouch);
			}
		}
	}

	[Fact]
	public void ClearingGivesStarsALifeTheNextStageAndTheCollectionPiece() {
		using (TestGame game = new TestGame()) {
			StageModeManager m = Play(game, 1);
			// The goals, left to right.
			GameObject[] icons = Host.Objects.Where(o => o.name == "ColorIcon(Clone)" && o.activeSelf).ToArray();
			Assert.Equal(new[] { -240f, -160f }, icons.Select(o => o.transform.localPosition.x));
			Assert.Equal("x5", icons[1].transform.FindChild("Label").GetComponent<UILabel>().text);
			int lives = SaveData.instance.data.chancePoint;

			// Eight moves left give three stars.
			Finish(m, 8);
			Assert.Equal(new List<int> { 3 }, SaveData.instance.data.stageStars);
			Assert.Equal(lives + 1, SaveData.instance.data.chancePoint);
			Assert.Equal(2, StageData.stageNumber);
			Assert.True(StageModeManager.firstClearFlag);
			// The piece of stage 1 (no condition) is won: its window, then the result with its stars.
			Until(() => !m.collectionGetWindow.gameObject.activeSelf);
			Assert.NotNull(SaveData.instance.oRMAccess.GetCollectionTypeNo(1, 1));
			Until(() => Host.Objects.Count(o => o.name.StartsWith("star_") && o.activeSelf) == 3);
			Assert.Contains("action_state01=1&action_state02=3", Request(game, "action_category=7"));
			// The tutorial's finish record.
			Assert.NotNull(Request(game, "device_id=device-1&action_category=1"));

			// Escape stops the board but opens no menu over the result.
			Host.PressKey(KeyCode.Escape);
			Host.Frames(30);
			Assert.True(m.menuWindow.transform.localScale.y < 0.1f);

			Tap("BackButton");
			Until(() => Application.loadedLevelName == "StageSelect000");
			Assert.False(StageModeManager.firstClearFlag);
		}
	}

	[Fact]
	public void StarsFollowTheMovesLeftAndOnlyMoreAreSaved() {
		using (TestGame game = new TestGame()) {
			int[,] cases = { { 2, 1 }, { 3, 2 }, { 8, 3 }, { 7, 3 } };
			for (int i = 0; i < cases.GetLength(0); i++) {
				StageModeManager m = Play(game, 1);
				Finish(m, cases[i, 0]);
				Until(() => !m.collectionGetWindow.gameObject.activeSelf);
				Assert.Equal(new List<int> { cases[i, 1] }, SaveData.instance.data.stageStars);
			}
			// The piece was won on the first clear; later clears record it as owned.
			Assert.NotNull(Request(game, "action_category=8"));
		}
	}

	[Fact]
	public void SaveStarDataRebuildsTheListAndGivesTheFirstClearItsDues() {
		using (TestGame game = new TestGame()) {
			game.Until(() => Application.loadedLevelName == "Title");
			SaveData.instance.data.stageStars = new List<int> { 1, 1, 1 };
			WorldManager.SetStageNumber(2);
			StageModeManager.SaveStarData(2, 3);
			Assert.Equal(new List<int> { 1, 3, 1 }, SaveData.instance.data.stageStars);
			Assert.False(StageModeManager.firstClearFlag);
			WorldManager.SetStageNumber(4);
			StageModeManager.SaveStarData(4, 2);
			Assert.Equal(new List<int> { 1, 3, 1, 2 }, SaveData.instance.data.stageStars);
			Assert.True(StageModeManager.firstClearFlag);
			// The last stage leads nowhere.
			SaveData.instance.data.stageStars = Enumerable.Repeat(1, StageData.stageTotal - 1).ToList();
			WorldManager.SetStageNumber(StageData.stageTotal);
			StageModeManager.SaveStarData(StageData.stageTotal, 1);
			Assert.False(StageModeManager.firstClearFlag);

			// Difficult gives a continue ticket on the first clear of its newest stage only.
			WorldManager.worldMode = WorldManager.Mode.Difficult;
			int tickets = SaveData.instance.data.continuePoint;
			WorldManager.SetStageNumber(1);
			StageModeManager.SaveStarData(1, 2);
			StageModeManager.SaveStarData(1, 3);
			Assert.Equal(tickets + 1, SaveData.instance.data.continuePoint);
			Assert.Equal(new List<int> { 3 }, SaveData.instance.stageStarsData.difficult);
		}
	}

	[Fact]
	public void OutOfMovesTheContinueWindowOpensThenTheGameOver() {
		using (TestGame game = new TestGame()) {
			// The result's ad draws: flag 5 misses, the absent flag 9 counts as 0.
			game.Answer("user/loadAdStatus", "{\"adList\":[{\"id\":5,\"percentage\":0}]}");
			StageModeManager m = Play(game, 4, WorldManager.Mode.Difficult);
			// The last move is taken.
			m.restTouch = 1;
			Swap(m);
			Assert.True(m.continueWindow.openFlag);
			Assert.True(m.blockManager.stopFlag);

			Tap("ContinueButton");
			Assert.Equal(5, m.restTouch);
			Assert.Equal(0, SaveData.instance.data.continuePoint);
			Assert.False(m.continueWindow.openFlag || m.blockManager.stopFlag || m.resultFlag);
			Assert.Contains("item_category=3&item_id=1&coin_type=2004", Request(game, "insertUserItems"));

			// Without a ticket the buy window opens; declined, the game is over.
			m.restTouch = 1;
			Swap(m);
			Tap("ContinueButton");
			Assert.Equal("continue", GameObject.Find("BuyWindow/BuyButton/itemSprite").GetComponent<UISprite>().spriteName);
			Tap("BuyCloseButton");
			Tap("GameOverButton");
			Assert.True(m.resultWindow.gameObject.activeSelf);
			Assert.False(m.continueWindow.openFlag);
			Host.Frame();
			Assert.Contains("action_state01=2004&action_state02=0", Request(game, "action_category=5"));

			// Retry takes a life and plays the stage again.
			int lives = SaveData.instance.data.chancePoint;
			Tap("RetryButton");
			Until(() => Object.FindObjectOfType(typeof(StageModeManager)) != m);
			Assert.Equal(lives - 1, SaveData.instance.data.chancePoint);
			Assert.Equal("Stage", Application.loadedLevelName);
		}
	}

	[Fact]
	public void HammerAndRainbowActOnTheBoard() {
		using (TestGame game = new TestGame()) {
			StageModeManager m = Play(game, 9);
			BlockManager b = m.blockManager;
			Tap("HammerButton");
			Assert.True(b.stopFlag);
			Click(new Vector3(300, 310, 0));
			Host.Frame();
			Until(() => b.comboCount == 0);
			Assert.False(b.stopFlag);
			Assert.Equal(0, SaveData.instance.data.hammerPoint);
			Assert.True(b.colorReleaseCounts.Sum() > 0);
			Assert.Contains("item_category=11&item_id=1&coin_type=9&coin_usage=0&coin_before=0&coin_after=0&user_state01=24&user_state02=1&user_state03=0", Request(game, "insertUserItems"));
			Tap("HammerButton");
			Assert.Equal("sword", GameObject.Find("BuyWindow/BuyButton/itemSprite").GetComponent<UISprite>().spriteName);
			Tap("BuyCloseButton");

			SaveData.instance.data.rainbowPoint = 1;
			Tap("RainbowButton");
			// A tap away from the board keeps the mode on.
			Click(new Vector3(2000, 2000, 0));
			Assert.Equal(1, SaveData.instance.data.rainbowPoint);
			Click(Vector3.zero);
			Assert.Equal(1, b.blocks.Cast<Block>().Count(k => k.type == BlockManager.BlockType.RainbowMaster));
			Assert.Equal(0, SaveData.instance.data.rainbowPoint);
			Assert.False(b.stopFlag);
			Host.Frame();
			Assert.Contains("item_category=12", Request(game, "insertUserItems"));
			// Stage 9's piece asks for one rainbow block.
			Assert.Equal("x0", m.collectionBlockALabel.text);
		}
	}

	[Fact]
	public void ABonusStageGivesAPresentFromItsWeights() {
		using (TestGame game = new TestGame()) {
			StageModeManager m = Play(game, 2, WorldManager.Mode.Bonus);
			Finish(m, 10);
			Until(() => m.bonusWindow.endButton.activeSelf);
			Host.Frame();
			string record = Request(game, "action_category=10");
			int present = int.Parse(record.Split('&').First(f => f.StartsWith("action_state02=")).Substring(15));
			string[] sprites = { "life", "continue", "block_19_1", "diamond_3", "block_21_1", "block_16_1", "block_14_1" };
			Assert.Equal(sprites[present - 1], m.presentIcon.spriteName);
			Assert.Contains("action_state01=50002", record);

			// Every draw is one of the weighted presents, each of them drawn.
			MethodInfo lottery = typeof(StageModeManager).GetMethod("PrecentLottery", BindingFlags.Instance | BindingFlags.NonPublic);
			for (int stage = 1; stage <= 2; stage++) {
				HashSet<int> drawn = new HashSet<int>();
				for (int i = 0; i < 2000; i++) {
					drawn.Add((int)lottery.Invoke(m, new object[] { stage }));
				}
				Assert.Equal(Enumerable.Range(1, 7), drawn.OrderBy(p => p));
			}
		}
	}

	[Fact]
	public void ReleasesScoreAndEscapeOpensTheMenu() {
		using (TestGame game = new TestGame()) {
			StageModeManager m = Play(game, 3);
			BlockManager b = m.blockManager;
			int expected = 0;
			b.blockReleaseFuncs.Add(() => expected += b.releaseTotal * b.releaseTotal * b.comboCount);
			Swap(m);
			Swap(m);
			Assert.True(expected > 0);
			Assert.Equal(expected, m.score.currentValue);

			// A running gauge stops, and runs again on resuming, however often Escape was pressed.
			m.timeGauge.stop = false;
			Host.PressKey(KeyCode.Escape);
			Host.Frames(30);
			Assert.True(b.stopFlag && m.timeGauge.stop);
			Assert.Equal(1f, m.menuWindow.transform.localScale.y);
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			Tap("ResumeButton");
			Assert.False(b.stopFlag || m.timeGauge.stop);
		}
	}

	[Fact]
	public void TheFirstStagesShowTheTutorial() {
		using (TestGame game = new TestGame()) {
			StageModeManager m = Play(game, 1);
			MessageWindow message = m.tutorial.messageWindow;
			Assert.True(message.openFlag);
			Assert.Equal("敵が倒れるまで\n色を3つそろえよう", message.text);
			Until(() => m.blockManager.hintBlockA != null);
			Host.Frame();
			Assert.Equal(20, m.blockManager.hintBlockA.sprite.depth);
			// The judged swap closes the message, the combo's end ends the hints.
			Swap(m);
			Assert.False(message.openFlag);
			Assert.Equal(5, m.blockManager.hintTime);

			m = Play(game, 2);
			Assert.Equal("後ろのパネルを壊そう", m.tutorial.messageWindow.text);
			Host.Frame();
			Block plate = m.blockManager.blocks.Cast<Block>().First(k => k.plateLife > 0);
			Assert.Equal(21, plate.sprite.depth);
			Host.MouseDown(new Vector3(-500, -500, 0));
			Host.Frame();
			Assert.False(m.tutorial.messageWindow.openFlag);
			Assert.Equal(0, plate.sprite.depth);
		}
	}

	[Fact]
	public void TheCollectionGoalIsShownCountedAndRecorded() {
		using (TestGame game = new TestGame()) {
			StageModeManager m = Play(game, 2);
			Assert.Equal("block_1_1", m.collectionBlockASprite.spriteName);
			Assert.Equal("x10", m.collectionBlockALabel.text);
			Swap(m);
			Host.Frame();
			Assert.Equal("x" + System.Math.Max(0, 10 - m.blockManager.colorReleaseCounts[0]), m.collectionBlockALabel.text);
			// Ten of the first colour and the stage cleared: the piece is won.
			m.blockManager.colorReleaseCounts[0] = 10;
			Finish(m, 10);
			Assert.Equal(7, Category(game, 2));
			Assert.True(m.collectionGetWindow.gameObject.activeSelf);

			// Out of moves on stage 12, the game over is recorded, though more than ten of the first colour went.
			m = Play(game, 12);
			Finish(m);
			Assert.True(m.blockManager.colorReleaseCounts[0] >= 10);
			// The save database no longer connected: the game over is recorded all the same.
			SaveData.instance.oRMAccess.dbManager = null;
			Tap("GameOverButton");
			Assert.Equal(5, Category(game, 12));
			Assert.False(m.collectionGetWindow.gameObject.activeSelf);
		}
	}

	static int Category(TestGame game, int stage) {
		Host.Frame();
		string record = Request(game, "action_state01=" + stage + "&");
		return int.Parse(record.Substring(record.IndexOf("action_category=") + 16).Split('&')[0]);
	}
}
