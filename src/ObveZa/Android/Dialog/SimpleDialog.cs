/*
 * Builds a native dialog request from inspector fields and hands it to DialogManager, passing
 * button labels plus, for each button, the name of a GameObject and a method to message back.
 * Setting open asks for a dialog at the next Start, OnEnable or Update. autoClose closes every
 * dialog when the component is disabled or destroyed. The derived back-button and menu-button
 * classes hide Start and Update and call these through base, filling the fields before calling
 * Open.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.Singleton;

//======================================================================
//　定型化ダイアログを生成するクラス
//======================================================================
namespace ObveZa.Android.Dialog
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class SimpleDialog : UnityEngine.MonoBehaviour
    {
#region [初期化]
        //----------------------------------------
        //　外部パラメータ
        //----------------------------------------
        //----- オープンフラグ
        public bool open;

        //----- 自動終了
        public bool autoClose;

        //----- タイトル
        public string title;

        //----- テキスト
        public string text;

        //----- Positiveボタンのテキスト
        public string positiveText;

        //----- Positiveメッセージゲームオブジェクト
        public GameObject positiveGameObject;

        //----- Positiveメッセージメソッド
        public string positiveMethod;

        //----- Neutralボタンのテキスト
        public string neutralText;

        //----- Nertralメッセージゲームオブジェクト
        public GameObject neutralGameObject;

        //----- Nertralメッセージメソッド
        public string neutralMethod;

        //----- Negativeボタンのテキスト
        public string negativeText;

        //----- Negativeメッセージゲームオブジェクト
        public GameObject negativeGameObject;

        //----- Negativeメッセージメソッド
        public string negativeMethod;

        //----- アイコン
        public R.drawable icon;

        //----- パラメータ
        public string parameter;
#endregion

#region [MonoBehaviour]
        //========================================
        // Startメッセージ
        //========================================
        protected void Start()
        {
            //----- Open
            if (open == true)
            {
                // The flag is cleared before Open so each request opens one dialog even when
                // several of these callbacks run.
                open = false;
                Open();
            }
        }

        //========================================
        // OnEnableメッセージ
        //========================================
        protected void OnEnable()
        {
            //----- Open
            if (open == true)
            {
                // OnEnable also checks, so re-enabling an object with open set shows its dialog
                // without waiting for Update.
                open = false;
                Open();
            }
        }

        //========================================
        // Updateメッセージ
        //========================================
        protected void Update()
        {
            //----- Open
            if (open == true)
            {
                // Polling in Update lets other code set open at runtime and have the dialog shown
                // on the next frame.
                open = false;
                Open();
            }
        }

        //========================================
        // OnDestroyメッセージ
        //========================================
        protected void OnDestroy()
        {
            //----- CloseAll
            if (autoClose == true)
            {
                // Cleared first so OnDisable followed by OnDestroy closes the dialogs only once.
                autoClose = false;
                CloseAll();
            }
        }

        //========================================
        // OnDisableメッセージ
        //========================================
        protected void OnDisable()
        {
            //----- CloseAll
            if (autoClose == true)
            {
                // This calls CloseAllDialog on the manager, not the single Close.
                autoClose = false;
                CloseAll();
            }
        }
#endregion

#region [関数]
        //========================================
        // 開く
        //========================================
        public void Open()
        {
            // The icon enum is sent as its integer in decimal text; for example, a member with
            // value 3 becomes "3". The manager is looked up again on each call.
            Open(DialogManager.Instance, title, text, positiveText, positiveGameObject, positiveMethod, neutralText, neutralGameObject, neutralMethod, negativeText, negativeGameObject, negativeMethod, "" + (int)icon, parameter);
        }

        //========================================
        // 開く
        //========================================
        public void Open(DialogManager instance, string title, string text, string positiveText, GameObject positiveGameObject, string positiveMethod, string neutralText, GameObject neutralGameObject, string neutralMethod, string negativeText, GameObject negativeGameObject, string negativeMethod, string icon, string parameter)
        {
            //----- instanceがnullだった場合
            if (instance == null)
            {
                // Without a DialogManager the request is logged and dropped; nothing is kept for
                // later.
                UnityEngine.Debug.Log("ObveZa.Android.Dialog.DialogManager.Instanceが生成されていません。");
                return;
            }

            //----- positiveGameObject
            string positiveObject = string.Empty;
            // A null GameObject becomes an empty name, which is how a button with no callback
            // target is passed on.
            if (positiveGameObject != null)
            {
                // Only the object's name is passed on, not the object itself.
                positiveObject = positiveGameObject.name;
            }

            //----- neutralGameObject
            string neutralObject = string.Empty;
            if (neutralGameObject != null)
            {
                neutralObject = neutralGameObject.name;
            }

            //----- negativeGameObject
            string negativeObject = string.Empty;
            if (negativeGameObject != null)
            {
                negativeObject = negativeGameObject.name;
            }

            //----- OpenDialog
            instance.OpenDialog(title, text, positiveText, positiveObject, positiveMethod, neutralText, neutralObject, neutralMethod, negativeText, negativeObject, negativeMethod, icon, parameter);
        }

        //========================================
        // 閉じる
        //========================================
        public void Close()
        {
            // Close asks the manager to close one dialog; CloseAll below asks it to close all of
            // them.
            Close(DialogManager.Instance);
        }

        //========================================
        // 閉じる
        //========================================
        public void Close(DialogManager instance)
        {
            //----- instanceがnullだった場合
            if (instance == null)
            {
                // Same missing-manager handling as Open.
                UnityEngine.Debug.Log("ObveZa.Android.Dialog.DialogManager.Instanceが生成されていません。");
                return;
            }

            //----- CloseDialog
            instance.CloseDialog();
        }

        //========================================
        // 全てのダイアログを閉じる
        //========================================
        public void CloseAll()
        {
            // Used by autoClose as well as by other callers; it goes through the same manager
            // lookup.
            CloseAll(DialogManager.Instance);
        }

        //========================================
        // 全てのダイアログを閉じる
        //========================================
        public void CloseAll(DialogManager instance)
        {
            //----- instanceがnullだった場合
            if (instance == null)
            {
                UnityEngine.Debug.Log("ObveZa.Android.Dialog.DialogManager.Instanceが生成されていません。");
                return;
            }

            //----- CloseAllDialog
            instance.CloseAllDialog();
        }
#endregion
    }
}
