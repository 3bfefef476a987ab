/*
 * Opens and closes native dialogs by passing each request to CallStaticAction, which it inherits
 * from DontDestroyAndroidSingleton. Each call sends its own name as a string, then its arguments
 * in the order it received them. None of these methods returns a value or keeps any state, so a
 * dialog's result cannot come back through them.
 */
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

//======================================================================
//　ネイティブダイアログを管理するクラス
//======================================================================
namespace ObveZa.Android.Dialog
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class DialogManager : DontDestroyAndroidSingleton<DialogManager>
    {
#region [関数]
        //========================================
        // ダイアログを開く
        //========================================
        /// <summary>
        /// Each button answers by sending its method to the GameObject named beside it, with
        /// parameter as the argument.
        /// </summary>
        public void OpenDialog(string title, string text, string positiveText, string positiveObject, string positiveMethod, string neutralText, string neutralObject, string neutralMethod, string negativeText, string negativeObject, string negativeMethod, string icon, string parameter)
        {
            // The thirteen arguments are positional, so their order here must match the order the
            // receiver of "OpenDialog" reads them in.
            CallStaticAction("OpenDialog", title, text, positiveText, positiveObject, positiveMethod, neutralText, neutralObject, neutralMethod, negativeText, negativeObject, negativeMethod, icon, parameter);
        }

        //========================================
        // ダイアログを閉じる
        //========================================
        public void CloseDialog()
        {
            CallStaticAction("CloseDialog");
        }

        //========================================
        // 全てのダイアログを閉じる
        //========================================
        public void CloseAllDialog()
        {
            // CloseDialog and CloseAllDialog differ only in the name they pass, so the two strings
            // must stay distinct.
            CallStaticAction("CloseAllDialog");
        }
#endregion
    }
}
