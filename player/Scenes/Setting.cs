using UnityEngine;

/// <summary>
/// The settings window, for the builder of the scene that shows it (StageSelect000).
/// </summary>
public static partial class Scenes {

	/// <summary>
	/// The Setting script and its window (hidden at first): the sound and notification checks and labels, and the
	/// buttons that open the window, turn each flag, open the privacy page and close it.
	/// </summary>
	public static Setting AddSetting(Transform parent) {
		MessageWindow window = Host.Build<MessageWindow>("SettingWindow", parent);
		Transform w = window.transform;
		Setting setting = Host.Build<Setting>("Setting", parent, s => {
			s.window = window;
			s.SoundCheckSprite = Host.Build<UISprite>("SoundCheck", w, c => c.spriteName = "check");
			s.NotificationCheckSprite = Host.Build<UISprite>("NotificationCheck", w, c => c.spriteName = "check");
			s.soundLabel = Host.Build<UISprite>("SoundLabel", w);
			s.notificationLabel = Host.Build<UISprite>("NotificationLabel", w);
		});
		TouchButton("SettingButton", parent, setting.gameObject, "Open");
		TouchButton("SoundButton", w, setting.gameObject, "ToggleMute");
		TouchButton("NotificationButton", w, setting.gameObject, "ToggleNotification");
		TouchButton("PolicyButton", w, setting.gameObject, "OpenPlivacyPolicy");
		TouchButton("CloseButton", w, setting.gameObject, "Close");
		return setting;
	}
}
