/*
 * Shows a promotion icon on this object's MeshRenderer and opens a link when clicked. At Awake it
 * picks one of ten numbered folders. On the first Start or OnEnable it starts two coroutines that
 * download a redirect URL text and an icon image from that folder. Each download calls SetSuccess,
 * which moves mode to Success only once both results are present. Update then swaps the material
 * texture from defaultIcon to the downloaded icon and marks Complete. Clicks open the downloaded
 * URL when both downloads succeeded and defaultUrl otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//======================================================================
//　Moreオブジェクトを使うためのクラス
//======================================================================
namespace ObveZa.MonoBehaviour.More
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class IconManager : UnityEngine.MonoBehaviour
    {
#region [初期化]
        //----------------------------------------
        //　定数
        //----------------------------------------
        public const string Default = "http://maker.example";

        //----------------------------------------
        //　状態管理用列挙体
        //----------------------------------------
        public enum Mode
        {
            /// <summary>
            /// Init is the starting state, Connect is set once downloads start, Success means both
            /// results arrived, Failure means either one failed, and Complete means the texture has
            /// been applied.
            /// </summary>
            Init,
			Connect,
			Success,
			Failure,
			Complete,
        }

        //----------------------------------------
        //　外部パラメータ
        //----------------------------------------
        public string defaultUrl = Default;

        //----------------------------------------
        //　外部パラメータ
        //----------------------------------------
        // リダイレクトURL
        public string Url;

        // アイコンURL
        public string Icon;

        // デフォルトアイコン
        public UnityEngine.Texture defaultIcon;

        //----------------------------------------
        //　内部パラメータ
        //----------------------------------------
        // リダイレクトURL
        public string url = null;

        // アイコン
        public UnityEngine.Texture icon = null;

        // マテリアル
		public Material material = null;

		// モード
		public Mode mode = Mode.Init;

        // 初期化フラグ
        public bool isInit = false;
#endregion

#region [IconManager]
        //========================================
        // URLを初期化
        //========================================
        public void InitUrl()
        {
            // Integer Random.Range excludes the upper bound, so number is 1 through 10, and both
            // URLs below share the same folder.
            int number = UnityEngine.Random.Range(1, 11);

            Url = "http://img.maker.example/MORE_KEY_PLACEHOLDER/330_JewelPopDeluxe/Icon/Icon_" + number + "/url.txt";
            Icon = "http://img.maker.example/MORE_KEY_PLACEHOLDER/330_JewelPopDeluxe/Icon/Icon_" + number + "/icon.png";
        }
#endregion

#region [MonoBehaviour]
        //========================================
        // Awakeメッセージ
        //========================================
        private void Awake()
        {
            // Built in Awake so Url and Icon are set before Start or OnEnable begin the downloads;
            // values typed in the inspector are overwritten.
            InitUrl();
        }

        //========================================
        // Startメッセージ
        //========================================
        private void Start()
        {
            Init();
        }

        //========================================
        // OnEnableメッセージ
        //========================================
        private void OnEnable()
        {
            // OnEnable runs before Start on first activation, so Init runs twice then; isInit
            // keeps the downloads to one set.
            Init();
        }

        //========================================
        // Updateメッセージ
        //========================================
        private void Update()
        {
            // Polled every frame because the coroutines only set mode, and this is where the
            // result is applied.
            InitSetIconTexture();
        }

        //========================================
        // OnClickメッセージ
        //========================================
        private void OnClick()
		{
            // OnClick is not a built-in MonoBehaviour message, so it runs only when something
            // sends it to this object.
            OpenMore();
		}
#endregion

#region [関数]
        //========================================
        // 初期化
        //========================================
        private void Init()
		{
            if (isInit == false)
            {
                isInit = true;
                // Downloads start once per component; later enables only reset the texture.
                GetMore();
                mode = Mode.Connect;
            }
            MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer != null && meshRenderer.material != null)
            {
                // Each call resets the texture to defaultIcon; since mode is left as it is, the
                // downloaded icon is reapplied only while mode is still Success.
                meshRenderer.material.mainTexture = defaultIcon;
            }
		}

        //========================================
        // アイコン変更
        //========================================
        private void InitSetIconTexture()
        {
            if (isInit == true)
            {
                if (mode == Mode.Success)
                {
                    MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
                    if (meshRenderer != null && meshRenderer.material != null)
                    {
                        meshRenderer.material.mainTexture = icon;
                    }
                    // Complete stops the swap from repeating on later frames.
                    mode = Mode.Complete;
                }
            }
        }

        //========================================
        // 取得完了
        //========================================
        public void SetSuccess()
        {
            // Called by each coroutine; the first to finish usually finds the other result missing
            // and leaves mode alone, so Success comes from the second.
            if (icon != null && string.IsNullOrEmpty(url) == false)
            {
                mode = Mode.Success;
            }
        }

        //========================================
        // URLを開く
        //========================================
        public void OpenUrl(string url)
        {
        	if(string.IsNullOrEmpty(url))
        	{
                Debug.Log("urlが設定されていません。");
                return;
        	}
            Application.OpenURL(url);
        }

        //========================================
        // Moreを開く
        //========================================
        public void OpenMore()
        {
            OpenMore(defaultUrl);
        }

        //========================================
        // Moreを開く
        //========================================
        public void OpenMore(string url)
        {
        	if(string.IsNullOrEmpty(url))
        	{
	            Debug.Log("urlが設定されていません。");
                return;
        	}
            // The downloaded link is used only when both downloads succeeded; for example, if the
            // icon failed, a click goes to the url argument even though a link text was fetched.
            if (string.IsNullOrEmpty(this.url) || icon == null)
            {
                Application.OpenURL(url);
            }
            else
            {
                Application.OpenURL(this.url);
            }
        }

        //========================================
        // 情報を取得
        //========================================
        public void GetMore(string url, Action<string> SetUrl, string icon, Action<UnityEngine.Texture> SetIcon)
        {
            // Both requests start at once and run independently; neither waits for the other.
            GetUrl(url, SetUrl);
            GetIcon(icon, SetIcon);
        }

        //========================================
        // 情報を取得
        //========================================
        public void GetMore(Action<string> SetUrl, Action<UnityEngine.Texture> SetIcon)
        {
            GetMore(Url, SetUrl, Icon, SetIcon);
        }

        //========================================
        // 情報を取得
        //========================================
        public void GetMore(string url, string icon)
        {
            GetMore(url, null, icon, null);
        }

        //========================================
        // 情報を取得
        //========================================
        public void GetMore()
        {
            // The callbacks are null here, so results only reach the url and icon fields.
            GetMore(Url, null, Icon, null);
        }
#endregion

#region [スレッド]
        //========================================
        // URLを取得
        //========================================
        public void GetUrl(string url, Action<string> SetUrl)
		{
			StartCoroutine(GetUrlThread(url, SetUrl));
		}

        //========================================
        // URLを取得
        //========================================
        public IEnumerator GetUrlThread(string url, Action<string> SetUrl)
        {
        	// An empty address fails at once, without a request.
        	if(string.IsNullOrEmpty(url))
        	{
				mode = Mode.Failure;
	            Debug.Log("urlが設定されていません。");
                yield break;
        	}
            UnityEngine.WWW www = new UnityEngine.WWW(url);

            // The loop polls once per frame until the request completes; www is never reassigned,
            // so only the break ends it.
            while (www != null)
            {
                if (www.isDone)
                {
                    // The body must parse as an absolute http or https address; any other text,
                    // such as an HTML page, counts as failure.
                    if (string.IsNullOrEmpty(www.error) && IsWebUrl(www.text))
                    {
						// Trimmed because the text may end with a newline, which IsWebUrl
						// tolerates but the opened link should not carry.
						this.url = www.text.Trim();
                        SetSuccess();
                        if (SetUrl != null)
                        {
							SetUrl(this.url);
                        }
                    } else {
						mode = Mode.Failure;
                        Debug.Log("URLの取得に失敗しました。");
                    }
                    // Disposed only after its text has been read into the field.
                    www.Dispose();
                    break;
                }
                yield return null;
            }
        }

        //========================================
        // http/httpsのURLか確認
        //========================================
        private static bool IsWebUrl(string value)
        {
            Uri uri;
            // TryCreate with UriKind.Absolute rejects relative text; leading and trailing blanks
            // are trimmed first.
            if (string.IsNullOrEmpty(value) || !Uri.TryCreate(value.Trim(), UriKind.Absolute, out uri))
            {
                return false;
            }
            // Only http and https pass; an ftp or file address returns false.
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        //========================================
        // アイコンを取得
        //========================================
        public void GetIcon(string icon, Action<UnityEngine.Texture> SetIcon)
        {
            StartCoroutine(GetIconThread(icon, SetIcon));
        }

        //========================================
        // アイコンを取得
        //========================================
        public IEnumerator GetIconThread(string icon, Action<UnityEngine.Texture> SetIcon)
        {
        	if(string.IsNullOrEmpty(icon))
        	{
				mode = Mode.Failure;
	            Debug.Log("iconが設定されていません。");
                yield break;
        	}

            UnityEngine.WWW www = new UnityEngine.WWW(icon);

            while (www != null)
            {
                if (www.isDone)
                {
                    if (string.IsNullOrEmpty(www.error))
                    {
						// The texture must be taken before Dispose below.
						this.icon = www.texture;
                        SetSuccess();
                        if (SetIcon != null)
                        {
							SetIcon(www.texture);
                        }
                    } else {
						// Either download failing sets Failure, and because SetSuccess needs both
						// results, a later success from the other download cannot lead to Success.
						mode = Mode.Failure;
                        Debug.Log("アイコンの取得に失敗しました。");
                    }
                    www.Dispose();
                    break;
                }
                yield return null;
            }
        }
#endregion
    }
}
