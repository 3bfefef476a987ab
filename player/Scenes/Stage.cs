/*
 * Builds the Stage scene in dependency order: the board and its effects first, then the UI root
 * with the score, result, collection and buy windows, then the StageModeManager, whose setup wires
 * those objects, the tutorial and its own windows and buttons. The tutorial object is kept
 * inactive until the manager is complete. Last, the manager's methods are added to the board's
 * callback lists. The helpers at the end create labels, hidden goal icons, send entries and buy
 * buttons that share one buy window.
 */
using UnityEngine;

/// <summary>
/// The Stage scene: the board, the stage's manager with its windows, labels and icons, and the wiring that the
/// editor's scene holds (the board's callbacks and the buttons).
/// </summary>
public static partial class Scenes {

	static void BuildStage() {
		// The board first: the managers' OnEnable already reads it.
		BlockManager blockManager = Host.Build<BlockManager>("BlockManager");
		// The three effect objects are roots with no settings of their own.
		Host.Build<ReleaseEffect>("ReleaseEffect");
		Host.Build<EnemyExplosion>("EnemyExplosion");
		Host.Build<TypeChangeEffect>("TypeChangeEffect");
		// The effect manager gets the same board instance that the stage manager and tutorial
		// receive below.
		Host.Build<BlockEffectManager>("BlockEffectManager", null, b => b.blockManager = blockManager);

		GameObject ui = Host.Blank("UI");
		// The tutorial's object comes before the manager's: its Start runs first, and the manager's Start starts it.
		GameObject tutorialObject = Host.Blank("Tutorial");
		tutorialObject.SetActive(false);
		// One Score instance is shared by the result window and the stage manager.
		Score score = Host.Build<Score>("Score", ui.transform);
		ResultWindow resultWindow = Host.Build<ResultWindow>("ResultWindow", ui.transform, r => {
			r.score = score;
			r.window = Host.Build<Window>("ResultPanel", r.transform, w => w.openCloseTime = 0.3f);
			r.retryButton = Host.Build<TouchMessage>("RetryButton", r.transform);
			r.retryLogo = Host.Build<UISprite>("RetryLogo", r.transform, s => s.spriteName = "logo_21");
		});
		CollectionGetWindow collectionGetWindow = Host.Build<CollectionGetWindow>("CollectionGetWindow", ui.transform, c => {
			c.resultWindow = resultWindow;
			c.collectionIndex = Host.Build<CollectionIndex>("CollectionIndex", c.transform);
			// As many pieces as the largest picture has.
			for (int i = 0; i < 16; i++) {
				c.collectionIndex.peacesList.Add(Host.Build<Peaces>("Peace" + (i + 1), c.collectionIndex.transform));
			}
		});
		// The collection window starts hidden; the manager's setup later moves it under the
		// manager.
		collectionGetWindow.gameObject.SetActive(false);
		// The BuyDiamondWindow component lives on a root object named BuyButton; its MessageWindow
		// is a separate object under the UI root.
		BuyDiamondWindow buyWindow = Host.Build<BuyDiamondWindow>("BuyButton", null, b => {
			b.window = Host.Build<MessageWindow>("BuyWindow", ui.transform);
			b.plusButton = Host.Build<TouchMessage>("PlusButton", b.window.transform).gameObject;
		});
		// The BuyDiamondWindow object is then moved under its own MessageWindow.
		buyWindow.transform.parent = buyWindow.window.transform;
		// Close goes to the BuyDiamondWindow object, not to the MessageWindow it sits under.
		TouchButton("BuyCloseButton", buyWindow.window.transform, buyWindow.gameObject, "Close");

		StageModeManager manager = Host.Build<StageModeManager>("StageModeManager", null, m => {
			m.blockManager = blockManager;
			m.resultWindow = resultWindow;
			m.score = score;
			// The Tutorial component goes on the still inactive tutorial object; Host.Fill runs
			// only after its three references are set, as Boot does for SaveData and MainManager.
			m.tutorial = tutorialObject.AddComponent<Tutorial>();
			m.tutorial.stageModeManager = m;
			m.tutorial.blockManager = blockManager;
			m.tutorial.messageWindow = Host.Build<MessageWindow>("TutorialWindow", tutorialObject.transform, w => w.label = Label("Text", w.transform));
			Host.Fill(m.tutorial);
			m.collectionGetWindow = collectionGetWindow;
			collectionGetWindow.transform.parent = m.transform;
			m.menuWindow = Host.Build<Window>("MenuWindow", m.transform, w => w.openCloseTime = 0.3f);
			m.effect = Host.Build<Effect>("Effect", m.transform);
			m.missionWindow = Host.Build<MissionWindow>("MissionWindow", m.transform);
			// The list starts empty; the menu's back button is the only entry added below.
			m.backButtons = new System.Collections.Generic.List<TouchMessage>();
			m.restTouchLabel = Label("RestTouch", m.transform);
			m.stageNumberText = Label("StageNumber", m.transform);
			// The goal icons sit left to right; each kind starts hidden and shows while it has a count.
			m.layoutLeftPos = -240;
			m.layoutWidth = 80;
			// The colour icon template carries a sprite on itself, a child Sprite and a child
			// Label, and is switched off once built.
			m.colorIconOriginal = Host.Blank("ColorIcon", m.transform);
			m.colorIconOriginal.AddComponent<UISprite>();
			Host.Blank("Sprite", m.colorIconOriginal.transform).AddComponent<UISprite>();
			Label("Label", m.colorIconOriginal.transform);
			m.colorIconOriginal.SetActive(false);
			// Each goal icon uses its object name as its sprite name and hands back its count
			// label through the out field.
			m.clearBlockA = Goal("ClearBlockA", m.transform, out m.clearBlockARestLabel);
			m.clearBlockB = Goal("ClearBlockB", m.transform, out m.clearBlockBRestLabel);
			m.clearBlockC = Goal("ClearBlockC", m.transform, out m.clearBlockCRestLabel);
			m.plateIcon = Goal("PlateIcon", m.transform, out m.plateRestLabel);
			m.enemyIcon = Goal("EnemyIcon", m.transform, out m.enemyRestLabel);

			m.continueWindow = Host.Build<MessageWindow>("ContinueWindow", m.transform, w => w.label = Label("Text", w.transform));
			m.restContinueLabel = Label("RestContinue", m.continueWindow.transform);
			TouchButton("ContinueButton", m.continueWindow.transform, m.gameObject, "Continue");
			TouchButton("GameOverButton", m.continueWindow.transform, m.gameObject, "OpenGameOver");
			// Every buy button shares the one buy window and differs only in the item type it asks
			// for.
			m.continueTicketBuyButton = BuyButton("ContinueTicketBuyButton", m.continueWindow.transform, buyWindow, BuyDiamondButton.ItemType.ContinueTicket);
			m.lifeBuyButton = BuyButton("LifeBuyButton", m.transform, buyWindow, BuyDiamondButton.ItemType.LifeUp);
			m.restLifeLabel = Label("RestLife", m.transform);

			// The item buttons call the manager; their buy buttons open the buy window only when it asks.
			m.hammerIcon = BuyButton("HammerButton", m.transform, buyWindow, BuyDiamondButton.ItemType.Hammer);
			m.hammerIcon.onClickFlag = false;
			Host.Build<BreathMove>("HammerSprite", m.hammerIcon.transform);
			// The TouchMessage goes onto the same object as the BuyDiamondButton, so one tap
			// reaches both the buy button and the manager.
			Boot.Button(m.hammerIcon.gameObject, m.gameObject, "OnClickHammerButton");
			m.restHammerText = Label("RestHammer", m.hammerIcon.transform);
			m.rainbowButton = BuyButton("RainbowButton", m.transform, buyWindow, BuyDiamondButton.ItemType.Rainbow);
			m.rainbowButton.onClickFlag = false;
			m.rainbowSprite = Host.Build<BreathMove>("RainbowSprite", m.rainbowButton.transform);
			Boot.Button(m.rainbowButton.gameObject, m.gameObject, "OnClickRainbowButton");
			m.restRainbowText = Label("RestRainbow", m.rainbowButton.transform);

			// The result window's stars, its buttons and the menu's.
			m.starBase = Host.Blank("Star", resultWindow.transform);
			// The result star sits at x 100 inside the result window and has its own AudioSource.
			m.starBase.transform.localPosition = new Vector3(100, 0, 0);
			m.starBase.AddComponent<UISprite>().spriteName = "result_star_1";
			m.starBase.AddComponent<AudioSource>();
			m.starWaku = Host.Blank("StarWaku", resultWindow.transform);
			Boot.Button(resultWindow.retryButton.gameObject, m.gameObject, "Retry");
			TouchButton("BackButton", resultWindow.transform, m.gameObject, "StageBack");
			// The manager's Stop comes first in the send list, followed by the menu window's Open;
			// the resume button lists StopFinish before Close in the same way.
			TouchButton("MenuButton", m.transform, m.gameObject, "Stop").sendObjects.Add(Send(m.menuWindow.gameObject, "Open"));
			TouchButton("ResumeButton", m.menuWindow.transform, m.gameObject, "StopFinish").sendObjects.Add(Send(m.menuWindow.gameObject, "Close"));
			TouchButton("MenuRetryButton", m.menuWindow.transform, m.gameObject, "Retry");
			// The menu's back button gets no send here; it is only handed to the manager through
			// backButtons.
			m.backButtons.Add(Host.Build<TouchMessage>("MenuBackButton", m.menuWindow.transform));

			m.diamondShopWindow = Host.Build<MessageWindow>("DiamondShopWindow", m.transform);
			// The buy window's plus button, built without sends, gains one that opens the diamond
			// shop through the manager.
			buyWindow.plusButton.GetComponent<TouchMessage>().sendObjects.Add(Send(m.gameObject, "OpenDiamondShopWindow"));
			m.itemGetWindow = Host.Build<MessageWindow>("ItemGetWindow", m.transform);
			Host.Blank("GetItemSprite", m.itemGetWindow.transform).AddComponent<UISprite>();
			Label("GetItemName", m.itemGetWindow.transform);
			Label("GetPowerText", m.itemGetWindow.transform);
			// The tap sends GetDiamond to the manager, then Close to the item window.
			TouchButton("ItemGetButton", m.itemGetWindow.transform, m.gameObject, "GetDiamond").sendObjects.Add(Send(m.itemGetWindow.gameObject, "Close"));

			// A bonus stage's present.
			m.bonusWindow = Host.Build<BonusGetWindow>("BonusGetWindow", m.transform, b => {
				b.BonusWindow = Host.Build<MessageWindow>("BonusWindow", b.transform);
				// The box starts with its closed sprite; the present and the end button start
				// inactive, and the present's sprite is also kept as the manager's presentIcon.
				b.treasureBox = Host.Build<UISprite>("TreasureBox", b.transform, s => s.spriteName = "close_box").gameObject;
				b.present = Host.Build<BreathMove>("Present", b.transform).gameObject;
				b.present.SetActive(false);
				m.presentIcon = b.present.AddComponent<UISprite>();
				b.endButton = TouchButton("EndButton", b.transform, m.gameObject, "StageBack").gameObject;
				b.endButton.SetActive(false);
			});
			m.bonusWindow.gameObject.SetActive(false);

			// The stage's collection goal.
			m.collection = Host.Blank("Collection", m.transform);
			m.clear = Host.Blank("Clear", m.collection.transform);
			m.collectionBlockA = Host.Blank("CollectionBlockA", m.clear.transform);
			m.collectionBlockASprite = m.collectionBlockA.AddComponent<UISprite>();
			m.collectionBlockALabel = Label("Label", m.collectionBlockA.transform);
			m.collectionBlockB = Host.Blank("CollectionBlockB", m.clear.transform);
			m.collectionBlockBSprite = m.collectionBlockB.AddComponent<UISprite>();
			m.collectionBlockBLabel = Label("Label", m.collectionBlockB.transform);
			// The clear label is created with its text already set and then hidden.
			m.clearLabelobj = Label("ClearLabel", m.clear.transform, "CLEAR").gameObject;
			m.clearLabelobj.SetActive(false);
		});

		// The tutorial's components are switched on only here, once the manager's setup has set
		// all of their references.
		tutorialObject.SetActive(true);

		// The board's calls: a judged swap costs a move, the chain's end checks the goals and the moves.
		blockManager.judgeTimingCallMethodList.Add(new CallMethod(manager.gameObject, "RestTouchDecrement"));
		// On the chain's end the clear check is listed before the game-over check.
		blockManager.comboFinishCallMethodList.Add(new CallMethod(manager.gameObject, "CheckClear"));
		blockManager.comboFinishCallMethodList.Add(new CallMethod(manager.gameObject, "CheckGameOver"));
	}

	/// <summary>
	/// Without a text argument the label starts with an empty string.
	/// </summary>
	static UILabel Label(string name, Transform parent, string text = "") {
		return Host.Build<UILabel>(name, parent, l => l.text = text);
	}

	/// <summary>
	/// The icon starts inactive, and its count label is a child of it, so the label is hidden along
	/// with it.
	/// </summary>
	static GameObject Goal(string name, Transform parent, out UILabel restLabel) {
		GameObject icon = Host.Blank(name, parent);
		icon.AddComponent<UISprite>().spriteName = name;
		restLabel = Label("Label", icon.transform);
		icon.SetActive(false);
		return icon;
	}

	/// <summary>
	/// A send built here carries only a target and a method name, with no parameter.
	/// </summary>
	static TouchMessage.SendObject Send(GameObject target, string method) {
		TouchMessage.SendObject send = new TouchMessage.SendObject();
		send.sendObject = target;
		send.methodName = method;
		return send;
	}

	static BuyDiamondButton BuyButton(string name, Transform parent, BuyDiamondWindow window, BuyDiamondButton.ItemType itemType) {
		return Host.Build<BuyDiamondButton>(name, parent, b => {
			b.buyDiamondWindow = window;
			b.itemType = itemType;
		});
	}
}
