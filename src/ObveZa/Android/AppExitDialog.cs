using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

//======================================================================
//　AppExitDialogを生成するクラス
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class AppExitDialog : DontDestroyAndroidSingleton<AppExitDialog>
    {
#region [MonoBehaviour]
        //----------------------------------------
        //　外部変数
        //----------------------------------------
        public string id;

        //----------------------------------------
        //　内部変数
        //----------------------------------------
        private bool isCreate;
#endregion

#region [MonoBehaviour]
        //========================================
        // Awakeメッセージ
        //========================================
        private new void Awake()
        {
            base.Awake();
            if (!isCreate)
            {
                isCreate = true;
                CallStaticAction("Create", id);
            }
        }
#endregion

#region [関数]
        //========================================
        // ダイアログを開く
        //========================================
        public void Open(string positiveText, string positiveGameObject, string positivelMethod, string parameter, string neutralText, string negativeText, string neutralURL)
        {
#if UNITY_ANDROID
            if (GetPlugin() != null)
            {
                CallStaticAction("Open", id, positiveText, positiveGameObject, positivelMethod, parameter, neutralText, negativeText, neutralURL);
            } else
            {
                // エラー
            }
#endif
        }
#endregion
    }
}
