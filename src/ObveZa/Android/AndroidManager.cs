/*
 * Holds the plugin package name that the singleton base uses to find Java classes, keeps the
 * screen awake, and throttles hardware key checks. AndroidButton shares one static timer across
 * all callers and keys, so a press accepted for one key restarts the wait for every key.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.Singleton;

//======================================================================
//　Androidのユーティリティ
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class AndroidManager : DontDestroyAndroidSingleton<AndroidManager>
    {
#region [初期化]
        //----------------------------------------
        //　外部パラメータ
        //----------------------------------------
        // パッケージ名
        public const string PluginPackage = "com.obveza.unityplugin";

        // 待機時間
        public const float WaitTime = 1.0f;

        // 待機時間
        public static float waitTime;
#endregion

#region [MonoBehaviour]
        //========================================
        // Startメッセージ
        //========================================
        private void Start()
        {
            // Disables the display sleep timeout for as long as the app runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        //========================================
        // Updateメッセージ
        //========================================
        private void Update()
        {
        }
#endregion

#region [スタティック関数]
        //========================================
        // バックボタンを押した時
        //========================================
        public static bool AndroidButton(KeyCode key)
        {
            // The timer must build up one second of frame time before keys are read; at 60 frames
            // per second that is about 60 calls. Time only accrues on frames where this is called.
            if (waitTime < AndroidManager.WaitTime)
            {
                waitTime += Time.deltaTime;
            } else
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (Input.GetKey(key))
                    {
                        // Resetting to zero makes a held key register once per second rather than
                        // every frame.
                        waitTime = 0f;
                        return true;
                    }
                }
            }
            return false;
        }
#endregion
    }
}
