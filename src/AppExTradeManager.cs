using UnityEngine;

/// <summary>
/// AppExTrade API 利用サンプル
/// </summary>
public class AppExTradeManager : MonoBehaviour
{

    /// 自分をスタティック変数に格納しシングルトン化
    private static AppExTradeManager instance = null;

    /// AppExTrade API を利用するためアプリIDを登録します。
    public int appId;

    /// AppExTrade API を利用するためセキュリティコードを登録します。
    public string securityCode;

    /// プロモーションを行うスペースID
    public int adSpaceIdJp;

    /// <summary>
    /// Space used whenever Global.country is not exactly "JP"; the comparison is case-sensitive.
    /// </summary>
    public int adSpaceIdEn;


    /// <summary>
    /// 初期化を行います。
    /// </summary>
    void Awake()
    {
        /// 既にインスタンスが存在する場合は自身を破棄
        if (instance != null)
        {
            // Destroy(this) removes only this component; its GameObject stays.
            Destroy(this);
            return;
        }
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        //使用するネットワークに添ったメソッドを設定。
        AppExTradePlugin.setAppExTradePlugin(appId, securityCode, gameObject.name);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Show()
    {
        // Relies on the static instance set in Awake; an instance must have awakened before Show
        // is called.
        AppExTradePlugin.showAdWithSpaceId((Global.country == "JP" ? instance.adSpaceIdJp : instance.adSpaceIdEn), AppExTradePlugin.InterfaceOrientation.LANDSCAPE);
    }
}
