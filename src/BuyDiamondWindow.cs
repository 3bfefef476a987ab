/*
 * Confirms spending diamonds on an item. A button fills the public title, text, price and callback
 * fields, then Open localizes the labels by Global.country and shows the price. A tap runs
 * BuyStart or BuyStartDirectDiamond. With enough diamonds the price is subtracted in memory, every
 * success callback and then every close callback is sent, and the window closes. With too few, the
 * non-direct path replays the plus button's TouchMessage targets and the direct path hands off to
 * BuyButton.DirectBuyItem on this GameObject. The static SendUserItemsData posts item and diamond
 * changes to the server.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using ObveZa.Android.Ad;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;

/// <summary>
/// 購入ウィンドウの処理を行うクラスです。
/// </summary>
public class BuyDiamondWindow : MonoBehaviour
{
    // 現金の名称
    public const string cashNameJp = "銭";
    public const string cashNameEn = "Coin";

    // 画面の文字列
    [HideInInspector]
    private const string text2Jp = "銭と交換しますか？";
    [HideInInspector]
    private const string text2En = "Do you want to use this?";

	public UILabel title;       //アイテム画面　タイトル文字列　(ContinuetTicket等)

	[HideInInspector]
    public string titleJp;      //アイテム画面　タイトル文字列　(ContinuetTicket等)

	[HideInInspector]
    public string titleEn;      //アイテム画面　タイトル文字列　(ContinuetTicket等)

    public UISprite itemSprite; //アイテム画面　スプライト　(Ticket等)

	public UILabel text;        //アイテム画面　テキスト文字列　(1回動かせるチケット等)

	[HideInInspector]
    public string textJp;       //アイテム画面　テキスト文字列　(1回動かせるチケット等)

	[HideInInspector]
    public string textEn;       //アイテム画面　テキスト文字列　(1回動かせるチケット等)

    public UILabel text2;       //アイテム画面　固定文字列

    public UILabel diamondText; //所有ダイヤモンド数

    /// <summary>
    /// Item price in diamonds, written by the opening button before Open.
    /// </summary>
    [HideInInspector]
    public int itemPrise;

    public GameObject plusButton;//ダイヤ購入直接ボタン

    /// <summary>
    /// Success callbacks run before the close callbacks; the deduction made here is persisted only
    /// when a callback saves SaveData.
    /// </summary>
    public List<CallMethod> buySccessMethodList;//アイテム購入成功後の処理

    public List<CallMethod> buyCloseMethodList;//画面を閉じるときの処理

    public MessageWindow window;
    
    [HideInInspector]
    public bool directFlag;//ダイヤ不足時のための、ダイヤ購入画面呼び出しのためのフラグ

    #region 購入情報送信
    /// <summary>
    /// 購入アイテムのカテゴリを定義した列挙型の値です。
    /// </summary>
    /// <remarks>
    /// サーバに 記録 する時に利用されます。
    /// </remarks>
    public enum Category : int
    {
        /// <summary>
        /// Sent as item_category by SendUserItemsData.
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

    /// <summary>
    /// Sent as item_id.
    /// </summary>
    public enum ItemId : int
    {
        Buy = 0,
        Use = 1,
        Get = 2,
    }
    #endregion

    // Use this for initialization
    void Start()
	{
		// Labels set here use whatever the fields hold at Start; Open repeats this so later
		// changes show.
		InitBuy ();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Both branches end in the same place, since BuyStart also checks directFlag.
	/// </summary>
	private void OnClick()
	{
		//直接買い処理フラグの設定
		if (directFlag)
		{
			BuyStartDirectDiamond();
		}
		else
		{
			BuyStart();
		}
	}

	private void InitBuy()
	{
		// Only the exact country code "JP" gets Japanese text; any other value, including empty,
		// gets English.
		if (Global.country == "JP") {
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		} else {
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}

        //所有アイテム数の更新
        diamondText.text = "x" + itemPrise.ToString();
    }
	
    /// <summary>
    /// Besides setting openFlag and localizing, Open shows the price rather than the balance, as
    /// "x" plus itemPrise, e.g. x15.
    /// </summary>
    public void Open()
    {
        window.openFlag = true;
		if (Global.country == "JP") {
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		} else {
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}

        //所有アイテム数の更新
        diamondText.text = "x" + itemPrise.ToString();

        // Instance can be null when no manager exists, so it is checked first.
        if (DirectTapIconManager.Instance != null)
        {
            DirectTapIconManager.Instance.AllDestroy();
        }
    }

    public void Close()
    {
        window.openFlag = false;
    }

    public void BuyStart()
    {

        //直接買い処理フラグの設定
        if (directFlag)
        {
            BuyStartDirectDiamond();
            return;
        }

        Debug.Log("OnClickBuy");

        // An exact balance is enough: 2 diamonds buy a 2-diamond item and leave 0.
        if (SaveData.instance.data.diamondPoint >= itemPrise)
        {
            SaveData.instance.data.diamondPoint = SaveData.instance.data.diamondPoint - itemPrise;

            for (int i = 0; i < buySccessMethodList.Count; i++)
            {
                buySccessMethodList[i].Send();
            }

            for (int i = 0; i < buyCloseMethodList.Count; i++)
            {
                buyCloseMethodList[i].Send();
            }

            window.openFlag = false;
        }
        else
        {
            TouchMessage plusTouchMessage = plusButton.GetComponent<TouchMessage>();

            for (int i = 0; i < plusTouchMessage.sendObjects.Count; i++)
            {
                if (plusTouchMessage.sendObjects[i].sendObject != null)
                {
                    // DontRequireReceiver lets a target without that method be skipped silently;
                    // null targets are skipped before this.
                    plusTouchMessage.sendObjects[i].sendObject.SendMessage(
                        plusTouchMessage.sendObjects[i].methodName,
                        plusTouchMessage.sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
                }

            }
        }
    }

    //直接買い処理フラグの設定
    public void BuyStartDirectDiamond()
    {
        Debug.Log("OnClickBuy");

        if (SaveData.instance.data.diamondPoint >= itemPrise)
        {
            SaveData.instance.data.diamondPoint = SaveData.instance.data.diamondPoint - itemPrise;

            for (int i = 0; i < buySccessMethodList.Count; i++)
            {
                buySccessMethodList[i].Send();
            }

            for (int i = 0; i < buyCloseMethodList.Count; i++)
            {
                buyCloseMethodList[i].Send();
            }

            window.openFlag = false;
        }
        else
        {
            // Needs a BuyButton on this same GameObject to fall back to a real-money diamond
            // purchase.
            BuyButton buyButtonDiamond =  base.gameObject.GetComponent<BuyButton>();
            buyButtonDiamond.DirectBuyItem();
        }
    }

	#region “購入情報送信
	/// <summary>
	/// ユーザアイテム情報をサーバに 記録 します。
	/// </summary>
	public static void SendUserItemsData (int itemCategory, int itemId, int stageNumber, int itemNum, int itemBefore, int itemAfter, int diamondValue, int diamondBefore, int diamondAfter)
	{
		// coin_type carries the stage number and coin_usage, coin_before and coin_after the
		// diamond figures, while user_state01 to 03 carry the item amount, before and after.
		JsonOperation operation = JsonManager.Create (
			URL.InsertUserItems,
			SendPurchaseDataSuccess,
			SendPurchaseDataFailure,
			"device_id", Global.deviceId,
			"item_category", itemCategory.ToString (),
            "item_id", itemId.ToString(),
			"coin_type", stageNumber.ToString (),
			"coin_usage", diamondValue.ToString (),
			"coin_before", diamondBefore.ToString (),
			"coin_after", diamondAfter.ToString (),
            "user_state01", itemNum.ToString(),
            "user_state02", itemBefore.ToString(),
            "user_state03", itemAfter.ToString(),
			"app_ver","3");

		// Fire and forget: both result callbacks are empty.
		operation.Start ();
	}

	private static void SendPurchaseDataSuccess ()
	{
	}

	private static void SendPurchaseDataFailure ()
	{
	}
	#endregion
}
