// Stand-in for the AppExTrade ad plug-in: it prints what it was asked and shows nothing.
using UnityEngine;

public static class AppExTradePlugin
{
	public enum InterfaceOrientation
	{
		LANDSCAPE
	}

	public static void setAppExTradePlugin(int appId, string securityCode, string callbackObjectName)
	{
		Debug.Log("AppExTradePlugin.setAppExTradePlugin " + appId + " " + callbackObjectName);
	}

	public static void showAdWithSpaceId(int spaceId, InterfaceOrientation orientation)
	{
		Debug.Log("AppExTradePlugin.showAdWithSpaceId " + spaceId + " " + orientation);
	}
}
