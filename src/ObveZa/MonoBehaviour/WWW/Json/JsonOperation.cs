using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

//======================================================================
//　JSONを返すPOST通信1回分
//======================================================================
namespace ObveZa.MonoBehaviour.WWW.Json
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class JsonOperation
    {
#region [初期化]
        //----------------------------------------
        //　外部パラメータ
        //----------------------------------------
        /// <summary>
        /// Run in order when the reply comes without an error. Null when Create had no callback.
        /// </summary>
        public List<Action> success;

        /// <summary>
        /// Run in order when the request ends with an error.
        /// </summary>
        public List<Action> failure;

        //----- 強制実行
        public bool forcibly;

        //----------------------------------------
        //　内部パラメータ
        //----------------------------------------
        private string url;

        /// <summary>
        /// Field names and values alternate here; an odd last entry has no partner and is skipped
        /// by both loops that read the pairs.
        /// </summary>
        private string[] keyValues;

        private UnityEngine.WWW www;
#endregion

#region [コンストラクタ]
        //========================================
        // コンストラクタ
        //========================================
        internal JsonOperation(string url, Action success, Action failure, string[] keyValues)
        {
            this.url = url;
            this.keyValues = keyValues;
            // A list exists only if a callback was given, so code that adds actions later must
            // create the list first when it is null.
            if (success != null)
            {
                this.success = new List<Action>();
                this.success.Add(success);
            }
            if (failure != null)
            {
                this.failure = new List<Action>();
                this.failure.Add(failure);
            }
        }
#endregion

#region [関数]
        //========================================
        // 通信開始
        //========================================
        public void Start()
        {
            // The form is built and the WWW created inside this call, because a coroutine runs at
            // once up to its first yield.
            JsonManager.Run(Send());
        }

        //========================================
        // 受信したJSONを取得
        //========================================
        /// <summary>
        /// The reply parsed as T; default when there is no reply yet, the request failed or the
        /// text does not parse. Each call parses the text again.
        /// </summary>
        public T GetJson<T>()
        {
            // For a class T, a null result does not tell a pending request, a failed one and an
            // unparsable one apart.
            if (www == null || !www.isDone || !string.IsNullOrEmpty(www.error))
            {
                return default(T);
            }
            try
            {
                return JsonReader.Deserialize<T>(www.text);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        //========================================
        // ログ出力
        //========================================
        public void DebugLog()
        {
            string log = url;
            // Entries are read two at a time: with keyValues a, 1, b, 2 the log is the URL, then
            // the lines "a = 1" and "b = 2".
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                log = ObveZa.Basic.String.Append(log, "\n", keyValues[i], " = ", keyValues[i + 1]);
            }
            if (www != null)
            {
                // This line is added as soon as the WWW exists, even while it is still loading; a
                // null error leaves the line blank after the equals sign.
                log = ObveZa.Basic.String.Append(log, "\nerror = ", www.error);
            }
            UnityEngine.Debug.Log(log);
        }
#endregion

#region [プライベート関数]
        //========================================
        // 送信して返事を待つ
        //========================================
        private IEnumerator Send()
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                form.AddField(keyValues[i], keyValues[i + 1]);
            }
            www = new UnityEngine.WWW(url, form);
            while (!www.isDone)
            {
                yield return null;
            }

            // Exactly one of the two lists runs, and the choice rests only on whether error is
            // empty.
            if (string.IsNullOrEmpty(www.error))
            {
                Call(success);
            }
            else
            {
                Call(failure);
            }
        }

        //========================================
        // コールバック実行
        //========================================
        private static void Call(List<Action> actions)
        {
            // A list the constructor left null means no callbacks. Actions run in list order, and
            // an exception in one stops the ones after it.
            if (actions == null)
            {
                return;
            }
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i]();
            }
        }
#endregion
    }
}
