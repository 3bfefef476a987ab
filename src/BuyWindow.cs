/*
 * Runs a real-money purchase through BillingManager for the item whose id a button sets in itemId.
 * Open only shows the localized confirmation, while DirectOpen also activates the window and
 * starts buying. BuyStart, skipped in the editor, shows an activity indicator and initializes
 * billing. BuySuccess1 then requests the product, and BuySuccess2 stores its product and order
 * ids, stops the indicator and sends the success, close and special callbacks in that order. A
 * failure at either step goes to BuyFailure, and SendPurchaseData, called from the success
 * callbacks, posts the record with the stored ids.
 */
using UnityEngine;
using ObveZa.Android.Billing;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;

/// <summary>
/// 購入ウィンドウの処理を行うクラスです。
/// </summary>
public class BuyWindow : MonoBehaviour
{
    // サーバと通信する時に利用される公開鍵
    private const string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

    // 購入確認の問いかけを表す文字列
    private const string text2Jp = "購入しますか？";
    private const string text2En = "Do you want to buy this?";

    /// <summary>
    /// 購入アイテムのID
    /// </summary>
    public string itemId;

    public UILabel title;

	/// <summary>
    /// 購入ウィンドウに表示される、タイトル文字列です。
    /// </summary>
    public string titleJp;//左上の見出し

	/// <summary>
	/// The title en.
	/// </summary>
	public string titleEn;

    public UISprite itemSprite;//アイテム画面に表示される、アイテムのスプライト名です。

    public UILabel text;

	/// <summary>
    /// 購入ウィンドウに表示される、アイテムの説明文字列です。
    /// </summary>
    public string textJp;//商品説明文(JP)

	/// <summary>
	/// The text en.
	/// </summary>
	public string textEn;

    public UILabel text2;//問いかけの文字列です


    public List<CallMethod> buySccessMethodList;//購入成功時のメソッド

    public List<CallMethod> buyCloseMethodList;//画面を閉じるときのメソッド

    public List<CallMethod> buySpecialMethodList;

    public MessageWindow window;
    
	
    /// <summary>
    /// Holds the most recent record upload; each SendPurchaseData call replaces it.
    /// </summary>
    public JsonOperation purchaseOperation;

	/// <summary>
	/// Filled by BuySuccess2 and read by SendPurchaseData; they stay null until a purchase
	/// succeeds.
	/// </summary>
	private string orderId;

	private string productId;

    #region 購入情報送信
    /// <summary>
    /// 購入アイテムのカテゴリを定義した列挙型の値です。
    /// </summary>
    /// <remarks>
    /// サーバに 記録 する時に利用されます。
    /// </remarks>
    public enum Category : int
    {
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
        ExpenseStar = 17,
        Collection = 18,
        Diamond_1 = 21,
        Diamond_2 = 22,
        Diamond_3 = 23,
        Diamond_4 = 24,
        Diamond_5 = 25,
        Diamond_6 = 26,
        StageUnlock = 31,
        DifficultStageUnlock = 32,
    }
    #endregion

    // Use this for initialization
    void Start()
	{
		InitBuy ();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// A tap on the confirmation starts billing.
	/// </summary>
	private void OnClick()
	{
		BuyStart ();
	}

	private void InitBuy()
	{
		if (Global.country == "JP") {
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		} else {
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}
	}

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
    }

    // 直接画面を呼び出して課金
    public void DirectOpen()
    {
        // Open does not activate the window object, so DirectOpen does it before starting billing.
        window.openFlag = true;
        if (!window.gameObject.activeSelf)
        {
            window.gameObject.SetActive(true);
        }
		if (Global.country == "JP") {
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		} else {
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}
        // 課金
        BuyStart();
    }

    public void Close()
    {
        window.openFlag = false;
    }

    public void BuyStart()
    {
        Debug.Log("OnClickBuy");

        // In the editor nothing happens: no indicator, no callbacks, and the window stays open.
        if (Application.isEditor)
        {
            //Editor時は処理を行わない
            return;
        }

        Handheld.StartActivityIndicator();

        // Billing is initialized on every purchase, and the purchase is requested only from the
        // init success callback.
        BillingManager.Initialize(publicKey, BuySuccess1, BuyFailure);
    }

    private void BuySuccess1()
    {
        Debug.Log("BuySuccess1");

        Debug.Log("BuySuccess1 itemId = " + itemId);

        // itemId must already be set by the button, as it is read here, not at BuyStart.
        BillingManager.PurchaseProduct(itemId, BuySuccess2, BuyFailure);
    }

    private void BuySuccess2(GooglePurchase purchase)
    {
        Debug.Log("BuySuccess2");
        productId = purchase.productId;
        orderId = purchase.orderId;

        Handheld.StopActivityIndicator();

        // Success handlers run while productId and orderId are set, so their SendPurchaseData
        // calls carry this purchase's ids.
        for (int i = 0; i < buySccessMethodList.Count; i++)
        {
            buySccessMethodList[i].Send();
        }

        for (int i = 0; i < buyCloseMethodList.Count; i++)
        {
            buyCloseMethodList[i].Send();
        }

        // Special callbacks come last, after the close callbacks.
        for(int i = 0; i < buySpecialMethodList.Count; i++)
        {
            buySpecialMethodList[i].Send();
        }

        window.openFlag = false;
    }

    /// <summary>
    /// Handles both init and purchase failure: close callbacks run, success and special ones do
    /// not.
    /// </summary>
    private void BuyFailure()
    {
        Debug.Log("BuyFailure");

        Handheld.StopActivityIndicator();

        window.openFlag = false;
        for (int i = 0; i < buyCloseMethodList.Count; i++)
        {
            buyCloseMethodList[i].Send();
        }

    }

    #region “購入情報送信
    /// <summary>
    /// 現金で購入したアイテム情報をサーバに 記録 します。
    /// </summary>
    /// <param name="itemCategory">購入アイテムのカテゴリを表す数値</param>
    /// <param name="itemRank">購入アイテムのランクを表す数値</param>
    /// <param name="itemBefore">購入前のアイテム数</param>
    /// <param name="itemAfter">購入後のアイテム数</param>
    /// <param name="cashValue">使用した現金の値段</param>
    public void SendPurchaseData(int itemCategory, int itemRank, int itemBefore, int itemAfter, int cashValue)
    {
        // Every record is sent with complete_status 1 and the cash value passed in, e.g. 99 for a
        // single diamond.
        purchaseOperation = JsonManager.Create(
            URL.InsertUserPurchase,
            SendPurchaseDataSuccess,
            SendPurchaseDataFailure,
            "device_id", Global.deviceId,
            "item_category", itemCategory.ToString(),
            "item_rank", itemRank.ToString(),
            "item_before", itemBefore.ToString(),
            "item_after", itemAfter.ToString(),
            "complete_status", "1",
            "app_ver", "3",
            "pruduct_id", productId,
            "cash_value", cashValue.ToString(),
            "order_number", orderId);

        // Both result callbacks are empty.
        purchaseOperation.Start();
    }

    private void SendPurchaseDataSuccess()
    {
    }

    private void SendPurchaseDataFailure()
    {
    }
    #endregion
}
