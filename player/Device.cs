using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The phone's side of the plug-ins, from the settings: the device's answers, and every call printed and recorded.
/// </summary>
public static class Device {

	public static readonly List<string> Calls = new List<string>();

	public static void Register(Boot.Settings settings) {
		Calls.Clear();
		Dictionary<string, string> userData = new Dictionary<string, string> {
			{ "getDeviceID", settings.deviceId },
			{ "getCountry", settings.country },
			{ "getMacID", settings.macAddress },
		};
		Host.RegisterJavaClass("com.obveza.unityplugin.UserDataManager", (method, args) => {
			string value;
			Record("UserDataManager", method, args);
			return userData.TryGetValue(method, out value) ? value : null;
		});
		foreach (string name in new[] { "MyNotificationManager", "AppExitDialog", "AndroidCommandManager", "DialogManager", "AndroidManager", "MetapsManager" }) {
			string className = name;
			Host.RegisterJavaClass("com.obveza.unityplugin." + className, (method, args) => Record(className, method, args));
		}
		Host.RegisterJavaClass("com.metaps.UnityWrapper", (method, args) => Record("Metaps", method, args));
	}

	static object Record(string className, string method, object[] args) {
		string call = className + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a))) + ")";
		Calls.Add(call);
		Host.Out.WriteLine("device: " + call);
		return null;
	}
}
