/*
 * Forwards four lifecycle commands to static methods of the Java class
 * com.obveza.unityplugin.AndroidCommandManager, which the base singleton resolves from the package
 * and type name. Each wrapper returns quietly when no instance exists and discards any exception,
 * so callers get no sign whether the command ran.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.Singleton;

//======================================================================
//　Androidのコマンドを実装
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class AndroidCommandManager : DontDestroyAndroidSingleton<AndroidCommandManager>
    {
#region [スタティック関数]
        //========================================
        // OnDestroy
        //========================================
        public static void OnDestroy()
        {
            // Instance comes from the base singleton; without it there is no object to call
            // through, so the command is dropped.
            if (Instance == null)
            {
                return;
            }
            try
            {
                // The method name string must match the Java static exactly; CallStaticAction
                // already returns false on failure, and that result is ignored here.
                Instance.CallStaticAction("OnDestroy");
            }
            catch
            {

            }
        }

        //========================================
        // Exit
        //========================================
        public static void Exit()
        {
            if (Instance == null)
            {
                return;
            }
            try
            {
                Instance.CallStaticAction("Exit");
            }
            catch
            {

            }
        }

        //========================================
        // KillProcess
        //========================================
        public static void KillProcess()
        {
            if (Instance == null)
            {
                return;
            }
            try
            {
                // Same pattern as the other wrappers; only the Java method name differs.
                Instance.CallStaticAction("KillProcess");
            }
            catch
            {

            }
        }

        //========================================
        // OnPause
        //========================================
        public static void OnPause()
        {
            if (Instance == null)
            {
                return;
            }
            try
            {
                Instance.CallStaticAction("OnPause");
            }
            catch
            {

            }
        }
#endregion
    }
}
