/*
 * Adds a cached Java class handle to the singleton base, so derived managers can call static Java
 * methods through CallStaticAction and CallStaticFunc. Because the cache is a static field of a
 * generic class, each T gets its own handle and class name. Without a name, the class is the
 * plugin package plus T's type name. Both wrappers turn a missing class or a throwing call into a
 * logged failure, returning false or a caller-given default.
 */
using System;
using UnityEngine;

//======================================================================
//　Androidのシングルトンクラスを設定
//======================================================================
namespace ObveZa.MonoBehaviour.Singleton
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class DontDestroyAndroidSingleton<T> : DontDestroySingleton<T> where T : UnityEngine.MonoBehaviour
    {
#region [初期化]
        //----------------------------------------
        //　プラグイン管理
        //----------------------------------------
        private static AndroidJavaClass plugin = null;

        /// <summary>
        /// Remembers which name the named lookup last used; the parameterless lookup does not set
        /// it.
        /// </summary>
        private static String className;
#endregion

#region [プライベート関数]
        //========================================
        // プラグインを初期化
        //========================================
        protected AndroidJavaClass GetPlugin(string name)
        {
            // A different name replaces the cached class. If the lookup throws, plugin is null
            // and the name is looked up again on the next call.
            if (plugin == null || name != className)
            {
                className = name;
                try
                {
                    plugin = new AndroidJavaClass(className);
                }
                catch
                {
                    plugin = null;
                    Debug.Log(ObveZa.Basic.String.Append(className, "は存在しません。"));
                }
            }
            return plugin;
        }

        //========================================
        // プラグインを初期化
        //========================================
        protected AndroidJavaClass GetPlugin()
        {
            // This shares the cache with GetPlugin(name), so after a named lookup the named class
            // is returned here.
            if (plugin == null)
            {
                try
                {
                    // The default class name is the package plus the type name; for AppExitDialog
                    // that is com.obveza.unityplugin.AppExitDialog. A failed lookup leaves
                    // plugin null, so it is retried on every call.
                    plugin = new AndroidJavaClass(ObveZa.Basic.String.Append(ObveZa.Android.AndroidManager.PluginPackage, ".", typeof(T).Name));
                }
                catch
                {
                    Debug.Log(ObveZa.Basic.String.Append(ObveZa.Android.AndroidManager.PluginPackage, ".", typeof(T).Name, "は存在しません。"));
                }
            }
            return plugin;
        }
#endregion

#region [関数]
        //========================================
        // 無名関数実行
        //========================================
        protected bool CallStaticAction(string methodName, params object[] args)
        {
            if (GetPlugin() == null)
            {
                return false;
            }
            try
            {
                // The class is fetched twice, but after the first check it comes from the cache.
                GetPlugin().CallStatic(methodName, args);

                return true;
            } catch
            {
                Debug.Log("GetPlugin().CallStatic(methodName, args)の実行に失敗しました。");
                return false;
            }
        }

        //========================================
        // 有名関数実行
        //========================================
        protected Return CallStaticFunc<Return>(string methodName, Return defaultReturn, params object[] args)
        {
            if (GetPlugin() == null)
            {
                return defaultReturn;
            }
            try
            {
                // Return must be a type CallStatic can return, such as a string or a primitive; a
                // mismatch throws and yields defaultReturn.
                return GetPlugin().CallStatic<Return>(methodName, args);
            }
            catch
            {
            	Debug.Log("GetPlugin().CallStatic<T>(methodName, args)の実行に失敗しました。");
            }
            // Reached only after a caught exception; success returns from inside the try.
            return defaultReturn;
        }
#endregion
    }
}
