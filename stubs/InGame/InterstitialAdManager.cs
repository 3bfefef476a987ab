// Stand-in for the game library's interstitial ad manager: prints what it was asked and shows nothing.
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

namespace ObveZa.Android.Ad
{
	public class InterstitialAdManager : DontDestroySingleton<InterstitialAdManager>
	{
		//インタースティシャル広告を表示
		public void AutoShowCreate()
		{
			Debug.Log("InterstitialAdManager.AutoShowCreate");
		}
	}
}
