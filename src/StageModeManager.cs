/*
 * Runs one stage of the puzzle on top of GameManager and keeps its HUD, rewards and saved progress
 * in step with the board that blockManager owns. Awake and Start read the stage number and stage
 * data through WorldManager to set the move budget, the colour-goal icons, the three result stars
 * and the optional collection goal. Each Update mirrors blockManager's counters into goal icons
 * and missionList, refreshes item counts, and resolves hammer or rainbow taps. CheckClear and
 * CheckGameOver share resultFlag and blockManager.stopFlag as guards, so each fires once and
 * freezes the board. Clear then opens the result, bonus or collection window, saves stars,
 * advances the stage and logs the play to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;
using ObveZa.Android.Analytics;
using ObveZa.Android.Database;
using ObveZa.Android.Ad;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// resultWindow, blockManager, clearLogo and gameOverLogo are used throughout but not declared in
/// this class, so they come from GameManager.
/// </summary>
public class StageModeManager : GameManager
{
	//コンティニューメッセージ
	private const string message1Jp = "コンティニューしますか？";
	/// <summary>
	/// InitResult and Continue pick between these two prompts by comparing Global.country with
	/// "JP".
	/// </summary>
	private const string message1En = "Do you want to continue?";
	//やめるメッセージ
	private const string message2Jp = "本当に終わりますか？";
	private const string message2En = "Do you really over?"; 

	/// <summary>
	/// Scratch vector for UpdateMissionLayout. Transform.localPosition returns a struct copy, so x
	/// is edited on this copy and the whole vector is written back.
	/// </summary>
	private Vector3 vecTemp;

	//セリフイベントスクリプト
	public TalkEvent talkEvent;
	//ミッドウィンドウスクリプト
	public MissionWindow missionWindow;
	//チュートリアルスクリプト
	public Tutorial tutorial;
	//図鑑獲得ウィンドウ
	public CollectionGetWindow collectionGetWindow;
	//行動カテゴリ
	public int actionCategory;
	//プレイ時間
	private float playTime;

	//クリアフラグ
	[HideInInspector]public bool resultFlag;

	//星の総数
	private int starTotal;
	//フェイスブックログインウィンドウ
	public MessageWindow socialWindow;

	//----------------------------------------
	//ボーナスステージ
	//----------------------------------------

	//獲得アイテムアイコン
	public UISprite presentIcon;
	//ボーナスウィンドウ
	public BonusGetWindow bonusWindow;

	//----------------------------------------
	//成功条件関連
	//----------------------------------------
	
	//レイアウトの間隔
	public float layoutWidth;
	//最初のX座標
	public float layoutLeftPos;
	//まいにち変わるブロック残り
	public GameObject clearBlockA;
	//まいにち変わるブロック残り
	public UILabel clearBlockARestLabel;
	//たまに変わるブロック残り
	public GameObject clearBlockB;
	//たまに変わるブロック残り
	public UILabel clearBlockBRestLabel;
	//めったに変わらないブロック残り
	public GameObject clearBlockC;
	//めったに変わらないブロック残り
	public UILabel clearBlockCRestLabel;
	//皿残り
	public GameObject plateIcon;
	//皿残り
	public UILabel plateRestLabel;
	//敵残り
	public GameObject enemyIcon;
	//敵残り
	public UILabel enemyRestLabel;
	//色の残り
	public GameObject colorIconOriginal;
	//色の残りルート
	public GameObject restScoreRoot;
	//色の残り
	public UILabel restScoreLabel;
	//スコア残り最大
	public UILabel restScoreLabelMax;
	//スコア残り最大値
	private int restScoreMax;
	//手数総数
	public int restTouchTotal;
	//手数
	public UILabel restTouchLabel;
	//手数
	private int restTouchValue;
	
	//----------------------------------------

	//アナリティクスページビュー
	public AnalyticsPageView analyticsPageView;
	//選択シーンに戻るボタン
	public List<TouchMessage> backButtons;
	//ステージ番号
	public UILabel stageNumberText;
	//コンティニュー回数
	private int continueCount;
	//コンティニューウィンドウ
	public MessageWindow continueWindow;
	//残りコンティニュー
	public UILabel restContinueLabel;
	//コンティニューチケット購入ボタン
	public BuyDiamondButton continueTicketBuyButton;


	//ライフ使用フラグ
	private bool useLifeFlag;
	//残りライフ
	public UILabel restLifeLabel;
	//ライフ購入ボタン
	public BuyDiamondButton lifeBuyButton;


	//ハンマー使用フラグ値
	private bool useHammerFlagValue;
	//ハンマーパーティクル
	public ParticleSystem hammerParticle;
	//ハンマーボタン
	public BuyDiamondButton hammerIcon;
	//残りコンティニュー
	public UILabel restHammerText;

	//レインボーボタン
	public BuyDiamondButton rainbowButton;
	//レインボーマスターのスプライト
	public BreathMove rainbowSprite;
	//残りレインボーの数
	public UILabel restRainbowText;
	//レインボー使用フラグ値
	private bool useRainbowFlagValue;

	//星達
	public GameObject starBase;
	//ポイントの星
	public GameObject starWaku;
	//位置
	private Vector3 pos;
	//星の出現ディレイ
	public float starDiray;
	//パーティクルのディレイ
	public float particleDiray;
	//経過時間
	private float starTimer;
	//経過時間
	private float wakuTimer;
	//星の数
	private int starCount;

	//ショップのダイヤ所持数
	public List<UILabel> shopDiamondList;
	//ダイヤショップウィンドウ
	public MessageWindow diamondShopWindow;
	//アイテム獲得ウィンドウ
	public MessageWindow itemGetWindow;

	//マスターデータ：図鑑
	private Mst_Collection mst_Collection;
	//ミッション条件1
	private int condition1;
	//ミッション条件2
	private int condition2;

	/// <summary>
	/// The collectionBlock A/B widgets show the two conditions of the stage's collection goal, and
	/// their labels count down in UpdateCollectionMission.
	/// </summary>
	public GameObject collection;
	public GameObject collectionBlockA;
	public UISprite collectionBlockASprite;
	public UILabel collectionBlockALabel;
	public GameObject collectionBlockB;
	public UISprite collectionBlockBSprite;
	public UILabel collectionBlockBLabel;
	/// <summary>
	/// clear is the panel InitCollectionMission hides when no collection goal applies.
	/// clearLabelobj is shown instead of widget A when the first condition is 1.
	/// </summary>
	public GameObject clear;
	public GameObject clearLabelobj;

	//クリアコールメソッドリスト
	public List<CallMethod> clearCallMethodList = new List<CallMethod>();

	//表示中のミッションリスト
	private List<GameObject> missionList = new List<GameObject>();
	//色アイコン
	private List<GameObject> colorIcons = new List<GameObject>();
	//色の残りラベル
	private List<UILabel> colorRestLabels = new List<UILabel>();
	//色の残り総数
	[HideInInspector]public List<int> colorRestTotals = new List<int>();
	//星リスト
	private List<GameObject> starList = new List<GameObject>();

	//次のステージへ移行フラグ
	public static bool firstClearFlag = false;

	/// <summary>
	/// Runs before Start, so the analytics page name is built from the stage number as it arrives,
	/// padded to three digits (stage 7 gives "Stage007", and 0 gives "Stage000"), before any
	/// fallback below.
	/// </summary>
	private void Awake()
	{
		//アナリティクスを初期化
		InitAnalytics();
		//ステージ番号がゼロ以下ならステージ3へ強制変更
		if(WorldManager.GetStageNumber() <= 0)
		{
			// Start reads stage data at index stageNumber - 1, so a non-positive number is
			// replaced here before any of those lookups run.
			WorldManager.SetStageNumber(3);
		}
	}
	
	/// <summary>
	/// Unity runs Start before the first Update, which the per-frame code depends on. InitMission
	/// fills the colour lists that UpdateMission indexes, InitStar creates the starList entries
	/// that UpdateStar indexes, and InitHammer turns the hammer state off, which also clears
	/// stopFlag.
	/// </summary>
	private void Start()
	{
		//初期化
		Init();

		//残り手数を初期化
		InitRestTouch();
		//選択シーンに戻るボタンを初期化
		InitBackButton();
		//ステージ番号を初期化
		InitStageNumber();
		//ライフを初期化
		InitLife();
		
		//リザルトを初期化
		InitResult();
		//ハンマーを初期化
		InitHammer();
		//星を初期化
		InitStar();

	//ミッションを初期化
		InitMission();

	//図鑑ミッション初期化
		InitCollectionMission();
		
		//ミッドウィンドウを開く
		missionWindow.Open();
		
		//チュートリアル初期化
		tutorial.Init();
	}
	
	/// <summary>
	/// Runs the GameManager frame logic first, then refreshes this stage's HUD and item state. Most
	/// of these calls rewrite labels every frame, not only when values change.
	/// </summary>
	private void Update()
	{
		base.Update();
		
		//タイマーを更新
		UpdateTimer();
		//ミッションを更新
		UpdateMission();
		//コンティニュー残りを更新
		UpdateContinue();
		//ライフを更新
		UpdateLife();
		//ハンマーを更新
		UpdateHammer();
		//レインボーを更新
		UpdateRainbow();
		//星を更新
		UpdateStar();
		//ダイヤを更新
		UpdateDiamond();

		//図鑑ミッション更新
		UpdateCollectionMission();
	}
	private void UpdateTimer()
	{
		// Uses scaled time, so nothing accumulates while Time.timeScale is 0. The total is sent to
		// the server truncated to whole seconds.
		playTime += Time.deltaTime;
	}
	private void InitResult()
	{
		continueWindow.openFlag = false;
		// Resets the continue prompt to its question text and keeps it closed until CheckGameOver
		// sets openFlag.
		continueWindow.text = Global.country == "JP" ? message1Jp : message1En;
	}
	private void CheckClear()
	{
		// missionList holds only the goal icons still visible, so an empty list means every goal
		// counter has reached zero. The window and resultFlag checks make the clear fire only
		// once.
		if(missionList.Count == 0 && !resultWindow.gameObject.activeSelf && resultFlag == false)
		{
			//ランキング送信フラグを初期化
			resultWindow.rankingSendFlag = false;
			// The result window reads resultLogo when it opens, so the logo has to be set before
			// OpenClear.
			resultWindow.resultLogo = clearLogo;
			
			// Freezes board input while the clear sequence plays.
			blockManager.stopFlag = true;
			
			OpenClear();
			resultFlag = true;
		}
	}
	//リザルトを開く
	private void OpenClear()
	{
		// Restores normal speed. RestTouchDecrement only counts moves above 0.9, and UpdateStar
		// paces the star reveal with scaled deltaTime, so both depend on this value.
		Time.timeScale = 1f;
		if(WorldManager.worldMode == WorldManager.Mode.Bonus)
		{
			//ボーナスステージの場合ボーナスウィンドウを開く
			int ranNum = PrecentLottery(WorldManager.GetStageNumber());
			// PrecentLottery returns the index of the reward drawn for this bonus stage. Each case
			// bumps one SaveData counter and sets the icon that bonusWindow shows. A result with
			// no matching case awards nothing, but it is still logged below.
			switch(ranNum)
			{
				case 1: //チャンスが１
					SaveData.instance.data.chancePoint ++;
					presentIcon.spriteName = "life";
					break;
				case 2: //チャンスが２
					SaveData.instance.data.continuePoint ++;
					presentIcon.spriteName = "continue";
					break;
				case 3: //レインボー
					SaveData.instance.data.rainbowPoint ++;
					presentIcon.spriteName = "block_19_1";
					break;
				case 4: //ダイヤ
					SaveData.instance.data.diamondPoint ++;
					presentIcon.spriteName = "diamond_3";
					break;
				case 5: //スロー
					SaveData.instance.data.slowPoint ++;
					presentIcon.spriteName = "block_21_1";
					break;
				case 6: //ボム
					SaveData.instance.data.bombPoint ++;
					presentIcon.spriteName = "block_16_1";
					break;
				case 7: //クロス
					SaveData.instance.data.crossPoint ++;
					presentIcon.spriteName = "block_14_1";
					break;
				case 8: //ハンマー
					SaveData.instance.data.hammerPoint ++;
					presentIcon.spriteName = "sword";
					break;
				case 9: //三ハンデ
					// This is the only reward case that decrements its counter (expenseStar)
					// instead of incrementing it.
					SaveData.instance.data.expenseStar --;
					presentIcon.spriteName = "result_star_1";
					break;
			}

			//履歴保存
			JsonOperation jObject = JsonManager.Create(URL.InsertUserAction
				,"device_id",Global.deviceId
				,"action_state01",WorldManager.GetStageNumberAsServer().ToString()
				,"action_state02",ranNum.ToString()
				,"action_state03",((int)playTime).ToString()
				,"user_state01",restTouch.ToString()
				,"user_state02",restTouchTotal.ToString()
				,"user_state03",((int)WorldManager.worldMode).ToString()
				,"action_category","10"
				,"app_ver","3"
				);
			// Bonus clears are logged with action_category 10, and action_state02 carries the
			// lottery result.
			jObject.Start();


			bonusWindow.PlayAnimation();
		}
		else
		{
			//ステージ番号を確認
			int LastStageNumber = WorldManager.GetStageStarsCount();
			int StageNumber = WorldManager.GetStageNumber();
			int StageTotal = WorldManager.GetStageTotal();
			int WorldNumber = WorldManager.GetWorldNumber();
			//最後に到達したステージでさらに進んだら
			if(blockManager.bossFlag && StageNumber > LastStageNumber)
			{
				//ダイヤを獲得
				CheckItemGet();
			}
			
			// Every non-bonus clear adds one to chancePoint. Retry spends this counter and
			// UpdateLife displays it.
			SaveData.instance.data.chancePoint ++;
			
			//星の数を決める
			if(restTouch >= 8)
			{
				// Stars come from the moves left: 8 or more gives 3, 3 to 7 gives 2, and 0 to 2
				// gives 1. For example, finishing with 5 moves earns 2 stars.
				starTotal = 3;
			}
			else if(restTouch >= 3)
			{
				starTotal = 2;
			}
			else
			{
				starTotal = 1;
			}
			//星を保存
			if(StageNumber >= 0)
			{
				//入っていた星の数が現在保存してる星より多ければ or ステージ番号が進んでいたら
				if(StageNumber > LastStageNumber || starTotal > WorldManager.GetStageStars()[StageNumber - 1])
				{
					// Because || short-circuits, the old star count is read only when StageNumber
					// <= LastStageNumber, which is an index already in the saved list. For
					// example, replaying stage 4 with 2 saved stars and earning 3 overwrites the
					// entry, while earning 2 again saves nothing.
					SaveStarData(StageNumber,starTotal);
					//フェイスブックログイン状態ならスコアを送信
					if(WorldManager.worldMode == WorldManager.Mode.Normal && FB.IsLoggedIn)
					{
						// Scores are posted only for Normal-mode stages, and only while the
						// Facebook SDK reports a logged-in user.
						FacebookManager.PostScore(StageNumber);
					}
				}
			}

			//クリアメソッドをコール
			for(int ii = 0; ii < clearCallMethodList.Count; ++ii)
			{
				// Sends the clear callbacks set up in the inspector, in list order.
				clearCallMethodList[ii].Send();
			}

			//図鑑セット
			collectionGetWindow.stageNo = StageNumber;

			//次のステージがあるなら
			if(StageNumber != StageTotal && WorldManager.worldMode != WorldManager.Mode.Difficult)
			{
				// With a following stage (and not in Difficult mode), the retry button is switched
				// to load the same scene again with a different logo, after the stage number moves
				// forward.
				resultWindow.retryButton.nextSceneSame = true;
				resultWindow.retryLogo.spriteName = "logo_20";
				//ワールド番号を上げる
				if(StageNumber % 100 == 0)
				{
					// Clearing a stage whose number is a multiple of 100 also advances the world.
					// For example, clearing stage 100 sets the world number +1 and the stage to
					// 101.
					WorldNumber ++;
					WorldManager.SetWorldNumber(WorldNumber);
				}
				//ステージ番号を上げる
				WorldManager.SetStageNumber(StageNumber + 1);
			}
			//リザルトウィンドウがアクティブでないなら開く
			if(resultWindow.gameObject.activeSelf == false)
			{
				resultWindow.gameObject.SetActive(true);
			}

			// CheckMission also sets actionCategory (4, 7 or 8), which the log below sends, so it
			// must run before JsonManager.Create. When the goal is newly met, the collection
			// animation plays instead of the result window opening here.
			if(CheckMission())
			{
				collectionGetWindow.PlayAnimation();
			}
			else
			{
				resultWindow.Open();
			}

			//履歴保存
			JsonOperation jObject = JsonManager.Create(URL.InsertUserAction
				,"device_id",Global.deviceId
				,"action_state01",WorldManager.GetStageNumberAsServer(StageNumber).ToString()
				,"action_state02",starTotal.ToString()
				,"action_state03",((int)playTime).ToString()
				,"user_state01",restTouch.ToString()
				,"user_state02",restTouchTotal.ToString()
				,"user_state03",((int)WorldManager.worldMode).ToString()
				,"action_category",actionCategory.ToString()
				,"app_ver","3"
				);
			// Uses the StageNumber captured before the advance, so the log names the stage that
			// was just cleared, not the next one.
			jObject.Start();
		}
	}
	
	private void CheckGameOver()
	{
		//自動で壊れるマスがあるか確認
		bool breakFlag = false;
		// Looks for any block whose attribute has autoRelease. The outer condition and the inner
		// break stop at the first hit. If such a block exists, the board can still change without
		// a move, so game over waits.
		for(int yy = 0; yy < blockManager.blockTotalY && breakFlag == false; ++yy)
		{
			for(int xx = 0; xx < blockManager.blockTotalX; ++xx)
			{
				if(blockManager.blockAttributeList[blockManager.blocks[yy,xx].type].autoRelease)
				{
					breakFlag = true;
					break;
				}
			}
		}

		//手数がゼロ以下かつリザルトウィンドウが非表示かつクリアフラグがfalseかつ壊れるマスではないなら
		if(restTouch <= 0 && resultWindow.gameObject.activeSelf == false && resultFlag == false && breakFlag == false)
		{
			//弾けるマスが無くなったらゲームオーバー
			continueWindow.openFlag = true;
			blockManager.stopFlag = true;
			resultFlag = true;
		}

		if(restTouch == 5)
		{
			// Called each time the check runs while exactly 5 moves remain, not just once when the
			// count reaches 5.
			blockManager.SetMoves5Left();
		}
	}
	
	//リザルトを開く
	private void OpenGameOver()
	{
		//ランキング送信しないフラグを立てる

		resultWindow.rankingSendFlag = false;
		// Sets the logo before Open, as in CheckClear, so the window shows the game-over version.
		resultWindow.resultLogo = gameOverLogo;


		//リザルトウィンドウがアクティブでないなら開く
		if(resultWindow.gameObject.activeSelf == false)
		{
			resultWindow.gameObject.SetActive(true);
		}
		//リザルトウィンドウを開く
		resultWindow.Open();
		
		//継続ウィンドウを開かない
		continueWindow.openFlag = false;
		

		// Sets actionCategory to 5, or to 9 when this stage's collection item is already owned;
		// the non-bonus log below sends it.
		CheckHistory();

		//履歴保存
		if(WorldManager.worldMode == WorldManager.Mode.Bonus)
		{
			// Bonus-stage failures are logged with action_state02 -1 and category 10. Other modes
			// send 0 and the category from CheckHistory.
			JsonOperation jObject = JsonManager.Create(URL.InsertUserAction
				,"device_id",Global.deviceId
				,"action_state01",WorldManager.GetStageNumberAsServer().ToString()
				,"action_state02","-1"
				,"action_state03",((int)playTime).ToString()
				,"user_state01",restTouch.ToString()
				,"user_state02",restTouchTotal.ToString()
				,"user_state03",((int)WorldManager.worldMode).ToString()
				,"action_category",10.ToString()
				,"app_ver","3"
				);
			jObject.Start();
		}
		else
		{
			JsonOperation jObject = JsonManager.Create(URL.InsertUserAction
				,"device_id",Global.deviceId
				,"action_state01",WorldManager.GetStageNumberAsServer().ToString()
				,"action_state02",0.ToString()
				,"action_state03",((int)playTime).ToString()
				,"user_state01",restTouch.ToString()
				,"user_state02",restTouchTotal.ToString()
				,"user_state03",((int)WorldManager.worldMode).ToString()
				,"action_category",actionCategory.ToString()
				,"app_ver","3"
				);
			jObject.Start();
		}
		//クリアに失敗しても2％で一個ダイヤ獲得
		if(restTouch <= 0 && Random.Range(0,100) < 2)
		{
			// The int overload of Random.Range(0,100) returns 0 to 99, so "< 2" matches 2 of 100
			// values. It applies only when the moves are used up.
			CheckItemGet();
		}
	}

	//ミッションを初期化
	private void InitMission()
	{
		//色の数を最初に数えて生成する
		for(int ii = 0; ii < blockManager.spriteNames.Count; ++ii)
		{
			// One clone of the template is made per block sprite, so the lists share their index
			// with blockManager.spriteNames. The parent is set first, so the copied local position
			// and scale match the template's space.
			colorIcons.Add(Instantiate(colorIconOriginal) as GameObject);
			colorIcons[ii].transform.parent = colorIconOriginal.transform.parent;
			colorIcons[ii].transform.localPosition = colorIconOriginal.transform.localPosition;
			colorIcons[ii].transform.localScale = colorIconOriginal.transform.localScale;
			// The template must have children named "Sprite" and "Label", or FindChild returns
			// null here.
			colorIcons[ii].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = blockManager.spriteNames[ii];
			colorRestLabels.Add(colorIcons[ii].transform.FindChild("Label").GetComponent<UILabel>());
			// Colour goal counts are read from stage data offsets starting at Color1, one per sprite;
			// the list index matches blockManager.spriteNames and colorReleaseCounts.
			colorRestTotals.Add(int.Parse(WorldManager.GetStageData(WorldManager.GetStageNumber() - 1,StageData.DataOffset.Color1 + ii)));
		}
	}

	//ミッションを更新
	private void UpdateMission()
	{
		//ミッションの残りを表示

		//aブロック更新
		clearBlockARestLabel.text = "x" + blockManager.clearBlockATotal.ToString();

		//aブロックが一つ以上あるならクリアオブジェクトをアクティブにする
		bool flag;
		// ブロックAの場合
		flag = blockManager.clearBlockATotal > 0;
		//表示状態が以前と違う場合
		if(clearBlockA.activeSelf != flag)
		{
			// Every goal follows the same pattern. The label is rewritten each frame, but
			// missionList and the layout change only when visibility flips. The list therefore
			// holds each visible goal once, in the order it appeared, as long as only this method
			// toggles these objects.
			clearBlockA.SetActive(flag);
			
			//アクティブにする場合
			if(flag)
			{
				missionList.Add(clearBlockA);
			}
			//非アクティブにする場合
			else
			{
				missionList.Remove(clearBlockA);
			}
			
			//ミッションレイアウトを更新
			UpdateMissionLayout();
		}

		//bブロック更新
		clearBlockBRestLabel.text = "x" + blockManager.clearBlockBTotal.ToString();
		// ブロックBの場合
		flag = blockManager.clearBlockBTotal > 0;
		//表示状態が以前と違う場合
		if(clearBlockB.activeSelf != flag)
		{
			// Same show/hide and relayout rule as goal A, driven by clearBlockBTotal.
			clearBlockB.SetActive(flag);
			
			//アクティブにする場合
			if(flag)
			{
				missionList.Add(clearBlockB);
			}
			//非アクティブにする場合
			else
			{
				missionList.Remove(clearBlockB);
			}
			
			//ミッションレイアウトを更新
			UpdateMissionLayout();
		}

		//cブロック更新
		clearBlockCRestLabel.text = "x" + blockManager.clearBlockCTotal.ToString();
		// ブロックCの場合
		flag = blockManager.clearBlockCTotal > 0;
		//表示状態が以前と違う場合
		if(clearBlockC.activeSelf != flag)
		{
			// Same rule again for clearBlockCTotal.
			clearBlockC.SetActive(flag);
			
			//アクティブにする場合
			if(flag)
			{
				missionList.Add(clearBlockC);
			}
			//非アクティブにする場合
			else
			{
				missionList.Remove(clearBlockC);
			}
			
			//ミッションレイアウトを更新
			UpdateMissionLayout();
		}

		//皿更新
		plateRestLabel.text = "x" + blockManager.plateTotal.ToString();
		// 皿の場合
		flag = blockManager.plateTotal > 0;
		//表示状態が以前と違う場合
		if(plateIcon.activeSelf != flag)
		{
			// Plates use the same rule, driven by blockManager.plateTotal.
			plateIcon.SetActive(flag);
			
			//アクティブにする場合
			if(flag)
			{
				missionList.Add(plateIcon);
			}
			//非アクティブにする場合
			else
			{
				missionList.Remove(plateIcon);
			}
			
			//ミッションレイアウトを更新
			UpdateMissionLayout();
		}

		//敵更新
		enemyRestLabel.text = "x" + blockManager.enemyTotal.ToString();
		// 敵の場合
		flag = blockManager.enemyTotal > 0;
		//表示状態が以前と違う場合
		if(enemyIcon.activeSelf != flag)
		{
			// Enemies use the same rule, driven by blockManager.enemyTotal.
			enemyIcon.SetActive(flag);
			
			//アクティブにする場合
			if(flag)
			{
				missionList.Add(enemyIcon);
			}
			//非アクティブにする場合
			else
			{
				missionList.Remove(enemyIcon);
			}
			
			//ミッションレイアウトを更新
			UpdateMissionLayout();
		}

		//色残り
		//色の数だけ繰り返す
		for(int ii = 0; ii < blockManager.spriteNames.Count; ++ii)
		{
			//残りを計算
			int rest = colorRestTotals[ii] - blockManager.colorReleaseCounts[ii];

			//残りを更新
			colorRestLabels[ii].text = "x" + rest.ToString();

			//残りがゼロ以下なら非表示にする
			flag = rest > 0;

			//表示状態が以前と違う場合
			if(colorIcons[ii].activeSelf != flag)
			{
				//表示状態を変更
				colorIcons[ii].SetActive(flag);

				//アクティブにする場合
				if(flag)
				{
					// rest is the stage target minus the blocks of that colour released so far.
					// For example, a target of 20 with 23 released gives -3: the label reads
					// "x-3", but the icon is hidden because rest is not positive.
					missionList.Add(colorIcons[ii]);
				}
				//非アクティブにする場合
				else
				{
					missionList.Remove(colorIcons[ii]);
				}

				//ミッションレイアウトを更新
				UpdateMissionLayout();
			}
		}
	}

	//ミッションレイアウトを更新
	private void UpdateMissionLayout()
	{
		//並んでるオブジェクトの数だけ繰り返す
		for(int ii = 0; ii < missionList.Count; ++ii)
		{
			//移動位置を更新
			vecTemp = missionList[ii].transform.localPosition;
			// Goals are spaced evenly from the left. With layoutLeftPos -200 and layoutWidth 80,
			// the third visible goal (ii = 2) sits at x = -40. y and z stay as they were.
			vecTemp.x = layoutLeftPos + layoutWidth * ii;
			missionList[ii].transform.localPosition = vecTemp;
		}
	}

	//星データをセーブ
	public static void SaveStarData(int stageNumber,int starTotal)
	{
		// OpenClear calls this before SetStageNumber advances, so GetStageNumber still returns the
		// cleared stage. The flag is true only when that stage is the first one without saved
		// stars and a later stage exists. For example, with 7 saved entries, clearing stage 8 of
		// 20 sets it.
		firstClearFlag = false;
		//最後に到達したステージ番号
		int LastStageNumber = WorldManager.GetStageStarsCount();
		//最後に到達したステージ番号が現在保存されている星とイコールだったらフラグを立てる
		if(WorldManager.GetStageNumber() - 1 == LastStageNumber)
		{
			//最後のステージでなければ
			if(LastStageNumber + 1 < WorldManager.GetStageTotal()){
				firstClearFlag = true;
			}

			if(WorldManager.worldMode == WorldManager.Mode.Difficult)
			{
				// A first clear in Difficult mode also grants one continue point.
				SaveData.instance.data.continuePoint++;
			}
		}

		//現在セーブされている星のデータ
		List<int> starsDataOld = WorldManager.GetStageStars();
		//ステージ番号のインデックス
		int stageOfs = stageNumber - 1;
		//新規に保存する星のデータ
		List<int> starsData = new List<int>();
		// Builds the new list index by index. The slot for this stage gets the new value, earlier
		// slots copy the old data, and the loop stops at the first index where nothing was added.
		// Trace with 7 saved entries and stage 8: indexes 0-6 are copied, index 7 gets the new
		// count, and at 8 the count stays 8, so it breaks. Replaying stage 3 instead replaces
		// index 2 and stops at 7.
		for(int ii = 0;;++ii)
		{
			//ステージ番号のデータなら
			if(ii == stageOfs)
			{
				//新規の値をセーブ
				starsData.Add(starTotal);
			}
			//ステージ番号より小さいなら
			else if(ii < LastStageNumber)
			{
				//保存されているデータをそのまま保存
				starsData.Add(starsDataOld[ii]);
			}
			
			//ループの終わり
			if(ii >= starsData.Count)
			{
				break;
			}
		}

		// Hands the rebuilt list, plus the stage and its count, to WorldManager to persist.
		WorldManager.SaveStarData(starsData
						          ,stageNumber
						          ,starTotal);
	}

	//残り手数
	public int restTouch
	{
		get
		{
			return restTouchValue;
		}
		// Writing through this setter keeps the on-screen move count in step. Continue's reset to
		// 5 and each decrement update the label this way.
		set
		{
			restTouchValue = value;
			//表示を更新
			restTouchLabel.text = restTouchValue.ToString();
		}
	}

	//残り手数を初期化
	private void InitRestTouch()
	{
		//テストシーンじゃないなら終わる
		if(WorldManager.GetStageNumber() <= 0)
		{
			// Without a positive stage number there is no stage-data row to read, so the budget is
			// zero.
			restTouchTotal = 0;
			restTouch = 0;
			return;
		}
		
		//XMLから総数読み込み
		restTouchTotal = int.Parse(WorldManager.GetStageData(WorldManager.GetStageNumber() - 1,StageData.DataOffset.TouchTotal));
		// Adjusts the budget read from stage data by stage number. Stages above 100 keep it, 50 to
		// 100 lose 2 moves, and below 50 lose 1. For example, stage 60 with 25 in the data starts
		// with 23, and stage 10 with 20 starts with 19.
		if(WorldManager.GetStageNumber() > 100){}
		else if(WorldManager.GetStageNumber() >= 50)restTouchTotal -= 2;
		else restTouchTotal -= 1;
		//現在の手数
		restTouch = restTouchTotal;
	}

	//残り手数を更新
	private void UpdateRestTouch()
	{
	}

	//残り手数をデクリメント
	private void RestTouchDecrement()
	{
		//最初のメッセージが表示中じゃない時だけ手数を減らす
		if(Time.timeScale > 0.9f)
		{
			// Moves made while time is slowed or paused (timeScale 0.9 or less) do not use up the
			// budget.
			restTouch --;
		}
	}

	//アナリティクスを初期化
	private void InitAnalytics()
	{
		//ページを設定
		analyticsPageView.page = "Stage" + WorldManager.GetStageNumber().ToString("000");
	}

	//選択に戻るボタンを初期化
	private void InitBackButton()
	{
		//ステージ番号がマイナスならステージ1へ強制変更
		if(WorldManager.GetStageNumber() == -1)
		{
			// Stage -1 is replaced with stage 1.
			WorldManager.SetStageNumber(1);
		}
		
		//戻るボタンの数だけ繰り返す
		for(int ii = 0; ii < backButtons.Count; ++ii)
		{
			//ワールド選択シーンに戻る
			backButtons[ii].nextSceneName = "StageSelect000";
		}
	}

	//リトライ
	private void Retry()
	{
		//ライフが+1以上あるなら
		if(SaveData.instance.data.chancePoint > 0)
		{
			//次のステージへ移行するなら
			if(firstClearFlag)
			{
				//次のステージへ移行フラグを初期化
				firstClearFlag = false;
				//次ステージへモーションを設定
				StageSelectManager.SetNextStageMotion();
				
				//選択シーンへ移行
				SceneManager2.instance.Load("StageSelect000");
				// Returning here means a first clear moves to the select scene with the next-stage
				// motion without spending a chancePoint.
				return;
			}
			
			//ライフを-1
			SaveData.instance.data.chancePoint --;
			// Otherwise one chancePoint is spent and the Stage scene reloads for another attempt.
			SceneManager2.instance.Load("Stage");
		}
		//ライフ購入ボタンを押す
		else
		{
			// With no chancePoint left, the life purchase window opens instead.
			lifeBuyButton.OpenBuyWindow();
		}
	}

	//ステージ選択へ
	private void StageBack()
	{
		//次のステージへ移行するなら
		if(firstClearFlag)
		{
			//次のステージへ移行フラグを初期化
			firstClearFlag = false;
			//次ステージへモーションを設定
			StageSelectManager.SetNextStageMotion();
		}
		
		//選択シーンへ移行
		SceneManager2.instance.Load("StageSelect000");
	}
	
	//ステージ番号を初期化
	private void InitStageNumber()
	{
		// Shows the stage number as it stands after Awake's fallback.
		stageNumberText.text = WorldManager.GetStageNumber().ToString();
	}
	
	//コンティニュー
	private void UpdateContinue()
	{
		// Refreshed every frame, so purchases and spends appear without an explicit update call.
		restContinueLabel.text = "x" + SaveData.instance.data.continuePoint;
	}

	//コンティニューチケット購入
	private void BuySccessContinueTicket()
	{
		//コンティニューポイントを+1
		SaveData.instance.data.continuePoint ++;
		
		// The purchase is saved immediately. Spends made elsewhere in this class change the
		// counter without calling Save.
		SaveData.instance.Save();
	}
	//コンティニュー
	private void Continue()
	{
		// Spending a ticket resets the budget to 5 moves and unfreezes the board. Clearing
		// resultFlag lets CheckClear and CheckGameOver fire again for the resumed play.
		if(SaveData.instance.data.continuePoint > 0)
		{
			//コンティニューポイントを-1
			SaveData.instance.data.continuePoint --;
			//手数を５にセット
			restTouch = 5;
			//手数更新
			resultWindow.InitOpenAnimation();
			//ブロックマネージャの動き再開
			blockManager.stopFlag = false;
			//クリアフラグを初期化
			resultFlag = false;
			//コンティニュー回数をインクリメント
			continueCount ++;
			//ゲームオーバーウィンドウを閉じる
			continueWindow.openFlag = false;
			
			//継続ウィンドウを初期化
			continueWindow.text = Global.country == "JP" ? message1Jp : message1En;

			//履歴保存
			JsonOperation jObject = JsonManager.Create(URL.InsertUserItems
				,"device_id",Global.deviceId
				,"item_category",((int)BuyDiamondWindow.Category.ContinueTicket).ToString()
				,"item_id",((int)BuyDiamondWindow.ItemId.Use).ToString()
				,"coin_type",WorldManager.GetStageNumberAsServer().ToString()
				,"coin_usage","0"
				,"coin_before",0.ToString()
				,"coin_after",0.ToString()
				,"user_state01",restTouch.ToString()
				,"user_state02",(SaveData.instance.data.continuePoint+1).ToString()
				,"user_state03",(SaveData.instance.data.continuePoint).ToString()
				,"app_ver","3"
				);
			// Item logs send the count before use as the current count + 1 and after use as the
			// current count. For example, going from 3 tickets to 2 logs 3 and 2.
			jObject.Start();
		}
		//コンティニューチケット購入ボタンをアクティブに
		else
		{
			// With no ticket left, the ticket purchase window opens instead.
			continueTicketBuyButton.OpenBuyWindow();
		}
	}
	
	//ライフを初期化
	private void InitLife()
	{
	}

	//ライフを更新
	private void UpdateLife()
	{
		//次のレベル表示を更新
		restLifeLabel.text = "x" + SaveData.instance.data.chancePoint;
	}

	//ライフを使用
	private void UseLife()
	{
		//ライフを使用フラグが使っていないなら
		if(useLifeFlag == false)
		{
			//ライフポイントを-1
			SaveData.instance.data.chancePoint --;
			//ライフを使用フラグを立てる
			useLifeFlag = true;
		}
	}

	//ライフ購入
	private void BuySuccessLifePoint()
	{
		//ライフポイントを+5
		SaveData.instance.data.chancePoint += 5;

		//セーブ
		SaveData.instance.Save();
	}
	
	//ハンマー使用フラグ
	private bool useHammerFlag
	{
		get
		{
			return useHammerFlagValue;
		}
		set
		{
			useHammerFlagValue = value;
			
			// Turning the hammer on freezes the board, makes the icon swing widely (radius 20
			// instead of 0.1) and plays each same-check block's bonus particle. Turning it off
			// reverses all three. InitHammer's false assignment in Start therefore also clears
			// stopFlag.
			if(value)
			{
				hammerIcon.GetComponentInChildren<BreathMove>().rotMoveRadius.z = 20;
				blockManager.stopFlag = true;

				for(int yy = 0; yy < blockManager.blockTotalY; ++yy)
				{
					for(int xx = 0; xx < blockManager.blockTotalX; ++xx)
					{
						if(blockManager.blockAttributeList[blockManager.blocks[yy,xx].type].sameCheckFlag)
						{
							// Each particle takes the material for its block's colour index before
							// it plays.
							blockManager.blocks[yy,xx].bonusParticle.GetComponent<Renderer>().material = blockManager.particleMaterials[blockManager.blocks[yy,xx].blockColor];
							blockManager.blocks[yy,xx].bonusParticle.Play();
						}
					}
				}
			}
			else
			{
				hammerIcon.GetComponentInChildren<BreathMove>().rotMoveRadius.z = 0.1f;
				blockManager.stopFlag = false;

				for(int yy = 0; yy < blockManager.blockTotalY; ++yy)
				{
					for(int xx = 0; xx < blockManager.blockTotalX; ++xx)
					{
						if(blockManager.blockAttributeList[blockManager.blocks[yy,xx].type].sameCheckFlag)
						{
							blockManager.blocks[yy,xx].bonusParticle.Stop();
						}
					}
				}
			}
		}
	}
	
	//ハンマーを初期化
	private void InitHammer()
	{
		//ハンマー使用フラグを初期化
		useHammerFlag = false;
	}
	
	//ハンマーボタンを押す
	private void OnClickHammerButton()
	{
		//個数があるなら
		if(SaveData.instance.data.hammerPoint > 0)
		{
			//フラグ反転
			useHammerFlag ^= true;
		}
		//個数が無い場合
		else
		{
			//ハンマー購入ウィンドウを開く
			hammerIcon.OpenBuyWindow();
		}
	}

	//ハンマーを更新
	private void UpdateHammer()
	{
		//残りのハンマー数を更新
		restHammerText.text = "x" + SaveData.instance.data.hammerPoint;

		//ハンマー使用フラグが立っていて、クリックしたら
		if(useHammerFlag && Input.GetMouseButtonUp(0))
		{
			//クリック位置にあるブロックを取得
			Block targetBlock = null;
			//クリックポイント
			Vector3 clickPoint = Input.mousePosition;
			//最小距離
			float minDist = 1000000;
			
			//ブロックを走査
			for(int ii = 0; ii < blockManager.blockTotalX; ++ii)
			{
				// Finds the block nearest the tap in screen space. WorldToScreenPoint gives pixels
				// plus depth, and the Vector2 conversion drops the depth before measuring.
				for(int jj = 0; jj < blockManager.blockTotalY; ++jj)
				{
					//クリック位置との距離を測る
					float dist = Vector2.Distance(blockManager.eyeCamera.WorldToScreenPoint(blockManager.blocks[jj,ii].transform.position),clickPoint);
					//最小距離を下回ったら更新対象
					if(dist < minDist)
					{
						minDist = dist;
						targetBlock = blockManager.blocks[jj,ii];
					}
				}
			}

			//50以上離れていたら止める
			if(minDist > 50)
			{
				// A tap more than 50 pixels from every block is ignored, and the hammer stays
				// armed.
				return;
			}
			//リリースフラグが立っているなら
			if(targetBlock.releaseFlag || blockManager.blockAttributeList[targetBlock.type].releasePossible == false)
			{
				// A block already releasing, or one whose type cannot be released, is ignored, and
				// no hammer is spent.
				return;
			}

			//パーティクル設定
			hammerParticle.transform.position = targetBlock.transform.position;
			//パーティクル再生
			hammerParticle.Play();

			//リリースキック
			targetBlock.ReleaseTweenStart();
			
			//ハンマーを-1
			SaveData.instance.data.hammerPoint --;
			//ハンマー使用フラグを初期化
			useHammerFlag = false;

			//履歴保存
			JsonOperation jObject = JsonManager.Create(URL.InsertUserItems
				,"device_id",Global.deviceId
				,"item_category",((int)BuyDiamondWindow.Category.Hammer).ToString()
				,"item_id",((int)BuyDiamondWindow.ItemId.Use).ToString()
				,"coin_type",WorldManager.GetStageNumberAsServer().ToString()
				,"coin_usage","0"
				,"coin_before",0.ToString()
				,"coin_after",0.ToString()
				,"user_state01",restTouch.ToString()
				,"user_state02",(SaveData.instance.data.hammerPoint+1).ToString()
				,"user_state03",(SaveData.instance.data.hammerPoint).ToString()
				,"app_ver","3"
				);
			// Same before/after logging as Continue, here for the hammer category.
			jObject.Start();
		}
	}	
	
	//ハンマー購入
	private void BuySuccessHammer()
	{
		//ハンマーポイントを+3
		SaveData.instance.data.hammerPoint += 3;
		
		//セーブ
		SaveData.instance.Save();
	}
	
	//レインボー使用フラグ
	private bool useRainbowFlag
	{
		get
		{
			return useRainbowFlagValue;
		}
		set
		{
			useRainbowFlagValue = value;
			
			if(value)
			{
				// Same arm/disarm behaviour as the hammer, but it swings rainbowSprite instead of
				// the button icon.
				rainbowSprite.rotMoveRadius.z = 20;
				blockManager.stopFlag = true;

				for(int yy = 0; yy < blockManager.blockTotalY; ++yy)
				{
					for(int xx = 0; xx < blockManager.blockTotalX; ++xx)
					{
						if(blockManager.blockAttributeList[blockManager.blocks[yy,xx].type].sameCheckFlag)
						{
							blockManager.blocks[yy,xx].bonusParticle.GetComponent<Renderer>().material = blockManager.particleMaterials[blockManager.blocks[yy,xx].blockColor];
							blockManager.blocks[yy,xx].bonusParticle.Play();
						}
					}
				}
			}
			else
			{
				rainbowSprite.rotMoveRadius.z = 0.1f;
				blockManager.stopFlag = false;

				for(int yy = 0; yy < blockManager.blockTotalY; ++yy)
				{
					for(int xx = 0; xx < blockManager.blockTotalX; ++xx)
					{
						if(blockManager.blockAttributeList[blockManager.blocks[yy,xx].type].sameCheckFlag)
						{
							blockManager.blocks[yy,xx].bonusParticle.Stop();
						}
					}
				}
			}
		}
	}

	//レインボーボタンを押す
	private void OnClickRainbowButton()
	{
		//個数があるなら
		if(SaveData.instance.data.rainbowPoint > 0)
		{
			//フラグ反転
			useRainbowFlag ^= true;
		}
		//個数が無い場合
		else
		{
			//レインボー購入ウィンドウを開く
			rainbowButton.OpenBuyWindow();
		}
	}
	
	//レインボーを更新
	private void UpdateRainbow()
	{
		//残りのレインボー数を更新
		restRainbowText.text = "x" + SaveData.instance.data.rainbowPoint;

		//レインボー使用フラグが立っていて、クリックしたら
		if(useRainbowFlag && Input.GetMouseButtonUp(0))
		{
			//クリックポイント
			Vector3 clickPoint = Input.mousePosition;
			//最小距離
			float minDist = 1000000;
			
			//ブロックを走査
			for(int ii = 0; ii < blockManager.blockTotalX; ++ii)
			{
				// Here the nearest-block distance only checks that the tap landed on the board.
				// The block that changes is picked at random below.
				for(int jj = 0; jj < blockManager.blockTotalY; ++jj)
				{
					//クリック位置との距離を測る
					float dist = Vector2.Distance(blockManager.eyeCamera.WorldToScreenPoint(blockManager.blocks[jj,ii].transform.position),clickPoint);
					//最小距離を下回ったら更新対象
					if(dist < minDist)
					{
						minDist = dist;
					}
				}
			}

			//50以上離れていたら止める
			if(minDist > 50)
			{
				// Taps more than 50 pixels from every block are ignored, and the rainbow stays
				// armed.
				return;
			}



			//ランダムにブロックを選ぶ
			for(int ii = 0;;++ii)
			{
				int x = UnityEngine.Random.Range(0,blockManager.blockTotalX);
				int y = UnityEngine.Random.Range(0,blockManager.blockTotalY);
				// Random cells are drawn until one holds a Master block. On the 100th draw (ii ==
				// 99), whatever cell came up is used, so the loop runs at most 100 times.
				if(blockManager.blocks[y,x].type != BlockManager.BlockType.Master && ii != 99)continue;
				
				//リリースフラグが立っているなら
				if(blockManager.blocks[y,x].releaseFlag || blockManager.blockAttributeList[blockManager.blocks[y,x].type].releasePossible == false)
				{
					// If the chosen block is releasing or cannot be released, the method returns
					// with the rainbow still armed and unspent.
					return;
				}

				//レインボーに変化
				blockManager.blocks[y,x].TypeChangeTweenStart(BlockManager.BlockType.RainbowMaster);

				//パーティクル再生
				hammerParticle.transform.position = blockManager.blocks[y,x].transform.position;
				// The rainbow reuses the hammer's particle effect at the changed block.
				hammerParticle.Play();
				break;
			}
			
			//レインボーを-1
			SaveData.instance.data.rainbowPoint --;
			//レインボー使用フラグを初期化
			useRainbowFlag = false;

			//履歴保存
			JsonOperation jObject = JsonManager.Create(URL.InsertUserItems
				,"device_id",Global.deviceId
				,"item_category",((int)BuyDiamondWindow.Category.Rainbow).ToString()
				,"item_id",((int)BuyDiamondWindow.ItemId.Use).ToString()
				,"coin_type",WorldManager.GetStageNumberAsServer().ToString()
				,"coin_usage","0"
				,"coin_before",0.ToString()
				,"coin_after",0.ToString()
				,"user_state01",restTouch.ToString()
				,"user_state02",(SaveData.instance.data.rainbowPoint+1).ToString()
				,"user_state03",(SaveData.instance.data.rainbowPoint).ToString()
				,"app_ver","3"
				);
			// Logged like the hammer, under the Rainbow category.
			jObject.Start();
		}
	}
	
	//星を初期化
	public void InitStar()
	{
		starTimer = 0;
		starCount = 0;
		// Overrides any inspector value, so stars always appear one second apart.
		starDiray = 1;
		if(starBase.activeSelf){starBase.SetActive(false);}
		// The templates are hidden before cloning. Instantiate copies the active state, so all
		// three stars start hidden until UpdateStar reveals them.
		if(starWaku.activeSelf){starWaku.SetActive(false);}
		for(int ii = 0; ii < 3; ++ii)
		{
			starList.Add(Instantiate(starBase) as GameObject);
			pos = starBase.transform.localPosition;
			// Mirrors the stars around x = 0. With a template at x = 120, the stars land at 120, 0
			// and -120.
			pos.x *= 1 - ii;
			starList[ii].transform.parent = starBase.transform.parent;
			starList[ii].transform.localScale = starBase.transform.localScale;
			starList[ii].transform.localRotation = starBase.transform.localRotation;
			starList[ii].transform.localPosition = pos;
			
			starList[ii].name = "star_" + (ii + 1);
		}
	}
	
	//星を更新
	private void UpdateStar()
	{
		//リザルトウィンドウが開いてないなら
		if(resultWindow.gameObject.activeSelf == false){return;}
		
		// While the result window is showing, one more star appears every starDiray seconds until
		// starTotal is reached. starTotal is set only in OpenClear, so a game over shows none.
		if(starCount < starTotal)
		{
			//タイマーを進める
			starTimer += Time.deltaTime;
			
			if(starTimer > starDiray)
			{
				if(starList[starCount].activeSelf == false)
				{
					//星をアクティブにする
					starList[starCount].SetActive(true);
				}
				
				// The star's sound plays unless muteFlag is set.
				if(SaveData.instance.data.muteFlag == false)
				{
					//音を再生
					starList[starCount].GetComponentInChildren<AudioSource>().Play();
				}
				starCount ++;
				starTimer = 0;	
			}
		}
		
		// The frame is shown once the result window has been open for particleDiray seconds,
		// whatever the star count.
		if(starWaku.activeSelf == false)
		{
			//タイマーを進める
			wakuTimer += Time.deltaTime;
			
			if(wakuTimer > particleDiray)
			{
				//パーティクルをアクティブにする
				starWaku.SetActive(true);
			}
		}
	}

	//ダイヤショップウィンドウを開く
	private void OpenDiamondShopWindow()
	{
		//残ってるインスタンスを削除
		if(DirectTapIconManager.Instance != null)
		{
			// Tap icons still on screen are destroyed before the shop opens.
			DirectTapIconManager.Instance.AllDestroy();
		}
		diamondShopWindow.openFlag = true;
	}

	//ダイヤを更新
	private void UpdateDiamond()
	{
		for(int ii = 0; ii < shopDiamondList.Count; ++ii)
		{
			// Every diamond label in the shop is rewritten each frame with the saved count.
			shopDiamondList[ii].text = SaveData.instance.data.diamondPoint.ToString();
		}
	}

	//アイテム獲得ウィンドウを開く
	public void OpenItemGetWindow(string getItemSpriteName,string getItemItemName,string getPowerText)
	{
		//獲得アイテムを設定
		itemGetWindow.transform.FindChild("GetItemSprite").GetComponent<UISprite>().spriteName = getItemSpriteName;
		// The window needs children named GetItemSprite, GetItemName and GetPowerText. Strings
		// passed in may carry NGUI colour markup.
		itemGetWindow.transform.FindChild("GetItemName").GetComponent<UILabel>().text = getItemItemName;
		itemGetWindow.transform.FindChild("GetPowerText").GetComponent<UILabel>().text = getPowerText;

		if(DirectTapIconManager.Instance != null)
		{
			DirectTapIconManager.Instance.AllDestroy();
		}
		itemGetWindow.Open();
	}
	//アイテムを獲得ウィンドウを開く
	public void CheckItemGet()
	{
		//テキストを格納する変数
		string getCoinStr = string.Empty;
		//アイテム名
		string itemName = string.Empty;
		//国によってフレーズを変える
		if(Global.country == "JP")
		{
			// These labels use NGUI colour tags. The arguments below place the "found" phrase in
			// GetItemName and the coin name in GetPowerText.
			getCoinStr = "[FF0000]アイテム[000000]発見";
			itemName = "[2255FF]銭";
		}
		else
		{
			getCoinStr = "[FF0000]Items [000000]found";
			itemName = "[2255FF]Coin";
		}
		OpenItemGetWindow("diamond",getCoinStr,itemName);
		// Sends a Refresh message across the scene's objects after the window opens.
		NGUITools.Broadcast("Refresh");
	}
	//アイテムを獲得
	private void GetDiamond()
	{
		//ダイヤを+1
		SaveData.instance.data.diamondPoint ++;

		//履歴追加
		BuyDiamondWindow.SendUserItemsData((int)BuyDiamondWindow.Category.Coin,((int)BuyDiamondWindow.ItemId.Get),
		                                   WorldManager.GetStageNumberAsServer(),1,
		                                   SaveData.instance.data.diamondPoint - 1,
		                                   SaveData.instance.data.diamondPoint,
		                                   0,0,0);
	}


	//図鑑ミッション初期化
	private void InitCollectionMission()
	{
		// Without a database connection, or outside Normal mode, the goal panel is hidden and
		// mst_Collection stays null. UpdateCollectionMission and CheckMission then fall back to
		// their empty-goal behaviour.
		MainManager mainManager = MainManager.instance;
		// With no database connected, or outside Normal mode, the collection goal is hidden and
		// mst_Collection stays null, so the update and check methods do nothing.
		if(mainManager.saveData.oRMAccess == null ||
		   mainManager.saveData.oRMAccess.dbManager == null)
		{
			clear.SetActive(false);
			return;
		}
		if(WorldManager.worldMode != WorldManager.Mode.Normal)
		{
			clear.SetActive(false);
			return;
		}

		// The master row is looked up by the stage number itself, not by stageNumber - 1 as stage
		// data is.
		mst_Collection = MainManager.instance.saveData.oRMAccessMst.GetCollectionMstStage(WorldManager.GetStageNumber());
		if(mst_Collection != null)
		{
			Tbl_Collection tbl_Collection = MainManager.instance.saveData.oRMAccess.GetCollectionTypeNo(mst_Collection.Type,mst_Collection.No);
			//獲得済みなら非表示
			if(tbl_Collection != null)
			{
				// An item already recorded in the player's collection table hides the goal, and
				// mst_Collection keeps the looked-up row.
				clear.SetActive(false);
				return;
			}

			// Both widgets are shown first, and the switches then hide any widget whose condition
			// code has no icon.
			collectionBlockA.SetActive(true);
			collectionBlockB.SetActive(true);

			//二つの値をセット
			collectionBlockALabel.text = mst_Collection.Value.ToString();
			collectionBlockBLabel.text = mst_Collection.Value2.ToString();
			//条件を設定
			switch(mst_Collection.Conditions)
			{
				case 1: //なし
					clearLabelobj.SetActive(true);
					collectionBlockA.SetActive(false);
					break;
				case 2: //色
					// ConditionsColor is 1-based, so colour 1 maps to spriteNamesValue[0].
					collectionBlockASprite.spriteName = blockManager.spriteNamesValue[mst_Collection.ConditionsColor - 1];
					break;
				case 3: //爆弾
					collectionBlockASprite.spriteName = blockManager.onSpriteNameBomb;
					break;
				case 4: //クロス
					collectionBlockASprite.spriteName = blockManager.onSpriteNameCrossRelease;
					break;
				case 5: //同じ色
					collectionBlockASprite.spriteName = blockManager.spriteNameSameColorRelease;
					break;
				case 6: //横直線
					collectionBlockASprite.spriteName = blockManager.onSpriteNameLineXRelease;
					break;
				case 7: //縦直線
					collectionBlockASprite.spriteName = blockManager.onSpriteNameLineYRelease;
					break;
				default:
					collectionBlockA.SetActive(false);
					break;
			}
			switch(mst_Collection.Conditions2)
			{
				case 2: //色
					collectionBlockBSprite.spriteName = blockManager.spriteNamesValue[mst_Collection.ConditionsColor2 - 1];
					break;
				case 3: //爆弾
					collectionBlockBSprite.spriteName = blockManager.onSpriteNameBomb;
					break;
				case 4: //クロス
					collectionBlockBSprite.spriteName = blockManager.onSpriteNameCrossRelease;
					break;
				case 5: //同じ色
					collectionBlockBSprite.spriteName = blockManager.spriteNameSameColorRelease;
					break;
				case 6: //横直線
					collectionBlockBSprite.spriteName = blockManager.onSpriteNameLineXRelease;
					break;
				case 7: //縦直線
					collectionBlockBSprite.spriteName = blockManager.onSpriteNameLineYRelease;
					break;
				default:
					// Conditions2 has no case 1, so a second condition of 1 hides widget B.
					collectionBlockB.SetActive(false);
					break;
			}

		}
		else
		{
			clear.SetActive(false);
		}
	}
	//図鑑ミッション更新
	private void UpdateCollectionMission()
	{
		//セットされているなら
		if(mst_Collection != null)
		{
			// num starts at -1, so a condition with no case here shows "x0". For the second
			// widget, num is not reset, but any unmatched code there has already hidden widget B.
			int num = -1;
			switch(mst_Collection.Conditions)
			{
				case 2: //色
					// Colour goals count blocks released, while the others count special blocks
					// created. For example, Value 10 with 4 Bomb and 3 BombMixed created shows
					// "x3". Negative results are shown as "x0".
					num = mst_Collection.Value - blockManager.colorReleaseCounts[mst_Collection.ConditionsColor - 1];
					break;
				case 3: //爆弾
					num = mst_Collection.Value - (blockManager.typeCreateCounts[(int)BlockManager.BlockType.Bomb] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.BombMixed]);
					break;
				case 4: //クロス
					num = mst_Collection.Value - (blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossMixed] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossRelease]);
					break;
				case 5: //同じ色
					num = mst_Collection.Value - blockManager.typeCreateCounts[(int)BlockManager.BlockType.RainbowMaster];
					break;
				case 6: //横直線
					num = mst_Collection.Value - blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineX];
					break;
				case 7: //縦直線
					num = mst_Collection.Value - blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineY];
					break;
			}
			//残り数を書き換える
			collectionBlockALabel.text = num < 0 ? "x0" : "x" + num.ToString();

			switch(mst_Collection.Conditions2)
			{
				case 2: //色
					num = mst_Collection.Value2 - blockManager.colorReleaseCounts[mst_Collection.ConditionsColor2 - 1];
					break;
				case 3: //爆弾
					num = mst_Collection.Value2 - (blockManager.typeCreateCounts[(int)BlockManager.BlockType.Bomb] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.BombMixed]);
					break;
				case 4: //クロス
					num = mst_Collection.Value2 - (blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossMixed] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossRelease]);
					break;
				case 5: //同じ色
					num = mst_Collection.Value2 - blockManager.typeCreateCounts[(int)BlockManager.BlockType.RainbowMaster];
					break;
				case 6: //横直線
					num = mst_Collection.Value2 - blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineX];
					break;
				case 7: //縦直線
					num = mst_Collection.Value2 - blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineY];
					break;
			}
			//残り数を書き換える
			collectionBlockBLabel.text = num < 0 ? "x0" : "x" + num.ToString();
		}
	}
	//ミッションを達成したかどうか
	private bool CheckMission()
	{
		//ミッションが達成されたか確認
		bool missionFlag1 = false;
		
		//図鑑があれば条件を確認
		if(mst_Collection != null)
		{
			// Both conditions must hold. The first switch has no default, so an unknown first code
			// leaves the result false. The second switch defaults to true, so an unset or unknown
			// second code passes.
			switch(mst_Collection.Conditions)
			{
				case 1: //なし
					missionFlag1 = true;
					break;
				case 2: //色
					missionFlag1 = mst_Collection.Value <= blockManager.colorReleaseCounts[mst_Collection.ConditionsColor - 1];
					break;
				case 3: //爆弾
					missionFlag1 = mst_Collection.Value <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.Bomb] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.BombMixed];
					break;
				case 4: //クロス
					missionFlag1 = mst_Collection.Value <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossMixed] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossRelease];
					break;
				case 5: //同じ色
					missionFlag1 = mst_Collection.Value <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.RainbowMaster];
					break;
				case 6: //横直線
					missionFlag1 = mst_Collection.Value <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineX];
					break;
				case 7: //縦直線
					missionFlag1 = mst_Collection.Value <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineY];
					break;
			}

			
			if(missionFlag1)
			{
				switch(mst_Collection.Conditions2)
				{
					case 1: //なし
						missionFlag1 = true;
						break;
					case 2: //色
						missionFlag1 = mst_Collection.Value2 <= blockManager.colorReleaseCounts[mst_Collection.ConditionsColor2 - 1];
						break;
					case 3: //爆弾
						missionFlag1 = mst_Collection.Value2 <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.Bomb] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.BombMixed];
						break;
					case 4: //クロス
						missionFlag1 = mst_Collection.Value2 <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossMixed] + blockManager.typeCreateCounts[(int)BlockManager.BlockType.CrossRelease];
						break;
					case 5: //同じ色
						missionFlag1 = mst_Collection.Value2 <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.RainbowMaster];
						break;
					case 6: //横直線
						missionFlag1 = mst_Collection.Value2 <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineX];
						break;
					case 7: //縦直線
						missionFlag1 = mst_Collection.Value2 <= blockManager.typeCreateCounts[(int)BlockManager.BlockType.LineY];
						break;
					default:
						missionFlag1 = true;
						break;
				}
			}

			//ミッションクリアなら
			if(missionFlag1)
			{
				//獲得済みか確認
				Tbl_Collection tbl_Collection = MainManager.instance.saveData.oRMAccess.GetCollectionTypeNo(mst_Collection.Type,mst_Collection.No);
					
				// A goal met for an item not yet owned returns true with category 7, and OpenClear
				// then plays the collection animation.
				if(tbl_Collection == null)
				{
					missionFlag1 = true;

					//行動カテゴリ
					actionCategory = 7;
					return missionFlag1;
				}

				//行動カテゴリ
				actionCategory = 8;
				
				//falseを返す
				missionFlag1 = false;

				// A goal met for an item already owned returns false with category 8. Unmet goals
				// and stages without one return false with category 4.
				return missionFlag1;
			}
			//行動カテゴリ
			actionCategory = 4;
			return missionFlag1;
		}
		//行動カテゴリ
		actionCategory = 4;
		return false;
	}

	//履歴ミッションを確認
	private void CheckHistory()
	{
		if(WorldManager.worldMode == WorldManager.Mode.Normal &&
		   MainManager.instance.saveData.oRMAccess != null &&
		   MainManager.instance.saveData.oRMAccess.dbManager != null)
		{
			// Looks the goal up again instead of using the field, so the answer does not depend on
			// what InitCollectionMission stored.
			Mst_Collection mst_Collection = MainManager.instance.saveData.oRMAccessMst.GetCollectionMstStage(WorldManager.GetStageNumber());
			if(mst_Collection != null)
			{
				Tbl_Collection tbl_Collection = MainManager.instance.saveData.oRMAccess.GetCollectionTypeNo(mst_Collection.Type,mst_Collection.No);
				//獲得済みなら
				if(tbl_Collection != null)
				{
					actionCategory = 9;
					return;
				}
			}
		}
		// Category 5 covers every case except an owned item on a Normal stage with a database
		// connection, which returns 9 above.
		actionCategory = 5;
	}

	//確率分岐
	private int PrecentLottery(int stageNo)
	{
		//１～１０００の乱数発生
		int target = Random.Range(1, 1001);
		//現在の最大の戻り値
		int currentMax = 0;

		// Draws 1 to 1000 (the int upper bound is exclusive) and walks eight cumulative weights
		// from BonusStageData. It returns the first index whose running total reaches the draw.
		// For example, with weights 300 and 200 and a draw of 450, index 0 reaches 300 and index 1
		// reaches 500, so it returns 1. A draw above the total of all eight weights returns 0.
		for (int counter = 0; counter < 8; ++counter)
		{
			//現在の最大の戻り値を更新する
			currentMax += BonusStageData.GetPresent(stageNo, (BonusStageData.PresentDataOffset)counter);

			//xmlから値を取ってきて条件分岐させる
			if (target <= currentMax)
			{
				//カウンターを返す
				return counter;
			}
		}
		//どれでもなければ 0を返す
		return 0;
	}
}
