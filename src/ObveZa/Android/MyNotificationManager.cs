/*
 * Wraps two static methods of the Java class com.obveza.unityplugin.MyNotificationManager, which
 * the base singleton finds from the package and type name. Awake calls init once with cancelAll
 * set to true. SetOneTimeNotificationFromApp passes a notification id and a millisecond value
 * straight through.
 */
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

//======================================================================
//　MyNotificationManagerを使うためのクラス
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class MyNotificationManager : DontDestroyAndroidSingleton<MyNotificationManager>
    {
#region [初期化]
        //----------------------------------------
        //　内部パラメータ
        //----------------------------------------
        private bool isCreate = false;
#endregion

#region [MonoBehaviour]
        //========================================
        // Awakeメッセージ
        //========================================
        private void Awake()
        {
            if (isCreate == false)
            {
                // true is forwarded as the cancelAll argument of the Java init.
                Init(true);

                isCreate = true;
            }
        }

        //========================================
        // Startメッセージ
        //========================================
        private void Start()
        {
        }
#endregion

#region [MyNotificationManager]
        //========================================
        // init
        //========================================
        public void Init(bool cancelAll)
        {
            if (GetPlugin() != null)
            {
                // Arguments go through as a Java boolean and ints; the method names here must
                // match the Java statics, lowercase first letter included.
                CallStaticAction("init", cancelAll);
            }
            else
            {
                Debug.Log("BBBBBプラグインないよ");
            }
        }

        //========================================
        // setOneTimeNotificationFromApp
        //========================================
        public void SetOneTimeNotificationFromApp(int notificationId, int millis)
        {
            if (GetPlugin() != null)
            {
                CallStaticAction("setOneTimeNotificationFromApp", notificationId, millis);
            }
            else
            {
                // Without the plugin, the request is only logged and dropped.
                Debug.Log("BBBBBプラグインないよ");
            }
        }
#endregion
    }
}
