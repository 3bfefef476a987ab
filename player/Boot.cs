using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using ObveZa.Android;
using SimpleSQL;
using UnityEngine;

/// <summary>
/// The host's part of a start: the settings, the device, the scenes and the objects that live through the whole game.
/// </summary>
public static class Boot {

	public class Settings {
		public string dataPath = "data";
		public string serverAddress = "127.0.0.1:8080";
		public string deviceId = "";
		public string country = "JP";
		public string macAddress = "";
		public float frameStep = 1f / 30f;
		public int seed = 1;
	}

	/// <summary>
	/// Starts the game as a new process would: the scripts' statics as at load, then Start is loaded.
	/// </summary>
	public static void Start(Settings settings) {
		ResetStatics(typeof(MainManager).Assembly);
		Host.FrameStep = settings.frameStep;
		Host.Seed = settings.seed;
		Host.ServerAddress = settings.serverAddress;
		Host.Reset(settings.dataPath);
		Device.Register(settings);
		Scenes.Register();
		CreateKeptObjects();
		Host.LoadScene("Start");
	}

	/// <summary>
	/// The objects of the first scene that live through the whole game, in the order their Awake needs.
	/// </summary>
	static void CreateKeptObjects() {
		DBManagerBasic root = Host.Build<DBManagerBasic>("DBManager");
		Transform parent = root.transform;

		Host.Build<AndroidManager>("AndroidManager", parent, m => m.gameObject.AddComponent<AndroidBackButton>());
		Host.Build<UserDataManager>("UserDataManager", parent);
		Host.Build<AndroidCommandManager>("AndroidCommandManager", parent);
		Host.Build<MyNotificationManager>("MyNotificationManager", parent);
		Host.Build<ObveZa.Android.Dialog.DialogManager>("DialogManager", parent);
		Host.Build<ObveZa.Android.Ad.InterstitialAdManager>("InterstitialAdManager", parent);
		// The menu key's dialog answers its own object; the ad plug-ins' codes are the scene's, not in the files.
		Host.Build<AndroidMenuButton>("AndroidMenuButton", parent, m => {
			m.positiveGameObject = m.neutralGameObject = m.negativeGameObject = m.gameObject;
			m.positiveMethod = "Positive";
			m.neutralMethod = "Neutral";
			m.negativeMethod = "Negative";
		});
		Host.Build<AppExitDialog>("AppExitDialog", parent, d => d.id = "exit-dialog");
		Host.Build<NendAppExitDialog>("NendAppExitDialog", parent);
		Host.Build<ExchangerPluginAndroid>("ExchangerPluginAndroid", parent);
		Host.Build<MetapsManager>("MetapsManager", parent, m => m.applicationCode = "metaps-code");
		Host.Build<AppExTradeManager>("AppExTradeManager", parent, m => {
			m.appId = 1;
			m.securityCode = "security-code";
			m.adSpaceIdJp = 10;
			m.adSpaceIdEn = 20;
		});

		SimpleSQLManager saveDb = Host.Build<SimpleSQLManager>("SaveDB", parent, m => m.databaseFile = Resource("save"));
		ORMAccess ormAccess = Host.Build<ORMAccess>("ORMAccess", parent, o => o.dbManager = saveDb);
		SimpleSQLManager masterDb = Host.Build<SimpleSQLManager>("MasterDB", parent, m => m.databaseFile = Resource("master"));
		TextAsset master = new TextAsset("master", SimpleSQLManager.BuildDatabase(masterDb.databaseFile.text));
		ORMAccessMst ormAccessMst = Host.Build<ORMAccessMst>("ORMAccessMst", parent, o => { o.dbManager = masterDb; o.database = master; });

		GameObject main = Host.Blank("MainManager", parent);
		main.SetActive(false);
		main.AddComponent<AudioSource>();
		// SaveData wakes first: MainManager's Awake reads the loaded data.
		SaveData saveData = main.AddComponent<SaveData>();
		MainManager mainManager = main.AddComponent<MainManager>();
		saveData.oRMAccess = ormAccess;
		saveData.oRMAccessMst = ormAccessMst;
		Set(saveData, "mainManager", mainManager);
		mainManager.saveData = saveData;
		mainManager.debugFlag = false;
		mainManager.clearFlag = false;
		// The editor serializes the ad list with an empty array until the service's answer replaces it.
		mainManager.adList = new MainManager.AdList { adList = new MainManager.AdList.Ad[0] };
		BuildInformationDialog(mainManager);
		Host.Fill(saveData);
		Host.Fill(mainManager);
		main.SetActive(true);

		Host.Build<SceneManager2>("SceneManager2", parent, s => s.fadeTime = 0.5f);
	}

	/// <summary>
	/// MainManager's information dialog: title, text, and the two buttons that answer it and close it.
	/// </summary>
	static void BuildInformationDialog(MainManager mainManager) {
		MessageWindow dialog = Host.Build<MessageWindow>("InformationDialog", mainManager.transform);
		dialog.label = Host.Build<UILabel>("Text", dialog.transform);
		mainManager.informationDialog = dialog;
		mainManager.informationDialogTitle = Host.Build<UILabel>("Title", dialog.transform);
		mainManager.informationDialogPositiveObject = Host.Blank("PositiveButton", dialog.transform);
		mainManager.informationDialogPositiveObject.transform.localPosition = new Vector3(-100, -100, 0);
		mainManager.informationDialogPositiveLabel = mainManager.informationDialogPositiveObject.AddComponent<UILabel>();
		mainManager.positiveMessage = Button(mainManager.informationDialogPositiveObject, mainManager.gameObject, "InformationDialogPositive", dialog);
		mainManager.positiveMessageVerCheck = Button(mainManager.informationDialogPositiveObject, mainManager.gameObject, "InformationDialogPositive", dialog);
		mainManager.informationDialogNegativeObject = Host.Blank("NegativeButton", dialog.transform);
		mainManager.informationDialogNegativeObject.transform.localPosition = new Vector3(100, -100, 0);
		mainManager.informationDialogNegativeLabel = mainManager.informationDialogNegativeObject.AddComponent<UILabel>();
		Button(mainManager.informationDialogNegativeObject, mainManager.gameObject, "InformationDialogNegative", dialog);
	}

	/// <summary>
	/// A button on the object that sends the method to the receiver, then closes the window when one is given.
	/// </summary>
	public static TouchMessage Button(GameObject button, GameObject receiver, string method, MessageWindow closes = null) {
		TouchMessage touch = button.AddComponent<TouchMessage>();
		touch.sendObjects.Add(new TouchMessage.SendObject { sendObject = receiver, methodName = method });
		if (closes != null) {
			touch.sendObjects.Add(new TouchMessage.SendObject { sendObject = closes.gameObject, methodName = "Close" });
		}
		return touch;
	}

	/// <summary>
	/// The shipped SQL of a database, as the TextAsset the editor would hand in.
	/// </summary>
	static TextAsset Resource(string name) {
		using (Stream s = typeof(MainManager).Assembly.GetManifestResourceStream(name + ".sql")) {
			MemoryStream bytes = new MemoryStream();
			s.CopyTo(bytes);
			return new TextAsset(name, bytes.ToArray());
		}
	}

	/// <summary>
	/// Sets a private serialized field, as the editor's wiring does.
	/// </summary>
	public static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>
	/// A new process starts with every static as its initializer leaves it: the first start keeps those values, each
	/// later start puts them back (lists and arrays as new copies).
	/// </summary>
	static void ResetStatics(Assembly assembly) {
		if (initialStatics == null) {
			initialStatics = new Dictionary<FieldInfo, object>();
			HashSet<Type> types = new HashSet<Type>();
			foreach (Type type in assembly.GetTypes()) {
				// A generic base's statics live in each closed type, such as a singleton's Instance.
				for (Type t = type; t != null && t.Assembly == assembly; t = t.BaseType) {
					if (!t.ContainsGenericParameters) {
						types.Add(t);
					}
				}
			}
			foreach (Type type in types) {
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral && !f.IsInitOnly) {
						initialStatics[f] = Copy(f.GetValue(null));
					}
				}
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) {
			pair.Key.SetValue(null, Copy(pair.Value));
		}
	}

	static object Copy(object value) {
		if (value is Array) {
			return ((Array)value).Clone();
		}
		if (value is IList && value.GetType().IsGenericType) {
			return Activator.CreateInstance(value.GetType(), value);
		}
		return value;
	}
}
