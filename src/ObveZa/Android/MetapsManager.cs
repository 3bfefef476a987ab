/*
 * Starts ExchangerPluginAndroid once, at this singleton's Start, with the inspector's
 * applicationCode and a false flag. AndroidBackButton later calls the same plugin's
 * ShowFinishScreen when its ad roll picks that screen.
 */
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

//======================================================================
//　Metapsを使うためのクラス
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class MetapsManager : DontDestroyAndroidSingleton<MetapsManager>
    {
#region [初期化]
        //----------------------------------------
        //　外部パラメータ
        //----------------------------------------
        public string applicationCode;
#endregion

#region [MonoBehaviour]
        //========================================
        // Startメッセージ
        //========================================
        private void Start()
        {
            // applicationCode is an inspector field; an empty value is passed through unchanged.
            ExchangerPluginAndroid.Start(applicationCode, false);
        }

        //========================================
        // Updateメッセージ
        //========================================
        private void Update()
        {
        }
#endregion
    }
}
