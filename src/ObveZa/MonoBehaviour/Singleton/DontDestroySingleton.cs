using UnityEngine;

//======================================================================
//　シーンをまたいで残るシングルトンクラス
//======================================================================
namespace ObveZa.MonoBehaviour.Singleton
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class DontDestroySingleton<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour
    {
#region [初期化]
        //----------------------------------------
        //　インスタンス
        //----------------------------------------
        private static T instance;

        /// <summary>
        /// The first instance that woke up. A subclass that hides Awake never sets it, so it is
        /// then looked up among the live components.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
                }
                return instance;
            }
        }
#endregion

#region [MonoBehaviour]
        //========================================
        // Awakeメッセージ
        //========================================
        protected void Awake()
        {
            // The first instance survives scene loads; a later copy, such as the one a reloaded
            // scene brings along, is destroyed with its object.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
#endregion
    }
}
