// Stand-in for the phone's side of the Java plug-ins: the device values, the native dialog, and every other call recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The phone's side of the plug-ins, from the settings: the device's answers, and every call printed and recorded.
/// </summary>
public static class Device {

	public static readonly List<string> Calls = new List<string>();

	/// <summary>
	/// The dialog the phone shows: OpenDialog's arguments (title, text, then text, object and method of the positive,
	/// neutral and negative buttons, icon, parameter), or null.
	/// </summary>
	public static string[] Dialog;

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
		Dialog = null;
		Host.RegisterJavaClass("com.obveza.unityplugin.DialogManager", (method, args) => {
			Record("DialogManager", method, args);
			// The phone shows one dialog at a time; closing drops it.
			Dialog = method == "OpenDialog" ? Array.ConvertAll(args, a => Convert.ToString(a)) : null;
			if (Dialog != null) {
				Host.Out.WriteLine("dialog: " + Dialog[0] + " / " + Dialog[1] + Button("positive", Dialog[2]) + Button("neutral", Dialog[5]) + Button("negative", Dialog[8]));
			}
			return null;
		});
		foreach (string name in new[] { "MyNotificationManager", "AppExitDialog", "AndroidCommandManager", "AndroidManager", "MetapsManager" }) {
			string className = name;
			Host.RegisterJavaClass("com.obveza.unityplugin." + className, (method, args) => Record(className, method, args));
		}
		Host.RegisterJavaClass("com.metaps.UnityWrapper", (method, args) => Record("Metaps", method, args));
	}

	static string Button(string button, string text) {
		return string.IsNullOrEmpty(text) ? string.Empty : " [" + button + ": " + text + "]";
	}

	/// <summary>
	/// A tap on a button of the shown dialog ("positive", "neutral" or "negative"): the dialog closes, and the button's
	/// method goes with the parameter to the object of that name, as the phone sends it. False when no such button shows.
	/// </summary>
	public static bool Choose(string button) {
		int i = Array.IndexOf(new[] { "positive", "neutral", "negative" }, button);
		if (Dialog == null || i < 0 || string.IsNullOrEmpty(Dialog[2 + i * 3])) {
			return false;
		}
		string[] dialog = Dialog;
		Dialog = null;
		GameObject target = GameObject.Find(dialog[3 + i * 3]);
		if (target != null && !string.IsNullOrEmpty(dialog[4 + i * 3])) {
			target.SendMessage(dialog[4 + i * 3], dialog[12], SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	static object Record(string className, string method, object[] args) {
		string call = className + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a))) + ")";
		Calls.Add(call);
		Host.Out.WriteLine("device: " + call);
		return null;
	}
}
