using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage select: the stage and bonus icon templates, the world buttons, the ready window with its items, the
/// play lock, the shops, my page and the avatar icons, with the buttons that call StageSelectManager.
/// </summary>
public static partial class Scenes {

	static readonly BuyDiamondButton.ItemType[] shopItems = {
		BuyDiamondButton.ItemType.ContinueTicket, BuyDiamondButton.ItemType.LifeUp, BuyDiamondButton.ItemType.Hammer,
		BuyDiamondButton.ItemType.Rainbow, BuyDiamondButton.ItemType.LifeLimitPlus, BuyDiamondButton.ItemType.Slow,
		BuyDiamondButton.ItemType.Bomb, BuyDiamondButton.ItemType.Cross,
	};

	static void BuildStageSelect000() {
		Host.Build<StageSelectObjects>("StageSelectObjects");
		Host.Build<StageSelectManager>("StageSelectManager", null, m => {
			GameObject go = m.gameObject;
			Transform t = m.transform;
			m.copyOffsetY = 300f;

			// Coins: the confirm window of an item, whose plus button opens the coin shop when coins are short.
			BuyDiamondWindow buyDiamond = Window("BuyDiamondWindow", t, "BuyDiamondButton", (BuyDiamondWindow w, MessageWindow window) => {
				w.window = window;
				w.plusButton = TouchButton("PlusButton", window.transform, go, "OpenDiamondShopWindow").gameObject;
			});
			// Money: the confirm window of a coin pack, paid through the billing plug-in.
			BuyWindow buy = Window("BuyWindow", t, "BuyButton", (BuyWindow w, MessageWindow window) => w.window = window);

			// The stage icons: four templates a row, copied and named "001" onwards.
			Transform stages = Host.Blank("Stages", t).transform;
			m.stageIcons = new List<StageIcon>();
			for (int i = 0; i < 4; i++) {
				m.stageIcons.Add(Host.Build<StageIcon>("StageIcon" + (i + 1), stages, s => {
					s.transform.localPosition = new Vector3(i * 150f, 0f, 0f);
					s.gameObject.AddComponent<TouchMessage>();
					s.stars = new List<GameObject> { Host.Blank("Star1", s.transform), Host.Blank("Star2", s.transform), Host.Blank("Star3", s.transform) };
					s.friendicon = TouchButton("FriendIcon", s.transform, go, "OpenFriendPage").gameObject.AddComponent<UISprite>();
				}));
			}
			Transform bonus = Host.Blank("BonusStages", t).transform;
			m.BonusStageIcons = new List<BonusStageIcon>();
			for (int i = 0; i < 2; i++) {
				m.BonusStageIcons.Add(Host.Build<BonusStageIcon>("BonusStageIcon" + (i + 1), bonus, b => {
					b.transform.localPosition = new Vector3(75f + i * 300f, 150f, 0f);
					b.gameObject.AddComponent<TouchMessage>();
				}));
			}
			m.friendIcon = Host.Blank("FriendIcon", stages);
			Host.Blank("FrameSplite", m.friendIcon.transform).AddComponent<UISprite>();
			TouchButton("IconSplite", m.friendIcon.transform, go, "OpenFriendPage").gameObject.AddComponent<UISprite>();

			// The worlds: each button sets the set or world, then the scene is built again.
			m.nextWorldButton = WorldButton("NextWorldButton", t, go, "SetNextWorld").gameObject;
			m.nextWorldButton.AddComponent<BoxCollider>();
			m.prevWorldButton = WorldButton("PrevWorldButton", t, go, "SetPrevWorld").gameObject;
			m.prevWorldButton.AddComponent<BoxCollider>();
			m.difficultWorldButton = WorldButton("DifficultWorldButton", t, go, "SetDifficultWorld").gameObject;
			m.difficultWorldButton.AddComponent<UISprite>().spriteName = "frame_6_lock";
			m.difficultWorldButton.AddComponent<BoxCollider>().enabled = false;
			// The event window with the weekday and event worlds, the gift box and the settings.
			BuildEventWindow(t, go);
			BuildGiftWindow(t);
			AddSetting(t);

			// The ready window of a stage: the items, the heart spent on Play, the play lock lying over Play.
			m.readyWindow = Host.Build<MessageWindow>("ReadyWindow", t);
			Transform items = Host.Blank("DraggablePanel", Host.Blank("Panel", m.readyWindow.transform).transform).transform;
			Item("RainbowBlock", items, go, buyDiamond, BuyDiamondButton.ItemType.Rainbow, BlockManager.Type.SameColorRelease);
			Item("SlowBlock", items, go, buyDiamond, BuyDiamondButton.ItemType.Slow, BlockManager.Type.Slow);
			Item("BombBlock", items, go, buyDiamond, BuyDiamondButton.ItemType.Bomb, BlockManager.Type.Bomb);
			Item("CrossBlock", items, go, buyDiamond, BuyDiamondButton.ItemType.Cross, BlockManager.Type.CrossRelease);
			TouchButton("Play", m.readyWindow.transform, go, "Play").transform.localPosition = new Vector3(0f, -200f, 0f);
			TouchButton("CloseButton", m.readyWindow.transform, m.readyWindow.gameObject, "Close");
			m.heart = Host.Build<Heart>("Heart", m.readyWindow.transform);
			m.playLockWindow = Host.Build<MessageWindow>("PlayLockWindow", t);
			m.playLock = TouchButton("PlayLock", m.readyWindow.transform, m.playLockWindow.gameObject, "Open").gameObject;
			m.playLock.transform.localPosition = new Vector3(0f, -200f, -1f);
			m.playLock.AddComponent<BoxCollider>();
			ShopButton("UnlockButton", m.playLockWindow.transform, buyDiamond, BuyDiamondButton.ItemType.StagePlayUnlock);
			TouchButton("CloseButton", m.playLockWindow.transform, m.playLockWindow.gameObject, "Close");

			// Bonus stages: spend stars, or the message that there are too few.
			m.bonusWindow = Host.Build<MessageWindow>("BonusWindow", t);
			m.bonusLabel1 = Host.Build<UILabel>("BonusLabel1", m.bonusWindow.transform);
			m.bonusLabel2 = Host.Build<UILabel>("BonusLabel2", m.bonusWindow.transform);
			TouchButton("PlayBonus", m.bonusWindow.transform, go, "PlayBonus");
			TouchButton("BonusClose", m.bonusWindow.transform, go, "BonusClose");
			m.unlockWindow = Host.Build<MessageWindow>("UnlockWindow", t);
			Host.Build<UISprite>("UnlockItemSprite", m.unlockWindow.transform);
			Host.Build<UILabel>("UnlockItemName", m.unlockWindow.transform);
			Host.Build<UILabel>("UnlockPowerText", m.unlockWindow.transform);

			// Lives and the shops.
			m.timerLabel = Host.Build<UILabel>("TimerLabel", t);
			m.lifePointBuyButton = ShopButton("LifeBuyButton", t, buyDiamond, BuyDiamondButton.ItemType.LifeUp);
			TouchButton("LifeButton", t, go, "Life");
			TouchButton("ShopButton", t, go, "OpenShopWindow");
			TouchButton("DiamondShopButton", t, go, "OpenDiamondShopWindow");
			m.shopWindow = Host.Build<MessageWindow>("ShopWindow", t);
			foreach (BuyDiamondButton.ItemType item in shopItems) {
				ShopButton(item.ToString(), m.shopWindow.transform, buyDiamond, item);
			}
			m.shopLifeText = Labels("LifeText", m.shopWindow.transform);
			m.shopHammerText = Labels("HammerText", m.shopWindow.transform);
			m.shopContinueText = Labels("ContinueText", m.shopWindow.transform);
			m.shopRainbowText = Labels("RainbowText", m.shopWindow.transform);
			m.shopLifeLimitPlusText = Labels("LifeLimitPlusText", m.shopWindow.transform);
			m.shopSlowText = Labels("SlowText", m.shopWindow.transform);
			m.shopBombText = Labels("BombText", m.shopWindow.transform);
			m.shopCrossText = Labels("CrossText", m.shopWindow.transform);
			TouchButton("CloseButton", m.shopWindow.transform, m.shopWindow.gameObject, "Close");
			m.diamondShopWindow = Host.Build<MessageWindow>("DiamondShopWindow", t);
			int[] packs = { 1, 6, 12, 30, 60, 90 };
			for (int i = 0; i < packs.Length; i++) {
				Host.Build<BuyButton>("Diamond" + (i + 1), m.diamondShopWindow.transform, b => {
					b.buyWindow = buy;
					b.itemId = "coin_" + (i + 1);
					b.buySuccessMethodName = "BuySuccessDiamond" + (i + 1);
					b.titleJp = BuyDiamondWindow.cashNameJp + " x" + packs[i];
					b.titleEn = BuyDiamondWindow.cashNameEn + " x" + packs[i];
				});
			}
			TouchButton("CloseButton", m.diamondShopWindow.transform, m.diamondShopWindow.gameObject, "Close");
			m.diamondNum = Host.Build<UILabel>("DiamondNum", t);
			m.stageStarNum = Host.Build<UILabel>("StageStarNum", t);

			// My page and the avatar icons.
			m.avatar2 = TouchButton("MyPageButton", t, go, "OpenMyPage").gameObject.AddComponent<UISprite>();
			m.window = Host.Build<MessageWindow>("MyPageWindow", t);
			m.nameLabel = Host.Build<UILabel>("NameLabel", m.window.transform);
			m.starLabel = Host.Build<UILabel>("StarLabel", m.window.transform);
			m.idLabel = Host.Build<UILabel>("IdLabel", m.window.transform);
			m.title = Host.Build<UISprite>("Title", m.window.transform);
			m.iconWindow = Host.Build<MessageWindow>("IconWindow", t);
			m.avatar = TouchButton("Avatar", m.window.transform, m.iconWindow.gameObject, "Open").gameObject.AddComponent<UISprite>();
			m.avatar.gameObject.AddComponent<BoxCollider>();
			m.avaterIcons = new AvaterIcon[6];
			for (int i = 0; i < m.avaterIcons.Length; i++) {
				m.avaterIcons[i] = TouchButton("AvaterIcon" + (i + 1), m.iconWindow.transform, go, "ChangeIcon", (i + 1).ToString()).gameObject.AddComponent<AvaterIcon>();
				m.avaterIcons[i].id = i + 1;
				Host.Fill(m.avaterIcons[i]);
				m.avaterIcons[i].IconSprite.spriteName = "avatar_" + (i + 1);
			}
			TouchButton("EnterIcon", m.iconWindow.transform, go, "EnterIcon");
			TouchButton("CollectionButton", t, go, "Collection");
			// The ranking, whose back button returns here.
			TouchButton("RankingButton", t, go, "SetRankingToStage").nextSceneName = "Ranking";
		});
	}

	/// <summary>
	/// A world button: after its method the scene is built again for the chosen set or world.
	/// </summary>
	static TouchMessage WorldButton(string name, Transform parent, GameObject target, string method) {
		TouchMessage b = TouchButton(name, parent, target, method);
		b.nextSceneSame = true;
		return b;
	}

	/// <summary>
	/// A buy window: a popup whose confirm button holds the buying script.
	/// </summary>
	static T Window<T>(string name, Transform parent, string button, System.Action<T, MessageWindow> setup) where T : Component {
		MessageWindow window = Host.Build<MessageWindow>(name, parent);
		return Host.Build<T>(button, window.transform, w => setup(w, window));
	}

	static BuyDiamondButton ShopButton(string name, Transform parent, BuyDiamondWindow window, BuyDiamondButton.ItemType item) {
		return Host.Build<BuyDiamondButton>(name, parent, b => { b.itemType = item; b.buyDiamondWindow = window; });
	}

	/// <summary>
	/// An item of the ready window: a tap chooses it (UseItem); its buy button opens the shop when there are none.
	/// </summary>
	static void Item(string name, Transform parent, GameObject manager, BuyDiamondWindow window, BuyDiamondButton.ItemType item, BlockManager.Type type) {
		BuyDiamondButton b = ShopButton(name, parent, window, item);
		b.onClickFlag = false;
		b.gameObject.AddComponent<TouchMessage>().sendObjects.Add(new TouchMessage.SendObject { sendObject = manager, methodName = "UseItem", stringParam = type.ToString() });
		Host.Build<UILabel>("Title", b.transform);
		Host.Build<UISprite>("Sprite", b.transform);
		Host.Build<UISprite>("Lock", b.transform);
		Host.Blank("Check", b.transform).SetActive(false);
	}

	static List<UILabel> Labels(string name, Transform parent) {
		return new List<UILabel> { Host.Build<UILabel>(name, parent) };
	}
}
