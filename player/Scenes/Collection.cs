using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collection book: the 4, 9 and 16 piece page templates (each piece a cover that tells how it is won, each page's
/// filter enlarging it), the windows of a piece, an enlarged page, the avatar, the name and the invitation code, and
/// the player's page.
/// </summary>
public static partial class Scenes {

	static void BuildCollection() {
		Host.Build<CollectionManager>("CollectionManager", null, m => {
			GameObject go = m.gameObject;
			Transform t = m.transform;

			Transform book = Host.Blank("Book", t).transform;
			m.index4 = CollectionPage("Index4", book, go, 4);
			m.index9 = CollectionPage("Index9", book, go, 9);
			m.index16 = CollectionPage("Index16", book, go, 16);
			m.DragDummy = Host.Blank("DragDummy", book);
			TouchButton("BackButton", t, go, "TouchBackButton2");

			// A piece's description.
			m.messageWindow = Host.Build<MessageWindow>("MessageWindow", t);
			m.message = TextLabel("Message", m.messageWindow.transform);
			TouchButton("CloseButton", m.messageWindow.transform, m.messageWindow.gameObject, "Close");

			// An enlarged page, closed by a tap on the filter behind it.
			m.Fillter = TouchButton("Fillter", t, go, "Close").gameObject;
			m.Fillter.SetActive(false);
			m.collectionWindow = Host.Build<MessageWindow>("CollectionWindow", t);
			m.collectionWindowPanel = Host.Blank("Panel", m.collectionWindow.transform);
			m.collectionWindowTitleLabel = TextLabel("Title", m.collectionWindow.transform);

			// The player's page.
			Transform myPage = Host.Blank("MyPage", t).transform;
			m.iconWindow = Host.Build<MessageWindow>("IconWindow", t);
			m.avatar = TouchButton("Avatar", myPage, m.iconWindow.gameObject, "Open").gameObject.AddComponent<UISprite>();
			m.clearStageLabel = TextLabel("ClearStage", myPage);
			m.nameLabel = TextLabel("Name", myPage);
			m.starLabel = TextLabel("Star", myPage);
			m.idLabel = TextLabel("Id", myPage);
			m.collectionLabel = TextLabel("CollectionCount", myPage);
			TouchButton("NameButton", myPage, go, "OpenNameWindow");
			m.openResisteredButton = TouchButton("ResisterButton", myPage, go, "OpenResistereWindow").gameObject;

			// The avatars: a tap chooses one, Enter sends it.
			m.avatar2 = Host.Build<UISprite>("Avatar", m.iconWindow.transform);
			m.avaterIcons = new AvaterIcon[6];
			for (int i = 0; i < m.avaterIcons.Length; i++) {
				int id = i + 1;
				m.avaterIcons[i] = Host.Build<AvaterIcon>("Icon" + id, m.iconWindow.transform, a => {
					a.id = id;
					a.IconSprite = Host.Build<UISprite>("IconSprite", a.transform, s => s.spriteName = "avatar_" + id);
					a.gameObject.AddComponent<TouchMessage>().sendObjects.Add(new TouchMessage.SendObject { sendObject = go, methodName = "ChangeIcon", stringParam = id.ToString() });
				});
			}
			TouchButton("EnterButton", m.iconWindow.transform, go, "EnterIcon");

			// The name.
			m.namewindow = Host.Build<MessageWindow>("NameWindow", t);
			m.uiInput = Host.Build<UIInput>("Input", m.namewindow.transform);
			TouchButton("OkButton", m.namewindow.transform, go, "CloseNameWindow");

			// The invitation code and the answer's message.
			m.resisterewindow = Host.Build<MessageWindow>("ResistereWindow", t);
			m.inputResistered_id = Host.Build<UIInput>("Input", m.resisterewindow.transform);
			TouchButton("SendButton", m.resisterewindow.transform, go, "SendResistered_id");
			TouchButton("CloseButton", m.resisterewindow.transform, go, "CloseResistereWindow");
			m.massagewindow = Host.Build<MessageWindow>("MassageWindow", t);
			m.massageTitleLabel = TextLabel("Title", m.massagewindow.transform);
			TouchButton("CloseButton", m.massagewindow.transform, m.massagewindow.gameObject, "Close");
		});
	}

	/// <summary>
	/// A page template: its background, its filter (a tap enlarges the page) and its pieces, named Peace1 onwards,
	/// each a cover whose tap tells how it is won.
	/// </summary>
	static CollectionIndex CollectionPage(string name, Transform parent, GameObject manager, int pieces) {
		return Host.Build<CollectionIndex>(name, parent, c => {
			c.backGround = Host.Build<UISprite>("BackGround", c.transform);
			c.peacesList = new List<Peaces>();
			c.filter = TouchButton("Filter", c.transform, manager, "TouchCollection").gameObject;
			for (int i = 0; i < pieces; i++) {
				GameObject piece = TouchButton("Peace" + (i + 1), c.transform, manager, "CallMassage").gameObject;
				Peaces p = piece.AddComponent<Peaces>();
				p.backGround = piece.AddComponent<UISprite>();
				p.shakin = piece.AddComponent<AudioSource>();
				c.peacesList.Add(p);
			}
		});
	}
}
