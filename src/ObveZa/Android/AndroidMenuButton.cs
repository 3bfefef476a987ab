/*
 * Opens a quit dialog when the Android menu key is detected, using the SimpleDialog base for the
 * prompt and Application.Quit for the positive choice. Key checks go through AndroidManager's
 * one-second throttle. The button callbacks are not wired here, so Positive is reached only if the
 * component's positive object and method fields are set to it.
 */
using System;
using ObveZa.Android.Dialog;
using UnityEngine;
using ObveZa.MonoBehaviour.Singleton;

//======================================================================
//　Androidのメニューボタンを実装
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class AndroidMenuButton : SimpleDialog
    {
#region [MonoBehaviour]
        //========================================
        // Startメッセージ
        //========================================
        new private void Start()
        {
            base.Start();
        }

        //========================================
        // Updateメッセージ
        //========================================
        new private void Update()
        {
            base.Update();

            // The throttle is shared with any other AndroidButton caller, so another key's press
            // can delay this one.
            if (AndroidManager.AndroidButton(KeyCode.Menu) == true)
            {
                // Only the title and button labels are set; the dialog's text field keeps whatever
                // value the component already holds.
                if ((UserDataManager.Instance != null) && (UserDataManager.GetCountry().ToLower() == "jp"))
                {
                    title = "終了しますか？";
                    positiveText = "はい";
                    negativeText = "いいえ";
                }
                else
                {
                    title = "Exit the app?";
                    positiveText = "Yes";
                    negativeText = "No";
                }
                Open();
            }
        }
#endregion

#region [通常のダイアログから呼ばれる関数]
        //========================================
        // ポジティブメソッド
        //========================================
        private void Positive()
        {
            Application.Quit();
        }

        //========================================
        // ニュートラルメソッド
        //========================================
        private void Neutral()
        {
        }

        //========================================
        // ネガティブメソッド
        //========================================
        private void Negative()
        {
        }
#endregion
    }
}
