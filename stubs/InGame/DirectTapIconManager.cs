// Stand-in for the game library's DirectTap icon ad manager: prints what it was asked and shows nothing.
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

namespace ObveZa.Android.Ad
{
	public class DirectTapIconManager : DontDestroySingleton<DirectTapIconManager>
	{
		//表示中のアイコンを全て破棄
		public void AllDestroy()
		{
			Debug.Log("DirectTapIconManager.AllDestroy");
		}
	}
}
