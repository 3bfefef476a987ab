using System;
using System.Collections;

//======================================================================
//　JSONを返すPOST通信を生成するクラス
//======================================================================
namespace ObveZa.MonoBehaviour.WWW.Json
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public static class JsonManager
    {
#region [初期化]
        //----------------------------------------
        //　内部パラメータ
        //----------------------------------------
        /// <summary>
        /// Runs every request's coroutine. It lives on its own object that survives scene loads,
        /// so a reply still arrives after the scene that asked for it is gone.
        /// </summary>
        private static Runner runner;

        private class Runner : UnityEngine.MonoBehaviour
        {
        }
#endregion

#region [関数]
        //========================================
        // 通信を生成
        //========================================
        /// <summary>
        /// keyValues alternate field name and value. The request is sent by Start.
        /// </summary>
        public static JsonOperation Create(string url, params string[] keyValues)
        {
            return Create(url, null, null, keyValues);
        }

        //========================================
        // 通信を生成
        //========================================
        public static JsonOperation Create(string url, Action success, params string[] keyValues)
        {
            return Create(url, success, null, keyValues);
        }

        //========================================
        // 通信を生成
        //========================================
        public static JsonOperation Create(string url, Action success, Action failure, params string[] keyValues)
        {
            return new JsonOperation(url, success, failure, keyValues);
        }

        //========================================
        // コルーチンを実行
        //========================================
        internal static void Run(IEnumerator routine)
        {
            if (runner == null)
            {
                UnityEngine.GameObject runnerObject = new UnityEngine.GameObject("JsonManager");
                UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                runner = runnerObject.AddComponent<Runner>();
            }
            runner.StartCoroutine(routine);
        }
#endregion
    }
}
