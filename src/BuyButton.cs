/*
 * Configures the shared BuyWindow for one real-money item and receives its success callback by
 * name. OnClick can run OpenBuyWindow, DirectBuyItem or both, depending on onClickFlag and
 * buyDirectFlag. Each of them replaces the window's success list with a single CallMethod pointing
 * at buySuccessMethodName on this GameObject, and copies the item id, texts, sprite and
 * special-method list. After a completed purchase the window invokes one of the BuySuccess
 * handlers. That handler credits SaveData, saves it and reports the change through
 * buyWindow.SendPurchaseData with a category code, amount, before and after counts, and a cash
 * value.
 */
using UnityEngine;
using ObveZa.Android.Billing;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;

/// <summary>
/// 購入ボタンの処理を行うクラスです。
/// </summary>
public class BuyButton : MonoBehaviour
{
    // ダイヤモンド購入画面ウィンドウの設定
    public bool onClickFlag = true;

    /// <summary>
    /// 購入に利用する購入ウィンドウです。
    /// </summary>
    public BuyWindow buyWindow;

    /// <summary>
    /// 購入が成功した時に、この GameObject に送信される Method名です。
    /// </summary>
    public string buySuccessMethodName;

    /// <summary>
    /// 購入するアイテムのmarket上でのIDです。
    /// </summary>
    public string itemId;

    /// <summary>
    /// 購入ウィンドウに表示される、タイトル文字列です。
    /// </summary>
    public string titleJp;

    /// <summary>
    /// 購入ウィンドウに表示される、タイトル文字列です。
    /// </summary>
    public string titleEn;

    /// <summary>
    /// 購入ウィンドウに表示される、アイテムのスプライト名です。
    /// </summary>
    public string itemSpriteName;

    /// <summary>
    /// 購入ウィンドウに表示される、問いかけの文字列です。
    /// </summary>
    public string textJp;

    /// <summary>
    /// 購入ウィンドウに表示される、問いかけの文字列です。
    /// </summary>
    public string textEn;

    // ダイヤモンド購入画面ウィンドウの設定
    public bool buyDirectFlag;
    /// <summary>
    /// Handed to the window by reference and sent after the success and close callbacks.
    /// </summary>
    public List<CallMethod> buySpecialMethodList;

    /// <summary>
    /// 購入アイテムのカテゴリを定義した列挙型の値です。
    /// </summary>
    /// <remarks>
    /// サーバに 記録 する時に利用されます。
    /// </remarks>
    public enum Category : int
    {
        /// <summary>
        /// Codes stored on the server as item_category; the handlers below pass the same numbers as
        /// literals, e.g. 11 for Hammer.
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

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The two flags are independent; with both set, the confirmation opens and DirectBuyItem then
    /// reconfigures the window and starts billing at once.
    /// </summary>
    private void OnClick()
    {
        // ダイヤモンド購入画面ウィンドウの設定
        if (onClickFlag)
        {
            OpenBuyWindow();
        }
        if (buyDirectFlag)
        {
            DirectBuyItem();
        }
    }

    public void OpenBuyWindow()
    {
        // Clearing first leaves exactly one success handler, the one named by this button.
        buyWindow.buySccessMethodList.Clear();
        buyWindow.buySccessMethodList.Add(new CallMethod(this.gameObject, buySuccessMethodName));
        buyWindow.itemId = itemId;
        buyWindow.titleJp = titleJp;
        buyWindow.titleEn = titleEn;
        buyWindow.itemSprite.spriteName = itemSpriteName;
        buyWindow.textJp = textJp;
        buyWindow.textEn = textEn;
        // ダイヤモンド購入画面ウィンドウの設定
        buyWindow.buySpecialMethodList = buySpecialMethodList;
        // Open only shows the confirmation; billing starts when the window's OnClick calls
        // BuyStart.
        buyWindow.Open();
    }

    // ダイヤモンド購入画面ウィンドウの設定
    public void DirectBuyItem()
    {
        buyWindow.buySccessMethodList.Clear();
        buyWindow.buySccessMethodList.Add(new CallMethod(this.gameObject, buySuccessMethodName));

        buyWindow.itemId = itemId;
        buyWindow.titleJp = titleJp;
        buyWindow.titleEn = titleEn;
        buyWindow.itemSprite.spriteName = itemSpriteName;
        buyWindow.textJp = textJp;
        buyWindow.textEn = textEn;
        buyWindow.buySpecialMethodList = buySpecialMethodList;
        // Unlike Open, DirectOpen activates the window and calls BuyStart itself.
        buyWindow.DirectOpen();
    }

    private void BuySuccessLifePoint()
    {
        int beforeChancePoint = SaveData.instance.data.chancePoint;
        // Lives are refilled to the cap 5 + addChance rather than added; e.g. with addChance 3 and
        // 1 life, chancePoint becomes 8 and the report carries rank 8, before 1, after 8.
        SaveData.instance.data.chancePoint = 5 + SaveData.instance.data.addChance;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(5, 5 + SaveData.instance.data.addChance, beforeChancePoint, SaveData.instance.data.chancePoint, 99); 
    }

    private void BuySccessContinueTicket()
    {
        SaveData.instance.data.continuePoint += 1;
        SaveData.instance.Save();
        // The before-count is rebuilt as the new value minus the amount just added.
        buyWindow.SendPurchaseData(3, 1, SaveData.instance.data.continuePoint - 1, SaveData.instance.data.continuePoint, 99); 
    }

    private void BuySuccessHammer()
    {
        SaveData.instance.data.hammerPoint += 3;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(11, 3, SaveData.instance.data.hammerPoint - 3, SaveData.instance.data.hammerPoint, 150); 
    }

    private void BuySuccessRainbow()
    {
        SaveData.instance.data.rainbowPoint += 3;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(12, 3, SaveData.instance.data.rainbowPoint - 3, SaveData.instance.data.rainbowPoint, 150); 
    }

    private void BuySuccessAddLifeLimit()
    {
        SaveData.instance.data.addChance += 3;
        // Raises the cap by 3 and refills to it; starting from addChance 0 the report is before 5,
        // after 8.
        SaveData.instance.data.chancePoint = 5 + SaveData.instance.data.addChance;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(13, 3, 5 + SaveData.instance.data.addChance - 3, 5 + SaveData.instance.data.addChance, 1000); 
    }

    private void BuySuccessDiamond1()
    {
        SaveData.instance.data.diamondPoint += 1;
        SaveData.instance.Save();
        // Diamond packs add 1, 6, 12, 30, 60 and 90 diamonds, reported with cash values 99, 460,
        // 850, 2000, 3800 and 5200.
        buyWindow.SendPurchaseData(21, 1, SaveData.instance.data.diamondPoint - 1, SaveData.instance.data.diamondPoint, 99);
    }

    private void BuySuccessDiamond2()
    {
        SaveData.instance.data.diamondPoint += 6;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(22, 6, SaveData.instance.data.diamondPoint - 6, SaveData.instance.data.diamondPoint, 460);
    }

    private void BuySuccessDiamond3()
    {
        SaveData.instance.data.diamondPoint += 12;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(23, 12, SaveData.instance.data.diamondPoint - 12, SaveData.instance.data.diamondPoint, 850);
    }

    private void BuySuccessDiamond4()
    {
        SaveData.instance.data.diamondPoint += 30;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(24, 30, SaveData.instance.data.diamondPoint - 30, SaveData.instance.data.diamondPoint, 2000);
    }

    private void BuySuccessDiamond5()
    {
        SaveData.instance.data.diamondPoint += 60;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(25, 60, SaveData.instance.data.diamondPoint - 60, SaveData.instance.data.diamondPoint, 3800);
    }

    private void BuySuccessDiamond6()
    {
        SaveData.instance.data.diamondPoint += 90;
        SaveData.instance.Save();
        buyWindow.SendPurchaseData(26, 90, SaveData.instance.data.diamondPoint - 90, SaveData.instance.data.diamondPoint, 5200);
    }
}
