/*
 * Handles the Android back key on each frame by sending the player one scene up, doing nothing in
 * play scenes, or elsewhere offering to quit. The quit prompt first rolls for one of three ad exit
 * screens from MainManager's ad settings. When none is chosen, it falls back to the inherited
 * SimpleDialog. Start wires both dialog buttons back to this object's Positive and Negative
 * methods, and Positive quits through MainManager.
 */
using System;
using ObveZa.Android.Dialog;
using UnityEngine;

//======================================================================
//　Androidのバックボタンを実装
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class AndroidBackButton : SimpleDialog
    {
#region [初期化]
        //----------------------------------------
        //　内部パラメータ
        //----------------------------------------
#endregion

#region [MonoBehaviour]
        //========================================
        // Startメッセージ
        //========================================
        new private void Start()
        {
            // The base Start still runs so an open flag set on the component is honored before the
            // buttons are wired.
            base.Start();
            InitButton();
        }

        //========================================
        // Updateメッセージ
        //========================================
        new private void Update()
        {
            // base.Update must run too, because this Update hides the base one and the open flag
            // is polled there.
            base.Update();
            UpdateButton();
        }
#endregion

#region [ダイアログ]
        //========================================
        // ダイアログを初期化
        //========================================
        private void InitButton()
        {
            // Both callbacks point at this same object, so the dialog reports back by method name
            // to Positive and Negative below; renaming those methods breaks the buttons without
            // any error.
            positiveGameObject = gameObject;
            positiveMethod = "Positive";

            negativeGameObject = gameObject;
            negativeMethod = "Negative";
        }

        //========================================
        // ダイアログを更新
        //========================================
        private void UpdateButton()
        {
            // Unity reports the Android back key as Escape; GetKeyUp fires once on release, not
            // while the key is held.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Routing is by the active scene's name; any unlisted name, such as the title
                // scene, falls to the quit prompt.
                switch (Application.loadedLevelName)
                {
                    case "ModeSelect":
                        SceneManager2.instance.Load("Title");
                        break;
                    case "StageSelect000":
                        SceneManager2.instance.Load("ModeSelect");
                        break;
                    case "Ranking":
                        SceneManager2.instance.Load("ModeSelect");
                        break;
                    case "Record":
                        SceneManager2.instance.Load("ModeSelect");
                        break;
                    // The three play scenes swallow the key here, so back does nothing in them
                    // from this script.
                    case "Stage":
                    	break;
                    case "Classic":
                    	break;
                    case "Endless":
                    	break;
                    // Collection hands the key to its own manager instead of loading a scene.
                    case "Collection":
                        CollectionManager.TouchBackButton();
                        break;
                    default:
                        // These labels are for the ad dialogs; an empty country from
                        // UserDataManager, as when no plugin answers, picks the English set.
                        if (UserDataManager.GetCountry().ToLower() == "jp")
                        {
                            title = "確認";
                            text = "アプリを終了しますか？";
                            positiveText = "終了する";
                            negativeText = "戻る";
                        }
                        else
                        {
                            title = "Exit";
                            text = "Exit the app?";
                            positiveText = "Exit";
                            negativeText = "Return";
                        }
                        // When no ad is chosen, NormalDialog overwrites the button labels with
                        // plain yes/no wording before opening.
                        if (OpenAd() == false)
                        {
                            NormalDialog();
                        }
                        break;
                }
            }
        }

        //========================================
        // 広告の終了ダイアログを表示
        //========================================
        private bool OpenAd()
        {
            // Ads are tried in order: nend, nend+, exTrade. Each miss shrinks the roll range by
            // that ad's percentage. With 30 for the first ad, Range(0,100) gives 0..99 and the ad
            // shows on 0..29. On a miss rand becomes 70, so a second ad at 20 shows when
            // Range(0,70) is less than 20.
            MainManager.AdList.Ad ad;
            int rand = 100;

            // nend
            ad = MainManager.instance.GetAdFlag(8);
            if (ad != null)
            {
                if (UnityEngine.Random.Range(0, rand) < ad.percentage)
                {
                    // This branch opens ExchangerPluginAndroid's finish screen and does not use
                    // the texts set above.
                    ExchangerPluginAndroid.ShowFinishScreen(false, false);
                    return true;
                }
                else
                {
                    rand -= ad.percentage;
                }
            }

            // nend+
            ad = MainManager.instance.GetAdFlag(17);
            if (ad != null)
            {
                if (UnityEngine.Random.Range(0, rand) < ad.percentage)
                {
                    // Positive is passed by name as the quit callback; neutralText comes from the
                    // inherited field and the neutral URL from MainManager.
                    NendAppExitDialog.Instance.Open(positiveText, gameObject.name, "Positive", string.Empty, neutralText, negativeText, MainManager.instance.backButtonNeutralUrl);
                    return true;
                }
                else
                {
                    rand -= ad.percentage;
                }
            }

            // exTrade
            ad = MainManager.instance.GetAdFlag(18);
            if (ad != null)
            {
                if (UnityEngine.Random.Range(0, rand) < ad.percentage)
                {
                    AppExitDialog.Instance.Open(positiveText, gameObject.name, "Positive", string.Empty, neutralText, negativeText, MainManager.instance.backButtonNeutralUrl);
                    return true;
                }
                else
                {
                    rand -= ad.percentage;
                }
            }

            // Reached when every configured ad missed its roll or none was configured; the caller
            // then shows the plain dialog.
            return false;
        }

        //========================================
        // 通常のダイアログを表示
        //========================================
        private void NormalDialog()
        {
            if (UserDataManager.GetCountry().ToLower() == "jp")
            {
                title = "確認";
                text = "アプリを終了しますか？";
                positiveText = "はい";
                negativeText = "いいえ";
            }
            else
            {
                title = "Exit";
                text = "Exit the app?";
                positiveText = "Yes";
                negativeText = "No";
            }
            // Open is SimpleDialog's, which hands the fields to DialogManager and only logs if
            // that manager is missing.
            Open();
        }
#endregion

#region [広告]
        //========================================
        // 情報を読み込み
        //========================================
        private void LoadAdStatusSuccess()
        {
        }
#endregion

#region [通常のダイアログ専用関数]
        //========================================
        // ポジティブボタン
        //========================================
        private void Positive()
        {
            // Quitting goes through MainManager here, not Application.Quit.
            MainManager.instance.ApplicationQuit();
        }

        //========================================
        // ネガティブボタン
        //========================================
        private void Negative()
        {
        }
#endregion

    }
}
