using System;
using System.IO;
using System.Linq;
using ObveZa.Android.Billing;
using UnityEngine;
using Xunit;

public class StageSelectTests {

	/// <summary>
	/// Boots, sets the save data, then opens the stage select as the game does.
	/// </summary>
	static TestGame Open(int stages, int stars, Action<SaveData.Data> setup = null, string ads = null) {
		TestGame game = new TestGame();
		game.Answer("user/loadStageUser", "{\"players_list\":[{\"name\":\"Rival\",\"star\":7,\"id\":\"2\",\"resisteredId\":\"R2\",\"iconNo\":2,\"MaxStage\":3,\"friendFlg\":1}]}");
		game.Answer("user/updateUserStatus", "{}");
		game.Answer("history/insertUserItems", "{}");
		game.Answer("history/insertUserPurchase", "{}");
		if (ads != null) {
			game.Answer("user/loadAdStatus", "{\"adList\":[" + ads + "]}");
		}
		game.Until(() => Application.loadedLevelName == "Title");
		SaveData.Data data = SaveData.instance.data;
		data.stageStars = Enumerable.Repeat(stars, stages).ToList();
		if (setup != null) {
			setup(data);
		}
		Load(game);
		return game;
	}

	static void Load(TestGame game) {
		game.Until(() => SceneManager2.instance.fadeSprite.alpha <= 0f);
		GameObject old = GameObject.Find("StageSelectManager");
		SceneManager2.instance.Load("StageSelect000");
		game.Until(() => old == null && Active("StageSelectManager") && SceneManager2.instance.fadeSprite.alpha <= 0f);
	}

	static void Tap(string name) {
		Assert.NotNull(GameObject.Find(name));
		Program.Run("tap " + name);
	}

	static bool Active(string name) {
		return GameObject.Find(name) != null;
	}

	static string Label(string name) {
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	static string Sprite(string name) {
		return GameObject.Find(name).GetComponent<UISprite>().spriteName;
	}

	static bool Sent(TestGame game, string text) {
		return game.Requests().Any(r => r.Contains(text));
	}

	[Fact]
	public void WorldButtonsRebuildTheIconsOfTheChosenSet() {
		using (TestGame game = Open(100, 1)) {
			// A hundred stages start on world 1, which holds the next hundred; 101 is open after a starred 100.
			Assert.Equal(1, StageData.worldNumber);
			Assert.Equal("num_1", Sprite("Stages/101/num1"));
			Assert.True(Active("Stages/200"));
			Assert.False(Active("Stages/201") || Active("Stages/100"));
			Assert.False(Active("NextWorldButton"));
			Tap("PrevWorldButton");
			game.Until(() => Active("Stages/001"));
			// World 0: each icon opens after a starred stage and shows its stars.
			Assert.True(Active("Stages/001/Star1") && !Active("Stages/001/Star2"));
			Assert.True(Active("Stages/100/num1"));
			// Once the fade is over, a second tap before the scene is built again finds the buttons' colliders gone.
			game.Until(() => SceneManager2.instance.fadeSprite.alpha <= 0f);
			Tap("NextWorldButton");
			Tap("NextWorldButton");
			game.Until(() => Active("Stages/101"));
			Assert.Equal(1, StageData.worldNumber);
			Tap("PrevWorldButton");
			game.Until(() => Active("Stages/001"));

			Tap("DifficultWorldButton");
			game.Until(() => WorldManager.worldMode == WorldManager.Mode.Difficult && Active("Stages/001"));
			Assert.Equal("stage_icon_1", Sprite("DifficultWorldButton"));
			Assert.False(Active("Stages/002/num1"));
			Host.Tap(((EventWindow)UnityEngine.Object.FindObjectOfType(typeof(EventWindow))).mondayButton);
			game.Until(() => WorldManager.worldMode == WorldManager.Mode.Monday && Active("Stages/001"));
		}
	}

	[Fact]
	public void DifficultAndItemsUnlockByStageCount() {
		using (TestGame game = Open(4, 1, d => { d.bombPoint = 2; d.crossPoint = 2; })) {
			// Below stage 50 the difficult button stays shut.
			Assert.False(GameObject.Find("DifficultWorldButton").GetComponent<BoxCollider>().enabled);
			Tap("Stages/005");
			// Stage 5 opens the bomb, stage 10 the cross.
			Assert.False(Active("BombBlock/Lock"));
			Assert.Equal("x2", Label("BombBlock/Title"));
			Assert.True(Active("CrossBlock/Lock"));
			Tap("CrossBlock");
			Assert.False(Active("CrossBlock/Check"));
			Assert.Empty(BlockManager.startCreateBlocks);

			// The stage that opens an item grants one and says so.
			StageData.stageNumber = 5;
			GameObject.Find("StageSelectManager").GetComponent<StageSelectManager>().CheckUnlock();
			Assert.Equal(3, SaveData.instance.data.bombPoint);
			Assert.Equal("BombBlock", Label("UnlockWindow/UnlockItemName").Replace("爆弾ブロック", "BombBlock"));

			SaveData.instance.data.stageStars = Enumerable.Repeat(1, 49).ToList();
			Load(game);
			Assert.True(GameObject.Find("DifficultWorldButton").GetComponent<BoxCollider>().enabled);
			Assert.Equal("stage_icon_2", Sprite("DifficultWorldButton"));
		}
	}

	[Fact]
	public void LifeTimerAndNoLife() {
		using (TestGame game = Open(1, 1, d => { d.chancePoint = 0; d.addChanceTimer = 125.5f; }, "{\"id\":20,\"percentage\":100}")) {
			// Under the cap the timer counts down as mm:ss; with no life the no-life window opens.
			Assert.Equal("02:0", Label("TimerLabel").Substring(0, 4));
			Assert.True(Active("noLifeWindow"));
			Tap("Stages/001");
			Tap("Play");
			Assert.Equal("ライフポイントx5", Label("BuyDiamondWindow/BuyDiamondButton/title"));
			Assert.Equal(0, SaveData.instance.data.chancePoint);

			SaveData.instance.data.chancePoint = 5;
			Host.Frame();
			Assert.Equal(string.Empty, Label("TimerLabel"));
		}
	}

	[Fact]
	public void ReadyWindowItemsAndPlay() {
		using (TestGame game = Open(4, 2, d => d.bombPoint = 1)) {
			Tap("Stages/003");
			Assert.Equal(3, StageData.stageNumber);
			Tap("BombBlock");
			Assert.True(Active("BombBlock/Check"));
			Assert.Equal(new[] { BlockManager.Type.Bomb }, BlockManager.startCreateBlocks);
			Tap("BombBlock");
			Assert.False(Active("BombBlock/Check"));
			Assert.Empty(BlockManager.startCreateBlocks);
			Tap("BombBlock");

			Tap("Play");
			game.Until(() => Application.loadedLevelName == "Stage", 120);
			Assert.Equal(4, SaveData.instance.data.chancePoint);
			Assert.Equal(new[] { BlockManager.Type.Bomb }, BlockManager.startCreateBlocks);
		}
	}

	[Fact]
	public void BonusStageSpendsStars() {
		// Bonus 1 opens after stage 3 and costs 9 stars; four stages of two stars are too few.
		using (TestGame game = Open(4, 2)) {
			Tap("BonusStages/001");
			Assert.Equal(9, BonusStageIcon.star);
			Tap("PlayBonus");
			Assert.True(Active("messageWindow"));
			Tap("BonusClose");
			Assert.Equal(WorldManager.Mode.Normal, WorldManager.worldMode);

			SaveData.instance.data.stageStars = Enumerable.Repeat(3, 4).ToList();
			Tap("BonusStages/001");
			Tap("PlayBonus");
			game.Until(() => Application.loadedLevelName == "Stage", 120);
			Assert.Equal(9, SaveData.instance.data.expenseStar);
			Assert.Equal(5, SaveData.instance.data.chancePoint);
			Assert.Equal(WorldManager.Mode.Bonus, WorldManager.worldMode);

			// A clear that opens a bonus stage, in world 0 and in world 1: the bonus icon opens, then the next stage's ready window.
			foreach (int stage in new[] { 3, 110 }) {
				WorldManager.worldMode = WorldManager.Mode.Normal;
				SaveData.instance.data.stageStars = Enumerable.Repeat(3, stage).ToList();
				StageData.worldNumber = stage / 100;
				WorldManager.SetStageNumber(stage + 1);
				StageSelectManager.SetNextStageMotion();
				Load(game);
				StageSelectManager s = GameObject.Find("StageSelectManager").GetComponent<StageSelectManager>();
				game.Until(() => s.readyWindow.openFlag);
				Assert.False(s.animeFilter.activeSelf);
			}
		}
	}

	[Fact]
	public void PlayLockOpensByTimeStarsOrCoins() {
		using (TestGame game = Open(50, 2, d => d.diamondPoint = 1)) {
			// The 50th stage starts the 48 hour lock of the stages after it.
			Assert.True(SaveData.instance.data.playLockTimer > 47 * 3600f);
			Tap("Stages/051");
			Assert.True(Active("ReadyWindow/PlayLock"));
			// The lock lies over Play: a tap there opens the lock's window, and no stage starts.
			int lives = SaveData.instance.data.chancePoint;
			Tap("ReadyWindow/Play");
			Assert.Contains("47:59:", Label("PlayLockWindow/label"));
			Assert.Contains("100/120", Label("PlayLockWindow/label"));
			Host.Frames(60);
			Assert.Equal(lives, SaveData.instance.data.chancePoint);
			Assert.Equal("StageSelect000", Application.loadedLevelName);
			// An hour in the background counts, as it does for the life timer.
			float timer = SaveData.instance.data.playLockTimer;
			Program.Run("pause");
			SaveData.instance.data.logoutTime -= 3600L * 10000000;
			Program.Run("resume");
			Assert.InRange(SaveData.instance.data.playLockTimer, timer - 3601, timer - 3599);

			// A coin opens it at once.
			Tap("UnlockButton");
			Tap("BuyDiamondWindow/BuyDiamondButton");
			Assert.Equal(0, SaveData.instance.data.diamondPoint);
			game.Until(() => !Active("ReadyWindow/PlayLock"), 60);
			Assert.Equal(100, SaveData.instance.data.playLockStage);
			Assert.True(Sent(game, "item_category=17"));

			// 120 stars open the lock without waiting.
			SaveData.instance.data.playLockStage = 50;
			SaveData.instance.data.stageStars = Enumerable.Repeat(3, 50).ToList();
			Tap("Stages/051");
			Assert.False(Active("ReadyWindow/PlayLock"));
			Assert.Equal(100, SaveData.instance.data.playLockStage);
			Assert.True(Sent(game, "action_category=8"));
		}
	}

	[Fact]
	public void ShopSellsItemsForCoins() {
		using (TestGame game = Open(1, 1, d => { d.diamondPoint = 5; d.hammerPoint = 1; })) {
			Tap("ShopButton");
			Assert.Equal("x1", Label("ShopWindow/HammerText"));
			Tap("ShopWindow/Hammer");
			Tap("BuyDiamondWindow/BuyDiamondButton");
			Assert.Equal(4, SaveData.instance.data.hammerPoint);
			Assert.Equal(3, SaveData.instance.data.diamondPoint);
			game.Until(() => Sent(game, "item_category=11&item_id=0&coin_type=0&coin_usage=2&coin_before=5&coin_after=3&user_state01=3&user_state02=1&user_state03=4"));
			Assert.Equal("x4", Label("ShopWindow/HammerText"));

			// Too few coins: nothing is bought and the coin shop opens.
			Tap("ShopWindow/LifeLimitPlus");
			Tap("BuyDiamondWindow/BuyDiamondButton");
			Assert.Equal(0, SaveData.instance.data.addChance);
			Assert.Equal(3, SaveData.instance.data.diamondPoint);
			Assert.True(Active("DiamondShopWindow"));
		}
	}

	[Fact]
	public void CoinsForMoneyOnlyWhenPaid() {
		using (TestGame game = Open(1, 1)) {
			Tap("DiamondShopButton");
			Tap("Diamond2");
			Tap("BuyWindow/BuyButton");
			// The billing stand-in answers unpaid.
			Assert.Equal(0, SaveData.instance.data.diamondPoint);
			Assert.False(Active("BuyWindow"));
			try {
				BillingManager.testPurchase = new GooglePurchase { productId = "coin_2", orderId = "order-1" };
				Tap("Diamond2");
				Tap("BuyWindow/BuyButton");
			} finally {
				BillingManager.testPurchase = null;
			}
			Assert.Equal(6, SaveData.instance.data.diamondPoint);
			game.Until(() => Sent(game, "item_category=22&item_rank=6&item_before=0&item_after=6&complete_status=1&app_ver=3&pruduct_id=coin_2&cash_value=460&order_number=order-1"));
			Assert.False(Sent(game, "order_number=&"));
		}
	}

	[Fact]
	public void MyPageAvatarAndFriends() {
		using (TestGame game = Open(4, 1, d => d.userName = "Me")) {
			// The friend at stage 3 is shown on its icon, with their avatar.
			Assert.Equal("avatar_2", Sprite("Stages/003/FriendIcon"));
			Tap("Stages/003/FriendIcon");
			Assert.Equal("Rival", Label("MyPageWindow/NameLabel"));
			Assert.Equal("tx_friend", Sprite("MyPageWindow/Title"));

			Tap("MyPageButton");
			Tap("MyPageButton");
			Assert.Equal("Me", Label("MyPageWindow/NameLabel"));
			Tap("MyPageWindow/Avatar");
			Tap("AvaterIcon3");
			Assert.Equal(3, SaveData.instance.data.iconId);
			Assert.Equal("avatar_3", Sprite("MyPageButton"));
			Tap("EnterIcon");
			game.Until(() => !Active("IconWindow"));
			Assert.True(Sent(game, "&icon_id=3"));

			// Without the list the friend icons stay hidden.
			File.Delete(Path.Combine(game.dataPath, "answers", "user", "loadStageUser.json"));
			Load(game);
			Host.Frames(2);
			Assert.False(Active("Stages/003/FriendIcon"));
		}
	}
}
