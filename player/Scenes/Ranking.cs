using UnityEngine;

public static partial class Scenes {

	/// <summary>
	/// The ranking: its name input and back button, and the name window that asks once for a name and saves it.
	/// </summary>
	static void BuildRanking() {
		Host.Build<RankingManager>("RankingManager", null, r => {
			r.uiInput = Host.Build<UIInput>("RankingNameInput", r.transform);
			Boot.Button(Host.Blank("BackButton", r.transform), r.gameObject, "TouchBackButton");
		});
		Host.Build<NameInputWindow>("NameInputWindow", null, n => {
			n.window = Host.Build<MessageWindow>("NameInput", n.transform, w => w.label = Host.Build<UILabel>("Label", w.transform));
			n.inputName = Host.Build<UIInput>("InputName", n.window.transform);
			Boot.Button(Host.Blank("OkButton", n.window.transform), n.gameObject, "SaveUserName", n.window);
		});
	}
}
