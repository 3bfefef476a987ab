/*
 * Builds the mode select scene from two roots: the login bonus window and the ModeSelectManager.
 * The login bonus is built first so that its component can go straight into the manager's field.
 * The menu, name, invitation code and message windows are all children of the manager. Their
 * buttons are wired with Boot.Button, which sends a named method to a receiver object. Only the
 * message window's button closes a window directly; the others leave that to the manager's
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {

	/// <summary>
	/// The mode select: the menu with its buttons, the first start's name, invitation code and message windows, and
	/// the login bonus window.
	/// </summary>
	static void BuildModeSelect() {
		// The login bonus is a root object of its own, not a child of the manager, so deactivating
		// it at the end of its builder leaves the manager active.
		LoginBonus loginBonus = BuildLoginBonus();
		Host.Build<ModeSelectManager>("ModeSelectManager", null, m => {
			m.loginBonusWindow = loginBonus;
			m.window = Host.Build<MessageWindow>("Menu", m.transform);
			m.defaultButtons = Host.Blank("DefaultButtons", m.window.transform);
			// The stage button carries no send, only the scene it leads to; the ranking button
			// works the same way.
			m.stageButton = Host.Build<TouchMessage>("StageButton", m.defaultButtons.transform, t => t.nextSceneName = "StageSelect000");
			Host.Build<TouchMessage>("RankingButton", m.defaultButtons.transform, t => t.nextSceneName = "Ranking");
			m.loginButtons = Host.Blank("LoginButtons", m.window.transform);

			m.namewindow = Host.Build<MessageWindow>("NameWindow", m.transform);
			// The title label starts with its prompt text set here; the id label below starts
			// empty.
			m.titlelabel = Host.Build<UILabel>("NameTitleLabel", m.namewindow.transform, l => l.text = "名前を登録してください");
			m.uiInput = Host.Build<UIInput>("NameInput", m.namewindow.transform);
			m.idlabel = Host.Build<UILabel>("IdLabel", m.namewindow.transform);
			// No window is passed, so the tap only calls CloseNameWindow on the manager; closing
			// the name window is left to that method.
			Boot.Button(Host.Blank("NameOkButton", m.namewindow.transform), m.gameObject, "CloseNameWindow");

			m.resisterewindow = Host.Build<MessageWindow>("ResistereWindow", m.transform);
			m.inputResistered_id = Host.Build<UIInput>("ResisteredIdInput", m.resisterewindow.transform);
			Boot.Button(Host.Blank("ResisteredSendButton", m.resisterewindow.transform), m.gameObject, "SendResistered_id");
			Boot.Button(Host.Blank("ResisteredSkipButton", m.resisterewindow.transform), m.gameObject, "CloseResistereWindow");

			m.massagewindow = Host.Build<MessageWindow>("MassageWindow", m.transform);
			m.massageTitleLabel = Host.Build<UILabel>("MassageTitleLabel", m.massagewindow.transform);
			// The close message goes to the message window's own object, not to the manager.
			Boot.Button(Host.Blank("MassageCloseButton", m.massagewindow.transform), m.massagewindow.gameObject, "Close");
		});
	}

	/// <summary>
	/// The login bonus window, closed until the mode select opens it: the logo, the filter, the labels and a row of
	/// seven day cells made from the bonus base (icon, filter, check and frame).
	/// </summary>
	static LoginBonus BuildLoginBonus() {
		LoginBonus loginBonus = Host.Build<LoginBonus>("LoginBonus", null, b => {
			// The inner window opens and closes over 0.3 seconds.
			b.window = Host.Build<Window>("Window", b.transform, w => w.openCloseTime = 0.3f);
			// The particle object exists but starts inactive.
			Host.Blank("BonusParticle", b.window.transform).SetActive(false);
			b.Filter = Host.Blank("Filter", b.transform);
			b.loginBonusLogo = Host.Build<UISprite>("Logo", b.transform, s => s.spriteName = "login_bonus_logo");
			b.totalLabel = Host.Build<UILabel>("TotalLabel", b.window.transform);
			b.continueLabel = Host.Build<UILabel>("ContinueLabel", b.window.transform);
			// The bonus base holds four children, icon, filter, check and frame, with fixed sprite
			// names on the last three; the icon gets a BreathMove and no sprite name.
			b.bonusBase = Host.Blank("BonusBase", b.window.transform);
			Host.Build<UISprite>("BonusIcon", b.bonusBase.transform).gameObject.AddComponent<BreathMove>();
			Host.Build<UISprite>("BonusFilter", b.bonusBase.transform, s => s.spriteName = "login_bonus_filter");
			Host.Build<UISprite>("BonusCheck", b.bonusBase.transform, s => s.spriteName = "login_bonus_check");
			Host.Build<UISprite>("BonusFrame", b.bonusBase.transform, s => s.spriteName = "login_bonus_frame_1");
			b.offsetPos = new Vector3(120, 0, 0);
			b.bonusTotalY = 1;
			// One entry per day, seven in all: for example day 1 is a heart, day 2 a continue and
			// day 4 a star.
			b.items = new List<LoginBonus.Items> {
				LoginBonus.Items.Heart, LoginBonus.Items.Continue, LoginBonus.Items.Heart, LoginBonus.Items.Star,
				LoginBonus.Items.Heart, LoginBonus.Items.Continue, LoginBonus.Items.Star,
			};
			// The close button sends the lowercase close method to the LoginBonus object itself.
			Boot.Button(Host.Blank("LoginBonusCloseButton", b.window.transform), b.gameObject, "close");
		});
		// The setup above runs while the object is built, and only then is the whole window
		// switched off.
		loginBonus.gameObject.SetActive(false);
		return loginBonus;
	}
}
