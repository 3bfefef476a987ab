// Stand-in for the i-mobile ad plug-in: it prints what it was asked and shows nothing.
using UnityEngine;

public static class ImobileInterstitialAdManager
{
	public static void Create(bool first, bool second, bool third)
	{
		Debug.Log("ImobileInterstitialAdManager.Create " + first + " " + second + " " + third);
	}
}
