/*
 * Offers one item paid for with in-game diamonds. itemType selects a row from parallel static
 * tables of titles, descriptions, sprite names, success method names and prices, whose nine
 * entries follow the ItemType order. OpenBuyWindow copies that row into the shared
 * BuyDiamondWindow and registers the row's handler on this GameObject as the only success
 * callback. The window subtracts the price from diamondPoint before invoking the handler. Each
 * handler therefore credits the item, saves both changes together and reports them with
 * BuyDiamondWindow.SendUserItemsData, rebuilding the pre-purchase diamond count as current balance
 * plus price.
 */
using UnityEngine;
using ObveZa.Android.Billing;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// 購入ボタンの処理を行うクラスです。
/// </summary>
public class BuyDiamondButton : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 8 index the tables below; Max equals the row count and is not a valid index.
    /// </summary>
    public enum ItemType
    {
        ContinueTicket = 0,
        LifeUp,
        Hammer,
        Rainbow,
        LifeLimitPlus,
        Slow,
        Bomb,
        Cross,
        StagePlayUnlock,
        Max,
    }

    /// <summary>
    /// 購入アイテム。
    /// </summary>
    public ItemType itemType;

    /// <summary>
    /// 購入ウィンドウ。
    /// </summary>
    public BuyDiamondWindow buyDiamondWindow;
  
    /// <summary>
    /// ダイヤ購入直接ボタンフラグ。
    /// </summary>
    public bool directFlag;

    /// <summary>
    /// Last label object looked up by UpdateItemNum.
    /// </summary>
    private GameObject itemNumText;

    public bool onClickFlag = true;

#region アイテム情報
	/// <summary>
	/// Every table in this region must keep the ItemType order, e.g. row 2 serves ItemType.Hammer.
	/// </summary>
	public static readonly string[] titleJP =
	{
        //アイテム名
        "コンティニューチケット",
        "ライフポイントx5",
        "ピンポイントブレイクx3",
        "レインボーブロック x3",
        "ライフ上限+3",
        "スローブロック x3",
        "爆弾ブロック x3",
        "クロスブロック x3",
        "ステージロック解除",
    };
    
    public static readonly string[] titleEN =
    {
        //アイテム名
        "ContinueTicket",
        "LifePoint x5",
        "PinPointBreak x3",
        "RainbowBlock x3",
        "LifeLimit+3",
        "SlowBlock x3",
        "BombBlock x3",
        "CrossBlock x3",
        "StageUnlock",
    };

	public static readonly string[] textJP =
	{
		//説明文
		"+5回動かせるチケットです",
		"ステージに挑戦するためのポイントです",
		"好きな場所のマークを一つ破壊できます",
		"一種類のブロックを全て消します",
		"ライフ上限が増えます",
		"スローになりMovesが減らなくなります",
		"消えると周りのブロックを巻き込みます",
		"十字にブロックを破壊します",
		"ステージのロックを解除します",
	};

	public static readonly string[] textEN =
	{
        //テスト用英語Text
		"It is the ticket to move five more times",
		"It is a point of order to challenge the stage",
		"You can destroy one mark",
		"I turn off all the blocks of one type",
		"Life limit increases.",
		"Moves will not reduce it becomes slow",
		"The inclusion of the block around it disappears",
		"I will destroy the block to cross",
		"I will unlock the stage",
	};

	public static readonly string[] itemSpriteName =
	{
		"continue",
		"life",
		"sword",
		"block_19_1",
		"add_life",
		"block_21_1",
		"block_16_1",
		"block_14_1",
		"frame_6_lock",
	};

	/// <summary>
	/// Resolved by name on this GameObject at purchase time, so each string must match a private
	/// handler below exactly, including BuySccessContinueTicket.
	/// </summary>
	public static readonly string[] buySuccessMethodName =
	{
		"BuySccessContinueTicket",
		"BuySuccessLifePoint",
		"BuySuccessHammer",
		"BuySuccessRainbow",
		"BuySuccessAddLifeLimit",
		"BuySuccessSlow",
		"BuySuccessBomb",
		"BuySuccessCross",
		"BuySuccessStageUnlock",
	};
#endregion

    //アイテム価格
    public static readonly int[] itemPrice = 
	{
        1,
        1,
        2,
        2,
        15,
        2,
        2,
        2,
        1
	};
   
    

    /// <summary>
    /// 購入アイテムのカテゴリを定義した列挙型の値です。
    /// </summary>
    /// <remarks>
    /// サーバに 記録 する時に利用されます。
    /// </remarks>
    public enum Category : int
	{
		/// <summary>
		/// Same codes as BuyDiamondWindow.Category; the handlers send that enum's values, not this
		/// one's.
		/// </summary>
		AdFree = 0,
		Coin = 1,
		Cash = 2,
		ContinueTicket = 3,
		GachaTicket = 4,
		LifeUp = 5,
		Hammer = 11,
		Rainbow = 12,
		LifeLimitPlus = 13,
		Slow = 14,
		Bomb = 15,
		Cross = 16,
        StagePlayUnlock = 17,
        Diamond = 21,
        StageUnlock = 31,
        DifficultStageUnlock = 32,
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private void OnClick()
	{
		// With onClickFlag false, a tap does nothing.
		if (onClickFlag) {
			OpenBuyWindow ();
		}
	}

	public void OpenBuyWindow ()
	{
		// ItemType.Max would index past the end of every table.
		int itemIndex = (int)itemType;
		buyDiamondWindow.buySccessMethodList.Clear();
		buyDiamondWindow.buySccessMethodList.Add(new CallMethod(this.gameObject, buySuccessMethodName[itemIndex]));
		buyDiamondWindow.titleJp = titleJP[itemIndex];
		buyDiamondWindow.titleEn = titleEN[itemIndex];
        buyDiamondWindow.itemSprite.spriteName = itemSpriteName[itemIndex];
		buyDiamondWindow.textJp = textJP[itemIndex];
		buyDiamondWindow.textEn = textEN[itemIndex];
        // Price in diamonds from itemPrice, e.g. 15 for LifeLimitPlus and 2 for Hammer.
        buyDiamondWindow.itemPrise = itemPrice[itemIndex];
        //直接買いフラグの設定
        buyDiamondWindow.directFlag = directFlag;
		buyDiamondWindow.Open();
	}

	private void BuySuccessLifePoint()
	{
		SaveData.instance.data.chancePoint += 5;
		SaveData.instance.Save();

        // GetHashCode on an int-based enum yields its value, so this sends category 5 and item id
        // 0; e.g. with 5 diamonds left after paying 1, the report shows 6 before and 5 after.
        BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.LifeUp.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 5, SaveData.instance.data.chancePoint - 5, SaveData.instance.data.chancePoint, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
	}

    private void BuySccessContinueTicket()
    {
        SaveData.instance.data.continuePoint += 1;
        SaveData.instance.Save();

        // Continue tickets are reported as amount 1, with the before-count taken as the new count
        // minus 1.
        BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.ContinueTicket.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 1, SaveData.instance.data.continuePoint - 1, SaveData.instance.data.continuePoint, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
	}

	private void BuySuccessHammer()
	{
		SaveData.instance.data.hammerPoint += 3;
		SaveData.instance.Save();
		BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.Hammer.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 3, SaveData.instance.data.hammerPoint - 3, SaveData.instance.data.hammerPoint, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
	}

	private void BuySuccessRainbow()
	{
		SaveData.instance.data.rainbowPoint += 3;
		SaveData.instance.Save();
		BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.Rainbow.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 3, SaveData.instance.data.rainbowPoint - 3, SaveData.instance.data.rainbowPoint, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
	}
	
	private void BuySuccessAddLifeLimit()
	{
		SaveData.instance.data.addChance += 3;
		// Both the cap offset and the current lives grow by 3; the report tracks addChance, e.g. 0
		// before and 3 after.
		SaveData.instance.data.chancePoint += 3;
		SaveData.instance.Save();
		BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.LifeLimitPlus.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 3, SaveData.instance.data.addChance - 3, SaveData.instance.data.addChance, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
	}

    private void BuySuccessSlow()
    {
        SaveData.instance.data.slowPoint += 3;
        SaveData.instance.Save();
        // The slow, bomb and cross handlers follow the same pattern, each adding 3.
        BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.Slow.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 3, SaveData.instance.data.slowPoint - 3, SaveData.instance.data.slowPoint, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
    }

    private void BuySuccessBomb()
    {
        SaveData.instance.data.bombPoint += 3;
        SaveData.instance.Save();
        BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.Bomb.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 3, SaveData.instance.data.bombPoint - 3, SaveData.instance.data.bombPoint, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
    }

    private void BuySuccessCross()
    {
        SaveData.instance.data.crossPoint += 3;
        SaveData.instance.Save();
        BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.Cross.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, 3, SaveData.instance.data.crossPoint - 3, SaveData.instance.data.crossPoint, itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
    }

    /// <summary>
    /// Writes only the unlock flag and playLockTimer; the report carries 50 as the amount, with
    /// playLockStage and playLockStage + 50 as before and after.
    /// </summary>
    private void BuySuccessStageUnlock()
    {
        int itemCount = 50;//ロック解除時間追加(秒)
        //ロック期間中起動制御用時間のリフレッシュ
        MainManager.sendTimePlayUnlockFlag = true;
        SaveData.instance.data.playLockTimer = 1.0f; 
        SaveData.instance.Save();
        BuyDiamondWindow.SendUserItemsData(BuyDiamondWindow.Category.StagePlayUnlock.GetHashCode(), BuyDiamondWindow.ItemId.Buy.GetHashCode(), 0, itemCount,
                                                                                    SaveData.instance.data.playLockStage, SaveData.instance.data.playLockStage + itemCount,
                                                                                    itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint + itemPrice[((int)itemType)], SaveData.instance.data.diamondPoint);
    }

    /// <summary>
    /// Sets the label at a scene path to "x" plus the count, e.g. x3; a path that finds nothing
    /// changes nothing.
    /// </summary>
    private void UpdateItemNum(string itemPath, int itemNum)
    {
        itemNumText = GameObject.Find(itemPath);
        if (itemNumText != null)
        {
            UILabel itemText = itemNumText.transform.GetComponent<UILabel>();
            itemText.text = "x" + itemNum;
        }
    }
}
