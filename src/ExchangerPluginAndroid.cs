/*
 * Wraps an Android Java class with static calls made through a lazily loaded AndroidJavaClass.
 * Awake renames the GameObject to the type name and passes that name to setHandlerName, so the
 * public listener methods below can be reached by name. Those methods turn string causes into int
 * codes and raise the static events. ShowPrelude serializes its optional config into a
 * single-quoted JSON-like string first.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Linq;

public class ExchangerPluginAndroid : MonoBehaviour {

	// Show Error Cause
	public const int ShowErrorNoApplication  = 0;
	/// <summary>
	/// These codes go to onShowNotPossible. ShowErrorNoApplication (0) is also the fallback when a
	/// cause cannot be parsed.
	/// </summary>
	public const int ShowErrorGUI            = 1;
	// Show Notice Cause
	public const int ShowNoticeAppliAllInstalled = 2;
	public const int ShowNoticeNotLoaded     = 3;

	// Dismiss Cause
	public const int DismissBackButton  = 0;
	/// <summary>
	/// DismissCloseButton (1) is the fallback code when a dismiss cause cannot be parsed.
	/// </summary>
	public const int DismissCloseButton = 1;
	public const int DismissFinishButton = 2;
	public const int DismissOutside     = 3;
	public const int DismissOpenUrl     = 4;
	public const int DismissDownload    = 5;
	
	/// <summary>
	/// The events are static, so subscribers need no reference to this component. They fire only
	/// through the listener methods.
	/// </summary>
	public static event Action onStartWaiting;
	public static event Action onShow;
	public static event Action<int> onShowNotPossible;
	public static event Action<int> onDismiss;
	private static AndroidJavaClass exchanger;
	
	/// <summary>
	/// The Java class is created on first use and cached, so the first static call of any kind
	/// loads it.
	/// </summary>
	private static AndroidJavaClass Exchanger {
		get {
			if (exchanger == null) {
				Debug.Log("EXCHANGER_UNITY Loading Exchanger Unity wrapper");
				exchanger = new AndroidJavaClass("com.metaps.UnityWrapper");	
			}
			return exchanger;
		}
	}

	void Awake() {
		// The name must be set before SetCallbackHandler, because the handler name sent to Java is
		// read from it.
		gameObject.name = this.GetType().ToString();

		SetCallbackHandler(gameObject.name);
		Debug.Log("EXCHANGER_UNITY Wrapper sends message to " + gameObject.name);

		DontDestroyOnLoad(this);
	}

	private static void SetCallbackHandler(string handlerName) {
		Exchanger.CallStatic("setHandlerName", handlerName);
	}
	
	public static void Start(string applicationCode, bool testMode) {
		Exchanger.CallStatic("start", applicationCode, testMode);
	}

	public static void ShowFullScreen(bool useListener, bool noWait) {
		Exchanger.CallStatic("showFullScreen", useListener, noWait);
	}

	public static void ShowFinishScreen(bool useListener, bool noWait) {
		Exchanger.CallStatic("showFinishScreen", useListener, noWait);
	}
	
	public static void ShowPrelude(bool useListener, PreludeConfig config) {
		string conf = null;
		// A null config sends a null string instead of "{}".
		if (config != null)
			conf = config.ConvertToJSON();
		Exchanger.CallStatic("showPrelude", useListener, conf);
	}
	
	public class PreludeConfig {
		public const string OrientationHorizontal = "'horizontal'";
		public const string OrientationVertical   = "'vertical'";
			
		public const string PositionTop         = "'top'";
		public const string PositionBottom      = "'bottom'";
		public const string PositionLeft        = "'left'";
		public const string PositionRight       = "'right'";
		public const string PositionTopLeft     = "'top-left'";
		public const string PositionTopRight    = "'top-right'";
		public const string PositionBottomLeft  = "'bottom-left'";
		public const string PositionBottomRight = "'bottom-right'";
		
		private const string JsonKeyOrientation = "'orientation'";
		private const string JsonKeyPosition    = "'position'";
		private const string JsonKeyIconSize    = "'size'";
		private const string JsonKeyIconNumber  = "'number'";

		public string Orientation = string.Empty;
		public string Position = string.Empty;
		public int IconNumber = 0;
		public int IconSize = 0;
		
		public string ConvertToJSON() {
			// Orientation and Position default to string.Empty, not null, so a default config
			// passes the outer test and yields "{}". An empty string comes back only when both
			// strings are null and both numbers are zero.
			string json = string.Empty;
			
			if (this.Orientation != null
			    || this.Position != null
			    || this.IconNumber != 0
			    || this.IconSize != 0) {
				json += "{";
				if (this.Orientation != null) {
					if (this.Orientation.Equals(OrientationHorizontal)
					    || this.Orientation.Equals(OrientationVertical)) {
						// An orientation that matches neither constant is dropped without error.
						json += JsonKeyOrientation + ":" + this.Orientation;
					}
				}
				if (this.Position != null) {
					string[] values = { PositionTop, PositionBottom, PositionLeft, PositionRight,
											PositionTopLeft, PositionTopRight, PositionBottomLeft, PositionBottomRight };
					if (values.Contains(this.Position)) {
						// json.Length > 1 means something follows "{". For example,
						// Position=PositionTop and IconSize=48 give {'position':'top', 'size':48}.
						json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyPosition + ":" + this.Position;
					}
				}
				if (this.IconNumber != 0) {
					json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyIconNumber + ":" + this.IconNumber;
				}
				if (this.IconSize != 0) {
					json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyIconSize + ":" + this.IconSize;
				}
				json += "}";
			}
			
			return json;
		}
	}

	public void ExchangerListenerOnStartWaiting() {
		if (onStartWaiting != null) onStartWaiting();
	}

	public void ExchangerListenerOnShow() {
		if (onShow != null) onShow();
	}
	
	public void ExchangerListenerOnShowNotPossible(string cause) {
		if (onShowNotPossible != null) {
			int code = ExchangerPluginAndroid.ShowErrorNoApplication;
			try {
				// Convert.ToInt32 turns null into 0, and throws on non-numeric or overflowing
				// text. In that case the fallback code is kept and the event still fires. Parsed
				// values are not range-checked.
				code = Convert.ToInt32(cause);
			} catch {
				Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onShowNotPossible(code);
		}
	}
	
	public void ExchangerListenerOnDismiss(string cause) {
		if (onDismiss != null) {
			int code = ExchangerPluginAndroid.DismissCloseButton;
			try {
				// A failed parse falls back to DismissCloseButton, and the event is raised anyway.
				code = Convert.ToInt32(cause);
			} catch {
				Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onDismiss(code);
		}
	}
}
