// Stand-in for the GameFeat ad plug-in: it prints what it was asked and shows nothing.
using UnityEngine;

public class GameFeatManager
{
	public static GameFeatManager instance = new GameFeatManager();

	public void VisibleIconAd()
	{
		Debug.Log("GameFeatManager.VisibleIconAd");
	}

	public void InvisibleIconAd()
	{
		Debug.Log("GameFeatManager.InvisibleIconAd");
	}
}

public class GameFeatTarget : MonoBehaviour
{
}
