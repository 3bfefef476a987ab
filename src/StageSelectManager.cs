/*
 * Runs the stage-select screen. Start builds the current world's stage icons by cloning template
 * icons, and in Normal mode it also builds bonus icons for worlds 0 to 2. It then centres the drag
 * camera on the current stage, plays the unlock animation for a newly opened stage and requests
 * other players' progress to place avatar icons. Each frame, Update refreshes the life timer, the
 * shop counts, the currency and the play-lock countdown. Static flags (firstFlag,
 * autoNextStageOpen, openDifficult) keep their values across scene loads, and WorldManager's mode,
 * world and stage numbers together with SaveData hold the state most methods share. The unlock
 * animation is a chain of iTween callbacks that ends in SetNextStageReadyWindow, which grants item
 * unlocks and opens the ready window where start items are toggled before a stage is loaded.
 */
using System;
using System.Collections.Generic;
using ObveZa.Android.Ad;
using ObveZa.Basic;
using UnityEngine;

/// <summary>
/// ステージ選択画面管理クラス
/// </summary>
public class StageSelectManager : MonoBehaviour
{
	// ---------- 定数ここから ----------
	/// <summary>
	/// 極みステージの開放ステージ数
	/// </summary>
	public const int difficultUnlockStage = 50;
	/// <summary>
	/// イベントステージの開放ステージ数
	/// </summary>
	public const int eventUnlockStage = 15;
	/// <summary>
	/// ブロック（レインボー）の開放ステージ数
	/// </summary>
	private const int UNLOCK_RAINBOW_BLOCK = 20;
	/// <summary>
	/// ブロック（スロー）の開放ステージ数
	/// </summary>
	private const int UNLOCK_SLOW_BLOCK = 25;
	/// <summary>
	/// ブロック（ボム）の開放ステージ数
	/// </summary>
	private const int UNLOCK_BOMB_BLOCK = 5;
	/// <summary>
	/// ブロック（クロス）の開放ステージ数
	/// </summary>
	private const int UNLOCK_CROSS_BLOCK = 10;
	// ---------- 定数ここまで ----------

	/// <summary>
	/// 背景ドラッグカメラ
	/// </summary>
	public UIDraggableCamera dragCamera;
	/// <summary>
	/// ドラッグ判定Collider
	/// </summary>
	public UIDragCamera cameraDragCollider;
	/// <summary>
	/// ドラッグ判定調整用ベクトル
	/// </summary>
	private Vector3 vecTemp;
	/// <summary>
	/// 背景スプライト
	/// </summary>
	public UISprite background;
	/// <summary>
	/// 残りライフ回復時間
	/// </summary>
	public UILabel timerLabel;
	/// <summary>
	/// ライフ購入用ボタン
	/// </summary>
	public BuyDiamondButton lifePointBuyButton;
	/// <summary>
	/// 銭で購入用ショップ画面のメッセージウィンドウ
	/// </summary>
	public MessageWindow shopWindow;
	/// <summary>
	/// ショップ画面のライフ数を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopLifeText;
	/// <summary>
	/// ショップ画面の金づちアイテム数を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopHammerText;
	/// <summary>
	/// ショップ画面のコンティニュー数を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopContinueText;
	/// <summary>
	/// ショップ画面のレインボーブロック数を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopRainbowText;
	/// <summary>
	/// ショップ画面のライフ上限値を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopLifeLimitPlusText;
	/// <summary>
	/// ショップ画面のスローブロック数を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopSlowText;
	/// <summary>
	/// ショップ画面のボムブロック数を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopBombText;
	/// <summary>
	/// ショップ画面のクロスブロック数を表示するラベルリスト
	/// </summary>
	public List<UILabel> shopCrossText;
	/// <summary>
	/// 虹で購入用ショップ画面のメッセージウィンドウ
	/// </summary>
	public MessageWindow diamondShopWindow;
	/// <summary>
	/// 生成するステージアイコン
	/// </summary>
	public List<StageIcon> stageIcons;
	/// <summary>
	/// 生成したステージアイコン
	/// </summary>
	public List<StageIcon> stageIconsAll;
	/// <summary>
	/// 生成するボーナスステージアイコン
	/// </summary>
	public List<BonusStageIcon> BonusStageIcons;
	/// <summary>
	/// 生成したボーナスステージアイコン
	/// </summary>
	public List<BonusStageIcon> BonusStageIconsAll;
	/// <summary>
	/// ステージアイコンコピー時の縦方向オフセット
	/// </summary>
	public float copyOffsetY;
	/// <summary>
	/// 次のワールドへ
	/// </summary>
	public GameObject nextWorldButton;
	/// <summary>
	/// 前のワールドへ
	/// </summary>
	public GameObject prevWorldButton;
	/// <summary>
	/// 極みステージへ
	/// </summary>
	public GameObject difficultWorldButton;
	/// <summary>
	/// ステージ決定用ウィンドウ
	/// </summary>
	public MessageWindow readyWindow;
	/// <summary>
	/// ステージ決定用ウィンドウで使用するHeartクラス
	/// </summary>
	public Heart heart;
	/// <summary>
	/// ステージ決定用ウィンドウで使用するお宝箱ウィンドウ
	/// </summary>
	public GameObject treasureWindow;
	/// <summary>
	/// ステージ決定用ウィンドウで使用するお宝箱スプライト
	/// </summary>
	public UISprite treasureSprite;
	/// <summary>
	/// ステージ決定用ウィンドウで使用するアイテムスプライト
	/// </summary>
	public UISprite treasureItem;
	/// <summary>
	/// ステージ決定用ウィンドウで使用するお宝必要数ラベル
	/// </summary>
	public UILabel treasureNum;
	/// <summary>
	/// チェック用スプライト
	/// </summary>
	private GameObject checkSprite;
	/// <summary>
	/// ダイレクトタッチアイコン
	/// </summary>
	public DirectTapIconTarget directTapIconTarget;
	/// <summary>
	/// イベント解放タイトルラベル
	/// </summary>
	private UILabel titleLabel;
	/// <summary>
	/// イベント解放アイテムスプライト
	/// </summary>
	private UISprite itemSprite;
	/// <summary>
	/// イベント解放ロックスプライト
	/// </summary>
	private UISprite lockSprite;
	/// <summary>
	/// 解放条件
	/// </summary>
	public UILabel bonusLabel1, bonusLabel2;
	/// <summary>
	/// 挑戦状確認ウィンドウ
	/// </summary>
    public MessageWindow messageWindow;
	/// <summary>
	/// ボーナスステージクリアウィンドウ
	/// </summary>
    public MessageWindow bonusWindow;
    /// <summary>
    /// アニメーションフィルター
    /// </summary>
    public GameObject animeFilter;

    /// <summary>
    /// 自動でステージボタンを開く
    /// </summary>
    private static bool autoNextStageOpen = false;
    /// <summary>
    /// 自動でステージボタンを開くパーティクル
    /// </summary>
    public ParticleSystem stageParticle;

    /// <summary>
    /// 自動で極みボタンを開く
    /// </summary>
    public static bool openDifficult = false;

    /// <summary>
    /// ボーナスステージオープン
    /// </summary>
    private int openBonusStage = 0;
    /// <summary>
    /// ボーナスステージフラグ
    /// </summary>
    private bool openBonusflg = false;
    /// <summary>
    /// ボーナスステージアイコン
    /// </summary>
    private BonusStageIcon nextBonusStageIcon;

    /// <summary>
    /// ロック解除時のメッセージウィンドウ
    /// </summary>
    public MessageWindow unlockWindow;

    /// <summary>
    /// 銭の所持
    /// </summary>
    public UILabel diamondNum;
    /// <summary>
    /// 星数
    /// </summary>
    public UILabel stageStarNum;

    /// <summary>
    /// ユーザー名ラベル
    /// </summary>
    public UILabel nameLabel;
    /// <summary>
    /// 星数ラベル
    /// </summary>
    public UILabel starLabel;
    /// <summary>
    /// ID番号ラベル
    /// </summary>
    public UILabel idLabel;
    /// <summary>
    /// アバター
    /// </summary>
    public UISprite avatar;
    /// <summary>
    /// タイトルスプライト
    /// </summary>
    public UISprite title;
    /// <summary>
    /// マイリストウィンドウ
    /// </summary>
    public MessageWindow window;

    /// <summary>
    /// ユーザーリスト取得用
    /// </summary>
    private ObveZa.MonoBehaviour.WWW.Json.JsonOperation operation;
    /// <summary>
    /// フレンドアイコン
    /// </summary>
    public GameObject friendIcon;
    /// <summary>
    /// フレンドリスト
    /// </summary>
    public FriendList friendList;

    /// <summary>
    /// アイコンリスト
    /// </summary>
    public AvaterIcon[] avaterIcons;
    /// <summary>
    /// 自分のアイコン
    /// </summary>
    public UISprite avatar2;
    /// <summary>
    /// アイコン変更ウィンドウ
    /// </summary>
    public MessageWindow iconWindow;

    /// <summary>
    /// プレイロック用タイマー
    /// </summary>
    public GameObject playLock;

    /// <summary>
    /// プレイロック用ウィンドウ
    /// </summary>
    public MessageWindow playLockWindow;

    /// <summary>
    /// スター広告
    /// </summary>
    public List<AsterTarget> asterTargets;
    /// <summary>
    /// ダイレクトタッチアイコン
    /// </summary>
    public List<DirectTapIconTarget> directTapTargets;
    /// <summary>
    /// nend広告iconリスト
    /// </summary>
    public List<NendAdIconTarget> nendAdIconTarget;
    
    /// <summary>
    /// ライフ０の時のメッセージウィンドウ
    /// </summary>
    public MessageWindow noLifeWindow;
    
    /// <summary>
    /// 広告フラグ群
    /// </summary>
    MainManager.AdList.Ad adFlag;

	/// <summary>
	/// Friend limit passed to FacebookManager.GetFriends in SetFacebookIcon.
	/// </summary>
	public int facebookIconLimit;

	/// <summary>
	/// 初回表示フラグ
	/// </summary>
	public static bool firstFlag = true;

	/// <summary>
	/// 初回時実行
	/// </summary>
	void Awake(){
	}

	/// <summary>
	/// ステージセレクト初期化
	/// </summary>
	void Start()
    {
        // ボーナスステージから戻った場合は通常ステージへ
        if (WorldManager.worldMode == WorldManager.Mode.Bonus)
        {
            // Bonus mode is reset to Normal before anything else runs, because icon building,
            // friend icons and CheckUnlock all read worldMode.
            WorldManager.worldMode = WorldManager.Mode.Normal;
        }

        // 選択アバター表示
        InitIcon();

        // ステージリスト生成
        InitStageIcon();

        // 背景ドラッグカメラ初期化
        StartDragCamera();

        // ライフ情報初期化
        InitLife();

        // ステージ解放演出初期化
        InitNextStageMotion();

        // 虹情報初期化
        InitDiamond();

        // フレンド初期化
        InitFriend();

        // ライフ判定
        CheckLife();
    }
	
	/// <summary>
	/// スコア送信
	/// </summary>
	/// <param name="result"></param>
	private void SetScoreSuccess(bool result){
		
		// Only writes the send result to the log.
		Debug.Log("AAAAAAA5_" + result);
	}
	

    /// <summary>
    /// 1フレーム毎の処理
    /// </summary>
    void Update()
    {
        // ライフ情報更新
        UpdateLife();

        // ショップ情報更新
        UpdateShop();

        // The currency label is rewritten every frame, so a purchase made in any window shows
        // without an explicit refresh.
        UpdateDiamond();
		
		// The play-lock text only changes while its window is open; see UpdatePlayLock.
		UpdatePlayLock();
    }

    /// <summary>
    /// ステージ選択中心位置の調整
    /// </summary>
    private void StartDragCamera()
    {
        // firstFlag is static, so it is true on the first visit and again after any world-mode
        // switch sets it. At those times the selected stage moves to the latest one; otherwise the
        // last chosen stage number is kept.
        if (firstFlag)
        {
            // The stage number is the count of stageStars entries minus one. A count of 37 gives
            // 36, and the lookup below then searches for the icon named "036".
            WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() - 1);
            firstFlag = false;
        }

        // The collider is 1.5 screen widths wide. Its height grows by copyOffsetY × template count
        // × (cloned icons / 100), so InitStageIcon must run first to fill stageIconsAll. With 2
        // templates, 100 icons and an offset of 200, the height grows by 400.
        vecTemp = cameraDragCollider.transform.localScale;
        vecTemp.x = Screen.width * 1.5f;
        vecTemp.y += copyOffsetY * (stageIcons.Count * (stageIconsAll.Count / 100.0f));
        cameraDragCollider.transform.localScale = vecTemp;

        // Icons are named with the three-digit global stage number. GameObject.Find returns null
        // when no active object has that name, and then the camera is left where it is.
        GameObject stageTarget = GameObject.Find(WorldManager.GetStageNumber().ToString("000"));
        if (stageTarget == null)
        {
            return;
        }

        // In Difficult mode the camera keeps its scene position even when the icon exists.
        if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            return;
        }

        // Only y changes, so the camera lines up vertically with the target icon and keeps its x
        // and z.
        Vector3 cameraPos = dragCamera.transform.localPosition;
        cameraPos.y = stageTarget.transform.localPosition.y;
        dragCamera.transform.localPosition = cameraPos;
    }

    /// <summary>
    /// 中心候補ステージアイコンを設定
    /// </summary>
    /// <param name="index">ステージ番号</param>
    private void SetCameraTargetIcon(string index)
    {
        // The string is an icon name such as "036", which parses to 36. A non-numeric name makes
        // int.Parse throw a FormatException.
        WorldManager.SetStageNumber(int.Parse(index));
    }

    /// <summary>
    /// ライフ情報初期化
    /// </summary>
    private void InitLife()
    {

    }

    /// <summary>
    /// ライフ及びライフ回復時間表示
    /// </summary>
    private void UpdateLife()
    {
        // addChanceTimer is read as seconds and truncated to an int. 125 gives "02:05", and
        // minutes are not wrapped, so 3600 gives "60:00".
        string time = string.Empty + ((int)SaveData.instance.data.addChanceTimer / 60).ToString("00") + ":" + ((int)SaveData.instance.data.addChanceTimer % 60).ToString("00");
        timerLabel.text = time;


        // Once life reaches the cap (chanceMax + addChance) the countdown is cleared.
        if ((SaveData.chanceMax + SaveData.instance.data.addChance) <= SaveData.instance.data.chancePoint)
        {
            timerLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// ライフ購入画面起動
    /// </summary>
    public void OpenLifePointBuyWindow()
    {
        // Uses the same buy window as Play and Life.
        lifePointBuyButton.OpenBuyWindow();
    }

    /// <summary>
    /// ショップ画面起動
    /// </summary>
    private void OpenShopWindow()
    {
        // The shop opens through its openFlag rather than Open().
        shopWindow.openFlag = true;
    }

    /// <summary>
    /// 銭購入画面起動
    /// </summary>
    private void OpenDiamondShopWindow()
    {
        // The diamond shop also opens through openFlag.
        diamondShopWindow.openFlag = true;
    }

    /// <summary>
    /// ショップ画面更新
    /// </summary>
    private void UpdateShop()
    {
        // Only life above chanceMax is shown. For example, chancePoint 7 with a max of 5 shows
        // "+2"; at or below the max a single space is shown.
        for (int i = 0; i < shopLifeText.Count; ++i)
        {
            if (SaveData.instance.data.chancePoint > SaveData.chanceMax)
            {
                shopLifeText[i].text = "+" + (SaveData.instance.data.chancePoint - SaveData.chanceMax);
            } 
            else
            {
                shopLifeText[i].text = " ";
            }
        }

        // Each list can hold several labels for the same value, and all of them are rewritten
        // every frame from SaveData.
        for( int i = 0; i<shopHammerText.Count; ++i)
        {
            shopHammerText[i].text = "x"+SaveData.instance.data.hammerPoint;
        }
        for (int i = 0; i < shopContinueText.Count; ++i)
        {
            shopContinueText[i].text = "x"+SaveData.instance.data.continuePoint;
        }
        for (int i = 0; i < shopRainbowText.Count; ++i)
        {
            shopRainbowText[i].text = "x" + SaveData.instance.data.rainbowPoint;
        }
        for (int i = 0; i < shopLifeLimitPlusText.Count; ++i)
        {
            // Shows the full life cap (base max plus purchased extra), not the current life.
            shopLifeLimitPlusText[i].text = "x" + (SaveData.chanceMax + SaveData.instance.data.addChance);
        }
        for (int i = 0; i < shopSlowText.Count; ++i)
        {
            shopSlowText[i].text = "x" + SaveData.instance.data.slowPoint;
        }
        for (int i = 0; i < shopBombText.Count; ++i)
        {
            shopBombText[i].text = "x" + SaveData.instance.data.bombPoint;
        }
        for (int i = 0; i < shopCrossText.Count; ++i)
        {
            shopCrossText[i].text = "x" + SaveData.instance.data.crossPoint;
        }
    }

    /// <summary>
    /// ステージアイコン初期化
    /// </summary>
    private void InitStageIcon()
    {
        // A negative world number means none is chosen yet, so the world is taken from the stage
        // count / 100. A count of 250 gives world 2.
        if (WorldManager.GetWorldNumber() < 0)
        {
            WorldManager.SetWorldNumber(WorldManager.GetStageStarsCount() / 100);
            // When every stage is counted and the count is an exact multiple of 100, the division
            // lands one world past the last one. A total and count of 200 gives 2, which is
            // stepped back to world 1.
            if (WorldManager.GetStageStarsCount() >= WorldManager.GetStageTotal() && (WorldManager.GetStageStarsCount() % 100 == 0))
            {
                WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
            }
        }

        // Clamps to world 0 and hides the previous-world button, since no earlier world exists.
        if (WorldManager.GetWorldNumber() <= 0)
        {
            WorldManager.SetWorldNumber(0);
            if (prevWorldButton.activeSelf)
            {
                prevWorldButton.SetActive(false);
            }
        }
        // The next-world button stays only if all 100 stages of this world are counted and a later
        // world exists. (total - 1) / 100 is the last world index, so a total of 250 gives 2.
        if ((WorldManager.GetStageStarsCount() < (WorldManager.GetWorldNumber() + 1) * 100 ||
            WorldManager.GetWorldNumber() + 1 > (WorldManager.GetStageTotal() - 1) / 100))
        {
            if (nextWorldButton.activeSelf)
            {
                nextWorldButton.SetActive(false);
            }
        }
		
		

        // Icons per world: 100, or the remainder in a last partial world. A total of 250 in world
        // 2 gives 50. A total of 200 in world 1 fails the test and keeps 100.
        int loopCount = 100;
        if (WorldManager.GetStageTotal() < 100 * (WorldManager.GetWorldNumber() + 1))
        {
            loopCount = WorldManager.GetStageTotal() % 100;
        }

        // Diagnostic output of the totals that drive icon creation.
        Debug.Log("ステージトータル" + WorldManager.GetStageTotal());
        Debug.Log("ワールドトータル" + WorldManager.GetStageTotal() / 100);
        Debug.Log("ワールドナンバー" + WorldManager.GetWorldNumber());
        Debug.Log("スタートータル" + WorldManager.GetStageStarsCount());
        Debug.Log("ワールドステージトータル" + loopCount);

        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            Debug.Log("通常ステージ");
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            // Difficult mode tints the background sprite.
            background.color = new Color(198.0f / 255.0f, 158.0f / 255.0f, 219.0f / 255.0f);
            Debug.Log("極みステージ");
        }

        // Row count is a ceiling division of loopCount by the template count. For 50 icons and 3
        // templates it is 17 rows, so 51 icons are made and the last row is always filled.
        for (int j = 0; j < (loopCount - 1) / stageIcons.Count + 1; ++j)
        {
            for (int i = 0; i < stageIcons.Count; ++i)
            {
                StageIcon obj = (Instantiate(stageIcons[i].gameObject) as GameObject).GetComponent<StageIcon>();
                obj.transform.parent = stageIcons[i].transform.parent;
                obj.transform.localScale = stageIcons[i].transform.localScale;
                // Each row is moved up by j × copyOffsetY from its template's position.
                obj.transform.localPosition = stageIcons[i].transform.localPosition + ((Vector3.up * j) * copyOffsetY);
                // Name = row × templates + column + 1 + 100 × world. In world 1 with 3 templates,
                // j 2, i 0 gives "107", the format StartDragCamera searches for.
                obj.name = (j * stageIcons.Count + (i + 1) + 100 * WorldManager.GetWorldNumber()).ToString("000");
                obj.Init();
                // Icons are appended row by row, so index k is the world's (k+1)th stage.
                // InitNextStageMotion and PlayStageParticle rely on this with (stage − 1) % 100.
                stageIconsAll.Add(obj);
            } // for
        } // for

        // 雛形非表示
        for (int i = 0; i < stageIcons.Count; ++i)
        {
            // Templates are hidden after cloning so only the numbered copies show.
            stageIcons[i].gameObject.SetActive(false);
        } // for

        // ボーナス雛形生成
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            if (WorldManager.GetWorldNumber() == 0)
            {
                // World 0 gets 7 rows. The name formula j*2+i+1 counts two per row, so with two
                // templates the names run "001" to "014".
                for (int j = 0; j < 7; j++)
                {
                    for (int i = 0; i < BonusStageIcons.Count; i++)
                    {
                        BonusStageIcon obj = (Instantiate(BonusStageIcons[i].gameObject) as GameObject).GetComponent<BonusStageIcon>();
                        obj.transform.parent = BonusStageIcons[i].transform.parent;
                        obj.transform.localScale = BonusStageIcons[i].transform.localScale;
                        obj.transform.localPosition = BonusStageIcons[i].transform.localPosition + ((Vector3.up * j) * copyOffsetY);
                        obj.name = (j * 2 + i + 1).ToString("000");
                        obj.Init();
                        BonusStageIconsAll.Add(obj);
                    } // for
                } // for
            }
            else if (WorldManager.GetWorldNumber() == 1)
            {
                // World 1 gets two rows numbered from 15. The bounds test keeps only numbers whose
                // BonusStageStage index (number − 1) exists.
                for (int i = 0; i < 2; i++)
                {
                    for (int k = 0; k < BonusStageIcons.Count; k++)
                    {
                        // World 1 bonus icons are numbered from 15. Only
                        // positions that exist in BonusStageStage get an icon, so i = 1, k = 1
                        // gives "018" and needs index 17 to exist.
                        if (i * 2 + k + 15 - 1 < BonusStageIcon.BonusStageStage.Length)
                        {
                            BonusStageIcon obj = (Instantiate(BonusStageIcons[k].gameObject) as GameObject).GetComponent<BonusStageIcon>();
                            obj.transform.parent = BonusStageIcons[k].transform.parent;
                            obj.transform.localScale = BonusStageIcons[k].transform.localScale;
                            obj.transform.localPosition = BonusStageIcons[k].transform.localPosition + ((Vector3.up * i) * copyOffsetY);
                            obj.name = (i * 2 + k + 15).ToString("000");
                            obj.Init();
                            BonusStageIconsAll.Add(obj);
                        }
                    } // for
                } // for
            }
            else if (WorldManager.GetWorldNumber() == 2)
            {
                // World 2 uses the same pattern from 19, so at most "019" to "022" when the array
                // is long enough.
                for (int i = 0; i < 2; i++)
                {
                    for (int k = 0; k < BonusStageIcons.Count; k++)
                    {
                        // World 2 bonus icons are numbered from 19 with the same bounds check,
                        // giving "019" to "021" at most.
                        if (i * 2 + k + 19 - 1 < BonusStageIcon.BonusStageStage.Length)
                        {
                            BonusStageIcon obj = (Instantiate(BonusStageIcons[k].gameObject) as GameObject).GetComponent<BonusStageIcon>();
                            obj.transform.parent = BonusStageIcons[k].transform.parent;
                            obj.transform.localScale = BonusStageIcons[k].transform.localScale;
                            obj.transform.localPosition = BonusStageIcons[k].transform.localPosition + ((Vector3.up * i) * copyOffsetY);
                            obj.name = (i * 2 + k + 19).ToString("000");
                            obj.Init();
                            BonusStageIconsAll.Add(obj);
                        }
                    } // for
                } // for
            }
        }

        // 雛形非表示
        for (int i = 0; i < BonusStageIcons.Count; ++i)
        {
            // Bonus templates are hidden in every mode, even when no copies were made.
            BonusStageIcons[i].gameObject.SetActive(false);
        } // for


        // Every non-Normal mode shows stage_icon_1 on the difficult button and enables its
        // collider.
        if (WorldManager.worldMode != WorldManager.Mode.Normal)
        {
            difficultWorldButton.GetComponent<UISprite>().spriteName = "stage_icon_1";
            difficultWorldButton.GetComponent<BoxCollider>().enabled = true;
        }
        // In Normal mode the difficult button opens with the stage of difficultUnlockStage.
        else if (SaveData.instance.data.stageStars.Count + 1 >= difficultUnlockStage)
        {
            // In Normal mode the button needs count + 1 ≥ 50, that is 49 stageStars entries. Below
            // that its sprite and collider are left as set in the scene.
            difficultWorldButton.GetComponent<UISprite>().spriteName = "stage_icon_2";
            difficultWorldButton.GetComponent<BoxCollider>().enabled = true;
        }

        // 背景スプライト設定
        background.spriteName = WorldManager.GetBackgroundSpriteName();
    }

    /// <summary>
    /// 次のステージに移動
    /// </summary>
    private void SetNextWorld()
    {
        // Removing the colliders of all three world buttons stops further taps once a world change
        // starts. Destroy takes effect at the end of the frame.
        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());
        Destroy(difficultWorldButton.GetComponent<BoxCollider>());

        WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() + 1);
    }

    /// <summary>
    /// 前のステージに移動
    /// </summary>
    private void SetPrevWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            // The filter object is made active before the world number changes.
            animeFilter.SetActive(true);
        }
		
        // As in SetNextWorld, the world buttons lose their colliders before the change.
        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());
        Destroy(difficultWorldButton.GetComponent<BoxCollider>());

        WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
    }

    /// <summary>
    /// 極みステージに移動
    /// </summary>
    private void SetDifficultWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }

        Destroy(nextWorldButton.GetComponent<BoxCollider>());
        Destroy(prevWorldButton.GetComponent<BoxCollider>());
        Destroy(difficultWorldButton.GetComponent<BoxCollider>());

        // Toggles the mode: Normal or Bonus goes to Difficult, and any other mode (Difficult,
        // weekday or event) goes to Normal.
        if (WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Bonus)
        {
            WorldManager.worldMode = WorldManager.Mode.Difficult;
        }
        else
        {
            WorldManager.worldMode = WorldManager.Mode.Normal;
        }
        // Setting firstFlag makes the next StartDragCamera reselect the latest stage in the new
        // mode.
        firstFlag = true;
    }
	
	/// <summary>
    /// 曜日イベントに移動（土曜日・日曜日）
    /// </summary>
    private void SetSundayWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
		
        // Unlike the world buttons, the weekday and event switches leave the button colliders in
        // place; they only set the mode and firstFlag.
        WorldManager.worldMode = WorldManager.Mode.Saturday_Sunday;
        firstFlag = true;
	}
	
	/// <summary>
    /// 曜日イベントに移動（月曜日）
    /// </summary>
    private void SetMondayWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
		
        // Same steps as the other weekday switches, with Monday mode.
        WorldManager.worldMode = WorldManager.Mode.Monday;
        firstFlag = true;
	}
	
	/// <summary>
    /// 曜日イベントに移動（火曜日）
    /// </summary>
    private void SetTuesdayWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
		
        // Same steps, Tuesday mode.
        WorldManager.worldMode = WorldManager.Mode.Tuesday;
        firstFlag = true;
	}
	
	/// <summary>
    /// 曜日イベントに移動（水曜日）
    /// </summary>
    private void SetWednesdayWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
		
        // Same steps, Wednesday mode.
        WorldManager.worldMode = WorldManager.Mode.Wednesday;
        firstFlag = true;
	}
	
	/// <summary>
    /// 曜日イベントに移動（木曜日）
    /// </summary>
    private void SetThursdayWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
		
        // Same steps, Thursday mode.
        WorldManager.worldMode = WorldManager.Mode.Thursday;
        firstFlag = true;
	}
	
	/// <summary>
    /// 曜日イベントに移動（金曜日）
    /// </summary>
    private void SetFridayWorld()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
		
        // Same steps, Friday mode.
        WorldManager.worldMode = WorldManager.Mode.Friday;
        firstFlag = true;
	}
	
	/// <summary>
    /// イベントに移動（くじ）
    /// </summary>
    private void SetEvent1World()
    {
		//合成用アニメーション非表示
		if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
		
        // Same steps, Event1 mode.
        WorldManager.worldMode = WorldManager.Mode.Event1;
        firstFlag = true;
	}

    /// <summary>
    /// ステージ決定ウィンドウ起動
    /// </summary>
    /// <param name="clearFlag">クリアフラグ</param>
    public void OpenReadyWindow(bool clearFlag)
    {
        // Each open refreshes the four start-item slots, the play lock, the treasure box and the
        // ad icon.
        readyWindow.openFlag = true;

        // Child paths are relative to readyWindow. FindChild returns null for a missing path, and
        // .gameObject would then throw.
        checkItemLock(readyWindow.transform.FindChild("Panel/DraggablePanel/RainbowBlock").gameObject, UNLOCK_RAINBOW_BLOCK, SaveData.instance.data.rainbowPoint, BlockManager.Type.SameColorRelease);
        checkItemLock(readyWindow.transform.FindChild("Panel/DraggablePanel/SlowBlock").gameObject, UNLOCK_SLOW_BLOCK, SaveData.instance.data.slowPoint, BlockManager.Type.Slow);
        checkItemLock(readyWindow.transform.FindChild("Panel/DraggablePanel/BombBlock").gameObject, UNLOCK_BOMB_BLOCK, SaveData.instance.data.bombPoint, BlockManager.Type.Bomb);
        checkItemLock(readyWindow.transform.FindChild("Panel/DraggablePanel/CrossBlock").gameObject, UNLOCK_CROSS_BLOCK, SaveData.instance.data.crossPoint, BlockManager.Type.CrossRelease);

		// A stage is play-locked only in Normal mode and only when its number is above
		// playLockStage.
		bool isPlayLock = WorldManager.GetStageNumber() > SaveData.instance.data.playLockStage 
														&& WorldManager.worldMode == WorldManager.Mode.Normal;
		if (isPlayLock)
        {
            // Stars are summed over every stageStars entry, not only the current world.
            int nowStar = 0;
            for (int i = 0; i < SaveData.instance.data.stageStars.Count; ++i)
            {
                nowStar += SaveData.instance.data.stageStars[i];
            }
            // The unlock threshold is playLockStage × 2.4, truncated. At 50 it is 120 stars, and
            // at 75 it is 180.
            if (nowStar >= (int)(SaveData.instance.data.playLockStage * 2.4f))
            {
                isPlayLock = false;
                // Meeting the star threshold moves the lock 50 stages further on and sets the
                // timer to −1, which UpdatePlayLock treats as expired.
                SaveData.instance.data.playLockStage += difficultUnlockStage;
				SaveData.instance.data.playLockTimer = -1;
				// 開放したログを書いておく
                ObveZa.MonoBehaviour.WWW.Json.JsonOperation operation = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.InsertUserAction, "device_id", Global.deviceId, "action_state01", "" + SaveData.instance.data.stageStars.Count, "action_category", "8", "app_ver", "3");
                operation.Start();
            }
        }
        // The lock overlay is shown only while the lock still holds.
        playLock.gameObject.SetActive(isPlayLock);

        // お宝確認
			if (WorldManager.worldMode == WorldManager.Mode.Difficult) {
				// Difficult mode only. A cleared stage shows frame_6_6 centred with the item and
				// count hidden. An uncleared stage shows frame_6_5 moved 64 left with the item and
				// count shown.
				if (!treasureWindow.activeSelf) {
					treasureWindow.SetActive (true);
				}
				if (clearFlag) {
					treasureSprite.spriteName = "frame_6_6";
					treasureSprite.transform.localPosition = Vector3.zero;
					if (treasureItem.gameObject.activeSelf) {
						treasureItem.gameObject.SetActive (false);
					}
					if (treasureNum.gameObject.activeSelf) {
						treasureNum.gameObject.SetActive (false);
					}
				} else {
					treasureSprite.spriteName = "frame_6_5";
					Vector3 pos = Vector3.zero;
					pos.x = -64;
					treasureSprite.transform.localPosition = pos;
					if (!treasureItem.gameObject.activeSelf){
						treasureItem.gameObject.SetActive (true);
					}
					if (!treasureNum.gameObject.activeSelf) {
						treasureNum.gameObject.SetActive (true);
					}
				}
			} else {
				// Other modes hide the treasure box.
				if (treasureWindow.activeSelf)
				{
					treasureWindow.SetActive (false);
				}
			}

        // ダイレクトタッチ取得
        MainManager.AdList.Ad adFlag = MainManager.instance.GetAdFlag(14);
        // This local adFlag hides the field of the same name. The icon is created only when flag
        // 14 exists and its state01 is 2.
        if (adFlag != null && adFlag.state01 == 2/*ゲームフィーチャー*/)
        { 
            // 出現
            directTapIconTarget.Create();
        }
    }



    /// <summary>
    /// アイテム解放
    /// </summary>
    /// <param name="itemObject">アイテムオブジェクト</param>
    /// <param name="unlockStageNum">解放必要ステージ番号</param>
    /// <param name="itemNum">アイテム所持数</param>
    /// <param name="itemNo">アイテムタイプ</param>
    private void checkItemLock(GameObject itemObject, int unlockStageNum, int itemNum, BlockManager.Type itemNo)
    {
        // The looked-up children are stored in shared fields and overwritten on each call. UseItem
        // also resets checkSprite.
        titleLabel = itemObject.transform.FindChild("Title").transform.GetComponent<UILabel>();
        itemSprite = itemObject.transform.FindChild("Sprite").GetComponent<UISprite>();
        lockSprite = itemObject.transform.FindChild("Lock").GetComponent<UISprite>();
        checkSprite = itemObject.transform.FindChild("Check").gameObject;

        // An item is unlocked when count + 1 reaches its stage. Bomb (5) needs 4 entries, and Slow
        // (25) needs 24.
        if (SaveData.instance.data.stageStars.Count + 1 >= unlockStageNum)
        {//解放されている場合最新のものを表示
            titleLabel.text = "x" + itemNum;
            // The unlocked look shows the owned count and hides the lock; the locked look below
            // uses alpha 0.3.
            itemSprite.alpha = 256f;
            if (lockSprite.gameObject.activeSelf)
            {
                lockSprite.gameObject.SetActive(false);
            }
			
			
			// With stock, the current selection and check mark are left alone.
			if(itemNum > 0){
				
			}else{
				// With zero stock, the type is taken out of startCreateBlocks and the check
				// hidden, so a selection made earlier is not placed.
				BlockManager.startCreateBlocks.Remove(itemNo); 
			
				if (checkSprite.gameObject.activeSelf)
				{
					checkSprite.gameObject.SetActive(false);
				}
			}
		}
		else
		{//解放されていない場合は表示しない
			titleLabel.text = " ";
            itemSprite.alpha = 0.3f;
            if (!lockSprite.gameObject.activeSelf)
            {
                lockSprite.gameObject.SetActive(true);
            }

			// A locked item is always removed from the start list, whatever its stock.
			BlockManager.startCreateBlocks.Remove(itemNo); 

            if (checkSprite.gameObject.activeSelf)
            {
                checkSprite.gameObject.SetActive(false);
            }
        } // else
    } // checkItemLock

    /// <summary>
    /// ステージ開始ボタン処理
    /// </summary>
    private void Play()
    {
        // Life is only checked here; it is deducted in PlayStage.
        if (SaveData.instance.data.chancePoint > 0)
        {
            // Passes this object and the name "PlayStage" to the heart animation.
            heart.PlayAnimation(gameObject, "PlayStage");
        }
        else
        {
            // With no life, the buy window opens only if its button is active in the hierarchy;
            // otherwise nothing happens.
            if (lifePointBuyButton.gameObject.activeInHierarchy)
            {
                lifePointBuyButton.OpenBuyWindow();
            }
        }
    } // Play

    /// <summary>
    /// ボーナスステージ開始ボタン処理
    /// </summary>
    private void PlayBonus()
    {
        // Spendable stars are all earned stars minus expenseStar. With 120 earned, 30 spent and a
        // cost of 20, play is allowed and expenseStar becomes 50.
        if (WorldManager.getStageStarsNumAll() - SaveData.instance.data.expenseStar >= BonusStageIcon.star)
        {
            SaveData.instance.data.expenseStar += BonusStageIcon.star;
            // Bonus mode is set before PlayStage so that no life is deducted.
            WorldManager.worldMode = WorldManager.Mode.Bonus;
            PlayStage();
        }
        else
        {
            // With too few stars, messageWindow opens and nothing is spent.
            messageWindow.Open();
        }
    }

    /// <summary>
    /// ボーナスステージウインドウ閉じるボタン処理
    /// </summary>
    private void BonusClose()
    {
        // Closes both the challenge and bonus-clear windows.
        messageWindow.Close();
        bonusWindow.Close();
        // BonusStageIcon.LoadStage set Bonus mode; a stage icon tapped next is a normal stage again.
        WorldManager.worldMode = WorldManager.Mode.Normal;
    }

    /// <summary>
    /// ステージ開始処理
    /// </summary>
    private void PlayStage()
    {
        // A bonus stage costs stars, not life. Every other mode takes one life before the Stage
        // scene loads.
        if (WorldManager.worldMode != WorldManager.Mode.Bonus)
        {
            SaveData.instance.data.chancePoint--;
        }
        
        // Loads the gameplay scene with the current mode and stage number in WorldManager.
        SceneManager2.instance.Load("Stage");
    }

    /// <summary>
    /// アイテム選択
    /// </summary>
    /// <param name="itemName">アイテム名</param>
    private void UseItem(string itemName)
    {
        // _itemNo stays 0 when the name matches no type.
        int _itemNo = 0, _itemNum = 0;
        BuyDiamondButton _itemBuyDiamondButton = null; 
        // Cleared so the check mark below comes only from this item's button.
        checkSprite = null;

        // アイテムスプライト変更
        for (int i = 0 ; i < 35; i++)
        {
            // Maps the name to a type by comparing the names of values 0 to 34. If several match,
            // the last one wins.
            if (((BlockManager.Type)i).ToString() == itemName)
            {
                _itemNo = i;
            }
        }
        // アイテムをシーンにスタートブロックとして設置
        // チェックボックスの表示
        switch ((BlockManager.Type)_itemNo)
        {
            // Each case returns early while the item is locked in Normal mode. Other modes skip
            // the unlock threshold.
            case BlockManager.Type.SameColorRelease:

                // 20ステージで解放
                if ((SaveData.instance.data.stageStars.Count + 1 < UNLOCK_RAINBOW_BLOCK) && (WorldManager.worldMode == WorldManager.Mode.Normal))
                {
                    return;
                }

                // Records stock and finds the item's buy button so the check mark and the buy
                // window below belong to this slot.
                _itemNum = SaveData.instance.data.rainbowPoint;
                _itemBuyDiamondButton = readyWindow.transform.FindChild("Panel/DraggablePanel/RainbowBlock").transform.GetComponent<BuyDiamondButton>();
                break;
            case BlockManager.Type.Slow:

                // 25ステージで解放
                if ((SaveData.instance.data.stageStars.Count + 1 < UNLOCK_SLOW_BLOCK) && (WorldManager.worldMode == WorldManager.Mode.Normal))
                {
                    return;
                }
                // Slow block: unlock at 25, stock from slowPoint.
                _itemNum = SaveData.instance.data.slowPoint;
                _itemBuyDiamondButton = readyWindow.transform.FindChild("Panel/DraggablePanel/SlowBlock").transform.GetComponent<BuyDiamondButton>();
                break;
            case BlockManager.Type.Bomb:

                // 5ステージで解放
                if ((SaveData.instance.data.stageStars.Count + 1 < UNLOCK_BOMB_BLOCK) && (WorldManager.worldMode == WorldManager.Mode.Normal))
                {
                    return;
                }
                // Bomb block: unlock at 5, stock from bombPoint.
                _itemNum = SaveData.instance.data.bombPoint;
                _itemBuyDiamondButton = readyWindow.transform.FindChild("Panel/DraggablePanel/BombBlock").transform.GetComponent<BuyDiamondButton>();
                break;
            case BlockManager.Type.CrossRelease:

                //10ステージで解放
                if ((SaveData.instance.data.stageStars.Count + 1 < UNLOCK_CROSS_BLOCK) && (WorldManager.worldMode == WorldManager.Mode.Normal))
                {
                    return;
                }
                // Cross block: unlock at 10, stock from crossPoint.
                _itemNum = SaveData.instance.data.crossPoint;
                _itemBuyDiamondButton = readyWindow.transform.FindChild("Panel/DraggablePanel/CrossBlock").transform.GetComponent<BuyDiamondButton>();
                break;
        } // switch

        // The check mark is the "Check" child of the selected slot's button.
        checkSprite = _itemBuyDiamondButton.transform.FindChild("Check").gameObject;

        // With stock, each tap toggles: hidden becomes shown and the type is added, shown becomes
        // hidden and it is removed. Stock is not spent here.
        if (_itemNum > 0)
        {
            if (!checkSprite.activeSelf)
            {
                if (!checkSprite.gameObject.activeSelf)
                {
                    checkSprite.gameObject.SetActive(true);
                }
                // Remove before Add keeps a single entry for the type even after repeated selects.
                BlockManager.startCreateBlocks.Remove((BlockManager.Type)_itemNo);
                BlockManager.startCreateBlocks.Add((BlockManager.Type)_itemNo);
            }
            else
            {
                if (checkSprite.gameObject.activeSelf)
                {
                    checkSprite.gameObject.SetActive(false);
                }
                BlockManager.startCreateBlocks.Remove((BlockManager.Type)_itemNo);

            }
        }
        else
        {
            // With no stock, the slot's own buy window opens instead of toggling.
            _itemBuyDiamondButton.OpenBuyWindow();
        }
    } // UseItem

    /// <summary>
    /// ボーナスステージクリアウィンドウ
    /// </summary>
    public void OpenBonusWindow(bool clearFlag)
    {
        // Opens the bonus-clear window whatever clearFlag is.
        bonusWindow.Open();
    }

    /// <summary>
    ///　次のステージのアニメーション初期化
    /// </summary>
    private void InitNextStageMotion()
    {
        // Runs only when SetNextStageMotion armed it, the mode is not Bonus, and in Difficult only
        // when openDifficult is set. Both flags are cleared right away so it plays once.
        if (autoNextStageOpen && WorldManager.worldMode != WorldManager.Mode.Bonus && !(WorldManager.worldMode == WorldManager.Mode.Difficult && openDifficult == false))
        {
            autoNextStageOpen = false;
            openDifficult = false;

            // The stage number here is the newly opened stage.
            int iconNum = WorldManager.GetStageNumber();

            // ---------- ボーナスステージ解放ここから ----------
            if (WorldManager.worldMode == WorldManager.Mode.Normal)
            {
                // 特定のステージをクリアした時
                for (int i = 0; i < BonusStageIcon.BonusStageStage.Length; i++)
                {
                    // A bonus stage opens when the stage just before iconNum equals a
                    // BonusStageStage entry and this world shows its icon. openBonusStage is that
                    // entry's position, starting at 1.
                    if ((iconNum - 1) == BonusStageIcon.BonusStageStage[i] && BonusStageIconsAll.Exists(icon => icon.name == (i + 1).ToString("000")))
                    {
                        // openBonusflg sends PlayStageParticle into the bonus animation chain
                        // instead of going straight to the ready window.
                        openBonusflg = true;
                        openBonusStage = i + 1;
                        // The icon is found by its three-digit name; the Exists check above
                        // ensures this finds one.
                        nextBonusStageIcon = BonusStageIconsAll.Find(icon => icon.name == openBonusStage.ToString("000"));

                        // The bonus icon starts locked (lock shown, sprite hidden) until its own
                        // animation plays.
                        if (!nextBonusStageIcon.lockIcon.gameObject.activeSelf)
                        {
                            nextBonusStageIcon.lockIcon.gameObject.SetActive(true);
                        }
                        if (nextBonusStageIcon.sprite.gameObject.activeSelf)
                        {
                            nextBonusStageIcon.sprite.gameObject.SetActive(false);
                        }
                        //合成用アニメーション非表示
                        if (!animeFilter.activeSelf)
                        {
                            // The filter is made active while the animation runs;
                            // SetNextStageReadyWindow deactivates it.
                            animeFilter.SetActive(true);
                        }
                    }
                }
            }
            // ---------- ボーナスステージ解放ここまで ----------

            StageIcon _stageIcon = stageIconsAll[(iconNum - 1) % 100];


            // The new stage icon is reset to its locked look so the lock can spin away.
            if (!_stageIcon.lockIcon.gameObject.activeSelf)
            {
                _stageIcon.lockIcon.gameObject.SetActive(true);
            }
            if (_stageIcon.sprite.gameObject.activeSelf)
            {
                _stageIcon.sprite.gameObject.SetActive(false);
            }
            //合成用アニメーション非表示
            if (!animeFilter.activeSelf)
            {
                animeFilter.SetActive(true);
            }

            // iTween spins the lock 720° over 1 s after a 0.5 s delay and then calls
            // PlayStageParticle by name on this object. The scale-to-zero runs 1.5 s, so the
            // particle fires at 1.5 s while shrinking ends at 2 s.
            iTween.RotateTo(_stageIcon.lockIcon.gameObject, iTween.Hash("z", 720, "time", 1.0f, "delay", 0.5f, "oncomplete", "PlayStageParticle", "oncompletetarget", gameObject));
            iTween.ScaleTo(_stageIcon.lockIcon.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1.5f, "delay", 0.5f));
        }
    }

    /// <summary>
    /// パーティクル出現処理
    /// </summary>
    private void PlayStageParticle()
    {
        // Recomputes the icon index: stage 137 gives index 36.
        int iconNum = WorldManager.GetStageNumber();
        StageIcon _stageIcon = stageIconsAll[(iconNum - 1) % 100];

        // The particle is moved to the icon's local position, so both are expected under the same
        // parent.
        stageParticle.transform.localPosition = _stageIcon.transform.localPosition;
        stageParticle.Play();

        if (!_stageIcon.sprite.gameObject.activeSelf)
        {
            _stageIcon.sprite.gameObject.SetActive(true);
        }

        // Stores the sprite's scale, collapses it to zero and then bounces it back to that scale
        // over 1.5 s.
        Vector3 _originalStageIconSize = _stageIcon.sprite.transform.localScale;
        _stageIcon.sprite.transform.localScale = Vector3.zero;

        // ボーナスステージ解放あり
        if (openBonusflg)
        {
            // The completion callback chooses the next step: the bonus animation when a bonus
            // stage opened, otherwise the ready window.
            iTween.ScaleTo(_stageIcon.sprite.gameObject, iTween.Hash("x", _originalStageIconSize.x, "y", _originalStageIconSize.y, "z", _originalStageIconSize.z, "time", 1.5f, "oncomplete", "InitBonusStageMotion", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutBounce));
        }
        else
        {
            iTween.ScaleTo(_stageIcon.sprite.gameObject, iTween.Hash("x", _originalStageIconSize.x, "y", _originalStageIconSize.y, "z", _originalStageIconSize.z, "time", 1.5f, "oncomplete", "SetNextStageReadyWindow", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutBounce));
        }
    }

    /// <summary>
    ///　次のボーナスステージのアニメーション初期化
    /// </summary>
    private void InitBonusStageMotion()
    {
        // The camera moves to the bonus icon's world y in 0.5 s. The lock spin waits 1 s, so the
        // camera arrives first.
        iTween.MoveTo(dragCamera.gameObject, iTween.Hash("y", nextBonusStageIcon.transform.position.y, "time", .5f));
        iTween.RotateTo(nextBonusStageIcon.lockIcon.gameObject, iTween.Hash("z", 720, "time", 1.0f, "delay", 1.0f, "oncomplete", "BonusPlayStageParticle", "oncompletetarget", gameObject));
        iTween.ScaleTo(nextBonusStageIcon.lockIcon.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1.5f, "delay", 1.0f));
    }

    /// <summary>
    /// ボーナスステージ開放演出
    /// </summary>
    private void BonusPlayStageParticle()
    {
        // Same reveal as PlayStageParticle, applied to the bonus icon stored in
        // InitNextStageMotion.
        BonusStageIcon _stageIcon = nextBonusStageIcon;

        stageParticle.transform.localPosition = _stageIcon.transform.localPosition;
        stageParticle.Play();

        if (!_stageIcon.sprite.gameObject.activeSelf)
        {
            _stageIcon.sprite.gameObject.SetActive(true);
        }

        Vector3 _originalStageIconSize = _stageIcon.sprite.transform.localScale;
        _stageIcon.sprite.transform.localScale = Vector3.zero;

        // Both chains end in SetNextStageReadyWindow.
        iTween.ScaleTo(_stageIcon.sprite.gameObject, iTween.Hash("x", _originalStageIconSize.x, "y", _originalStageIconSize.y, "z", _originalStageIconSize.z, "time", 1.5f, "oncomplete", "SetNextStageReadyWindow", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutBounce));
    }

    /// <summary>
    /// 解放されたステージに移動し、選択する処理
    /// </summary>
    private void SetNextStageReadyWindow()
    {
        // Final step of the unlock animation: clear the filter, grant any unlock for this stage,
        // then open the ready window as not cleared.
        if (animeFilter.activeSelf)
        {
            animeFilter.SetActive(false);
        }
        CheckUnlock();
        OpenReadyWindow(false);
    }

    /// <summary>
    /// 次のステージ解放チェッククラス
    /// </summary>
    public static void SetNextStageMotion()
    {
        // Called statically before this scene loads. In Difficult mode it arms only if
        // openDifficult is set, the same condition InitNextStageMotion checks again.
        if (WorldManager.worldMode != WorldManager.Mode.Difficult || openDifficult == true)
        {
            autoNextStageOpen = true;
        }
    }

    /// <summary>
    /// アイテム解放ポップアップ表示
    /// </summary>
    public void OpenUnlockWindow(string unlockItemSpriteName, string unlockItemItemName, string unlockPowerText)
    {
        // Fills the popup's three named children and then opens it.
        unlockWindow.transform.FindChild("UnlockItemSprite").GetComponent<UISprite>().spriteName = unlockItemSpriteName;
        unlockWindow.transform.FindChild("UnlockItemName").GetComponent<UILabel>().text = unlockItemItemName;
        unlockWindow.transform.FindChild("UnlockPowerText").GetComponent<UILabel>().text = unlockPowerText;
        unlockWindow.Open();
        // ダイレクトタッチを破棄
        if (ObveZa.MonoBehaviour.Singleton.DontDestroySingleton<ObveZa.Android.Ad.DirectTapIconManager>.Instance != null)
        {
            // Destroys every direct-tap icon when that singleton exists.
            ObveZa.MonoBehaviour.Singleton.DontDestroySingleton<ObveZa.Android.Ad.DirectTapIconManager>.Instance.AllDestroy();
        }
    }

    /// <summary>
    /// 現在のステージ番号でアイテムが解放されたかどうかをチェック
    /// </summary>
    public void CheckUnlock()
    {
        // Unlocks are granted only in Normal mode.
        if (WorldManager.worldMode != WorldManager.Mode.Normal)
        {
            return;
        }
        int iconNum = WorldManager.GetStageNumber();

        string itemText = string.Empty;
        string titleText = string.Empty;

        // Switches on the stage just opened. Stages 5, 10, 20 and 25 each grant one item and show
        // a popup; stage 50 shows a popup only. Any other stage grants nothing, but Refresh is
        // still broadcast.
        switch (iconNum)
        {
                // 20
            case UNLOCK_RAINBOW_BLOCK:

                // Text language comes from Global.country; "JP" picks Japanese, anything else
                // English.
                if (Global.country == "JP")
                {
                    titleText = "レインボーブロック";
                    itemText = "一種類のブロックを全て消します";
                }
                else
                {
                    titleText = "RainbowBlock";
                    itemText = "I turn off all the blocks of one type";
                }

                // The unlock gives one free item of that type.
                SaveData.instance.data.rainbowPoint++;
                OpenUnlockWindow("block_19_1", titleText, itemText);

                break;
                // 25
            case UNLOCK_SLOW_BLOCK:
                if (Global.country == "JP")
                {
                    titleText = "スローブロック";
                    itemText = "スローになりMovesが減らなくなります";
                }
                else
                {
                    titleText = "SlowBlock";
                    itemText = "Moves will not reduce it becomes slow";
                }
                // One free Slow block.
                SaveData.instance.data.slowPoint++;
                OpenUnlockWindow("block_21_1", titleText, itemText);

                break;
                // 5
            case UNLOCK_BOMB_BLOCK:
                if (Global.country == "JP")
                {
                    titleText = "爆弾ブロック";
                    itemText = "消えると周りのブロックを巻き込みます";
                }
                else
                {
                    titleText = "BombBlock";
                    itemText = "The inclusion of the block around it disappears";
                }
                // One free Bomb block.
                SaveData.instance.data.bombPoint++;
                OpenUnlockWindow("block_16_1", titleText, itemText);
                break;
                // 10
            case UNLOCK_CROSS_BLOCK:

                if (Global.country == "JP")
                {
                    titleText = "クロスブロック";
                    itemText = "十字にブロックを破壊します";
                }
                else
                {
                    titleText = "CrossBlock";
                    itemText = "I will destroy the block to cross";
                }
                // One free Cross block.
                SaveData.instance.data.crossPoint++;
                OpenUnlockWindow("block_14_1", titleText, itemText);
                break;

            // Reaching stage 50 grants no item; the difficult button's own state is set in
            // InitStageIcon.
            case difficultUnlockStage:
                if (Global.country == "JP")
                {
                    titleText = "スペシャルステージ開放！";
                    itemText = "クリア報酬のある\nスペシャルステージが開放されました！";
                }
                else
                {
                    titleText = "Special Stage open!";
                    itemText = "Special stage with a \n clear reward has been unlocked!";
                }
                OpenUnlockWindow("stage_icon_2", titleText, itemText);
                break;
        } // switch

        // NGUITools.Broadcast sends "Refresh" to every active GameObject, so any listener updates
        // after the grant.
        NGUITools.Broadcast("Refresh");
    }

    private void InitDiamond()
    {
        // Spendable stars (earned minus spent) are set once at Start, not each frame.
        stageStarNum.text = (WorldManager.getStageStarsNumAll() - SaveData.instance.data.expenseStar).ToString();
    }


    private void UpdateDiamond()
    {
        // Shows the held diamondPoint.
        diamondNum.text = SaveData.instance.data.diamondPoint.ToString();
    }

    /// <summary>
    /// ランキング画面起動
    /// </summary>
    private void SetRankingToStage()
    {
		// Only sets the flag.
		RankingManager.stageSelectToRankingFlag = true;
    }

    /// <summary>
    /// フレンド情報取得
    /// </summary>
    private void InitFriend()
    {
        // API取得
        operation = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.LoadStageUser,
                                                                    friendSuccess,
                                                                    friendFailed,
                                                                    "device_id", Global.deviceId);
        // リクエスト
        operation.Start();
    }

    /// <summary>
    /// フレンド情報取得失敗
    /// </summary>
    private void friendFailed()
    {
        // フレンドアイコンを非表示にする
        friendIcon.SetActive(false);
    }
    /// <summary>
    /// フレンド情報取得成功
    /// </summary>
    private void friendSuccess()
    {
        // ボーナスステージは実行しない
        if (WorldManager.worldMode != WorldManager.Mode.Normal)
        {
            // フレンドアイコンを非表示にする
            friendIcon.SetActive(false);
            // Outside Normal mode the template is hidden and no friend icons are made.
            return;
        }
        // リストの取得
        friendList = operation.GetJson<FriendList>();
        // Collects players who are past this world's last icon, to lay them out in one row.
        List<GameObject> list = new List<GameObject>();
        // ステージのアイコンにフレンドアイコンをつける
        for (int i = 0; i < friendList.players_list.Length; i++)
        {
            // A player past the last icon's stageIndex goes in a row above that icon. Any other
            // player marks the icon whose stageIndex equals their MaxStage.
            if (stageIconsAll[stageIconsAll.Count - 1].stageIndex < friendList.players_list[i].MaxStage)
            {
                GameObject _friend = (GameObject)Instantiate(friendIcon);
                _friend.transform.parent = friendIcon.transform.parent;
                _friend.transform.localScale = friendIcon.transform.localScale;
                // Row spacing is 125 on x, and the row sits 150 above the last icon.
                _friend.transform.localPosition = new Vector3(list.Count * 125, stageIconsAll[stageIconsAll.Count - 1].gameObject.transform.localPosition.y + 150, 0);

                // ライバルフレームの設定
                if (friendList.players_list[i].friendFlg == 1)
                {
                    // friendFlg 1 gets friend_frame_1; any other value gets friend_frame_2.
                    _friend.transform.FindChild("FrameSplite").GetComponent<UISprite>().spriteName = "friend_frame_1";
                }
                else
                {
                    _friend.transform.FindChild("FrameSplite").GetComponent<UISprite>().spriteName = "friend_frame_2";
                }
                // アイコンの設定
                GameObject icon = _friend.transform.FindChild("IconSplite").gameObject;
                // The player's id is stored on the icon's first TouchMessage target.
                icon.GetComponent<TouchMessage>().sendObjects[0].stringParam = friendList.players_list[i].id;
                // If no avatar id matches iconNo, the cloned sprite keeps the template's image.
                for (int j = 0; j < avaterIcons.Length; j++)
                {
                    if (avaterIcons[j].id == friendList.players_list[i].iconNo)
                    {
                        icon.GetComponent<UISprite>().spriteName = avaterIcons[j].IconSprite.spriteName;
                        break;
                    }
                }
                // 配列にいれて最後にまとめて位置を決める
                list.Add(_friend);
            }
            else
            {
                // A player whose MaxStage matches no icon in this world gets no marker.
                for (int j = 0; j < stageIconsAll.Count; j++)
                {
                    if (stageIconsAll[j].stageIndex == friendList.players_list[i].MaxStage)
                    {
                        stageIconsAll[j].friendicon.gameObject.SetActive(true);
                        stageIconsAll[j].friendframe.gameObject.SetActive(true);
                        // ライバルフレームの設定
                        if (friendList.players_list[i].friendFlg == 1)
                        {
                            stageIconsAll[j].friendframe.spriteName = "friend_frame_1";
                        }
                        else
                        {
                            stageIconsAll[j].friendframe.spriteName = "friend_frame_2";
                        }
                        // アイコンの設定
                        stageIconsAll[j].friendicon.gameObject.GetComponent<TouchMessage>().sendObjects[0].stringParam = friendList.players_list[i].id;
                        for (int k = 0; k < avaterIcons.Length; k++)
                        {
                            if (avaterIcons[k].id == friendList.players_list[i].iconNo)
                            {
                                stageIconsAll[j].friendicon.spriteName = avaterIcons[k].IconSprite.spriteName;
                                break;
                            }
                        }
                    }
                }
            }
        }
        // The template is hidden after all clones are made.
        friendIcon.SetActive(false);
        for (int i = 0; i < list.Count; ++i)
        {
            // Centres the row by shifting each icon by half the last icon's x. Icons at 0, 125 and
            // 250 end at −125, 0 and 125. The last icon reads its own x before it is moved.
            list[i].transform.localPosition = new Vector3(list[i].transform.localPosition.x - list[list.Count - 1].transform.localPosition.x / 2, list[i].transform.localPosition.y, list[i].transform.localPosition.z);
        }
    }

    /// <summary>
    /// マイページを開く
    /// </summary>
    private void OpenMyPage()
    {
        // Toggles the window. Opening fills it with the player's own data.
        if (!window.openFlag)
        {
            nameLabel.text = SaveData.instance.data.userName;
            starLabel.text = WorldManager.getStageStarsNumAll().ToString();
            idLabel.text = SaveData.instance.data.precentId;
            avatar.spriteName = avatar2.spriteName;
            // The own avatar stays tappable, while OpenFriendPage disables that collider.
            avatar.gameObject.GetComponent<BoxCollider>().enabled = true;
            title.spriteName = "tx_mypage";
            window.Open();
        }
        else
        {
            window.Close();
        }
    }

    /// <summary>
    /// フレンドページを開く
    /// </summary>
    private void OpenFriendPage(string id)
    {
        for (int i = 0; i < friendList.players_list.Length; i++)
        {
            // Fills the shared profile window from the entry whose id matches, and opens it for
            // each match.
            if (id == friendList.players_list[i].id)
            {
                nameLabel.text = friendList.players_list[i].name;
                starLabel.text = friendList.players_list[i].star.ToString();
                idLabel.text = friendList.players_list[i].resisteredId;
                // friendFlg 1 shows the friend title; anything else shows the rival title.
                if (friendList.players_list[i].friendFlg == 1)
                {
                    title.spriteName = "tx_friend";
                }
                else
                {
                    title.spriteName = "tx_rival";
                }
                for (int j = 0; j < avaterIcons.Length; j++)
                {
                    if (avaterIcons[j].id == friendList.players_list[i].iconNo)
                    {
                        avatar.spriteName = avaterIcons[j].IconSprite.spriteName;
                        avatar.gameObject.GetComponent<BoxCollider>().enabled = false;
                        break;
                    }
                }
                window.Open();
            }
        }
    }

    /// <summary>
    /// アイコンを変更する
    /// </summary>
    private void ChangeIcon(string id)
    {
        // Saves the icon id locally and updates both avatar sprites. The server gets it only
        // through EnterIcon.
        SaveData.instance.data.iconId = int.Parse(id);

        for (int i = 0; i < avaterIcons.Length; i++)
        {
            if (avaterIcons[i].id == int.Parse(id))
            {
                avatar.spriteName = avaterIcons[i].IconSprite.spriteName;
                avatar2.spriteName = avaterIcons[i].IconSprite.spriteName;
                break;
            }
        }
    }

    /// <summary>
    /// 選択中のアイコンを表示する
    /// </summary>
    private void InitIcon()
    {
        // Shows the saved avatar. If no id matches, the sprites keep their scene values.
        for (int i = 0; i < avaterIcons.Length; i++)
        {
            if (avaterIcons[i].id == SaveData.instance.data.iconId)
            {
                avatar.spriteName = avaterIcons[i].IconSprite.spriteName;
                avatar2.spriteName = avaterIcons[i].IconSprite.spriteName;
                break;
            }
        }
    }

    /// <summary>
    /// アイコンを送信する
    /// </summary>
    private void EnterIcon()
    {
        // Sends the saved icon id; the icon window closes only in the success callback.
        ObveZa.MonoBehaviour.WWW.Json.JsonOperation operation = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(
                        ObveZa.MonoBehaviour.WWW.Json.URL.UpdateUserStatus,
                        SaveUserStatusFinish,
                        "device_id", Global.deviceId,
                        "icon_id", SaveData.instance.data.iconId.ToString());
        operation.Start();
    }

    /// <summary>
    /// アイコン送信に成功
    /// </summary>
    private void SaveUserStatusFinish()
    {
        iconWindow.Close();
    }

    /// <summary>
    /// 収集画面
    /// </summary>
    private void Collection()
    {
        // Loads the collection scene and then sets the flag read there.
        SceneManager2.instance.Load("Collection");
        CollectionManager.backStageSelectFlg = true;
	}
	
	/// <summary>
	/// プレイロック更新
	/// </summary>
	private void UpdatePlayLock(){

		// Updates only while the window is open. Seconds become h:m:s: 3725 gives 01:02:05. Hours
		// are taken % 60, so 61 hours show as 01.
		if(playLockWindow.openFlag){
			int hour = (int)((SaveData.instance.data.playLockTimer / 60.0f ) / 60.0f) % 60;
			int minute = (int)(SaveData.instance.data.playLockTimer / 60.0f) % 60;
			int second = (int)SaveData.instance.data.playLockTimer % 60;
			string time = ""+hour.ToString("00") + ":" + minute.ToString("00")+ ":" + second.ToString("00");
			if(Global.country == "JP"){
				// Star progress shows getStageStarsNum against playLockStage × 2.4 as a float, for
				// example "/120".
				playLockWindow.text = "[FF0000]ステージをアンロック！[FFFFFF]\n\n[FFFF00]時間でアンロック[FFFFFF]\n" + time + "\n\n[FFFF00]スターでアンロック[FFFFFF]\n" + WorldManager.getStageStarsNum() + "/" + SaveData.instance.data.playLockStage * 2.4f + "\n\n[FFFF00]銭でアンロック[FFFFFF]";
			}else{
				playLockWindow.text = "[FF0000]Stage unlock！[FFFFFF]\n\n[FFFF00]Unlock time[FFFFFF]\n" + time + "\n\n[FFFF00]Unlock stars[FFFFFF]\n" + WorldManager.getStageStarsNum() + "/" + SaveData.instance.data.playLockStage * 2.4f + "\n\n[FFFF00]UnlockCoin[FFFFFF]";
			}
			
            // When the timer is at or below zero (the −1 set on star unlock included) the overlay
            // is hidden and the window closed.
            if (SaveData.instance.data.playLockTimer <= 0)
            {
                if (playLock.gameObject.activeSelf)
                {
                    playLock.gameObject.SetActive(false);
                }
                if (playLockWindow.openFlag)
                {
                    playLockWindow.openFlag = false;
                }
            }
			
        }
	}
	
	/// <summary>
    /// CheckLife
    /// </summary>
	private void CheckLife()
	{
		// Stores flag 20 in the field. With no life, Random.Range(0, 100) gives 0 to 99, so a
		// percentage of 30 opens the window 31 times in 100.
		adFlag = MainManager.instance.GetAdFlag(20);
        if (SaveData.instance.data.chancePoint <= 0 && adFlag != null && UnityEngine.Random.Range(0, 100) <= adFlag.percentage)
        {
            noLifeWindow.openFlag = true;
        }
	}

	/// <summary>
    /// ライフを購入
    /// </summary>
	private void Life()
	{
        // Same buy window as OpenLifePointBuyWindow.
        lifePointBuyButton.OpenBuyWindow();
	}

    void InitAsterAndGameFeatNoLife()
    {
        // The country code is lowercased before comparing, so "JP" and "jp" both count as Japan.
        bool isJapan = (ObveZa.Android.UserDataManager.GetCountry().ToLower() == "jp");

        MainManager.AdList.Ad adFlag = MainManager.instance.GetAdFlag(20);
        // ライフ献上パターンでは出さない
        if (adFlag != null && UnityEngine.Random.Range(0, 100) <= adFlag.percentage)
        {
            // show is declared as null first so the lambda can call itself for the state-3
            // fallback.
            System.Action<int, int> show = null;
            show = (state, index) =>
            {
                // Slot index picks the matching list entry; out-of-range or null entries are
                // skipped. State 1 creates, 2 and 3 enable the component.
                switch (state)
                {
                    case 1://アスター
                        if (asterTargets != null && asterTargets.Count > index && asterTargets[index] != null)
                        {
                            asterTargets[index].Create();
                        }
                        break;
                    case 2://ゲームフィーチャー
                        if (directTapTargets != null && directTapTargets.Count > index && directTapTargets[index] != null)
                        {
                            directTapTargets[index].enabled = true;
                        }
                        break;
                    case 3://Nend
                        if (nendAdIconTarget != null && nendAdIconTarget.Count > index && nendAdIconTarget[index] != null)
                        {
                            if (isJapan)
                            {
                                nendAdIconTarget[index].enabled = true;
                            }
                            else
                            {// 国外の場合はダイレクトタッチを変わりに使用する
                                // Outside Japan, a state-3 slot falls back to the state-2 target
                                // at the same index.
                                show(2, index);
                            }
                        }
                        break;
                }
            };
            // Six slots are configured from state01 to state06, at indices 0 to 5.
            show(adFlag.state01, 0);
            show(adFlag.state02, 1);
            show(adFlag.state03, 2);
            show(adFlag.state04, 3);
            show(adFlag.state05, 4);
            show(adFlag.state06, 5);
        }
    }

    /// <summary>
    /// Facebookアイコン設定
    /// </summary>
	void SetFacebookIcon()
	{
		// Nothing happens unless the player is logged in to Facebook and icons exist.
		if(!FB.IsLoggedIn || stageIconsAll == null || stageIconsAll.Count <= 0)
		{
			return;
		}
		// The friends request is held until the player's own picture has been handled.
		System.Action friend = () => {

			System.Action<FBResult> getPicture = (FBResult fbr) =>
			{
				FacebookManager.Result result = FacebookUtility.Deserialize(fbr);
				
				List<string> ids = new List<string>();
				// The player's own entry is skipped so only friends' pictures are requested.
				for (int i = 0, l = result.data.Length; i < l; i++) 
				{
					if (result.data [i].user.id == FB.UserId) {
						continue;
					}
					ids.Add(result.data[i].user.id);
				}
				
				// Runs once per returned picture and looks up that id's score to place it.
				System.Action<string, FBResult> action = (string id, FBResult p) =>
				{
					for (int i = 0, l = result.data.Length; i < l; i++) {
						Debug.Log(result.data[i].user.name);
						if (result.data[i].user.id == id) {
							int index = 0;
							if(stageIconsAll.Count == 0){
								index = 0;
							}else{
								// A score becomes an icon index in this world of 100 stages: 137
								// maps to 37, and 200 maps to 0, which becomes the last icon.
								index = result.data[i].score % 100;
								// With 100 icons, a score of 200 gives 200 / 100 = 2 ≥ 1, so index
								// 99.
								if(index == 0 && 1 <= result.data[i].score / stageIconsAll.Count){
									index = stageIconsAll.Count - 1;
								}
							}
							
							if (index < stageIconsAll.Count && stageIconsAll [index] != null && !p.Texture.isBogus()) {
								// Only scores inside the current world's range [w × 100, (w + 1)
								// × 100) set an icon. Scores at or past stageTotal use the last
								// stage's icon.
								if (StageData.worldNumber * 100 <= result.data[i].score &&
								    result.data[i].score < (StageData.worldNumber + 1) * 100) {
									// A score at or past stageTotal uses icon (stageTotal − 1) %
									// 100, which for a total of 250 is index 49.
									if(StageData.stageTotal <= result.data[i].score){
										stageIconsAll [(StageData.stageTotal - 1) % 100].SetFacebookIcon(p.Texture);
									}else{
										stageIconsAll [index].SetFacebookIcon(p.Texture);
									}
								}
							}
							break;
						}
					}
				};
				// Requests normal-size pictures for all friend ids, each handled by action.
				FacebookManager.GetPicture(FacebookManager.PictureType.normal, action, ids.ToArray());
			};
			// Asks for up to facebookIconLimit friends with id, score and first name.
			FacebookManager.GetFriends(this.facebookIconLimit, getPicture, FacebookManager.Fields.id, 
			                           FacebookManager.Fields.scores, FacebookManager.Fields.first_name);
		};
		
		// Places the player's own picture with the same index rules, using the count of stageStars
		// entries as the score.
		System.Action<string, FBResult> me = (string id, FBResult p) =>
		{
			int index = 0;
			if(stageIconsAll.Count == 0){
				index = 0;
			}else{
				index = SaveData.instance.data.stageStars.Count % 100;
				if(index == 0 && 1 <= SaveData.instance.data.stageStars.Count / stageIconsAll.Count){
					index = stageIconsAll.Count - 1;
				}
			}
			if (index < stageIconsAll.Count && stageIconsAll [index] != null && !p.Texture.isBogus()) {
				if (StageData.worldNumber * 100 <= SaveData.instance.data.stageStars.Count &&
				    SaveData.instance.data.stageStars.Count < (StageData.worldNumber + 1) * 100) {
					if(StageData.stageTotal <= SaveData.instance.data.stageStars.Count){
						stageIconsAll [(StageData.stageTotal - 1) % 100].SetFacebookIcon(p.Texture);
					}else{
						stageIconsAll [index].SetFacebookIcon(p.Texture);
					}
				}
			}

			// The friend request starts only after the player's own picture is handled.
			friend();
		};
		
		// Posts the count of stageStars entries as the Facebook score, with no callback.
		FacebookManager.PostScore(SaveData.instance.data.stageStars.Count, null);
		
		// Starts the chain by requesting the player's own picture.
		FacebookManager.GetPicture(FacebookManager.Fields.me.ToString(), FacebookManager.PictureType.normal, me);
	}

    /// <summary>
    /// フレンドリスト
    /// </summary>
    [System.Serializable]
    public class FriendList
    {
        /// <summary>
        /// プレイヤー一覧
        /// </summary>
        public Friend[] players_list;

        /// <summary>
        /// フレンド情報
        /// </summary>
        [System.Serializable]
        public class Friend
        {
            /// <summary>
            /// Shown as the name on the friend page.
            /// </summary>
            public string name;
            /// <summary>
            /// Shown as the star total on the friend page.
            /// </summary>
            public int star;
            /// <summary>
            /// Stored on touch targets and matched in OpenFriendPage.
            /// </summary>
            public string id;
            /// <summary>
            /// Shown in the ID label on the friend page.
            /// </summary>
            public string resisteredId;
            /// <summary>
            /// Matched against avaterIcons ids to pick the avatar sprite.
            /// </summary>
            public int iconNo;
            /// <summary>
            /// Compared with StageIcon.stageIndex to place the player's marker.
            /// </summary>
            public int MaxStage;
            /// <summary>
            /// 1 selects the friend frame and title; any other value selects the rival ones.
            /// </summary>
            public int friendFlg;
        }
    }
}
