using UnityEngine;

/// <summary>
/// The scene builders: each creates only the objects and settings that its scene's scripts look up.
/// </summary>
public static partial class Scenes {

	public static void Register() {
		Host.RegisterScene("Start", BuildStart);
		Host.RegisterScene("Title", BuildTitle);
	}

	static void BuildStart() {
		Host.Build<StartManager>("StartManager");
	}

	static void BuildTitle() {
		Host.Build<TitleManager>("TitleManager");
		Host.Build<TouchMessage>("StartButton", null, t => t.nextSceneName = "ModeSelect");
		Host.Build<UILabel>("StartLabel", null, l => l.text = "START");
	}
}
