// Stand-in for the ad mediation plug-in: it prints what it was asked and shows nothing.
using UnityEngine;

public static class MediationAdManager
{
	public static void DestroyAd()
	{
		Debug.Log("MediationAdManager.DestroyAd");
	}
}
